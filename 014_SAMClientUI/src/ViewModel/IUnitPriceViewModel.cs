/*
 * Holds unit price details from the advisor service and a flag for monitored products.
 */
namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.AdvisorService;
    
    
    public interface IUnitPriceViewModel : IViewModelBase {
        UnitPriceDetails ProductUnitPriceDetails { get; set; }

        bool MonitoredProduct { get; set; }

    }
}
