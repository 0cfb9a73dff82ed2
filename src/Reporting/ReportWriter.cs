using System;

namespace Reporting
{
    public class ReportWriter
    {
        /// <summary>
        /// Writes a progress line to standard output.
        /// </summary>
        public static void PublishSummary(string text)
        {
            Console.WriteLine(text);
        }
    }
}
