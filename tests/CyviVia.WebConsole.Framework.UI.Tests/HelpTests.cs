/*
 * Requests the help centre's pages from the shared site: its frames, the contents built from .HHC
 * files, topic redirects, and search. The topic named in the first request flows into each frame's
 * URL. One test writes an OEM contents file into the shared site folder, where it stays for later
 * tests.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using Xunit;

namespace CyviVia.WebConsole.Framework.UI.Tests
{
	/// <summary>The help centre: its frames, contents from the .HHC files, topic redirects and the search.</summary>
	[Collection("site")]
	public class HelpTests
	{
		private readonly WebConsoleSite site;

		public HelpTests(WebConsoleSite site)
		{
			this.site = site;
		}

		[Fact]
		public void Help_centre_opens_the_contents_on_the_topic_asked_for()
		{
			// The topic is passed on to both the header and the body frame.
			string frames = site.Page("help/frm_help.aspx?topic=hlp_cyvivia_management_suite");
			Assert.Contains("<frame name=\"helpheader\" src=\"frm_helpheader.aspx?topic=hlp_cyvivia_management_suite\"", frames);
			Assert.Contains("<frame name=\"body\" src=\"frm_contents.aspx?topic=hlp_cyvivia_management_suite\">", frames);

			string header = site.Page("help/frm_helpheader.aspx?topic=hlp_cyvivia_management_suite");
			// The Contents tab starts selected and reloads the same topic.
			Assert.Contains("<td class=navTabTopSel nowrap id=tab0><a href=\"javascript:selectTab('tab0', 'frm_contents.aspx?topic=hlp_cyvivia_management_suite');\" class=tabLink>Contents</a>", header);
			Assert.Contains(">Search</a>", header);

			string contents = site.Page("help/frm_contents.aspx?topic=hlp_cyvivia_management_suite");
			// The contents frame adds ".htm" to the topic and sends it through the redirect page.
			Assert.Contains("<frame name=\"topic\" src=\"frm_helpredir.aspx?topic=hlp_cyvivia_management_suite.htm\">", contents);
		}

		[Fact]
		public void Contents_list_the_books_and_topics_of_the_help_and_OEM_files()
		{
			// An OEM contents file with one topic; its Local path is expected to come out prefixed
			// with "OEM/".
			Directory.CreateDirectory(Path.Combine(site.Folder, "help", "OEM"));
			File.WriteAllText(Path.Combine(site.Folder, "help", "OEM", "Partner.HHC"),
				"<UL>\n<LI> <OBJECT type=\"text/sitemap\">\n<param name=\"Name\" value=\"Partner notes\">\n<param name=\"Local\" value=\"notes.htm\">\n</OBJECT>\n</UL>\n");

			string html = site.Page("help/frm_parse.aspx");

			// Books are numbered in order, and the first one toggles div0 and 0img.
			Assert.Contains("<a href=\"javascript:toggleGroup('div0', '0img');\">Web console</a>", html);
			Assert.Contains("<a href=\"frm_helpredir.aspx?topic=topics/toolbar.htm&context=contents\" target=\"topic\">Toolbar</a>", html);
			Assert.Contains("<a href=\"frm_helpredir.aspx?topic=OEM/notes.htm&context=contents\" target=\"topic\">Partner notes</a>", html);
		}

		[Fact]
		public void Topic_links_open_the_topic_or_the_no_help_page()
		{
			// Get returns the redirect itself, so the status and Location can be checked.
			HttpResponseMessage found = site.Get("help/frm_helpredir.aspx?topic=topics/toolbar.htm&subtopic=form");
			Assert.Equal(HttpStatusCode.Found, found.StatusCode);
			// subtopic becomes the fragment, and the path is rooted at /help/.
			Assert.Equal("/help/topics/toolbar.htm#form", found.Headers.Location.OriginalString);

			HttpResponseMessage missing = site.Get("help/frm_helpredir.aspx?topic=topics/none.htm");
			// A topic file that does not exist redirects to the no-help page naming that file.
			Assert.Equal("/help/frm_nohelp.aspx?f=topics/none.htm", missing.Headers.Location.OriginalString);
		}

		[Fact]
		public void Search_finds_the_topics_holding_every_word_best_first()
		{
			// Every word must appear: toolbar.htm holds both words and is listed, while
			// navigation.htm is not.
			string html = site.Page("help/frm_searchres.aspx?searchText=toolbar%20folder");
			Assert.Contains("<a href=\"topics/toolbar.htm\" class=\"srchRes\" target=topic>Toolbar</a>", html);
			Assert.DoesNotContain("navigation.htm", html);

			string ranked = site.Page("help/frm_searchres.aspx?searchText=navigation");
			// A better match comes first; the page is passed as the failure message.
			Assert.True(ranked.IndexOf("topics/navigation.htm") < ranked.IndexOf("hlp_cyvivia_management_suite.htm"), ranked);

			Assert.Contains("No topics found for: nowhere", site.Page("help/frm_searchres.aspx?searchText=nowhere"));
			Assert.Contains("<form action=\"frm_searchres.aspx\" method=\"get\" target=\"results\">", site.Page("help/frm_searchhdr.aspx?searchText=tasks"));
		}
	}
}
