/*
 * Holds two untyped values, Service and Transport, with no logic of its own.
 */
namespace SAM.Client.UI.ViewModel
{
    public class AsyncTransport
    {
        public AsyncTransport()
        {
        }

        public object Service { get; set; }

        public object Transport { get; set; }
    }
}
