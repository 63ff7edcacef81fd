/*
 * Turns a computer group allocation summary from the service into an allocation status view model
 * tree for display. The group becomes the root row with the ComputerGroup allocation type. Each
 * entry of its ProductAllocationSummaries becomes a child row through that entry's own
 * ToAllocationStatus conversion.
 */
using System.Collections.ObjectModel;
using System.Linq;

using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.DataModels;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Class ComputerGroupAllocationSummaryExtensions.
    /// </summary>
    public static class ComputerGroupAllocationSummaryExtensions
    {
        /// <summary>
        /// Converts to allocationstatus.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>AllocationStatusViewModel.</returns>
        public static AllocationStatusViewModel ToAllocationStatus(this ComputerGroupAllocationSummary source)
        {
            // The nested ComputerGroupSummary is rebuilt with Allocation fixed at 1, and
            // ProductVersion is a single space rather than an empty string. When the source has no
            // product allocation summaries, ChildStatuses is left null rather than an empty
            // collection, so code that walks the tree must check for null.
            return new AllocationStatusViewModel
            {
                ProductName = source.ComputerGroupName,
                AllocationType = AllocationType.ComputerGroup,
                ComputerGroupSummary = new ComputerGroupSummary
                {
                    SLM_ComputerGroup_Idn = source.ComputerGroup_idn,
                    GroupName = source.ComputerGroupName,
                    GroupType = source.ComputerGroupType,
                    Allocation = 1,
                    DeviceGroupId = source.DeviceGroupId,
                    DeviceGroupName = source.DeviceGroupName,
                    QueryId = source.QueryId,
                    QueryName = source.QueryName
                },

                ProductVersion = " ",

                ChildStatuses = source.ProductAllocationSummaries != null
                           ? new ObservableCollection<AllocationStatusViewModel>(source.ProductAllocationSummaries.Select(pas => pas.ToAllocationStatus()))
                           : null
            };
        }
    }
}
