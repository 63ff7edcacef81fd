/*
 * Event signature whose arguments carry a string value.
 */
namespace SAM.Client.UI.EventHandlers
{
    public delegate void StringEventHandler(object sender, StringEventArgs e);
}
