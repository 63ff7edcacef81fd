/*
 * Wraps a quarantine business object as a list item that shows a quarantined virus and the number
 * of computers holding it, and lets the user clear those files from the computers listed in the
 * companion panel. GetQuarantineObjects fetches the business objects, and ConvertBizToUI wraps
 * each one. ClearItemInClient does nothing until the owner has set ComputersPanel. It then looks
 * up the quarantine files for all selected entries and sends one delete command to each listed
 * computer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// List item for a quarantined virus.
	/// </summary>
	public class Quarantine : TreeListNode
	{
        #region Fields

        /// <summary>
        /// Backing business object; Name, NumComputers and ID all read through it, so it must be
        /// non-null before any of them is used.
        /// </summary>
        protected PatchBiz.Quarantine _data;

        #endregion

        #region Properties

        public string Name
        {
            get { return _data.Name; }
        }

        public int NumComputers
        {
            get { return _data.NumComputers; }
        }

        public override int ID
        {
            get { return _data.ID; }
        }

        /// <summary>
        /// Property holding a reference to the parent node's LDP
        /// </summary>
        internal ComputersWithQuarantinePanel ComputersPanel { get; set; }

        #endregion Properties

        #region Construction

        /// <summary>
        /// Factory method for Quarantine UI classes.
        /// </summary>
        /// <param name="input">List of Quarantine objects from business object layer.</param>
        /// <returns>List of Quarantine objects for the user interface.</returns>

        internal static ArrayList ConvertBizToUI(ArrayList input)
        {
            // Null input gives null rather than an empty list.
            if (input == null)
                return null;

            ArrayList outputs = new ArrayList();
            // Every element must be a PatchBiz.Quarantine; the foreach cast throws on any other
            // type.
            foreach(PatchBiz.Quarantine quarantine in input )
            {
                Quarantine newObject = new Quarantine( quarantine );
                outputs.Add( newObject );
            }
            return outputs;
        }


        /// <summary>
        /// Gets an ArrayList of Quarantine objects sorted by name.
        /// </summary>
        /// <returns>ArrayList of Quarantine objects sorted by name.</returns>
        public static ArrayList GetQuarantineObjects()
        {
            // A null result from the business layer is passed back as null without conversion.
            ArrayList result = PatchBiz.Quarantine.GetQuarantineObjects();
            if ( result != null )
            {
                result = ConvertBizToUI( result );
            }
            return result;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data">Business object.</param>
        public Quarantine( PatchBiz.Quarantine data )
        {
            _data = data;
            // Uses icon index 103, the same index the quarantine tree nodes use.
            ImageIndex = 103;
            ComputersPanel = null;
        }
        #endregion Construction
      /// <summary>
      /// Default properties info.
      /// </summary>
      public override bool CanProperties { get { return false; } }
      /// <summary>
      /// Disable configure columns context menu item.
      /// </summary>
      public override bool CanConfigureColumns { get { return false; } }


      /// <summary>
		/// Shows the context menu
		/// </summary>
		protected override void OnShowContextMenu( WinConsoleContextMenu menu )
		{
			base.OnShowContextMenu( menu );
            // Whether the item can be used also depends on SecurityActivityForm.UserHasEditRight.
            menu.Add(PatchResources.GetMenuString("Quarantin_MenuTiem.ClearInAllComp"), new System.EventHandler(ClearItemInClient), true, SecurityActivityForm.UserHasEditRight);
		}

        /// <summary>
        /// Clears the selected quarantined items on all listed computers.
        /// </summary>
        /// <param name="sender">Menu item just clicked by the user.</param>
        /// <param name="e">Event information.</param>
        private void ClearItemInClient(object sender, System.EventArgs e)
        {
            // Only the first selected node proceeds, and it acts for the whole selection, so the
            // command is sent once rather than once per selected entry.
            if (this != Parent.SelectedNodes[0] || ComputersPanel == null)
                return;

            // Every selected node is cast to Quarantine, so the selection must contain only
            // Quarantine nodes.
            var selectedItemsName = (from Quarantine node in Parent.SelectedNodes
                                     select node.Name).ToArray();
            // Maps the selected virus names to the quarantine file identifiers to delete.
            List<string> quarantineFiles = PatchBiz.Quarantine.GetGUIDFileByVirus(selectedItemsName);
            
            // If no files are found, no command is sent.
            if (quarantineFiles.Any())
            {
                // construct the command line string
                string fileName = string.Join(",", quarantineFiles);
                // Example: files a and b give the argument /deleteQuarantine=a,b.
                string command = "/deleteQuarantine=" + fileName;

                // Targets every computer currently listed in the panel, not only selected rows;
                // each list item's node must be a ComputerWithNoGroupMenuOptions or the cast
                // throws.
                List<ComputerWithNoGroupMenuOptions> computerList = (from WinConsoleListViewItem item in ComputersPanel.ListView.Items
                                                                     select (ComputerWithNoGroupMenuOptions)item.TreeNode).ToList();
                foreach (var computer in computerList)
                {
                    // Each send is logged with the computer's display name and the full command.
                    RollingLog.Log("Delete quarantined files for {0} with ldav command: {1}",
                        computer.DisplayName, command);
                    ShutdownRebootForm.Go(computer, ShutdownReboot.CommandType.DoLDAVCommand, null, command); 
                }
            }
        }
    }
}
