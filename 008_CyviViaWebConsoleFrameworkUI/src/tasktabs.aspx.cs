/*
 * Builds a frame's tab strip from an XML tab file named by the tabf query parameter. Page_Load
 * reads the query string and picks styles for top or bottom placement. It then loads
 * xml/{tabf}.tbs into m_TabDoc, and if that succeeds, LoadTabs turns each entry that passes the
 * product, task and rights filters into a TabItem on tabs1. The public properties expose the
 * chosen styles, the tab file name and a startup script.
 */
namespace CyviVia.WebConsole.Framework.UI
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Xml;
	using CyviVia.WebConsole.Controls;
	using CyviVia.WebConsole.Common;
	using CyviVia.WebConsole.Utils;

	/// <summary>
	/// Summary description for tasktabs.
	/// </summary>
	public class frm_tasktabs : FrameworkPage
	{
		protected Tabs tabs1;

		protected string m_sTabStyle = String.Empty;
		protected string m_sTabSelStyle = String.Empty;
		protected string m_sTopColor = String.Empty;
		protected string m_sBottomColor = String.Empty;
		protected string m_sTopClass = String.Empty;
		protected string m_sBottomClass = String.Empty;
		protected int m_iTID = 0;
		protected string m_sTabFile = String.Empty;
		protected string m_sRenderedTabCells = String.Empty;
		protected System.Xml.XmlDocument m_TabDoc = null;

		private bool m_bShowBottom = false;
		private bool m_bConfigureTabs = false;

		private System.Text.StringBuilder m_sbRenderedTabCells = new System.Text.StringBuilder();
		private string sJSCommand = String.Empty;

		/// <summary>
		/// Returns the ShowBottom Flag
		/// </summary>
		public bool ShowBottom
		{
			get { return m_bShowBottom; }
		}

		public string TabStyle
		{
			get { return m_sTabStyle; }
		}

		public string TabSelStyle
		{
			get { return m_sTabSelStyle; }
		}

		public string TopColor
		{
			get { return m_sTopColor; }
		}

		public string BottomColor
		{
			get { return m_sBottomColor; }
		}

		public string TopClass
		{
			get { return m_sTopClass; }
		}

		public string BottomClass
		{
			get { return m_sBottomClass; }
		}

		public int TID
		{
			get { return m_iTID; }
		}

		public void RenderTabs()
		{
			Response.Write("<table border=0 cellpadding=0 cellspacing=0 id=tabs>\n");
			Response.Write("<tr id=\"firstlist\"><td><img src=\"img/blank.gif\" border=0 width=5 height=24></td>\n");
			Response.Write(m_sbRenderedTabCells.ToString() + "</tr>\n");
			Response.Write("</table>\n");
		}

		public string FileName
		{
			get { return m_sTabFile; }
		}

		public string JSLoadString
		{
			get { return sJSCommand; }
		}


		/// <summary>
		/// Returns the attribute's value, or an empty string when the node lacks that attribute, so
		/// callers never see null.
		/// </summary>
		private string GetAttribute(XmlNode node, string reqAttr)
		{
			string sRet = String.Empty;

			if (node.Attributes[reqAttr] != null)
			{
				sRet = node.Attributes[reqAttr].Value;
			}

			return sRet;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here

			if (Request.QueryString["tid"] != null)
				m_iTID = Convert.ToInt32(Request.QueryString["tid"]);

			if (Session["Dictionary"] == null)
			{
				//if user logs out, reload page in 1 second to show login page
				sJSCommand = "window.setTimeout(\"window.location.reload();\", 1000);";
			}
			else
			{
				// For tid 2 this produces selectTab('2tab');, which matches the {n}tab ids that
				// LoadTabs assigns.
				sJSCommand = String.Format("selectTab('{0}tab');", m_iTID);
			}

			// The name is HTML-encoded before it goes into the file path and out through FileName.
			if (Request.QueryString["tabf"] != null)
				m_sTabFile = HttpUtility.HtmlEncode(Request.QueryString["tabf"]);

			// Only the exact value 1 turns on bottom placement here, or configurable tabs below.
			// Any other value, or no value, leaves them off.
			m_bShowBottom = ((Request.QueryString["showbtm"] != null) && (Request.QueryString["showbtm"] == "1"));

			tabs1.TopAlign = !ShowBottom;

			m_bConfigureTabs = ((Request.QueryString["configtbs"] != null) && (Request.QueryString["configtbs"] == "1"));
			tabs1.Configurable = m_bConfigureTabs;

			if (!ShowBottom)
			{
				m_sTabStyle = "navTabTop";
				m_sTabSelStyle = "navTabTopSel";
				m_sTopColor = "transparent";
				m_sBottomColor = "#C1C6D1";
				m_sTopClass = "navTabTrans";
				m_sBottomClass = "navTabBG";
			}
			else
			{
				m_sTabStyle = "navTab";
				m_sTabSelStyle = "navTabSel";
				m_sTopColor = "#C1C6D1";
				m_sBottomColor = "transparent";
				m_sTopClass = "navTabBG";
				m_sBottomClass = "navTabTrans";
			}


			// Example: tabf=admin loads xml/admin.tbs, mapped to a physical path. Tabs are built
			// only if that file parsed.
			if ((m_sTabFile != String.Empty) && LoadTabFile(Server.MapPath("xml/" + m_sTabFile +".tbs")))
			{
				LoadTabs();
			}
		}

		/// <summary>
		/// Loads the file into m_TabDoc, creating the document on first use. It returns false
		/// instead of throwing when reading or parsing fails, and the reader is closed either way.
		/// Setting XmlResolver to null stops external resources from being resolved while loading.
		/// </summary>
		public bool LoadTabFile(string fileName)
		{
			XmlTextReader reader = new XmlTextReader(fileName);			
			reader.XmlResolver = null;
			bool retStatus = true;

			try 
			{
				
				if(m_TabDoc == null)
				{
					m_TabDoc = new XmlDocument();
				}
				
				m_TabDoc.Load(reader);				
			}
			catch 
			{
				retStatus = false;
			}

			reader.Close();
			return retStatus;
		}

		public void LoadTabs()
		{
			string sLabel = String.Empty;
			string sURI = String.Empty;
			string sImage = String.Empty;
			string sTarget = String.Empty;
			string sMinRights = String.Empty;

			// Any exception ends processing silently: tabs added so far stay on tabs1, and the
			// remaining entries are dropped.
			try
			{
				HybridDictionary dict = (HybridDictionary)this.Page.Session["Dictionary"];
				ArrayList tabsList = CyviVia.WebConsole.Common.Filtertabs.ProcessTabs(m_TabDoc);

				int iCount = 0;
				foreach(XmlNode node in tabsList)
				{
					sLabel = Unparameterize(GetAttribute(node, "text"));
					
					sURI = Unparameterize(GetAttribute(node, "href"));
					sTarget = Unparameterize(GetAttribute(node, "target"));
					sMinRights = Unparameterize(GetAttribute(node, "minRights"));
					sImage = Unparameterize(GetAttribute(node, "img"));

					string sTabID = Unparameterize(GetAttribute(node, "id"));
					Unparameterize(GetAttribute(node, "product"));
					Unparameterize(GetAttribute(node, "taskfilter"));

					// Child elements act as filters. If product children exist, the tab is kept
					// only when UserRigts.IsValidProduct accepts at least one of them. A
					// taskfilter child of the form key=value hides the tab when the query string
					// holds that key with that value.
					if (node.HasChildNodes)
					{
						//filter for taskmenus
						bool bProductFilter = true;
						bool bTaskFilter = true;

						XmlElement element = (XmlElement)node;
						XmlNodeList prodNodes = element.GetElementsByTagName("product");

						if (prodNodes != null && prodNodes.Count > 0)
						{
							bProductFilter = false;
							foreach(XmlNode item in prodNodes)
							{
								if (UserRigts.IsValidProduct(item.InnerText))
								{
									bProductFilter = true;
									break;
								}
							}
						}

						XmlNodeList taskFilters = element.GetElementsByTagName("taskfilter");

						if (taskFilters != null && taskFilters.Count > 0)
						{
							foreach(XmlNode item in taskFilters)
							{
								//split string

								string[] filters = item.InnerText.Split('=');

								// Example: a taskfilter of mode=edit hides the tab for a request
								// with mode=EDIT, since the comparison ignores case, but not when
								// mode is absent or empty.
								string filtervalue = Request.QueryString[filters[0]] != null ? Request.QueryString[filters[0]] : "";							
																
								if (filtervalue != "")
								{
									if (filtervalue.ToUpper() == filters[1].ToUpper())
									{
										bTaskFilter = false;
										break;
									}
								}
							}
						}

						if (!bProductFilter || !bTaskFilter)
						{
							continue;
						}
					}

					// An empty minRights is replaced by Any before the rights check.
					if (sMinRights == String.Empty)
						sMinRights = "Any";

					if (UserRigts.HasRight(HttpContext.Current, sMinRights))
					{
						sURI = Unparameterize(sURI);
						
						TabItem ti = new TabItem();
						ti.URL = sURI;
						ti.Target = sTarget;
						ti.value = sLabel;
						ti.Image = sImage;
						
						// n counts every entry that passed the product and task filters, including
						// entries dropped for lacking rights. Ids therefore follow the entry's
						// position, not the count of visible tabs.
						ti.ID = String.Format("{0}tab", iCount.ToString());

						//hook tabs up to OnClick instead of href, so postback works
						ti.OnClickHandler = true;

						tabs1.TabItems.Add(ti);
					}

					iCount = iCount + 1;
				}
			}
			catch
			{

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
