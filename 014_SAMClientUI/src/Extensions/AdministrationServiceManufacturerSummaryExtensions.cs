using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Maps administration manufacturer summaries to view models.
    /// </summary>
    public static class AdministrationServiceManufacturerSummaryExtensions
    {
        #region Methods

        /// <summary>
        /// To the manufacturer information view model.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>IManufacturerInfoViewModel.</returns>
        public static IManufacturerInfoViewModel ToManufacturerInfoViewModel(this ManufacturerSummary source)
        {
            // With no parent given, the parent id is 0.
            return CopyData(source, 0);
        }

        /// <summary>
        /// To the manufacturer information view model.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>IManufacturerInfoViewModel.</returns>
        public static IManufacturerInfoViewModel ToManufacturerInfoViewModel(this ManufacturerSummary source, int parent)
        {
            return CopyData(source, parent);
        }

        /// <summary>
        /// Copies the data.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>IManufacturerInfoViewModel.</returns>
        private static IManufacturerInfoViewModel CopyData(ManufacturerSummary source, int parent)
        {
            // A new view model is built each time; only these fields are copied.
            var target = new ManufacturerInfoViewModel
                {
                   InstalledQuantity = source.InstalledQty,
                   ManufacturerId = source.Manufacturer_Idn,
                   ManufacturerName = source.ManufacturerName,
                   IsMerged = source.IsMerged,
                   ParentManufacturerId = parent,
                   MergeCount = source.MergeCount
                };

            return target;
        }

        #endregion Methods
    }
}
