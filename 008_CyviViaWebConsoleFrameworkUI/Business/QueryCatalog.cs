using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;

namespace CyviVia.WebConsole.Framework.Business
{
	/// <summary>
	/// Full-text search over the help topics (*.htm, *.html) under a folder. Each hit is a row of
	/// DocTitle, Filename, Size, Path, Write and Rank (0 to 1000), best first.
	/// </summary>
	public static class QueryCatalog
	{
		private static string lastError = string.Empty;

		public static string GetLastError()
		{
			return lastError;
		}

		/// <summary>Topics that hold every word of the text (the text's quotes come doubled); null when the folder can't be searched.</summary>
		public static DataSet SearchList(string text, string physDir)
		{
			DataTable table = new DataTable("Results");
			table.Columns.Add("DocTitle", typeof(string));
			table.Columns.Add("Filename", typeof(string));
			table.Columns.Add("Size", typeof(long));
			table.Columns.Add("Path", typeof(string));
			table.Columns.Add("Write", typeof(DateTime));
			table.Columns.Add("Rank", typeof(int));

			string[] words = text.Replace("''", "'").ToLowerInvariant().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				foreach (string file in Directory.GetFiles(physDir, "*.htm*", SearchOption.AllDirectories))
				{
					string html = File.ReadAllText(file);
					Match title = Regex.Match(html, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
					string body = Regex.Replace(html, "<[^>]*>", " ").ToLowerInvariant();
					int hits = 0;
					foreach (string word in words)
					{
						int count = Regex.Matches(body, Regex.Escape(word)).Count;
						if (count == 0)
						{
							hits = 0;
							break;
						}
						hits += count;
					}
					if (hits > 0)
					{
						FileInfo info = new FileInfo(file);
						string docTitle = title.Success ? title.Groups[1].Value.Trim() : info.Name;
						table.Rows.Add(docTitle, info.Name, info.Length, info.FullName, info.LastWriteTime, Math.Min(1000, 200 * hits));
					}
				}
			}
			catch (Exception ex)
			{
				lastError = L10n.GetString("frm_searchhdr.indexServerNotRunning") + " " + ex.Message;
				return null;
			}
			table.DefaultView.Sort = "Rank DESC";
			DataSet ds = new DataSet();
			ds.Tables.Add(table.DefaultView.ToTable());
			return ds;
		}
	}
}
