namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    partial class AddChartForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddChartForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.winConsoleListView = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010SILVER;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010SILVER;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010SILVER;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // winConsoleListView
            // 
            this.winConsoleListView.AcceptsKeyboardInput = true;
            this.winConsoleListView.AllowDrop = true;
            resources.ApplyResources(this.winConsoleListView, "winConsoleListView");
            this.winConsoleListView.CanDiscover = false;
            this.winConsoleListView.CanKeyboardPaste = true;
            this.winConsoleListView.ColumnSorting = true;
            this.winConsoleListView.DataMember = null;
            this.winConsoleListView.DataSource = null;
            this.winConsoleListView.DoSearch = false;
            this.winConsoleListView.FullRowSelect = true;
            this.winConsoleListView.HeaderImageList = null;
            this.winConsoleListView.HideContextMenu = false;
            this.winConsoleListView.HideSelection = false;
            this.winConsoleListView.IsAgentList = false;
            this.winConsoleListView.LabelEdit = true;
            this.winConsoleListView.MultiSelect = false;
            this.winConsoleListView.Name = "winConsoleListView";
            this.winConsoleListView.SearchColumn = 0;
            this.winConsoleListView.SearchCriteria = null;
            this.winConsoleListView.ShowAllOnEmptySearch = true;
            this.winConsoleListView.ShowAllOnEmptySearchEnabled = false;
            this.winConsoleListView.SortAscending = true;
            this.winConsoleListView.SortColumn = 0;
            this.winConsoleListView.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.winConsoleListView.TreeView = null;
            this.winConsoleListView.UseCompatibleStateImageBehavior = false;
            this.winConsoleListView.View = System.Windows.Forms.View.Details;
            this.winConsoleListView.SelectedIndexChanged += new System.EventHandler(this.winConsoleListView_SelectedIndexChanged);
            this.winConsoleListView.DoubleClick += new System.EventHandler(this.winConsoleListView_DoubleClick);
            // 
            // AddChartForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.winConsoleListView);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "AddChartForm";
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010SILVER;
            this.Load += new System.EventHandler(this.AddChartForm_Load);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.winConsoleListView, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private CyviVia.ManagementSuite.WinConsole.WinConsoleListView winConsoleListView;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;


    }
}
