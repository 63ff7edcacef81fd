/*
 * Lets the user choose one of four branding image kinds with radio buttons and close with OK or
 * Cancel. The hero option starts checked, and SelectedBrandingType is worked out from the checked
 * button each time it is read.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public partial class UploadBrandingSelectionForm: StyledForm.StyledForm
	{
		#region Fields

		public BrandingSelectionType SelectedBrandingType
		{
			get
			{
				return GetBrandingType();
			}
		}

        #endregion

        #region Methods
        //Initialization
        public UploadBrandingSelectionForm()
		{
		    
			InitializeComponent();
			InitializeForm();

		    FixedSized = true;
        }

		private void InitializeForm()
		{
			radioButtonNotifyHero.Checked = true;
		}

		private BrandingSelectionType GetBrandingType()
		{
			// Only radio buttons placed directly on the form are searched, and they are matched by
			// control Name. Moving one into a panel hides it from this search, and renaming one
			// makes it map to Unknown.
			var checkedRadioButton = this.Controls.OfType<RadioButton>().FirstOrDefault(r => r.Checked);

			switch (checkedRadioButton.Name)
			{
				case "radioButtonNotifyHero":
					return BrandingSelectionType.NotifyImage;
				case "radioButtonNotifyIcon":
					return BrandingSelectionType.NotifyIcon;
				case "radioButtonLegacyImage":
					return BrandingSelectionType.LegacyImage;
				case "radioButtonLegacyIcon":
					return BrandingSelectionType.LegacyIcon;
				default:
					return BrandingSelectionType.Unknown;
			}
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

        #endregion

        public enum BrandingSelectionType
		{
			NotifyImage,
			NotifyIcon,
			LegacyImage,
			LegacyIcon,
			Unknown
		}
	}
}
