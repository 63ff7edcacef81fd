/*
 * Event signature whose arguments carry an exception.
 */
namespace SAM.Client.UI.EventHandlers
{
    public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);
}
