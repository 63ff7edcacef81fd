/*
 * Lets the user pick Office products and languages for each combination of deployment tool
 * version, update channel and platform. It keeps one stored entry per combination in _config and
 * writes the whole set on Save. On load it runs the supplied download action and telemetry on a
 * worker thread, then fills the controls from Config.Instance and checks the items of the matching
 * entry. Each user change of version, channel or platform first writes the checked items into the
 * entry being left (SaveCurrentConfiguration), then looks up and shows the entry for the new
 * combination (PopulateFields).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using CyviVia.ManagementSuite.StyledForm;
using Office365Util.Properties;

namespace Office365Util
{
    public class ConfigureOffice365Form : StyledForm
    {
        private SerializedConfig serializedConfig;
        /// <summary>
        /// Invoked once by loadForm on a worker thread; DisplayConfiguration runs only after it
        /// returns.
        /// </summary>
        private Action _downloadConfigFileFunction = null;
        /// <summary>
        /// All stored entries plus the directory browsing flag; SelectCurrentConfig loads it, and
        /// SaveConfigurationToDB writes it.
        /// </summary>
        private SerializedConfigList _config;
        /// <summary>
        /// Entry for the combination on screen: either the list's own object found by
        /// SelectCurrentConfig, or a new one not yet in the list.
        /// </summary>
        private SerializedConfig _currentConfig;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckedListBox prodList;
        private System.Windows.Forms.CheckedListBox langList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboVer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboPlatform;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboChannel;
        private System.Windows.Forms.Label downloadPlaceholder;
        private System.Windows.Forms.CheckBox directoryBrowsingCheckbox;
        private System.Windows.Forms.Label directoryBrowsingInfoLabel1;
        private System.Windows.Forms.Label directoryBrowsingLabel2;
        private System.Windows.Forms.TableLayoutPanel formLayoutPanel;
        private System.Windows.Forms.Button exitButton;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label directoryBrowsingLabel3;
        private System.Windows.Forms.LinkLabel configurationsLinkLabel;

        private string datPath = string.Empty;
        private string currentArch = string.Empty;
        
        public ConfigureOffice365Form(Action downloadConfigFileFunction)
        {
            InitializeComponent();

            serializedConfig = new SerializedConfig();
            _downloadConfigFileFunction = downloadConfigFileFunction;
            downloadPlaceholder.Text = O365Resources.configDownloadText;
            FixedSized = true;              
            NoResizeOnLoad = false;
            
            Load += MainForm_Load;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            loadForm();
        }

        public async void loadForm()
        {
            // Telemetry and the config download run off the UI thread; after the await the code
            // resumes on the UI thread, so the controls can be changed there. Save, the
            // configurations link and the platform act on the configuration, which is there only
            // once DisplayConfiguration has run, so they are off until then.
            saveButton.Enabled = configurationsLinkLabel.Enabled = comboPlatform.Enabled = false;
            await Task.Run(() =>
            {
                O365Telemetry.SendFormOpenedTelemetry();
                _downloadConfigFileFunction();
                return;
            });
            
            // If the action throws, the await rethrows here, so the lines below do not run and the
            // three controls stay disabled.
            DisplayConfiguration();
            saveButton.Enabled = configurationsLinkLabel.Enabled = comboPlatform.Enabled = true;
        }

        /// <summary>
        /// Each combo gets a selection before PopulateFields, because SelectCurrentConfig reads all
        /// three. Setting SelectedIndex here starts no save, since the handlers are attached to
        /// SelectionChangeCommitted, which fires only for user choices. Version index 1 is the one
        /// the version handler pairs with ProdListFor2016 and the channels without 2021, so the
        /// first screen matches it.
        /// </summary>
        public void DisplayConfiguration()
        {
            comboPlatform.SelectedIndex = 0;
            downloadPlaceholder.Dispose();
            foreach (DeployTool officeVersion in Config.Instance.DeployToolList)
            {
                comboVer.Items.Add(officeVersion);
            }
            comboVer.SelectedIndex = 1;

            //Office 2016 by default load
            LoadProducts(Config.Instance.ProdListFor2016);

            // PerpetualVL2021 is left out here; Add2021Channel puts it in only when version index
            // 0 is chosen.
            var support2016ChannelList = Config.Instance.ChannelList.Where(x => x.Id != "PerpetualVL2021").ToList();
            foreach (Channel channel in support2016ChannelList)
            {
                comboChannel.Items.Add(channel);
            }
            comboChannel.SelectedIndex = 0;

            foreach (Language language in Config.Instance.LanguageList)
            {
                langList.Items.Add(language);
            }

            PopulateFields();
        }

        /// <summary>
        /// Matches on Channel Id, DeployTool Version and Edition, where platform index 0 means X64
        /// and any other index means X86. With no match, a new entry with those keys is made but
        /// not added; SaveCurrentConfiguration adds a copy of it later.
        /// </summary>
        private void SelectCurrentConfig()
        {
            if (_config == null || !_config.ConfigList.Any())
            {
                _config = SerializedConfigList.LoadConfiguration();
            }
            
            _currentConfig = _config.ConfigList.FirstOrDefault(x => x.Channel == (comboChannel.SelectedItem as Channel).Id
                                                        && x.DeployTool == (comboVer.SelectedItem as DeployTool).Version
                                                        && x.Edition == (comboPlatform.SelectedIndex == 0 ? OfficeClientEdition.X64 : OfficeClientEdition.X86));

            if (_currentConfig == null)
            {
                _currentConfig = new SerializedConfig()
                {
                    Channel = (comboChannel.SelectedItem as Channel).Id,
                    DeployTool = (comboVer.SelectedItem as DeployTool).Version,
                    Edition = comboPlatform.SelectedIndex == 0 ? OfficeClientEdition.X64 : OfficeClientEdition.X86,
                };
            }
        }

        /// <summary>
        /// Without this, checks from the previous entry would stay on items the new entry lacks.
        /// </summary>
        private void ClearCheckboxLists()
        {
            for (int i = 0; i < langList.Items.Count; i++)
                langList.SetItemChecked(i, false);

            for (int i = 0; i < prodList.Items.Count; i++)
                prodList.SetItemChecked(i, false);
        }

        /// <summary>
        /// Checks each item whose Id is in the entry; Ids with no item on screen are ignored.
        /// prodList must already hold the chosen version's products.
        /// </summary>
        private void PopulateFields()
        {
            SelectCurrentConfig();

            ClearCheckboxLists();

            for (int i = 0; i < langList.Items.Count; i++)
                if (_currentConfig.LangList.Contains((langList.Items[i] as Language).Id))
                    langList.SetItemChecked(i, true);

            for (int i = 0; i < prodList.Items.Count; i++)
                if (_currentConfig.ProdList.Contains((prodList.Items[i] as OfficeProduct).Id))
                    prodList.SetItemChecked(i, true);

            directoryBrowsingCheckbox.Checked = _config.EnableDirectoryBrowsing;
        }

        /// <summary>
        /// Warns when either list is empty, showing the products message if both are. Cancel keeps
        /// the form open with nothing saved; OK saves the empty list as it is.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            if (prodList.CheckedItems.Count == 0 || langList.CheckedItems.Count == 0)
            {
                if (MessageBox.Show(prodList.CheckedItems.Count == 0 ? O365Resources.noProductsSelected : O365Resources.noLanguageSelected,
                             string.Empty,
                             MessageBoxButtons.OKCancel,
                             MessageBoxIcon.Warning) != DialogResult.OK)
                {
                    return;
                }
            }

            SaveConfigForSerialization();
            O365Telemetry.SendSaveTelemetry(_config);
            Close();
        }

        /// <summary>
        /// Serializes the user-provided configuration.
        /// </summary>
        private void SaveConfigForSerialization()
        {
            // The flag and the current entry go into _config first, so the one
            // SaveConfigurationToDB call writes both.
            _config.EnableDirectoryBrowsing = directoryBrowsingCheckbox.Checked;
            SaveCurrentConfiguration();
            _config.SaveConfigurationToDB();
        }

        /// <summary>
        /// Adds the channel at most once, then selects it; comboChannel is disabled for that
        /// version, so it stays the entry's channel.
        /// </summary>
        private void Add2021Channel()
        {
            var channel = Config.Instance.ChannelList.Find(x => x.Id == "PerpetualVL2021");
            if (!comboChannel.Items.Contains(channel))
            {
                comboChannel.Items.Add(channel);
            }
            comboChannel.SelectedItem = channel;
        }

        private void Remove2021Channel()
        {
            var channel = Config.Instance.ChannelList.Find(x => x.Id == "PerpetualVL2021");
            if (comboChannel.Items.Contains(channel))
            {
                comboChannel.Items.Remove(channel);
            }
        }

        /// <summary>
        /// The save must come before LoadProducts, because it reads the checked products of the
        /// version being left, and swapping the list drops those checks. Index 0 forces the 2021
        /// channel, index 1 removes it and returns to the first channel, and index 2 locks the
        /// current channel.
        /// </summary>
        private void comboVer_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveCurrentConfiguration();
            switch (comboVer.SelectedIndex)
            {
                case 0:
                    comboChannel.Enabled = false;
                    Add2021Channel();
                    LoadProducts(Config.Instance.ProdListFor2021);
                    break;
                case 1:
                    Remove2021Channel();
                    // A programmatic selection raises no SelectionChangeCommitted, so no further
                    // save runs here.
                    comboChannel.SelectedIndex = 0;
                    comboChannel.Enabled = true;
                    LoadProducts(Config.Instance.ProdListFor2016);
                    break;
                case 2:
                    comboChannel.Enabled = false;
                    LoadProducts(Config.Instance.ProdListFor2013);
                    break;
            }

            PopulateFields();
        }

        /// <summary>
        /// The check marks go with the old items, so PopulateFields has to follow.
        /// </summary>
        private void LoadProducts(List<OfficeProduct> prods)
        {
            //clear item list first
            prodList.Items.Clear();

            foreach (var p in prods)
            {
                prodList.Items.Add(p);
            }
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void comboPlatform_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveCurrentConfiguration();
            PopulateFields();
        }

        private void comboChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveCurrentConfiguration();
            PopulateFields();
        }

        /// <summary>
        /// Saves the current configuration to the config list.
        /// </summary>
        private void SaveCurrentConfiguration()
        {
            // Clear empties both lists, so items unchecked on screen are dropped. When
            // _currentConfig is the list's own object, this alters the stored entry at once,
            // before the swap below.
            _currentConfig.Clear();

            for (int i = 0; i < prodList.CheckedItems.Count; i++)
                _currentConfig.ProdList.Add((prodList.CheckedItems[i] as OfficeProduct).Id);

            for (int i = 0; i < langList.CheckedItems.Count; i++)
                _currentConfig.LangList.Add((langList.CheckedItems[i] as Language).Id);

            // Contains relies on SerializedConfig.Equals. When the entry is new, a copy is stored,
            // so later edits to _currentConfig do not change the stored entry until the next save;
            // that save puts a fresh copy in the stored entry's place.
            if (!_config.ConfigList.Contains(_currentConfig))
            {
                var newItem = new SerializedConfig(_currentConfig);
                _config.ConfigList.Add(newItem);
            }
            else
            {
                var listIndex = _config.ConfigList.FindIndex(x => x.Equals(_currentConfig));
                _config.ConfigList[listIndex] = new SerializedConfig(_currentConfig);
            }
        }
        
        private void formLayoutPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        private void showSummaryBtn_Click(object sender, EventArgs e)
        {
            ConfigurationSummary summaryForm = new ConfigurationSummary(_config, Config.Instance);
            //Save current selections before showing summary
            SaveCurrentConfiguration();

            if (!summaryForm.ShowConfigurationSummary())
            {
                MessageBox.Show(O365Resources.summaryErrorMessage,
                                O365Resources.summaryErrorMessageCaption,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores the selections on screen in _config before the summary is shown, even if no combo
        /// changed since they were checked.
        /// </summary>
        private void configurationsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ConfigurationSummary summaryForm = new ConfigurationSummary(_config, Config.Instance);
            //Save current selections before showing summary
            SaveCurrentConfiguration();

            if (!summaryForm.ShowConfigurationSummary())
            {
                MessageBox.Show(O365Resources.summaryErrorMessage,
                                O365Resources.summaryErrorMessageCaption,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Texts, sizes and positions come from the form's resources. comboPlatform gets its two
        /// items from there, and SelectCurrentConfig reads index 0 as X64.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureOffice365Form));
            this.prodList = new System.Windows.Forms.CheckedListBox();
            this.langList = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboVer = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.saveButton = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboPlatform = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboChannel = new System.Windows.Forms.ComboBox();
            this.downloadPlaceholder = new System.Windows.Forms.Label();
            this.directoryBrowsingCheckbox = new System.Windows.Forms.CheckBox();
            this.directoryBrowsingInfoLabel1 = new System.Windows.Forms.Label();
            this.directoryBrowsingLabel2 = new System.Windows.Forms.Label();
            this.formLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.directoryBrowsingLabel3 = new System.Windows.Forms.Label();
            this.exitButton = new System.Windows.Forms.Button();
            this.configurationsLinkLabel = new System.Windows.Forms.LinkLabel();
            this.formLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // maximizeButton
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            // closeButton
            resources.ApplyResources(this.closeButton, "closeButton");
            // minimizeButton
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            // prodList
            this.prodList.CheckOnClick = true;
            this.formLayoutPanel.SetColumnSpan(this.prodList, 3);
            resources.ApplyResources(this.prodList, "prodList");
            this.prodList.FormattingEnabled = true;
            this.prodList.Name = "prodList";
            // langList
            this.langList.CheckOnClick = true;
            this.formLayoutPanel.SetColumnSpan(this.langList, 2);
            resources.ApplyResources(this.langList, "langList");
            this.langList.FormattingEnabled = true;
            this.langList.Name = "langList";
            // label1
            resources.ApplyResources(this.label1, "label1");
            this.formLayoutPanel.SetColumnSpan(this.label1, 3);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Name = "label1";
            // comboVer
            resources.ApplyResources(this.comboVer, "comboVer");
            this.formLayoutPanel.SetColumnSpan(this.comboVer, 2);
            this.comboVer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVer.DropDownWidth = 300;
            this.comboVer.FormattingEnabled = true;
            this.comboVer.Name = "comboVer";
            this.comboVer.SelectionChangeCommitted += new System.EventHandler(this.comboVer_SelectedIndexChanged);
            // label2
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Name = "label2";
            // label3
            resources.ApplyResources(this.label3, "label3");
            this.formLayoutPanel.SetColumnSpan(this.label3, 2);
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Name = "label3";
            // saveButton
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.ForeColor = System.Drawing.Color.Black;
            this.saveButton.Name = "saveButton";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // lblStatus
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // label4
            resources.ApplyResources(this.label4, "label4");
            this.formLayoutPanel.SetColumnSpan(this.label4, 2);
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Name = "label4";
            // comboPlatform
            resources.ApplyResources(this.comboPlatform, "comboPlatform");
            this.comboPlatform.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPlatform.DropDownWidth = 200;
            this.comboPlatform.FormattingEnabled = true;
            this.comboPlatform.Items.AddRange(new object[] {
            resources.GetString("comboPlatform.Items"),
            resources.GetString("comboPlatform.Items1")});
            this.comboPlatform.Name = "comboPlatform";
            this.comboPlatform.SelectionChangeCommitted += new System.EventHandler(this.comboPlatform_SelectedIndexChanged);
            // label5
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Name = "label5";
            // comboChannel
            resources.ApplyResources(this.comboChannel, "comboChannel");
            this.comboChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboChannel.FormattingEnabled = true;
            this.comboChannel.Name = "comboChannel";
            this.comboChannel.SelectionChangeCommitted += new System.EventHandler(this.comboChannel_SelectedIndexChanged);
            // downloadPlaceholder
            resources.ApplyResources(this.downloadPlaceholder, "downloadPlaceholder");
            this.formLayoutPanel.SetColumnSpan(this.downloadPlaceholder, 5);
            this.downloadPlaceholder.ForeColor = System.Drawing.Color.Black;
            this.downloadPlaceholder.Name = "downloadPlaceholder";
            // directoryBrowsingCheckbox
            resources.ApplyResources(this.directoryBrowsingCheckbox, "directoryBrowsingCheckbox");
            this.formLayoutPanel.SetColumnSpan(this.directoryBrowsingCheckbox, 5);
            this.directoryBrowsingCheckbox.ForeColor = System.Drawing.Color.Black;
            this.directoryBrowsingCheckbox.Name = "directoryBrowsingCheckbox";
            this.directoryBrowsingCheckbox.UseVisualStyleBackColor = true;
            // directoryBrowsingInfoLabel1
            resources.ApplyResources(this.directoryBrowsingInfoLabel1, "directoryBrowsingInfoLabel1");
            this.formLayoutPanel.SetColumnSpan(this.directoryBrowsingInfoLabel1, 5);
            this.directoryBrowsingInfoLabel1.ForeColor = System.Drawing.Color.Black;
            this.directoryBrowsingInfoLabel1.Name = "directoryBrowsingInfoLabel1";
            // directoryBrowsingLabel2
            resources.ApplyResources(this.directoryBrowsingLabel2, "directoryBrowsingLabel2");
            this.formLayoutPanel.SetColumnSpan(this.directoryBrowsingLabel2, 5);
            this.directoryBrowsingLabel2.ForeColor = System.Drawing.Color.Black;
            this.directoryBrowsingLabel2.Name = "directoryBrowsingLabel2";
            // formLayoutPanel
            resources.ApplyResources(this.formLayoutPanel, "formLayoutPanel");
            this.formLayoutPanel.Controls.Add(this.directoryBrowsingLabel2, 0, 4);
            this.formLayoutPanel.Controls.Add(this.directoryBrowsingInfoLabel1, 0, 3);
            this.formLayoutPanel.Controls.Add(this.langList, 3, 8);
            this.formLayoutPanel.Controls.Add(this.label2, 3, 7);
            this.formLayoutPanel.Controls.Add(this.label1, 0, 7);
            this.formLayoutPanel.Controls.Add(this.prodList, 0, 8);
            this.formLayoutPanel.Controls.Add(this.label3, 0, 1);
            this.formLayoutPanel.Controls.Add(this.label4, 0, 0);
            this.formLayoutPanel.Controls.Add(this.label5, 3, 0);
            this.formLayoutPanel.Controls.Add(this.downloadPlaceholder, 0, 6);
            this.formLayoutPanel.Controls.Add(this.pictureBox1, 0, 5);
            this.formLayoutPanel.Controls.Add(this.directoryBrowsingLabel3, 1, 5);
            this.formLayoutPanel.Controls.Add(this.comboVer, 2, 1);
            this.formLayoutPanel.Controls.Add(this.comboChannel, 4, 0);
            this.formLayoutPanel.Controls.Add(this.directoryBrowsingCheckbox, 0, 2);
            this.formLayoutPanel.Controls.Add(this.comboPlatform, 2, 0);
            this.formLayoutPanel.Controls.Add(this.exitButton, 0, 9);
            this.formLayoutPanel.Controls.Add(this.saveButton, 4, 9);
            this.formLayoutPanel.Controls.Add(this.configurationsLinkLabel, 3, 9);
            this.formLayoutPanel.ForeColor = System.Drawing.Color.White;
            this.formLayoutPanel.Name = "formLayoutPanel";
            this.formLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.formLayoutPanel_Paint);
            // pictureBox1
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::Office365Util.Properties.Resources.summary_info_state;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // directoryBrowsingLabel3
            resources.ApplyResources(this.directoryBrowsingLabel3, "directoryBrowsingLabel3");
            this.formLayoutPanel.SetColumnSpan(this.directoryBrowsingLabel3, 4);
            this.directoryBrowsingLabel3.ForeColor = System.Drawing.Color.Black;
            this.directoryBrowsingLabel3.Name = "directoryBrowsingLabel3";
            // exitButton
            resources.ApplyResources(this.exitButton, "exitButton");
            this.formLayoutPanel.SetColumnSpan(this.exitButton, 2);
            this.exitButton.ForeColor = System.Drawing.Color.Black;
            this.exitButton.Name = "exitButton";
            this.exitButton.UseVisualStyleBackColor = true;
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            // configurationsLinkLabel
            this.configurationsLinkLabel.ActiveLinkColor = System.Drawing.Color.Black;
            this.configurationsLinkLabel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.configurationsLinkLabel, "configurationsLinkLabel");
            this.configurationsLinkLabel.ForeColor = System.Drawing.Color.Black;
            this.configurationsLinkLabel.LinkColor = System.Drawing.Color.Black;
            this.configurationsLinkLabel.Name = "configurationsLinkLabel";
            this.configurationsLinkLabel.TabStop = true;
            this.configurationsLinkLabel.VisitedLinkColor = System.Drawing.Color.Black;
            this.configurationsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.configurationsLinkLabel_LinkClicked);
            // ConfigureOffice365Form
            this.AllowMaximize = false;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.formLayoutPanel);
            this.Controls.Add(this.lblStatus);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureOffice365Form";
            this.Controls.SetChildIndex(this.lblStatus, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.Controls.SetChildIndex(this.formLayoutPanel, 0);
            this.formLayoutPanel.ResumeLayout(false);
            this.formLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
