using System;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;
using GalaSoft.MvvmLight;
using SAM.Client.UI.InventoryService;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Add Product Dialog view model.
    /// </summary>
    /// <seealso cref="GalaSoft.MvvmLight.ViewModelBase" />
    public class AddProductDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// The unity Unity Container.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.SelectedProducts" /> property's name.
        /// </summary>
        public const string SelectedProductsPropertyName = "SelectedProducts";

        /// <summary>
        /// The SelectedProducts view field.
        /// </summary>
        private ObservableCollection<ProductSummaryDetail> selectedProducts;
        /// <summary>
        /// Sets and gets the selected Products to create or edit Products.
        /// </summary>
        /// <value>
        /// The selected Products.
        /// </value>
        public ObservableCollection<ProductSummaryDetail> SelectedProducts
        {
            get
            {
                return selectedProducts;
            }

            set
            {
                if (selectedProducts == value)
                {
                    return;
                }

                selectedProducts = value;
                RaisePropertyChanged(SelectedProductsPropertyName);
                // The displayed count uses this collection, so ResultCount is raised with it.
                RaisePropertyChanged(ResultCountPropertyName);
            }
        }

        /// <summary>
        /// The event when the Get Products operation has completed.
        /// </summary>
        public event EventHandler OnGetProductsCompleted;

        /// <summary>
        /// The event when the Get Products operation has thrown an Exception.
        /// </summary>
        public event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnGetProductsError;

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.SearchResultProducts" /> property's name.
        /// </summary>
        public const string SearchResultProductsPropertyName = "SearchResultProducts";

        /// <summary>
        /// The search result Products view field.
        /// </summary>
        private ObservableCollection<ProductSummaryDetail> searchResultProducts;
        /// <summary>
        /// Sets and gets the search result Products.
        /// </summary>
        /// <value>
        /// The search result Products.
        /// </value>
        public ObservableCollection<ProductSummaryDetail> SearchResultProducts
        {
            get
            {
                return searchResultProducts;
            }

            set
            {
                if (searchResultProducts == value)
                {
                    return;
                }

                searchResultProducts = value;
                RaisePropertyChanged(SearchResultProductsPropertyName);
                // A new results collection changes the count, so ResultCount is raised along with
                // it.
                RaisePropertyChanged(ResultCountPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.HaveResults" /> property's name.
        /// </summary>
        public const string HaveResultsPropertyName = "HaveResults";

        /// <summary>
        /// The have results view field.
        /// </summary>
        private bool haveResults;
        /// <summary>
        /// Sets and gets the whether there were results.
        /// </summary>
        /// <value>
        ///   <c>true</c> if there were results.; otherwise, <c>false</c>.
        /// </value>
        public bool HaveResults
        {
            get
            {
                return haveResults;
            }

            set
            {
                if (haveResults == value)
                {
                    return;
                }

                haveResults = value;
                RaisePropertyChanged(HaveResultsPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.ProductsMessage" /> property's name.
        /// </summary>
        public const string ProductsMessagePropertyName = "ProductsMessage";

        /// <summary>
        /// The Products message view field.
        /// </summary>
        private string productsMessage;
        /// <summary>
        /// Sets and gets the Products message.
        /// </summary>
        /// <value>
        /// The Products message.
        /// </value>
        public string ProductsMessage
        {
            get
            {
                return productsMessage;
            }

            set
            {
                if (productsMessage == value)
                {
                    return;
                }

                productsMessage = value;
                RaisePropertyChanged(ProductsMessagePropertyName);
            }
        }

        /// <summary>
        /// The include monitored field.
        /// </summary>
        private bool includeMonitored = true;
        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.IncludeMonitored" /> property's name.
        /// </summary>
        public const string IncludeMonitoredPropertyName = "IncludeMonitored";
        /// <summary>
        /// Sets and gets the include monitored.
        /// </summary>
        /// <value>
        /// The include monitored.
        /// </value>
        public bool IncludeMonitored
        {
            get
            {
                return includeMonitored;
            }

            set
            {
                if (includeMonitored == value)
                {
                    return;
                }

                includeMonitored = value;
                RaisePropertyChanged(IncludeMonitoredPropertyName);
            }
        }

        /// <summary>
        /// The include discovered field.
        /// </summary>
        private bool includeDiscovered = true;
        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.IncludeDiscovered" /> property's name.
        /// </summary>
        public const string IncludeDiscoveredPropertyName = "IncludeDiscovered";
        /// <summary>
        /// Sets and gets the include discovered.
        /// </summary>
        /// <value>
        /// The include discovered.
        /// </value>
        public bool IncludeDiscovered
        {
            get
            {
                return includeDiscovered;
            }

            set
            {
                if (includeDiscovered == value)
                {
                    return;
                }

                includeDiscovered = value;
                RaisePropertyChanged(IncludeDiscoveredPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.IncludeIgnored" /> property's name.
        /// </summary>
        public const string IncludeIgnoredPropertyName = "IncludeIgnored";

        /// <summary>
        /// The include ignored view field.
        /// </summary>
        private bool includeIgnored = false;
        /// <summary>
        /// Sets and gets the include ignored.
        /// </summary>
        /// <value>
        /// The include ignored.
        /// </value>
        public bool IncludeIgnored
        {
            get
            {
                return includeIgnored;
            }

            set
            {
                if (includeIgnored == value)
                {
                    return;
                }

                includeIgnored = value;
                RaisePropertyChanged(IncludeIgnoredPropertyName);
            }
        }

        /// <summary>
        /// The include product groups field.
        /// </summary>
        private bool includeProductGroups = true;
        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.IncludeProductGroups" /> property's name.
        /// </summary>
        public const string IncludeProductGroupsPropertyName = "IncludeProductGroups";
        /// <summary>
        /// Sets and gets the include product groups.
        /// </summary>
        /// <value>
        /// The include product groups.
        /// </value>
        public bool IncludeProductGroups
        {
            get
            {
                return includeProductGroups;
            }

            set
            {
                if (includeProductGroups == value)
                {
                    return;
                }

                includeProductGroups = value;
                RaisePropertyChanged(IncludeProductGroupsPropertyName);
            }
        }

        /// <summary>
        /// The include web products field.
        /// </summary>
        private bool includeWebProducts = true;
        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.IncludeWebProducts" /> property's name.
        /// </summary>
        public const string IncludeWebProductsPropertyName = "IncludeWebProducts";
        /// <summary>
        /// Sets and gets the include web products.
        /// </summary>
        /// <value>
        /// The include web products.
        /// </value>
        public bool IncludeWebProducts
        {
            get
            {
                return includeWebProducts;
            }

            set
            {
                if (includeWebProducts == value)
                {
                    return;
                }

                includeWebProducts = value;
                RaisePropertyChanged(IncludeWebProductsPropertyName);
            }
        }

        /// <summary>
        /// The include data analytics field.
        /// </summary>
        private bool includeDataAnalytics = true;
        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.IncludeDataAnalytics" /> property's name.
        /// </summary>
        public const string IncludeDataAnalyticsPropertyName = "IncludeDataAnalytics";
        /// <summary>
        /// Sets and gets the include data analytics.
        /// </summary>
        /// <value>
        /// The include data analytics.
        /// </value>
        public bool IncludeDataAnalytics
        {
            get
            {
                return includeDataAnalytics;
            }

            set
            {
                if (includeDataAnalytics == value)
                {
                    return;
                }

                includeDataAnalytics = value;
                RaisePropertyChanged(IncludeDataAnalyticsPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="P:SAM.Client.UI.ViewModel.AddProductDialogViewModel.ResultCount" /> property's name.
        /// </summary>
        public const string ResultCountPropertyName = "ResultCount";

        /// <summary>
        /// Returns the search result count, or the selected List count.
        /// </summary>
        public string ResultCount
        {
            get
            {
                // Null collections are passed as zero so the count can be shown before results
                // arrive.
                return Extensions.ViewModelBaseExtensions.GetResultCount(this, this.SearchResultProducts == null ? 0 : this.SearchResultProducts.Count, this.SelectedProducts == null ? 0 : this.SelectedProducts.Count);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddProductDialogViewModel" /> class.
        /// </summary>
        /// <param name="container">Unity Container.</param>
        public AddProductDialogViewModel(IUnityContainer container)
        {
            this.unityContainer = container;
        }

        /// <summary>
        /// Gets the managed Products.
        /// </summary>
        /// <param name="filter">The filter to apply to the search.</param>
        /// <param name="notFilter">The filter to apply to the "Not" search.</param>
        public void GetProducts(string filter, string notFilter)
        {
            // Clears the results and the selection and shows the searching status before the
            // request, so the view does not mix old and new results.
            this.ProductsMessage = Resources.StringResources.SearchingStatus;
            this.HaveResults = false;
            this.SearchResultProducts = new ObservableCollection<ProductSummaryDetail>();
            this.SelectedProducts = new ObservableCollection<ProductSummaryDetail>();

            // Unlike the manufacturer dialog, filtering is done by the service, so all flag values
            // are read once when the request is built.
            ProductSummariesFilter productSummariesFilter = new ProductSummariesFilter
            {
                ProductNameFilter = filter,
                NotFilter = notFilter,
                IncludeMonitored = this.IncludeMonitored,
                IncludeDiscovered = this.IncludeDiscovered,
                IncludeIgnored = this.IncludeIgnored,
                IncludeProductGroups = this.IncludeProductGroups,
                IncludeWebProducts = this.IncludeWebProducts,
                IncludeDataAnalytics = this.IncludeDataAnalytics
            };

            var service = this.unityContainer.Resolve<UI.InventoryService.IInventoryService>();
            // The proxy travels as async state so EndGetProductSummariesByProductSummariesFilter
            // is called on that same instance.
            service.BeginGetProductSummariesByProductSummariesFilter(productSummariesFilter, this.GetProductsCompleted, service);
        }

        /// <summary>
        /// Called when [get managed Products completed].
        /// </summary>
        /// <param name="result">The result.</param>
        public void GetProductsCompleted(IAsyncResult result)
        {
            try
            {
                var service = ((UI.InventoryService.IInventoryService)result.AsyncState);
                // Failures in the service call are thrown here and handled by the catch block
                // below.
                var products = service.EndGetProductSummariesByProductSummariesFilter(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    this.SearchResultProducts = products;
                    // The selection starts empty and is kept apart from the returned products.
                    this.SelectedProducts = new ObservableCollection<ProductSummaryDetail>();
                    // HaveResults is false for a null or empty result.
                    this.HaveResults = this.SearchResultProducts != null && this.SearchResultProducts.Count > 0;
                    // The no-results message is always set; HaveResults decides whether it is
                    // shown.
                    this.ProductsMessage = Resources.StringResources.NoResultsFound;

                    if (this.OnGetProductsCompleted != null)
                    {
                        this.OnGetProductsCompleted(this, new System.EventArgs());
                    }
                });
            }
            catch (System.Exception e)
            {
                // An authentication prompt ends the handling here, with no state reset and no
                // error event.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Only the results are reset here; the selection keeps whatever it held before
                    // the failure.
                    this.SearchResultProducts = new ObservableCollection<ProductSummaryDetail>();

                    this.HaveResults = false;
                    this.ProductsMessage = Resources.StringResources.NoResultsFound;
                    // Logs the failure before listeners of the error event run.
                    this.unityContainer.Resolve<UI.Logging.ILogger>().Error("GetProductsError", e);

                    if (this.OnGetProductsError != null)
                    {
                        this.OnGetProductsError(this, new EventHandlers.ExceptionEventArgs(e));
                    }
                });
            }
        }
    }
}
