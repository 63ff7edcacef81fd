/*
 * Holds an inventory filter plus the start index and item count for one paged inventory search.
 */
using SAM.Client.UI.InventoryService;

namespace SAM.Client.UI.ViewModel
{
    public class CurrentInventorySearch
    {
        public InventoryService.InventoryFilter SearchFilter { get; set; }
        public int StartIndex { get; set; }
        public int ItemCount { get; set; }
    }
}
