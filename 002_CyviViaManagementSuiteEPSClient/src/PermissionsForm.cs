/*
 * Builds a fixed-size dialog with one checkbox per EpsPermissions value, each ticked where the
 * passed flags contain that value, and turns the ticks back into one flag set when the dialog
 * closes. Display creates and shows the form modally. It calls the service's TrustedFilesAdd only
 * when the list was enabled, OK was pressed and the combined flags differ from those passed in; in
 * every other case it returns false.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// Shows a trusted file entry and its permissions. The permissions of an entry in effect that
    /// is not read-only can be changed; the service then stores them.
    /// </summary>
    public class PermissionsForm : Form
    {
        private readonly CheckedListBox permissionsList = new CheckedListBox { Name = "permissionsList", Location = new Point(12, 56), Size = new Size(360, 100), CheckOnClick = true };
        /// <summary>
        /// Item i of the list always stands for values[i], because the constructor adds items in
        /// this array's order; the Permissions getter depends on that.
        /// </summary>
        private readonly EpsPermissions[] values = Enum.GetValues(typeof(EpsPermissions)).Cast<EpsPermissions>().ToArray();

        private PermissionsForm(string fileName, bool editable, EpsPermissions permissions, EpsPermissionsDb.PassIdentifier identifier, string content)
        {
            Text = fileName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(384, 200);
            // Each value drops the first three characters of its name and gets a space before each
            // capital that follows a lowercase letter or digit. It starts ticked when its bits are
            // set in permissions.
            foreach (EpsPermissions value in values)
            {
                // elmAddToStartup is shown as "Add To Startup".
                permissionsList.Items.Add(Regex.Replace(value.ToString().Substring(3), "(?<=[a-z0-9])(?=[A-Z])", " "), (permissions & value) != 0);
            }
            // Display also reads this flag to decide whether anything may be stored.
            permissionsList.Enabled = editable;
            var ok = new Button { Text = Resources.ButtonOK, Location = new Point(216, 166), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = Resources.ButtonCancel, Location = new Point(297, 166), DialogResult = DialogResult.Cancel };
            AcceptButton = ok;
            CancelButton = cancel;
            // HashWord gets %1 replaced by the file name and %2 by the identifier and content,
            // joined by a space.
            Controls.AddRange(new Control[]
            {
                new TextBox { Text = Resources.HashWord.Replace("%1", fileName).Replace("%2", identifier + " " + content), ReadOnly = true, Multiline = true, BorderStyle = BorderStyle.None, Location = new Point(12, 12), Size = new Size(360, 36) },
                permissionsList,
                ok,
                cancel
            });
        }

        private EpsPermissions Permissions
        {
            // ORs together the values whose items are ticked, starting from 0; with nothing ticked
            // the result is 0. Ticks on items 0 and 2 give values[0] | values[2].
            get { return values.Where((value, i) => permissionsList.GetItemChecked(i)).Aggregate((EpsPermissions)0, (all, value) => all | value); }
        }

        /// <summary>
        /// True when changed permissions were stored. active tells that the entry is in effect:
        /// one that is not cannot be changed.
        /// </summary>
        public static bool Display(LDSecSvc service, string fileName, bool readOnly, int group, EpsPermissions permissions, EpsPermissionsDb.PassIdentifier identifier, string content, bool active)
        {
            using (PermissionsForm form = new PermissionsForm(fileName, !readOnly && active, permissions, identifier, content))
            {
                if (form.ShowDialog() != DialogResult.OK || !form.permissionsList.Enabled || form.Permissions == permissions)
                {
                    return false;
                }
                return service.TrustedFilesAdd(false, content, fileName, form.Permissions, false, 0, group);
            }
        }
    }
}
