/*
 * Computes the URL for the bottom frame. It names a page from the "bottom" query value, passes
 * "bbd" as d, and appends every other query key, HTML-encoded, so the frame receives the rest of
 * the request's parameters.
 */
using System;
using System.Web;
using System.Collections.Specialized;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Framework.Business;
using CyviVia.WebConsole.Common;

using System.Data.SqlClient;
namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_splitcollapse.
	/// </summary>
	public class frm_splitcollapse : frm_framesetbasepage
	{      
		private string _bottomFrameSrc = string.Empty;
		public string BottomFrameSrc
		{
			get {return this._bottomFrameSrc;}
		}
		
		private void CreateBottomFrameSrc()
		{
			NameValueCollection nvc = new NameValueCollection(Request.QueryString);
			// For example, bottom=list, bbd=x and a=1 give "list.aspx?d=x&" followed by the
			// encoded "a=1".
			_bottomFrameSrc = string.Format("{0}.aspx?d={1}", SanitizedQSElementAsString("bottom"), SanitizedQSElementAsString("bbd"));
			// These keys are removed from the copy so they are not repeated; Request.QueryString
			// itself is not changed.
			nvc.Remove("bottom");
			nvc.Remove("bbd");
			
			if (nvc.Count > 0)
			{
				_bottomFrameSrc = _bottomFrameSrc + "&" + Server.HtmlEncode(RenderAsQueryString(nvc));
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{			
			CreateBottomFrameSrc();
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
