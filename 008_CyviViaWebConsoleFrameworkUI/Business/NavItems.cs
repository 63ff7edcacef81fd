/*
 * Builds the navigation menu for the current request when it is constructed. It loads the root
 * file from the request in HttpContext.Current, copies each group's attributes, and keeps only the
 * links whose rights check passes. It must be created during a request, because it reads
 * HttpContext.Current.
 */
using System.Collections.Generic;
using System.Web;
using System.Xml;
using CyviVia.WebConsole.Utils;

namespace CyviVia.WebConsole.Framework.Business
{
	/// <summary>
	/// The nav groups of the request's root file, with the links the signed-in user has the rights for.
	/// </summary>
	public class NavItems
	{
		private readonly List<NavItemGroup> groups = new List<NavItemGroup>();

		public NavItems()
		{
			HttpContext context = HttpContext.Current;
			frm_RootFile root = new frm_RootFile();
			root.Load(context.Request);
			if (root.Groups == null)
			{
				// A root file without groups yields an empty Groups list, not null.
				return;
			}
			foreach (XmlElement g in root.Groups)
			{
				NavItemGroup group = new NavItemGroup();
				group.Name = g.GetAttribute("name");
				group.Title = g.GetAttribute("title");
				// Only the exact text "true" turns these on; "True" or a missing attribute gives
				// false.
				group.Collapsed = g.GetAttribute("collapsed") == "true";
				group.Secondary = g.GetAttribute("secondary") == "true";
				foreach (XmlElement l in g.SelectNodes("link"))
				{
					string minRights = l.GetAttribute("minRights");
					// GetAttribute returns an empty string for a missing attribute, so a link
					// without minRights is checked against "Any".
					if (!UserRigts.HasRight(context, minRights.Length == 0 ? "Any" : minRights))
					{
						continue;
					}
					frm_NavLink link = new frm_NavLink();
					link.Doc = l.GetAttribute("doc");
					link.QueryString = l.GetAttribute("queryString");
					link.Text = l.GetAttribute("text");
					link.Target = l.GetAttribute("target");
					link.Hint = l.GetAttribute("hint");
					link.Img = l.GetAttribute("img");
					group.Items.Add(link);
				}
				// A group is kept even when every link was filtered out, so it can have no items.
				groups.Add(group);
			}
		}

		public List<NavItemGroup> Groups
		{
			get { return groups; }
		}
	}

	public class NavItemGroup
	{
		private readonly List<frm_NavLink> items = new List<frm_NavLink>();

		public string Name { get; set; }
		public string Title { get; set; }
		public bool Collapsed { get; set; }
		public bool Secondary { get; set; }

		public List<frm_NavLink> Items
		{
			get { return items; }
		}
	}

	public class frm_NavLink
	{
		public string Doc { get; set; }
		public string QueryString { get; set; }
		public string Text { get; set; }
		public string Target { get; set; }
		public string Hint { get; set; }
		public string Img { get; set; }
	}
}
