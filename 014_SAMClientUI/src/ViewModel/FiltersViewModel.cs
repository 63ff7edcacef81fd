namespace SAM.Client.UI.ViewModel
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using SAM.Client.UI.AdministrationService;
    using SAM.Client.UI.Logging;
    using SAM.Client.UI.InventoryService;
    using SAM.Client.UI.LicensingService;
    using SAM.Client.UI.Utility;
    using ProductAction = SAM.Client.UI.InventoryService.ProductAction;

    /// <summary>
    /// Answers filter pick-list requests sent over the default Messenger by token, calls the
    /// back-end services asynchronously, and sends each result or error back on the UI thread under
    /// a matching "...Completed" or "...Error" token.
    /// </summary>
    public class FiltersViewModel : ViewModelBase
    {
        private readonly IUnityContainer unityContainer;

        public FiltersViewModel(IUnityContainer container)
        {
            this.unityContainer = container;

            // Tokens are matched exactly, so a sender must use these strings and the right payload
            // type (int for top products, string for the rest) or nothing is received.
            Messenger.Default.Register<int>(this, "GetTopProducts", GetTopProducts);
            Messenger.Default.Register<string>(this, "GetProductSummary", GetProductSummary);
            Messenger.Default.Register<string>(this, "GetManufacturersSummary", GetManufacturers);
            Messenger.Default.Register<string>(this, "GetComputerGroups", GetComputerGroups);
            Messenger.Default.Register<string>(this, "GetVendors", GetVendors);
        }

        /// <summary>
        /// Removes every registration made in the constructor, so a disposed view model no longer
        /// answers requests from the Messenger.
        /// </summary>
        public override void Cleanup()
        {
            // Unregistering by action, not by token, removes the handler whatever token it was
            // registered under.
            Messenger.Default.Unregister<int>(this, GetTopProducts);
            Messenger.Default.Unregister<string>(this, GetProductSummary);
            Messenger.Default.Unregister<string>(this, GetManufacturers);
            Messenger.Default.Unregister<string>(this, GetComputerGroups);
            Messenger.Default.Unregister<string>(this, GetVendors);
        }

        #region Service Calls/Callbacks

        public void GetTopProducts(int topCount)
        {
            IInventoryService service = this.unityContainer.Resolve<IInventoryService>();
            // The service proxy is passed as the async state so the completion callback can call
            // the matching End method on the same instance.
            service.BeginGetTopProductSummaries(topCount, ProductAction.All, true, GetTopProductsCompleted, service);
        }

        /// <summary>
        /// Runs on a service callback thread, not the UI thread, so anything bound to the UI is
        /// only touched inside InvokeOnUiThread.
        /// </summary>
        public void GetTopProductsCompleted(IAsyncResult result)
        {
            try
            {
                IInventoryService service = result.AsyncState as IInventoryService;
                // End rethrows any fault from the call, which is why it sits inside the try.
                IEnumerable<ProductSummaryDetail> topProductSummaries = service.EndGetTopProductSummaries(result);

                // Sort the product summaries
                IEnumerable<ProductSummaryDetail> sortedProductSummaries = from p in topProductSummaries.Select(p => p).ToList()
                                                                           orderby p.ProductName
                                                                           select p;

                // The list is built here, off the UI thread, and handed to the UI as a finished
                // list, so listeners see no lazily evaluated query.
                IEnumerable<AutoCompleteDisplaySummary> displaySummaries = CreateDisplayProductSummaryList(sortedProductSummaries);

                // Listeners on "GetTopProductsCompleted" receive the display list sorted by
                // product name.
                Globals.Instance.InvokeOnUiThread(() => 
                {
                    Messenger.Default.Send(displaySummaries, "GetTopProductsCompleted");
                });
                

            }
            catch (Exception e)
            {
                // Error thrown due to an error in the web service or an error marshalling the data from the web service.
                // e.g. The web service is not there, or the web service is not available to respond.
                // Also may be thrown serializing the data from the web service.
                // Actually thrown when we call IAsyncResult.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                // The logger is resolved and the error sent from the UI thread, so error listeners
                // may update bound state directly.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    ILogger logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetTopProductsError", e);
                    Messenger.Default.Send(e, "GetTopProductsError");
                });
            }
        }

        public void GetProductSummary(string filter)
        {
            IInventoryService service = this.unityContainer.Resolve<IInventoryService>();
            // The filter string goes to the service unchanged; results come back in the order the
            // service returns, with no sorting here.
            service.BeginGetProductSummariesByProductName(filter, GetProductSummaryCompleted, service);
        }

        public void GetProductSummaryCompleted(IAsyncResult result)
        {
            try
            {
                IInventoryService service = result.AsyncState as IInventoryService;
                ObservableCollection<ProductSummaryDetail> productSummaries = service.EndGetProductSummariesByProductName(result);

                IEnumerable<AutoCompleteDisplaySummary> displaySummaries = CreateDisplayProductSummaryList(productSummaries);

                Globals.Instance.InvokeOnUiThread(() =>
                {                    
                    Messenger.Default.Send(displaySummaries, "GetProductSummaryCompleted");
                });                
            }
            catch (Exception e)
            {
                // Error thrown due to an error in the web service or an error marshalling the data from the web service.
                // e.g. The web service is not there, or the web service is not available to respond.
                // Also may be thrown serializing the data from the web service.
                // Actually thrown when we call IAsyncResult.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {                    
                    ILogger logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetProductSummaryError", e);
                    Messenger.Default.Send(e, "GetProductSummaryError");
                });
            }
        }

        /// <summary>
        /// Handles the "GetManufacturersSummary" token; the reply goes out as
        /// "GetManufacturersSummaryCompleted".
        /// </summary>
        public void GetManufacturers(string filter)
        {
            IAdministrationService service = this.unityContainer.Resolve<IAdministrationService>();
            service.BeginGetManufacturers(filter, GetManufacturersCompleted, service);
        }

        public void GetManufacturersCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService service = result.AsyncState as IAdministrationService;
                ObservableCollection<ManufacturerSummary> summaries = service.EndGetManufacturers(result);

                IEnumerable<AutoCompleteDisplaySummary> displaySummaries = CreateDisplayManufacturerSummaryList(summaries);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Messenger.Default.Send(displaySummaries, "GetManufacturersSummaryCompleted");
                });                
            }
            catch (Exception e)
            {
                // Error thrown due to an error in the web service or an error marshalling the data from the web service.
                // e.g. The web service is not there, or the web service is not available to respond.
                // Also may be thrown serializing the data from the web service.
                // Actually thrown when we call IAsyncResult.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {                    
                    ILogger logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetManufacturersSummaryError", e);
                    Messenger.Default.Send(e, "GetManufacturersSummaryError");
                });
            }
        }

        public const string ComputerGroupsPropertyName = "ComputerGroups";

        private ObservableCollection<AutoCompleteDisplaySummary> computerGroups;

        public ObservableCollection<AutoCompleteDisplaySummary> ComputerGroups
        {
            get
            {
                return computerGroups;
            }

            set
            {
                if (computerGroups == value)
                {
                    return;
                }

                computerGroups = value;
                RaisePropertyChanged(ComputerGroupsPropertyName);
            }
        }

        /// <summary>
        /// The string payload is only there to match the Messenger signature and is not used.
        /// </summary>
        public void GetComputerGroups(string ignore)
        {
            IAdministrationService service = this.unityContainer.Resolve<IAdministrationService>();
            service.BeginGetComputerGroups(GetComputerGroupsCompleted, service);
        }

        public void GetComputerGroupsCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService service = result.AsyncState as IAdministrationService;
                ObservableCollection<ComputerGroupSummary> summaries = service.EndGetComputerGroups(result);

                IEnumerable<AutoCompleteDisplaySummary> displaySummaries = CreateDisplayComputerGroupList(summaries);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // ComputerGroups is replaced on the UI thread before the message is sent, so a
                    // listener reading the property while handling the message sees the new
                    // groups.
                    ComputerGroups = new ObservableCollection<AutoCompleteDisplaySummary>(displaySummaries);
                    Messenger.Default.Send(displaySummaries, "GetComputerGroupsCompleted");
                });                
            }
            catch (Exception e)
            {
                // Error thrown due to an error in the web service or an error marshalling the data from the web service.
                // e.g. The web service is not there, or the web service is not available to respond.
                // Also may be thrown serializing the data from the web service.
                // Actually thrown when we call IAsyncResult.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {                    
                    ILogger logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetComputerGroupsError", e);
                    Messenger.Default.Send(e, "GetComputerGroupsError");
                });
            }
        }

        /// <summary>
        /// The string payload is not used; every vendor is requested.
        /// </summary>
        public void GetVendors(string ignore)
        {
            ILicensingService service = this.unityContainer.Resolve<ILicensingService>();
            service.BeginGetVendors(GetVendorsCompleted, service);
        }

        public void GetVendorsCompleted(IAsyncResult result)
        {
            try
            {
                ILicensingService service = result.AsyncState as ILicensingService;
                IEnumerable<string> vendorsSummaries = service.EndGetVendors(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Vendors are sent as plain strings, not wrapped in display summaries.
                    Messenger.Default.Send(vendorsSummaries, "GetVendorsCompleted");
                });                
            }
            catch (Exception e)
            {
                // Error thrown due to an error in the web service or an error marshalling the data from the web service.
                // e.g. The web service is not there, or the web service is not available to respond.
                // Also may be thrown serializing the data from the web service.
                // Actually thrown when we call IAsyncResult.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {                    
                    ILogger logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetVendorsError", e);
                    Messenger.Default.Send(e, "GetVendorsError");
                });
            }
        }


        #endregion


        #region Helpers

        /// <summary>
        /// Each display item keeps the source object in Original and its id in Idn, so selections
        /// can be mapped back to service ids. ToList runs the projection once, here.
        /// </summary>
        public static IEnumerable<AutoCompleteDisplaySummary> CreateDisplayProductSummaryList(IEnumerable<ProductSummaryDetail> productSummaries)
        {
            // An empty input gives an empty list. A null input throws from Select.
            return productSummaries.Select(productSummary => new AutoCompleteDisplaySummary
            {
                DisplayName = SAM.Client.UI.Utility.Utils.GetProductNameVersion(productSummary),
                Idn = productSummary.Product_Idn,
                Original = productSummary
            }).ToList();
        }

        public static IEnumerable<AutoCompleteDisplaySummary> CreateDisplayManufacturerSummaryList(IEnumerable<ManufacturerSummary> manufacturerSummaries)
        {
            return manufacturerSummaries.Select(manufacturerSummary => new AutoCompleteDisplaySummary
            {
                DisplayName = manufacturerSummary.ManufacturerName,
                Idn = manufacturerSummary.Manufacturer_Idn,
                Original = manufacturerSummary
            }).ToList();
        }

        public static IEnumerable<AutoCompleteDisplaySummary> CreateDisplayProductGroupList(IEnumerable<ProductGroup> customGroups)
        {
            return customGroups.Select(customGroup => new AutoCompleteDisplaySummary
            {
                DisplayName = customGroup.Name,
                Idn = customGroup.CustomGroupIdn,
                Original = customGroup
            }).ToList();
        }

        public static IEnumerable<AutoCompleteDisplaySummary> CreateDisplayComputerGroupList(IEnumerable<ComputerGroupSummary> customGroups)
        {
            return customGroups.Select(customGroup => new AutoCompleteDisplaySummary
            {
                DisplayName = customGroup.GroupName,
                Idn = customGroup.SLM_ComputerGroup_Idn,
                Original = customGroup
            }).ToList();
        }

        #endregion
    }
}
