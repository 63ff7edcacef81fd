/*
 * The Load handler is wired in OnInit but does nothing, so whatever this page renders comes from
 * FrameworkPage.
 */
using System;
using System.Web;
using System.Data.SqlClient;

using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Framework.Business;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_navscroll.
	/// </summary>
	public class frm_navscroll : FrameworkPage
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
