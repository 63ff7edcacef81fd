/*
 * Backs the add/edit firewall rule dialog by moving values between one FirewallVistaItemXML and a
 * set of rule panels passed in as a hashtable. OnLoad calls PutDataToPanels, which finds each
 * panel by its runtime type, stores it in the matching public field and fills it from VistaItem.
 * OnApply, and OnOk through it, first asks every panel to validate, then stamps direction and
 * type, then calls GetDataFromPanels to copy panel values back into VistaItem. GetDataFromPanels
 * reads through the fields that PutDataToPanels assigned, so OnLoad must run on the same panels
 * before OnApply. Across both directions an empty string stands for "all" or "any" for
 * applications, ports and addresses.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    class AddEditRulePanelManager : PanelObjectInterface.PanelManager
    {
        private String _name = "";
        private FirewallVistaItemXML firewallVistaItem;
        public FirewallVistaItemXML VistaItem
        {
            get { return firewallVistaItem; }
            set { firewallVistaItem = value; }
        }

        /// <summary>
        /// Holds whatever table the caller assigns; nothing in this class reads or writes it.
        /// </summary>
        private Hashtable boundRules;
        public Hashtable BoundRules
        {
            get { return boundRules; }
            set { boundRules = value; }
        }

        /// <summary>
        /// Used only by IsRuleNameExist, which reads its InBoundRules and OutBoundRules tables, so
        /// it must be set before that call.
        /// </summary>
        private FirewallSettingsPanelManager firewallSettings;
        public FirewallSettingsPanelManager FirewallSettings
        {
            get { return firewallSettings; }
            set { firewallSettings = value; }
        }

        /// <summary>
        /// Written into VistaItem.DirectionAsString by OnApply through ToString, so the stored text
        /// is the enum member's name.
        /// </summary>
        private FirewallItemDirection ruleDirection;
        public FirewallItemDirection RuleDirection
        {
            get { return ruleDirection; }
            set { ruleDirection = value; }
        }

        /// <summary>
        /// Chosen by the caller before OnLoad: true fills the program and port panels from
        /// VistaItem, false resets the program panel and leaves the port panel at its own defaults.
        /// </summary>
        private bool _isEditAction;
        public bool IsEditAction
        {
            get { return _isEditAction; }
            set { _isEditAction = value; }
        }

        private bool _makeReadOnly;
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

        private AgentBehavior _ab;
        public AgentBehavior InternalAgentBehavior
        {
            get { return _ab; }
            set { _ab = value; }
        }

        /// <summary>
        /// OnApply calls SelectPanel on this to show the panel that failed validation, so it must
        /// be set before OnApply or OnOk runs.
        /// </summary>
        private FirewallAddEditRuleForm _dialog;
        public FirewallAddEditRuleForm Dialog
        {
            get { return _dialog; }
            set { _dialog = value; }
        }

        /// <summary>
        /// These fields stay null until PutDataToPanels finds a panel of the matching type in the
        /// hashtable, and GetDataFromPanels and OnLoad read them directly.
        /// </summary>
        public FwRuleGeneralPanel fwRuleGeneralPanel;
        public FwRuleAddProgramPanel fwRuleAddProgramPanel;
        public FwRulePortPanel fwRulePortPanel;
        public FwRuleScopePanel fwRuleScopePanel;
        public FwRuleActionPanel fwRuleActionPanel;
        public FwRuleProfilePanel fwRuleProfilePanel;
        /// <summary>
        /// Constructor
        /// </summary>
        public AddEditRulePanelManager()
        {
               // Created up front so PutDataToPanels can read VistaItem before any caller assigns
               // one; the setter can still replace it.
               firewallVistaItem = new FirewallVistaItemXML();

        }

        /// <summary>
        /// Required for the PanelManager interface
        /// Validates data in ever PanelObject and sets VistaItem properties
        /// to the value entered in every PanelObject
        /// </summary>
        public bool OnApply(System.Collections.Hashtable hashTable)
        {
            //
            //Validate data filled in within every control
            //Start with last tab, this will be easier for the user to
            //correct and will would have least overhead
            //
            System.Collections.Generic.List<PanelObjectInterface.PanelObject> listPanels = new System.Collections.Generic.List<PanelObjectInterface.PanelObject>(10);
           // The order of the copy is the hashtable's enumeration order, so "last" in the reverse
           // walk below follows that order.
           foreach(PanelObjectInterface.PanelObject temp in hashTable.Values)
                listPanels.Add(temp);

            // Stops at the first panel whose Ok() fails, shows it and returns false before
            // VistaItem is touched, so a failed apply leaves the item unchanged.
            for (int i = listPanels.Count - 1; i >= 0; i--)
            {
                if (listPanels[i].Ok() == false)
                {
                    Dialog.SelectPanel(listPanels[i]);
                    return false;
                }
            }

            //
            //This detail is set before we let controls set in their properties
            //
            this.VistaItem.DirectionAsString = ruleDirection.ToString();
            // The type is always VistaRule, whichever direction was chosen.
            this.VistaItem.TypeAsString = FirewallItemType.VistaRule.ToString();


            //
            //Set VistaItem properties to the value entered in every Panel Object
            //
            bool rc = GetDataFromPanels(hashTable);

            // GetDataFromPanels only ever returns true, so a false result from OnApply always
            // means a validation failure.
            return rc;
        }

        /// <summary>
        /// Required for the PanelManager interface
        /// </summary>
        /// <returns>True</returns>
        public bool OnCancel(System.Collections.Hashtable hashTable)
        {			
			// Cancel discards nothing and reverts nothing; VistaItem keeps whatever the last
			// successful apply wrote.
			return true;
        }

        /// <summary>
        /// Required for the PanelManager interface
        /// Puts data from VistaItem to every PanelObject
        /// </summary>
        /// <returns>True if successful, false otherwise</returns>
        public bool OnLoad(System.Collections.Hashtable hashTable)
        {
            // A false result leaves focus alone; PutDataToPanels as written always returns true.
            if (!this.PutDataToPanels(hashTable))
                return false;
            
            // Assumes the hashtable held a FwRuleGeneralPanel, since only PutDataToPanels assigns
            // this field.
            fwRuleGeneralPanel.Focus();

            return true;
        }

        /// <summary>
        /// Required for the PanelManager interface
        /// </summary>
        /// <returns>Result of OnApply</returns>
        public bool OnOk(System.Collections.Hashtable hashTable)
        {           
            // OK and Apply behave the same, so a dialog can stay open when OK fails validation.
            return OnApply(hashTable);
        }

        /// <summary>
        /// Sets VistaItem properties to the value entered in every PanelObject
        /// </summary>
        /// <returns>True if successful, False otherwise</returns>
        private bool GetDataFromPanels(System.Collections.Hashtable hashTable)
		{
			// The loop uses hashTable only to tell which panel types are present; values are read
			// through the typed fields, not through the loop variable.
			foreach (PanelObjectInterface.PanelObject panel in hashTable.Values)
			{
                if (panel is FwRuleGeneralPanel)
                {
                    VistaItem.Name = fwRuleGeneralPanel.RuleName;
                    VistaItem.DescriptionAsString = fwRuleGeneralPanel.RuleDescription;
                }
                else if (panel is FwRuleAddProgramPanel)
                {
                    // An empty application name is how "all applications" is stored;
                    // PutDataToPanels reads an empty or blank name back the same way.
                    if (fwRuleAddProgramPanel.AllApplications == true)
                    {
                        VistaItem.ApplicationNameAsString = "";
                    }
                    else
                    {
                        VistaItem.ApplicationNameAsString = fwRuleAddProgramPanel.ApplicationPath;
                    }
                    
                }
                else if (panel is FwRulePortPanel)
                {
                    // The protocol is stored as the enum's integer value in text, not as its name,
                    // and PutDataToPanels converts it back with Convert.ToInt32.
                    VistaItem.ProtocolAsString = Convert.ToInt32(fwRulePortPanel.ProtocolType).ToString();
                    
                    // With protocol ANY both port strings are forced empty, so ports typed earlier
                    // for TCP or UDP are dropped.
                    if (fwRulePortPanel.ProtocolType != NET_FW_IP_PROTOCOL.ANY)
                    {
                        if (fwRulePortPanel.AllLocalPorts == true)
                        {
                            VistaItem.LocalPortsAsString = "";
                        }
                        else
                        {
                            VistaItem.LocalPortsAsString = fwRulePortPanel.LocalPorts;
                        }

                        if (fwRulePortPanel.AllRemotePorts == true)
                        {
                            VistaItem.RemotePortsAsString = "";
                        }
                        else
                        {
                            VistaItem.RemotePortsAsString = fwRulePortPanel.RemotePorts;
                        }
                    }
                    else
                    {
                        VistaItem.LocalPortsAsString = "";
                        VistaItem.RemotePortsAsString = "";
                        
                    }
                }
                else if (panel is FwRuleScopePanel)
                {

                    // The address is rebuilt from empty every time, so the "any" case leaves it
                    // empty.
                    VistaItem.LocalAddressAsString = "";
                    if (fwRuleScopePanel.fwScopeControlLocal.AnyIP == false)
                    {
                        foreach (string localIP in fwRuleScopePanel.fwScopeControlLocal.IPList)
                        {
                            VistaItem.LocalAddressAsString += localIP + ",";
                        }
                        VistaItem.LocalAddressAsString = VistaItem.LocalAddressAsString.TrimEnd(new char[] { ',' });

                    }

                    VistaItem.RemoteAddressAsString = "";
                    if (fwRuleScopePanel.fwScopeControlRemote.AnyIP == false)
                    {
                        foreach (string localIP in fwRuleScopePanel.fwScopeControlRemote.IPList)
                        {
                            VistaItem.RemoteAddressAsString += localIP + ",";
                        }
                        VistaItem.RemoteAddressAsString = VistaItem.RemoteAddressAsString.TrimEnd(new char[] {','});

                    }
                    
                }
                else if (panel is FwRuleActionPanel)
                {
                    // The action is stored by its enum name, which PutDataToPanels parses back
                    // case-insensitively.
                    VistaItem.ActionAsString = fwRuleActionPanel.RuleAction.ToString();
                }
                else if (panel is FwRuleProfilePanel)
                {
                    // "All" wins over the single flags: when AllProfiles is set no individual
                    // profile names are written.
                    if (fwRuleProfilePanel.AllProfiles)
                    {
                        VistaItem.ProfilesAsString = "All";
                    }
                    else
                    {
                        // Builds a comma list and trims the tail, e.g. Domain and Private gives
                        // "Domain,Private," then "Domain,Private"; nothing checked gives "".
                        string val = "";
                        if (fwRuleProfilePanel.ProfileDomain)
                        {
                            val += "Domain,";
                        }
                        if (fwRuleProfilePanel.ProfilePrivate)
                        {
                            val += "Private,";
                        }
                        if (fwRuleProfilePanel.ProfilePublic)
                        {
                            val += "Public";
                        }
                        VistaItem.ProfilesAsString = val.TrimEnd(new char[] {','});
                    }

                    if (fwRuleProfilePanel.AllInterfaces)
                    {
                        VistaItem.InterfacesAsString = "All";
                    }
                    else
                    {
                        // Same scheme for interfaces, e.g. Lan and Wireless gives "Lan,Wireless";
                        // these words are the ones PutDataToPanels searches for.
                        string val = "";
                        if (fwRuleProfilePanel.InterfaceLocal)
                        {
                            val += "Lan,";
                        }
                        if (fwRuleProfilePanel.InterfaceRemote)
                        {
                            val += "RemoteAccess,";
                        }
                        if (fwRuleProfilePanel.InterfaceWireless)
                        {
                            val += "Wireless";
                        }
                        VistaItem.InterfacesAsString = val.TrimEnd(new char[] {','});
                    }
                }
			}
            return true;				
        }

        /// <summary>
        /// Puts data contained in VistaItem 
        /// to relevant panel objects
        /// </summary>
        /// <returns>True if nothing goes wrong, False otherwise</returns>
        private bool PutDataToPanels(System.Collections.Hashtable hashTable)
        {
            // Each branch first captures the panel into its typed field; that capture is what
            // later lets GetDataFromPanels and OnLoad reach the panel.
            foreach (PanelObjectInterface.PanelObject panel in hashTable.Values)
            {
                if (panel is FwRuleGeneralPanel)
                {
                    fwRuleGeneralPanel = panel as FwRuleGeneralPanel;
                    fwRuleGeneralPanel.RuleName = VistaItem.Name;
                    fwRuleGeneralPanel.RuleDescription = VistaItem.DescriptionAsString;
                }
                else if (panel is FwRuleAddProgramPanel)
                {
                    fwRuleAddProgramPanel= panel as FwRuleAddProgramPanel;
                    if (IsEditAction)
                    {
                        // A blank or whitespace-only stored name selects "all applications"; any
                        // other name is shown trimmed.
                        fwRuleAddProgramPanel.AllApplications = (VistaItem.ApplicationNameAsString.Trim().Length == 0);
                        if (fwRuleAddProgramPanel.AllApplications == false)
                        {
                            fwRuleAddProgramPanel.ApplicationPath = VistaItem.ApplicationNameAsString.Trim();
                        }
                    }
                    else
                    {
                        // A new rule starts with a specific program selected and an empty path,
                        // rather than "all applications".
                        fwRuleAddProgramPanel.AllApplications = false;
                        fwRuleAddProgramPanel.ApplicationPath = "";
                    }
                }
                else if (panel is FwRulePortPanel)
                {
                    fwRulePortPanel= panel as FwRulePortPanel;

                    if (IsEditAction)
                    {
                        // Only the integer values of UDP and TCP are recognised; any other number
                        // falls to ANY. Convert.ToInt32 throws if ProtocolAsString is not numeric
                        // text.
                        int protocol = Convert.ToInt32(VistaItem.ProtocolAsString);
                        if (Convert.ToInt32(NET_FW_IP_PROTOCOL.UDP) == protocol)
                        {
                            fwRulePortPanel.ProtocolType = NET_FW_IP_PROTOCOL.UDP;
                        }
                        else if (Convert.ToInt32(NET_FW_IP_PROTOCOL.TCP) == protocol)
                        {
                            
                            fwRulePortPanel.ProtocolType = NET_FW_IP_PROTOCOL.TCP;
                        }
                        else
                        {

                            fwRulePortPanel.ProtocolType = NET_FW_IP_PROTOCOL.ANY;
                        }

                        // Port text is loaded only for TCP or UDP, mirroring GetDataFromPanels,
                        // which stores empty ports for ANY.
                        if (fwRulePortPanel.ProtocolType != NET_FW_IP_PROTOCOL.ANY)
                        {
                            fwRulePortPanel.AllLocalPorts = (VistaItem.LocalPortsAsString.Trim().Length == 0);
                            if (fwRulePortPanel.AllLocalPorts == false)
                            {
                                fwRulePortPanel.LocalPorts = VistaItem.LocalPortsAsString.Trim();
                            }

                            fwRulePortPanel.AllRemotePorts = (VistaItem.RemotePortsAsString.Trim().Length == 0);
                            if (fwRulePortPanel.AllRemotePorts == false)
                            {
                                fwRulePortPanel.RemotePorts = VistaItem.RemotePortsAsString.Trim();
                            }
                        }
                        
                    }
                    // Runs in both add and edit modes so the port panel refreshes from the values
                    // just set, or from its defaults for a new rule.
                    fwRulePortPanel.UpdateData(false);
                    
                }
                else if (panel is FwRuleScopePanel)
                {
                    fwRuleScopePanel = panel as FwRuleScopePanel;

                    // The scope panel is filled in both add and edit modes; an empty or blank
                    // address string means "any IP".
                    fwRuleScopePanel.fwScopeControlLocal.AnyIP = (VistaItem.LocalAddressAsString.Trim().Length == 0);
                    if (fwRuleScopePanel.fwScopeControlLocal.AnyIP == false)
                    {
                        fwRuleScopePanel.fwScopeControlLocal.IPList = VistaItem.LocalAddressAsString.Split(new char[] { ',' });
                        for (int i = 0; i < fwRuleScopePanel.fwScopeControlLocal.IPList.Length; i++)
                        {
                            fwRuleScopePanel.fwScopeControlLocal.IPList[i] = fwRuleScopePanel.fwScopeControlLocal.IPList[i].Trim();
                        }
                    }

                    fwRuleScopePanel.fwScopeControlRemote.AnyIP = (VistaItem.RemoteAddressAsString.Trim().Length == 0);
                    if (fwRuleScopePanel.fwScopeControlRemote.AnyIP == false)
                    {
                        fwRuleScopePanel.fwScopeControlRemote.IPList = VistaItem.RemoteAddressAsString.Split(new char[] { ',' });
                        for (int i = 0; i < fwRuleScopePanel.fwScopeControlRemote.IPList.Length; i++)
                        {
                            fwRuleScopePanel.fwScopeControlRemote.IPList[i] = fwRuleScopePanel.fwScopeControlRemote.IPList[i].Trim();
                        }
                    }
                    
                }
                else if (panel is FwRuleActionPanel)
                {
                    fwRuleActionPanel = panel as FwRuleActionPanel;
                    // Enum.Parse throws when the trimmed text names no FirewallItemAction member,
                    // including when it is empty, so ActionAsString must hold a valid name even
                    // for a new rule.
                    fwRuleActionPanel.RuleAction = (FirewallItemAction)Enum.Parse(typeof(FirewallItemAction), VistaItem.ActionAsString.Trim(), true);
                    
                }
                else if (panel is FwRuleProfilePanel)
                {
                    fwRuleProfilePanel = panel as FwRuleProfilePanel;
                    // Flags are found by case-insensitive substring search, e.g. "Domain,Public"
                    // sets ProfileDomain and ProfilePublic and clears the rest; "All" sets only
                    // AllProfiles.
                    fwRuleProfilePanel.AllProfiles=(VistaItem.ProfilesAsString.ToUpper().IndexOf("ALL")>=0);
                    fwRuleProfilePanel.ProfileDomain=(VistaItem.ProfilesAsString.ToUpper().IndexOf("DOMAIN")>=0);
                    fwRuleProfilePanel.ProfilePrivate=(VistaItem.ProfilesAsString.ToUpper().IndexOf("PRIVATE")>=0);
                    fwRuleProfilePanel.ProfilePublic=(VistaItem.ProfilesAsString.ToUpper().IndexOf("PUBLIC")>=0);

                    // Interfaces use the same substring test against the words GetDataFromPanels
                    // writes: Lan, RemoteAccess and Wireless.
                    fwRuleProfilePanel.AllInterfaces=(VistaItem.InterfacesAsString.ToUpper().IndexOf("ALL")>=0);
                    fwRuleProfilePanel.InterfaceLocal=(VistaItem.InterfacesAsString.ToUpper().IndexOf("LAN")>=0);
                    fwRuleProfilePanel.InterfaceRemote=(VistaItem.InterfacesAsString.ToUpper().IndexOf("REMOTEACCESS")>=0);
                    fwRuleProfilePanel.InterfaceWireless=(VistaItem.InterfacesAsString.ToUpper().IndexOf("WIRELESS")>=0);
                    
                    fwRuleProfilePanel.UpdateData(false);
                }
            }


            return true;
        }
        /// <summary>
        /// Reports a name as taken if either the inbound or the outbound rule table has it as a
        /// key, so a name must be unique across both directions.
        /// </summary>
        public bool IsRuleNameExist(string name)
        {
            // ContainsKey compares keys exactly as the tables hash them, so whether "Rule" and
            // "rule" clash depends on how those tables were built.
            return (this.FirewallSettings.InBoundRules.ContainsKey(name) || this.FirewallSettings.OutBoundRules.ContainsKey(name));
        }
    }


}
