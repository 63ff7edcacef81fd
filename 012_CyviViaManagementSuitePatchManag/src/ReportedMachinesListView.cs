/*
 * A WinConsoleListView with ten columns in a fixed order, added by whichever constructor runs
 * after InitializeComponent.
 */
using System.ComponentModel;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class ReportedMachinesListView : WinConsoleListView
	{
		private System.ComponentModel.IContainer components = null;
		
		public ReportedMachinesListView()
		{
			InitializeComponent();
			this.AddColumns();
		}

		/// <summary>
		/// Each call passes a one-entry string array, header text looked up in PatchResources, and
		/// a width; the widths add up to 1655. Columns appear in the order they are added here.
		/// </summary>
		private void AddColumns()
		{
			base.Columns.Add(new string[]{"AppName"}, PatchResources.GetString("ColumnHeader.ApplicationName"), 125);
			base.Columns.Add(new string[]{"DeviceName"}, PatchResources.GetString("ColumnHeader.DeviceName"), 125);
			base.Columns.Add(new string[]{"ImageName"}, PatchResources.GetString("ColumnHeader.ImageName"), 125);
			base.Columns.Add(new string[]{"FileSize"}, PatchResources.GetString("ColumnHeader.FileSize"), 80);
			base.Columns.Add(new string[]{"UserName"}, PatchResources.GetString("ColumnHeader.UserName"), 200);
			base.Columns.Add(new string[]{"Crashed"}, PatchResources.GetString("ColumnHeader.ApplicationCrashed"), 100);
			base.Columns.Add(new string[]{"PatchAssociated"}, PatchResources.GetString("ColumnHeader.PatchAssociated"), 100);
			base.Columns.Add(new string[]{"ReportDate"}, PatchResources.GetString("ColumnHeader.ReportDate"), 100);
			base.Columns.Add(new string[]{"Reason"}, PatchResources.GetString("ColumnHeader.Reason"), 350);
			base.Columns.Add(new string[]{"SingleLineNotes"}, PatchResources.GetString("ColumnHeader.Notes"), 350);
		}

		#region Constructors and Destructors
		/// <summary>
		/// Adds the control to the given container first, so the container disposes it, then builds
		/// the control the same way as the parameterless constructor.
		/// </summary>
		public ReportedMachinesListView(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
			this.AddColumns();
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container created in InitializeComponent is disposed only on an explicit
			// dispose, and then the base list view disposes itself.
			if( disposing )
			{
				if(components != null)
				{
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion
	}
}
