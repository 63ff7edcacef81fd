/*
 * Copies every group and link from NavItems into the nb2 navigation bar control at load time. It
 * passes each link's document, query, text, target and hint through Unparameterize, so request
 * values are substituted before rendering.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Framework.Business;
using CyviVia.WebConsole.Controls;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_nav.
	/// </summary>
	public class frm_nav : FrameworkPage
	{
		protected CyviVia.WebConsole.Controls.NavBar nb2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			NavItems ni = new NavItems();
			foreach (NavItemGroup grp in ni.Groups)
			{
				NavGroup ng = new NavGroup();
				ng.Name = grp.Name;
				ng.Title = grp.Title;
				ng.Collapsed = grp.Collapsed;
				ng.Secondary = grp.Secondary;
				
				foreach (frm_NavLink link in grp.Items)
				{
					// The href is the document, plus "?" and the query only when a query exists.
					// For example, "a.aspx" and "x=1" give "a.aspx?x=1".
					string docName = Unparameterize(link.Doc);
					if (link.QueryString.Length > 0)
					{
						docName = docName + "?" + Unparameterize(link.QueryString);
					}

					NavItem ni2 = new NavItem();
					ni2.Text = Unparameterize(link.Text);
					ni2.Href = docName;
					ni2.Target = Unparameterize(link.Target);
					ni2.Hint = Unparameterize(link.Hint);
					// The image name is copied without substitution.
					ni2.Image = link.Img;

					ng.NavItems.Add(ni2);
				}

				// Groups are added in the order NavItems yields them, which fixes their display
				// order.
				nb2.NavGroups.Add(ng);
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
