/*
 * Describes allocation work for one product id: fetching allocations, saving them and calculating
 * product usage. Each operation has a start method that takes the id and a Completed method that
 * takes the IAsyncResult of the asynchronous call. Fetch and save also raise completed and error
 * events. Allocations bind through a Telerik RadObservableCollection, and a report command prints
 * them.
 */
namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.AdministrationService;
    using SAM.Client.UI.Commands;
    using SAM.Client.UI.Common.ScreenShotUtilities;
    using SAM.Client.UI.EventHandlers;
    using System;
    using Telerik.Windows.Data;
    
    
    public interface IProductAllocationViewModel : IViewModelBase {
        
        event EventHandler OnGetProductAllocationsCompleted;

        event ExceptionEventHandler OnGetProductAllocationsError;

        event EventHandler OnSetProductAllocationsCompleted;

        event ExceptionEventHandler OnSetProductAllocationsError;

        RadObservableCollection<ProductAllocation> ProductAllocations { get; set; }
        
        bool HaveProductAllocations { get; set; }

        bool AccurateAllocationsReportAvailable { get; set; }

        AllocationsReportCommand PrintAllocationReportCommand { get; set; }

        int ProductIdReportFilter { get; }

        void GetProductAllocations(int productIdn);

        void GetProductAllocationsCompleted(IAsyncResult result);

        void SetProductAllocations(int productIdn);

        void SetProductAllocationsCompleted(IAsyncResult result);

        void CalculateProductUsage(int productIdn);

        void CalculateProductUsageCompleted(IAsyncResult result);
    }
}
