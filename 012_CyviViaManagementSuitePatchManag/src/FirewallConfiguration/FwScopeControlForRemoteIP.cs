/*
 * Lets the user choose between any IP address and an explicit list, where each entry is a single
 * address or subnet, or a range written as "from-to". Entries are added and edited through
 * IPAddressDialog, and duplicates are rejected with a message. SetControlState keeps the list and
 * buttons enabled to match the radio buttons and the current selection. Callers set and read the
 * choice through AnyIP and IPList, and ValidateData rejects an explicit list with no entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    public partial class FwScopeControlForRemoteIP : UserControl
    {
        private string _title = "";
        /// <summary>
        /// Only a cache: the AnyIP getter always refreshes it from radioButtonAnyIP, so the radio
        /// button is the real state.
        /// </summary>
        private bool _anyIP = true;
        private string[] _ipList;

        public String Title
        {
            get { return _title; }
            set
            {
                _title = value;
                groupBoxIPAddress.Text = _title;
            }
        }

        public bool AnyIP
        {
            get
            {
                // Reads the radio button at call time, so a change the user made since the last
                // set is returned.
                _anyIP = radioButtonAnyIP.Checked;
                return _anyIP;
                
            }

            set
            {
                _anyIP = value;
                // Both radios are set explicitly, so the control ends in a consistent state even
                // if neither was checked before.
                radioButtonAnyIP.Checked = _anyIP;
                radioButtonTheseIP.Checked = !_anyIP;
                SetControlState();
            }
        }

        public string[] IPList
        {
            get
            {
                // Builds a new array from the list box on every get, so changing the returned
                // array's elements does not change the list.
                _ipList = new string[listBoxIP.Items.Count];
                for (int i = 0; i < listBoxIP.Items.Count; i++)
                {
                    _ipList[i] = Convert.ToString(listBoxIP.Items[i]);
                }
                return _ipList;
            }

            set
            {
                _ipList = value;
                // A null assignment is ignored and the list keeps its current items; any other
                // array replaces them all.
                if (_ipList != null)
                {
                    listBoxIP.Items.Clear();
                    foreach (string ip in _ipList)
                    {
                        listBoxIP.Items.Add(ip);
                    }
                }
            }
        }
        public FwScopeControlForRemoteIP()
        {
            InitializeComponent();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            IPAddressDialog IPAddDialog = new IPAddressDialog();

            if (DialogResult.OK == IPAddDialog.ShowDialog())
            {
                // ip range was provided.
                if (IPAddDialog.UseIPRange)
                {
                    string ipRange = IPAddDialog.IPRangeFrom + "-" + IPAddDialog.IPRangeTo;
                    
                    //Check whether IP is unique
                    if (listBoxIP.Items.Contains(ipRange))
                    {
                        StyledMessageBox.Show(PatchResources.GetString("Error.DuplicateIPAddress"), PatchResources.GetString("Message.MessageBoxCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    int indexNew = listBoxIP.Items.Add(ipRange);
                    // Selecting the new entry raises SelectedIndexChanged, which runs
                    // SetControlState and enables Edit and Remove for it.
                    listBoxIP.SelectedIndex = indexNew;
                }
                else
                {
                    string ipAddress = IPAddDialog.IPAddressSubnet;
                    
                    //Check whether IP unique
                    if (listBoxIP.Items.Contains(ipAddress))
                    {
                        StyledMessageBox.Show(PatchResources.GetString("Error.DuplicateIPAddress"), PatchResources.GetString("Message.MessageBoxCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    int indexNew = listBoxIP.Items.Add(ipAddress);
                    listBoxIP.SelectedIndex = indexNew;
                }
            }

        }

        /// <summary>
        /// Edits the selected entry in place through IPAddressDialog, switching the dialog to range
        /// mode when the entry has a hyphen. It is reached only from Edit, which SetControlState
        /// enables only when something is selected, or from a double-click on an item.
        /// </summary>
        private void DoEdit()
        {
            IPAddressDialog IPAddDialog = new IPAddressDialog();

            int index = listBoxIP.SelectedIndex;
            string selected = (string)listBoxIP.SelectedItem;
            
            //Check whethter selected IP has hypen
            if (selected.IndexOf('-') >= 0)
            {
                IPAddDialog.UseIPRange = true;
                string[] sData = selected.Split(new char[] {'-'});
                IPAddDialog.IPRangeFrom = sData[0];
                IPAddDialog.IPRangeTo = sData[1];
            }
            else
            {
                IPAddDialog.UseIPRange = false;
                IPAddDialog.IPAddressSubnet = selected;
            }

            if (DialogResult.OK == IPAddDialog.ShowDialog())
            {
                // ip range was provided.
                String addNewData;
                if (IPAddDialog.UseIPRange)
                {
                    addNewData = IPAddDialog.IPRangeFrom + "-" + IPAddDialog.IPRangeTo;
                }
                else
                {
                    addNewData = IPAddDialog.IPAddressSubnet;
                }

                //Check whether changed IP is unique
                if ((!selected.Equals(addNewData)) && listBoxIP.Items.Contains(addNewData))
                {
                    StyledMessageBox.Show(PatchResources.GetString("Error.DuplicateIPAddress"), PatchResources.GetString("Message.MessageBoxCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    // Replaces the entry at the index taken before the dialog opened; nothing is
                    // written if the user cancelled or the new value is a duplicate.
                    listBoxIP.Items[index] = addNewData;
                }
            }
        }
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            DoEdit();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // With nothing selected SelectedItem is null and nothing is removed; the Remove button
            // is also disabled in that case.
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
        
        /// <summary>
        /// Sets radions button and IP buttons
        /// </summary>
        private void SetControlState()
        {
            if (radioButtonAnyIP.Checked)
            {
                listBoxIP.Enabled = false;
                // Clearing the selection when "any" is chosen means Edit and Remove stay disabled
                // when the list is enabled again.
                listBoxIP.SelectedIndex = -1;
                buttonAdd.Enabled = false;
                buttonEdit.Enabled = false;
                buttonRemove.Enabled = false;

            }
            else
            {
                listBoxIP.Enabled = true;
                buttonAdd.Enabled = true;

                // Add is always available in list mode, while Edit and Remove need a selected
                // entry.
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
        /// Validates user input, tells that the IP Scope list can't be empty
        /// </summary>
        /// <returns> True if data entered by user is valid, false if data is invalid</returns>
        public bool ValidateData()
        {
            // Only the explicit-list choice with zero entries is invalid; "any" always passes,
            // whatever the list holds.
            if (radioButtonTheseIP.Checked)
            {
                if (listBoxIP.Items.Count == 0)
                {
                    // The error icon is placed on the "these IP" radio button.
                    errorProvider1.SetError(radioButtonTheseIP, PatchResources.GetString("Error.IPAddressCannotBeBlank"));
                    return false;
                }
            }

            return true;
        }

        private void listBoxIP_DoubleClick(object sender, EventArgs e)
        {
            int selectedIndex = listBoxIP.SelectedIndex;
            if (selectedIndex >= 0)
            {

                // Opens the editor only when the pointer is inside the selected item's rectangle,
                // so double-clicking the empty area below the items does nothing.
                Rectangle r = listBoxIP.GetItemRectangle(selectedIndex);
                Point p = listBoxIP.PointToClient(Control.MousePosition);
                if (r.Contains(p))
                {
                    DoEdit();
                }
            }
        }

        private void listBoxIP_Leave(object sender, EventArgs e)
        {

        }

        private void listBoxIP_SelectedValueChanged(object sender, EventArgs e)
        {

        }

        private void listBoxIP_Click(object sender, EventArgs e)
        {
            int selectedIndex = listBoxIP.SelectedIndex;
            if (selectedIndex >= 0)
            {

                Rectangle r = listBoxIP.GetItemRectangle(selectedIndex);
                Point p = listBoxIP.PointToClient(Control.MousePosition);
                // A click outside the selected item's rectangle clears the selection, which
                // through SelectedIndexChanged disables Edit and Remove.
                if (!r.Contains(p))
                {
                    listBoxIP.SelectedIndex = -1;
                }
            }
        }
    }
}
