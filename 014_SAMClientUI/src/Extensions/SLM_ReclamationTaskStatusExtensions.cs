using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="SLM_ReclamationTaskStatus"/> entity.
    /// </summary>
    public static class SLM_ReclamationTaskStatusExtensions
    {
        /// <summary>
        /// converts the specified instance of <see cref="SLM_ReclamationTaskStatus"/> to an instance of
        /// <see cref="ReclamationStatusViewModel"/>.
        /// </summary>
        /// <param name="source">the source.</param>
        /// <returns>the <see cref="ReclamationStatusViewModel"/>.</returns>
        public static ReclamationStatusViewModel ToReclamationStatus(this SLM_ReclamationTaskStatus source)
        {
            // The reclamation type is always Task here, and the task name is wrapped so that names
            // mixing digits and letters sort as the wrapper defines.
            return new ReclamationStatusViewModel
                       {
                           LicenseValue = source.LicenseValue,
                           Name = new SortableNumberLetterString(source.TaskName),
                           ReclamationType = ReclamationType.Task,
                           SuccessCount = source.SuccessCount,
                           TargetCount = source.TargetCount,
                           TaskStartDate = source.TaskStartDate,
                           TaskStatus = source.TaskStatus
                       };
        }
    }
}
