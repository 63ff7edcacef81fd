/*
 * Maps a computer group summary into three other shapes: a SAMComputerGroup, an allocation status
 * row and a product allocation naming the group. The three methods are independent of each other
 * and keep no state between calls.
 */
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.DataModels;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Class ComputerGroupSummaryExtensions.
    /// </summary>
    public static class ComputerGroupSummaryExtensions
    {
        #region Methods

        /// <summary>
        /// Converts to samcomputergroup.
        /// </summary>
        /// <param name="toConvert">To convert.</param>
        /// <returns>SAMComputerGroup.</returns>
        public static SAMComputerGroup ToSAMComputerGroup(this ComputerGroupSummary toConvert)
        {
            // The mapping is done by wrapping the summary in MyComputerGroupSummary and calling
            // that type's own ToSAMComputerGroup, so the field rules live in that type.
            return new MyComputerGroupSummary(toConvert).ToSAMComputerGroup();
        }

        /// <summary>
        /// Converts to allocationstatus.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>AllocationStatusViewModel.</returns>
        public static AllocationStatusViewModel ToAllocationStatus(this ComputerGroupSummary source)
        {
            // The source summary object itself is assigned to ComputerGroupSummary. ProductVersion
            // is a single space, and no child statuses are set.
            return new AllocationStatusViewModel
            {
                ProductName = source.GroupName,
                AllocationType = AllocationType.ComputerGroup,
                ComputerGroupSummary = source,
                ProductVersion = " "
            };
        }

        /// <summary>
        /// Converts to productallocation.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>ProductAllocation.</returns>
        public static ProductAllocation ToProductAllocation(this ComputerGroupSummary source)
        {
            // Only the group id and the group name are carried over. Every other ProductAllocation
            // member keeps its default value.
            return new ProductAllocation
            {
                ComputerGroup_idn = source.SLM_ComputerGroup_Idn,
                GroupName = source.GroupName
            };
        }

        #endregion Methods
    }
}
