namespace SAM.Client.UI.Common.Interfaces
{
    /// <summary>
    /// This interface should be implemented by any control that is:
    /// a) A Target for a drag/drop operation
    /// b) A Source for a drag/drop operation
    /// This interface allows the drag/drop handler to check whether
    /// the currently loaded "payload" can be dropped on the target and
    /// to supply constructed replacement data that should be dropped on the
    /// target.
    /// </summary>
    public delegate IDropInfo DropTargetCheck(string targetDescriptor, object payload);
    /// <summary>
    /// Called with the same target descriptor and payload used in the check.
    /// </summary>
    public delegate void DropComplete(string targetDescriptor, object payload);

    public interface IDragPayload
    {
        /// <summary>
        /// Identifies the kind of drag so targets can decide by name whether to respond.
        /// </summary>
        string Descriptor { get; set; }
    
        /// <summary>
        /// Generic data to be dragged from the drag source or
        /// constructed by the drag source for the drag target.
        /// </summary>
        object Payload { get; set; }
       
        /// <summary>
        /// This is a callback supplied by the drag source that is called
        /// with (target descriptor, data) to determine whether 
        /// the specific drag target will accept the current data 
        /// (from its drag source).
        /// </summary>
        DropTargetCheck OnDropTargetCheck { get; set; }
      
        /// <summary>
        /// Unlike OnDropTargetCheck, this returns nothing, so a target cannot report failure
        /// through it.
        /// </summary>
        DropComplete OnDropComplete { set; get; }
    }
}
