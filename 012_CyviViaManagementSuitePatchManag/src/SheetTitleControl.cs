/*
 * Pairs a caption label with a text box and an error provider. It exposes to the hosting form only
 * the two texts, the box's maximum length, a way to disable the box, and the error message.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for SheetTitleControl.
	/// </summary>
	public class SheetTitleControl : System.Windows.Forms.UserControl
	{
		#region Class members

		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.TextBox titleTextBox;
		private System.Windows.Forms.ErrorProvider titleErrorProvider;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion	// Class members


		#region Public constructor and initialization

		public SheetTitleControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SheetTitleControl));
            this.titleLabel = new System.Windows.Forms.Label();
            this.titleTextBox = new System.Windows.Forms.TextBox();
            this.titleErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.titleErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.Name = "titleLabel";
            // 
            // titleTextBox
            // 
            resources.ApplyResources(this.titleTextBox, "titleTextBox");
            this.titleTextBox.Name = "titleTextBox";
            // 
            // titleErrorProvider
            // 
            this.titleErrorProvider.ContainerControl = this;
            // 
            // SheetTitleControl
            // 
            this.Controls.Add(this.titleTextBox);
            this.Controls.Add(this.titleLabel);
            this.Name = "SheetTitleControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.titleErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion Component Designer generated code

        #endregion	// Public constructor and initialization

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


        #region Operations exposed to outside

		/// <summary>
		/// Shows the error icon beside the text box with this message; an empty string clears the
		/// icon.
		/// </summary>
		public void SetErrorString(string error)
		{
			titleErrorProvider.SetError(titleTextBox, error);
		}

		public string Label
		{
			set
			{
				titleLabel.Text = value;
			}
			get
			{
				return titleLabel.Text;
			}
		}

		/// <summary>
		/// Gets or sets the contents of the text box, not the control itself.
		/// </summary>
		public string TextBox
		{
			set
			{
				titleTextBox.Text = value;
			}
			get
			{
				return titleTextBox.Text;
			}
		}

		/// <summary>
		/// No member of this class re-enables the box, so once it is disabled it stays disabled.
		/// </summary>
		public void DisableTaskNameTextBox()
		{
			titleTextBox.Enabled = false;
		}

		/// <summary>
		/// Passes straight through to TextBox.MaxLength, which limits what the user types but not
		/// text assigned through the TextBox property.
		/// </summary>
		public int MaxTextBoxLength
		{
			set
			{
				titleTextBox.MaxLength = value;
			}
			get
			{
				return titleTextBox.MaxLength;
			}
		}

        #endregion	// Operations exposed to outside

    }	// End Class SheetTitleControl
	// =========================================================================
}
