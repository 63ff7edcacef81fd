/*
 * Shows one device's install-history records for one vulnerability type as list items, with an
 * icon chosen by that type. The constructor stores the device id and the type, then sets the text
 * and icon. Setting Type later repeats that setup and refreshes the node. Columns and records both
 * come from the static PatchInstallRecord methods, keyed by the stored device id and type. The
 * node adds no child tree nodes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for PatchInstallHistoryNode.
	/// </summary>
	public class PatchInstallHistoryNode : PatchTreeListNode
	{
		public Vulnerability.Statuses Status;

        /// <summary>
        /// The property can only be set, and each assignment both re-runs Initialize and calls
        /// Refresh, so the icon and the listed records follow the new type.
        /// </summary>
        public VulnerabilityType Type
        {
            set
            {
                _type = value;
                Initialize();
                Refresh();
            }
        }

        /// <summary>
        /// Returns true so that the button is shown.
        /// </summary>
        public override bool CanViewAsReport
        {
            get { return true; }
        }

        VulnerabilityType _type;
        /// <summary>
        /// The device id is set only in the constructor; changing the type keeps the same device.
        /// </summary>
        int _computerIdn;

		public PatchInstallHistoryNode(int computerIdn, VulnerabilityType type)
		{
			_type = type;
            _computerIdn = computerIdn;
            Initialize();
		}
		protected void Initialize()
		{
			Text = PatchResources.GetString("Patch.PatchInstallHistory");

			// Any type without a case of its own, including the listed ones, falls through to the
			// generic Vulnerability icon; for example, Block gets that icon.
			switch (_type)
			{
				case VulnerabilityType.Reboot: ImageIndex = (int)WinConsole.GlobalIconIndex.Restart; break;
				case VulnerabilityType.Recommendation: ImageIndex = (int)WinConsole.GlobalIconIndex.Recommendation; break;
				case VulnerabilityType.FileBlocker: ImageIndex = (int)WinConsole.GlobalIconIndex.Miscellaneous; break;
				case VulnerabilityType.Patch: ImageIndex = (int)WinConsole.GlobalIconIndex.VulnerabilityVulnerabilityPatch; break;
				case VulnerabilityType.Software: ImageIndex = (int)WinConsole.GlobalIconIndex.PatchItem; break;
				case VulnerabilityType.AV: ImageIndex = (int)WinConsole.GlobalIconIndex.AVItem; break;
				case VulnerabilityType.Spyware: ImageIndex = (int)WinConsole.GlobalIconIndex.Spyware; break;
				case VulnerabilityType.Telemetry: ImageIndex = (int)WinConsole.GlobalIconIndex.Telemetry; break;
				case VulnerabilityType.AllItems: ImageIndex = (int)WinConsole.GlobalIconIndex.VulnerabilityAll; break;
				//Don't have icon:
				case VulnerabilityType.NotApplicable:
				case VulnerabilityType.Bios:
				case VulnerabilityType.Driver:
				case VulnerabilityType.DriverPrompt:
				case VulnerabilityType.VirusDefenition:
				case VulnerabilityType.Allow:
				case VulnerabilityType.Block:
				case VulnerabilityType.ThisMachine:
				default: ImageIndex = (int)WinConsole.GlobalIconIndex.Vulnerability; break;
			}
			// The node uses the same icon whether or not it is selected.
			SelectedImageIndex = ImageIndex;
		}
		protected override void OnInitializeColumns()
		{
			PatchInstallRecord.AddColumns(_columns, _type);
		}

        protected override void OnShowListItems(ArrayList items)
        {
            // When there is no list to fill, the method returns before running the database query.
            if (items == null)
                return;

            ArrayList patches = PatchInstallRecord.GetPatchInstallRecords(_computerIdn, _type);
            items.AddRange(patches);
        }

		protected override void OnShowTreeNodes()
		{
			//NOOP
		}
	}
}
