/*
 * Server-side folder browser: OnRequest works out which directory to show from query values, then
 * lists its subfolders and files as HTML table rows that RenderList writes into the response. The
 * path starts at c:\ and becomes path if that folder exists, or its parent otherwise. Next it
 * becomes bPath when given, and finally op=navigate appends newDir or op=uplevel removes the last
 * segment. Names are HTML-encoded, and a listing failure appends a localized cannot-browse
 * message.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CyviVia.WebConsole.Controls;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Framework.Business;
using CyviVia.WebConsole.Security;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_browsedlg.
	/// </summary>
	public class frm_browsedlg : CyviVia.WebConsole.Common.WebConsolePage
	{
		/// <summary>
		/// Filled during OnRequest, so RenderList must run after it to have content.
		/// </summary>
		private StringBuilder sbEntries = new StringBuilder();
		private string sPath = @"c:\";
		private static readonly string sSep = System.IO.Path.DirectorySeparatorChar.ToString();

		public string Path
		{
			get { return sPath; }
			set { sPath = value; }
		}

		public string CurrentDir
		{
			get 
			{
				if (Request.QueryString["dir"] != null)
				{
					return Request.QueryString["dir"];
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string NewDir
		{
			get
			{
				if (Request.QueryString["newDir"] != null)
				{
					return Request.QueryString["newDir"];
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string Operation
		{
			get
			{
				if (Request.QueryString["op"] != null)
				{
					return Request.QueryString["op"];
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string InputPath
		{
			get
			{
				if (Request.QueryString["bPath"] != null)
				{
					return Request.QueryString["bPath"];
				}
				else
				{
					return string.Empty;
				}
			}
		}

		protected override void OnRequest()
		{
			int index = 0;

			//in case we are not navigating, are we trying to navigate to a different folder?
			if (Request.QueryString["path"] != null)
			{
				string sTempPath = Request.QueryString["path"];
				//Need to do this because picking a root drive will yield No folder structure.
				//This is difference in searching with Directory or File object in .Net
				//Directory doesnt require a trailing '\' while File objects does.
				if(sTempPath.Equals("C:"))
					sTempPath += "\\";

				if(Directory.Exists(sTempPath)) 
				{
					sPath = sTempPath; 
				}
				else
				{
					// For a missing folder the last segment is dropped, so C:\Data\Old becomes
					// C:\Data. A value that ends in the separator, or has no separator after its
					// first character, keeps the current path.
					index = sTempPath.LastIndexOf(sSep);
					if(index != sTempPath.Length - 1 && index > 0)
					{
						sPath = sTempPath.Substring(0, index);
					}
					// Keeps a drive root's trailing separator: C:\Missing is cut to C: and then
					// becomes C:\.
					if (sPath.LastIndexOf(sSep) < 0)
					{
						sPath += sSep;
					}
				}
			}
			//Or if a new path was entered... navigate to that...
			if(InputPath != string.Empty && InputPath != Path)
			{
				sPath = InputPath;
			}
			//Are we navigating to a different folder?
			if (Operation == "navigate")
			{
				// A separator is added only when the path lacks one, so C:\ plus Sub gives C:\Sub
				// and C:\Data plus Sub gives C:\Data\Sub. An empty newDir leaves the path ending
				// in the separator.
				if (sPath.LastIndexOf(sSep) != sPath.Length - 1)
				{
					sPath += sSep;
				}
				sPath += NewDir;
			}
			else if (Operation == "uplevel")
			{
				// The last segment is trimmed: C:\Data\Sub becomes C:\Data, and C:\Data becomes C:
				// and then C:\. C:\ stays unchanged because its only separator is the last
				// character.
				index = sPath.LastIndexOf(sSep);
				if(index != sPath.Length - 1 && index > 0)
				{
					sPath = sPath.Substring(0, index);
				}
				if (sPath.IndexOf(sSep) < 0)
				{
					sPath += sSep;
				}
			}
			// Rows appended before a failure stay in place, and the error message follows them.
			try
			{
				string sRelative;
				string sName;
				//Display each Folder that we can and generate a List of entries to display 				
               
				string[] sDirs = Directory.GetDirectories(sPath);
				foreach (string sEntry in sDirs)
				{
					// GetDirectories returns full paths that start with sPath, so the rest is the
					// entry name, with a leading separator when sPath had no trailing one.
					sRelative = sEntry.Substring(sPath.Length);
					if(sRelative[0].Equals(System.IO.Path.DirectorySeparatorChar))
						sName = sRelative.Substring(1);
					else
						sName = sRelative;
					sbEntries.AppendFormat("<tr><td class=itemNot type=directory value=\"{0}\"><img src=\"img/folder.gif\" border=0 width=18 height=18 align=absmiddle>&nbsp;{0}</td></tr>\n", HttpUtility.HtmlEncode(sName));
				}
				//Display each file that we can and generate a List of entries to display
				string[] sFiles = Directory.GetFiles(sPath);
				foreach (string sEntry in sFiles)
				{
					sRelative = sEntry.Substring(sPath.Length);
					if(sRelative[0].Equals(System.IO.Path.DirectorySeparatorChar))
						sName = sRelative.Substring(1);
					else
						sName = sRelative;
					sbEntries.AppendFormat("<tr><td class=itemNot type=file value=\"{0}\"><img src=\"img/file.gif\" border=0 width=18 height=18 align=absmiddle>&nbsp;{0}</td></tr>\n", HttpUtility.HtmlEncode(sName));
				}
			}
			catch
			{
				//Over site on permissions. If you don't have permission to browse this folder
				//Display an error message.
				sbEntries.AppendFormat(CyviVia.WebConsole.Framework.Business.L10n.GetString("frm_browsedlg.cannotBrowse"), HttpUtility.HtmlEncode(sPath));
			}
		}

		protected override void OnPostBack()
		{
		}

		#region Page Methods
		public string GetL10nString(string sID)
		{
			return CyviVia.WebConsole.Framework.Business.L10n.GetString(sID);
		}
		
		public void RenderList()
		{
			Response.Write(sbEntries.ToString());
		} 
		#endregion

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

		}
		#endregion
	}
}
