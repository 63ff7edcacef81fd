/*
 * Event signature whose arguments carry license import results.
 */
namespace SAM.Client.UI.EventHandlers
{
    public delegate void LicenseImportResultsEventHandler(object sender, LicenseImportResultsEventArgs e);
}
