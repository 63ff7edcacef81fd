/*
 * Supplies the header frame's images, colors, links and help topic. Field defaults apply first,
 * then the constructor sets the home URL from L10n. Page_Load picks the help topic from the
 * ProductName setting and calls DisplayHeader, which overrides values from the root XML named by
 * the "root" query (dalsalor.root when absent). Any failure keeps whatever was set before it.
 * RenderConsoleLink adds a link cell only for one product setting.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Framework.Business;
using System.Text;
using System.Configuration;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_mainhdr.
	/// </summary>
	public class frm_mainhdr : FrameworkPage
	{		
		protected string m_sBackgroundImage = "img/hdr_ldsm.gif";
		protected string m_sHeaderColor = "#000000";

		protected string m_sHomeLinkImage = "img/logo.png"; // do not do a root file override here
		protected string m_sHomeLinkURL = string.Empty; // we have to do this in the constructor
		protected string m_sAboutLinkImage = "img/title.png";
		protected string m_sAboutLinkURL = "javascript:showAbout();";

		private string m_sHelpTopic = "hlp_cyvivia_server_manager";				

		public frm_mainhdr()
		{
			// This runs before any request data is read, so a homelinkURL attribute in the root
			// file's header node can replace it later.
			m_sHomeLinkURL = GetL10nString("frm_mainhdr.homeURL");
		}

		public string BackgroundImage
		{
			get {return m_sBackgroundImage;}
		}

		public string HomelinkImage
		{
			get {return m_sHomeLinkImage;}
		}

		public string HomelinkURL
		{
			get
			{
				return m_sHomeLinkURL;
			}
		}

		public string AboutlinkImage
		{
			get {return m_sAboutLinkImage;}
		}

		public string AboutlinkURL
		{
			get {return m_sAboutLinkURL;}
		}

		public string HeaderColor
		{
			get {return m_sHeaderColor;}
		}
		
		public string LDSMURL
		{
			get
			{			
				string s = string.Empty;
				return s;
			}
		}		

		public string HelpTopic
		{
			get 
			{				
				return this.m_sHelpTopic;
			}
		}

		public string BaseHelpURL
		{
			get
			{
				// The L10n base URL is used as a format string, and any {0} placeholder in it is
				// filled with an empty string.
				return string.Format(L10n.GetString("HelpCenter.BaseURL"), "");
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
            // An exact match on the ProductName setting changes the help topic, before
            // DisplayHeader runs.
            if (ConfigurationManager.AppSettings["ProductName"] == "DALSALOR")
			{
				m_sHelpTopic = "hlp_cyvivia_management_suite";
			}

			DisplayHeader();
		}

		private void DisplayHeader()
		{
			string sRootFile = Request.QueryString["root"] == null ? "dalsalor.root" : Request.QueryString["root"];

			// A name containing "..", slashes or colons is ignored, and every default is kept.
			if(sRootFile.Contains("..") || sRootFile.Contains("/") || sRootFile.Contains("\\") || sRootFile.Contains(":"))
			{
				// use the defaults
				return;
			}
			
			string sPath = Server.MapPath("xml\\" + sRootFile);

			// conditions for the local root
			if(sRootFile.ToLower() == "local.root")
			{
				// The file-name test ignores case, and an aboutlinkImage attribute read below can
				// still override this value.
				m_sAboutLinkImage = "title-serverinfo.gif";
			}

			// Any load or XPath failure is swallowed. Fields assigned before the failure keep
			// their new values, and the rest keep their defaults.
			try
			{
				
				XmlDocument xDoc =  new XmlDocument();
				xDoc.Load(sPath);

				// read in our global setting
				XmlElement rootNode = xDoc.DocumentElement;
				
				XmlNode hdrNode = xDoc.SelectSingleNode("nav/skinning/mainconsole/header");
				
				// Attributes on the document element win. The header node's backgroundimage and
				// bgcolor only fill the ones left empty. For example, a root with only hdrGraphic
				// takes its color from the header's bgcolor.
				string bgImg = GetAttribute(rootNode, "hdrGraphic");
				string bgColor = GetAttribute(rootNode, "hdrBGColor");

				if (bgColor == string.Empty || bgImg == string.Empty)
				{
					if (hdrNode != null)
					{
						if (bgImg == string.Empty)
						{
							bgImg = GetAttribute(hdrNode, "backgroundimage");
						}

						if (bgColor == string.Empty)
						{
							bgColor = GetAttribute(hdrNode, "bgcolor");
						}
					}
				}

				if (bgImg != string.Empty)
				{
					m_sBackgroundImage = bgImg;
				}

				if (bgColor != string.Empty)
				{
					m_sHeaderColor = bgColor;
				}

				if (hdrNode != null)
				{
					// These four overrides test that the attribute is present, not that it is
					// non-empty, so an explicitly empty attribute clears the value to an empty
					// string.
					if (hdrNode.Attributes["homelinkURL"] != null)
					{
						string sVal = GetAttribute(hdrNode, "homelinkURL");					
						m_sHomeLinkURL = sVal;
					}

					if (hdrNode.Attributes["homelinkImage"] != null)
					{
						m_sHomeLinkImage = GetAttribute(hdrNode, "homelinkImage");
					}

					if (hdrNode.Attributes["aboutlinkURL"] != null)
					{
						m_sAboutLinkURL = GetAttribute(hdrNode, "aboutlinkURL");
					}

					if (hdrNode.Attributes["aboutlinkImage"] != null)
					{
						m_sAboutLinkImage = GetAttribute(hdrNode, "aboutlinkImage");
					}						
				}

			}
			catch
			{
				// nothing; use the defaults
			}
		}
		
		private string GetAttribute(XmlNode node, string reqAttr)
		{
			string sValue = string.Empty;
			if (node.Attributes[reqAttr] != null)
			{
				sValue = node.Attributes[reqAttr].Value;
			}

			return sValue;
		}

		/// <summary>
		/// Returns an empty string unless ProductName equals "DALSALOR". In that case it returns
		/// one cell holding a link that opens in a new window, followed by a spacer cell.
		/// </summary>
		public string RenderConsoleLink()
		{
			StringBuilder sb = new StringBuilder();			
            string sProduct = ConfigurationManager.AppSettings["ProductName"];
			string sLDSMURL = string.Empty;
			if (sProduct == "DALSALOR")
			{
                sLDSMURL = L10n.GetString("frm_mainhdr.ldsmURL");

                sb.Append("<td class=links valign=middle nowrap>");
                sb.AppendFormat("<a href=\"{0}\" class=links target=_blank><img src=\"img/hdr_mgdsktp.gif\" border=0 width=18 height=18 hspace=2 align=absmiddle>", sLDSMURL);
                sb.Append(L10n.GetString("frm_mainhdr.launchLDSM"));
                sb.Append("</a></td><td>&nbsp;&nbsp;</td>");
			}
			return sb.ToString();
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
