/*
 * Carries the InventoryFilter that a requested search hands to its listeners; the constructor sets
 * it, but it stays publicly settable.
 */
namespace SAM.Client.UI.ViewModel
{
    using SAM.Client.UI.InventoryService;
    using SAM.Client.UI.Controls;

    public class InstalledFiltersEventArgs
    {
        public InstalledFiltersEventArgs(InventoryFilter filter)
        {
            Filter = filter;
        }

        public InventoryFilter Filter { get; set; }       
    }
}
