/*
 * Error page that picks a title, help tip and HTML table rows according to the context query
 * value, using badtask when the value is absent. Page_Load fills header and body builders whose
 * text ErrorHeader, ErrorBody and ErrorFooter return. The footer builder is never written, so
 * ErrorFooter always returns an empty string.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CyviVia.WebConsole.Controls;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Security;
using CyviVia.WebConsole.Utils;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_badtask.
	/// </summary>
	public class frm_badtask : FrameworkPage
	{
		/// <summary>
		/// Both fields start as new instances, so the assignments in Page_Load have an object to
		/// write to.
		/// </summary>
		protected CyviVia.WebConsole.Controls.PageTitle pt1 = new PageTitle();
		protected System.Web.UI.HtmlControls.HtmlGenericControl _body = new HtmlGenericControl();

		private StringBuilder sbHeader = new StringBuilder();
		private StringBuilder sbBody = new StringBuilder();
		private StringBuilder sbFooter = new StringBuilder();

		private void Page_Load(object sender, System.EventArgs e)
		{
			string strError = (Request.QueryString["context"] != null) ? Request.QueryString["context"] : "badtask";
			// The comparisons are exact and case-sensitive; any other context leaves the title,
			// the help tip and all rows empty.
			if(strError == "badtask")
			{
				pt1.title = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.pageTitle");
				pt1.helpTip = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.helpTip");
			}
			else if(strError == "badlogon")
			{
				pt1.title = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badlogon.pageTitle");
				pt1.helpTip = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badlogon.helpTip");
				// The bad-logon row is the only one that carries the fail class.
				sbHeader.AppendFormat("<tr><td class=fail>{0}</td></tr>\n", CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badlogon.body"));
			}
			else if(strError == "badsession")
			{
				pt1.title = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badsession.pageTitle");
				pt1.helpTip = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badsession.helpTip");
				sbHeader.AppendFormat("<tr><td>{0}</td></tr>\n", CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badsession.header"));
				// The rows get the ids frameset and popup, and the body's onload attribute is set
				// to call showSessionErrors() when the page loads in the browser.
				sbBody.AppendFormat("<tr id=frameset><td>{0}</td></tr>\n", CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badsession.frameset"));
				sbBody.AppendFormat("<tr id=popup><td>{0}</td></tr>\n", CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badsession.popup"));
				_body.Attributes["onload"] = string.Format("showSessionErrors();");
			}
			else if(strError == "badcoreasp")
			{
				pt1.title = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badcoreasp.pageTitle");
				pt1.helpTip = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badcoreasp.helpTip");
				sbHeader.AppendFormat("<tr><td>{0}</td></tr>\n", CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_badtask.badcoreasp.header"));
			}
		}

		/// <summary>
		/// Each call returns the full accumulated text, because the builders are never cleared.
		/// </summary>
		public string ErrorHeader()
		{
			return sbHeader.ToString();
		}

		public string ErrorBody()
		{
			return sbBody.ToString();
		}

		public string ErrorFooter()
		{
			return sbFooter.ToString();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
