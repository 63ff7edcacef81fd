/*
 * Builds the left navigation frameset as one HTML string. It loads the root file, and when that
 * file defines a utility frame, it places that frame above or below the frm_nav.aspx frame and
 * sets the row sizes to match. Otherwise only the navigation frame is emitted.
 */
using System;
using System.Text;
using System.Web;
using System.Xml;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Framework.Business;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for frm_navframeset.
	/// </summary>
	public class frm_navframeset : frm_framesetbasepage
	{
		private string m_sRows = "*";		
		private string m_sTopFrame = string.Empty;
		private string m_sBottomFrame = string.Empty;

		public string Rows
		{
			get {return m_sRows;}
		}

		public string TopUtilityFrame
		{
			get {return m_sTopFrame;}
		}

		public string BottomUtilityFrame
		{
			get {return m_sBottomFrame;}
		}

		/// <summary>
		/// Filled once in Page_Load, so FrameDef is empty before Load has run.
		/// </summary>
		StringBuilder sbFrameDef = new StringBuilder();

		public string FrameDef
		{
			get
			{
				return sbFrameDef.ToString();
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{			
			GetUtilityFrame();
		}

		private void GetUtilityFrame()
		{
			// This loads its own frm_RootFile instead of the base class's cached root property.
			frm_RootFile rf = new frm_RootFile();
			rf.Load(Request);

			// define the nav frame
			string defaultFrameDef = string.Format("<frame src=\"frm_nav.aspx{0}\" name=\"left\" frameborder=0 marginheight=\"0\" marginwidth=\"0\">", Params);

			XmlNode node = rf.utilityFrame;

			// With no utility frame node, Rows stays "*" and only the navigation frame is written.
			if (node != null)
			{
				// get it from the node
				string sHeight = XmlUtil.GetAttribute(node, "height", string.Empty);
				string sDoc = XmlUtil.GetAttribute(node, "doc", string.Empty);
				string sQs = XmlUtil.GetAttribute(node, "queryString", string.Empty);				
				// The utility frame goes on top unless the top attribute is something other than
				// "1".
				string sTop = XmlUtil.GetAttribute(node, "top", "1");
				string sFrameName = XmlUtil.GetAttribute(node, "name", string.Empty);

				// The src is doc + "?" + the queryString with request values substituted,
				// HTML-encoded. An empty queryString leaves a trailing "?".
				string sQS = HttpUtility.HtmlEncode(String.Format("{0}{1}{2}", sDoc, "?", StringUtil.Unparameterize(sQs, Request.QueryString)));

				string sFrame = string.Format("<frame name=\"{0}\" src=\"{1}\" scrolling=no>", sFrameName, sQS);

				// For example, height 40 with top "1" gives rows "40,*" and puts the utility frame
				// first; otherwise rows are "*,40" and it goes last. The unused slot stays empty,
				// so appending both slots keeps the right order.
				if (sTop == "1")
				{
					m_sTopFrame = sFrame;
					m_sRows = string.Format("{0},*", sHeight);
				}
				else
				{					
					m_sBottomFrame = sFrame;
					m_sRows = string.Format("*,{0}", sHeight);
				}
				
				sbFrameDef.AppendFormat("<frameset rows=\"{0}\" frameborder=0 framespacing=0 border=0>\n", m_sRows);
				sbFrameDef.Append(m_sTopFrame);
				sbFrameDef.Append(defaultFrameDef);
				sbFrameDef.Append(m_sBottomFrame);
				sbFrameDef.AppendFormat("</frameset>\n");
			}
			else
			{
				sbFrameDef.Append(defaultFrameDef);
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
