using System.Collections;
using System.Windows.Forms;

namespace net.xhfz.common
{
    /// <summary>
    /// Compares two list rows by the text of one column.
    /// </summary>
    public class ListColumnSorter : IComparer
    {
        public int SortColumn;
        public SortOrder Order = SortOrder.None;

        public int Compare(object x, object y)
        {
            string first = ((ListViewItem)x).SubItems[SortColumn].Text;
            string second = ((ListViewItem)y).SubItems[SortColumn].Text;
            // The comparison ignores case and compares text, not numbers, so "100" sorts before
            // "20".
            int result = string.Compare(first, second, true);
            if (Order == SortOrder.Ascending)
                return result;
            if (Order == SortOrder.Descending)
                return -result;
            // With SortOrder.None every pair compares equal.
            return 0;
        }
    }
}
