using SAM.Client.UI.Extensions;

namespace SAM.Client.UI.Resources
{
    /// <summary>
    /// Composed texts of the string resources that the view models show as validation errors.
    /// </summary>
    public static class LocalizationUtil
    {
        /// <summary>
        /// The reclamation settings need at least one notification address when e-mail is sent.
        /// </summary>
        public static string ReclamationSettings_AtLeastOneEmailAddressIsRequiredError
        {
            get { return new StringResources().GetReclamationNotificationEmailRequiredError(); }
        }
    }
}
