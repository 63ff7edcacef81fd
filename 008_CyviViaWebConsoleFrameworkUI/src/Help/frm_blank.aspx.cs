/*
 * Backs a blank help page. The class keeps no state and its Page_Load does nothing, so loading the
 * page runs no server-side logic. Its one member, getL10nString, is a public pass-through to
 * L10n.GetString for looking up localized text by key.
 */
namespace CyviVia.WebConsole.Framework.UI.Help
{
	using System;

	/// <summary>
	/// Interface for the blank help page.
	/// </summary>
	public class frm_blank : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Localizations
		/// <summary>
		/// Returns exactly what L10n.GetString yields for the key. It adds no fallback, caching or
		/// encoding of its own.
		/// </summary>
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
