/*
 * Event signature whose arguments carry a bool value.
 */
namespace SAM.Client.UI.EventHandlers
{
    public delegate void BoolEventHandler(object sender, BoolEventArgs e);
}
