using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Tags
{
	/// <summary>
	/// A combo box that keeps Enter and Escape for its own key handlers (the tag box commits on
	/// Enter and cancels on Escape) instead of letting the form take them.
	/// </summary>
	public class AllowEnterOrEscapeComboBox : ComboBox
	{
		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Return || keyData == Keys.Escape)
			{
				return true;
			}

			return base.IsInputKey(keyData);
		}
	}
}
