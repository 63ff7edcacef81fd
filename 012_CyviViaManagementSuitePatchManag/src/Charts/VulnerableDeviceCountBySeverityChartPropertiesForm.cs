/*
 * Properties dialog for a vulnerable-device-count chart node. A single title-and-filter control
 * loads the node's settings when the form opens and saves them when OK is clicked.
 */
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Charts;
using System;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    /// <summary>
    /// The properties Form for the  VulnerableDeviceCountBySeverityChart.
    /// </summary>
    public class VulnerableDeviceCountBySeverityChartPropertiesForm : SaveableForm
    {
        #region members
        private ChartNode _chartNode;
        private System.ComponentModel.IContainer components;
        private ChartTitleAndFilterControl chartTitleAndFilterControl;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
        #endregion

        #region constructors
        /// <summary>
        /// This is the only constructor, so _chartNode is always set before Load or OK can use it.
        /// </summary>
        internal VulnerableDeviceCountBySeverityChartPropertiesForm(ChartNode node)
            : base()
        {
            InitializeComponent();
            NoResizeOnLoad = true;
            FixedSized = true;
            _chartNode = node;
        }
        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Copies the node's current title and filter settings into the control.
        /// </summary>
        private void VulnerableDeviceCountBySeverityChartPropertiesForm_Load(object sender, System.EventArgs e)
        {
            chartTitleAndFilterControl.LoadSettings(_chartNode);
        }

        /// <summary>
        /// Runs before the dialog closes with OK, because buttonOK's DialogResult is OK. Because
        /// AcceptButton is buttonOK, pressing Enter saves the same way, while Cancel or Escape
        /// leaves the node unchanged.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            chartTitleAndFilterControl.SaveSettings(_chartNode);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VulnerableDeviceCountBySeverityChartPropertiesForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.chartTitleAndFilterControl = new ChartTitleAndFilterControl();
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chartTitleAndFilterControl
            // 
            resources.ApplyResources(this.chartTitleAndFilterControl, "chartTitleAndFilterControl");
            this.chartTitleAndFilterControl.Name = "chartTitleAndFilterControl";
            // 
            // VulnerableDeviceCountBySeverityChartPropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.chartTitleAndFilterControl);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "VulnerableDeviceCountBySeverityChartPropertiesForm";
            this.Load += new System.EventHandler(this.VulnerableDeviceCountBySeverityChartPropertiesForm_Load);
            this.Controls.SetChildIndex(this.chartTitleAndFilterControl, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
