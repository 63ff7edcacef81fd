using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Class IDalsalorProductTypeExtension.
    /// </summary>
    public static class IDalsalorProductTypeExtension
    {
        #region Methods

        /// <summary>Determines whether [is data analytics] [the specified source].</summary>
        /// <param name="source">The source.</param>
        /// <returns><c>true</c> if [is data analytics] [the specified source]; otherwise, <c>false</c>.</returns>
        public static bool IsDataAnalytics(this IDalsalorProductType source)
        {
            // Both DalsalorProduct and DADefined are compared as numbers; a null DalsalorProduct never
            // counts as data analytics.
            return source.DalsalorProduct == 0 && source.DADefined == 1;
        }

        /// <summary>Determines whether this instance can normalize.</summary>
        /// <returns><c>true</c> if this instance can normalize; otherwise, <c>false</c>.</returns>
        public static bool CanNormalize(this IDalsalorProductType source)
        {
            // Data analytics products are always excluded from normalization, ahead of the code
            // checks.
            if (source.IsDataAnalytics())
            {
                return false;
            }

            if (source.DalsalorProduct.HasValue)
            {
                int normal = source.DalsalorProduct.GetValueOrDefault();
                switch (normal)
                {
                    // Product groups (code 20) and web products (code 21) are also excluded. A null or
                    // any other code allows normalization.
                    case DalsalorProductType.ProductGroup:
                        return false;

                    case DalsalorProductType.WEB:
                        return false;

                    default:
                        break;
                }
            }

            return true;
        }

        #endregion Methods
    }
}
