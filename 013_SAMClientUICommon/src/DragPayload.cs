/*
 * Settable holder for a drag: its descriptor, the dragged object, and the source's callbacks for
 * checking a target and finishing a drop.
 */
using SAM.Client.UI.Common.Interfaces;

namespace SAM.Client.UI.Common
{
    public class DragPayload : IDragPayload
    {
        #region Public Properties
        public string Descriptor { get; set; }
        public object Payload { get; set; }
        public DropTargetCheck OnDropTargetCheck { get; set; }
        public DropComplete OnDropComplete { get; set; }
        #endregion
    }
}
