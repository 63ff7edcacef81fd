using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Controls;
using CyviVia.WebConsole.Security;
using CyviVia.WebConsole.Utils;
using Microsoft.Win32;
using System.Configuration;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_about.
	/// </summary>
	public class frm_about : System.Web.UI.Page
	{

		public string InstallTitle
		{
			get{ return m_InstallTitle; }
		}

		public string InstallTitlePic
		{
			get { return m_InstallTitlePic; }
		}

		public string InstallBuildVersion
		{
			get{ return m_InstallBuildVersion; }
		}

		public string InstallInfo
		{
			get{ return m_InstallInfo; }
		}

		public string InstallInfoHref
		{
			get{ return m_InstallInfoHref; }
		}

		//This helps us build an info link for WELBENOR and DALSALOR without changing the l10n resource.
		public string InstallInfoText
		{
			get { return "http://www.productsite.example/Products/DALSALOR"; }
		}

		public string productName
		{
			get { return ConfigurationManager.AppSettings.Get("ProductName").ToString(); }
		}

		public string Copyright
		{
			get { return m_Copyright; }
		}

		public string CopyrightSm
		{
			get { return m_CopyrightSm; }
		}

		#region readonly Properties
		/// <summary>
		/// The backing fields start empty and are written only by Page_Load.
		/// </summary>
		private string m_InstallBuildVersion = string.Empty;
		private string m_InstallTitle = "";
		private string m_InstallTitlePic = "";
		private string m_InstallInfo = "";
		private string m_InstallInfoHref = "";
		private string m_Copyright = string.Empty;
		private string m_CopyrightSm = string.Empty;

		#endregion Properties
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The comparison is exact and case-sensitive, so only the value default fills the
			// properties.
			if (Skinner.Skin == "default")
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// The registry reads are wrapped so that any failure, such as missing permission,
				// is swallowed and the text built so far is kept.
				try
				{ 
					RegistryKey rkVer = Registry.LocalMachine.OpenSubKey
						("SOFTWARE\\CyviVia\\ManagementSuite\\Setup\\Version");
					if(rkVer != null)
					{
						object objVersion = rkVer.GetValue("ProductVersion");
						if(objVersion != null)
						{
							// The localized version string is used as a format with the product
							// version as its argument; a missing ProductVersion value formats the
							// localized none text instead.
							sb.AppendFormat(CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_about.versionString"), 
								objVersion.ToString());
						}
						else
						{
							sb.AppendFormat(CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_about.versionString"), 
								CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_about.noneString"));
						}
						// The installed-patches heading is written only when the version key
						// exists.
						sb.AppendFormat(CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_about.installedPatches"));
						rkVer.Close();
					}

					rkVer = Registry.LocalMachine.OpenSubKey
						("SOFTWARE\\CyviVia\\ManagementSuite\\Setup\\Version\\Patches");
					if(rkVer != null)
					{
						// Each patch becomes a line break, the value name, a colon and its data,
						// so value P1 with data 7 gives <br>P1 : 7; values whose data is null are
						// skipped.
						string[] strPatches = rkVer.GetValueNames();
						if(strPatches != null)
						{
							object[] objPatches = new object[strPatches.Length];
							for(int i = 0; i < strPatches.Length; i++)
							{
								objPatches[i] = rkVer.GetValue(strPatches[i]);
								if(objPatches[i] != null)
								{
									sb.AppendFormat("<br>{0} : {1}", strPatches[i], objPatches[i]);
								}
							}
							rkVer.Close();
						}
					}
					else
					{
						// When the patches key is absent, the none text is appended instead of a
						// list.
						sb.AppendFormat(CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_about.noneString"));
					}
				}
				catch{}
				
				m_InstallBuildVersion = sb.ToString();
				m_InstallInfo = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_frameset.helpinfotext");
				// Any ProductName other than the two recognised values takes the last branch.
				if(productName == "WELBENOR")
				{
					m_InstallTitle = "System Manager";			
					m_InstallTitlePic = "about/img/LSMtitlepic.jpg";
					m_InstallInfoHref = "http://www.productsite.example/Products/System/";
				}
				else if(productName == "DALSALOR")
				{
					m_InstallTitle = "Management Console";
					m_InstallTitlePic = "about/img/DALSALORTitlePic.png";
					m_InstallInfoHref = "http://www.productsite.example/products/management-suite";
				}
				else
				{
					m_InstallTitle = "Server Manager";
                    m_InstallTitlePic = "about/img/EVVEVELTitlePic.jpg";
					m_InstallInfoHref = "http://www.productsite.example/Products/Server/";
				}
			
				//copyright type
				m_Copyright = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_about.copyright");
				m_CopyrightSm = CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_about.copyrightsm");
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
