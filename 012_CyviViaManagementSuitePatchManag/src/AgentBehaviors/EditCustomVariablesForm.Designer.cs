namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	partial class EditCustomVariablesForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditCustomVariablesForm));
            GlacialComponents.Controls.GlacialListView.GLVColumn DisplayNameColumn = new GlacialComponents.Controls.GlacialListView.GLVColumn();
            GlacialComponents.Controls.GlacialListView.GLVColumn VulID = new GlacialComponents.Controls.GlacialListView.GLVColumn();
            GlacialComponents.Controls.GlacialListView.GLVColumn Title = new GlacialComponents.Controls.GlacialListView.GLVColumn();
            GlacialComponents.Controls.GlacialListView.GLVColumn Override = new GlacialComponents.Controls.GlacialListView.GLVColumn();
            GlacialComponents.Controls.GlacialListView.GLVColumn ValueColumn = new GlacialComponents.Controls.GlacialListView.GLVColumn();
            this.glacialListViewCustomVar = new GlacialComponents.Controls.GlacialListView.GlacialListView();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textBoxCVDefaultValue = new System.Windows.Forms.TextBox();
            this.textBoxCVDescription = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxCVCurrentValue = new System.Windows.Forms.TextBox();
            this.cbTypes = new System.Windows.Forms.ComboBox();
            this.labelTypes = new System.Windows.Forms.Label();
            this.labelFilters = new System.Windows.Forms.Label();
            this.checkBoxShowOnlyOverriden = new System.Windows.Forms.CheckBox();
            this.labelID = new System.Windows.Forms.TextBox();
            this.labelIDTitle = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.checkBoxDefault = new System.Windows.Forms.CheckBox();
            this.configurationName = new CyviVia.ManagementSuite.PatchManagement.ConfigurationName();
            this.cbFilters = new CyviVia.ManagementSuite.PatchManagement.Filters.ComboBoxFilters();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHIDBEY;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHIDBEY;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHIDBEY;
            // 
            // glacialListViewCustomVar
            // 
            resources.ApplyResources(this.glacialListViewCustomVar, "glacialListViewCustomVar");
            DisplayNameColumn.ImageIndex = -1;
            DisplayNameColumn.Name = "DisplayNameColumn";
            resources.ApplyResources(DisplayNameColumn, "glvColumn1");
            DisplayNameColumn.Width = 180;
            VulID.ImageIndex = -1;
            VulID.Name = "VulID";
            resources.ApplyResources(VulID, "glvColumn2");
            Title.ImageIndex = -1;
            Title.Name = "Title";
            resources.ApplyResources(Title, "glvColumn3");
            Title.Width = 220;
            Override.CheckBoxAlign = System.Windows.Forms.HorizontalAlignment.Center;
            Override.CheckBoxes = true;
            Override.ImageIndex = -1;
            Override.Name = "Override";
            resources.ApplyResources(Override, "glvColumn4");
            Override.Width = 50;
            ValueColumn.EmbeddedControlType = GlacialComponents.Controls.GLVCommon.GEmbeddedControlTypes.Text;
            ValueColumn.EmbeddedDisplayConditions = GlacialComponents.Controls.GLVCommon.GEmbeddedDisplayConditions.ItemIsSelected;
            ValueColumn.ImageIndex = -1;
            ValueColumn.Name = "ValueColumn";
            resources.ApplyResources(ValueColumn, "glvColumn5");
            ValueColumn.Width = 358;
            this.glacialListViewCustomVar.Columns.AddRange(new GlacialComponents.Controls.GlacialListView.GLVColumn[] {
            DisplayNameColumn,
            VulID,
            Title,
            Override,
            ValueColumn});
            this.glacialListViewCustomVar.ForeColor = System.Drawing.SystemColors.WindowText;
            this.glacialListViewCustomVar.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.glacialListViewCustomVar.ItemHeight = 22;
            this.glacialListViewCustomVar.Name = "glacialListViewCustomVar";
            this.glacialListViewCustomVar.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.glacialListViewCustomVar.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.glacialListViewCustomVar.SnapLastColumn = true;
            this.glacialListViewCustomVar.UnfocusedSelectionColor = System.Drawing.SystemColors.Control;
            this.glacialListViewCustomVar.ItemCheck += new GlacialComponents.Controls.GlacialListView.GlacialListView.GLVCheckChangedEventDelegate(this.glacialListViewCustomVar_ItemCheck);
            this.glacialListViewCustomVar.SelectedIndexChanged += new GlacialComponents.Controls.GlacialListView.GlacialListView.GLVSelectionChangedEventDelegate(this.glacialListViewCustomVar_SelectedIndexChanged);
            this.glacialListViewCustomVar.Leave += new System.EventHandler(this.glacialListViewCustomVar_Leave);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textBoxCVDefaultValue
            // 
            resources.ApplyResources(this.textBoxCVDefaultValue, "textBoxCVDefaultValue");
            this.textBoxCVDefaultValue.Name = "textBoxCVDefaultValue";
            this.textBoxCVDefaultValue.ReadOnly = true;
            this.textBoxCVDefaultValue.TabStop = false;
            // 
            // textBoxCVDescription
            // 
            resources.ApplyResources(this.textBoxCVDescription, "textBoxCVDescription");
            this.textBoxCVDescription.Name = "textBoxCVDescription";
            this.textBoxCVDescription.ReadOnly = true;
            this.textBoxCVDescription.TabStop = false;
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelDescription.Name = "labelDescription";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label2.Name = "label2";
            // 
            // textBoxCVCurrentValue
            // 
            resources.ApplyResources(this.textBoxCVCurrentValue, "textBoxCVCurrentValue");
            this.textBoxCVCurrentValue.Name = "textBoxCVCurrentValue";
            this.textBoxCVCurrentValue.ReadOnly = true;
            this.textBoxCVCurrentValue.TabStop = false;
            // 
            // cbTypes
            // 
            this.cbTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbTypes, "cbTypes");
            this.cbTypes.Name = "cbTypes";
            this.cbTypes.Sorted = true;
            this.cbTypes.SelectedIndexChanged += new System.EventHandler(this.cbTypes_SelectedIndexChanged);
            // 
            // labelTypes
            // 
            this.labelTypes.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.labelTypes, "labelTypes");
            this.labelTypes.Name = "labelTypes";
            // 
            // labelFilters
            // 
            this.labelFilters.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.labelFilters, "labelFilters");
            this.labelFilters.Name = "labelFilters";
            // 
            // checkBoxShowOnlyOverriden
            // 
            this.checkBoxShowOnlyOverriden.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.checkBoxShowOnlyOverriden, "checkBoxShowOnlyOverriden");
            this.checkBoxShowOnlyOverriden.Name = "checkBoxShowOnlyOverriden";
            this.checkBoxShowOnlyOverriden.CheckedChanged += new System.EventHandler(this.checkBoxShowOnlyOverriden_CheckedChanged);
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            this.labelID.ReadOnly = true;
            // 
            // labelIDTitle
            // 
            resources.ApplyResources(this.labelIDTitle, "labelIDTitle");
            this.labelIDTitle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelIDTitle.Name = "labelIDTitle";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "");
            // 
            // checkBoxDefault
            // 
            this.checkBoxDefault.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.checkBoxDefault, "checkBoxDefault");
            this.checkBoxDefault.Name = "checkBoxDefault";
            // 
            // configurationName
            // 
            this.configurationName.AgentBehavior = null;
            this.configurationName.BehaviorName = "";
            this.configurationName.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.configurationName, "configurationName");
            this.configurationName.Name = "configurationName";
            // 
            // cbFilters
            // 
            this.cbFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbFilters, "cbFilters");
            this.cbFilters.Name = "cbFilters";
            this.cbFilters.SelectedIndexChanged += new System.EventHandler(this.cbFilters_SelectedIndexChanged);
            // 
            // EditCustomVariablesForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkBoxDefault);
            this.Controls.Add(this.configurationName);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelIDTitle);
            this.Controls.Add(this.checkBoxShowOnlyOverriden);
            this.Controls.Add(this.cbTypes);
            this.Controls.Add(this.labelTypes);
            this.Controls.Add(this.cbFilters);
            this.Controls.Add(this.labelFilters);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxCVCurrentValue);
            this.Controls.Add(this.textBoxCVDefaultValue);
            this.Controls.Add(this.textBoxCVDescription);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.glacialListViewCustomVar);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "EditCustomVariablesForm";
            this.ShowIcon = false;
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHIDBEY;
            this.Load += new System.EventHandler(this.EditCustomVariablesForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditCustomVariablesForm_HelpRequested);
            this.Controls.SetChildIndex(this.glacialListViewCustomVar, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.labelDescription, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.textBoxCVDescription, 0);
            this.Controls.SetChildIndex(this.textBoxCVDefaultValue, 0);
            this.Controls.SetChildIndex(this.textBoxCVCurrentValue, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.labelFilters, 0);
            this.Controls.SetChildIndex(this.cbFilters, 0);
            this.Controls.SetChildIndex(this.labelTypes, 0);
            this.Controls.SetChildIndex(this.cbTypes, 0);
            this.Controls.SetChildIndex(this.checkBoxShowOnlyOverriden, 0);
            this.Controls.SetChildIndex(this.labelIDTitle, 0);
            this.Controls.SetChildIndex(this.labelID, 0);
            this.Controls.SetChildIndex(this.configurationName, 0);
            this.Controls.SetChildIndex(this.checkBoxDefault, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        private GlacialComponents.Controls.GlacialListView.GlacialListView glacialListViewCustomVar;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TextBox textBoxCVDefaultValue;
        private System.Windows.Forms.TextBox textBoxCVDescription;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxCVCurrentValue;
        private System.Windows.Forms.ComboBox cbTypes;
        private System.Windows.Forms.Label labelTypes;
        private CyviVia.ManagementSuite.PatchManagement.Filters.ComboBoxFilters cbFilters;
        private System.Windows.Forms.Label labelFilters;
        private System.Windows.Forms.CheckBox checkBoxShowOnlyOverriden;
        private CyviVia.ManagementSuite.Data.AgentBehavior _ab;
        private System.Windows.Forms.TextBox labelID;
        private System.Windows.Forms.Label labelIDTitle;
        private ConfigurationName configurationName;
        private SettingsChildNode _alternateParentNode;
        private System.Windows.Forms.CheckBox checkBoxDefault;
        private bool _originalMakeDefault;
        private System.Windows.Forms.ImageList imageList1;

        public bool OriginalMakeDefault
        {
            get { return _originalMakeDefault; }
        }

        public int OriginalConsoleUserIdn
        {
            get
            {
                if( !_originalConsoleUserIdn.HasValue )
                {
                    return -1;
                }
                return _originalConsoleUserIdn.Value;
            }
        }
        internal bool MakeDefault
        {
            get
            {
                return checkBoxDefault.Checked; 
            }
        }
    }
}
