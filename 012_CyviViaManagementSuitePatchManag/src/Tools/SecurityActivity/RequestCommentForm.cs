/*
 * Shows a fixed-size dialog that asks the user for a comment and exposes the entered text through
 * Comment. OK is both the accept button and a DialogResult.OK button, so pressing Enter or
 * clicking it closes the dialog unless btnOK_Click rejects the text. Text longer than 254 bytes in
 * UTF-16 is rejected: an error icon appears beside the text box and the dialog stays open.
 */
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	/// <summary>
	/// Dialog that asks the user for a comment.
	/// </summary>
	public class RequestCommentForm : CyviVia.ManagementSuite.StyledForm.StyledForm
	{
		/// <summary>
		/// Container that owns errorProvider1; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbxComment;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Shows the too-long message beside tbxComment; it belongs to the components container.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider1;
    public RequestCommentForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			FixedSized = true;
		}

		/// <summary>
		/// Returns value of text box
		/// </summary>
    public string Comment
    {
      // Reads the text box live, so callers should read it after ShowDialog returns OK and before
      // the form is disposed.
      get
      {
        return tbxComment.Text;
      }
    }


		/// <summary>
		/// Keeps the dialog open and shows an error when the comment is too long.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
    private void btnOK_Click(object sender, System.EventArgs e)
    {
			// Encoding.Unicode counts UTF-16 bytes, two per ordinary character, so 127 characters
			// (254 bytes) pass and 128 characters (256 bytes) are rejected.
			if (System.Text.Encoding.Unicode.GetByteCount(tbxComment.Text) > 254)
			{
				// The localized message takes the byte limit as its only format argument.
				string text = string.Format(PatchResources.GetString("MessageText.TextTooLong"), 254);
					errorProvider1.SetError(tbxComment, text);
				// The button's DialogResult.OK is applied to the form before this Click handler
				// runs, so resetting it to None cancels the close.
				DialogResult = DialogResult.None;
			}			
    }

		private void RequestCommentForm_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RequestCommentForm));
			this.label1 = new System.Windows.Forms.Label();
			this.tbxComment = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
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
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbxComment
			// 
			resources.ApplyResources(this.tbxComment, "tbxComment");
			this.tbxComment.Name = "tbxComment";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// RequestCommentForm
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tbxComment);
			this.Controls.Add(this.label1);
			this.ForeColor = System.Drawing.Color.White;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RequestCommentForm";
			this.Load += new System.EventHandler(this.RequestCommentForm_Load);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.tbxComment, 0);
			this.Controls.SetChildIndex(this.btnOK, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
