using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program reads list.json and config.ini from the working folder, which is one for the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs each test in a new, empty working folder.
    /// </summary>
    public abstract class WorkFolder : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;

        protected WorkFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
        }

        public virtual void Dispose()
        {
            Environment.CurrentDirectory = previous;
        }

        protected static string D(int id)
        {
            return StringTable.dtl(id);
        }

        /// <summary>
        /// Pumps window messages until the condition holds or ten seconds pass.
        /// </summary>
        protected static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 500 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }
    }
}
