/*
 * Resets an inventory filter to its default state. The computer group, manufacturer and product
 * filters get empty id and name lists, the status filter shows only monitored products, and the
 * text filter is empty. Two overloads do the same reset: one for the unaliased InventoryFilter and
 * one for the inventory service type aliased as InvFilter. Each filter type has its own nested
 * filter classes. Each method changes the filter it is given and returns that same instance, so
 * the call can be chained.
 */
using System.Collections.ObjectModel;
using SAM.Client.UI.AdministrationService;
using CompGroupFilter = SAM.Client.UI.InventoryService.ComputerGroupFilter;
using InvFilter = SAM.Client.UI.InventoryService.InventoryFilter;
using ManuFilter = SAM.Client.UI.InventoryService.ManufacturerFilter;
using ProdFilter = SAM.Client.UI.InventoryService.ProductFilter;
using ProdStatusFilter = SAM.Client.UI.InventoryService.ProductStatusFilter;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// The defaults live in two overloads, so a change to one default has to be made in both.
    /// </summary>
    public static class InventoryFilterExtensions
    {
        #region Methods

        /// <summary>Sets the defaults.</summary>
        /// <param name="source">The source.</param>
        /// <returns>InventoryFilter.</returns>
        public static InventoryFilter SetDefaults(this InventoryFilter source)
        {
            // Fresh collections replace the old ones rather than clearing them. Any earlier
            // selection is dropped, and references to the old lists held elsewhere still see the
            // old items.
            source.ComputerGroupFilter = new ComputerGroupFilter
                                             {
                                                ComputerGroupIds = new ObservableCollection<int>()
                                             };
            // Manufacturers can be filtered both by id and by name, so both lists start empty.
            source.ManufacturerFilter = new ManufacturerFilter
                                            {
                                               ManufacturerIds = new ObservableCollection<int>(),
                                               ManufacturerNames = new ObservableCollection<string>()
                                            };
            // Products have the same id and name lists, and both also start empty.
            source.ProductFilter = new ProductFilter
                                       {
                                          ProductIds = new ObservableCollection<int>(),
                                          ProductNames = new ObservableCollection<string>()
                                       };
            // By default only monitored products are shown; discovered and ignored products are
            // hidden.
            source.ProductStatusFilter = new ProductStatusFilter
                                             {
                                                ShowDiscovered = false,
                                                ShowIgnored = false,
                                                ShowMonitored = true
                                             };
            // The text filter is set to an empty string, not null.
            source.TextFilter = string.Empty;
            return source;
        }

        /// <summary>Sets the defaults.</summary>
        /// <param name="source">The source.</param>
        /// <returns>InvFilter.</returns>
        public static InvFilter SetDefaults(this InvFilter source)
        {
            // These are the same defaults as the overload above, applied to the aliased inventory
            // service filter types.
            source.ComputerGroupFilter = new CompGroupFilter
                                             {
                                                ComputerGroupIds = new ObservableCollection<int>()
                                             };
            source.ManufacturerFilter = new ManuFilter
                                            {
                                               ManufacturerIds = new ObservableCollection<int>(),
                                               ManufacturerNames = new ObservableCollection<string>()
                                            };
            source.ProductFilter = new ProdFilter
                                       {
                                          ProductIds = new ObservableCollection<int>(),
                                          ProductNames = new ObservableCollection<string>()
                                       };
            // The status defaults match the other overload: only monitored products are shown.
            source.ProductStatusFilter = new ProdStatusFilter
                                             {
                                                ShowDiscovered = false,
                                                ShowIgnored = false,
                                                ShowMonitored = true
                                             };
            // The text filter is empty here as well, and the same instance is returned on the next
            // line.
            source.TextFilter = string.Empty;
            return source;
        }

        #endregion Methods
    }
}
