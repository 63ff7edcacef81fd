/*
 * Drives the firewall behavior dialog. It keeps the AgentBehavior being edited, collects the
 * panels the sheet creates (by type, in OnLoad), and handles OK, Apply and Cancel. OK and Apply
 * validate the panels in a fixed order, then SaveBehavior builds a copy of the behavior from the
 * panels' contents and decides whether anything changed. If so, it pushes the changes back into
 * the caller's behavior object. It then saves the copy and refreshes the firewall tree node and
 * any alternate parent node. After a save, _ab refers to the saved copy, not the object passed to
 * the constructor.
 */
namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    using System;
    using System.Windows.Forms;
    using System.Collections;
    using System.Collections.Generic;
    using CyviVia.ManagementSuite.Data;
    using CyviVia.ManagementSuite.StyledForm;
    using CyviVia.ManagementSuite.ldPropertySheet;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.WinConsole;
    using CyviVia.ManagementSuite.WinConsole.StaticFilters;
    using CyviVia.ManagementSuite.WinConsole.Tools;
    using CyviVia.ManagementSuite.WinConsole.Commands;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.Database;
    using CyviVia.ManagementSuite.UserManagement.Business;
    using PatchManagement;

    public class FirewallSettingsPanelManager : PanelManager
    {
        #region Private structures
        private string _name = "";
        /// <summary>
        /// Null unless the constructor received a SettingsChildNode. In that case only
        /// FirewallNode.NodeInstance is refreshed after a save.
        /// </summary>
        SettingsChildNode _alternateParentNode;
        /// <summary>
        /// Created empty by the constructor and exposed through InBoundRules and OutBoundRules.
        /// </summary>
        Hashtable inBoundRules;
        Hashtable outBoundRules;
        private bool _makeReadOnly;
        private AgentBehavior _ab;
        /// <summary>
        /// Filled by OnLoad. SaveBehavior reads it without a null check, so a general settings
        /// panel must have been loaded before OK or Apply is used.
        /// </summary>
        public GeneralSettingsPanel generalSettingsPanel;

        /// <summary>
        /// Used to select a failing panel during validation and to set the dialog result. OnOk and
        /// OnCancel dereference it unchecked, so it must be assigned before either runs.
        /// </summary>
        private ldPropertySheetDialog _dialog;

        /// <summary>
        /// the firewall exceptions panel.
        /// </summary>
        public FirewallExceptionsPanel firewallExceptionsPanel = null;

        /// <summary>
        /// the general settings panel
        /// </summary>
        public GeneralSettingsPanel firewallGeneralSettingsPanel = null;

        /// <summary>
        /// Inbound rules panel
        /// </summary>
        public InboundPanel firewallInboundPanel = null;

        /// <summary>
        /// Outbound rules panel
        /// </summary>
        public OutboundPanel firewallOutboundPanel = null;
        #endregion

        #region Public Properties
        public Hashtable InBoundRules
        {
            get { return inBoundRules; }
            set { inBoundRules = value;  }
        }

        public Hashtable OutBoundRules
        {
            get { return outBoundRules; }
            set { outBoundRules = value; }
        }

        public bool MakeReadOnly
        {
            get { return _makeReadOnly; }
            set { _makeReadOnly = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Before the first save this is the object passed in. After SaveBehavior it is the copy
        /// that was saved.
        /// </summary>
        public AgentBehavior InternalAgentBehavior
        {
            get { return _ab; }
            set { _ab = value; }
        }

        public ldPropertySheetDialog Dialog
        {
            get { return _dialog; }
            set { _dialog = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A null ab throws at the Name read below, so callers must always pass a behavior.
        /// </summary>
        public FirewallSettingsPanelManager(TreeListNode alternateParentNode, AgentBehavior ab)
        {
            if (alternateParentNode is SettingsChildNode)			
            {
                _alternateParentNode = (SettingsChildNode)alternateParentNode;
            }

            this.Name = ab.Name;
            InternalAgentBehavior = ab;
            inBoundRules = new Hashtable();
            outBoundRules = new Hashtable();

        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Entry point for OK: stops with false as soon as one panel fails validation, and saves
        /// only if all panels pass.
        /// </summary>
        public bool OnOk(Hashtable hashTable)
        {
            if (!ValidatePanels())
            {
                return false;
            }
            return OnOk(hashTable, true);
        }

        /// <summary>
        /// On success sets DialogResult.OK. On failure shows the behavior's LastErrorMessage and
        /// returns false.
        /// </summary>
        public virtual bool OnOk(Hashtable hashTable, bool useDatabase)
        {
            if (!SaveBehavior())
            {
                StyledMessageBox.Show(string.Format(CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("MessageText.BehaviorSaveFailed"),  CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("GroupName.WindowsFirewall"),  this._ab.LastErrorMessage),  CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                // DialogResult.None keeps the form open after a failed save, so the user can
                // correct the settings and retry.
                this.Dialog.DialogResult = DialogResult.None;
                return false;
            }
            this.Dialog.DialogResult = DialogResult.OK;
            return true;
        }

        /// <summary>
        /// Merges the inbound and outbound rule documents into one. Both are deserialized, the
        /// outbound items are appended after the inbound ones, and the combined array replaces the
        /// inbound document's items. The result keeps the inbound document's other content. For
        /// example, 3 inbound and 2 outbound rules give one document with 5 items, inbound first.
        /// </summary>
        private string ProcessXmlContents(string inBoundRules, string outBoundRules)
        {
            string xmlString = "";
            // If either input is null the result is an empty string, not a partial document.
            if ( inBoundRules != null && outBoundRules != null )
            {
                FirewallVistaConfigurationXML inConfig = FirewallVistaConfigurationXML.Deserialize(inBoundRules);
                FirewallVistaConfigurationXML outConfig     = FirewallVistaConfigurationXML.Deserialize(outBoundRules);

                List<FirewallVistaItemXML> itemList = new List<FirewallVistaItemXML>(100);

                foreach (var item in inConfig.Items)
                {
                    itemList.Add(item);
                }
                foreach (var item in outConfig.Items)
                {
                    itemList.Add(item);
                }
                FirewallVistaItemXML[] outList = itemList.ToArray();
                inConfig.Items = outList;

                xmlString = inConfig.Serialize();
            }

            return xmlString;
        }

        /// <summary>
        /// Saves the behavior and refreshes the affected nodes.
        /// </summary>
        private bool SaveBehavior()
        {
            //Before saving, remove any duplicates
            this._ab.RemoveRepeatValues();

            // Keeps the caller's object so changes can be written back to it, and so it can serve
            // as the baseline for change detection.
            AgentBehavior ab = this._ab;
            string oldID = EAgentBehavior.GetDefaultBehaviorID(AgentBehavior.DefaultType.FIREWALL);

            // Works on a copy. Identity fields (Guid, ID, Revision, Name, OSType) are copied
            // explicitly onto it.
            this._ab = ab.MakeCopy();
            this._ab.Guid = ab.Guid;
            this._ab.ID = ab.ID;
            this._ab.Revision = ab.Revision;
            this._ab.Name = ab.Name;
            this._ab.OSType = ab.OSType;
        

            // Windows behaviors take their rule XML straight from the exceptions panel. Others
            // take it from the merged inbound and outbound panels, matching the layout PanelXML
            // chose.
            if (InternalAgentBehavior.OSType == AgentBehavior.FirewallType.Windows.ToString())
            {
                this._ab.SetPair("FirewallConfigurationXML", this.firewallExceptionsPanel.XmlContents);
            }
            else
            {
                this._ab.SetPair("FirewallConfigurationXML", ProcessXmlContents(this.firewallInboundPanel.XmlContents, this.firewallOutboundPanel.XmlContents));
            }

            // BlockAll and Enable are first copied from the original, so the value lists compare
            // equal unless the rule XML or other values differ.
            this._ab.SetPair("OSType", this._ab.OSType);
            this._ab.SetPair("BlockAll", ab.GetBool("BlockAll"));
            this._ab.SetPair("Enable", ab.GetBool("Enable"));

            bool hasChanged = false;
            // An ID of -1 marks a behavior not yet stored. The flag is passed to the node
            // refreshes below.
            bool isNewOwner = this._ab.ID == -1;

            // A new behavior, a renamed one, or any difference between the copy's and the
            // original's value lists counts as a change.
            if (this._ab.ID == -1 || this._ab.Name != ab.Name ||
                    EAgentBehavior.BehaviorListsAreDifferent(this._ab.values, ab.values))
            {
                hasChanged = true;
            }

            //See if either the owner or the OSType changed or any firewall settings
            hasChanged = hasChanged || generalSettingsPanel._originalConsoleUserIdn != this._ab.OwnerID;
            // The remaining checks compare the panels' current state against the original: the
            // owner chosen in the general panel, OSType, the BlockAll and Enable check states, and
            // the panels' last-loaded rule XML against the XML just set on the copy.
            hasChanged = hasChanged || _ab.OSType != ab.OSType;
            hasChanged = hasChanged || generalSettingsPanel.BlockAll != ab.GetBool("BlockAll");
            hasChanged = hasChanged || generalSettingsPanel.EnableFirewall != ab.GetBool("Enable");

            if (InternalAgentBehavior.OSType == AgentBehavior.FirewallType.Windows.ToString())
            {
                hasChanged |= firewallExceptionsPanel.OldXmlContens !=  this._ab.GetValue("FirewallConfigurationXML");
            }
            else
            {
                hasChanged |= ProcessXmlContents(firewallInboundPanel.OldXmlContens, firewallOutboundPanel.OldXmlContens) != this._ab.GetValue("FirewallConfigurationXML");
            }

            bool result = false;

            // Only when something changed are the general panel's BlockAll and Enable values
            // written, and the copy's fields pushed back to the caller's object.
            if (hasChanged)
            {
                this._ab.SetPair("BlockAll", generalSettingsPanel.BlockAll);
                this._ab.SetPair("Enable", generalSettingsPanel.EnableFirewall);

                //Update the original agent behavior with any changes we have made.
                ab.values = this._ab.values;
                ab.Name = this._ab.Name;
                ab.Revision = this._ab.Revision;
                ab.Owner = this._ab.Owner;
                ab.OwnerID = this._ab.OwnerID;
                ab.OSType = this._ab.OSType;
                ab.values = this._ab.values;
            }

            // Save the current behavior reguardless if it has been modified
            // this forces a new revision and updates the mirrored PLUS_Behavior
            // in the DB
            result = this._ab.Save(false);

            // The tree nodes are refreshed only after a successful save, and they are given the
            // saved copy.
            if (result)
            {
                if (FirewallNode.NodeInstance != null)
                {
                    FirewallNode.NodeInstance.Refresh(isNewOwner, this._ab);
                }

                // Skips the alternate node when it is the same node as FirewallNode.NodeInstance,
                // so that node is not refreshed twice.
                if (_alternateParentNode != null && _alternateParentNode != FirewallNode.NodeInstance)
                {
                    _alternateParentNode.Refresh(isNewOwner, this._ab);
                }
            }

            return result;
        }

        /// <summary>
        /// Cancel our dialog.
        /// </summary>
        /// <param name="hashTable">the hashTable to use to customize.</param>
        /// <returns>true/false</returns>
        public bool OnCancel(Hashtable hashTable)
        {
            // Sets the result before closing so the caller sees Cancel.
            this.Dialog.DialogResult = DialogResult.Cancel;
            this.Dialog.Close();
            return true;
        }

        /// <summary>
        /// Runs the same validation and save path as OK, including setting the dialog result.
        /// </summary>
        public bool OnApply(Hashtable hashTable)
        {
            return OnOk(hashTable);
        }


        /// <summary>
        /// Receives the panel objects the property sheet created and stores each by its type. When
        /// two values have the same type, the last one enumerated wins. Always returns true.
        /// </summary>
        public bool OnLoad(Hashtable hashTable)
        {
            foreach (var po in hashTable.Values)
            {
                if (po is GeneralSettingsPanel)
                {
                    generalSettingsPanel = po as GeneralSettingsPanel;
                }
                else if (po is FirewallExceptionsPanel)
                {
                    firewallExceptionsPanel = po as FirewallExceptionsPanel;
                }
                else if (po is GeneralSettingsPanel)
                {
                    firewallGeneralSettingsPanel = po as GeneralSettingsPanel;
                }
                else if (po is InboundPanel)
                {
                    firewallInboundPanel = po as InboundPanel;
                }
                else if (po is OutboundPanel)
                {
                    firewallOutboundPanel = po as OutboundPanel;
                }
            }
            return true;
        }

        /// <summary>
        /// An empty or null message shows nothing, so a panel that fails validation without text
        /// fails silently apart from being selected.
        /// </summary>
        private void ShowErrorMessage(string errorMessage)
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                StyledMessageBox.Show(string.Format(CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("MessageText.BehaviorSaveFailed"), CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("GroupName.WindowsFirewall"), errorMessage), CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
        #endregion
        #region Private Functions

        /// <summary>
        /// Validate the panels and return a boolean indicating whether we are done validating.
        /// </summary>
        /// <returns></returns>
        private bool ValidatePanels()
        {
            string errorMessage = "";

            // Order of checks: general, exceptions, firewall general, inbound, outbound. Panels
            // not loaded for this OS type are null and skipped. The first failure selects that
            // panel, shows its message and stops.
            if (this.generalSettingsPanel != null && !this.generalSettingsPanel.ValidatePanel(out errorMessage))
            {
                if (this._dialog != null)
                {
                    this._dialog.SelectPanel(this.generalSettingsPanel);
                }

                ShowErrorMessage(errorMessage);
                return false;

            }

            if (this.firewallExceptionsPanel != null && !this.firewallExceptionsPanel.ValidatePanel(out errorMessage))
            {
                if (this._dialog != null)
                {
                    this._dialog.SelectPanel(this.firewallExceptionsPanel);
                }

                ShowErrorMessage(errorMessage);
                return false;

            }

            if (this.firewallGeneralSettingsPanel != null && !this.firewallGeneralSettingsPanel.ValidatePanel(out errorMessage))
            {
                if (this._dialog != null)
                {
                    this._dialog.SelectPanel(this.firewallGeneralSettingsPanel);
                }

                ShowErrorMessage(errorMessage);
                return false;
            }

            if (this.firewallInboundPanel != null && !this.firewallInboundPanel.ValidatePanel(out errorMessage))
            {
                if (this._dialog != null)
                {
                    this._dialog.SelectPanel(this.firewallInboundPanel);
                }

                ShowErrorMessage(errorMessage);
                return false;
            }

            if (this.firewallOutboundPanel != null && !this.firewallOutboundPanel.ValidatePanel(out errorMessage))
            {
                if (this._dialog != null)
                {
                    this._dialog.SelectPanel(this.firewallOutboundPanel);
                }

                ShowErrorMessage(errorMessage);
                return false;
            }
            return true;
        }
		#endregion
	}
}
