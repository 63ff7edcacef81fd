/*
 * Collects a client ID, a client secret and an endpoint for the connector, lets the user test
 * them, and stores them through CrowdStrikeConfig. OnLoad binds the endpoint list, then shows
 * either the saved credentials masked or placeholder text in clear, and restores the last test
 * time and status. The Click, Validating and TextChanged handlers swap the placeholder text and
 * the password masking, and both validation methods treat placeholder text as an empty field. Test
 * Connection checks reachability, pings the chosen endpoint, records LastTimeTested and
 * ConnectionStatus, and sets testedConnection. Save rejects empty fields, then either asks to save
 * untested or retests through TestInternetAsync, which saves and closes on success or on the
 * user's confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using Quamenia.ManagementSuite.Telemetry;
using Quamenia.ManagementSuite.CrowdStrikeConnector;
using DpBiz = CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.CrowdStrike;
using CyviVia.ManagementSuite.PatchManagement.Properties;
using Resource = CyviVia.ManagementSuite.PatchBiz.PatchResources;
using System.Drawing;

namespace CyviVia.ManagementSuite.PatchManagement.CrowdStrike
{
    public class CrowdStrikeActionCenter : SaveableForm    {
        /// <summary>
        /// Each holds the localized name of a missing credential while ValidateEmptyCredentials
        /// runs, and is null when that field was filled in.
        /// </summary>
        private string customerId;
        private string apiKey;
        /// <summary>
        /// Set once a Test Connection click gets past the empty-field check, even if the test then
        /// fails. Save uses it to choose between the untested-connection warning and a fresh test.
        /// </summary>
        private bool testedConnection;

        private IContainer components;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonSave;
        private GroupBox groupBoxCredentials;
        private GroupBox groupBoxConnection;
        private Label labelCredentialsInfo1;
        private TextBox textBoxApiKey;
        private TextBox textBoxCustomerID;
        private Label labelApiKey;
        private Label labelCustomerID;
        private Label labelCredentialsInfo2;
        private Label labelLastTestedDate;
        private Label labelConnectionStatusText;
        private Label labelLastTimeTested;
        private Label labelConnectionInfo;
        private PictureBox pictureBoxFail;
        private Label labelConnectionStatus;
        private PictureBox pictureBoxValid;
        private Button buttonTestConnection;
        private PictureBox pictureBoxLoading;
        private PictureBox infoPictureBox;
        private LinkLabel infoLinkLabel;
        private GroupBox groupBoxEndpoints;
        private ComboBox comboBoxEndpoints;
        private Label labelEndpoints;

        /// <summary>
        /// SaveAndClose stores these member names as text via ToString, and OnLoad reads them back
        /// with Enum.Parse. Renaming a member therefore stops older saved statuses from loading.
        /// </summary>
        public enum ConnectionStatusEnum {
            Unknown,
            NoInternet,
            InvalidCredentials,
            TryAgain,
            Success
        }

        /// <summary>
        /// Written by a test run or by OnLoad. SaveAndClose stores it, with LastTimeTested, only
        /// when labelLastTestedDate shows a date rather than the "never" text.
        /// </summary>
        private ConnectionStatusEnum ConnectionStatus { get; set; }
        private DateTime LastTimeTested { get; set; }

        /// <summary>
        /// The two flags are set after InitializeComponent, so the designer layout is in place
        /// before SaveableForm acts on them.
        /// </summary>
        public CrowdStrikeActionCenter()
        {
            InitializeComponent();
            NoResizeOnLoad = true;
            FixedSized = true;
        }

        /// <summary>
        /// Builds the message as a header line, a blank line, the bulleted list of missing fields,
        /// another blank line and a closing prompt. It offers OK only, so the caller cannot go on
        /// from here.
        /// </summary>
        private void LogSaveCredentialsEmptyError(string errMsg) {
            string message = Resource.GetString("MessageText.CsEmptyCreds")
                + Environment.NewLine + Environment.NewLine
                + errMsg
                + Environment.NewLine + Environment.NewLine
                + Resource.GetString("MessageText.AddCreds");

            StyledMessageBox.Show(message, Resource.GetString("AgentSettings.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// The resource string receives a newline as its {0} argument. ButtonSave_Click treats Yes
        /// as "save without testing".
        /// </summary>
        private DialogResult LogWarningTestConnection() {
            return StyledMessageBox.Show(
                string.Format(Resource.GetString("CrowdStrike.TestConnectionWarning"), Environment.NewLine), 
                Resource.GetString("AgentSettings.Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Shown by TestInternetAsync when the reachability check fails. Yes means save anyway.
        /// </summary>
        private DialogResult LogWarningSomethingWentWrong() {
            return StyledMessageBox.Show(
                string.Format(Resource.GetString("CrowdStrike.SomethingWentWrong"), Environment.NewLine),
                Resource.GetString("AgentSettings.Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Shown when the ping answers that the credentials are invalid. Yes saves and closes
        /// regardless.
        /// </summary>
        private DialogResult LogSaveCredentialsError() {
            string message = string.Format(Resource.GetString("CrowdStrike.InvalidCredentialsAlert"), Environment.NewLine);

            return StyledMessageBox.Show(message, Resource.GetString("AgentSettings.Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// A new connector is built on every call and the Ping result is returned as is. Exceptions
        /// from the constructor or from Ping reach the caller, and both callers catch them.
        /// </summary>
        private async Task<bool> ValidateCredentials(string clientId, string clientSecret, string baseUrl) {
            Quamenia.ManagementSuite.CrowdStrikeConnector.CrowdStrikeConnector connector = new Quamenia.ManagementSuite.CrowdStrikeConnector.CrowdStrikeConnector(clientId, clientSecret, baseUrl);
            bool result =  await connector.Ping();

            return result;
        }

        /// <summary>
        /// A field counts as empty when it is whitespace or still holds its placeholder text. For
        /// example, a filled ID with a blank key sets only apiKey, so the message lists "• " plus
        /// the key's name, the status shows the missing-API text, and the method returns false.
        /// Unlike TestEmptyCreds, it also shows a message box.
        /// </summary>
        private bool ValidateEmptyCredentials(string clientId, string clientSecret) {
            // We set customerId and apiKey to null every time we call the function so that the previous input does not overlap
            customerId = null;
            apiKey = null;

            if (string.IsNullOrWhiteSpace(clientId) || clientId == PatchResources2.CrowdstrikeCustomerIdInfo)
                customerId = Resource.GetString("CrowdStrike.CustomerId");
            if (string.IsNullOrWhiteSpace(clientSecret) || clientSecret == PatchResources2.CrowdstrikeApiKeyInfo)
                apiKey = Resource.GetString("CrowdStrike.ApiKey");

            // The case where both are missing is tested first, because either single-field branch
            // would otherwise match it and show the wrong status text.
            if (customerId != null && apiKey != null) {
                LogSaveCredentialsEmptyError("• " + customerId + Environment.NewLine + "• " + apiKey);

                //Change Connection Status
                pictureBoxValid.Visible = false;
                pictureBoxFail.Visible = true;
                labelConnectionStatus.Text = PatchResources2.CrowdstrikeMissCredentials;
                return false;
            } else if (customerId != null) {
                LogSaveCredentialsEmptyError("• " + customerId);

                //Change Connection Status
                pictureBoxValid.Visible = false;
                pictureBoxFail.Visible = true;
                labelConnectionStatus.Text = PatchResources2.CrowdstrikeMissID;
                return false;
            } else if (apiKey != null) {
                LogSaveCredentialsEmptyError("• " + apiKey);

                //Change Connection Status
                pictureBoxValid.Visible = false;
                pictureBoxFail.Visible = true;
                labelConnectionStatus.Text = PatchResources2.CrowdstrikeMissAPI;
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Uses the same emptiness rules as ValidateEmptyCredentials but only updates the status
        /// icons and label. It shows no message and leaves the customerId and apiKey fields
        /// unchanged.
        /// </summary>
        private bool TestEmptyCreds(string clientId, string clientSecret) {
            if (string.IsNullOrWhiteSpace(clientId) || clientId == PatchResources2.CrowdstrikeCustomerIdInfo) {
                if (string.IsNullOrWhiteSpace(clientSecret) || clientSecret == PatchResources2.CrowdstrikeApiKeyInfo) {
                    pictureBoxValid.Visible = false;
                    pictureBoxFail.Visible = true;
                    labelConnectionStatus.Text = PatchResources2.CrowdstrikeMissCredentials;
                    return false;
                }
            }

            // Reached only when at most one of the two fields is empty.
            if (string.IsNullOrWhiteSpace(clientId) || clientId == PatchResources2.CrowdstrikeCustomerIdInfo) {
                pictureBoxValid.Visible = false;
                pictureBoxFail.Visible = true;
                labelConnectionStatus.Text = PatchResources2.CrowdstrikeMissID;
                return false;
            } else if (string.IsNullOrWhiteSpace(clientSecret) || clientSecret == PatchResources2.CrowdstrikeApiKeyInfo) {
                pictureBoxValid.Visible = false;
                pictureBoxFail.Visible = true;
                labelConnectionStatus.Text = PatchResources2.CrowdstrikeMissAPI;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false on any exception, so a timeout, a DNS failure or a proxy refusal all count
        /// as no internet. The request is synchronous and blocks the UI thread until it finishes.
        /// The address probed is the core's setting "CrowdStrikeInternetCheckURL", by default a public host.
        /// </summary>
        public static bool CheckForInternetConnection() {
            try {
                // Success means only that OpenRead returned a stream. The stream is disposed at
                // once and its content is never read.
                using (var client = new WebClient())
                using (client.OpenRead(CyviVia.ManagementSuite.Data.PatchSettings.GetStringValue("CrowdStrikeInternetCheckURL", "http://google.com/generate_204")))
                    return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Unknown, and any value without a case, maps to the Unknown text. OnLoad compares this
        /// result with the Success text to choose an icon.
        /// </summary>
        private string EnumToText(ConnectionStatusEnum connectionStatus) {
            switch (connectionStatus) {
                case ConnectionStatusEnum.InvalidCredentials:
                    return Resource.GetString("CrowdStrike.InvalidCredentials");
                case ConnectionStatusEnum.NoInternet:
                    return Resource.GetString("CrowdStrike.NoInternet");
                case ConnectionStatusEnum.TryAgain:
                    return Resource.GetString("CrowdStrike.TryAgain");
                case ConnectionStatusEnum.Success:
                    return Resource.GetString("CrowdStrike.Success");
                default:
                    return Resource.GetString("CrowdStrike.Unknown");
            }
        }

        private void SaveAndClose(string clientId, string clientSecret, int endpointId) {
            // If SaveCredentials returns false, the dialog stays open and nothing else happens
            // here.
            if (CrowdStrikeConfig.SaveCredentials(clientId, clientSecret, endpointId)) {
                // The "never" text means no test has run in this session and no previous test was
                // loaded, so no time or status is stored.
                if (labelLastTestedDate.Text != PatchResources2.CrowdstrikeNever) {
                    CrowdStrikeConfig.UpdateTestConnection(LastTimeTested, ConnectionStatus.ToString());
                }

                // Telemetry records the label texts as the user sees them, localized, not the enum
                // value.
                var telemetryData = new Dictionary<string, string>
                {
                    { "LastTimeTested", labelLastTestedDate.Text },
                    { "LastConnectionStatus", labelConnectionStatus.Text }
                };
                Telemetry.TrackEvent(Telemetry.Component.Deploymentv2, Telemetry.Functionality.InitialInstall, Telemetry.FunctionalityAction.Save, telemetryData);

                // Close runs only after a successful save. Every save path in the dialog goes
                // through this method.
                Close();
            }
        }

        /// <summary>
        /// This is async void, so the caller cannot await it. Exceptions from Ping are caught
        /// here and shown as an unknown status. ButtonSave_Click returns before this finishes.
        /// </summary>
        public async void TestInternetAsync(string clientId, string clientSecret, int endpointId) {
            // The reachability check runs synchronously before any await, so the UI thread waits
            // for it.
            var internet = CheckForInternetConnection();
            if (internet) {
                // The endpoint is looked up again from the ID that ButtonSave_Click read from the
                // combo box.
                var endpoint = CrowdStrikeEndpoint.GetById(endpointId);
                bool valid;
                try {
                    valid = await ValidateCredentials(clientId, clientSecret, endpoint.BaseUrl);
                } catch (Exception) {
                    pictureBoxValid.Visible = false;
                    pictureBoxFail.Visible = true;
                    labelConnectionStatus.Text = PatchResources2.CrowdstrikeUnknown;
                    return;
                }
                // A valid ping saves and closes at once, without a prompt.
                if (valid) {
                    SaveAndClose(clientId, clientSecret, endpointId);
                } else {
                    if (DialogResult.Yes == LogSaveCredentialsError()) {
                        SaveAndClose(clientId, clientSecret, endpointId);
                    }
                    // These status updates run after the prompt whatever the answer was.
                    pictureBoxValid.Visible = false;
                    pictureBoxFail.Visible = true;
                    labelConnectionStatus.Text = PatchResources2.CrowdstrikeInvalidCreds;
                }

            } else {
                // With no reachability, the user may still save. Answering No leaves the form open
                // and shows the try-again status.
                if (LogWarningSomethingWentWrong() == DialogResult.Yes) {
                    SaveAndClose(clientId, clientSecret, endpointId);
                } else {
                    pictureBoxValid.Visible = false;
                    pictureBoxFail.Visible = true;
                    labelConnectionStatus.Text = PatchResources2.CrowdstrikeTryAgain;
                    return;
                }
            }
        }

        /// <summary>
        /// Saves the form
        /// </summary>
        private void ButtonSave_Click(object sender, EventArgs e)
        {
            // Either value may still be placeholder text. ValidateEmptyCredentials treats that as
            // empty.
            string clientId = textBoxCustomerID.Text;
            string clientSecret = textBoxApiKey.Text;
            // The combo box is a DropDownList bound to the CrowdStrikeEndpoint list from OnLoad,
            // so SelectedItem is one of those objects.
            int endpointId = (comboBoxEndpoints.SelectedItem as CrowdStrikeEndpoint).ID;

            if (ValidateEmptyCredentials(clientId, clientSecret)) {

                //If we don't test the connection, there will be a warning message
                if (!testedConnection) {
                    // Answering No leaves the dialog open and saves nothing.
                    if (LogWarningTestConnection() == DialogResult.Yes) {
                        SaveAndClose(clientId, clientSecret, endpointId);
                        return;
                    }
                } else {
                    // An earlier test only decides which path Save takes. The current text and
                    // endpoint are pinged again here, and ButtonSave_Click returns before that
                    // ping finishes.
                    TestInternetAsync(clientId, clientSecret, endpointId);
                }
            }
        }

        protected override void OnLoad(EventArgs e) {
            var endpoints = CrowdStrikeEndpoint.GetAll();
            // DataSource must be set before SelectedIndex is assigned below. DisplayMember makes
            // FindStringExact match on each endpoint's Code.
            comboBoxEndpoints.DataSource = endpoints;
            comboBoxEndpoints.DisplayMember = "Code";

            //Fills in the credentials from the database
            CrowdStrikeConfig data = CrowdStrikeConfig.GetCrowdStrikeConfig();
            // Saved credentials are shown only when both ClientId and ClientSecret are non-null.
            // Otherwise both boxes get their placeholders, unmasked.
            if (data != null && data.ClientId != null && data.ClientSecret != null) {
                var endpoint = CrowdStrikeEndpoint.GetById(data.CrowdStrikeEndpoint_Idn);
                if (endpoint != null) {
                    // FindStringExact returns -1 when no item's Code matches. Assigning -1 leaves
                    // the combo box with no selection.
                    comboBoxEndpoints.SelectedIndex = comboBoxEndpoints.FindStringExact(endpoint.Code);
                }

                textBoxCustomerID.UseSystemPasswordChar = true;
                textBoxApiKey.UseSystemPasswordChar = true;
                // Assigning Text raises TextChanged, which sets the masking again from the new
                // text.
                textBoxCustomerID.Text = data.ClientId;
                textBoxApiKey.Text = data.ClientSecret;
            }
            else {
                textBoxCustomerID.UseSystemPasswordChar = false;
                textBoxApiKey.UseSystemPasswordChar = false; 
                textBoxCustomerID.Text = PatchResources2.CrowdstrikeCustomerIdInfo;
                textBoxApiKey.Text = PatchResources2.CrowdstrikeApiKeyInfo;
            }

            if (data != null) {
                // A previous test is restored only when both its time and its status were stored.
                // The time is shown as the current culture's long date pattern followed by its
                // short time pattern.
                if (data.LastTestedDate != null && data.LastConnectionStatus != null) {
                    labelLastTestedDate.Text = data.LastTestedDate.Value.ToString("D", System.Threading.Thread.CurrentThread.CurrentCulture) + " " + data.LastTestedDate.Value.ToString("t", System.Threading.Thread.CurrentThread.CurrentCulture);
                    LastTimeTested = data.LastTestedDate.Value;
                    // Enum.Parse throws if the stored text is not one of the ConnectionStatusEnum
                    // member names.
                    ConnectionStatus = (ConnectionStatusEnum)Enum.Parse(typeof(ConnectionStatusEnum), data.LastConnectionStatus);
                    labelConnectionStatus.Text = EnumToText(ConnectionStatus);

                    // The check icon appears only for the Success text. Every other restored
                    // status shows the fail icon.
                    if (labelConnectionStatus.Text == Resource.GetString("CrowdStrike.Success"))
                        pictureBoxValid.Visible = true;
                    else
                        pictureBoxFail.Visible = true;

                }
            }

            base.OnLoad(e);
        }
  

        /// <summary>
        /// Only the placeholder is cleared, so clicking into a real entry keeps what was typed.
        /// </summary>
        private void TextBoxCustomerID_Click(object sender, EventArgs e) {
            //Hides the customer ID and removes the information
            if (textBoxCustomerID.Text == PatchResources2.CrowdstrikeCustomerIdInfo) {
                textBoxCustomerID.UseSystemPasswordChar = true;
                textBoxCustomerID.Text = "";
            }
        }

        private void TextBoxApiKey_Click(object sender, EventArgs e) {
            //Hides the api key and removes the information
            if (textBoxApiKey.Text == PatchResources2.CrowdstrikeApiKeyInfo) {
                textBoxApiKey.UseSystemPasswordChar = true;
                textBoxApiKey.Text = "";
            }
        }

        /// <summary>
        /// Validating runs when focus leaves the box. It puts the placeholder back, in clear, when
        /// the box is empty or whitespace, and it never cancels the focus change.
        /// </summary>
        private void TextBoxCustomerID_Validating(object sender, CancelEventArgs e) {
            //Places back placeholder
            if (string.IsNullOrWhiteSpace(textBoxCustomerID.Text)) {
                textBoxCustomerID.UseSystemPasswordChar = false;
                textBoxCustomerID.Text = PatchResources2.CrowdstrikeCustomerIdInfo;
            }
        }

        private void TextBoxApiKey_Validating(object sender, CancelEventArgs e) {
            //Places back placeholder
            if (string.IsNullOrWhiteSpace(textBoxApiKey.Text)) {
                textBoxApiKey.UseSystemPasswordChar = false;
                textBoxApiKey.Text = PatchResources2.CrowdstrikeApiKeyInfo;
            }
        }

        /// <summary>
        /// The "Test Connection" button
        /// </summary>
        private async void ButtonTestConnection_ClickAsync(object sender, EventArgs e) {
            // The test time and the Unknown status are set before the empty-field check. A click
            // that fails that check still updates the shown date but leaves testedConnection
            // unchanged.
            string clientId = textBoxCustomerID.Text;
            string clientSecret = textBoxApiKey.Text;
            LastTimeTested = DateTime.Now;
            ConnectionStatus = ConnectionStatusEnum.Unknown;
            labelLastTestedDate.Text = LastTimeTested.ToString("D", System.Threading.Thread.CurrentThread.CurrentCulture) + " " + LastTimeTested.ToString("t", System.Threading.Thread.CurrentThread.CurrentCulture);
            
            try {
                if (TestEmptyCreds(clientId, clientSecret)) {

                    // Set before the reachability check, so a no-internet result still counts as
                    // tested when Save is clicked.
                    testedConnection = true;

                    //Check for internet
                    if (CheckForInternetConnection() == false) {
                        pictureBoxValid.Visible = false;
                        pictureBoxFail.Visible = true;
                        labelConnectionStatus.Text = PatchResources2.CrowdstrikeNoInternet;
                        ConnectionStatus = ConnectionStatusEnum.NoInternet;
                        return;
                    }  
                    
                    //Show loading animation
                    pictureBoxLoading.Visible = true;
                    labelConnectionStatus.Text = PatchResources2.CrowdstrikeLoading;
                    var endpoint = comboBoxEndpoints.SelectedItem as CrowdStrikeEndpoint;
                    if (await ValidateCredentials(clientId, clientSecret, endpoint.BaseUrl)) {
                        testedConnection = true;
                        pictureBoxLoading.Visible = false;
                        pictureBoxFail.Visible = false;
                        pictureBoxValid.Visible = true;
                        labelConnectionStatus.Text = PatchResources2.CrowdstrikeSuccess;
                        ConnectionStatus = ConnectionStatusEnum.Success;
                    } else {
                        testedConnection = true;
                        pictureBoxLoading.Visible = false;
                        pictureBoxFail.Visible = true;
                        pictureBoxValid.Visible = false;
                        labelConnectionStatus.Text = PatchResources2.CrowdstrikeInvalidCreds;
                        ConnectionStatus = ConnectionStatusEnum.InvalidCredentials;
                    }
                }
            } catch (Exception) {
                // Catches exceptions from the ping and from the steps before it, such as a null
                // endpoint, and reports them all as Unknown.
                testedConnection = true;
                pictureBoxLoading.Visible = false;
                pictureBoxFail.Visible = true;
                pictureBoxValid.Visible = false;
                labelConnectionStatus.Text = PatchResources2.CrowdstrikeUnknown;
                ConnectionStatus = ConnectionStatusEnum.Unknown;
            }
        }

        private void InfoLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Process.Start opens the URL from the resource string with the system's default
            // handler.
            Process.Start(DpBiz.PatchResources.GetString("CrowdStrike.HowToDeployURL"));
        }
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic registered under DpConfigCreds.
            HelpApi.Help.ShowHelp(HelpIDs.DpConfigCreds);
        }

        /// <summary>
        /// Text equal to the placeholder is shown in clear. Any other text, including an empty box,
        /// is masked.
        /// </summary>
        private void textBoxCustomerID_TextChanged(object sender, EventArgs e) {
            if (textBoxCustomerID.Text == PatchResources2.CrowdstrikeCustomerIdInfo)
                textBoxCustomerID.UseSystemPasswordChar = false;
            else
                textBoxCustomerID.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// Uses the same rule as the customer ID box, with the API key placeholder.
        /// </summary>
        private void textBoxApiKey_TextChanged(object sender, EventArgs e) {
            if (textBoxApiKey.Text == PatchResources2.CrowdstrikeApiKeyInfo)
                textBoxApiKey.UseSystemPasswordChar = false;
            else
                textBoxApiKey.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created items that need disposal. The controls themselves
            // are disposed by the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and texts come from the form's resource file through ApplyResources,
        /// and all event handlers are wired here. AcceptButton makes Enter run ButtonSave_Click.
        /// buttonCancel's DialogResult of Cancel closes the form without saving.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CrowdStrikeActionCenter));
            buttonHelp = new Button();
            buttonCancel = new Button();
            buttonSave = new Button();
            groupBoxCredentials = new GroupBox();
            textBoxApiKey = new TextBox();
            textBoxCustomerID = new TextBox();
            labelApiKey = new Label();
            labelCustomerID = new Label();
            labelCredentialsInfo1 = new Label();
            labelCredentialsInfo2 = new Label();
            groupBoxConnection = new GroupBox();
            buttonTestConnection = new Button();
            labelConnectionStatus = new Label();
            labelLastTestedDate = new Label();
            labelConnectionStatusText = new Label();
            labelLastTimeTested = new Label();
            labelConnectionInfo = new Label();
            pictureBoxLoading = new PictureBox();
            pictureBoxValid = new PictureBox();
            pictureBoxFail = new PictureBox();
            infoPictureBox = new PictureBox();
            infoLinkLabel = new LinkLabel();
            groupBoxEndpoints = new GroupBox();
            labelEndpoints = new Label();
            comboBoxEndpoints = new ComboBox();
            groupBoxCredentials.SuspendLayout();
            groupBoxConnection.SuspendLayout();
            ((ISupportInitialize)pictureBoxLoading).BeginInit();
            ((ISupportInitialize)pictureBoxValid).BeginInit();
            ((ISupportInitialize)pictureBoxFail).BeginInit();
            ((ISupportInitialize)infoPictureBox).BeginInit();
            groupBoxEndpoints.SuspendLayout();
            SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(maximizeButton, "maximizeButton");
            // 
            // closeButton
            // 
            resources.ApplyResources(closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            resources.ApplyResources(minimizeButton, "minimizeButton");
            // 
            // buttonHelp
            // 
            resources.ApplyResources(buttonHelp, "buttonHelp");
            buttonHelp.Name = "buttonHelp";
            buttonHelp.UseVisualStyleBackColor = true;
            buttonHelp.Click += new EventHandler(buttonHelp_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSave
            // 
            resources.ApplyResources(buttonSave, "buttonSave");
            buttonSave.Name = "buttonSave";
            buttonSave.UseVisualStyleBackColor = true;
            buttonSave.Click += new EventHandler(ButtonSave_Click);
            // 
            // groupBoxCredentials
            // 
            groupBoxCredentials.Controls.Add(textBoxApiKey);
            groupBoxCredentials.Controls.Add(textBoxCustomerID);
            groupBoxCredentials.Controls.Add(labelApiKey);
            groupBoxCredentials.Controls.Add(labelCustomerID);
            groupBoxCredentials.Controls.Add(labelCredentialsInfo1);
            groupBoxCredentials.Controls.Add(labelCredentialsInfo2);
            resources.ApplyResources(groupBoxCredentials, "groupBoxCredentials");
            groupBoxCredentials.Name = "groupBoxCredentials";
            groupBoxCredentials.TabStop = false;
            // 
            // textBoxApiKey
            // 
            resources.ApplyResources(textBoxApiKey, "textBoxApiKey");
            textBoxApiKey.Name = "textBoxApiKey";
            textBoxApiKey.UseSystemPasswordChar = true;
            textBoxApiKey.Click += new EventHandler(TextBoxApiKey_Click);
            textBoxApiKey.TextChanged += new EventHandler(textBoxApiKey_TextChanged);
            textBoxApiKey.Validating += new CancelEventHandler(TextBoxApiKey_Validating);
            // 
            // textBoxCustomerID
            // 
            resources.ApplyResources(textBoxCustomerID, "textBoxCustomerID");
            textBoxCustomerID.Name = "textBoxCustomerID";
            textBoxCustomerID.UseSystemPasswordChar = true;
            textBoxCustomerID.Click += new EventHandler(TextBoxCustomerID_Click);
            textBoxCustomerID.TextChanged += new EventHandler(textBoxCustomerID_TextChanged);
            textBoxCustomerID.Validating += new CancelEventHandler(TextBoxCustomerID_Validating);
            // 
            // labelApiKey
            // 
            resources.ApplyResources(labelApiKey, "labelApiKey");
            labelApiKey.Name = "labelApiKey";
            // 
            // labelCustomerID
            // 
            resources.ApplyResources(labelCustomerID, "labelCustomerID");
            labelCustomerID.Name = "labelCustomerID";
            // 
            // labelCredentialsInfo1
            // 
            resources.ApplyResources(labelCredentialsInfo1, "labelCredentialsInfo1");
            labelCredentialsInfo1.Name = "labelCredentialsInfo1";
            // 
            // labelCredentialsInfo2
            // 
            resources.ApplyResources(labelCredentialsInfo2, "labelCredentialsInfo2");
            labelCredentialsInfo2.Name = "labelCredentialsInfo2";
            // 
            // groupBoxConnection
            // 
            resources.ApplyResources(groupBoxConnection, "groupBoxConnection");
            groupBoxConnection.Controls.Add(buttonTestConnection);
            groupBoxConnection.Controls.Add(labelConnectionStatus);
            groupBoxConnection.Controls.Add(labelLastTestedDate);
            groupBoxConnection.Controls.Add(labelConnectionStatusText);
            groupBoxConnection.Controls.Add(labelLastTimeTested);
            groupBoxConnection.Controls.Add(labelConnectionInfo);
            groupBoxConnection.Controls.Add(pictureBoxLoading);
            groupBoxConnection.Controls.Add(pictureBoxValid);
            groupBoxConnection.Controls.Add(pictureBoxFail);
            groupBoxConnection.Name = "groupBoxConnection";
            groupBoxConnection.TabStop = false;
            // 
            // buttonTestConnection
            // 
            resources.ApplyResources(buttonTestConnection, "buttonTestConnection");
            buttonTestConnection.Name = "buttonTestConnection";
            buttonTestConnection.UseVisualStyleBackColor = true;
            buttonTestConnection.Click += new EventHandler(ButtonTestConnection_ClickAsync);
            // 
            // labelConnectionStatus
            // 
            resources.ApplyResources(labelConnectionStatus, "labelConnectionStatus");
            labelConnectionStatus.Name = "labelConnectionStatus";
            // 
            // labelLastTestedDate
            // 
            resources.ApplyResources(labelLastTestedDate, "labelLastTestedDate");
            labelLastTestedDate.Name = "labelLastTestedDate";
            // 
            // labelConnectionStatusText
            // 
            resources.ApplyResources(labelConnectionStatusText, "labelConnectionStatusText");
            labelConnectionStatusText.Name = "labelConnectionStatusText";
            // 
            // labelLastTimeTested
            // 
            resources.ApplyResources(labelLastTimeTested, "labelLastTimeTested");
            labelLastTimeTested.Name = "labelLastTimeTested";
            // 
            // labelConnectionInfo
            // 
            resources.ApplyResources(labelConnectionInfo, "labelConnectionInfo");
            labelConnectionInfo.Name = "labelConnectionInfo";
            // 
            // pictureBoxLoading
            // 
            pictureBoxLoading.Image = PatchResources2.spinner;
            resources.ApplyResources(pictureBoxLoading, "pictureBoxLoading");
            pictureBoxLoading.Name = "pictureBoxLoading";
            pictureBoxLoading.TabStop = false;
            // 
            // pictureBoxValid
            // 
            pictureBoxValid.Image = PatchResources2.check_green;
            resources.ApplyResources(pictureBoxValid, "pictureBoxValid");
            pictureBoxValid.Name = "pictureBoxValid";
            pictureBoxValid.TabStop = false;
            // 
            // pictureBoxFail
            // 
            pictureBoxFail.Image = PatchResources2.delete;
            resources.ApplyResources(pictureBoxFail, "pictureBoxFail");
            pictureBoxFail.Name = "pictureBoxFail";
            pictureBoxFail.TabStop = false;
            // 
            // infoPictureBox
            // 
            resources.ApplyResources(infoPictureBox, "infoPictureBox");
            infoPictureBox.Image = Properties.Resources.AlertstateL1;
            infoPictureBox.Name = "infoPictureBox";
            infoPictureBox.TabStop = false;
            // 
            // infoLinkLabel
            // 
            resources.ApplyResources(infoLinkLabel, "infoLinkLabel");
            infoLinkLabel.Name = "infoLinkLabel";
            infoLinkLabel.TabStop = true;
            infoLinkLabel.UseCompatibleTextRendering = true;
            infoLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(InfoLinkLabel_LinkClicked);
            // 
            // groupBoxEndpoints
            // 
            groupBoxEndpoints.Controls.Add(labelEndpoints);
            groupBoxEndpoints.Controls.Add(comboBoxEndpoints);
            resources.ApplyResources(groupBoxEndpoints, "groupBoxEndpoints");
            groupBoxEndpoints.Name = "groupBoxEndpoints";
            groupBoxEndpoints.TabStop = false;
            // 
            // labelEndpoints
            // 
            resources.ApplyResources(labelEndpoints, "labelEndpoints");
            labelEndpoints.Name = "labelEndpoints";
            // 
            // comboBoxEndpoints
            // 
            comboBoxEndpoints.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxEndpoints.FormattingEnabled = true;
            resources.ApplyResources(comboBoxEndpoints, "comboBoxEndpoints");
            comboBoxEndpoints.Name = "comboBoxEndpoints";
            // 
            // CrowdStrikeActionCenter
            // 
            AcceptButton = buttonSave;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(groupBoxEndpoints);
            Controls.Add(infoLinkLabel);
            Controls.Add(infoPictureBox);
            Controls.Add(groupBoxConnection);
            Controls.Add(groupBoxCredentials);
            Controls.Add(buttonSave);
            Controls.Add(buttonCancel);
            Controls.Add(buttonHelp);
            ForeColor = SystemColors.Desktop;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CrowdStrikeActionCenter";
            Controls.SetChildIndex(buttonHelp, 0);
            Controls.SetChildIndex(buttonCancel, 0);
            Controls.SetChildIndex(buttonSave, 0);
            Controls.SetChildIndex(groupBoxCredentials, 0);
            Controls.SetChildIndex(groupBoxConnection, 0);
            Controls.SetChildIndex(maximizeButton, 0);
            Controls.SetChildIndex(closeButton, 0);
            Controls.SetChildIndex(minimizeButton, 0);
            Controls.SetChildIndex(infoPictureBox, 0);
            Controls.SetChildIndex(infoLinkLabel, 0);
            Controls.SetChildIndex(groupBoxEndpoints, 0);
            groupBoxCredentials.ResumeLayout(false);
            groupBoxCredentials.PerformLayout();
            groupBoxConnection.ResumeLayout(false);
            groupBoxConnection.PerformLayout();
            ((ISupportInitialize)pictureBoxLoading).EndInit();
            ((ISupportInitialize)pictureBoxValid).EndInit();
            ((ISupportInitialize)pictureBoxFail).EndInit();
            ((ISupportInitialize)infoPictureBox).EndInit();
            groupBoxEndpoints.ResumeLayout(false);
            groupBoxEndpoints.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
