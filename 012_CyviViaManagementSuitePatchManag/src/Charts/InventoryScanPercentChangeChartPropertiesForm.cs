/*
 * Edits a chart node's title and scope settings in a fixed-size dialog. The Load handler copies
 * the node's current settings into the title and scope controls, and the OK click copies them
 * back, while Cancel writes nothing, so the node keeps its old values. Because the OK button
 * carries DialogResult.OK, clicking it both runs the save handler and ends the modal loop with OK
 * for the caller's ShowDialog check. Text, positions and sizes come from the form's resource file
 * through ApplyResources, and the three inherited window buttons also get the ASHGRAD theme.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data.ChartData;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    /// <summary>
    /// Summary description for InventoryScanPercentChangeChartPropertiesForm.
    /// </summary>
    public class InventoryScanPercentChangeChartPropertiesForm : CyviVia.ManagementSuite.WinConsole.SaveableForm
    {
        /// <summary>
        /// This is the node being edited. It is held by reference, so saving changes the caller's
        /// object directly.
        /// </summary>
        internal ChartNode _chartNode;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These two buttons are set as AcceptButton and CancelButton, so Enter and Esc act like OK
        /// and Cancel.
        /// </summary>
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
        private CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl chartScopeControl1;
        private System.Windows.Forms.Label label1;
        private GatherHistoryThresholdsControl gatherHistoryThresholdsControl1;
        /// <summary>
        /// For the legend labels, the three swatches get fixed background colours and single
        /// borders in code, and their text and placement come from resources.
        /// </summary>
        private System.Windows.Forms.Label labelRedDesc;
        private System.Windows.Forms.Label labelYellowDesc;
        private System.Windows.Forms.Label labelGreenDesc;
        private System.Windows.Forms.Label labelRedText;
        private System.Windows.Forms.Label labelRed;
        private System.Windows.Forms.Label labelYellowText;
        private Label labelYellow;
        private Label labelGreenText;
        private Label labelGreen;

        /// <summary>
        /// InitializeComponent runs first so the controls exist. The node is not read until the
        /// Load event, so storing it last is enough.
        /// </summary>
        internal InventoryScanPercentChangeChartPropertiesForm(ChartNode chartNode)
        {
            InitializeComponent();
            base.NoResizeOnLoad = true;
            base.FixedSized = true;

            _chartNode = chartNode;
        }

        /// <summary>
        /// This runs on the form's Load event, before the user can edit, so the controls start from
        /// the node's saved values.
        /// </summary>
        private void InventoryScanChartPropertiesForm_Load(object sender, EventArgs e)
        {
            //Load chart title settings
            chartTitleControl1.LoadSettings(_chartNode);

            //Load chart scope/selector settings
            chartScopeControl1.LoadSettings(_chartNode);
        }

        /// <summary>
        /// The title is saved first and the scope second, and both write to the same node.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            //Save chart title settings
            chartTitleControl1.SaveSettings(_chartNode);

            //Save chart scope/selector settings
            chartScopeControl1.SaveSettings(_chartNode);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, when disposing is
            // true, while base.Dispose runs either way.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InventoryScanPercentChangeChartPropertiesForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.chartScopeControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl();
            this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
            this.label1 = new System.Windows.Forms.Label();
            this.gatherHistoryThresholdsControl1 = new GatherHistoryThresholdsControl();
            this.labelRedDesc = new System.Windows.Forms.Label();
            this.labelYellowDesc = new System.Windows.Forms.Label();
            this.labelGreenDesc = new System.Windows.Forms.Label();
            this.labelRedText = new System.Windows.Forms.Label();
            this.labelRed = new System.Windows.Forms.Label();
            this.labelYellowText = new System.Windows.Forms.Label();
            this.labelYellow = new System.Windows.Forms.Label();
            this.labelGreenText = new System.Windows.Forms.Label();
            this.labelGreen = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ASHGRAD;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ASHGRAD;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ASHGRAD;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // chartScopeControl1
            // 
            resources.ApplyResources(this.chartScopeControl1, "chartScopeControl1");
            this.chartScopeControl1.Name = "chartScopeControl1";
            // 
            // chartTitleControl1
            // 
            resources.ApplyResources(this.chartTitleControl1, "chartTitleControl1");
            this.chartTitleControl1.Name = "chartTitleControl1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gatherHistoryThresholdsControl1
            // 
            resources.ApplyResources(this.gatherHistoryThresholdsControl1, "gatherHistoryThresholdsControl1");
            this.gatherHistoryThresholdsControl1.Name = "gatherHistoryThresholdsControl1";
            // 
            // labelRedDesc
            // 
            resources.ApplyResources(this.labelRedDesc, "labelRedDesc");
            this.labelRedDesc.Name = "labelRedDesc";
            // 
            // labelYellowDesc
            // 
            resources.ApplyResources(this.labelYellowDesc, "labelYellowDesc");
            this.labelYellowDesc.Name = "labelYellowDesc";
            // 
            // labelGreenDesc
            // 
            resources.ApplyResources(this.labelGreenDesc, "labelGreenDesc");
            this.labelGreenDesc.Name = "labelGreenDesc";
            // 
            // labelRedText
            // 
            resources.ApplyResources(this.labelRedText, "labelRedText");
            this.labelRedText.Name = "labelRedText";
            // 
            // labelRed
            // 
            this.labelRed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(9)))), ((int)(((byte)(44)))));
            this.labelRed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelRed, "labelRed");
            this.labelRed.Name = "labelRed";
            // 
            // labelYellowText
            // 
            resources.ApplyResources(this.labelYellowText, "labelYellowText");
            this.labelYellowText.Name = "labelYellowText";
            // 
            // labelYellow
            // 
            this.labelYellow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(207)))), ((int)(((byte)(33)))));
            this.labelYellow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelYellow, "labelYellow");
            this.labelYellow.Name = "labelYellow";
            // 
            // labelGreenText
            // 
            resources.ApplyResources(this.labelGreenText, "labelGreenText");
            this.labelGreenText.Name = "labelGreenText";
            // 
            // labelGreen
            // 
            this.labelGreen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(172)))), ((int)(((byte)(80)))));
            this.labelGreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelGreen, "labelGreen");
            this.labelGreen.Name = "labelGreen";
            // 
            // InventoryScanPercentChangeChartPropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelRedDesc);
            this.Controls.Add(this.labelYellowDesc);
            this.Controls.Add(this.labelGreenDesc);
            this.Controls.Add(this.labelRedText);
            this.Controls.Add(this.labelRed);
            this.Controls.Add(this.labelYellowText);
            this.Controls.Add(this.labelYellow);
            this.Controls.Add(this.labelGreenText);
            this.Controls.Add(this.labelGreen);
            this.Controls.Add(this.gatherHistoryThresholdsControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chartScopeControl1);
            this.Controls.Add(this.chartTitleControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "InventoryScanPercentChangeChartPropertiesForm";
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ASHGRAD;
            this.Load += new System.EventHandler(this.InventoryScanChartPropertiesForm_Load);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.chartTitleControl1, 0);
            this.Controls.SetChildIndex(this.chartScopeControl1, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.gatherHistoryThresholdsControl1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.Controls.SetChildIndex(this.labelGreen, 0);
            this.Controls.SetChildIndex(this.labelGreenText, 0);
            this.Controls.SetChildIndex(this.labelYellow, 0);
            this.Controls.SetChildIndex(this.labelYellowText, 0);
            this.Controls.SetChildIndex(this.labelRed, 0);
            this.Controls.SetChildIndex(this.labelRedText, 0);
            this.Controls.SetChildIndex(this.labelGreenDesc, 0);
            this.Controls.SetChildIndex(this.labelYellowDesc, 0);
            this.Controls.SetChildIndex(this.labelRedDesc, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
