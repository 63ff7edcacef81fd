using System.Collections;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Class IListExtensions.
    /// </summary>
    public static class IListExtensions
    {
        #region Methods

        /// <summary>
        /// Determines whether [is not null and count greater than] [the specified source].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="countToValidate">The count to validate.</param>
        /// <returns><c>true</c> if [is not null and count greater than] [the specified source]; otherwise, <c>false</c>.</returns>
        public static bool IsNotNullAndCountGreaterThan(this IList source, int countToValidate)
        {
            // A null list gives false rather than throwing. Note the comparison is strictly
            // greater: 0 means "has at least one item".
            return source != null && source.Count > countToValidate;
        }

        #endregion Methods
    }
}
