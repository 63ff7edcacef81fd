/*
 * Shows a message in a read-only text box under the given title and records whether the user
 * pressed Agree. Agree closes the dialog with OK, and Disagree closes it with Cancel; Disagree is
 * also the form's cancel button, so Escape triggers it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class PromptForSelectingContent : StyledForm.StyledForm
    {
        private RichTextBox richTextBoxMessage;
        private Button buttonAgree;
        private Button buttonDisagree;
        private Button buttonCancel;
        private Container components = null;

        /// <summary>
        /// Stays false unless Agree is clicked, so Cancel, which has no handler, reads as not
        /// agreed.
        /// </summary>
        private bool _agree = false;

        public bool Agree
        {
            get { return this._agree; }
        }

        public PromptForSelectingContent(string message, string title)
        {
            this.NoResizeOnLoad = true;
            InitializeComponent();
            this.richTextBoxMessage.Text = message;
            this.Text = title;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PromptForSelectingContent));
            this.richTextBoxMessage = new System.Windows.Forms.RichTextBox();
            this.buttonAgree = new System.Windows.Forms.Button();
            this.buttonDisagree = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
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

            resources.ApplyResources(this.richTextBoxMessage, "richTextBoxMessage");
            this.richTextBoxMessage.Name = "richTextBoxMessage";
            this.richTextBoxMessage.ReadOnly = true;
            // 
            // buttonAgree
            // 
            resources.ApplyResources(this.buttonAgree, "buttonAgree");
            this.buttonAgree.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAgree.Name = "buttonAgree";
            this.buttonAgree.Click += new System.EventHandler(this.buttonAgree_Click);
            // 
            // buttonDisagree
            // 
            resources.ApplyResources(this.buttonDisagree, "buttonDisagree");
            this.buttonDisagree.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonDisagree.Name = "buttonDisagree";
            this.buttonDisagree.Click += new System.EventHandler(this.buttonDisagree_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // PromptForSelectingContent
            // 
            this.AcceptButton = this.buttonAgree;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonDisagree;
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDisagree);
            this.Controls.Add(this.buttonAgree);
            this.Controls.Add(this.richTextBoxMessage);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PromptForSelectingContent";
            this.Controls.SetChildIndex(this.richTextBoxMessage, 0);
            this.Controls.SetChildIndex(this.buttonAgree, 0);
            this.Controls.SetChildIndex(this.buttonDisagree, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);

        }
        #endregion

        private void buttonAgree_Click(object sender, EventArgs e)
        {
            _agree = true;
        }

        private void buttonDisagree_Click(object sender, EventArgs e)
        {
            _agree = false;
        }
    }
}
