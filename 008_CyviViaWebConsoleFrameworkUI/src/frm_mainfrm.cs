/*
 * Supplies the values for the main frameset: the core window name, the navigation width, the
 * default document, and a query string that joins the request's query with the root file's default
 * query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Framework.Business;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_mainfrm.
	/// </summary>
	public class frm_mainfrm : frm_framesetbasepage
	{
		/*
		 * The Name of our core window.
		 * The local root file uses its own core window name.
		 */
		public string coreNam
		{
			get
			{
				string coreName = "core";
				// Only the exact value "local.root" switches the name to "servercore".
				if(Request.QueryString["root"] != null && Request.QueryString["root"] == "local.root")
				{
					coreName = "servercore";
				}
				return coreName;
			}
		}

		private string m_sNavWidth = "166";

		public string navWidth
		{
			get {return m_sNavWidth;}
		}

		public string frmBorderColor
		{
			get {return "#061D49";}
		}

		public string doc
		{
			get
			{
				string defDoc = root.defaultDoc;
				// An empty default document falls back to bad_doc.asp.
				if (defDoc == string.Empty)
				{
					defDoc = "bad_doc.asp";
				}

				return defDoc;
			}
		}

		public string EncodedParams
		{
			get
			{
				string qs = Request.QueryString.ToString();
				string rootQs = root.defaultQS;
				
				// A query of one character or less is dropped. A longer one, such as "a=1",
				// becomes "?" followed by its encoded form.
				if (qs.Length > 1)
				{
					qs = "?" + Encoder.CommonVBSUrlStr(qs);
				}

				if (rootQs.Length > 0)
				{
					if (qs.Length > 0)
					{
						// The root's default query follows the request's query after "&", or
						// starts the string with "?" when there is no request query. For example,
						// request "a=1" and root "b=2" give "?enc(a=1)&enc(b=2)".
						qs = qs + "&" + Encoder.CommonVBSUrlStr(rootQs);
					}
					else
					{
						qs = "?" + Encoder.CommonVBSUrlStr(rootQs);
					}
				}
				return qs;
			}
		}

		public string getL10nString(string strName)
		{
			return L10n.GetString(strName);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{		
			// The root file can override the default of 166 here, so navWidth is only final once
			// Load has run.
			if (root.navWidth != string.Empty)
			{
				m_sNavWidth = root.navWidth;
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
