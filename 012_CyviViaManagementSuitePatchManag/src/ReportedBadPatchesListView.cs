using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Details list view whose patch vulnerability columns are added at construction, before the
	/// owning form restores the saved column layout.
	/// </summary>
	public class ReportedBadPatchesListView : WinConsoleListView
	{
		private System.ComponentModel.IContainer components;

		public ReportedBadPatchesListView()
		{
			// Required for Windows.Forms Class Composition Designer support
			this.InitializeComponent();
            this.AddColumns();
		}

        private void AddColumns()
        {
            // The boolean flags choose which vulnerability columns are included. Their meaning is
            // defined by Vulnerability.AddColumns.
            Vulnerability.AddColumns(VulnerabilityType.Patch, this._columns, true, false, false, true, true, true);
        }

		/// <summary>
		/// Designer constructor. Adding the view to the container makes the container dispose it
		/// along with the form.
		/// </summary>
		public ReportedBadPatchesListView(System.ComponentModel.IContainer container)
		{
			// Required for Windows.Forms Class Composition Designer support
			container.Add(this);
			InitializeComponent();
            this.AddColumns();
        }

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
