/*
 * Frameset page that decides per request whether the toolbar row is shown (ht=1 hides it), which
 * document and frame name fill the bottom frame, and the session's beginner mode. The bottom
 * document comes from the d query value, which must not be an absolute or protocol-relative URL.
 * It gets .aspx appended when it has no .aspx or .asp ending, and it is attribute-encoded like the
 * frame name.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using CyviVia.WebConsole.Controls;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Security;
using CyviVia.WebConsole.Utils;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_coremainfrm.
	/// </summary>
	public class frm_coremainfrm : frm_framesetbasepage
	{
		private bool m_bHideToolbar = false;

		public bool HideToolbar
		{
			get { return m_bHideToolbar; }
		}

        /// <summary>
        /// Frameset rows, leaving out the toolbar row when the toolbar is hidden
        /// </summary>
		public string Rows
		{
			get 
			{
				if(m_bHideToolbar)
				{
					return "*";
				}
				return "32,*";
			}
		}

		public string BottomDoc
        {
            get
            {
                // The new d parameter doesn't have a problem with starting with a '/'
                // The full url does.  Check for it.
                Regex regex = new Regex("^([^:]+:)?//", RegexOptions.IgnoreCase);
                string bottomDoc = this.SanitizedQSElementAsString("d", string.Empty);
                if (bottomDoc != string.Empty)
                {
                    // The pattern matches an optional scheme followed by two slashes, or two
                    // slashes alone, and such values throw ArgumentException, while a value like
                    // reports/list is accepted.
                    if (regex.IsMatch(bottomDoc))
                    {
                        throw new ArgumentException("Invalid value for 'd'");
                    }
                    // EndsWith is case-sensitive here, so Page.ASPX becomes Page.ASPX.aspx; an
                    // empty value stays empty and gets no extension.
                    if ((! bottomDoc.EndsWith(".aspx")) && (! bottomDoc.EndsWith(".asp")))
                    {
                        bottomDoc += ".aspx";
                    }
                }
                return HttpUtility.HtmlAttributeEncode(bottomDoc);
            }
        }

        public string BottomName
        {
            get
            {
                return HttpUtility.HtmlAttributeEncode(Request.QueryString["bfn"] == null ? "i_bottom" : Request.QueryString["bfn"]);
            }
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Request.QueryString["ht"] != null &&
				Request.QueryString["ht"] == "1")
			{
				m_bHideToolbar = true;
			}
			
			//set beginner mode
			if (Session["beginner"] == null || Session["beginner"].ToString().Length == 0)
			{
				// Reached only when the session has no beginner value or an empty one, so the mode
				// is resolved once per session: the globalBeginner cookie wins, otherwise true.
				// Convert.ToBoolean accepts only true or false in any letter case and throws
				// FormatException for other text.
				if (Request.Cookies["globalBeginner"] != null)
				{
					Session["beginner"] = Convert.ToBoolean(Request.Cookies["globalBeginner"].Value.ToString());
				}
				else
				{
					Session["beginner"] = true;
				}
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
