/*
 * Frameset page that exposes layout values from its base page's root object, falling back to
 * defaults when they are empty, and builds the browser caption. The caption comes first from the
 * agent skin's config file, then from the root object's skin caption. Last comes a localized
 * string chosen by the ProductName application setting.
 */
using System;
using System.Web;
using System.Xml;
using CyviVia.WebConsole.Controls;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Utils;
using System.Configuration;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frameset.
	/// </summary>
	public class frameset : frm_framesetbasepage
	{

		public string productName
		{
			// AppSettings.Get returns null for a missing key, and ToString then throws
			// NullReferenceException.
			get { return ConfigurationManager.AppSettings.Get("ProductName").ToString(); }
		}

		public string hdrHeight
		{
			get 
			{
				string strHdrHeight = root.headerheight;
				// Only an empty string triggers the default; a null value is returned unchanged.
				if (strHdrHeight == string.Empty)
				{
					strHdrHeight = "91";
				}

				return strHdrHeight;
			}
		}

		public string headerFile
		{
			get 
			{
                string strHdrFile = root.headerFile;
                if (strHdrFile == string.Empty)
                {
                    strHdrFile = "frm_mainhdr.aspx";
                }

                return strHdrFile;
			}
		}

		public string RootFile
		{
			get
			{
				if (Request.QueryString["root"] != null)
				{
					// The value is lowercased; when it is absent, a fixed default root file name
					// is used.
					return Request.QueryString["root"].ToLower();
				}
				else
				{
					return "dalsalor.root";
				}
			}
		}

		/// <summary>
		/// Returns the browser caption for the current agent taking skins into account
		/// Also searches the root file to confirm it has a browser caption, and if not uses the default.
		/// </summary>
		public string getBrowserCaption()
		{
			string strBrowserCaption = string.Empty;
			// Every step, fallbacks included, sits inside the try. Any exception, such as a
			// non-numeric cidn or an unreadable config file, ends the search and returns whatever
			// caption was found so far, which is often empty.
			try
			{
				// The skin file is consulted only when both cidn and m are present, and cidn must
				// then parse as an integer.
				if(Request.QueryString["cidn"] != null && Request.QueryString["m"] != null)
				{
					string strSkinConfig = CyviVia.WebConsole.Common.Skinner.GetAgentSkinPath(Request.QueryString["cidn"] == null ? -1 : Convert.ToInt32(Request.QueryString["cidn"]), @"xml/config.xml");
					if(strSkinConfig != string.Empty)
					{
						XmlDocument skinConfigDoc = new XmlDocument();
						// The skin path is mapped to a physical file and the caption is the inner
						// text of configuration/browsercaption; a missing node leaves the caption
						// empty so the next fallbacks apply.
						skinConfigDoc.Load(Request.MapPath(strSkinConfig));
						XmlNode skinnedRegNode = skinConfigDoc.SelectSingleNode("configuration/browsercaption");
						if(skinnedRegNode != null)
						{
							strBrowserCaption = skinnedRegNode.InnerText;
						}
					}
				}
                if (strBrowserCaption == string.Empty)
                {
                    strBrowserCaption = root.skinBrowserCaption;
                }
				if(strBrowserCaption == string.Empty)
                {
					if(productName == "WELBENOR")
					{
						strBrowserCaption = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_frameset.LSMbrowsercaption");
					}
                    else if(productName == "DALSALOR")
                    {
                        strBrowserCaption = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_frameset.LDMSbrowsercaption");
                    }
					else
					{
						strBrowserCaption = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_frameset.browsercaption");
					}
				}
			}
			catch(Exception)
			{
			}
			return strBrowserCaption;
		}

        public string getL10nString(string strName)
        {
            return CyviVia.WebConsole.Framework.Business.L10n.GetString(strName);
        }
        private void Page_Load(object sender, System.EventArgs e)
        {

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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
