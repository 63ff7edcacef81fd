/*
 * Edits the user-prompt part of a reboot behavior: whether to prompt, the prompt message, whether
 * and how long the user may defer, a tray icon option and an optional custom dialog title. OnLoad
 * takes the shared RebootPanelManager, reads each value from its Behavior with a default, and
 * hooks the notification preview to the live message and title. OnOkInternal writes the values
 * back through SaveSettings, which stores the message with newlines, tabs, quotes and "&" replaced
 * by tokens that LoadSettings turns back into text. ValidateFields checks the prompt settings
 * against values other panels keep in the manager, such as the selected reboot action, auto reboot
 * and the maximum timeout, and may shorten the defer timeout. Event handlers keep the enabled
 * state of dependent controls and the manager's PromptUser and AllowUserToDefer flags in step with
 * the checkboxes; pm must be set by OnLoad before any of them run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;
using System.Drawing.Drawing2D;
using System.Media;
using Quamenia.ManagementSuite.Telemetry;




namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{
    public class PromptPanel : RebootSettingsPanelBase
    {
        /// <summary>
        /// Manager shared with the other reboot panels; it is null until OnLoad runs, which
        /// IsPanelActive checks for.
        /// </summary>
        RebootPanelManager pm;

        /// <summary>
        /// Seconds passed straight through to the Timeout control; ValidateFields reads it and
        /// writes it when it shortens the defer time.
        /// </summary>
        public int UserDeferRebootTimeout
        {
            get
            {
                return timeoutAllowToDefer.ValueInSeconds;
            }
            set
            {
                timeoutAllowToDefer.SetTime(value);
            }
        }

     
        public PromptPanel()
        {
            
            InitializeComponent();
            // Set after InitializeComponent, because the designer code sets MinInSeconds to 0 and
            // would overwrite an earlier value.
            timeoutAllowToDefer.MinInSeconds = 600;
        }

        protected override string HelpPageString
        {
            get { return "RebootSettings_Prompt"; }
        }
        public override string TreeNodeName
        {
            get { return PatchResources2.RebootBehavior_Prompt; }
        }
        public override bool OnLoad()
        {
            // Direct cast, so a panel manager of any other type throws InvalidCastException here.
            pm=(RebootPanelManager)PanelManager;
            LoadSettings();
            // Handlers are called directly with null sender and args, which they never read.
            checkBoxChangeTitle_CheckedChanged(null, null);
            // The lambdas read the controls each time the preview asks, so the preview shows the
            // current text rather than the text at load time.
            notificationPreviewUI1.NotificationPreviewOptions = () => new Tuple<string, BrandingItemTypesEnum>(textBoxRebootMessage.Text, BrandingItemTypesEnum.NotifierReboot);
            notificationPreviewUI1.GetCustomCaption = () => this.checkBoxChangeTitle.Checked ? this.textBoxChangeTitle.Text : string.Empty;

            return true;
        }
        void LoadSettings()
        {
            // Missing keys fall back to prompting on, deferral off with a three-day timeout, and
            // no tray icon.
            checkBoxPromptUser.Checked = pm.Behavior.GetBool("EnablePrompt", true);
            // Copied explicitly because the designer already checks this box, so loading true
            // raises no CheckedChanged and the handler would not set the flag.
            pm.PromptUser = checkBoxPromptUser.Checked;
            
            string rebootMessage = pm.Behavior.GetValue("RebootMessage");
            // A null stored message becomes an empty box; otherwise the tokens written by
            // SaveSettings are turned back into newline, CR, tab, "&" and quote characters.
            textBoxRebootMessage.Text = rebootMessage == null ? "" : rebootMessage.Replace("[LF]", "\n").Replace("[CR]", "\r").Replace("[TAB]", "\t").Replace("&amp;", "&").Replace("[SQUOTE]", "'").Replace("[DQUOTE]", "\"");
            
            timeoutAllowToDefer.LoadSettings(pm.Behavior.GetIntValue("AllowUserDeferRebootTimeout", AppConstants.ONE_DAY_IN_SECONDS *3), pm.Behavior.GetBool("AllowUserDeferReboot", false));
            pm.AllowUserToDefer = timeoutAllowToDefer.Selected;
            checkBoxPlaceSystrayIcon.Checked = pm.Behavior.GetBool("ShowSystemTray", false);

            string rebootDialogTitle = pm.Behavior.GetValue("RebootDialogTitle");
            // The custom-title box starts checked only when a non-empty title is stored.
            checkBoxChangeTitle.Checked = !string.IsNullOrEmpty(rebootDialogTitle);
            textBoxChangeTitle.Text = rebootDialogTitle;

            UpdateRebootPreviewSettings();

            checkBoxPromptUser_CheckedChanged(null, null);
        }
        

        internal void SaveSettings()
        {
            //we cannot disable the enableprompt button(because we want to preserve proper behavior of ldreboot). So we need to catch the case where it is disabled and enable it

            if (!checkBoxPromptUser.Enabled)
            {
                // When the prompt box is disabled, only EnablePrompt=false and the default message
                // are written, and the other keys keep their earlier values.
                pm.Behavior.AddPair("EnablePrompt", false);
                SaveDefaultValues();
                return;
            }

            // Only the stored value is overridden below; the checkbox itself keeps its state.
            bool enablePrompt = checkBoxPromptUser.Checked;
            //see how silent is overwriting the current selection
            if(pm.SelectedRebootActionType==RebootActionType.RebootSilently)
            {
                enablePrompt = false;
            }
            else
            {
                // A maximum timeout that is enabled but zero seconds long also stores the prompt
                // as off.
                if (pm.MaxTimeoutEnabled && pm.MaxTimeoutInSeconds == 0)
                    enablePrompt = false;
            }
            pm.Behavior.AddPair("EnablePrompt", enablePrompt);
            // Newlines, tabs and quotes are stored as bracketed tokens and "&" as "&amp;", so "a &
            // b" is stored as "a &amp; b". LoadSettings reverses this.
            pm.Behavior.AddPair("RebootMessage", textBoxRebootMessage.Text.Replace("\n", "[LF]").Replace("\r", "[CR]").Replace("\t", "[TAB]").Replace("&", "&amp;").Replace("'", "[SQUOTE]").Replace("\"", "[DQUOTE]"));
            pm.Behavior.AddPair("AllowUserDeferReboot", timeoutAllowToDefer.Selected);
            pm.Behavior.AddPair("AllowUserDeferRebootTimeout", timeoutAllowToDefer.ValueInSeconds);
            pm.Behavior.AddPair("ShowSystemTray", checkBoxPlaceSystrayIcon.Checked);

            // An unchecked title box removes the key, so LoadSettings will show the box unchecked;
            // IsCustomTitleValid keeps a checked box from saving an empty title.
            if (checkBoxChangeTitle.Checked)
                pm.Behavior.AddPair("RebootDialogTitle", textBoxChangeTitle.Text);
            if (!checkBoxChangeTitle.Checked)
                pm.Behavior.RemovePair("RebootDialogTitle");
        }

        protected override bool OnOkInternal()
        {
            SaveSettings();
            return true;

        }
        /// <summary>
        /// Encodes the resource default message with the same tokens SaveSettings uses, so
        /// LoadSettings can decode it.
        /// </summary>
        void SaveDefaultValues()
        {
            pm.Behavior.AddPair("RebootMessage", PatchResources.GetString("RebootBehavior.DefaultRebootMsg").Replace("\n", "[LF]").Replace("\r", "[CR]").Replace("\t", "[TAB]").Replace("&", "&amp;").Replace("'", "[SQUOTE]").Replace("\"", "[DQUOTE]"));
        }

        /// <summary>
        /// An empty message while prompting asks the user: Yes fills in the default message and
        /// passes, No puts focus on the box and fails. A message of spaces only is not empty and
        /// passes.
        /// </summary>
        bool IsRebootMessageValid()
        {
            if (checkBoxPromptUser.Checked && textBoxRebootMessage.Text.Length == 0)
            {
                if (StyledMessageBox.Show(PatchResources.GetString("EditAgentBehvior.Reboot.DefaultUserPrompt.Empty.Message"), PatchResources.GetString("EditAgentBehvior.Reboot.DefaultUserPrompt.Empty.Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    textBoxRebootMessage.Text = PatchResources.GetString("RebootBehavior.DefaultRebootMsg");
                else
                {
                    textBoxRebootMessage.Focus();
                    return false;
                }
            }
            return true;
            }
        /// <summary>
        /// Fails and focuses the title box when the custom title is checked but empty.
        /// </summary>
        bool IsCustomTitleValid()
        {
            if (checkBoxChangeTitle.Checked && string.IsNullOrEmpty(textBoxChangeTitle.Text))
            {
                StyledMessageBox.Show(PatchResources2.AgentBehavior_NoTitleSpecified, PatchResources2.RebootBehavior_DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                textBoxChangeTitle.Focus();
                return false;
            }
            return true;
        }

        protected override bool ValidateFields()
        {
            // Set before any check, so it is true even when validation fails.
            pm.AlreadyValidated = true;
            //if the user never sees the prompt the below rules don't matter.
            if (pm.SelectedRebootActionType == RebootActionType.RebootSilently)
                return true;

            // For the two UI actions, at least one of prompting or automatic reboot must be on,
            // whatever this panel's own checkbox shows.
            if (pm.SelectedRebootActionType == RebootActionType.RebootWithUI || pm.SelectedRebootActionType == RebootActionType.RebootWithDefaultedUI)
            {
                if (!pm.PromptUser && !pm.EnableAutoReboot)
                {
                    StyledMessageBox.Show(PatchResources2.RebootBehavior_General_RebootNeedsPromptOrAutoReboot, PatchResources2.RebootBehavior_DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }


            //if they have prompt disabled we are done.
            if (!checkBoxPromptUser.Checked)
                return true;

            //check that the prompt message has something in it
            if (!IsRebootMessageValid()) return false;

            //check that a custom title is only enabled if the title is not empty.
            if (!IsCustomTitleValid()) return false;



            //everything else only matters if they have prompt selected
            //valid rebot if prompt and timeout
            if (pm.PromptUser && pm.EnableAutoReboot && pm.AllowUserToDefer && pm.MaxTimeoutInSeconds != 0 && pm.MaxTimeoutEnabled )
            {
                // The defer limit depends on whether the maximum is a whole number of
                // ONE_HOUR_IN_SECONDS. A 2-hour maximum lets the defer time equal 2 hours; a
                // 90-minute maximum is not whole hours, so any defer time above 90 minutes less
                // TEN_MINUTES_IN_SECONDS triggers the reset.
                bool resetTimeoutToMax = false;
                bool sameTimeUnits = false;

                if ((pm.MaxTimeoutInSeconds % AppConstants.ONE_HOUR_IN_SECONDS) == 0)
                {
                    sameTimeUnits = true;
                    if (UserDeferRebootTimeout > pm.MaxTimeoutInSeconds)
                        resetTimeoutToMax = true;
                }
                else
                {
                    sameTimeUnits = false;
                    //implies user defer timeout must be set in minutes
                    if (UserDeferRebootTimeout > (pm.MaxTimeoutInSeconds - AppConstants.TEN_MINUTES_IN_SECONDS))
                        resetTimeoutToMax = true;
                }

                //this will happen or user will be forced to change it anyways
                if (resetTimeoutToMax)
                {
                    // OK sets the defer time to the limit computed above; Cancel puts focus on the
                    // timeout value and fails validation so the user must change it.
                    if (StyledMessageBox.Show(string.Format(PatchResources2.RebootBehavior_Prompt_InvalidUserDeferTimeout, Timeout.GetTimeInStr(pm.MaxTimeoutInSeconds)), PatchResources2.RebootBehavior_DialogTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        int userDeferTime;
                        if (sameTimeUnits)
                            userDeferTime = pm.MaxTimeoutInSeconds;
                        else
                            userDeferTime = pm.MaxTimeoutInSeconds - AppConstants.TEN_MINUTES_IN_SECONDS;
                        //we can't go lower than 1 minute as that s also minimum value in timeout
                        if (userDeferTime < AppConstants.ONE_MINUTE_IN_SECONDS)
                            timeoutAllowToDefer.LoadSettings(AppConstants.ONE_MINUTE_IN_SECONDS, false);
                        else
                            UserDeferRebootTimeout = userDeferTime;

                        // Caps the control at the maximum timeout, lowering it from the designer's
                        // 31536000 seconds.
                        timeoutAllowToDefer.MaxInSeconds = pm.MaxTimeoutInSeconds;

                    }
                    else
                    {
                        timeoutAllowToDefer.SetFocusOnTimeoutValueControl();
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Always returns true; once pm is set it also re-applies the enabled state of dependent
        /// controls and copies the prompt checkbox into pm.PromptUser.
        /// </summary>
        public override bool IsPanelActive()
        {
            if (pm == null)
                return true;

            checkBoxPromptUser_CheckedChanged(null, null);

            return true;
        }


        /// <summary>
        /// Returns "" when the file is missing or longer than 512000 bytes, showing a message for
        /// the size case; otherwise returns the contents as a Base64 string. The length is read
        /// through one stream and the bytes are read again through GlobalBiz.GetFileContents.
        /// Exceptions from opening the file are not caught here.
        /// </summary>
        public string GetImageInfo(string filename)
        {
            if (!File.Exists(filename))
                return "";

            byte[] imageBytes = null;
            long fileLength = 0;
            using (FileStream fileStream = File.OpenRead(filename))
            {
                if (fileStream == null)
                {
                    StyledMessageBox.Show(string.Format(PatchResources2.MessageText_CantReadFile, filename), PatchResources2.RebootBehavior_DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                    return "";
                }
                fileLength = fileStream.Length;
            }

            if (fileLength > 512000)
            {
                StyledMessageBox.Show(string.Format(PatchResources2.MessageText_FileTooLarge, filename), PatchResources2.RebootBehavior_DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                return "";
            }
            imageBytes = GlobalBiz.GetFileContents(filename);
            return Convert.ToBase64String(imageBytes);
        }


        #region events

        private void checkBoxPromptUser_CheckedChanged(object sender, EventArgs e)
        {
            //if the user selectes prompt, show propmt settings, but disable it if control is disabled
            bool enable = checkBoxPromptUser.Enabled && checkBoxPromptUser.Checked;
            // Dependent controls follow both Enabled and Checked, while pm.PromptUser follows
            // Checked alone.
            UpdateControlStatus(enable);
            
           pm.PromptUser = checkBoxPromptUser.Checked;
            
        }
        void UpdateControlStatus(bool enable)
        {
            textBoxRebootMessage.Enabled = enable;
            buttonAddDefaults.Enabled = enable;
            timeoutAllowToDefer.Enable = enable;
            checkBoxPlaceSystrayIcon.Enabled = enable;
            checkBoxChangeTitle.Enabled = enable;
            // Runs after checkBoxChangeTitle.Enabled is set, because the title box depends on that
            // value.
            checkBoxChangeTitle_CheckedChanged(null, null);

        }

        private void timeoutAllowToDefer_Enter(object sender, EventArgs e)
        {
            
        }

        private void buttonAddDefaults_Click(object sender, EventArgs e)
        {
            textBoxRebootMessage.Text = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("RebootBehavior.DefaultRebootMsg");
        }
        private void timeoutAllowToDefer_Leave(object sender, EventArgs e)
        {
            // The selection reaches the manager only when focus leaves the control, so
            // ValidateFields sees the flag as of the last Leave.
            pm.AllowUserToDefer = timeoutAllowToDefer.Selected;
                }

        /// <summary>
        /// Clearing AcceptButton stops the Enter key from pressing the form's default button while
        /// typing in the message box.
        /// </summary>
        private void textBoxRebootMessage_Enter(object sender, EventArgs e)
        {
            //disable the button while they are editing the textbox
           
            ParentForm.AcceptButton = null;
        }

        /// <summary>
        /// Throws InvalidCastException if the panel is hosted by a form that is not a
        /// RebootSettingsForm.
        /// </summary>
        private void textBoxRebootMessage_Leave(object sender, EventArgs e)
        {
            ((RebootSettingsForm)ParentForm).RestoreAcceptButton();
        }


        void UpdateRebootPreviewSettings()
        {
            string message = textBoxRebootMessage.Text;
            // Returns early for a blank message or one equal to the default resource message.
            if (message.Trim().Length == 0 || message == PatchResources.GetString("RebootBehavior.DefaultRebootMsg"))
                return;
            // The message uses the same tokens as SaveSettings, so a double quote in it becomes
            // [DQUOTE] and cannot end the quoted argument; the result stays in the local options
            // string.
            string options = string.Format("ldreboot.exe /preview /EnableAutoReboot=false /rebootmessage=\"{0}\"",
                message.Replace("\n", "[LF]").Replace("\r", "[CR]").Replace("\t", "[TAB]").Replace("&", "&amp;").Replace("'", "[SQUOTE]").Replace("\"", "[DQUOTE]"));
            options += string.Format(" /AllowUserDeferReboot={0}", (timeoutAllowToDefer.Selected ? "true" : "false"));
            if (checkBoxChangeTitle.Checked && !string.IsNullOrEmpty(textBoxChangeTitle.Text))
                options += string.Format(" /RebootDialogTitle=\"{0}\"", textBoxChangeTitle.Text);
        }

        private void checkBoxChangeTitle_CheckedChanged(object sender, EventArgs e)
        {
            // The title box is editable only when its checkbox is both checked and enabled.
            textBoxChangeTitle.Enabled = checkBoxChangeTitle.Checked && checkBoxChangeTitle.Enabled;
        }

        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        private OpenFileDialog openFileDialog1;
        private CheckBox checkBoxPlaceSystrayIcon;
        private Button buttonAddDefaults;
        private TextBox textBoxRebootMessage;
        private CheckBox checkBoxPromptUser;
        private Timeout timeoutAllowToDefer;
        private TextBox textBoxChangeTitle;
        private CheckBox checkBoxChangeTitle;
        private NotificationPreviewUI notificationPreviewUI1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PromptPanel));
            this.openFileDialog1 = new OpenFileDialog();
            this.checkBoxPlaceSystrayIcon = new CheckBox();
            this.buttonAddDefaults = new Button();
            this.textBoxRebootMessage = new TextBox();
            this.checkBoxPromptUser = new CheckBox();
            this.timeoutAllowToDefer = new Timeout();
            this.textBoxChangeTitle = new TextBox();
            this.checkBoxChangeTitle = new CheckBox();
            this.notificationPreviewUI1 = new NotificationPreviewUI();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // checkBoxPlaceSystrayIcon
            // 
            resources.ApplyResources(this.checkBoxPlaceSystrayIcon, "checkBoxPlaceSystrayIcon");
            this.checkBoxPlaceSystrayIcon.Name = "checkBoxPlaceSystrayIcon";
            this.checkBoxPlaceSystrayIcon.UseVisualStyleBackColor = true;
            // 
            // buttonAddDefaults
            // 
            resources.ApplyResources(this.buttonAddDefaults, "buttonAddDefaults");
            this.buttonAddDefaults.Name = "buttonAddDefaults";
            this.buttonAddDefaults.UseVisualStyleBackColor = true;
            this.buttonAddDefaults.Click += new EventHandler(this.buttonAddDefaults_Click);
            // 
            // textBoxRebootMessage
            // 
            resources.ApplyResources(this.textBoxRebootMessage, "textBoxRebootMessage");
            this.textBoxRebootMessage.Name = "textBoxRebootMessage";
            this.textBoxRebootMessage.Enter += new EventHandler(this.textBoxRebootMessage_Enter);
            this.textBoxRebootMessage.Leave += new EventHandler(this.textBoxRebootMessage_Leave);
            // 
            // checkBoxPromptUser
            // 
            this.checkBoxPromptUser.Checked = true;
            this.checkBoxPromptUser.CheckState = CheckState.Checked;
            resources.ApplyResources(this.checkBoxPromptUser, "checkBoxPromptUser");
            this.checkBoxPromptUser.Name = "checkBoxPromptUser";
            this.checkBoxPromptUser.UseVisualStyleBackColor = true;
            this.checkBoxPromptUser.CheckedChanged += new EventHandler(this.checkBoxPromptUser_CheckedChanged);
            // 
            // timeoutAllowToDefer
            // 
            resources.ApplyResources(this.timeoutAllowToDefer, "timeoutAllowToDefer");
            this.timeoutAllowToDefer.MaxInSeconds = 31536000;
            this.timeoutAllowToDefer.MinInSeconds = 0;
            this.timeoutAllowToDefer.Name = "timeoutAllowToDefer";
            this.timeoutAllowToDefer.Enter += new EventHandler(this.timeoutAllowToDefer_Enter);
            this.timeoutAllowToDefer.Leave += new EventHandler(this.timeoutAllowToDefer_Leave);
            // 
            // textBoxChangeTitle
            // 
            resources.ApplyResources(this.textBoxChangeTitle, "textBoxChangeTitle");
            this.textBoxChangeTitle.Name = "textBoxChangeTitle";
            // 
            // checkBoxChangeTitle
            // 
            resources.ApplyResources(this.checkBoxChangeTitle, "checkBoxChangeTitle");
            this.checkBoxChangeTitle.Name = "checkBoxChangeTitle";
            this.checkBoxChangeTitle.UseVisualStyleBackColor = true;
            this.checkBoxChangeTitle.CheckedChanged += new EventHandler(this.checkBoxChangeTitle_CheckedChanged);
            // 
            // notificationPreviewUI1
            // 
            resources.ApplyResources(this.notificationPreviewUI1, "notificationPreviewUI1");
            this.notificationPreviewUI1.Name = "notificationPreviewUI1";
            // 
            // PromptPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.notificationPreviewUI1);
            this.Controls.Add(this.textBoxChangeTitle);
            this.Controls.Add(this.checkBoxChangeTitle);
            this.Controls.Add(this.timeoutAllowToDefer);
            this.Controls.Add(this.checkBoxPlaceSystrayIcon);
            this.Controls.Add(this.buttonAddDefaults);
            this.Controls.Add(this.textBoxRebootMessage);
            this.Controls.Add(this.checkBoxPromptUser);
            this.Name = "PromptPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
