/*
 * Launcher page that data-binds itself on load, so binding expressions can read two values: the
 * session id supplied by the base page and a launch URL.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CyviVia.WebConsole.Controls;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Security;
using CyviVia.WebConsole.Utils;

namespace CyviVia.WebConsole.Framework.UI
{
    /// <summary>
    /// Summary description for frm_amp_launcher.
    /// </summary>
    public class frm_amp_launcher : CyviVia.WebConsole.Common.WebConsolePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Page.DataBind();
        }

        #region Page Properties

        protected string SessionId
        {
            get
            {
                return this.AMPSessionID;
            }
        }

        protected string URL
        {
            get
            {
                // The scheme, port and path are fixed and only the host name is taken from the
                // current request, so the incoming request's own scheme and port are not reused.
                string url = "https://" + Request.Url.DnsSafeHost + ":8443/ConsoleServlet/console_servlet?op=startCertSession&root=reporting";
                return url;
            }
        }
        #endregion
    }
}
