/*
 * Converts a product reclamation status from the service into a reclamation status view model row.
 */
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Class ProductReclamationStatusExtensions.
    /// </summary>
    public static class ProductReclamationStatusExtensions
    {
        #region Methods

        /// <summary>
        /// To the reclamation status.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>ReclamationStatusViewModel.</returns>
        public static ReclamationStatusViewModel ToReclamationStatus(this ProductReclamationStatus source)
        {
            // A ParentProduct of exactly 1 makes the row a normalized product, and a ChildProduct
            // of exactly 1 marks it as contained. Any other value gives a plain product that is
            // not contained. Name holds the combined name and version text from Utils wrapped in
            // SortableNumberLetterString, while ProductName and ProductVersion are also kept
            // separately.
            return new ReclamationStatusViewModel
            {
                LicenseValue = source.LicenseValue,
                ProductName = source.ProductName,
                ProductVersion = source.ProductVersion,
                Name = new SortableNumberLetterString(Utils.GetProductNameVersion(source.ProductName, source.ProductVersion)),
                Product_Idn = source.Product_Idn,
                ReclamationType = (source.ParentProduct == 1 ? ReclamationType.NormalizedProduct : ReclamationType.Product),
                IsContainedProduct = source.ChildProduct == 1,
                SLM_ProductReclamation_Idn = source.SLM_ProductReclamation_Idn,
                SuccessCount = source.SuccessCount,
                TargetCount = source.TargetCount,
                TaskStartDate = source.TaskStartDate,
                TaskStatus = source.TaskStatus,
                DalsalorProduct = source.DalsalorProduct,
                DADefined = source.DADefined
            };
        }

        #endregion Methods
    }
}
