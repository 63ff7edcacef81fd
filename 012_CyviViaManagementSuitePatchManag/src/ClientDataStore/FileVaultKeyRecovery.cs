/*
 * A dialog reveals a device's FileVault recovery key only after the user types the matching PIN.
 * At construction it reads two client data items for the device through CDSClient. Each item is
 * decrypted and decoded as UTF-8 text. The first is the expected PIN. The second is an XML
 * document, which is cleaned up and parsed into a name/value dictionary. The Check button compares
 * the typed PIN with the stored one. On a match, it shows the RecoveryKey entry from the
 * dictionary. Editing the PIN clears the result and any error.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Data.ClientDataStore;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.PatchManagement.ClientDataStore
{
    [DesignerCategory("Form")]
    public class FileVaultKeyRecovery : NoResizeStyledForm
    {
        #region Private Enums
        /// <summary>
        /// Picks which client data item LoadClientData reads: the PIN item or the recovery XML
        /// item.
        /// </summary>
        private enum FileVaultItemType
        {
            PinType = 1,
            KeyType = 2
        }

        #endregion

        #region Private Vars
        private string _deviceID { get; set; }
        private string _pin { get; set; }
        private string _recoveryKey { get; set; }
        private CDSClient _client;
        /// <summary>
        /// Looks the client up lazily and caches it once found. A null result is not kept, so each
        /// later access tries the lookup again.
        /// </summary>
        private CDSClient Client => _client ?? (_client = CDSClient.FindUsingDeviceID(_deviceID));
        /// <summary>
        /// The item names, and the dictionary key used to pull the recovery key, are fixed in the
        /// constructor.
        /// </summary>
        private readonly string PinId;
        private readonly string RecoveryId;
        private readonly string RecoveryKeyId;
        /// <summary>
        /// Stays null until the XML parses without error.
        /// </summary>
        private Dictionary<string, string> _keyValuePairs;
        private IContainer components;
        private Label labelUserPin;
        private TextBox textBoxUserPin;
        private TextBox textBoxFileVaultKey;
        private Label labelFileVaultKey;
        private Button buttonCheck;
        private Button buttonClose;
        private Label labelEnterPin;
        private ErrorProvider errorProvider1;

        #endregion

        #region Public

        public FileVaultKeyRecovery(string deviceID)
        {
            PinId = "EncryptionDeviceKey";
            RecoveryId = "FileVauilt2RecoveryKey";
            RecoveryKeyId = "RecoveryKey";

            InitializeComponent();

            FormBorderStyle = FormBorderStyle.FixedToolWindow;

            // The PIN box is empty at this point, so the Check button starts disabled.
            EnableDisableButtons();
            textBoxUserPin.Focus();
            textBoxUserPin.Select();
            FixedSized = true;
            // A null or empty deviceID leaves _deviceID unset for the Client lookup.
            if (!string.IsNullOrEmpty(deviceID))
                _deviceID = deviceID;

            // Must follow the device ID assignment, because the Client lookup uses _deviceID.
            _pin = LoadClientData(FileVaultItemType.PinType);
            var xml = LoadClientData(FileVaultItemType.KeyType);
            
            ExtractKeysAndValuesFromXML(xml);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Load client data of the specified type if found
        /// This will decrypt the clients data if needed.
        /// </summary>
        private string LoadClientData(FileVaultItemType itemType)
        {
            try
            {
                // A missing client, a missing item and an exception all return an empty string,
                // and callers cannot tell them apart.
                if (Client == null)
                {
                    return string.Empty;
                }

                var keyName = itemType == FileVaultItemType.PinType ? PinId : RecoveryId;

                // The first item whose name matches exactly is used.
                var cl = Client.ClientData.FirstOrDefault(cd => cd.Name == keyName);
                if (cl == null)
                {
                    return string.Empty;
                }

                var data = cl.DecryptData();
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception e)
            {
                RollingLog.Log($"{nameof(LoadClientData)}: Got and exception trying to load client data, exception was: [{e.Message}]");
            }
            return string.Empty;
        }

        /// <summary>
        /// Parses out the key/value pairs from out xml doc.
        /// </summary>
        private void ExtractKeysAndValuesFromXML(string xml)
        {
            try
            {
                // An empty result leaves _keyValuePairs null, so Check shows an empty key.
                if (string.IsNullOrEmpty(xml))
                {
                    return;
                }

                xml = FixXML(xml);

                XElement doc;
                // DTDs are ignored and no resolver is set, so the parser fetches no external DTDs
                // or entities.
                using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    doc = XElement.Load(reader);
                }
                // Collects key and string elements at any depth, in document order.
                var keys = doc.Descendants("key").ToArray();
                var values = doc.Descendants("string").ToArray();

                // Pairs the i-th key with the i-th string. For example,
                // <key>RecoveryKey</key><string>ABC</string> gives RecoveryKey → ABC. Fewer
                // strings than keys, or a repeated key name, throws. The exception is logged and
                // the dictionary stays null. Extra strings are ignored.
                _keyValuePairs = Enumerable.Range(0, keys.Count()).ToDictionary(i => keys[i].Value.Trim(), i => values[i].Value.Trim());
            }
            catch (Exception e)
            {
                RollingLog.Log($"{nameof(ExtractKeysAndValuesFromXML)}: Got and exception trying to extract client data from xml, exception was: [{e.Message}]");
            }
        }

        /// <summary>
        /// Removes one space after "&lt;", "&lt;/" and "&lt;?", and one before "&gt;". For example,
        /// "&lt; key &gt;" becomes "&lt;key &gt;" and then "&lt;key&gt;", so the text can be
        /// parsed.
        /// </summary>
        private string FixXML(string xml)
        {
            // Fix our initial poorly formed xml
            xml = xml.Replace("< ", "<");
            xml = xml.Replace("</ ", "</");
            xml = xml.Replace(" >", ">");
            xml = xml.Replace("<? ", "<?");
            return xml;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            errorProvider1.Clear();

            // A wrong PIN marks the PIN box with an error and leaves the key box empty.
            if (!VerifyPin())
            {
                errorProvider1.SetError(textBoxUserPin, PatchResources.GetString("RecoverFileVaultKey.InvalidPin"));
                return;
            }

            // A missing dictionary or a missing RecoveryKey entry shows an empty string.
            textBoxFileVaultKey.Text = _keyValuePairs != null && _keyValuePairs.TryGetValue(RecoveryKeyId, out var recoveryKey) ? recoveryKey : string.Empty;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void textBoxUserPin_TextChanged(object sender, EventArgs e)
        {
            EnableDisableButtons();
            // Clearing the result here keeps a revealed key from staying visible after the PIN
            // changes.
            errorProvider1.Clear();
            textBoxFileVaultKey.Text = string.Empty;
        }

        private void EnableDisableButtons()
        {
            // Check is available only when something has been typed.
            buttonCheck.Enabled = (textBoxUserPin.Text.Length > 0);
        }

        private bool VerifyPin()
        {
            // Exact, case-sensitive comparison. When no PIN loaded, _pin is empty, and since Check
            // is disabled for empty input, no entry can match.
            return textBoxUserPin.Text == _pin;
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
                // Disposes the error provider registered with the container.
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
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FileVaultKeyRecovery));
            labelUserPin = new Label();
            textBoxUserPin = new TextBox();
            textBoxFileVaultKey = new TextBox();
            labelFileVaultKey = new Label();
            buttonCheck = new Button();
            buttonClose = new Button();
            labelEnterPin = new Label();
            errorProvider1 = new ErrorProvider(components);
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
            // labelUserPin
            // 
            componentResourceManager.ApplyResources(labelUserPin, "labelUserPin");
            labelUserPin.Name = "labelUserPin";
            // 
            // textBoxUserPin
            // 
            componentResourceManager.ApplyResources(textBoxUserPin, "textBoxUserPin");
            textBoxUserPin.Name = "textBoxUserPin";
            textBoxUserPin.TextChanged += new EventHandler(textBoxUserPin_TextChanged);
            // 
            // textBoxFileVaultKey
            // 
            componentResourceManager.ApplyResources(textBoxFileVaultKey, "textBoxFileVaultKey");
            textBoxFileVaultKey.Name = "textBoxFileVaultKey";
            textBoxFileVaultKey.ReadOnly = true;
            // 
            // labelFileVaultKey
            // 
            componentResourceManager.ApplyResources(labelFileVaultKey, "labelFileVaultKey");
            labelFileVaultKey.Name = "labelFileVaultKey";
            // 
            // buttonCheck
            // 
            componentResourceManager.ApplyResources(buttonCheck, "buttonCheck");
            buttonCheck.Name = "buttonCheck";
            buttonCheck.UseVisualStyleBackColor = true;
            buttonCheck.Click += new EventHandler(buttonOK_Click);
            // 
            // buttonClose
            // 
            buttonClose.DialogResult = DialogResult.Cancel;
            componentResourceManager.ApplyResources(buttonClose, "buttonClose");
            buttonClose.Name = "buttonClose";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += new EventHandler(buttonClose_Click);
            // 
            // labelEnterPin
            // 
            componentResourceManager.ApplyResources(labelEnterPin, "labelEnterPin");
            labelEnterPin.Name = "labelEnterPin";
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // FileVaultKeyRecovery
            // 
            AcceptButton = buttonCheck;
            componentResourceManager.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ControlBox = false;
            Controls.Add(labelEnterPin);
            Controls.Add(buttonClose);
            Controls.Add(buttonCheck);
            Controls.Add(textBoxFileVaultKey);
            Controls.Add(labelFileVaultKey);
            Controls.Add(textBoxUserPin);
            Controls.Add(labelUserPin);
            ForeColor = Color.White;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FileVaultKeyRecovery";
            Controls.SetChildIndex(labelUserPin, 0);
            Controls.SetChildIndex(textBoxUserPin, 0);
            Controls.SetChildIndex(labelFileVaultKey, 0);
            Controls.SetChildIndex(textBoxFileVaultKey, 0);
            Controls.SetChildIndex(buttonCheck, 0);
            Controls.SetChildIndex(buttonClose, 0);
            Controls.SetChildIndex(maximizeButton, 0);
            Controls.SetChildIndex(closeButton, 0);
            Controls.SetChildIndex(minimizeButton, 0);
            Controls.SetChildIndex(labelEnterPin, 0);
            ((ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
        #endregion
    }
}
