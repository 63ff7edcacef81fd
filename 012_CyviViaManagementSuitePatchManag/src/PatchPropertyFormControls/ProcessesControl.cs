using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PatchAutomation;
using CyviVia.ManagementSuite.WinConsole.Controls;
using CyviVia.ManagementSuite.WinConsole.Utility;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
    /// <summary>
    /// Control to allow entry of the processes associated with a patch
    /// </summary>
    [System.ComponentModel.DesignerCategory("UserControl")]
    public class ProcessesControl : PatchPropertyControl
    {
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxProcesses;
        private System.Windows.Forms.Label labelProcesses;
        private System.Windows.Forms.Label labelNotes;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ProcessesControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            helpID = CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.PatchPSPC_PDefCollec;
        }

        public override void SetEditable(bool editable)
        {
            base.SetEditable( editable );
            textBoxProcesses.Enabled = editable;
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessesControl));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxProcesses = new System.Windows.Forms.TextBox();
            this.labelProcesses = new System.Windows.Forms.Label();
            this.labelNotes = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxProcesses
            // 
            this.textBoxProcesses.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxProcesses, "textBoxProcesses");
            this.textBoxProcesses.Name = "textBoxProcesses";
            // 
            // labelProcesses
            // 
            resources.ApplyResources(this.labelProcesses, "labelProcesses");
            this.labelProcesses.Name = "labelProcesses";
            // 
            // labelNotes
            // 
            resources.ApplyResources(this.labelNotes, "labelNotes");
            this.labelNotes.Name = "labelNotes";
            // 
            // ProcessesControl
            // 
            this.Controls.Add(this.labelNotes);
            this.Controls.Add(this.labelProcesses);
            this.Controls.Add(this.textBoxProcesses);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "ProcessesControl";
            this.VisibleChanged += new System.EventHandler(this.ProcessesControl_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Loads data from Patch XML object
        /// </summary>
        /// <param name="patchXML">patch xml object to load data from</param>
        public override void LoadData(CyviVia.ManagementSuite.PatchBiz.XML.PatchXML patchXML)
        {
            base.LoadData(patchXML);

            textBoxProcesses.Clear();
            // With no process list the box stays empty.
            if (patchXML.Processes != null)
            {
                string formattedList = "";
                foreach (string process in patchXML.Processes)
                {
                    // Each name ends with CRLF, so the text ends in a newline; UpdateData drops
                    // the resulting empty entry, so loading and then saving keeps the same list.
                    formattedList += process + "\r\n";
                }
                textBoxProcesses.Text = formattedList;
            }
        }

        /// <summary>
        /// Updates data in Patch XML object
        /// </summary>
        /// <param name="includePendingChanges">whether pending changes are included</param>
        public override void UpdateData( bool includePendingChanges )
        {
			base.UpdateData( includePendingChanges );

            //split up list of processes
            string[] strProcesses = textBoxProcesses.Text.Split('\n');

            // clear current list
            _patchXML.Processes = new List<string>();

            //loop through processes to trim end whitespace and add to list
            foreach (string strProcess in strProcesses)
            {
                // Splitting on '\n' alone leaves the '\r' of each CRLF on the entry; Trim removes
                // it along with surrounding spaces, and blank lines are skipped.
                string strTrimmed = strProcess.Trim();
                if (!string.IsNullOrEmpty(strTrimmed))
                {
                    _patchXML.Processes.Add(strTrimmed);
                }
            }
            // The list is stored sorted, so the order typed is not kept; duplicates are not
            // removed.
            _patchXML.Processes.Sort();
        }

		private void ProcessesControl_VisibleChanged(object sender, System.EventArgs e)
		{
			if ( Visible && _patchXML != null )
			{
				// Re-applied each time the panel is shown, so a patch that cannot repair keeps the
				// whole panel disabled whatever SetEditable set.
				Enabled = _patchXML.CanRepair;
			}
		}
	}
}
