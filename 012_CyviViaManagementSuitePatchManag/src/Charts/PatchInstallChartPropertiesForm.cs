/*
 * A fixed-size dialog for editing a chart node's title and filter through an embedded
 * ChartTitleAndFilterControl. On Load it copies the node's settings into the control. The OK click
 * writes them back to the node before the dialog closes with OK. Cancel has no handler, so nothing
 * is saved. The red, yellow and green labels form a static colour legend.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    public class PatchInstallChartPropertiesForm : SaveableForm
    {
        private IContainer components;
        private Label label1;
        private Button buttonCancel;
        private Button buttonOK;
        private Label labelRedDesc;
        private Label labelYellowDesc;
        private Label labelGreenDesc;
        private Label labelRedText;
        private Label labelRed;
        private Label labelYellowText;
        private Label labelYellow;
        private Label labelGreenText;
        private Label labelGreen;
        private ChartTitleAndFilterControl chartTitleAndFilterControl1;

        /// <summary>
        /// Set only by the internal constructor; the parameterless constructor leaves it null, yet
        /// Load still passes it to LoadSettings.
        /// </summary>
        internal ChartNode _chartNode;
        internal PatchInstallChartPropertiesForm(ChartNode chartNode)
        {
            InitializeComponent();
            NoResizeOnLoad = true;
            FixedSized = true;
            this._chartNode = chartNode;
        }

        public PatchInstallChartPropertiesForm()
        {
            InitializeComponent();
        }

        private void PatchInstallChartPropertiesForm_Load(object sender, EventArgs e)
        {
            chartTitleAndFilterControl1.LoadSettings(_chartNode);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Runs before the dialog closes, because buttonOK's DialogResult closes the form only
            // after Click handlers finish.
            chartTitleAndFilterControl1.SaveSettings(_chartNode);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex(..., 0) moves that control to the front, so the last one called,
        /// chartTitleAndFilterControl1, ends up topmost in z-order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatchInstallChartPropertiesForm));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelRedDesc = new System.Windows.Forms.Label();
            this.labelYellowDesc = new System.Windows.Forms.Label();
            this.labelGreenDesc = new System.Windows.Forms.Label();
            this.labelRedText = new System.Windows.Forms.Label();
            this.labelRed = new System.Windows.Forms.Label();
            this.labelYellowText = new System.Windows.Forms.Label();
            this.labelYellow = new System.Windows.Forms.Label();
            this.labelGreenText = new System.Windows.Forms.Label();
            this.labelGreen = new System.Windows.Forms.Label();
            this.chartTitleAndFilterControl1 = new CyviVia.ManagementSuite.PatchManagement.ChartTitleAndFilterControl();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2019COLORFUL;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2019COLORFUL;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2019COLORFUL;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // chartTitleAndFilterControl1
            // 
            resources.ApplyResources(this.chartTitleAndFilterControl1, "chartTitleAndFilterControl1");
            this.chartTitleAndFilterControl1.Name = "chartTitleAndFilterControl1";
            // 
            // PatchInstallChartPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chartTitleAndFilterControl1);
            this.Controls.Add(this.labelRedDesc);
            this.Controls.Add(this.labelYellowDesc);
            this.Controls.Add(this.labelGreenDesc);
            this.Controls.Add(this.labelRedText);
            this.Controls.Add(this.labelRed);
            this.Controls.Add(this.labelYellowText);
            this.Controls.Add(this.labelYellow);
            this.Controls.Add(this.labelGreenText);
            this.Controls.Add(this.labelGreen);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "PatchInstallChartPropertiesForm";
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2019COLORFUL;
            this.Load += new System.EventHandler(this.PatchInstallChartPropertiesForm_Load);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.labelGreen, 0);
            this.Controls.SetChildIndex(this.labelGreenText, 0);
            this.Controls.SetChildIndex(this.labelYellow, 0);
            this.Controls.SetChildIndex(this.labelYellowText, 0);
            this.Controls.SetChildIndex(this.labelRed, 0);
            this.Controls.SetChildIndex(this.labelRedText, 0);
            this.Controls.SetChildIndex(this.labelGreenDesc, 0);
            this.Controls.SetChildIndex(this.labelYellowDesc, 0);
            this.Controls.SetChildIndex(this.labelRedDesc, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.Controls.SetChildIndex(this.chartTitleAndFilterControl1, 0);
            this.ResumeLayout(false);

        }
    }
}
