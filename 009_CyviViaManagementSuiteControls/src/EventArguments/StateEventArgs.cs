/*
 * Event arguments that carry one value of any type in a settable State property.
 */
namespace CyviVia.ManagementSuite.Controls.EventArguments
{
    using System;

    public class StateEventArgs<T> : EventArgs
    {
        public T State { get; set; }
        public StateEventArgs(T state)
        {
            State = state;
        }
    }
}
