/*
 * Pairs a display name and an identifier with an inventory-service product summary detail, for
 * listing products by name.
 */
using SAM.Client.UI.InventoryService;

namespace SAM.Client.UI.ViewModel
{
    public class ProductSummaryDetailSummary
    {
        public string DisplayName { get; set; }

        public int Idn { get; set; }

        public ProductSummaryDetail SummaryDetail { get; set; }

        /// <summary>
        /// Controls that render items through ToString show DisplayName, or an empty entry when it
        /// is null.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
