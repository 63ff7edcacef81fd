using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// Tab of the programs that start with the computer, grouped by where they are registered.
    /// </summary>
    public class FormStartup : Form, IFormTab
    {
        private readonly StartupList startupList;
        private readonly ListView startupLV = new ListView { Name = "startupLV", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, BorderStyle = BorderStyle.None };

        public FormStartup(LDSecSvc service, StartupList startupList)
        {
            this.startupList = startupList;
            FormBorderStyle = FormBorderStyle.None;
            startupLV.Columns.Add("Name", 150);
            startupLV.Columns.Add("Command", 280);
            startupLV.Columns.Add("Location", 200);
            startupLV.Groups.Add(StartupList.Category.Registry.ToString(), Resources.StartupRegistry);
            startupLV.Groups.Add(StartupList.Category.Folders.ToString(), Resources.StartupFolders);
            Controls.Add(startupLV);
        }

        public void OnTabActivate()
        {
            ContentRefresh();
        }

        public void OnTabDeactivate()
        {
        }

        public void ContentRefresh()
        {
            startupList.Refresh();
            startupLV.BeginUpdate();
            startupLV.Items.Clear();
            foreach (StartupList.Entry entry in startupList.Entries)
            {
                startupLV.Items.Add(new ListViewItem(new[] { entry.Name, entry.Command, entry.Location }, startupLV.Groups[entry.Category.ToString()]));
            }
            startupLV.EndUpdate();
        }
    }
}
