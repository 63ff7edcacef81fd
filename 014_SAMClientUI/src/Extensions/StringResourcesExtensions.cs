using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// A set of useful extension methods for the application-level string resources.
    /// </summary>
    public static class StringResourcesExtensions
    {
        /// <summary>
        /// Gets an appropriately formatted error string for the user to read when a valid recipient
        /// email address is required.
        /// </summary>
        /// <param name="resources">The resources.</param>
        /// <returns>
        ///   <see cref="string"/>.
        /// </returns>
        public static string GetReclamationNotificationEmailRequiredError(this StringResources resources)
        {
            // The validation template takes the send-email label as its only argument, so both
            // come from the same resource set and follow the UI culture.
            return string.Format(
                StringResources.ReclamationNotificationEmailsValidationErrorTemplate,
                StringResources.SendEmailLabel);
        }
    }
}
