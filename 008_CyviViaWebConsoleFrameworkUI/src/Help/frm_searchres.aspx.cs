/*
 * Writes help search results as table rows straight to the response whenever RenderPage is called.
 * The searchText parameter, with single quotes doubled, goes to QueryCatalog.SearchList along with
 * the page's physical folder. Each returned row whose path contains .htm becomes a link with a
 * rank image.
 */
namespace CyviVia.WebConsole.Framework.UI.Help
{
	using System;
	using System.Web.UI.WebControls;
	using CyviVia.WebConsole.Framework.Business;
	using System.Data;

	/// <summary>
	/// Interface for Search Results page.
	/// </summary>
	public class frm_searchres : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		public void RenderPage()
		{
			int i;
			DataSet ds = new DataSet();
			DataTable datatable;
			string searchText = (Request.QueryString["searchText"] == null) ? String.Empty : Request.QueryString["searchText"];
			// An absent or empty search text writes nothing at all.
			if (searchText != String.Empty) 
			{
				searchText = searchText.Replace("'","''");
				
				ds = CyviVia.WebConsole.Framework.Business.QueryCatalog.SearchList(searchText, Server.MapPath("."));

				if (ds != null)
				{
					if (ds.Tables.Count > 0) 
					{
						datatable = ds.Tables[0];
						if (datatable.Rows.Count > 0) 
						{
							for(i = 0; i < datatable.Rows.Count; i++) 
							{
								// Columns are read by position: 0 is the link text, 3 the file
								// path and 5 the rank. The rank is divided by ten with integer
								// division, so 735 becomes 73.
								int rank = (int) datatable.Rows[i][5];
								rank = rank / 10;

								string img = String.Empty;
								string scope = datatable.Rows[i][3].ToString().ToLower();

								if(scope.IndexOf(".htm") >= 0 || scope.IndexOf(".html") >= 0)
								{
									// Keeps what follows the first occurrence of help plus one
									// more character, which skips the separator after the folder
									// name. For example, c:\app\help\intro.htm becomes intro.htm.
									scope = scope.Substring(scope.IndexOf("help")+5);

									// The scaled rank picks one of five images in bands of 20. For
									// example, 73 gives rank04.gif and 21 gives rank02.gif. A
									// scaled rank of 0 or less drops the row.
									if (rank > 80)
									{
										img = "rank05.gif";
									}
									else if (rank > 60)
									{
										img = "rank04.gif";
									}
									else if (rank > 40)
									{
										img = "rank03.gif";
									}
									else if (rank > 20)
									{
										img = "rank02.gif";
									
									}
									else if (rank > 0)
									{
										img = "rank01.gif";
									}
									else
									{
										continue;
									}

									Response.Write(String.Format("<tr><td><img src=\"images/{3}\" border=0 alt=\"{2}%\"</td><td nowrap><a href=\"{0}\" class=\"srchRes\" target=topic>{1}</a></td></tr>\n", scope, datatable.Rows[i][0], rank, img));

								}
							}
						} 
						else
						{
							Response.Write(getL10nString("frm_searchres.norecords") + Server.HtmlEncode(searchText));
						}
					}						
				} 
				else
				{
					Response.Write(QueryCatalog.GetLastError());
				}
				
			}
		}

		#region Localizations
		public string getL10nString(string strName)
		{
			return CyviVia.WebConsole.Framework.Business.L10n.GetString(strName);
		}
		#endregion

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
