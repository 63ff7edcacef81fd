// Stand-in for the web console's page base: OnRequest on every request, OnPostBack on a postback.
using System;
using System.Web.UI;

namespace CyviVia.WebConsole.Common
{
	public class WebConsolePage : Page
	{
		/// <summary>Id of the signed-in session that the reporting server is handed.</summary>
		public string AMPSessionID
		{
			get { return Session.SessionID; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			OnRequest();
			if (IsPostBack)
			{
				OnPostBack();
			}
		}

		protected virtual void OnRequest()
		{
		}

		protected virtual void OnPostBack()
		{
		}
	}
}
