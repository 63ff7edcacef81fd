/*
 * Presents a DefinitionFilter as a tree-list row. The constructor picks the row icon from the
 * filter's type. The properties turn the filter's fields into display strings for each column,
 * reading _data each time they are accessed. ConvertBizToUI builds one node per filter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// TreeListNode extended to display the items of a definition filter.
	/// </summary>
	public class DefinitionFilterTreeListNode : TreeListNode
	{
		#region Member variables and properties
		/// <summary>
		/// Backing filter for every property below. Nothing is cached, so changes to the filter
		/// show up the next time a column is read.
		/// </summary>
		public DefinitionFilter _data;

		public override int ID
		{
			get
			{
				return _data.ID;
			}
			set
			{
				// The ID is written to both the filter and the base node so the two stay in step.
				_data.ID = value;
				base.ID = value;
			}
		}
		public string Name
		{
			get { return TypeAsString; }
		}

		public string SeverityAsImageIndexAndString
		{
			get 
			{
				// This starting value is always overwritten by the switch. A severity not listed
				// falls to the default case and gets Sev_Any.
				PatchForm.ImageIndex image = PatchForm.ImageIndex.Sev_Critical;

				switch (_data.Severity)
				{
					case Vulnerability.SeverityEnum.Critical:
						image = PatchForm.ImageIndex.Sev_Critical;
						break;
					case Vulnerability.SeverityEnum.High:
						image = PatchForm.ImageIndex.Sev_High;
						break;
					case Vulnerability.SeverityEnum.Low:
						image = PatchForm.ImageIndex.Sev_Low;
						break;
					case Vulnerability.SeverityEnum.Medium:
						image = PatchForm.ImageIndex.Sev_Medium;
						break;
					case Vulnerability.SeverityEnum.NotApplicable:
						image = PatchForm.ImageIndex.Sev_Not_Applicable;
						break;
					case Vulnerability.SeverityEnum.ServicePack:
						image = PatchForm.ImageIndex.Sev_Service_Pack;
						break;
					case Vulnerability.SeverityEnum.Unknown:
						image = PatchForm.ImageIndex.Sev_Unknown;
						break;
					default:
						image = PatchForm.ImageIndex.Sev_Any;
						break;
				}
				// Packs the icon index and the text into one string as "##index##text". For
				// example, High becomes "##" plus the int value of Sev_High, then "##", then the
				// severity text.
				return String.Format("##{0}##{1}", (int)image, Vulnerability.SeverityAsString(_data.Severity));
			}
		}

		public string TypeAsString
		{
			get { return Vulnerability.GetTypeAsString(_data.Type); }
		}

		public string TargetStatusAsString
		{
			get { return _data.ScanStatusAsString; }
		}

		public string ComparisonAsString
		{
			get { return _data.ComparisonAsString; }
		}

		public string TagNamesAsString
		{
			get { return _data.TagNamesAsString; }
		}

		public string TargetAutoFixAsString
		{
			get { return _data.TargetAutoFixAsString; }
		}

		public string DisableReplaced
		{
			get
			{
				// Yes and No are read from localized resources rather than written as fixed text.
				if (_data.DisableReplaced)
				{
					return PatchResources.GetString("ColumnValue.Yes");
				}
				else
				{
					return PatchResources.GetString("ColumnValue.No");
				}
			}
		}

		public string TargetCustomGroupsAsString
		{
			// Target custom groups are joined with ", " as the separator.
			get { return _data.GetTargetCustomGroupsAsString(", "); }
		}

		#endregion

		#region Constructors
		public DefinitionFilterTreeListNode()
		{
			// With a null _data, ID and every display property fail until a filter is set, so this
			// constructor needs _data assigned before the node is shown.
			this._data = null;
		}

		public DefinitionFilterTreeListNode(DefinitionFilter filter)
		{
			this._data = filter;

			//Set the imageindex to determine which icon is displayed
			int imageIndex = 0;
			// All and Vulnerability share icon 9. MAC and any type not listed both get icon 0.
			switch (filter.Type)
			{
				case CyviVia.ManagementSuite.Data.VulnerabilityType.All:
				case CyviVia.ManagementSuite.Data.VulnerabilityType.Vulnerability:
					imageIndex = 9;
					break;
				case CyviVia.ManagementSuite.Data.VulnerabilityType.SoftwareUpdates:
					imageIndex = 8;
					break;
				case CyviVia.ManagementSuite.Data.VulnerabilityType.SecurityUpdates:
					imageIndex = 7;
					break;
				case CyviVia.ManagementSuite.Data.VulnerabilityType.Service:
					imageIndex = 6;
					break;
				case CyviVia.ManagementSuite.Data.VulnerabilityType.ServicePack:
					imageIndex = 5;
					break;
				case CyviVia.ManagementSuite.Data.VulnerabilityType.Security:
					imageIndex = 4;
					break;
				case CyviVia.ManagementSuite.Data.VulnerabilityType.Critical:
					imageIndex = 3;
					break;
				case CyviVia.ManagementSuite.Data.VulnerabilityType.Vendor:
					imageIndex = 2;
					break;
				case CyviVia.ManagementSuite.Data.VulnerabilityType.Driver:
					imageIndex = 1;
					break;
				case CyviVia.ManagementSuite.Data.VulnerabilityType.MAC:
					imageIndex = 0;
					break;
				default:
					imageIndex = 0;
					break;
			}

			// The selected and normal icons are set to the same index, so the icon does not change
			// when the row is selected.
			this.SelectedImageIndex = this.ImageIndex = imageIndex;
		}

		#endregion

		#region public methods, functions and shared functions

		internal static List<DefinitionFilterTreeListNode> ConvertBizToUI(List<DefinitionFilter> input)
		{
			// A null list gives null, and an empty list gives an empty list. Otherwise the output
			// has one node per filter, in input order.
			if (input == null) return null;

			List<DefinitionFilterTreeListNode> output = new List<DefinitionFilterTreeListNode>();

			foreach (DefinitionFilter p in input)
			{
				DefinitionFilterTreeListNode node = new DefinitionFilterTreeListNode(p);
				output.Add(node);
			}
			return output;
		}
		#endregion
	}
}
