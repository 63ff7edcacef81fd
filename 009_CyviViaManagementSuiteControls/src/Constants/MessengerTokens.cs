/*
 * Groups string tokens for messenger messages, nested in one class per dialog; each token's value
 * equals its own name.
 */
namespace CyviVia.ManagementSuite.Controls.Constants
{
	public class MessengerTokens
	{

		public class LDPropertySheetDialogTokens
		{
			public const string SheetSubtitleTextChanged = "SheetSubtitleTextChanged";
		}
		
		public MessengerTokens()
		{
		}



	}
}
