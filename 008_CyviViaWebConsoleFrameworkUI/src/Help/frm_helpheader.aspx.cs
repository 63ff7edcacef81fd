/*
 * Builds the two-tab strip, Contents and Search, shown at the top of the help window. Page_Load
 * calls AddButton once per tab, and each call appends table cells to the shared sElements string.
 * RenderTabs later writes a fixed table around that string straight to the response, so it must
 * run after Page_Load or the strip comes out empty. The query-string properties return an empty
 * string rather than null when a parameter is absent.
 */
namespace CyviVia.WebConsole.Framework.UI.Help
{
	using System;
	using CyviVia.WebConsole.Framework.Business;
	using CyviVia.WebConsole.Controls;

	/// <summary>
	/// Summary description for frm_header.
	/// </summary>
	public class frm_helpheader : System.Web.UI.Page
	{
		protected TabItem tab1;
		protected TabItem tab2;

		/// <summary>
		/// Holds the accumulated HTML for the tab cells. It starts empty for each request and is
		/// only ever appended to.
		/// </summary>
		private string sElements = String.Empty;

		public string strFrameWarning
		{
			get { return getL10nString("HelpFrameWarning");	}
		}

		public string strBrowser
		{
			get { return CyviVia.WebConsole.Utils.browser.GetBrowser(); }
		}

		public string strTopic
		{
			get 
			{
				if(Request.QueryString["topic"]!=null)
				{
					return Request.QueryString["topic"];
				}
				else
				{
					return String.Empty;
				}

			}
		}

		public string Context1
		{
			get 
			{
				if(Request.QueryString["context"]!=null)
				{
					return Request.QueryString["context"];
				}
				else 
					return String.Empty;
			}
		}

		public string currTab
		{
			get
			{
				if(Request.QueryString["tab"]!=null)
				{
					return Request.QueryString["tab"];
				}
				else
					return String.Empty;
			}
		}

		/// <summary>
		/// Both calls pass 0 as the selected index, so the Contents tab at index 0 is always the
		/// one rendered selected. The topic is escaped with Uri.EscapeDataString, and any
		/// apostrophe that escaping leaves is then turned into %27. This keeps the URL from ending
		/// the single-quoted JavaScript string that AddButton wraps it in.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//initialize the tabs
			AddButton("frm_contents.aspx?topic="+Uri.EscapeDataString(strTopic).Replace("'", "%27"), getL10nString("frm_helpheader.Contents"), 0, 0);
			AddButton("frm_search.aspx", getL10nString("HelpFrameWarning.headersearch"), 0, 1);

		}

		#region Localizations
		public string getL10nString(string strName)
		{
			return L10n.GetString(strName);
		}
		#endregion

		public void RenderTabs()
		{
			Response.Write("<table border=0 cellpadding=0 cellspacing=0 width=100%>\n");
			Response.Write("<tr><td><table border=0 cellpadding=0 cellspacing=0>\n");
			Response.Write("<tr><td colspan=2><img src=\"images/blank.gif\" border=0 width=6 height=6></td></tr>\n");			
			Response.Write("<tr><td width=6>&nbsp;</td>" + sElements + "</tr>\n");
			Response.Write("</table></td></tr>");
			Response.Write("<tr><td class=\"navTabBG\"><img src=\"images/blank.gif\" border=0 width=100% height=4></td></tr>\n");
			Response.Write("</table>\n");
		}

		/// <summary>
		/// Appends one cell with id tab{nIndex} and a link that calls selectTab with that id and
		/// sURL. The cell is styled navTabTopSel when nIndex equals nSelected and navTabTop
		/// otherwise. An unselected tab gets a separator image after it unless it sits just before
		/// the selected one. Example with nSelected 0: tab 1 is unselected, and 0 - 1 = -1 differs
		/// from 1, so a separator follows it.
		/// </summary>
		private void AddButton(string sURL, string sLabel, int nSelected, int nIndex)
		{
			if (nSelected == nIndex)
			{
				sElements += "<td class=navTabTopSel nowrap id=tab" + nIndex + ">";
				sElements += "<a href=\"javascript:selectTab('tab" + nIndex + "', '" + sURL + "');\" class=tabLink>" + sLabel + "</a>";
				sElements += "</td>\n";
			}
			else
			{
				sElements += "<td class=navTabTop nowrap id=tab" + nIndex + ">";
				sElements += "<a href=\"javascript:selectTab('tab" + nIndex + "', '" + sURL + "');\" class=tabLink>" + sLabel + "</a>";
				sElements += "</td>\n";

				if (nSelected - 1 != nIndex)
				{
					//render approprate separator
					sElements += "<td><img src=\"images/tab_sep.gif\" border=0 width=1 height=15 align=absmiddle></td>\n";
				}
			}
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
