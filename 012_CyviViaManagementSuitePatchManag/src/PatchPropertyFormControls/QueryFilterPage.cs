/*
 * Patch property page that edits a patch's query filter. LoadData looks up the patch's stored
 * query filter with Exportable.LoadFromDB and selects that query's ID in the filter control,
 * logging instead when the lookup returns null. UpdateData writes the control's current selection
 * back to the patch XML. SetEditable turns the control on or off together with the base page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// Page for selecting the query filter of a patch.
	/// </summary>
	[System.ComponentModel.DesignerCategory("UserControl")]
	public class QueryFilterPage : PatchPropertyControl
	{
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;
        private CyviVia.ManagementSuite.WinConsole.Core_Secure.CoreRequest coreRequest1;
        private CyviVia.ManagementSuite.WinConsole.Controls.QueryFilterControl queryFilterControl1;

		public QueryFilterPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override void SetEditable( bool editable )
		{
            base.SetEditable(editable);
            // The filter control is enabled or disabled after the base call so it follows the
            // page's editable state.
            this.queryFilterControl1.Enabled = editable;
		}

        public override void LoadData(CyviVia.ManagementSuite.PatchBiz.XML.PatchXML patchXML)
		{
            base.LoadData(patchXML);
            // A null or empty filter skips the lookup and leaves the control's selection as it
            // was.
            if (!String.IsNullOrEmpty(patchXML.QueryFilter))
            {
                EQuery query = (EQuery)Exportable.LoadFromDB(typeof(EQuery), DBLoadSaveLevel.EQueryBaseLevel, patchXML.QueryFilter);
                if (query != null)
                {
                    // The control is given the loaded query's ID, not the stored filter string.
                    this.queryFilterControl1.updateQuery(query.ID);
                } else
                {
                    RollingLog.Log("Failed to load referenced query for query filter: {0}", patchXML.QueryFilter);
                }
            }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// Designer components are released only when disposing is true, before base
					// cleanup.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryFilterPage));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.coreRequest1 = new CyviVia.ManagementSuite.WinConsole.Core_Secure.CoreRequest();
            this.queryFilterControl1 = new CyviVia.ManagementSuite.WinConsole.Controls.QueryFilterControl();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // coreRequest1
            // 
            this.coreRequest1.Credentials = null;
            this.coreRequest1.Url = "http://localhost/cyvivia/managementsuite/core/core.secure/corerequest.asmx";
            this.coreRequest1.UseDefaultCredentials = false;
            // 
            // queryFilterControl1
            // 
            resources.ApplyResources(this.queryFilterControl1, "queryFilterControl1");
            this.queryFilterControl1.Name = "queryFilterControl1";
            this.Controls.Add(this.queryFilterControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Name = "QueryFilterControl";
            this.Load += new System.EventHandler(this.QueryFilterControl_Load);
            this.ResumeLayout(false);

		}
		#endregion

        public override void UpdateData(bool includePendingChanges)
        {
            base.UpdateData(false);

            // Whatever getSelectedQueryFilter returns replaces QueryFilter on the _patchXML held
            // by the base page.
            this._patchXML.QueryFilter = this.queryFilterControl1.getSelectedQueryFilter();

        }

        private void QueryFilterControl_Load(object sender, EventArgs e)
        {

        }        
    }
}
