/*
 * Chooses colors and CSS classes for a tab scroll frame, depending on whether its tabs sit at the
 * top or the bottom. ShowBottom reads the showbtm query parameter afresh on every access.
 * Page_Load uses it to fill the four fields that the public properties return, and until Page_Load
 * runs those properties return empty strings.
 */
namespace CyviVia.WebConsole.Framework.UI
{
	using System;

	/// <summary>
	/// Summary description for tasktabsscroll.
	/// </summary>
	public class frm_tasktabsscroll : FrameworkPage
	{

		protected string m_sTopColor = String.Empty;
		protected string m_sBottomColor = String.Empty;
		protected string m_sTopClass = String.Empty;
		protected string m_sBottomClass = String.Empty;

		/// <summary>
		/// Returns the ShowBottom Flag
		/// </summary>
		public bool ShowBottom
		{
			get 
			{ 
				bool bRetVal = false;
				// Only the exact value 1 counts. An absent parameter, 0, or any other text means
				// top placement.
				if ((Request.QueryString["showbtm"] != null) && (Request.QueryString["showbtm"] == "1"))
				{
					bRetVal = true;
				}
				
				return bRetVal;
			}
		}

		public string TopColor
		{
			get { return m_sTopColor; }
		}

		public string BottomColor
		{
			get { return m_sBottomColor; }
		}

		public string TopClass
		{
			get { return m_sTopClass; }
		}

		public string BottomClass
		{
			get { return m_sBottomClass; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here

			if (!ShowBottom)
			{
				m_sTopColor = "transparent";
				m_sBottomColor = "#ece9d8";
				m_sTopClass = "navTabTrans";
				m_sBottomClass = "navTabBG";		
			}
			else
			{
				m_sTopColor = "#ece9d8";
				m_sBottomColor = "transparent";
				m_sTopClass = "navTabBG";
				m_sBottomClass = "navTabTrans";
			}
		}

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
