// Stand-in for the console's scan-and-block / trusted access publishing module: the publish dialog.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.ScanAndBlock.Winconsole
{
    /// <summary>Publishes the current trusted access (802.1X) settings: on OK each RADIUS proxy install configuration is
    /// recorded in the core database, where the core's services take it up. Without the TrustedAccess licence OK records
    /// nothing: a warning says so and the form closes.</summary>
    public class PublishForm : Form
    {
        private readonly ListBox _configurations = new ListBox { Location = new Point(12, 32), Size = new Size(360, 140) };

        public PublishForm()
        {
            MakeDialog(this, "Publish trusted access settings", "These 802.1X settings are published to the core:", 222).Click += OnOk;
            _configurations.Items.AddRange(RadiusProxyInstallBuilder.GetInstallFileNames().ToArray());
            Controls.Add(_configurations);
        }

        /// <summary>Lays the form out as a fixed dialog of the caption and text with OK and Cancel at its foot; its OK button.</summary>
        internal static Button MakeDialog(Form form, string caption, string text, int height)
        {
            form.Text = caption;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MinimizeBox = form.MaximizeBox = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.ClientSize = new Size(384, height);
            form.Controls.Add(new Label { Text = text, Location = new Point(12, 10), AutoSize = true });
            Button ok = new Button { Text = "OK", Location = new Point(216, height - 36) };
            Button cancel = new Button { Text = "Cancel", Location = new Point(297, height - 36), DialogResult = DialogResult.Cancel };
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return ok;
        }

        private void OnOk(object sender, EventArgs e)
        {
            if (!Global.IsLicenseAuthorized("TrustedAccess"))
            {
                StyledMessageBox.Show(this, "Not published: the core has no TrustedAccess licence.", Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.Cancel;
                return;
            }
            DateTime now = DBCache.db.DatabaseDateNow;
            foreach (string name in _configurations.Items)
                DBCache.db.ExecuteNonQueryP("insert into TrustedAccessPublish (FileName, Settings, PublishDate) values (?, ?, ?)",
                    name, File.ReadAllText(Path.Combine(RadiusProxyInstallBuilder.Folder, name + ".xml")), now);
            DialogResult = DialogResult.OK;
        }
    }
}
