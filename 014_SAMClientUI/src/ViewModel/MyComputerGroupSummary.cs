/*
 * Wraps a service computer group summary and derives a group type and source name from it once, at
 * construction. An extension method then maps the wrapper onto a SAMComputerGroup.
 */
using System;
using SAM.Client.UI.AdministrationService;
using System.Runtime.Serialization;
using SAM.Client.UI.ViewModel.DataModels;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Resources;
namespace SAM.Client.UI.ViewModel
{
	[DataContract]
	public class MyComputerGroupSummary
	{
		/// <summary>
		/// Values are derived only here; setting ServiceGroupSummary later leaves GroupType and
		/// SourceName unchanged.
		/// </summary>
		public MyComputerGroupSummary(ComputerGroupSummary computerGroupSummary)
		{
			ServiceGroupSummary = computerGroupSummary;
			ComputeMyValues();
		}

		/// <summary>
		/// Type 0 takes QueryName, type 2 takes DeviceGroupName; a null type or any other value,
		/// for example 1, gives -1 with the Undefined string.
		/// </summary>
		private void ComputeMyValues()
		{
			if (ServiceGroupSummary == null)
			{
				// With no summary both properties keep their defaults, 0 and null, which is
				// distinct from the -1 fallback.
				return;
			}
			if (ServiceGroupSummary.GroupType != null)
			{
				switch (ServiceGroupSummary.GroupType.Value)
				{
					case 0:
						GroupType = 0;
						SourceName = ServiceGroupSummary.QueryName;
						return;
					case 2:
						GroupType = 2;
						SourceName = ServiceGroupSummary.DeviceGroupName;
						return;
				}
			}
			GroupType = -1;
			SourceName = StringResources.Undefined;
		}


		[DataMember]
		public ComputerGroupSummary ServiceGroupSummary { get; set; }

		[DataMember]
		public int GroupType { get; set; }

		[DataMember]
		public string SourceName { get; set; }
	}

	public static class MyComputerGroupSummaryExtensions
	{
		/// <summary>
		/// Requires a non-null ServiceGroupSummary, since its id and name are read directly.
		/// </summary>
		public static SAMComputerGroup ToSAMComputerGroup(this MyComputerGroupSummary source)
		{
			return new SAMComputerGroup()
			{
				ComputerGroupId = source.ServiceGroupSummary.SLM_ComputerGroup_Idn,
				Name = source.ServiceGroupSummary.GroupName,
				Source = source.SourceName,
				Type = source.GroupType
			};
		}
	}
}
