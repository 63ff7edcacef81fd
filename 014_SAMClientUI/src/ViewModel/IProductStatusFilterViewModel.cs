/*
 * Three separate flags choosing which product statuses a filter shows.
 */
namespace SAM.Client.UI.ViewModel {
    
    
    public interface IProductStatusFilterViewModel {
        bool ShowDiscovered { get; set; }

        bool ShowIgnored { get; set; }

        bool ShowMonitored { get; set; }
    }
}
