using System.Collections;
using System.IO;

namespace net.xhfz.common
{
    /// <summary>
    /// The settings file config.ini in the working folder: [section] lines followed by key=value lines.
    /// </summary>
    public class IniProperties
    {
        private const string FileName = "config.ini";

        /// <summary>
        /// Gives the key's value in the section, or "" when it is absent.
        /// </summary>
        public static string getValue(string section, string key)
        {
            ArrayList lines = readLines();
            for (int i = lines.IndexOf("[" + section + "]") + 1; i > 0 && i < lines.Count && !isSection(lines[i]); i++)
            {
                if (((string)lines[i]).StartsWith(key + "="))
                    return ((string)lines[i]).Substring(key.Length + 1);
            }
            return "";
        }

        /// <summary>
        /// Writes the key's value in the section, creating the section or the file when missing.
        /// </summary>
        public static void setValue(string section, string key, string value)
        {
            ArrayList lines = readLines();
            int i = lines.IndexOf("[" + section + "]") + 1;
            if (i == 0)
            {
                lines.Add("[" + section + "]");
                i = lines.Count;
            }
            while (i < lines.Count && !isSection(lines[i]) && !((string)lines[i]).StartsWith(key + "="))
            {
                i++;
            }
            if (i < lines.Count && !isSection(lines[i]))
                lines.RemoveAt(i);
            lines.Insert(i, key + "=" + value);
            File.WriteAllLines(FileName, (string[])lines.ToArray(typeof(string)));
        }

        private static ArrayList readLines()
        {
            ArrayList lines = new ArrayList();
            if (File.Exists(FileName))
            {
                foreach (string line in File.ReadAllLines(FileName))
                {
                    lines.Add(line.Trim());
                }
            }
            return lines;
        }

        private static bool isSection(object line)
        {
            return ((string)line).StartsWith("[");
        }
    }
}
