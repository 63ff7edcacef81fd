using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.ViewModel.DataModels;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Defines extension methods for the <see cref="SAMComputerGroup"/> class.
    /// </summary>
    public static class SAMComputerGroupExtensions
    {
        /// <summary>
        /// Converts the specified <see cref="SAMComputerGroup"/> to a <see cref="ComputerGroupSummary"/>.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The <see cref="ComputerGroupSummary"/>.</returns>
        public static ComputerGroupSummary ToComputerGroupSummary(this SAMComputerGroup source)
        {
            // Only the group id and name are carried over; other summary members keep their
            // defaults.
            return new ComputerGroupSummary
            {
                SLM_ComputerGroup_Idn = source.ComputerGroupId,
                GroupName = source.Name,
            };
        }
    }
}
