using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class ListViewerTests : WorkFolder
    {
        private readonly ListViewer.MainForm form;
        private readonly ListView list;

        public ListViewerTests()
        {
            JObject data = new JObject();
            // The rows are stored as a JSON string inside the object, not as a nested array. Row 2
            // has no text field and shows as "".
            data[D(36120)] = new JArray(Row(1, 30, "x", D(36256).ToUpper()), Row(2, 10, null, "no"), Row(3, 20, "z", "no")).ToString();
            File.WriteAllText("list.json", data.ToString());
            // Three ids with different cases of "oak" show how search and sort treat case.
            File.WriteAllText("config.ini", "[names]\n1=Red Oak\n2=Oakwood\n3=oak\n");
            // The list window's controls may be used only on the window's own thread.
            Control.CheckForIllegalCrossThreadCalls = true;
            form = new ListViewer.MainForm();
            form.Show();
            list = (ListView)form.Controls.Find(D(35750), true)[0];
        }

        public override void Dispose()
        {
            // Resets the static flag so later tests do not inherit it.
            form.Dispose();
            Control.CheckForIllegalCrossThreadCalls = false;
            base.Dispose();
        }

        private static JObject Row(int id, int firstValue, string firstText, string flag)
        {
            JObject row = new JObject();
            row[D(36154)] = id;
            row[D(36164)] = id * 100;
            row[D(36178)] = firstValue;
            if (firstText != null)
                row[D(36190)] = firstText;
            row[D(36210)] = flag;
            row[D(36222)] = "c";
            row[D(36234)] = "d";
            row[D(36246)] = "e";
            return row;
        }

        private void Search(string text, int rows)
        {
            form.Controls[D(35906)].Text = text;
            ((Button)form.Controls[D(35926)]).PerformClick();
            // The Tag on the last row shows the list is fully filled. Waiting on the count alone
            // could catch it half built.
            WaitFor(() => list.Items.Count == rows && list.Items[rows - 1].SubItems[0].Tag != null);
        }

        private void ClickColumn(int column)
        {
            // OnColumnClick is protected, so it is invoked by reflection to act like a header
            // click.
            typeof(ListView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(list, new object[] { new ColumnClickEventArgs(column) });
        }

        private string[] Column(int index)
        {
            return list.Items.Cast<ListViewItem>().Select(item => item.SubItems[index].Text).ToArray();
        }

        [Fact]
        public void SearchListsTheRowsWhoseNameContainsTheText()
        {
            // Empty text matches every row.
            Search("", 3);
            Assert.Equal(new[] { "Red Oak", "Oakwood", "oak" }, Column(1));
            Assert.All(list.Items.Cast<ListViewItem>(), item => Assert.Equal(9, item.SubItems.Count));
            Assert.Equal(new[] { "30", "10", "20" }, Column(2));
            Assert.Equal(new[] { "100", "200", "300" }, Column(3));
            Assert.Equal(new[] { "x", "", "z" }, Column(4));
            Assert.Equal(new[] { D(36274), D(36268), D(36268) }, Column(5));

            // "oak" is left out, so matching here is case-sensitive.
            Search("Oak", 2);
            Assert.Equal(new[] { "1", "2" }, Column(0));
        }

        [Fact]
        public void ColumnClickSortsAscendingThenDescending()
        {
            Search("", 3);
            ClickColumn(2);
            // Column 2 holds 30, 10 and 20, so ascending gives ids 2, 3 and 1.
            Assert.Equal(new[] { "2", "3", "1" }, Column(0));
            // A second click on the same column reverses the order.
            ClickColumn(2);
            Assert.Equal(new[] { "1", "3", "2" }, Column(0));
            // A new column starts ascending. The case-insensitive compare puts "oak" before
            // "Oakwood".
            ClickColumn(1);
            Assert.Equal(new[] { "oak", "Oakwood", "Red Oak" }, Column(1));
        }

        [Fact]
        public void SelectStoresThePickedRowsIdAndCloses()
        {
            Search("", 3);
            ClickColumn(2);
            list.Items[0].Selected = true;
            ((Button)form.Controls[D(35880)]).PerformClick();
            // After sorting, the first row is id 2. selectedId is static and outlives the form.
            Assert.Equal(2, ListViewer.MainForm.selectedId);
            Assert.True(form.IsDisposed);
        }
    }
}
