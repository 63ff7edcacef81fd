/*
 * Builds completed, error and updated message names from one base token by adding a suffix, so
 * base "X" gives "XCompleted", "XError" and "XUpdated".
 */
namespace SAM.Client.UI.Business
{
	public class MessageTokens
	{
		/// <summary>
		/// Only the constructor sets this, and the suffixed names are rebuilt from it on every
		/// read.
		/// </summary>
		public string MessageToken { get; private set; }
		public string MessageCompletedToken {
			get
			{
				return string.Format("{0}Completed", MessageToken);
			}
		}
		public string MessageErrorToken {
			get
			{
				return string.Format("{0}Error", MessageToken);
			}
		}
		public string MessageUpdatedToken
		{
			get
			{
				return string.Format("{0}Updated", MessageToken);
			}
		}

		public MessageTokens(string messageToken)
		{
			MessageToken = messageToken;
		}
	}
}
