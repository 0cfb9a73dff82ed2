using System;
using System.Windows.Forms;
using ax;

namespace App.Browser
{
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            MainForm form = new MainForm();
            // Set before Application.Run, which blocks until the main form closes.
            AppState.MainWindow = form;
            Application.Run(form);
        }
    }
}
