/*
 * Error page that shows the last server error. The message of its inner exception, or of the
 * exception itself when it has none, goes into the short message, while the source and stack trace
 * go into the full message. When no error is pending, only a localized unknown-error message is
 * shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using CyviVia.WebConsole.Controls;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_error.
	/// </summary>
	public class frm_error : System.Web.UI.Page
	{
		protected CyviVia.WebConsole.Controls.ErrorCtrl error1;
		protected CyviVia.WebConsole.Controls.PageTitle pt1;

		private string GetString(string sID)
		{
			return CyviVia.WebConsole.Framework.Business.L10n.GetString(sID);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			StringBuilder sbMessage = new StringBuilder();
			pt1.title = this.GetString("frm_error.pageTitle");
			pt1.helpTip = this.GetString("frm_error.pageTitleTip");
			System.Exception ex = Server.GetLastError();
			if(ex != null)
			{
				// Only one level is unwrapped, so a deeper inner exception is not reached.
				System.Exception inner = (ex.InnerException != null) ? ex.InnerException : ex;
				error1.Message = string.Format(this.GetString("frm_error.errorException"), HttpUtility.HtmlEncode(inner.Message));
				if (inner.Source != string.Empty)
				{
					sbMessage.AppendFormat(this.GetString("frm_error.errorSource"), HttpUtility.HtmlEncode(inner.Source));
				}
				if (inner.StackTrace != string.Empty && inner.StackTrace != null)
				{
					if (sbMessage.Length > 0)
					{
						sbMessage.Append("<br><br>");
					}
					// The stack trace is HTML-encoded before its CRLF line ends become <br>, so
					// the inserted tags stay intact; two <br> separate it from the source text
					// when both are present.
					sbMessage.AppendFormat(this.GetString("frm_error.errorStackTrace"), HttpUtility.HtmlEncode(inner.StackTrace.ToString()).Replace("\r\n", "<br>"));
				}
				error1.FullMessage = sbMessage.ToString();
			}
			else
			{
				error1.Message = this.GetString("frm_error.errorUnknown");
			}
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
