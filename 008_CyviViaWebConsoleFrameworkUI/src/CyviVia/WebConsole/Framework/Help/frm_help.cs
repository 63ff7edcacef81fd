/*
 * Help page code-behind that holds no state: each public property reads the current request when
 * evaluated. The properties give the help topic, the context (frm_contents by default), the tab,
 * the whole query string for forwarding, the browser name and a localized frame warning. Page_Load
 * does nothing, so the values are computed only when read.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Security;
using CyviVia.WebConsole.Utils;

namespace CyviVia.WebConsole.Framework.Help
{
	/// <summary>
	/// Summary description for frm_help.
	/// </summary>
	public class frm_help : System.Web.UI.Page
	{

		public string strFrameWarning
		{
			get
			{
				return getL10nString("HelpFrameWarning");
			}
		}

		public string strBrowser
		{
			get { return CyviVia.WebConsole.Utils.browser.GetBrowser(); }
		}

		public string topic
		{
			get 
			{
				if (Request.QueryString["topic"] != null)
				{
					return Request.QueryString["topic"];
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string Context1
		{
			get 
			{
				if (Request.QueryString["context"] != null)
				{
					return Request.QueryString["context"];
				}
				else
				{
					return "frm_contents";
				}
			}
		}

		public string currTab
		{
			get 
			{
				if (Request.QueryString["tab"] != null)
				{
					return Request.QueryString["tab"];
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string Params
		{
			get
			{
				// Returns the request's query string re-serialized with a leading question mark,
				// so topic=a&tab=b becomes ?topic=a&tab=b. With no parameters it returns an empty
				// string, so the result can always be appended to another URL as is.
				if (Request.QueryString.ToString().Length > 0)
				{
					return "?"+ Request.QueryString.ToString();
				}
				else
				{
					return string.Empty;
				}
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

        public string getL10nString(string strName)
        {
            return CyviVia.WebConsole.Framework.Business.L10n.GetString(strName);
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
