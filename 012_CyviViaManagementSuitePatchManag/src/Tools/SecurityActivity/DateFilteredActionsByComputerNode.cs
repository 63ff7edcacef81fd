/*
 * Supplies an abstract list node over the SecurityAction table with columns and SQL shaped for
 * date-filtered actions. Column descriptors are built lazily on first read: the
 * vulnerable-computers setup fills the list view, then each header is copied.
 */
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	public abstract class DateFilteredActionsByComputerNode : DateFilteredByComputerNode
	{
		protected DateFilteredActionsByComputerNode()
		{
		}

		protected override string TableName
		{
			get { return "SecurityAction"; }
		}

		private CustomColumnStruct[] customColumnStructArray;
		protected override CustomColumnStruct[] CustomColumnStructArray
		{
			get
			{
				// Built once and cached, so later column changes to the list view are not picked
				// up.
				if( customColumnStructArray == null ) {
					VulnerableComputersForm.ReloadContentsPrep( ColumnSettingsName, this.ListView, ColumnBnfs, Qualifiers, false, Data.VulnerabilityType.SecurityProtection );

					customColumnStructArray = new CustomColumnStruct[ListView.Columns.Count];
					for ( int i = 0; i < ListView.Columns.Count; i++ ) {
						WinConsoleColumnHeader column = ListView.Columns[i];
						if( column != null ) {
							// Slots for null headers keep their default value, and only each
							// header's first field is recorded.
							customColumnStructArray[i] = new CustomColumnStruct ( column.Text, column.Fields[0], i );
						}
					}
				}

				return customColumnStructArray;
			}
		}

		protected override string GetSQL()
		{
			string sql = base.GetSQL();
						
			// The base query is narrowed to actions matching the date filter on alias A1.
			sql = InvisibleTreeListNodeWithDalColumnSelector.AddActionFilter( sql, DateFilter.ActionDateFilter( "A1" ) );

			return sql;
		}

	}
}
