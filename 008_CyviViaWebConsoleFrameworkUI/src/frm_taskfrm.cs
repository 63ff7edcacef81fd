/*
 * Lays out a task frameset with a 32-pixel footer row and a body row. "showbtm=1" moves the footer
 * to the bottom. "bd" and "ftr" name the body and footer pages, and every other query key is
 * appended to both frame URLs.
 */
using System;
using System.Web;
using System.Collections.Specialized;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Framework.Business;
using CyviVia.WebConsole.Common;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_taskfrm.
	/// </summary>
	public class frm_taskfrm : frm_framesetbasepage
	{
		//identifies whether the footer frame is placed at the bottom (true) or at the top (false)
		public bool ShowBottom
		{
			get 
			{
				bool isVisible = false;
				// Only the exact value "1" counts; a missing value or any other value keeps the
				// footer on top.
				if (Request.QueryString["showbtm"] != null && Request.QueryString["showbtm"] == "1")
				{
					isVisible = true;
				}
				return isVisible;
			}
		}
		
		private string m_sRows = string.Empty;

		private string m_sBottomName = string.Empty;
		private string m_sTopName = string.Empty;
		private string m_topFrameSrc = string.Empty;
		private string m_bottomFrameSrc = string.Empty;

		public string TopFrameSrc
		{
			// The raw URL is stored, and HTML encoding happens each time the property is read.
			get {return HttpUtility.HtmlEncode(m_topFrameSrc);}
		}

		public string BottomFrameSrc
		{
			get {return HttpUtility.HtmlEncode(m_bottomFrameSrc);}
		}

		public string Rows
		{
			get {return m_sRows;}	
		}

		public string TopName
		{
			get { return m_sTopName; }
		}

		public string BottomName
		{
			get { return m_sBottomName; }
		}

		private void CreateFrameSrc()
		{
			NameValueCollection nvc = new NameValueCollection(Request.QueryString);
			if (! ShowBottom)
			{
				// The "bd" page always loads in the frame named "body" and the "ftr" page in the
				// frame named "footer". Only their position swaps with ShowBottom, matching the
				// names and rows set in Page_Load.
				m_bottomFrameSrc = QSElementAsString("bd","") + ".aspx";
				m_topFrameSrc = QSElementAsString("ftr","") + ".aspx";

			}
			else
			{
				
				m_bottomFrameSrc = QSElementAsString("ftr","") + ".aspx";
				m_topFrameSrc = QSElementAsString("bd","") + ".aspx";
			}
			nvc.Remove("bd");
			nvc.Remove("ftr");
			
			
			if (nvc.Count > 0)
			{
				// The rest of the keys, showbtm included, follow "?". For example, bd=page,
				// ftr=foot and x=2 give "page.aspx?x=2" and "foot.aspx?x=2".
				string q = RenderAsQueryString(nvc);
				if (m_bottomFrameSrc != "")
				{
					m_bottomFrameSrc = m_bottomFrameSrc + "?" + q;
				}

				if (m_topFrameSrc != "")
				{
					m_topFrameSrc = m_topFrameSrc + "?" + q;
				}
			}			
			
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (! ShowBottom)
			{
				// The 32-pixel row is always the footer's: first when it is on top, last when it
				// is at the bottom.
				m_sRows = "32,*";
				m_sBottomName = "body";
				m_sTopName = "footer";
			}
			else
			{
				m_sRows = "*,32";
				m_sBottomName = "footer";
				m_sTopName = "body";
			}
			CreateFrameSrc();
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
