/*
 * Sends the browser to a help topic file when that file exists on the server, and to
 * frm_nohelp.aspx otherwise. Page_Load copies the topic and subtopic query parameters into fields,
 * maps the topic to a physical path with Server.MapPath, and checks that the file exists before
 * redirecting.
 */
namespace CyviVia.WebConsole.Framework.UI.Help
{
	using System;
	using CyviVia.WebConsole.Framework.Business;

	/// <summary>
	/// Redirects to a help topic, or to the no-help page when the topic file is missing.
	/// </summary>
	public class frm_helpredir : System.Web.UI.Page
	{
		private string topic = String.Empty;
		private string strSubTopic = String.Empty;
		private string Path = String.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty parameter leaves its field at String.Empty.
			if(Request.QueryString["topic"] != null && Request.QueryString["topic"] != String.Empty)
			{
				topic = Request.QueryString["topic"];
			}
			if(Request.QueryString["subtopic"] != null && Request.QueryString["subtopic"] != String.Empty)
			{
				strSubTopic = Request.QueryString["subtopic"];
			}

			Path = Server.MapPath(topic);
			if (Path != null && Path != String.Empty)
			{
				if(System.IO.File.Exists(Path))
				{
  					// The subtopic becomes a URL fragment, so topic a.htm with subtopic s1
  					// redirects to a.htm#s1. It is added only after the existence check, because
  					// the fragment is not part of the file name.
  					if(strSubTopic != String.Empty)
					{
						topic = topic + "#" + strSubTopic;
					}
					Response.Redirect(topic);
				}
				else
				{
					Response.Redirect("frm_nohelp.aspx?f=" + topic);
				}
			}
		}

		#region Localizations
		public string getL10nString(string strName)
		{
			return CyviVia.WebConsole.Framework.Business.L10n.GetString(strName);
		}
		#endregion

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
	}
}
