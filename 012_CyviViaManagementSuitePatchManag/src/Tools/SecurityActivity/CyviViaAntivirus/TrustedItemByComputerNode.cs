/*
 * Builds a tree node that lists computers from the TrustedItem table which have at least one
 * trusted item and report one of four antivirus product names. Its column structure is taken once
 * from the node's list view, after ReloadContentsPrep has set up that view's columns from the
 * saved settings.
 */
using System;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class TrustedItemByComputerNode : ByComputerNode
	{
        /// <summary>
        /// Cache filled on the first read of CustomColumnStructArray; later column changes are not
        /// picked up.
        /// </summary>
        CustomColumnStruct[] customColumnStructArray;

		public TrustedItemByComputerNode()
		{
			this.Type = PatchBiz.SecurityActivity.SecurityActivityType.AllComputers;
			this.Text = PatchBiz.PatchResources.GetString("TreeNode.TrustedItemByComputer");
			this.ImageIndex = (int)PatchManagementImages.AntiVirus;
			this.SelectedImageIndex = this.ImageIndex;
            ColumnSettingsName = "TrustedItemByComputerNode";
            // Query filter: a trusted item must exist AND the product name must equal one of four
            // strings, two names in two capitalizations each.
            Filter = "\"Computer\".\"Security\".\"Trusted Items\".\"Item\" Exists AND (\"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"CYVIVIA Antivirus\" OR \"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"CyviVia Antivirus\" OR \"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"Quamenia Antivirus\" OR \"Computer\".\"Security\".\"AntiVirus Software\".\"Antivirus\".\"Product Name\" = \"QUAMENIA Antivirus\")";
		}

		public override string Title
		{
			get
			{
				return Text;
			}
		}

        protected override string TableName
		{
			get
			{
				return "TrustedItem";
			}
		}

        protected override CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                if (customColumnStructArray == null)
                {
                    // Runs first so that ListView.Columns holds the columns for ColumnSettingsName
                    // before they are copied below.
                    VulnerableComputersForm.ReloadContentsPrep(ColumnSettingsName, ListView, ColumnBnfs, Qualifiers, false, (VulnerabilityType)8);
                    // One slot for each column; a null column leaves its slot null.
                    customColumnStructArray = new CustomColumnStruct[ListView.Columns.Count];
                    for (int colIndex = 0; colIndex < ListView.Columns.Count; colIndex++)
                    {
                        WinConsoleColumnHeader column = ListView.Columns[colIndex];
                        if (column != null)
                        {
                            // Each entry takes the header text, the column's first field and its
                            // index; for example, the third column gets index 2.
                            customColumnStructArray[colIndex] = new CustomColumnStruct(column.Text, column.Fields[0], colIndex);
                        }
                    }
                }

                return customColumnStructArray;
            }
        }
	}
}
