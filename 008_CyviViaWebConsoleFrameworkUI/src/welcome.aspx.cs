/*
 * Fills the welcome page's title control and three HTML fragments from localized strings.
 * Page_Load sets pt1's title and help tip, builds the heading rows and the body list items in
 * string builders, and reads the footer text. The public properties return those values, which
 * stay empty until Page_Load has run.
 */
namespace CyviVia.WebConsole.Framework.UI
{
	using System;
	using CyviVia.WebConsole.Framework.Business;

	/// <summary>
	/// Summary description for frm_welcome.
	/// </summary>
	public class frm_welcome : FrameworkPage
	{
		/// <summary>
		/// Initialized with a new instance, so pt1 is not null when Page_Load assigns its title and
		/// help tip.
		/// </summary>
		protected CyviVia.WebConsole.Controls.PageTitle pt1 = new CyviVia.WebConsole.Controls.PageTitle();

		private System.Text.StringBuilder m_sWelcomeHeading = new System.Text.StringBuilder();
		private string m_sWelcomeFooter = String.Empty;
		private System.Text.StringBuilder sbWelcomeBody = new System.Text.StringBuilder();

		public string WelcomeHeading
		{
			get { return m_sWelcomeHeading.ToString(); }
		}

		public string WelcomeBody
		{
			get { return sbWelcomeBody.ToString(); }
		}

		public string WelcomeFooter
		{
			get { return m_sWelcomeFooter; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			pt1.title = L10n.GetString("frm_welcome.pageTitle");
			pt1.helpTip = L10n.GetString("frm_Welcome.helpTip");

			// Each localized heading string becomes its own table row, with its text inserted
			// unchanged.
			m_sWelcomeHeading.AppendFormat("<tr><td>{0}</td></tr>\n", L10n.GetString("welcome.welcomeHeading1"));
			m_sWelcomeHeading.AppendFormat("<tr><td>{0}</td></tr>\n", L10n.GetString("welcome.welcomeHeading2"));
			
			// The three body strings become list items in their own rows, all wrapped between an
			// opening <tr><td> and a closing </td></tr>.
			sbWelcomeBody.Append("<tr><td>");
			sbWelcomeBody.AppendFormat("<tr><td><li>{0}</li></td></tr>\n", L10n.GetString("welcome.welcomeBody1"));
			sbWelcomeBody.AppendFormat("<tr><td><li>{0}</li></td></tr>\n", L10n.GetString("welcome.welcomeBody2"));
			sbWelcomeBody.AppendFormat("<tr><td><li>{0}</li></td></tr>\n", L10n.GetString("welcome.welcomeBody3"));
			sbWelcomeBody.Append("</td></tr>");

			m_sWelcomeFooter = L10n.GetString("welcome.welcomeFooter");
		}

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
