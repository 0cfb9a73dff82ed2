using System;
using System.Windows.Forms;
using ServerConfig;

namespace App.Browser
{
    /// <summary>
    /// The program's main window: a button that opens the list window, and a status strip.
    /// </summary>
    public class MainForm : Form
    {
        public StatusStrip StatusStrip;
        private Button listButton;

        public MainForm()
        {
            StatusStrip = new StatusStrip();
            StatusStrip.Items.Add(new ToolStripStatusLabel());
            listButton = new Button();
            listButton.Location = new System.Drawing.Point(12, 12);
            listButton.Text = "List";
            listButton.Click += new EventHandler(listButton_Click);
            Controls.Add(listButton);
            Controls.Add(StatusStrip);
            Text = "Program";
            Load += new EventHandler(MainForm_Load);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            ServerConfigLoader.ApplyServerConfig();
            new ServerConfigLoader().CheckForUpdate();
        }

        /// <summary>
        /// Opens the list window and shows the picked id.
        /// </summary>
        private void listButton_Click(object sender, EventArgs e)
        {
            new ListViewer.MainForm().ShowDialog(this);
            StatusStrip.Items[0].Text = "" + ListViewer.MainForm.selectedId;
        }
    }
}
