/*
 * Dialog for a chart node's title and scope. Load fills the title and scope controls from the
 * node, the OK click saves both back onto it, and Cancel writes nothing. The OK button's
 * DialogResult ends the modal loop with OK, so a caller testing ShowDialog's result knows a save
 * happened. Control text, positions and sizes come from the form's resources, and the three
 * inherited window buttons only receive resources here.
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
    /// Summary description for OSTypeForRecentVulscanChartPropertiesForm.
    /// </summary>
    public class OSTypeForRecentVulscanChartPropertiesForm : CyviVia.ManagementSuite.WinConsole.SaveableForm
    {
        /// <summary>
        /// This is the node being edited, and saved settings land on this same object.
        /// </summary>
        internal ChartNode _chartNode;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
        private CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl chartScopeControl1;
        private System.Windows.Forms.Label label1;
        private GatherHistoryThresholdsControl gatherHistoryThresholdsControl1;

        /// <summary>
        /// NoResizeOnLoad and FixedSized are base-form settings, applied once InitializeComponent
        /// has created the controls.
        /// </summary>
        internal OSTypeForRecentVulscanChartPropertiesForm(ChartNode chartNode)
        {
            InitializeComponent();
            base.NoResizeOnLoad = true;
            base.FixedSized = true;

            _chartNode = chartNode;
        }

        /// <summary>
        /// This copies the node's title and scope into the controls when the form loads, before any
        /// edit is possible.
        /// </summary>
        private void InventoryScanChartPropertiesForm_Load(object sender, EventArgs e)
        {
            //Load chart title settings
            chartTitleControl1.LoadSettings(_chartNode);

            //Load chart scope/selector settings
            chartScopeControl1.LoadSettings(_chartNode);
        }

        /// <summary>
        /// The title is saved before the scope, and both write to the same node the dialog was
        /// built with.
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
            // The components container is disposed only when disposing is true, and base.Dispose
            // always runs afterwards.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSTypeForRecentVulscanChartPropertiesForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.chartScopeControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl();
            this.chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
            this.label1 = new System.Windows.Forms.Label();
            this.gatherHistoryThresholdsControl1 = new GatherHistoryThresholdsControl();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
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
            // OSTypeForRecentVulscanChartPropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.gatherHistoryThresholdsControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chartScopeControl1);
            this.Controls.Add(this.chartTitleControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.Name = "OSTypeForRecentVulscanChartPropertiesForm";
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
            this.ResumeLayout(false);

        }
        #endregion
    }
}
