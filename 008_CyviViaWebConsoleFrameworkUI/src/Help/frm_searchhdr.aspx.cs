/*
 * Supplies the help search header with values read from the current request and from L10n: the
 * browser string, the topic and search text parameters, the full query string for reuse, and two
 * localized labels. Each getter works out its value afresh on access, and Page_Load does no work.
 */
namespace CyviVia.WebConsole.Framework.UI.Help
{
	using System;

	/// <summary>
	/// Interface for the help search header page.
	/// </summary>
	public class frm_searchhdr : System.Web.UI.Page
	{

		public string strBrowser
		{
			get { return CyviVia.WebConsole.Utils.browser.GetBrowser(); }
		}

		public string topic
		{
			get { return Request.QueryString["topic"].ToString();}
		}

		public string srchText
		{
			get 
			{
				// The search text is upper-cased, so hi and HI both yield HI. A missing parameter
				// gives an empty string.
				if(Request.QueryString["searchText"] != null)
				{
					return Request.QueryString["searchText"].ToUpper();
				}
				else return String.Empty; 
			}
		}

		public string Params
		{
			get
			{
				// Example: the query string topic=a.htm&searchText=x yields
				// ?topic=a.htm&searchText=x. An empty query string yields an empty result rather
				// than a lone question mark.
				if ( Request.QueryString.ToString().Length > 0 )
				{
					return "?" + Request.QueryString.ToString();
				}

				return String.Empty;
			}
		}

		public string strSrchHdr_Search
		{
			get { return getL10nString("HelpFrameWarning.headersearch");}
		}

		public string strSrchHdr_NoSearch
		{
			get {return getL10nString("frm_searchhdr.indexServerNotRunning");}		
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Localizations
		public string getL10nString(string strName)
		{
			return CyviVia.WebConsole.Framework.Business.L10n.GetString(strName);
		}
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// Raises <see cref="E:System.Web.UI.Control.Init"/> event to initialize page
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data</param>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Method required to support the Designer. Do not modify 
		/// the contents of this method with the code editor
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
