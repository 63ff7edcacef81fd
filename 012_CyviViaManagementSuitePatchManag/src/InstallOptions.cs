/*
 * Edits the install options of a software package: whether it installs or uninstalls, its command
 * line and, for MSI packages, whether msiexec is run directly with display, UI-level and log
 * switches. OnLoad fetches the package from the panel manager and fills the controls from its
 * first rule, and OnOk writes them back, so OnLoad must run before ShowPanel, OnOk or any click
 * handler, all of which read the package field. For MSI packages the command line text box and the
 * option controls are kept in step both ways. Clicks rewrite the text through the MSIOptionsHelper
 * matchers, and LoadMSIOptionsToUI parses the text back into checked controls. The msiexec switch
 * each control stands for is held in its Tag, set by AddTagForControl.
 */
#region USING DIRECTIVES

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Help;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// Install options page of a package.
    /// </summary>
    [DesignerCategory("UserControl")]
    public class InstallOptions : PanelObject
    {
        #region Variables

        private RadioButton installRadioButton;
        private RadioButton uninstallRadioButton;
        private TextBox cmdLineTextBox;
        private Label cmdLineLabel;
        private Label installUninstallLabel;
        private Label helpLabel;
        private ErrorProvider errorProvider;
        private RadioButton quietModeRBtn;
        private GroupBox msiOptionsGroup;
        private RadioButton noUIRBtn;
        private RadioButton interfaceLevelRBtn;
        private RadioButton unattendedModeRBtn;
        private RadioButton fullUIRBtn;
        private RadioButton basicUIRBtn;
        private RadioButton reducedUIRBtn;
        private TextBox logFilenameTextBox;
        private CheckBox logFileCheckBox;
        private Label displayOptionsLabel;
        private Button msiHelpBtn;
        private Panel displayOptionsPanel;
        private Panel UILevelPanel;
        private CheckBox runMSIDirectlyCheckBox;
        private Label logFilenameLabel;
        private Button CheckCmdBtn;
        /// <summary>
        /// Holds the Check button's tooltip; LocalizeComponent replaces the designer text with a
        /// localized string.
        /// </summary>
        private ToolTip tooltip;
        /// <summary>
        /// Owns the error provider and tooltip, so disposing it in Dispose releases both.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Stays null until OnLoad assigns it; every later read of the package depends on that
        /// call.
        /// </summary>
        private VulnerabilityXML package;

        #endregion

        #region PUBLIC METHODS/PROPERTIES

        /// <summary>
        /// Constructor
        /// </summary>
        public InstallOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Localize strings
        /// </summary>
        protected void LocalizeComponent()
        {
            // Called first in OnLoad, so the localized tooltip replaces the one
            // InitializeComponent loaded from resources.
            tooltip.SetToolTip(this.CheckCmdBtn, L10n.GetString("ToolTip.CheckMSICommandLine"));
        }

        /// <summary>
        /// Dispose of any resources in use by this class
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose, not on finalization.
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region System Generated Code
        /// <summary>
        /// Initialize the components for this class
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallOptions));
            this.installRadioButton = new System.Windows.Forms.RadioButton();
            this.uninstallRadioButton = new System.Windows.Forms.RadioButton();
            this.cmdLineTextBox = new System.Windows.Forms.TextBox();
            this.cmdLineLabel = new System.Windows.Forms.Label();
            this.installUninstallLabel = new System.Windows.Forms.Label();
            this.helpLabel = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.fullUIRBtn = new System.Windows.Forms.RadioButton();
            this.basicUIRBtn = new System.Windows.Forms.RadioButton();
            this.reducedUIRBtn = new System.Windows.Forms.RadioButton();
            this.noUIRBtn = new System.Windows.Forms.RadioButton();
            this.interfaceLevelRBtn = new System.Windows.Forms.RadioButton();
            this.unattendedModeRBtn = new System.Windows.Forms.RadioButton();
            this.quietModeRBtn = new System.Windows.Forms.RadioButton();
            this.msiOptionsGroup = new System.Windows.Forms.GroupBox();
            this.logFilenameLabel = new System.Windows.Forms.Label();
            this.UILevelPanel = new System.Windows.Forms.Panel();
            this.logFileCheckBox = new System.Windows.Forms.CheckBox();
            this.displayOptionsPanel = new System.Windows.Forms.Panel();
            this.displayOptionsLabel = new System.Windows.Forms.Label();
            this.logFilenameTextBox = new System.Windows.Forms.TextBox();
            this.msiHelpBtn = new System.Windows.Forms.Button();
            this.runMSIDirectlyCheckBox = new System.Windows.Forms.CheckBox();
            this.CheckCmdBtn = new System.Windows.Forms.Button();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.msiOptionsGroup.SuspendLayout();
            this.UILevelPanel.SuspendLayout();
            this.displayOptionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // installRadioButton
            // 
            resources.ApplyResources(this.installRadioButton, "installRadioButton");
            this.installRadioButton.Name = "installRadioButton";
            this.installRadioButton.Click += new System.EventHandler(this.installRadioButton_Click);
            // 
            // uninstallRadioButton
            // 
            resources.ApplyResources(this.uninstallRadioButton, "uninstallRadioButton");
            this.uninstallRadioButton.Name = "uninstallRadioButton";
            this.uninstallRadioButton.Click += new System.EventHandler(this.installRadioButton_Click);
            // 
            // cmdLineTextBox
            // 
            resources.ApplyResources(this.cmdLineTextBox, "cmdLineTextBox");
            this.cmdLineTextBox.Name = "cmdLineTextBox";
            // 
            // cmdLineLabel
            // 
            this.cmdLineLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.cmdLineLabel, "cmdLineLabel");
            this.cmdLineLabel.Name = "cmdLineLabel";
            // 
            // installUninstallLabel
            // 
            this.installUninstallLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.installUninstallLabel, "installUninstallLabel");
            this.installUninstallLabel.Name = "installUninstallLabel";
            // 
            // helpLabel
            // 
            this.helpLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.helpLabel, "helpLabel");
            this.helpLabel.Name = "helpLabel";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // fullUIRBtn
            // 
            resources.ApplyResources(this.fullUIRBtn, "fullUIRBtn");
            this.fullUIRBtn.Name = "fullUIRBtn";
            this.fullUIRBtn.TabStop = true;
            this.fullUIRBtn.UseVisualStyleBackColor = true;
            this.fullUIRBtn.Click += new System.EventHandler(this.AddDisplayOption);
            // 
            // basicUIRBtn
            // 
            resources.ApplyResources(this.basicUIRBtn, "basicUIRBtn");
            this.basicUIRBtn.Name = "basicUIRBtn";
            this.basicUIRBtn.TabStop = true;
            this.basicUIRBtn.UseVisualStyleBackColor = true;
            this.basicUIRBtn.Click += new System.EventHandler(this.AddDisplayOption);
            // 
            // reducedUIRBtn
            // 
            resources.ApplyResources(this.reducedUIRBtn, "reducedUIRBtn");
            this.reducedUIRBtn.Name = "reducedUIRBtn";
            this.reducedUIRBtn.TabStop = true;
            this.reducedUIRBtn.UseVisualStyleBackColor = true;
            this.reducedUIRBtn.Click += new System.EventHandler(this.AddDisplayOption);
            // 
            // noUIRBtn
            // 
            resources.ApplyResources(this.noUIRBtn, "noUIRBtn");
            this.noUIRBtn.Name = "noUIRBtn";
            this.noUIRBtn.TabStop = true;
            this.noUIRBtn.UseVisualStyleBackColor = true;
            this.noUIRBtn.Click += new System.EventHandler(this.AddDisplayOption);
            // 
            // interfaceLevelRBtn
            // 
            resources.ApplyResources(this.interfaceLevelRBtn, "interfaceLevelRBtn");
            this.interfaceLevelRBtn.Name = "interfaceLevelRBtn";
            this.interfaceLevelRBtn.TabStop = true;
            this.interfaceLevelRBtn.UseVisualStyleBackColor = true;
            this.interfaceLevelRBtn.Click += new System.EventHandler(this.interfaceLevelRBtn_Click);
            // 
            // unattendedModeRBtn
            // 
            resources.ApplyResources(this.unattendedModeRBtn, "unattendedModeRBtn");
            this.unattendedModeRBtn.Name = "unattendedModeRBtn";
            this.unattendedModeRBtn.TabStop = true;
            this.unattendedModeRBtn.UseVisualStyleBackColor = true;
            this.unattendedModeRBtn.Click += new System.EventHandler(this.interfaceLevelRBtn_Click);
            // 
            // quietModeRBtn
            // 
            resources.ApplyResources(this.quietModeRBtn, "quietModeRBtn");
            this.quietModeRBtn.Name = "quietModeRBtn";
            this.quietModeRBtn.TabStop = true;
            this.quietModeRBtn.UseVisualStyleBackColor = true;
            this.quietModeRBtn.Click += new System.EventHandler(this.interfaceLevelRBtn_Click);
            // 
            // msiOptionsGroup
            // 
            this.msiOptionsGroup.Controls.Add(this.logFilenameLabel);
            this.msiOptionsGroup.Controls.Add(this.UILevelPanel);
            this.msiOptionsGroup.Controls.Add(this.logFileCheckBox);
            this.msiOptionsGroup.Controls.Add(this.displayOptionsPanel);
            this.msiOptionsGroup.Controls.Add(this.displayOptionsLabel);
            this.msiOptionsGroup.Controls.Add(this.logFilenameTextBox);
            resources.ApplyResources(this.msiOptionsGroup, "msiOptionsGroup");
            this.msiOptionsGroup.Name = "msiOptionsGroup";
            this.msiOptionsGroup.TabStop = false;
            // 
            // logFilenameLabel
            // 
            this.logFilenameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.logFilenameLabel, "logFilenameLabel");
            this.logFilenameLabel.Name = "logFilenameLabel";
            // 
            // UILevelPanel
            // 
            this.UILevelPanel.Controls.Add(this.noUIRBtn);
            this.UILevelPanel.Controls.Add(this.basicUIRBtn);
            this.UILevelPanel.Controls.Add(this.reducedUIRBtn);
            this.UILevelPanel.Controls.Add(this.fullUIRBtn);
            resources.ApplyResources(this.UILevelPanel, "UILevelPanel");
            this.UILevelPanel.Name = "UILevelPanel";
            // 
            // logFileCheckBox
            // 
            resources.ApplyResources(this.logFileCheckBox, "logFileCheckBox");
            this.logFileCheckBox.Name = "logFileCheckBox";
            this.logFileCheckBox.UseVisualStyleBackColor = true;
            this.logFileCheckBox.Click += new System.EventHandler(this.logFileCheckBox_Click);
            // 
            // displayOptionsPanel
            // 
            this.displayOptionsPanel.Controls.Add(this.quietModeRBtn);
            this.displayOptionsPanel.Controls.Add(this.unattendedModeRBtn);
            this.displayOptionsPanel.Controls.Add(this.interfaceLevelRBtn);
            resources.ApplyResources(this.displayOptionsPanel, "displayOptionsPanel");
            this.displayOptionsPanel.Name = "displayOptionsPanel";
            // 
            // displayOptionsLabel
            // 
            this.displayOptionsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.displayOptionsLabel, "displayOptionsLabel");
            this.displayOptionsLabel.Name = "displayOptionsLabel";
            // 
            // logFilenameTextBox
            // 
            resources.ApplyResources(this.logFilenameTextBox, "logFilenameTextBox");
            this.logFilenameTextBox.Name = "logFilenameTextBox";
            // 
            // msiHelpBtn
            // 
            resources.ApplyResources(this.msiHelpBtn, "msiHelpBtn");
            this.msiHelpBtn.Name = "msiHelpBtn";
            this.msiHelpBtn.UseVisualStyleBackColor = true;
            this.msiHelpBtn.Click += new System.EventHandler(this.msiHelpBtn_Click);
            // 
            // runMSIDirectlyCheckBox
            // 
            resources.ApplyResources(this.runMSIDirectlyCheckBox, "runMSIDirectlyCheckBox");
            this.runMSIDirectlyCheckBox.Name = "runMSIDirectlyCheckBox";
            this.runMSIDirectlyCheckBox.UseVisualStyleBackColor = true;
            this.runMSIDirectlyCheckBox.Click += new System.EventHandler(this.runMSIDirectlyCheckBox_Click);
            // 
            // CheckCmdBtn
            // 
            resources.ApplyResources(this.CheckCmdBtn, "CheckCmdBtn");
            this.CheckCmdBtn.Name = "CheckCmdBtn";
            this.tooltip.SetToolTip(this.CheckCmdBtn, resources.GetString("CheckCmdBtn.ToolTip"));
            this.CheckCmdBtn.UseVisualStyleBackColor = true;
            this.CheckCmdBtn.Click += new System.EventHandler(this.CheckCmdBtn_Click);
            // 
            // InstallOptions
            // 
            this.Controls.Add(this.CheckCmdBtn);
            this.Controls.Add(this.runMSIDirectlyCheckBox);
            this.Controls.Add(this.msiOptionsGroup);
            this.Controls.Add(this.helpLabel);
            this.Controls.Add(this.msiHelpBtn);
            this.Controls.Add(this.installUninstallLabel);
            this.Controls.Add(this.cmdLineLabel);
            this.Controls.Add(this.cmdLineTextBox);
            this.Controls.Add(this.uninstallRadioButton);
            this.Controls.Add(this.installRadioButton);
            this.Name = "InstallOptions";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.msiOptionsGroup.ResumeLayout(false);
            this.msiOptionsGroup.PerformLayout();
            this.UILevelPanel.ResumeLayout(false);
            this.UILevelPanel.PerformLayout();
            this.displayOptionsPanel.ResumeLayout(false);
            this.displayOptionsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region PanelObject overrides

        /// <summary>
        /// Re-enables the MSI option group that OnLoad always disables, but only when run-directly
        /// is checked; non-MSI packages get the MSI-only buttons disabled instead.
        /// </summary>
        public override void ShowPanel()
        {

            if(package.PackageType == SWDTYPE.MSI)
            {
                if(runMSIDirectlyCheckBox.Checked)
                    msiOptionsGroup.Enabled = true;
                CheckCmdBtn.Enabled = true;
            }
            else
            {
                runMSIDirectlyCheckBox.Enabled = false;
                msiHelpBtn.Enabled = false;
                CheckCmdBtn.Enabled = false;
            }

            base.ShowPanel();
        }


        /// <summary>
        /// Appends the install or uninstall option to the command line.
        /// </summary>
        /// <param name="install"></param>
        public void AppendInstallOptions(bool install)
        {
            //skip appending if already it's contain any install or uninstall options
            if (MSIOptionsHelper.InstallUninstallMatcher.IsMatch(package.FirstRule.CommandLine))
                return;

            // Runs only when the command line has no install or uninstall switch yet. For example,
            // "/passive /norestart" with install true becomes "/passive /norestart /i".
            if(install)
                package.FirstRule.CommandLine += " /i";
            else
                package.FirstRule.CommandLine += " /x";
        }

        /// <summary>
        /// Store the options in the package.
        /// </summary>
        /// <returns></returns>
        public override bool OnOk()
        {
            // Any exception while storing is traced and reported as false rather than thrown to
            // the caller.
            try
            {
                if (package.IsInstallUninstallSupported())
                {
                    package.FirstRule.SetAdditionalConfig("Install", installRadioButton.Checked.ToString());
                }
                // The command line is assigned before the MSI step below, so the switch appended
                // by AppendInstallOptions is not overwritten by the text box value.
                if (package.IsCommmandLineSupported())
                {
                    package.FirstRule.CommandLine = cmdLineTextBox.Text;
                }
                if (package.PackageType == SWDTYPE.MSI)
                {
                    package.FirstRule.SetAdditionalConfig("RunMsiexecDirectly", runMSIDirectlyCheckBox.Checked.ToString());
                    // When msiexec is not run directly, no /i or /x is added to the command line.
                    if (runMSIDirectlyCheckBox.Checked)
                        AppendInstallOptions(installRadioButton.Checked);
                }

                return true;
            }
            catch (Exception excep)
            {
                Trace.WriteLine("Exception saving package " + excep.Message);
                return false;
            }
        }

        /// <summary>
        /// Load the options of the package.
        /// </summary>
        /// <returns></returns>
        public override bool OnLoad()
        {
            // A failure here is traced and returns false, leaving the controls as far as they were
            // filled.
            try
            {
                LocalizeComponent();

                package = ((PackagePanelManager)PanelManager).v;

                if (package.IsInstallUninstallSupported())
                {
                    installRadioButton.Checked = package.FirstRule.GetAdditionalConfigBool("Install");
                    // The uninstall button is always the complement of the stored Install flag.
                    uninstallRadioButton.Checked = !installRadioButton.Checked;
                }
                else
                {
                    installRadioButton.Enabled = false;
                    uninstallRadioButton.Enabled = false;
                    installUninstallLabel.Enabled = false;
                }

                //NOTE: We only worry about the first rule because of it's the only one with
                //command line available to users.
                if (package.IsCommmandLineSupported())
                {
                    cmdLineTextBox.Text = package.FirstRule.CommandLine;
                }
                else
                {
                    cmdLineTextBox.Enabled = false;
                    cmdLineLabel.Enabled = false;
                }
                // The MSI group starts disabled on every load; ShowPanel or the run-directly
                // checkbox enable it later.
                msiOptionsGroup.Enabled = false;

                if (package.PackageType == SWDTYPE.MSI)
                {
                    // Tags must be set before LoadMSIOptionsToUI, because option mapping and the
                    // click handlers compare against them. Non-MSI packages keep null tags, so
                    // AddDisplayOption ignores their clicks.
                    AddTagForControl();
                    // An ID of zero or below defaults run-directly to checked instead of reading
                    // the stored flag.
                    if (package.ID <= 0)
                    {
                        runMSIDirectlyCheckBox.Checked = true;
                    }
                    else
                    {
                        runMSIDirectlyCheckBox.Checked = package.FirstRule.GetAdditionalConfigBool("RunMsiexecDirectly");
                    }
                    // With run-directly checked, the stored command line is parsed into the option
                    // controls; an empty one is first replaced by the default.
                    if (runMSIDirectlyCheckBox.Checked)
                        LoadMSIOptionsToUI();

                }

                // MaxLength limits what the user types; it is set after the stored text was
                // already assigned.
                cmdLineTextBox.MaxLength = CyviVia.ManagementSuite.SoftwareDistribution.Business.Package.MaxCmdLineLength;

                return true;
            }
            catch (Exception excep)
            {
                Trace.WriteLine("Exception loading package " + excep.Message);
                return false;
            }
        }

        public override HelpIDs HelpID
        {
            get
            {
                return HelpIDs.CPatchInstallOpts;
            }
        }

        public override string TreeNodeName
        {
            get
            {
                return L10n.GetString("PackagePages.InstallOptions");
            }
        }


        #endregion

        #region Private methods/properties

        private bool MSIOptionsEnabled
        {
            get
            {
                // True only for an MSI package with run-directly checked.
                return (package.PackageType == SWDTYPE.MSI) && (runMSIDirectlyCheckBox.Checked == true);
            }
        }

        /// <summary>
        /// Assigns the msiexec option of each control to its tag.
        /// </summary>
        private void AddTagForControl()
        {
            // Each switch is compared in lower case with '/' prefix by MapOptionToRadioButton, so
            // tags must stay in that form.
            quietModeRBtn.Tag = "/quiet";
            unattendedModeRBtn.Tag = "/passive";
            noUIRBtn.Tag = "/qn";
            basicUIRBtn.Tag = "/qb";
            reducedUIRBtn.Tag = "/qr";
            fullUIRBtn.Tag = "/qf";
            logFileCheckBox.Tag = "/log";
        }

        /// <summary>
        /// Sets the default command line.
        /// </summary>
        private void AddDefaultCmd()
        {
            unattendedModeRBtn.Checked = true;
            UILevelPanel.Enabled = false;
            // Replaces whatever text was there; LoadMSIOptionsToUI then parses this default back
            // into the controls.
            cmdLineTextBox.Text = "/i /passive /norestart";
        }
        /// <summary>
        /// Reflects the options of the command line in the controls.
        /// </summary>
        private void LoadMSIOptionsToUI()
        {
            string cmdStr = this.cmdLineTextBox.Text.Trim();

            if (cmdStr.Length == 0)
            {
                // An empty command line is treated as the default, which also checks the
                // unattended button.
                AddDefaultCmd(); //default value
                cmdStr = this.cmdLineTextBox.Text.Trim();
            }

            // Uninstall is tested first; any other install or uninstall match counts as install.
            // If neither matches, the radio buttons keep their loaded state.
            if (MSIOptionsHelper.UninstallMatcher.IsMatch(cmdStr))
            {
                //uninstall is enable
                this.installRadioButton.Checked = false;
                this.uninstallRadioButton.Checked = true;
            }
            else if (MSIOptionsHelper.InstallUninstallMatcher.IsMatch(cmdStr))
            {
                //install is enable
                this.installRadioButton.Checked = true;
                this.uninstallRadioButton.Checked = false;
            }

            // Tokens are split on single spaces; a quoted log filename may span several tokens
            // and is joined back without its quotes.
            string[] cmdParts = cmdStr.Split(' ');
            // Example: "/i /log \"my log.txt\" /passive" splits into "/i", "/log", "\"my",
            // "log.txt\"", "/passive". At "/log", "\"my" is joined with "log.txt\"", i moves past
            // both, and the text box gets my log.txt.
            for (int i = 0; i < cmdParts.Length; i++)
            {
                string option = cmdParts[i];
                option.Trim();
                //check log file
                if (MSIOptionsHelper.LogMatcher.IsMatch(option))
                {
                    this.logFileCheckBox.Checked = true;
                    if (i < cmdParts.Length - 1)
                    {
                        string logName = cmdParts[i + 1];
                        if (logName.StartsWith("\""))
                        {
                            int j = i + 1;
                            // The length check keeps a lone quote token from counting as both
                            // opening and closing quote. Without a closing quote, joining stops at
                            // the last token.
                            while (!(logName.Length > 1 && logName.EndsWith("\"")) && j < cmdParts.Length - 1)
                                logName += " " + cmdParts[++j];
                            i = j;
                            logName = logName.Trim('"');
                        }
                        this.logFilenameTextBox.Text = logName;
                    }
                }
                else if (MSIOptionsHelper.UILevelMatcher.IsMatch(option))
                {
                    // A UI-level switch implies the interface-level display choice, so that button
                    // is checked too.
                    this.UILevelPanel.Enabled = true;
                    this.interfaceLevelRBtn.Checked = true;
                    MapOptionToRadioButton(option, UILevelPanel.Controls);

                }
                else if (MSIOptionsHelper.DisplayMatcher.IsMatch(option))
                {
                    // A display switch such as /passive disables the UI-level panel; checking the
                    // button unchecks its siblings in the same panel.
                    this.UILevelPanel.Enabled = false;
                    MapOptionToRadioButton(option, displayOptionsPanel.Controls);
                }
            }
        }

        /// <summary>
        /// Checks the radio button whose tag matches the option.
        /// </summary>
        /// <param name="option"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        private bool MapOptionToRadioButton(string option, Control.ControlCollection collection)
        {
            foreach (Control control in collection)
            {
                if ((control is RadioButton) && (control.Tag != null))
                {
                    string tag = control.Tag as string;
                    if ((tag != null) && (tag != string.Empty))
                    {
                        // A dash-prefixed switch is rewritten to slash form and compared in lower
                        // case, so "-QN" matches the "/qn" tag.
                        if (option[0] == '-')
                            option = option.Replace('-', '/');
                        if (tag == option.ToLower())
                        {
                            RadioButton radioButton = control as RadioButton;
                            radioButton.Checked = true;
                            // Stops at the first matching button; false means no button in the
                            // collection carries this switch, and callers ignore the result.
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region Events
        private void msiHelpBtn_Click(object sender, EventArgs e)
        {

            Process msiHelp = new Process();

            msiHelp.StartInfo.FileName = "msiexec.exe";
            //open the command prompt and type "msiexec /?" to get this useful help information
            msiHelp.StartInfo.Arguments = "/?";

            try
            {
                // Starts msiexec's help window; a failure to start is silently ignored.
                msiHelp.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared by the interface-level, unattended and quiet buttons.
        /// </summary>
        private void interfaceLevelRBtn_Click(object sender, EventArgs e)
        {
            if (interfaceLevelRBtn.Checked)
            {
                this.UILevelPanel.Enabled = true;
                fullUIRBtn.Checked = true; //default
                // Choosing interface level defaults to full UI and writes its /qf tag into the
                // command line.
                AddDisplayOption(fullUIRBtn, e);
            }
            else
            {
                this.UILevelPanel.Enabled = false;
                fullUIRBtn.Checked = false;
                noUIRBtn.Checked = false;
                basicUIRBtn.Checked = false;
                reducedUIRBtn.Checked = false;
                // For unattended or quiet, all UI-level buttons are cleared and the clicked
                // button's tag is written instead.
                AddDisplayOption(sender, e);
            }
        }

        /// <summary>
        /// Handles the four UI-level buttons and is reused for the display buttons; both kinds go
        /// through DisplayMatcher.ReplaceOptions.
        /// </summary>
        private void AddDisplayOption(object sender, EventArgs e)
        {
            RadioButton radioBtn = sender as RadioButton;
            if (radioBtn == null)
                return;

            string newOption = radioBtn.Tag as string;
            if (newOption == null)
                return;

            string currentCmd = this.cmdLineTextBox.Text.Trim();
            this.cmdLineTextBox.Text = MSIOptionsHelper.DisplayMatcher.ReplaceOptions(currentCmd, newOption);
        }

        private void AddLogOption()
        {
            string currentCmd = this.cmdLineTextBox.Text.Trim();
            // The filename is quoted so spaces survive, in the form LoadMSIOptionsToUI
            // reassembles.
            this.cmdLineTextBox.Text = MSIOptionsHelper.LogMatcher.ReplaceOptions(currentCmd, String.Format("/log \"{0}\"", this.logFilenameTextBox.Text.Trim()));
        }

        private void logFileCheckBox_Click(object sender, EventArgs e)
        {
            // The log switch is written only on this click, from the filename as typed at that
            // moment.
            if (logFileCheckBox.Checked)
            {
                AddLogOption();
            }
            else
            {
                this.cmdLineTextBox.Text = MSIOptionsHelper.LogMatcher.RemoveMatchedOptions(this.cmdLineTextBox.Text.Trim());
            }
        }

        private void runMSIDirectlyCheckBox_Click(object sender, EventArgs e)
        {
            // Checking resets the command line to the default, discarding earlier text; unchecking
            // clears it.
            msiOptionsGroup.Enabled = runMSIDirectlyCheckBox.Checked;
            CheckCmdBtn.Enabled = runMSIDirectlyCheckBox.Checked;
            if (runMSIDirectlyCheckBox.Checked)
                AddDefaultCmd();
            else
                this.cmdLineTextBox.Text = string.Empty;
        }
        private void CheckCmdBtn_Click(object sender, EventArgs e)
        {
            // Non-MSI packages are ignored, although ShowPanel already disables this button for
            // them.
            if (package.PackageType != SWDTYPE.MSI)
                return;

            //NOTE: We need to make sure these values are set in the xml document before verifying
            //the command line
            package.FirstRule.SetAdditionalConfig("Install", installRadioButton.Checked.ToString());
            package.FirstRule.SetAdditionalConfig("RunMsiexecDirectly", runMSIDirectlyCheckBox.Checked.ToString());
            package.FirstRule.CommandLine = cmdLineTextBox.Text.Trim();

            string validationMsg = string.Empty;

            // An empty message clears the error icon; a non-empty one shows a message box and
            // returns focus to the command line.
            errorProvider.SetError(cmdLineTextBox, validationMsg);
            if (validationMsg.Length != 0)
            {
                // The panel's tree node name doubles as the message box title.
                StyledMessageBox.Show(validationMsg, TreeNodeName
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.None
                    , MessageBoxDefaultButton.Button1);
                cmdLineTextBox.Focus();
            }
            else
            {
                // On success the controls are refreshed from the possibly hand-edited command
                // line.
                LoadMSIOptionsToUI();
            }
        }

        private void installRadioButton_Click(object sender, EventArgs e)
        {
            // Without run-directly, switching install or uninstall leaves the command line
            // untouched.
            if(!runMSIDirectlyCheckBox.Checked)
                return;

            string installAction;
            if (installRadioButton.Checked)
                installAction = "/i";
            else
                installAction = "/x";
            
            // The install action is written through InstallUninstallMatcher.ReplaceOptions as /i
            // or /x.
            this.cmdLineTextBox.Text = MSIOptionsHelper.InstallUninstallMatcher.ReplaceOptions(this.cmdLineTextBox.Text, installAction);
        }

        #endregion

    }
}
