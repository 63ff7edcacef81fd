namespace SAM.Client.UI.Common.Interfaces
{
    /// <summary>
    /// This interface only serves as a declaration that values
    /// returned by a DropTargetCheck callback only need implement this interface.
    /// </summary>
    public interface IDropInfo
    {
        /// <summary>
        /// DragActionContent may replace the payload that is actually dropped. It is meaningful
        /// only when IsDropPossible is true.
        /// </summary>
        bool IsDropPossible { get; set; }
        object DragActionContent { get; set; }
    }
}
