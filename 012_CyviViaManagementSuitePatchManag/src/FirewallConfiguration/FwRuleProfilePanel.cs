/*
 * Edits which firewall profiles (domain, private, public) and which interface types (local,
 * remote, wireless) a rule applies to, each set either as "all" or as a chosen subset. Eight bool
 * fields hold the committed choice and are exposed through public properties, and UpdateData
 * either copies them into the radio buttons and check boxes or reads the controls back with
 * validation. OnLoad pushes the fields into the controls and then sets enabled states, while OnOk
 * clears earlier errors and commits the controls into the fields. Callers should therefore set the
 * properties before the panel loads and read them after OnOk returns true.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CyviVia.ReportingServices;
using CyviVia.ManagementSuite.StyledForm;
using PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    public partial class FwRuleProfilePanel : FwRulePanelObject
    {
        #region constructor
        /// <summary>
        /// Starts in the "all profiles, all interfaces" state with no single item chosen; the
        /// controls show these values only once OnLoad calls UpdateData(false).
        /// </summary>
        public FwRuleProfilePanel()
        {
            _allProfiles = true;
            _profileDomain = false;
            _profilePrivate = false;
            _profilePublic = false;
            _allInterfaces = true;
            _interfaceLocal = false;
            _interfaceRemote = false;
            _interfaceWireless = false;

            InitializeComponent();

        }

        #endregion

        #region public
        public override string TreeNodeName
        {
            get { return PatchResources.GetString("FirewallConfiguration.TreenodeAdvanced"); }
        }
        #endregion

        #region public overrides
        /// <summary>
        /// Called when a panel is selected.
        /// </summary>
        public override bool OnLoad()
        {
            // Fields are copied into the controls first, so SetControlState sees the restored
            // radio buttons when it enables or disables the check boxes.
            UpdateData(false);
            SetControlState();
            return true;
        }
        
        /// <summary>
        /// Called if the "OK" button is pressed.
        /// </summary>
        public override bool OnOk()
        {
            // Clearing first removes any error icon left from an earlier failed OnOk, so only the
            // current result is marked.
            errorProvider1.Clear();
            // A false result rejects the panel; UpdateData has already put the error icon on the
            // radio button whose subset is empty.
            if (!UpdateData(true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the check box, not the stored field, so it shows the on-screen state even before
        /// OnOk; an unchecked box gives an empty string. The Private and Public properties below
        /// work the same way.
        /// </summary>
        public string DomainAsString
        {
            get
            {
                if (checkBoxDomain.Checked)
                {
                    return "Domain";
                }
                return "";
            }
        }

        public string PrivateAsString
        {
            get
            {
                if (checkBoxPrivate.Checked)
                {
                    return "Private";
                }
                return "";
            }
        }

        public string PublicAsString
        {
            get
            {
                if (checkBoxPublic.Checked)
                {
                    return "Public";
                }
                return "";
            }
        }


        #endregion

        #region event handlers
        /// <summary>
        /// Both radio handlers only recompute enabled states; they also fire while
        /// UpdateData(false) sets Checked on the radio buttons.
        /// </summary>
        private void radioButtonAllProfiles_CheckedChanged(object sender, EventArgs e)
        {
            SetControlState();
        }

        private void radioButtonAllInterfaceTypes_CheckedChanged(object sender, EventArgs e)
        {
            SetControlState();
        }
        #endregion

        #region private
        /// <summary>
        /// With bSaveAndValidate true, reads the controls into the fields and requires each "these"
        /// choice to name at least one item; with false, writes the fields into the controls and
        /// always returns true. Example: "these profiles" with only Domain checked stores
        /// _allProfiles false, _profileDomain true and the other two false; with nothing checked it
        /// flags radioButtonTheseProfiles and returns false.
        /// </summary>
        public bool UpdateData(bool bSaveAndValidate)
        {
            if (bSaveAndValidate)
            {
                // Choosing "all" clears the single flags, so the stored state never has the all
                // flag set together with a single item.
                if (radioButtonAllProfiles.Checked)
                {
                    _allProfiles = true;
                    _profileDomain = false;
                    _profilePrivate = false;
                    _profilePublic = false;

                }
                else
                {
                    _allProfiles = false;
                    _profileDomain = checkBoxDomain.Checked;
                    _profilePrivate = checkBoxPrivate.Checked;
                    _profilePublic = checkBoxPublic.Checked;

                    // The profile fields are written before this check, so on a false return they
                    // already hold the on-screen profile choice, while the interface fields below
                    // are updated only if this check passes.
                    if (!_profileDomain && !_profilePrivate && !_profilePublic)
                    {
                        errorProvider1.SetError(radioButtonTheseProfiles, PatchResources.GetString("Error.MustSelectAProfile"));
                        return false;
                    }
                }

                if (radioButtonAllInterfaceTypes.Checked)
                {
                    _allInterfaces = true;
                    _interfaceLocal = false;
                    _interfaceRemote = false;
                    _interfaceWireless = false;
                }
                else
                {
                    _allInterfaces = false;
                    _interfaceLocal = checkBoxLocal.Checked;
                    _interfaceRemote = checkBoxRemote.Checked;
                    _interfaceWireless = checkBoxWireless.Checked;

                    // Same rule for interface types: "these interface types" with no box checked
                    // flags radioButtonTheseInterfaceTypes and returns false.
                    if (!_interfaceLocal && !_interfaceRemote && !_interfaceWireless)
                    {
                        errorProvider1.SetError(radioButtonTheseInterfaceTypes, PatchResources.GetString("Error.MustSelectAInterface"));
                        return false;
                    }
                }
                return true;
            }
            else
            {
                // Both radio buttons of each pair are set, and in "all" mode the check boxes are
                // cleared, so the screen matches the fields whatever the controls held before.
                if (_allProfiles)
                {
                    radioButtonAllProfiles.Checked = true;
                    radioButtonTheseProfiles.Checked = false;
                    checkBoxDomain.Checked = false;
                    checkBoxPrivate.Checked = false;
                    checkBoxPublic.Checked = false;
                }
                else
                {
                    radioButtonAllProfiles.Checked = false;
                    radioButtonTheseProfiles.Checked = true;
                    checkBoxDomain.Checked = _profileDomain;
                    checkBoxPrivate.Checked = _profilePrivate;
                    checkBoxPublic.Checked = _profilePublic;
                }

                if (_allInterfaces)
                {
                    radioButtonAllInterfaceTypes.Checked = true;
                    radioButtonTheseInterfaceTypes.Checked = false;
                    checkBoxLocal.Checked = false;
                    checkBoxRemote.Checked = false;
                    checkBoxWireless.Checked = false;
                }
                else
                {
                    radioButtonAllInterfaceTypes.Checked = false;
                    radioButtonTheseInterfaceTypes.Checked = true;
                    checkBoxLocal.Checked = _interfaceLocal;
                    checkBoxRemote.Checked = _interfaceRemote;
                    checkBoxWireless.Checked = _interfaceWireless;
                }

                return true;
            }
        }

        /// <summary>
        /// Check boxes and labels of a group are usable only while its "these" radio button is
        /// chosen; disabling keeps their Checked values, which UpdateData(true) ignores under
        /// "all".
        /// </summary>
        private void SetControlState()
        {
            if (radioButtonAllProfiles.Checked)
            {
                checkBoxDomain.Enabled = false;
                checkBoxPrivate.Enabled = false;
                checkBoxPublic.Enabled = false;
                label2.Enabled = false;
                label3.Enabled = false;
                label4.Enabled = false;
            }
            else
            {
                checkBoxDomain.Enabled = true;
                checkBoxPrivate.Enabled = true;
                checkBoxPublic.Enabled = true;
                label2.Enabled = true;
                label3.Enabled = true;
                label4.Enabled = true;
            }

            if (radioButtonAllInterfaceTypes.Checked)
            {
                checkBoxLocal.Enabled = false;
                checkBoxRemote.Enabled = false;
                checkBoxWireless.Enabled = false;
            }
            else
            {
                checkBoxLocal.Enabled = true;
                checkBoxRemote.Enabled = true;
                checkBoxWireless.Enabled = true;
            }
        }
        #endregion

        #region variables

        /// <summary>
        /// Committed selection, written by the constructor, UpdateData(true) and the property
        /// setters, and read by UpdateData(false) and the getters.
        /// </summary>
        private bool _allProfiles;
        private bool _profileDomain;
        private bool _profilePrivate;
        private bool _profilePublic;
        private bool _allInterfaces;
        private bool _interfaceLocal;
        private bool _interfaceRemote;
        private bool _interfaceWireless;

        #endregion

        #region Properties
        /// <summary>
        /// Setters change only the fields; the controls pick up the values at the next OnLoad, and
        /// no check here requires a subset to contain an item.
        /// </summary>
        public bool AllProfiles
        {
            get { return _allProfiles;}
            set { _allProfiles = value; }
        }

        public bool ProfileDomain
        {
            get { return _profileDomain; }
            set { _profileDomain = value; }
        }

        public bool ProfilePrivate
        {
            get { return _profilePrivate; }
            set { _profilePrivate = value; }
        }

        public bool ProfilePublic
        {
            get { return _profilePublic; }
            set { _profilePublic = value; }
        }

        public bool AllInterfaces
        {
            get { return _allInterfaces; }
            set { _allInterfaces = value; }
        }

        public bool InterfaceLocal
        {
            get { return _interfaceLocal; }
            set { _interfaceLocal = value; }
        }

        public bool InterfaceRemote
        {
            get { return _interfaceRemote; }
            set { _interfaceRemote = value; }
        }

        public bool InterfaceWireless
        {
            get { return _interfaceWireless; }
            set { _interfaceWireless = value; }
        }
        #endregion

    }
}
