/*
 * Lets the user keep a list of address entries or choose "any address" instead. Add and Edit open
 * IPAddressDialog and store each result as one string, either the single address or subnet text,
 * or a range written as from-to, and reject an entry already in the list with a message box.
 * SetControlState ties the list and buttons to the radio buttons and the current selection and
 * runs after every radio or selection change. The AnyIP and IPList getters read the controls live,
 * and ValidateData reports an empty list when specific addresses are chosen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    public partial class FwScopeControl : UserControl
    {
        #region constructor
        /// <summary>
        /// Only fields are set here, because the Title and AnyIP setters touch controls that exist
        /// only after InitializeComponent.
        /// </summary>
        public FwScopeControl()
        {
            _title = "";
            _anyIP = true;

            InitializeComponent();
        }
        #endregion

        #region public
        public string Title
        {
            get { return _title; }
            // The title is shown as the group box caption.
            set { _title = value;
                groupBoxIPAddress.Text = _title;
            }
        }

        public bool AnyIP
        {
            get
            {
                // The getter re-reads the radio button, so the field only mirrors the last read or
                // write and the control decides the value.
                _anyIP = radioButtonAnyIP.Checked;
                return _anyIP;
            }
            set
            {
                // Both radio buttons are set and enabled states recomputed at once, since this
                // setter runs from the hosting panel's InitializeComponent before the control is
                // shown.
                _anyIP = value;
                radioButtonAnyIP.Checked = _anyIP;
                radioButtonTheseIP.Checked = !_anyIP;
                SetControlState();
            }
        }

        public string[] IPList
        {
            get
            {
                // Each read builds a fresh array from the list items in display order; an empty
                // list gives an empty array, not null.
                _ipList = new string[listBoxIP.Items.Count];
                for (int i = 0; i < listBoxIP.Items.Count; i++)
                {
                    _ipList[i] = Convert.ToString(listBoxIP.Items[i]);
                }
                return _ipList;
            }
            set
            {
                // A null value leaves the list as it was; any other array replaces all items, with
                // no duplicate check.
                _ipList = value;
                if (_ipList != null)
                {
                    listBoxIP.Items.Clear();
                    foreach (String str in _ipList)
                    {
                        listBoxIP.Items.Add(str);
                    }
                }
            }
        }

        #endregion

        #region event handlers
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            IPAddressDialog ipAddressDialog = new IPAddressDialog();

            if (DialogResult.OK == ipAddressDialog.ShowDialog())
            {
                string item;

                if (ipAddressDialog.UseIPRange)
                {
                    // A range is stored as its two ends joined by a hyphen, so from "A" to "B"
                    // gives "A-B"; DoEdit uses that hyphen to tell ranges from single entries.
                    item = ipAddressDialog.IPRangeFrom + "-" + ipAddressDialog.IPRangeTo;

                    // Duplicates are found by exact string match against the existing items.
                    if (listBoxIP.Items.Contains(item))
                    {
                        StyledMessageBox.Show(PatchResources.GetString("Error.DuplicateIPAddress"),
                            PatchResources.GetString("Message.MessageBoxCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }

                    int idx = listBoxIP.Items.Add(item);
                    // Selecting the new item enables Edit and Remove through SelectedIndexChanged.
                    listBoxIP.SelectedIndex = idx;
                }
                else
                {
                    item = ipAddressDialog.IPAddressSubnet;

                    if (listBoxIP.Items.Contains(item))
                    {
                        StyledMessageBox.Show(PatchResources.GetString("Error.DuplicateIPAddress"),
                            PatchResources.GetString("Message.MessageBoxCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1);
                        return;
                    }

                    int idx = listBoxIP.Items.Add(item);
                    listBoxIP.SelectedIndex = idx;
                }
            }
        }

        /// <summary>
        /// Edits the selected item in place: its text is split back into dialog fields and a
        /// confirmed result is written to the same index. Both callers reach it only with an item
        /// selected, as the Edit button is enabled only then and the double-click handler checks
        /// the index.
        /// </summary>
        private void DoEdit()
        {
            IPAddressDialog ipAddressDialog = new IPAddressDialog();
            int idx = listBoxIP.SelectedIndex;

            string item = (string)listBoxIP.SelectedItem;

            // Any hyphen marks a range; "A-B" splits into range[0] "A" and range[1] "B".
            ipAddressDialog.UseIPRange = (item.IndexOf('-') >= 0);
            if (ipAddressDialog.UseIPRange)
            {
                string[] range = item.Split('-');

                ipAddressDialog.IPRangeFrom = range[0];
                ipAddressDialog.IPRangeTo = range[1];
            }
            else
            {
                ipAddressDialog.IPAddressSubnet = item;
            }

            if (DialogResult.OK == ipAddressDialog.ShowDialog())
            {
                string newItem;
                if (ipAddressDialog.UseIPRange)
                {
                    newItem = ipAddressDialog.IPRangeFrom + "-" + ipAddressDialog.IPRangeTo;
                }
                else
                {
                    newItem = ipAddressDialog.IPAddressSubnet;
                }

                // Saving an item unchanged is allowed; only a new text equal to some other item is
                // rejected, and the list is then left as it was.
                if (item != newItem && listBoxIP.Items.Contains(newItem))
                {
                    StyledMessageBox.Show(PatchResources.GetString("Error.DuplicateIPAddress"),
                        PatchResources.GetString("Message.MessageBoxCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1);
                    return;
                }

                listBoxIP.Items[idx] = newItem;
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            DoEdit();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            listBoxIP.Items.Remove(listBoxIP.SelectedItem);
        }

        private void radioButtonAnyIP_CheckedChanged(object sender, EventArgs e)
        {
            SetControlState();
        }

        private void listBoxIP_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetControlState();
        }
        #endregion

        #region private
        private void SetControlState()
        {
            // In "any" mode the selection is cleared too, so after switching back to specific
            // addresses Edit and Remove start disabled.
            if (radioButtonAnyIP.Checked)
            {
                listBoxIP.Enabled = false;
                listBoxIP.SelectedIndex = -1;
                buttonAdd.Enabled = false;
                buttonEdit.Enabled = false;
                buttonRemove.Enabled = false;
            }
            else
            {
                listBoxIP.Enabled = true;
                buttonAdd.Enabled = true;
                if (listBoxIP.SelectedIndex < 0)
                {
                    buttonEdit.Enabled = false;
                    buttonRemove.Enabled = false;
                }
                else
                {
                    buttonEdit.Enabled = true;
                    buttonRemove.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Only an empty list under "these addresses" fails, with the error icon set on that radio
        /// button.
        /// </summary>
        public bool ValidateData()
        {
            if (radioButtonTheseIP.Checked && (listBoxIP.Items.Count == 0))
            {
                errorProvider1.SetError(radioButtonTheseIP, PatchResources.GetString("Error.IPAddressCannotBeBlank"));
                return false;
            }
            return true;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Edits only when the pointer is inside the selected item's rectangle, so a double-click
        /// on empty space below the last item does nothing.
        /// </summary>
        private void listBoxIP_DoubleClick(object sender, EventArgs e)
        {
            int idx = listBoxIP.SelectedIndex;

            if (idx >= 0)
            {
                Rectangle rect = listBoxIP.GetItemRectangle(idx);
                Point clientPoint = listBoxIP.PointToClient(Control.MousePosition);
                if (rect.Contains(clientPoint))
                {
                    DoEdit();
                }
            }
        }
        #endregion

        private void listBoxIP_Leave(object sender, EventArgs e)
        {
        }

        private void listBoxIP_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// If the click lands outside the selected item's rectangle, the selection is cleared,
        /// which through SelectedIndexChanged disables Edit and Remove.
        /// </summary>
        private void listBoxIP_Click(object sender, EventArgs e)
        {
            int idx = listBoxIP.SelectedIndex;

            if (idx >= 0)
            {
                Rectangle rect = listBoxIP.GetItemRectangle(idx);
                Point clientPoint = listBoxIP.PointToClient(Control.MousePosition);
                if (!rect.Contains(clientPoint))
                {
                    listBoxIP.SelectedIndex = -1;
                }
            }
        }

        #region variables
        /// <summary>
        /// _title backs the caption; _anyIP and _ipList only mirror the controls, which AnyIP and
        /// IPList read on every get.
        /// </summary>
        private string _title;
        private bool _anyIP;
        private string[] _ipList;
        #endregion

    }
}
