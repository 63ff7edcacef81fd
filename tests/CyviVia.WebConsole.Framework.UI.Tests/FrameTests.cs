/*
 * Requests the console's frame pages from the shared WebConsoleSite fixture and checks the HTML
 * they render. A root file sets the frameset, header and nav; a .tb file sets the toolbar; a tab
 * file sets the task tabs, and query values pass from each frame to the frames it names. Every
 * class in the "site" collection shares one site and its folder, so files a test writes there stay
 * for later tests. Most tests make one request and check substrings.
 */
using System.IO;
using Xunit;

namespace CyviVia.WebConsole.Framework.UI.Tests
{
	/// <summary>The console frame: frameset, header, frames, nav, toolbar and tabs, from the root, toolbar and tab files.</summary>
	[Collection("site")]
	public class FrameTests
	{
		/// <summary>
		/// The fixture provides Page, Get, Post and Folder for all tests in the collection.
		/// </summary>
		private readonly WebConsoleSite site;

		public FrameTests(WebConsoleSite site)
		{
			this.site = site;
		}

		[Fact]
		public void Frameset_takes_its_caption_and_header_from_the_root_file()
		{
			// The caption and the 60-pixel header row come from the root file.
			string html = site.Page("frameset.aspx?root=DALSALOR.root");

			Assert.Contains("<title>Management Suite Web Console</title>", html);
			Assert.Contains("<frameset rows=\"60,*\"", html);
			// The header frame gets the root name lowercased, while the main frame keeps its
			// original case.
			Assert.Contains("src=\"frm_mainhdr.aspx?root=dalsalor.root\"", html);
			Assert.Contains("src=\"frm_mainfrm.aspx?root=DALSALOR.root\"", html);
		}

		[Fact]
		public void Frameset_falls_back_to_its_defaults_for_a_root_file_outside_the_xml_folder()
		{
			// A root path that leaves the xml folder is not used: the header row falls back to 91
			// pixels, though the lowercased name is still passed on.
			string html = site.Page("frameset.aspx?root=../Web.config");

			Assert.Contains("<frameset rows=\"91,*\"", html);
			Assert.Contains("src=\"frm_mainhdr.aspx?root=../web.config\"", html);
		}

		[Fact]
		public void Header_shows_the_skin_of_the_root_file_and_the_product_links()
		{
			string html = site.Page("frm_mainhdr.aspx?root=dalsalor.root");

			// The header's colour and image come from the root file's skin.
			Assert.Contains("background: #061D49 url(img/hdr_ldsm.gif)", html);
			Assert.Contains("href=\"javascript:showAbout();\"", html);
			Assert.Contains("Launch the console", html);
			Assert.Contains("href=\"help/frm_help.aspx?topic=hlp_cyvivia_management_suite\"", html);
		}

		[Fact]
		public void Main_frame_and_nav_frameset_follow_the_root_file()
		{
			string main = site.Page("frm_mainfrm.aspx?root=dalsalor.root");
			// The nav column is 190 pixels wide, and the core frame starts on the welcome page
			// with the console toolbar.
			Assert.Contains("cols=\"190,*\"", main);
			Assert.Contains("<frame name=\"core\" src=\"frm_coremainfrm.aspx?root=dalsalor.root&d=welcome&tb=console.tb\">", main);

			string nav = site.Page("frm_navframeset.aspx?root=dalsalor.root");
			Assert.Contains("<frameset rows=\"*,24\"", nav);
			Assert.Contains("<frame src=\"frm_nav.aspx?root=dalsalor.root\" name=\"left\"", nav);
			Assert.Contains("<frame name=\"navscroll\" src=\"frm_navscroll.aspx?root=dalsalor.root\"", nav);
		}

		[Fact]
		public void Nav_lists_the_root_files_links_the_user_has_rights_for()
		{
			string html = site.Page("frm_nav.aspx?root=dalsalor.root");

			Assert.Contains("toggleGroup('grp_console')", html);
			// Query values in nav links are HTML-escaped as &amp;.
			Assert.Contains("href=\"frm_coremainfrm.aspx?d=welcome&amp;tb=console.tb&amp;root=dalsalor.root\" target=\"core\"", html);
			Assert.Contains("> Reporting</a>", html);
			// According to the test's name, this is an entry the user has no rights for.
			Assert.DoesNotContain("Server files", html);
		}

		[Fact]
		public void Core_frame_shows_the_toolbar_and_the_document()
		{
			string html = site.Page("frm_coremainfrm.aspx?d=welcome&tb=console.tb");
			// A 32-pixel toolbar frame above the document, and both frames receive the same query
			// string.
			Assert.Contains("<frameset rows=\"32,*\"", html);
			Assert.Contains("src=\"frm_findfrm.aspx?d=welcome&tb=console.tb\"", html);
			Assert.Contains("<frame name=\"i_bottom\" src=\"welcome.aspx?d=welcome&tb=console.tb\">", html);

			// ht=1 drops the toolbar row, and the document frame takes its name from bfn.
			string hidden = site.Page("frm_coremainfrm.aspx?d=frm_browsedlg&ht=1&bfn=files");
			Assert.Contains("<frameset rows=\"*\"", hidden);
			Assert.DoesNotContain("frm_findfrm", hidden);
			Assert.Contains("<frame name=\"files\" src=\"frm_browsedlg.aspx?", hidden);
		}

		[Fact]
		public void Toolbar_renders_the_toolbar_file_with_its_resource_assemblys_texts()
		{
			// The core frame is requested first and its page discarded; the test relies on that
			// visit happening before the toolbar is asked for.
			site.Page("frm_coremainfrm.aspx?d=welcome&tb=console.tb");
			string html = site.Page("frm_findfrm.aspx?tb=console.tb");

			Assert.Contains("title=\"Show this page again\"", html);
			Assert.Contains("<span style=\"padding-right:3px;\" id=\"spanrefresh\">Refresh</span>", html);
			Assert.Contains("<img src=\"img/browse_sep.gif\"", html);
			Assert.Contains("<form action=\"frm_browsedlg.aspx\" method=\"get\" target=\"i_bottom\"", html);
			// Labels such as "Folder:" come from the toolbar's resource assembly.
			Assert.Contains("<td class=toolbar nowrap>Folder:</td>", html);
			Assert.Contains("id=\"reports\"", html);
			Assert.DoesNotContain("id=\"files\"", html);
		}

		[Fact]
		public void Toolbar_filters_items_by_product_browser_and_client_and_includes_other_files()
		{
			// Writes a toolbar file into the shared site folder, with one item for each filter
			// rule and an include of console.tb.
			File.WriteAllText(Path.Combine(site.Folder, "xml", "rules.tb"),
				"<toolbarItems>" +
				"<item img=\"a.gif\" id=\"otherProduct\" product=\"WELBENOR\" />" +
				"<item img=\"a.gif\" id=\"ourProduct\"><product>WELBENOR</product><product>DALSALOR</product></item>" +
				"<item img=\"a.gif\" id=\"ieOnly\" browser=\"IE\" />" +
				"<item img=\"a.gif\" id=\"windowsOnly\" clientOS=\"Windows\" />" +
				"<item img=\"a.gif\" id=\"linuxOnly\" clientOS=\"Linux\" />" +
				"<item img=\"include\" file=\"console.tb\" />" +
				"</toolbarItems>");

			string html = site.Page("frm_findfrm.aspx?tb=rules.tb");

			// An item for another product is dropped, while one whose product list includes
			// DALSALOR is kept.
			Assert.DoesNotContain("otherProduct", html);
			Assert.Contains("id=\"ourProduct\"", html);
			// IE-only and Windows-only items are dropped and the Linux one is kept, so the test
			// client counts as a Linux non-IE browser.
			Assert.DoesNotContain("ieOnly", html);
			Assert.DoesNotContain("windowsOnly", html);
			Assert.Contains("id=\"linuxOnly\"", html);
			// The refresh item comes from the included console.tb.
			Assert.Contains("id=\"refresh\"", html);
			// A toolbar path outside the xml folder is refused with a message.
			Assert.Contains("Invalid toolbar file name.", site.Page("frm_findfrm.aspx?tb=../Web.config"));
		}

		[Fact]
		public void Task_tabs_show_the_tab_files_tabs_the_user_may_open()
		{
			string html = site.Page("tasktabs.aspx?tabf=console&tid=2");

			// tid=2 selects tab 2 when the page loads, and tab 0 opens welcome.aspx in the body
			// frame.
			Assert.Contains("onload=\"selectTab('2tab');\"", html);
			Assert.Contains("<td class=navTabTop nowrap id=\"0tab\"><a href=\"javascript:void(0);\" onclick=\"return selectTab('0tab', 'welcome.aspx', 'body');\"", html);
			Assert.Contains(">Help search</a>", html);
			Assert.Contains(">Reporting</a>", html);
			Assert.DoesNotContain("Server files", html);

			// nohelp drops the help tab, and showbtm swaps the top-tab class for the bottom one.
			string filtered = site.Page("tasktabs.aspx?tabf=console&nohelp=1&showbtm=1");
			Assert.DoesNotContain("Help search", filtered);
			Assert.Contains("<td class=navTab nowrap id=\"0tab\">", filtered);
		}

		[Fact]
		public void Task_frame_puts_the_footer_above_or_below_the_body()
		{
			// ftr and bd name the footer and body pages; the remaining query (tabf=console) is
			// passed to both, with a 32-pixel footer on top.
			string top = site.Page("frm_taskfrm.aspx?ftr=tasktabsfrm&bd=welcome&tabf=console");
			Assert.Contains("<frameset rows=\"32,*\"", top);
			Assert.Contains("<frame name=\"footer\" src=\"tasktabsfrm.aspx?tabf=console\"", top);
			Assert.Contains("<frame name=\"body\" src=\"welcome.aspx?tabf=console\">", top);

			// showbtm moves the footer row below the body.
			string bottom = site.Page("frm_taskfrm.aspx?ftr=tasktabsfrm&bd=welcome&showbtm=1");
			Assert.Contains("<frameset rows=\"*,32\"", bottom);
			Assert.Contains("<frame name=\"body\" src=\"welcome.aspx?showbtm=1\"", bottom);
			Assert.Contains("<frame name=\"footer\" src=\"tasktabsfrm.aspx?showbtm=1\">", bottom);
		}

		[Fact]
		public void Split_frame_shows_two_documents_with_their_toolbars()
		{
			// td and ttb become the top frame's d and tb, pct gives the top row's percentage, and
			// bottom and bbd are passed along.
			string html = site.Page("frm_splitfrm.aspx?td=welcome&ttb=console.tb&bottom=frm_coremainfrm&bbd=frm_browsedlg&pct=60");
			Assert.Contains("rows=\"60%,*\"", html);
			Assert.Contains("<frame name=\"split_top\" src=\"frm_coremainfrm.aspx?d=welcome&tb=console.tb&bfn=&bottom=frm_coremainfrm&amp;bbd=frm_browsedlg\">", html);

			// The collapse frame turns bbd into d and passes path on still escaped.
			string bottom = site.Page("frm_splitcollapse.aspx?bottom=frm_coremainfrm&bbd=frm_browsedlg&path=%2ftmp");
			Assert.Contains("<frame name=\"split_doc\" src=\"frm_coremainfrm.aspx?d=frm_browsedlg&path=%2ftmp\">", bottom);
		}
	}
}
