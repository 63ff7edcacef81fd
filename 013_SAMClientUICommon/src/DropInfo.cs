/*
 * Answer a drop check returns: whether the drop may happen, and what content to drop.
 */
using SAM.Client.UI.Common.Interfaces;

namespace SAM.Client.UI.Common
{
    public class DropInfo : IDropInfo
    {
        #region Public Properties

        public bool IsDropPossible { get; set; }
        public object DragActionContent { get; set; }
        #endregion
    }
}
