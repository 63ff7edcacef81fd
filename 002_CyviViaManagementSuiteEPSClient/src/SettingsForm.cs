/*
 * Shows and changes the protection mode of four service components, plus an on/off switch for
 * application control as a whole. The constructor fills each combo box with ComponentState
 * entries. StatusRefresh copies the service's current modes, labels and tooltips into the controls
 * while a flag mutes the selection handler. A user's choice goes through password authorization, a
 * timeout choice and then a mode switch on the service, after which StatusRefresh shows what the
 * service reports. The toggle asks for authorization before it switches off and, once switched,
 * turns application control and device control off or on together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Controls;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public class SettingsForm : Form
    {
        /// <summary>
        /// The service the form reads state from and sends mode switches to; StatusRefresh also
        /// locks on this object.
        /// </summary>
        private readonly LDSecSvc service;

        /// <summary>
        /// Set while StatusRefresh sets combo indexes, so those programmatic changes are not
        /// treated as user choices that would ask for a password and switch modes.
        /// </summary>
        private bool comboComponentMode_DisableSelectedIndexChangedEvent = false;
        /// <summary>
        /// The device control mode saved when the toggle turns application control off, and
        /// restored when the toggle turns it back on.
        /// </summary>
        private Mode PreviousDcmMode;

        private IContainer components = null;
        private Label lblFormText;
        private ToolTip toolTipHandler;
        private ToggleButton toggleAppControl;
        private Panel groupBox;
        private Label modeExplainDcm;
        private RoundedComboBox comboDcmMode;
        private Label lblDeviceControl;
        private Label modeExplainFirewall;
        private Label modeExplainWhiteList;
        private Label lblFirewall;
        private Label lblWhitelist;
        private RoundedComboBox comboFirewallMode;
        private RoundedComboBox comboWhiteListMode;
        private RoundedComboBox comboHipsMode;
        private Label lblApplicationControl;
        private Panel panel1;
        private Label modeExplainAppControl;

        public SettingsForm(LDSecSvc service)
        {
            InitializeComponent();
            this.service = service;

            // Intialize the options that can be selected.

            // The value when disabled does not matter much (we'd really like to make it indeterminate);
            // so let's just make it disabled.
            comboHipsMode.Items.Add(new ComponentState(Component.Hips, EPS.Mode.Disabled));
            // The three switchable components list the same four modes in this order: Disabled,
            // Learning, Logging, Blocking.
            comboHipsMode.Items.Add(new ComponentState(Component.Hips, EPS.Mode.Learning));
            comboHipsMode.Items.Add(new ComponentState(Component.Hips, EPS.Mode.Logging));
            comboHipsMode.Items.Add(new ComponentState(Component.Hips, EPS.Mode.Blocking));

            comboWhiteListMode.Items.Add(new ComponentState(Component.WhiteList, EPS.Mode.Disabled));
            comboWhiteListMode.Items.Add(new ComponentState(Component.WhiteList, EPS.Mode.Learning));
            comboWhiteListMode.Items.Add(new ComponentState(Component.WhiteList, EPS.Mode.Logging));
            comboWhiteListMode.Items.Add(new ComponentState(Component.WhiteList, EPS.Mode.Blocking));

            comboFirewallMode.Items.Add(new ComponentState(Component.Firewall, EPS.Mode.Disabled));
            comboFirewallMode.Items.Add(new ComponentState(Component.Firewall, EPS.Mode.Learning));
            comboFirewallMode.Items.Add(new ComponentState(Component.Firewall, EPS.Mode.Logging));
            comboFirewallMode.Items.Add(new ComponentState(Component.Firewall, EPS.Mode.Blocking));

            // Device control offers only Disabled and Blocking, matching the boolean DcmEnabled
            // that StatusRefresh maps onto these two entries.
            comboDcmMode.Items.Add(new ComponentState(Component.Dcm, EPS.Mode.Disabled));
            comboDcmMode.Items.Add(new ComponentState(Component.Dcm, EPS.Mode.Blocking));
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
        }

        private string ModeToExplanation(Mode mode)
        {
            // Disabled and any unlisted mode return an empty string, which blanks the explanation
            // label.
            switch (mode)
            {
                case EPS.Mode.Blocking:
                    return Resources.ModeBlockingExplain;

                case EPS.Mode.Logging:
                    return Resources.ModeLoggingExplain;

                case EPS.Mode.Learning:
                    return Resources.ModeLearningExplain;

                case EPS.Mode.Disabled:
                default:
                    return "";
            }
        }

        public void StatusRefresh()
        {
            toggleAppControl.State = service.AppControlEnabled;
            // Disabling the panel keeps the mode combos from being changed while application
            // control is off.
            groupBox.Enabled = service.AppControlEnabled;
                        
            // While this lock is held, other code that locks the same service object cannot run
            // between these reads.
            lock(service)
            {
                comboComponentMode_DisableSelectedIndexChangedEvent = true;
                modeExplainAppControl.Text = ModeToExplanation(service.HipsMode);
                toolTipHandler.SetToolTip(lblApplicationControl, service.HipsConfigName);
                ComponentState.SetComboIndex(comboHipsMode, service.HipsMode);
                // The tooltip is read after the index is set, so it shows the text of the newly
                // selected entry.
                toolTipHandler.SetToolTip(comboHipsMode, comboHipsMode.Text);

                modeExplainWhiteList.Text = ModeToExplanation(service.WhiteListMode);
                toolTipHandler.SetToolTip(lblWhitelist, service.WhiteListConfigName);
                ComponentState.SetComboIndex(comboWhiteListMode, service.WhiteListMode);
                toolTipHandler.SetToolTip(comboWhiteListMode, comboWhiteListMode.Text);

                modeExplainFirewall.Text = ModeToExplanation(service.FirewallMode);
                toolTipHandler.SetToolTip(lblFirewall, service.FirewallConfigName);
                ComponentState.SetComboIndex(comboFirewallMode, service.FirewallMode);
                toolTipHandler.SetToolTip(comboFirewallMode, comboFirewallMode.Text);

                // The service reports device control only as on or off, so the value is mapped to
                // Blocking or Disabled.
                Mode dcmMode = (service.DcmEnabled) ? Mode.Blocking : Mode.Disabled;

                modeExplainDcm.Text = ModeToExplanation(dcmMode);
                toolTipHandler.SetToolTip(lblDeviceControl, service.DcmConfigName);
                ComponentState.SetComboIndex(comboDcmMode, dcmMode);
                toolTipHandler.SetToolTip(comboDcmMode, comboDcmMode.Text);
                comboComponentMode_DisableSelectedIndexChangedEvent = false;
            }
        }

        private void comboComponentMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(!comboComponentMode_DisableSelectedIndexChangedEvent)
            {
                // Check password.
                PasswordManager.Operation PasswordOperation;
                // The sender decides which password operation is checked; any other sender, which
                // here means comboHipsMode, falls through to BypassHips.
                if (sender == comboWhiteListMode)
                {
                    PasswordOperation = PasswordManager.Operation.BypassWhiteList;
                }
                else if (sender == comboFirewallMode)
                {
                    PasswordOperation = PasswordManager.Operation.BypassFirewall;
                }
                else if (sender == comboDcmMode)
                {
                    PasswordOperation = PasswordManager.Operation.BypassDcm;
                }
                else
                {
                    PasswordOperation = PasswordManager.Operation.BypassHips;
                }
                bool requiresModeSwitchForm;
                // If authorization fails, nothing is switched, and the StatusRefresh at the end
                // puts the combo back to the service's current mode.
                if (PasswordManager.Authorize(PasswordOperation, out requiresModeSwitchForm))
                {
                    // If password has been authorized...
                    // Get component state.
                    ComponentState componentState = (ComponentState)(((ComboBox)sender).SelectedItem);
                    uint timeout;
                    // When Authorize sets requiresModeSwitchForm, the timeout is fixed at 15 and
                    // ModeSwitchForm is not shown.
                    if (requiresModeSwitchForm)
                    {
                        timeout = 15;
                    }
                    else if (componentState.mode != Mode.Blocking)
                    {
                        // If a mode switch form is required based on the component selection, show the mode switch form:
                        using (ModeSwitchForm modeSwitchForm = new ModeSwitchForm())
                        {
                            // The dialog title shows the component, then " -> ", then the target
                            // mode.
                            modeSwitchForm.Text = string.Format("{0} -> {1}", componentState.ComponentString, componentState.ModeString);

                            // Show the mode switch form to choose a timeout:
                            if (modeSwitchForm.ShowDialog() != DialogResult.OK)
                            {
                                // Cancelling returns without switching a mode, after StatusRefresh
                                // resets the combo.
                                StatusRefresh();
                                return;
                            }

                            timeout = modeSwitchForm.Timeout;
                        }
                    }
                    else
                    {
                        // If blocking is enforced just set the timeout to indefinite.
                        timeout = uint.MaxValue;
                    }
                    // The component is taken from the selected ComponentState, not from the
                    // sender.
                    service.SwitchComponentMode(componentState.component, componentState.mode, timeout);
                }
                // This runs after every attempt, switched or not, so the combos always end up
                // showing what the service reports.
                StatusRefresh();
            }
        }
        private void toggleAppControl_Switching(object sender, CancelEventArgs e)
        {
            // Authorization is checked only while State is true; if it fails, Cancel is set so the
            // toggle can keep its current state.
            if(toggleAppControl.State && !PasswordManager.Authorize(PasswordManager.Operation.Unload))
            {
                e.Cancel = true;
            }
        }

        private void toggleAppControl_Switched(object sender, EventArgs e)
        {
            // Application control is switched with a timeout of 0; device control below uses
            // uint.MaxValue, the same value the combo handler uses for Blocking.
            service.SwitchComponentMode(Component.AppControl, ((toggleAppControl.State) ? Mode.Blocking : Mode.Disabled), 0);
            if(!toggleAppControl.State)
            {
                // The current device control mode is saved before it is forced to Disabled, so
                // turning the toggle back on restores it.
                PreviousDcmMode = ((service.DcmEnabled) ? Mode.Blocking : Mode.Disabled);
            }
            service.SwitchComponentMode(Component.Dcm, ((toggleAppControl.State) ? PreviousDcmMode : Mode.Disabled), uint.MaxValue);
            StatusRefresh();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing components releases the tooltip as well.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsForm));
            lblFormText = new Label();
            toolTipHandler = new ToolTip(components);
            groupBox = new Panel();
            modeExplainDcm = new Label();
            comboDcmMode = new RoundedComboBox();
            lblDeviceControl = new Label();
            modeExplainFirewall = new Label();
            modeExplainWhiteList = new Label();
            modeExplainAppControl = new Label();
            lblFirewall = new Label();
            lblWhitelist = new Label();
            comboFirewallMode = new RoundedComboBox();
            comboWhiteListMode = new RoundedComboBox();
            comboHipsMode = new RoundedComboBox();
            lblApplicationControl = new Label();
            panel1 = new Panel();
            toggleAppControl = new ToggleButton();
            groupBox.SuspendLayout();
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFormText
            // 
            resources.ApplyResources(lblFormText, "lblFormText");
            lblFormText.ForeColor = Color.White;
            lblFormText.Name = "lblFormText";
            // 
            // toolTipHandler
            // 
            toolTipHandler.AutoPopDelay = 5000;
            toolTipHandler.InitialDelay = 1000;
            toolTipHandler.ReshowDelay = 500;
            toolTipHandler.ShowAlways = true;
            // 
            // groupBox
            // 
            groupBox.Controls.Add(modeExplainDcm);
            groupBox.Controls.Add(comboDcmMode);
            groupBox.Controls.Add(lblDeviceControl);
            groupBox.Controls.Add(modeExplainFirewall);
            groupBox.Controls.Add(modeExplainWhiteList);
            groupBox.Controls.Add(modeExplainAppControl);
            groupBox.Controls.Add(lblFirewall);
            groupBox.Controls.Add(lblWhitelist);
            groupBox.Controls.Add(comboFirewallMode);
            groupBox.Controls.Add(comboWhiteListMode);
            groupBox.Controls.Add(comboHipsMode);
            groupBox.Controls.Add(lblApplicationControl);
            resources.ApplyResources(groupBox, "groupBox");
            groupBox.Name = "groupBox";
            // 
            // modeExplainDcm
            // 
            resources.ApplyResources(modeExplainDcm, "modeExplainDcm");
            modeExplainDcm.ForeColor = SystemColors.ControlText;
            modeExplainDcm.Name = "modeExplainDcm";
            // 
            // comboDcmMode
            // 
            comboDcmMode.BorderColor = Color.Black;
            comboDcmMode.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboDcmMode, "comboDcmMode");
            comboDcmMode.FormattingEnabled = true;
            comboDcmMode.Name = "comboDcmMode";
            comboDcmMode.SelectedIndexChanged += new EventHandler(comboComponentMode_SelectedIndexChanged);
            // 
            // lblDeviceControl
            // 
            resources.ApplyResources(lblDeviceControl, "lblDeviceControl");
            lblDeviceControl.ForeColor = SystemColors.ControlText;
            lblDeviceControl.Name = "lblDeviceControl";
            // 
            // modeExplainFirewall
            // 
            resources.ApplyResources(modeExplainFirewall, "modeExplainFirewall");
            modeExplainFirewall.ForeColor = SystemColors.ControlText;
            modeExplainFirewall.Name = "modeExplainFirewall";
            // 
            // modeExplainWhiteList
            // 
            resources.ApplyResources(modeExplainWhiteList, "modeExplainWhiteList");
            modeExplainWhiteList.ForeColor = SystemColors.ControlText;
            modeExplainWhiteList.Name = "modeExplainWhiteList";
            // 
            // modeExplainAppControl
            // 
            resources.ApplyResources(modeExplainAppControl, "modeExplainAppControl");
            modeExplainAppControl.ForeColor = SystemColors.ControlText;
            modeExplainAppControl.Name = "modeExplainAppControl";
            // 
            // lblFirewall
            // 
            resources.ApplyResources(lblFirewall, "lblFirewall");
            lblFirewall.ForeColor = SystemColors.ControlText;
            lblFirewall.Name = "lblFirewall";
            // 
            // lblWhitelist
            // 
            resources.ApplyResources(lblWhitelist, "lblWhitelist");
            lblWhitelist.ForeColor = SystemColors.ControlText;
            lblWhitelist.Name = "lblWhitelist";
            // 
            // comboFirewallMode
            // 
            comboFirewallMode.BorderColor = Color.Black;
            comboFirewallMode.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboFirewallMode, "comboFirewallMode");
            comboFirewallMode.FormattingEnabled = true;
            comboFirewallMode.Name = "comboFirewallMode";
            comboFirewallMode.SelectedIndexChanged += new EventHandler(comboComponentMode_SelectedIndexChanged);
            // 
            // comboWhiteListMode
            // 
            comboWhiteListMode.BorderColor = Color.Black;
            comboWhiteListMode.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboWhiteListMode, "comboWhiteListMode");
            comboWhiteListMode.FormattingEnabled = true;
            comboWhiteListMode.Name = "comboWhiteListMode";
            comboWhiteListMode.SelectedIndexChanged += new EventHandler(comboComponentMode_SelectedIndexChanged);
            // 
            // comboHipsMode
            // 
            comboHipsMode.BorderColor = Color.FromArgb(102, 101, 107);
            comboHipsMode.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboHipsMode, "comboHipsMode");
            comboHipsMode.FormattingEnabled = true;
            comboHipsMode.Name = "comboHipsMode";
            comboHipsMode.SelectedIndexChanged += new EventHandler(comboComponentMode_SelectedIndexChanged);
            // 
            // lblApplicationControl
            // 
            resources.ApplyResources(lblApplicationControl, "lblApplicationControl");
            lblApplicationControl.ForeColor = SystemColors.ControlText;
            lblApplicationControl.Name = "lblApplicationControl";
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(242, 242, 242);
            panel1.Controls.Add(groupBox);
            panel1.Controls.Add(toggleAppControl);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // toggleAppControl
            // 
            resources.ApplyResources(toggleAppControl, "toggleAppControl");
            toggleAppControl.ForeColor = Color.White;
            toggleAppControl.InactiveColor = Color.Gray;
            toggleAppControl.Name = "toggleAppControl";
            toggleAppControl.OffColor = Color.Red;
            toggleAppControl.OnColor = Color.LimeGreen;
            toggleAppControl.State = true;
            toggleAppControl.Switching += new CancelEventHandler(toggleAppControl_Switching);
            toggleAppControl.Switched += new EventHandler(toggleAppControl_Switched);
            // 
            // SettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(102, 101, 107);
            this.Controls.Add(panel1);
            this.Controls.Add(lblFormText);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SettingsForm";
            this.Load += new EventHandler(SettingsForm_Load);
            groupBox.ResumeLayout(false);
            groupBox.PerformLayout();
            panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
