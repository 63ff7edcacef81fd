/*
 * Builds the help table of contents from the HTML Help .HHC files in the application's help
 * folder, then in its OEM subfolder, and emits the tree as literal HTML into TopicTree.
 * LoadHelpFiles opens an outer table and threads a running group counter through the ShowHHC
 * calls, so every collapsible group across all files gets a distinct div id. ShowHHC scans each
 * file line by line. For each list item it hands the same stream to ParseCHMObject, which collects
 * the item's param lines via GetNameValuePair.
 */
namespace CyviVia.WebConsole.Framework.UI.Help
{
	using System;
	using System.IO;
	using System.Web.UI;
	using System.Collections.Specialized;
	using System.Text.RegularExpressions;
	using CyviVia.WebConsole.Framework.Business;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Interface for Contents page.
	/// </summary>
	public class frm_parse : System.Web.UI.Page
	{
		protected PlaceHolder TopicTree;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			string Path = Request.ServerVariables.Get("APPL_PHYSICAL_PATH") + @"help";

			LoadHelpFiles(Path);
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

		private void LoadHelpFiles(string path)
		{
			
			DirectoryInfo root = new DirectoryInfo(path);
			DirectoryInfo oem = new DirectoryInfo(path + "/OEM");
			
			TopicTree.Controls.Add(new LiteralControl("<table border=0 cellpadding=1 cellspacing=0>\r\n"));

			int divcount = 0;

			// Root files link to their topics without a prefix, while the OEM pass gives subpath
			// OEM so its links point into that folder. divcount carries over from call to call, so
			// ids never repeat between files.
			foreach(FileInfo f in root.GetFiles("*.HHC"))
			{
				divcount = ShowHHC(f.FullName, divcount, "");
			}
			
			if(oem.Exists)
			{
				foreach(FileInfo f in oem.GetFiles("*.HHC"))
				{
					divcount = ShowHHC(f.FullName, divcount, "OEM");
				}
			}

			TopicTree.Controls.Add(new LiteralControl("</table>\r\n"));
		}

		 private int ShowHHC(string fileName, int divoffset, string subpath)
		{
			NameValueCollection NameCol = new NameValueCollection(3);
			int  DepthCount;
			int divcount = divoffset;
			string DisplayName = "";
			string LocalFile = "";

			if (System.IO.File.Exists(fileName))
			{
				System.IO.StreamReader oFile = System.IO.File.OpenText(fileName);
				string sLine;
				// DepthCount tracks how deeply <UL> tags are nested, matched case-insensitively
				// anywhere in a line. The top-level list has no wrapper here, so a closing </UL>
				// emits the book's closing table and div only while the depth is still above zero
				// after decrementing.
				DepthCount = 0;

				while ((sLine = oFile.ReadLine()) != null)
				{
					//Search for Header Element
					if (sLine.ToUpper().IndexOf("<UL>") >= 0)
						DepthCount = DepthCount + 1;
					else if (sLine.ToUpper().IndexOf("</UL>") >= 0)
					{
						DepthCount = DepthCount - 1;
						if (DepthCount > 0)
						{
							TopicTree.Controls.Add(new LiteralControl("</table></div></td></tr>\r\n"));							
						}
					}
					else if (sLine.ToUpper().IndexOf("<LI>") >= 0)
					{
						// The item's param lines are read from the same reader, so on return the
						// stream sits past its </OBJECT> line. Keys arrive upper-cased, hence NAME
						// and LOCAL.
						NameCol.Clear();
						ParseCHMObject(oFile, NameCol);
						DisplayName = NameCol.Get("NAME");

						// An item without a Name param is skipped. An item with a Local param
						// becomes a topic link that opens frm_helpredir.aspx in the topic frame.
						// An item without one becomes a book: a toggle link plus a hidden div
						// holding a nested table, which is closed at the matching </UL>.
						if (DisplayName != null)
						{							
							LocalFile = NameCol.Get("LOCAL");

							if(LocalFile != null)
							{
								// For example, Local intro.htm read from the OEM folder becomes
								// OEM/intro.htm.
								LocalFile = (subpath!="") ? subpath + "/" + LocalFile : LocalFile;

								TopicTree.Controls.Add(new LiteralControl("<tr><td nowrap><img src=\"images/topic.gif\" align=\"absmiddle\" border=\"0\" hspace=2>\r\n"));
								TopicTree.Controls.Add(new LiteralControl("<a href=\"frm_helpredir.aspx?topic=" + LocalFile + "&context=contents\" target=\"topic\">" + DisplayName + "</a></td></tr>\r\n"));
                            }
							else
							{
								TopicTree.Controls.Add(new LiteralControl("<tr><td nowrap><img src=\"images/book1.gif\" align=\"absmiddle\" hspace=2 border=\"0\" id=\"" + divcount + "img\">\r\n"));
								TopicTree.Controls.Add(new LiteralControl("<a href=\"javascript:toggleGroup('div" + divcount + "', '" + divcount + "img');\">" + DisplayName + "</a></td></tr>\r\n"));
								TopicTree.Controls.Add(new LiteralControl("<tr><td><div id=\"div" + divcount + "\" class=groupDiv style=\"visibility:hidden\">\r\n"));
								TopicTree.Controls.Add(new LiteralControl("<table border=0 cellpadding=1 cellspacing=0>"));
								// Book ids are div{n} and {n}img, and incrementing after each book
								// keeps them unique. The final count is returned so the next file
								// continues from it.
								divcount ++;
							}
						}
					}
				}

				oFile.Close();
			}

			return divcount;
		}
		/// <summary>
		/// Method to parse a CHM formatted HTML OBJECT entry for it's name/value pair.
		/// </summary>
		/// <param name="stream">The Strea to parse from.</param>
		/// <param name="NameCol">NameValueCollection to save the name/value pair.</param>
		private void ParseCHMObject(StreamReader stream, NameValueCollection NameCol)
		{
			string sLine;

			// Every line before the first one containing </OBJECT> (any case) is parsed, and the
			// closing line is read but not parsed. The stream must reach such a line before it
			// ends.
			for(sLine = stream.ReadLine(); sLine.ToUpper().IndexOf("</OBJECT>") < 0; sLine = stream.ReadLine())
			{
				GetNameValuePair(sLine, NameCol);
			}
		}

		private void GetNameValuePair(string strSource, NameValueCollection NameCol)
		{
			// For the line <param name="Local" value="intro.htm">, the first pattern captures
			// Local and the second captures intro.htm, so LOCAL maps to intro.htm. A line with an
			// empty name capture adds nothing. A name without a matching value stores an empty
			// string.
			Regex localRegex = new Regex("\\sname\\s*=\\s*\"(.*)\"\\s",RegexOptions.IgnoreCase|RegexOptions.Compiled);
			Match localMatch = localRegex.Match(strSource);

			Regex remoteRegex = new Regex("\\svalue\\s*=\\s*\"(.*)\">",RegexOptions.IgnoreCase|RegexOptions.Compiled);
			Match remoteMatch = remoteRegex.Match(strSource);

			if(localMatch.Groups[1].ToString().Length > 0)
			{
				NameCol.Add(localMatch.Groups[1].ToString().ToUpper(), remoteMatch.Groups[1].ToString());
			}
		}

		#region Localizations
		public string getL10nString(string strName)
		{
			return CyviVia.WebConsole.Framework.Business.L10n.GetString(strName);
		}
		#endregion

	}
}
