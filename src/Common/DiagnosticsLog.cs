using System.IO;

namespace net.xhfz.common
{
    public class DiagnosticsLog
    {
        /// <summary>
        /// The list window's JSON text, from list.json in the working folder.
        /// </summary>
        public static string ListJson
        {
            get { return File.ReadAllText("list.json"); }
        }

        /// <summary>
        /// Gives the name shown for an id, from the names section of the settings file.
        /// </summary>
        public static string getName(int id)
        {
            return IniProperties.getValue("names", id.ToString());
        }
    }
}
