/*
 * Requests the console's single pages from the shared site and checks their HTML: welcome, about,
 * error, bad task, date picker, file browser and reporting launcher. The date-picker test drives
 * ASP.NET postbacks through PostBack, which copies a page's hidden fields into the next form post.
 * The file-browser test works in its own temp folder and removes it whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace CyviVia.WebConsole.Framework.UI.Tests
{
	/// <summary>The console's pages: welcome, about, error, bad task, date picker, file browser, reporting launcher.</summary>
	[Collection("site")]
	public class PageTests
	{
		private readonly WebConsoleSite site;

		public PageTests(WebConsoleSite site)
		{
			this.site = site;
		}

		[Fact]
		public void Welcome_page_shows_its_title_and_texts()
		{
			string html = site.Page("welcome.aspx");

			Assert.Contains("<div class=\"pageTitle\" title=\"The start page of the web console\">Welcome</div>", html);
			Assert.Contains("<tr><td>Welcome to the web console.</td></tr>", html);
			Assert.Contains("<li>Choose a task in the navigation bar on the left.</li>", html);
		}

		[Fact]
		public void About_box_shows_the_installed_version_and_patches_from_the_registry()
		{
			string html = site.Page("frm_about.aspx");

			Assert.Contains("<h2>Management Console</h2>", html);
			// The title picture's name carries the product code.
			Assert.Contains("src=\"about/img/DALSALORTitlePic.png\"", html);
			// According to the test's name, the version and patch list come from the registry.
			Assert.Contains("Version 11.0.2<br>Installed patches:<br>SU1 : 11.0.2.101", html);
			Assert.Contains("Copyright © CyviVia. All rights reserved.", html);
		}

		[Fact]
		public void Error_page_shows_the_error_of_the_failed_request()
		{
			// An absolute URL as d is rejected, and the error page reports the exception with a
			// 500 status.
			HttpResponseMessage response = site.Get("frm_coremainfrm.aspx?d=http://127.0.0.1/x");
			string html = response.Content.ReadAsStringAsync().Result;

			Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
			Assert.Contains("<div class=\"fail\">Error: Invalid value for &#39;d&#39;</div>", html);
			Assert.Contains("Source: CyviVia.WebConsole.Framework.UI", html);
			// The trace names the property getter that threw.
			Assert.Contains("frm_coremainfrm.get_BottomDoc", html);
			// Opened directly, with no failed request, the page shows a generic message.
			Assert.Contains("An unknown error occurred.", site.Page("frm_error.aspx"));
		}

		[Fact]
		public void Bad_task_page_explains_each_context()
		{
			Assert.Contains(">Task not available</div>", site.Page("frm_badtask.aspx"));
			Assert.Contains("<tr><td class=fail>You could not be signed in to the web console.</td></tr>", site.Page("frm_badtask.aspx?context=badlogon"));
			Assert.Contains("<tr><td>The core server's web pages cannot be reached.</td></tr>", site.Page("frm_badtask.aspx?context=badcoreasp"));

			string session = site.Page("frm_badtask.aspx?context=badsession");
			// The session context runs a script on load and renders both a frameset row and a
			// popup row.
			Assert.Contains("<body id=\"_body\" onload=\"showSessionErrors();\">", session);
			Assert.Contains("<tr id=frameset><td>Reload the console to sign in again.</td></tr>", session);
			Assert.Contains("<tr id=popup><td>", session);
		}

		[Fact]
		public void Date_picker_starts_on_today_and_takes_the_day_clicked()
		{
			DateTime today = DateTime.Now;
			string html = site.Page("Calendar.aspx?CtrlName=from&CanChangeDefault=true&IsOracle=true");
			Assert.Contains("<title>Select a date</title>", html);
			Assert.Contains("id=\"CtrlName\" type=\"hidden\" value=\"from\"", html);
			Assert.Contains("id=\"selectedDay\" type=\"hidden\" value=\"" + today.Day + "\"", html);
			Assert.Contains("onClick=\"javascript:UseCurrentDateAsDefault(true)\"", html);
			// 12 month options plus 40 year options.
			Assert.Equal(12 + 40, Regex.Matches(html, "<option").Count);

			// The 15th, or the 16th when today is the 15th, so the click always changes the day.
			DateTime clicked = new DateTime(today.Year, today.Month, today.Day == 15 ? 16 : 15);
			// The Calendar's postback argument is the number of days since 1 January 2000, e.g.
			// "1" for 2 January 2000.
			string after = PostBack(html, "Calendar.aspx?CtrlName=from", "myCalendar", (clicked - new DateTime(2000, 1, 1)).Days.ToString());
			Assert.Contains("id=\"selectedDay\" type=\"hidden\" value=\"" + clicked.Day + "\"", after);
			Assert.Contains("id=\"selectedMonth\" type=\"hidden\" value=\"" + clicked.Month + "\"", after);
			// Once a day is picked, the use-current-date button is no longer rendered.
			Assert.DoesNotContain("btnUseCurrentDate", after);

			int laterYear = today.Year + 20;
			// Posts a year-list change setting December of the year before laterYear, then a "V"
			// argument moves the calendar to January of laterYear.
			string december = PostBack(html, "Calendar.aspx?CtrlName=from", "ddlYear", "", "ddlMonth", "12", "ddlYear", (laterYear - 1).ToString());
			string later = PostBack(december, "Calendar.aspx?CtrlName=from", "myCalendar", "V" + (new DateTime(laterYear, 1, 1) - new DateTime(2000, 1, 1)).Days);
			// The year list is expected to offer and select laterYear after that move.
			Assert.Contains("<option selected=\"selected\" value=\"" + laterYear + "\">" + laterYear + "</option>", later);
		}

		[Fact]
		public void File_browser_lists_and_walks_the_servers_folders()
		{
			// A unique temp folder with one file and one subfolder holding another file.
			string dir = Path.Combine(Path.GetTempPath(), "browse-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
			File.WriteAllText(Path.Combine(dir, "sub", "inner.txt"), "b");
			try
			{
				string html = site.Page("frm_browsedlg.aspx?path=" + Uri.EscapeDataString(dir));
				Assert.Contains("<td class=itemNot type=directory value=\"sub\">", html);
				Assert.Contains("<td class=itemNot type=file value=\"a.txt\">", html);

				// newDir is taken relative to path.
				string sub = site.Page("frm_browsedlg.aspx?op=navigate&newDir=sub&path=" + Uri.EscapeDataString(dir));
				Assert.Contains("value=\"inner.txt\"", sub);

				// uplevel shows the parent of path.
				string up = site.Page("frm_browsedlg.aspx?op=uplevel&path=" + Uri.EscapeDataString(Path.Combine(dir, "sub")));
				Assert.Contains("value=\"a.txt\"", up);

				// A missing folder given as bPath yields a failure row with the full path.
				string missing = site.Page("frm_browsedlg.aspx?bPath=" + Uri.EscapeDataString(Path.Combine(dir, "none")));
				Assert.Contains("<td class=fail>The folder " + Path.Combine(dir, "none") + " cannot be browsed.</td>", missing);
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void Reporting_launcher_posts_the_signed_in_session_to_the_reporting_server()
		{
			string html = site.Page("frm_amp_launcher.aspx");

			// The form posts to the reporting servlet, and the query in action is escaped as
			// &amp;.
			Assert.Contains("action=\"https://127.0.0.1:8443/ConsoleServlet/console_servlet?op=startCertSession&amp;root=reporting\"", html);
			string session = Regex.Match(html, "name=\"sessionId\" value='(\\w+)'").Groups[1].Value;
			Assert.NotEmpty(session);
			// A second request must carry the same session id.
			Assert.Contains("value='" + session + "'", site.Page("frm_amp_launcher.aspx"));
		}

		/// <summary>
		/// Builds the next form post from a rendered page: the ASP.NET hidden fields, then
		/// name/value pairs from fields, then the event target and argument. The POST must return
		/// 200.
		/// </summary>
		private string PostBack(string html, string path, string target, string argument, params string[] fields)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			// Only hidden inputs whose names start with "__" are copied, HTML-decoded back to
			// their raw values.
			foreach (Match hidden in Regex.Matches(html, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
			{
				form[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
			}
			// Reads fields as pairs; with an odd count the last entry is ignored, and a later pair
			// overwrites an earlier one with the same name.
			for (int i = 0; i + 1 < fields.Length; i += 2)
			{
				form[fields[i]] = fields[i + 1];
			}
			// Set last, so they override any value copied from the page.
			form["__EVENTTARGET"] = target;
			form["__EVENTARGUMENT"] = argument;
			HttpResponseMessage response = site.Post(path, new FormUrlEncodedContent(form));
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			return response.Content.ReadAsStringAsync().Result;
		}
	}
}
