/*
 * Shows the general HIPS settings: the configuration name, whether this configuration is the
 * default, and its identifier. OnLoad first takes the settings panel manager, then gives the name
 * control the HIPS state and copies the default flag and ID into the controls. ValidatePanel
 * leaves the name check to the name control. MakeDefault reports the checkbox to callers. Two
 * handlers change fields of the shared HIPS state through dialogs, and only when the dialog
 * returns OK.
 */
namespace CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors
{
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
    using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList;
    using TrustedFile = CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFile;
    using CyviVia.ManagementSuite.WinConsole.Help;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class GeneralSettingsPanel : PanelObject
    {
        private HipsSettingsPanelManager pm;
        public Label labelPictureDefaultSetting;
        public Label DefaultSettingText;
        public ImageList imageList1;
        public CheckBox checkBoxDefault;
        public ConfigurationName configurationName;
        private TextBox labelID;
        private Label labelIDTitle;
        private IContainer components;

        public GeneralSettingsPanel()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void ShowPanel()
        {
            base.Show();
        }

        /// <summary>
        /// The empty message is overwritten by ValidateName through the out parameter.
        /// </summary>
        public virtual bool ValidatePanel(out string errorMsg)
        {
            errorMsg = "";
            return this.configurationName.ValidateName(out errorMsg);
        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("HipsPanels.GeneralSettings");
            }
        }

        /// <summary>
        /// A configuration that is already the default shows a checked but hidden checkbox and a
        /// picture and text instead; any other configuration shows an unchecked, visible checkbox.
        /// The Guid is shown only when ID is positive; otherwise the read-only box keeps its
        /// designer text.
        /// </summary>
        private void ReadOptionsFromDB()
        {
            if (this.pm.hipsState.Default)
            {
                this.checkBoxDefault.Checked = true;
                this.checkBoxDefault.Visible = false;
                this.labelPictureDefaultSetting.Visible = true;
                this.DefaultSettingText.Visible = true;
            }
            else
            {
                this.checkBoxDefault.Checked = false;
                this.checkBoxDefault.Visible = true;
                this.labelPictureDefaultSetting.Visible = false;
                this.DefaultSettingText.Visible = false;
            }
            if (this.pm.hipsState.ID > 0)
            {
                this.labelID.Text = this.pm.hipsState.Guid;
            }
        }

        /// <summary>
        /// pm has to be assigned first because both the name binding and ReadOptionsFromDB read
        /// pm.hipsState.
        /// </summary>
        public override bool OnLoad()
        {
            this.pm = (HipsSettingsPanelManager) base.PanelManager;
            this.configurationName.AgentBehavior = this.pm.hipsState;
            this.ReadOptionsFromDB();
            return true;
        }

        /// <summary>
        /// Also true for a configuration that is already the default, because ReadOptionsFromDB
        /// checks the hidden box in that case.
        /// </summary>
        internal bool MakeDefault
        {
            get
            {
                return this.checkBoxDefault.Checked;
            }
        }

        public override bool OnOk()
        {
            return true;
        }

        public override HelpIDs HelpID
        {
            get
            {
                return HelpIDs.AgentBehaviorsHipsConfigurationGeneralSettingsPanel;
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GeneralSettingsPanel));
            this.labelPictureDefaultSetting = new Label();
            this.imageList1 = new ImageList(this.components);
            this.DefaultSettingText = new Label();
            this.checkBoxDefault = new CheckBox();
            this.labelID = new TextBox();
            this.labelIDTitle = new Label();
            this.configurationName = new ConfigurationName();
            base.SuspendLayout();
            resources.ApplyResources(this.labelPictureDefaultSetting, "labelPictureDefaultSetting");
            this.labelPictureDefaultSetting.ImageList = this.imageList1;
            this.labelPictureDefaultSetting.Name = "labelPictureDefaultSetting";
            this.imageList1.ImageStream = (ImageListStreamer) resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "");
            resources.ApplyResources(this.DefaultSettingText, "DefaultSettingText");
            this.DefaultSettingText.Name = "DefaultSettingText";
            resources.ApplyResources(this.checkBoxDefault, "checkBoxDefault");
            this.checkBoxDefault.Name = "checkBoxDefault";
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            this.labelID.ReadOnly = true;
            resources.ApplyResources(this.labelIDTitle, "labelIDTitle");
            this.labelIDTitle.Name = "labelIDTitle";
            this.configurationName.AgentBehavior = null;
            this.configurationName.BehaviorName = "";
            resources.ApplyResources(this.configurationName, "configurationName");
            this.configurationName.Name = "configurationName";
            base.Controls.Add(this.configurationName);
            base.Controls.Add(this.labelPictureDefaultSetting);
            base.Controls.Add(this.DefaultSettingText);
            base.Controls.Add(this.checkBoxDefault);
            base.Controls.Add(this.labelID);
            base.Controls.Add(this.labelIDTitle);
            base.Name = "GeneralSettingsPanel";
            resources.ApplyResources(this, "$this");
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// The stored rights are an unsigned number and are cast to FileRights for the dialog. The
        /// dialog opens with learning options hidden and the description locked, and the result is
        /// cast back and stored only on OK.
        /// </summary>
        private void buttonTrustSettings_Click(object sender, EventArgs e)
        {
            TrustedFile item = new TrustedFile {
                FileName = PatchResources2.Filename_GoodReputationFiles
            };
            item._data.Rights = (FileRights) this.pm.hipsState.defaultRightsForGoodReputationFiles;
            using (TrustedFileForm form = new TrustedFileForm(item, true))
            {
                form.groupBoxLearnOptions.Hide();
                form.textBoxDescription.Enabled = false;
                if (DialogResult.OK == form.ShowDialog())
                {
                    this.pm.hipsState.defaultRightsForGoodReputationFiles = (ulong) item._data.Rights;
                }
            }
        }

        /// <summary>
        /// On OK the whole ScriptInterpreters value is replaced by the dialog's filters; on cancel
        /// it is left unchanged.
        /// </summary>
        private void buttonScripts_Click(object sender, EventArgs e)
        {
            using (HipsScripts scripts = new HipsScripts(this.pm.hipsState.ScriptInterpreters))
            {
                if (DialogResult.OK == scripts.ShowDialog())
                {
                    this.pm.hipsState.ScriptInterpreters = scripts.GetFilters();
                }
            }
        }
    }
}
