/*
 * Event signature whose arguments carry license upgrade results.
 */
namespace SAM.Client.UI.EventHandlers
{
    public delegate void GetUpgradesEventHandler(object sender, GetUpgradesEventArgs e);
}
