/*
 * A dialog shows a device's disk encryption keys fetched through SWDRESTfulApi. The dictionary's
 * names go into a drop-down, and the value for the chosen name goes into a read-only text box. The
 * computer-id constructor drives the flow: it loads the keys and selects the first name. That
 * selection fires SelectedValueChanged, which fills the text box. The text box's TextChanged then
 * enables the copy button. The copy button puts the text on the clipboard and shows a balloon
 * notification. The parameterless constructor loads nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PatchManagement.Properties;

namespace CyviVia.ManagementSuite.PatchManagement.ClientDataStore
{
    [DesignerCategory("Form")]
    public class BitLockerKeyRecovery : NoResizeStyledForm
    {
        #region Private Vars
        private IContainer components;
        private Label labelEnterPin;
        private Button buttonClose;
        private TextBox textBoxBitLockerKey;
        private Label labelFileVaultKey;
        private Label labelUserPin;
        private ErrorProvider errorProvider1;
        private Button buttonCopyToClipboard;
        private ToolTip toolTip1;
        private ComboBox keyProtectoryIdDropDown;
        /// <summary>
        /// Maps each drop-down entry to the text shown for it. The load replaces this with the API
        /// result, which may be null.
        /// </summary>
        private Dictionary<string, string> _bitLockerKeys;
        private int _computerId { get; set; }
        #endregion
        #region Public
        public BitLockerKeyRecovery()
        {
            _bitLockerKeys = new Dictionary<string, string>();

            InitializeComponent();
            // Set after InitializeComponent, so it replaces any border style applied from the
            // resources.
            FormBorderStyle = FormBorderStyle.FixedToolWindow;

            // The tooltip text comes from the resources, so it can be localized.
            toolTip1.SetToolTip(buttonCopyToClipboard, PatchResources.GetString("RecoverBitLockerKey.CopyToClipboardHoverText"));
        }

        public BitLockerKeyRecovery(int computerId)
            : this()
        {
            // Set before loading so the base form keeps this dialog's designed size when it loads.
            this.NoResizeOnLoad = true;
            _computerId = computerId;
            LoadBitLockerKeys();
            // Needed when no keys load: the text box never changes, so TextChanged never runs to
            // set the button state.
            EnableDisableButtons();
        }
        #endregion
        #region Private Methods
        private void LoadBitLockerKeys()
        {
            try
            {
                var outterCursor = Cursor.Current;
                // The wait cursor covers the blocking API call; the previous cursor is put back
                // once it returns.
                Cursor.Current = Cursors.WaitCursor;
                _bitLockerKeys = SWDRESTfulApi.GetClientDiskEncryptionKeys(_computerId);
                Cursor.Current = outterCursor;
                // With no keys, the drop-down stays empty, the text box stays blank and the copy
                // button stays disabled.
                if (_bitLockerKeys == null || _bitLockerKeys.Count == 0)
                {
                    RollingLog.Log($"{nameof(BitLockerKeyRecovery)}.LoadCDSData: Failed to load client data store data for device, couldn't find any client data for device id: {_computerId}");
                    return;
                }

                foreach (var TypeOfKey in _bitLockerKeys.Keys)
                {
                    keyProtectoryIdDropDown.Items.Add(TypeOfKey);
                }
                // Selecting index 0 raises SelectedValueChanged, which fills the text box with the
                // first entry's value.
                keyProtectoryIdDropDown.SelectedIndex = 0;
            }
            catch (Exception e)
            {
                // Any failure is only logged, and the dialog opens with whatever the drop-down
                // holds by then.
                RollingLog.Log($"{nameof(BitLockerKeyRecovery)}.LoadCDSData: Failed to load client data store data for device, error was: {e.ToString()}");
            }
        }

        private void EnableDisableButtons()
        {
            // Copy is possible only when there is key text to copy.
            buttonCopyToClipboard.Enabled = (textBoxBitLockerKey.Text.Length > 0);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modal dialog.
            DialogResult = DialogResult.Cancel;
        }

        private void buttonCopyToClipboard_Click(object sender, EventArgs e)
        {
            // Guards against an empty clipboard write.
            if (string.IsNullOrEmpty(textBoxBitLockerKey.Text))
            {
                return;
            }

            Clipboard.SetText(textBoxBitLockerKey.Text);
            ShowCopiedToClipboardNotification();
        }

        private void ShowCopiedToClipboardNotification()
        {
            BalloonTip balloonTip = new BalloonTip();
            // The balloon is anchored to the key text box and stays up for 5000 ms.
            balloonTip.Show(PatchResources.GetString("RecoverBitLockerKey.NotificationCopyToClipboardTitle"),
                            PatchResources.GetString("RecoverBitLockerKey.NotificationCopyToClipboard"),
                            textBoxBitLockerKey,
                            BalloonTip.ICON.INFO,
                            5000,
                            true,
                            0,
                            0);
        }

        private void textBoxBitLockerKey_TextChanged(object sender, EventArgs e)
        {
            EnableDisableButtons();
        }

        private void keyProtectoryIdDropDown_SelectedValueChanged(object sender, EventArgs e)
        {
            // The selected item is one of the dictionary's own names, added during the load, so
            // the lookup finds it.
            textBoxBitLockerKey.Text = _bitLockerKeys[keyProtectoryIdDropDown.SelectedItem.ToString()].ToString();
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the tooltip and error provider registered with the container.
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(BitLockerKeyRecovery));
            labelEnterPin = new Label();
            buttonClose = new Button();
            textBoxBitLockerKey = new TextBox();
            labelFileVaultKey = new Label();
            labelUserPin = new Label();
            errorProvider1 = new ErrorProvider(components);
            buttonCopyToClipboard = new Button();
            toolTip1 = new ToolTip(components);
            keyProtectoryIdDropDown = new ComboBox();
            ((ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // maximizeButton
            // 
            componentResourceManager.ApplyResources(maximizeButton, "maximizeButton");
            // 
            // closeButton
            // 
            componentResourceManager.ApplyResources(closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            componentResourceManager.ApplyResources(minimizeButton, "minimizeButton");
            // 
            // labelEnterPin
            // 
            componentResourceManager.ApplyResources(labelEnterPin, "labelEnterPin");
            labelEnterPin.Name = "labelEnterPin";
            // 
            // buttonClose
            // 
            componentResourceManager.ApplyResources(buttonClose, "buttonClose");
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Name = "buttonClose";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += new EventHandler(buttonClose_Click);
            // 
            // textBoxBitLockerKey
            // 
            componentResourceManager.ApplyResources(textBoxBitLockerKey, "textBoxBitLockerKey");
            textBoxBitLockerKey.Name = "textBoxBitLockerKey";
            textBoxBitLockerKey.ReadOnly = true;
            textBoxBitLockerKey.TextChanged += new EventHandler(textBoxBitLockerKey_TextChanged);
            // 
            // labelFileVaultKey
            // 
            componentResourceManager.ApplyResources(labelFileVaultKey, "labelFileVaultKey");
            labelFileVaultKey.Name = "labelFileVaultKey";
            // 
            // labelUserPin
            // 
            componentResourceManager.ApplyResources(labelUserPin, "labelUserPin");
            labelUserPin.Name = "labelUserPin";
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // buttonCopyToClipboard
            // 
            componentResourceManager.ApplyResources(buttonCopyToClipboard, "buttonCopyToClipboard");
            buttonCopyToClipboard.BackColor = SystemColors.Control;
            buttonCopyToClipboard.Image = Resources.Paste;
            buttonCopyToClipboard.Name = "buttonCopyToClipboard";
            buttonCopyToClipboard.UseVisualStyleBackColor = false;
            buttonCopyToClipboard.Click += new EventHandler(buttonCopyToClipboard_Click);
            // 
            // keyProtectoryIdDropDown
            // 
            componentResourceManager.ApplyResources(keyProtectoryIdDropDown, "keyProtectoryIdDropDown");
            keyProtectoryIdDropDown.FormattingEnabled = true;
            keyProtectoryIdDropDown.Name = "keyProtectoryIdDropDown";
            keyProtectoryIdDropDown.SelectedValueChanged += new EventHandler(keyProtectoryIdDropDown_SelectedValueChanged);
            // 
            // BitLockerKeyRecovery
            // 
            componentResourceManager.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            Controls.Add(keyProtectoryIdDropDown);
            Controls.Add(buttonCopyToClipboard);
            Controls.Add(labelEnterPin);
            Controls.Add(buttonClose);
            Controls.Add(textBoxBitLockerKey);
            Controls.Add(labelFileVaultKey);
            Controls.Add(labelUserPin);
            ForeColor = Color.White;
            Name = "BitLockerKeyRecovery";
            Controls.SetChildIndex(maximizeButton, 0);
            Controls.SetChildIndex(closeButton, 0);
            Controls.SetChildIndex(minimizeButton, 0);
            Controls.SetChildIndex(labelUserPin, 0);
            Controls.SetChildIndex(labelFileVaultKey, 0);
            Controls.SetChildIndex(textBoxBitLockerKey, 0);
            Controls.SetChildIndex(buttonClose, 0);
            Controls.SetChildIndex(labelEnterPin, 0);
            Controls.SetChildIndex(buttonCopyToClipboard, 0);
            Controls.SetChildIndex(keyProtectoryIdDropDown, 0);
            ((ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        #endregion
    }
}
