/*
 * A page class derived from frm_framesetbasepage that adds no behavior of its own. OnInit only
 * wires an empty Page_Load to the Load event, so whatever the page does comes from its base class.
 */
namespace CyviVia.WebConsole.Framework.UI
{
    using System;

    /// <summary>
    /// Summary description for tasktabsfrm.
    /// </summary>
    public class frm_tasktabsfrm : frm_framesetbasepage
	{
        #region Web Form Designer generated code
        /// <summary>
        /// Raises <see cref="E:System.Web.UI.Control.Init"/> event to initialize page
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data</param>
        override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first so the Load handler is attached before the base class
			// handles Init.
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

        private void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
