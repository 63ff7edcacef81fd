/*
 * Base for frameset pages: gives access to the request's root file, loaded lazily, and to a frame
 * border value chosen by browser.
 */
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Framework.Business;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_framesetbasepage.
	/// </summary>
	public class frm_framesetbasepage : FramesetPage
	{
		private frm_RootFile _root;
		
		public frm_RootFile root
		{
			get
			{
				// The root file is parsed on first access and cached, so every reader within one
				// request shares one load.
				if (_root == null)
				{
					_root = new frm_RootFile();
					_root.Load(Request);
				}
				return _root;
			}
		}

		public string FrameBorder
		{
			get
			{
				// Returns "1" only for the one browser name tested; every other browser gets "0".
				if (browser.GetBrowser() == "Netscape")
					return "1";
				else
					return "0";
			}
		}
	}
}
