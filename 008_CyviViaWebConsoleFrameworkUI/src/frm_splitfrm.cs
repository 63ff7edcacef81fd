/*
 * Splits the content into a top frame and a bottom frame from query keys. "top", "td", "ttb" and
 * "tf" build the top URL, while "btb" and "bf" build the bottom URL, which always points to
 * frm_splitcollapse.aspx. "pct" sets the height and "splittf" the top frame's name. All other keys
 * are appended to both URLs.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Framework.Business;
using CyviVia.WebConsole.Common;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_splitfrm.
	/// </summary>
	public class frm_splitfrm : frm_framesetbasepage
	{		
		private NameValueCollection _newQS;
		private string _topFrameSrc = string.Empty;
		private string _bottomFrameSrc = string.Empty;		

		public string TopFrameName
		{
			get
			{
				return HttpUtility.HtmlEncode(Request.QueryString["splittf"] != null ? Request.QueryString["splittf"] : "split_top");
			}
		}

		public string Height
		{
			get
			{
				return HttpUtility.HtmlEncode(QSElementAsString("pct", "70"));
			}
		}
		
		public string Top
		{
			get
			{
				string topDoc = (this.SanitizedQSElementAsString("top", "frm_coremainfrm.aspx"));
				// A value with no dot gets ".aspx" appended: "list" becomes "list.aspx", and
				// "a.asp" stays as it is.
				if (topDoc.IndexOf(".") == -1)topDoc += ".aspx";
				return HttpUtility.HtmlEncode(topDoc);
			}
		}

		public string TopFrameSrc
		{
			get {return _topFrameSrc;}
		}

		public string BottomFrameSrc
		{
			get {return _bottomFrameSrc;}
		}

		private void CreateTopFrameSrc()
		{
			NameValueCollection nvc = new NameValueCollection(Request.QueryString);
			// For example, top=list, td=5 and ttb=t.xml give "list.aspx?d=5&tb=t.xml&bfn=" with an
			// empty tf.
			_topFrameSrc = string.Format("{0}?d={1}&tb={2}&bfn={3}", Top, SanitizedQSElementAsString("td"), HttpUtility.HtmlEncode(QSElementAsString("ttb")), HttpUtility.HtmlEncode(QSElementAsString("tf")));
		}
		
		private void CreateBottomFrameSrc()
		{
			NameValueCollection queryString = new NameValueCollection(Request.QueryString);
			_bottomFrameSrc = string.Format("frm_splitcollapse.aspx?&tb={0}&bfn={1}", HttpUtility.HtmlEncode(QSElementAsString("btb")), HttpUtility.HtmlEncode(QSElementAsString("bf")));
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The copy is made so the routing keys can be removed without changing the request.
			// The Create methods read Request directly, so removing keys does not affect them.
			_newQS = new NameValueCollection(Request.QueryString);

			CreateTopFrameSrc();
			CreateBottomFrameSrc();

			_newQS.Remove("ttb");
			_newQS.Remove("td");
			_newQS.Remove("tf");
			_newQS.Remove("top");
			_newQS.Remove("btb");
			_newQS.Remove("bf");
			_newQS.Remove("pct");

			// Remaining keys go to both frames. "bottom" and "bbd" are not removed here, so they
			// reach frm_splitcollapse, which uses them.
			if (_newQS.Count > 0)
			{
				string q = RenderAsQueryString(_newQS);
				_topFrameSrc = _topFrameSrc + "&" + Server.HtmlEncode(q);
				_bottomFrameSrc = _bottomFrameSrc + "&" + Server.HtmlEncode(q);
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
