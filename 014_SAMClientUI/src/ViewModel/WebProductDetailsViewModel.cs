/*
 * Drives the add/edit dialog for a web product: loading the product, its URL list, its unit price
 * details and its allocations, and saving them back. Each service call uses the Begin/End pattern
 * with the proxy passed as the async state, so the matching Completed method can end the call on
 * that same proxy. Completion handlers apply results on the UI thread and report outcomes through
 * Messenger tokens. Saving a new product runs a duplicate check before the save. If saving the
 * URLs of a new product then fails, the product is deleted again.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ServiceModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using AdvisorService = SAM.Client.UI.AdvisorService;

namespace SAM.Client.UI.ViewModel
{
    #region WebProductDetailsViewModel
    /// <summary>
    /// Represents a View Model wrapper for a web product add/edit dialog window.
    /// </summary>
    public class WebProductDetailsViewModel : ProductDetailsViewModelBase, IWebProductDetailsViewModel, IViewModelBase
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="WebProductDetailsViewModel"/> class.
        /// </summary>
        public WebProductDetailsViewModel(IUnityContainer container)
            : base(container)
        {
            // At design time a fixed sample product fills the dialog; otherwise the view model
            // listens for manufacturer summaries sent with the
            // "GetManufacturerSummaryByNameCompleted" token.
            if (IsInDesignMode)
            {
                SelectedProduct = new Product { Product_Idn = 1, Title = "Microsoft Office Professional 2010", Version = "2010", Name = "Microsoft Corporation" };
            }
            else
            {
                Messenger.Default.Register<ManufacturerSummary>("GetManufacturerSummaryByNameCompleted", Messenger_ManufacturerSummaryEventTriggered);
            }
        }
        #endregion

        #region Properties
        #region ProductUrls
        /// <summary>
        /// The <see cref="ProductUrls" /> property's name.
        /// </summary>
        public const string ProductUrlsPropertyName = "ProductUrls";

        private ObservableCollection<string> productUrls;
        /// <summary>
        /// Gets or sets the value of the collection of web product urls.
        /// </summary>
        /// <value>
        /// <c>ProductUrls</c> is a collection of web product urls.
        /// </value>
        public ObservableCollection<string> ProductUrls
        {
            get
            {
                return this.productUrls;
            }

            set
            {
                // Assigning the same collection instance raises nothing. Edits made inside the
                // existing collection, as RemoveUrls does, bypass this setter, so those callers
                // must update HaveUrlsResults themselves.
                if (this.productUrls == value)
                {
                    return;
                }

                this.productUrls = value;
                RaisePropertyChanged(ProductUrlsPropertyName);
                // ResultCount is computed from this collection's count, so its binding is
                // refreshed along with it.
                RaisePropertyChanged(ResultCountPropertyName);

                // A non-empty list leaves UrlsMessage unchanged; an empty one switches it from the
                // loading text to the no-results text.
                if (this.productUrls.Count > 0)
                {
                    this.HaveUrlsResults = true;
                }
                else
                {
                    this.HaveUrlsResults = false;
                    this.UrlsMessage = StringResources.NoResultsFound;
                }
            }
        }
        #endregion

        #region HaveUrlsResults
        /// <summary>
        /// The <see cref="HaveUrlsResults" /> property's name.
        /// </summary>
        public const string HaveUrlsResultsPropertyName = "HaveUrlsResults";

        private bool haveUrlsResults = false;
        /// <summary>
        /// Gets or sets the value indicating whether there are urls in the list.
        /// </summary>
        /// <value>
        /// True if there is a list of urls to display to the user; otherwise, false.
        /// </value>
        public bool HaveUrlsResults
        {
            get
            {
                return this.haveUrlsResults;
            }

            set
            {
                if (this.haveUrlsResults == value)
                {
                    return;
                }

                this.haveUrlsResults = value;
                RaisePropertyChanged(HaveUrlsResultsPropertyName);
            }
        }
        #endregion

        #region UrlsMessage
        /// <summary>
        /// The <see cref="UrlsMessage" /> property's name.
        /// </summary>
        public const string UrlsMessagePropertyName = "UrlsMessage";

        /// <summary>
        /// Starts as the loading text and is shown until a URL list arrives or a load fails.
        /// </summary>
        private string urlsMessage = StringResources.LoadingStatus;
        /// <summary>
        /// Gets or sets the message to show to the user if the list of urls is empty.
        /// </summary>
        /// <value>
        /// <c>UrlsMessage</c> is a message to show to the user if there are no urls in the list.
        /// </value>
        public string UrlsMessage
        {
            get
            {
                return this.urlsMessage;
            }

            set
            {
                if (this.urlsMessage == value)
                {
                    return;
                }

                this.urlsMessage = value;
                RaisePropertyChanged(UrlsMessagePropertyName);
            }
        }
        #endregion

        #region SelectedUrls
        /// <summary>
        /// The <see cref="SelectedUrls" /> property's name.
        /// </summary>
        public const string SelectedUrlsPropertyName = "SelectedUrls";

        private ObservableCollection<string> selectedUrls;
        /// <summary>
        /// Gets or sets the collection of selected web product urls in the urls list.
        /// </summary>
        /// <value>
        /// <c>SelectedUrls</c> is a collection of selected web product urls in the urls list.
        /// </value>
        public ObservableCollection<string> SelectedUrls
        {
            get
            {
                return this.selectedUrls;
            }

            set
            {
                if (this.selectedUrls == value)
                {
                    return;
                }

                this.selectedUrls = value;
                RaisePropertyChanged(SelectedUrlsPropertyName);
                RaisePropertyChanged(ResultCountPropertyName);
                // The remove command is enabled only while there is a selection, so it is
                // re-evaluated when the selection collection is replaced.
                RemoveUrlCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region ResultCount
        /// <summary>
        /// The <see cref="ResultCount" /> property's name.
        /// </summary>
        public const string ResultCountPropertyName = "ResultCount";

        /// <summary>
        /// Gets the text describing the number of urls and selected urls.
        /// </summary>
        public string ResultCount
        {
            get
            {
                // A missing collection counts as zero. For example, 5 URLs with nothing selected
                // yet gives GetResultCount(5, 0).
                return this.GetResultCount(this.ProductUrls == null ? 0 : this.ProductUrls.Count, this.SelectedUrls == null ? 0 : this.SelectedUrls.Count);
            }
        }
        #endregion

        #region ProductType
        /// <summary>
        /// Gets or sets the type of the product.
        /// </summary>
        public int ProductType { get; set; }
        #endregion

        private RelayCommand removeUrlCommand;
        /// <summary>
        /// Gets the RemoveUrl command.
        /// </summary>
        public RelayCommand RemoveUrlCommand
        {
            get
            {
                // Created on first read. It can run only while SelectedUrls holds at least one
                // entry.
                return removeUrlCommand
                    ?? (removeUrlCommand = new RelayCommand(
                    () => RemoveUrls(), () =>
                    { return SelectedUrls != null && SelectedUrls.Count > 0; }));
            }
        }
        #endregion

        #region Methods


        public void RemoveUrls()
        {
            // Removal is by value and takes out the first match only. For example, ProductUrls
            // ["a", "b", "a"] with "a" selected becomes ["b", "a"].
            foreach (string url in SelectedUrls)
            {
                ProductUrls.Remove(url);
            }

            // Set here directly because removing items in place does not pass through the
            // ProductUrls setter.
            this.HaveUrlsResults = this.ProductUrls.Count > 0;
            if (!this.HaveUrlsResults)
            {
                this.UrlsMessage = StringResources.NoResultsFound;
            }
        }

        #region AdministrationService Methods
        /// <summary>
        /// Throws at once for a null product. SetupWebProduct catches that case and shows the
        /// no-results state.
        /// </summary>
        public void GetWebProductUrls(Product product)
        {
            if (product == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            IAdministrationService proxy = Container.Resolve<IAdministrationService>();
            proxy.BeginGetWebProductUrls(product.Product_Idn, new AsyncCallback(GetWebProductUrlsCompleted), proxy);
        }
        public void GetWebProductUrlsCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService proxy = (IAdministrationService)result.AsyncState;
                ObservableCollection<string> urlList = proxy.EndGetWebProductUrls(result);
                // A null result leaves ProductUrls and the loading message as they were, and no
                // completion message is sent.
                if (urlList != null)
                {
                    Globals.Instance.InvokeOnUiThread(() =>
                    {
                        ProductUrls = urlList;
                        Messenger.Default.Send("GetProductDefinitionFilesCompleted", "GetProductDefinitionFilesCompleted");
                    });
                }
            }
            catch (Exception exception)
            {
                // If not already authenticated by the deferred task manager, ask user for credentials
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // On failure, an empty list goes through the setter, which turns the message
                    // into the no-results text before the error is logged.
                    ProductUrls = new ObservableCollection<string>();
                    Container.Resolve<ILogger>().Error(ProductUrlsPropertyName, exception);
                });
            }
        }
        public void GetUnitPriceDetails()
        {
            if (SelectedProduct == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            AdvisorService.IAdvisorService proxy = Container.Resolve<AdvisorService.IAdvisorService>();
            proxy.BeginGetUnitPriceDetails(SelectedProduct.Product_Idn, new AsyncCallback(GetUnitPriceDetailsCompleted), proxy);
        }
        public void GetUnitPriceDetailsCompleted(IAsyncResult result)
        {
            try
            {
                AdvisorService.IAdvisorService proxy = (AdvisorService.IAdvisorService)result.AsyncState;
                AdvisorService.UnitPriceDetails details = proxy.EndGetUnitPriceDetails(result);
                // Only the value is applied on success; on failure the error is logged and no
                // message is sent.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    ProductUnitPriceDetails = details;
                });
            }
            catch (Exception exception)
            {
                // If not already authenticated by the deferred task manager, ask user for credentials
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Container.Resolve<ILogger>().Error("ProductUnitPriceDetails", exception);
                });
            }
        }
        public override void SaveUnitPriceDetails()
        {
            if (SelectedProduct == null || ProductUnitPriceDetails == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            // When the overridden price is not in use, it is sent as 0 rather than any value left
            // over from editing.
            if (!ProductUnitPriceDetails.UseOverriddenPrice)
            {
                ProductUnitPriceDetails.OverriddenUnitPrice = 0;
            }

            // The progress dialog opened here is closed by SaveUnitPriceDetailsCompleted on both
            // its success and error paths.
            Globals.Instance.ShowProgressDialog(StringResources.SavingUnitPriceInformationStatus);
            AdvisorService.IAdvisorService proxy = Container.Resolve<AdvisorService.IAdvisorService>();
            proxy.BeginSaveUnitPriceDetails(ProductUnitPriceDetails, SelectedProduct.Product_Idn, new AsyncCallback(SaveUnitPriceDetailsCompleted), proxy);
        }

        public void SaveUnitPriceDetailsCompleted(IAsyncResult result)
        {
            try
            {
                AdvisorService.IAdvisorService proxy = (AdvisorService.IAdvisorService)result.AsyncState;
                proxy.EndSaveUnitPriceDetails(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("SaveUnitPriceDetailsCompleted", "SaveUnitPriceDetailsCompleted");
                });
            }
            catch (Exception exception)
            {
                // If not already authenticated by the deferred task manager, ask user for credentials
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("SaveUnitPriceDetailsError", exception);
                    Messenger.Default.Send(exception, "SaveUnitPriceDetailsError");
                });
            }
        }

        public override void GetProduct(int productIdn)
        {
            IAdministrationService proxy = Container.Resolve<IAdministrationService>();
            proxy.BeginGetProduct(productIdn, new AsyncCallback(GetProductCompleted), proxy);
        }
        public void GetProductCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService proxy = (IAdministrationService)result.AsyncState;
                Product product = proxy.EndGetProduct(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The product has to be assigned before SetupWebProduct runs, because that
                    // method reads SelectedProduct throughout.
                    SelectedProduct = product;
                    SetupWebProduct();
                });
            }
            catch (Exception exception)
            {
                // If not already authenticated by the deferred task manager, ask user for credentials
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Container.Resolve<ILogger>().Error(SelectedProductPropertyName, exception);
                    Messenger.Default.Send(exception, "GetProductError");
                });
            }
        }
        public override void SaveProduct()
        {
            if (SelectedProduct == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.SavingProductStatus);
            IAdministrationService proxy = Container.Resolve<IAdministrationService>();
            // A new product is first checked for duplicates, and the save is started from that
            // check's completion. An existing product is saved directly.
            if (NewProduct)
            {
                proxy.BeginDuplicateProductExists(SelectedProduct, new AsyncCallback(DuplicateProductExistsCompleted), proxy);
            }
            else
            {
                proxy.BeginSaveCustomProduct(SelectedProduct, new AsyncCallback(SaveProductCompleted), proxy);
            }
        }
        public void SaveProductCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService proxy = (IAdministrationService)result.AsyncState;
                Product product = proxy.EndSaveCustomProduct(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    // Copies the id returned by the service into the product being edited, so
                    // later calls that pass SelectedProduct carry that id.
                    SelectedProduct.Product_Idn = product.Product_Idn;
                    Messenger.Default.Send("SaveProductCompleted", "SaveProductCompleted");
                });
            }
            catch (Exception exception)
            {
                // If not already authenticated by the deferred task manager, ask user for credentials
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("SaveProductError", exception);
                    Messenger.Default.Send(exception, "SaveProductError");
                });
            }
        }
        public void DuplicateProductExistsCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService proxy = (IAdministrationService)result.AsyncState;
                bool duplicate = proxy.EndDuplicateProductExists(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The check's progress dialog is closed here. It is reopened only when the
                    // save actually goes ahead, using the same proxy.
                    Globals.Instance.CloseProgressDialog();
                    if (duplicate)
                    {
                        // A duplicate is reported as an exception under its own token, and nothing
                        // is saved.
                        Messenger.Default.Send(new Exception(StringResources.DuplicateProductFoundError), "DuplicateProductFoundError");
                    }
                    else
                    {
                        Globals.Instance.ShowProgressDialog(StringResources.SavingProductStatus);
                        proxy.BeginSaveCustomProduct(SelectedProduct, new AsyncCallback(SaveProductCompleted), proxy);
                    }
                });
            }
            catch (Exception exception)
            {
                //If not already authenticated by the deferred task manager, ask user for credentials
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("SaveProductError", exception);
                    Messenger.Default.Send(exception, "DuplicateProductExistsError");
                });
            }
        }

        /// <summary>
        /// Called only when saving the URLs of a new product fails, to delete the product that was
        /// already saved. Its completion logs failures but sends no message.
        /// </summary>
        private void DeleteProduct()
        {
            if (SelectedProduct == null)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            IAdministrationService proxy = Container.Resolve<IAdministrationService>();
            proxy.BeginDeleteCustomProduct(SelectedProduct, new AsyncCallback(DeleteProductCompleted), proxy);
        }
        public void DeleteProductCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService proxy = (IAdministrationService)result.AsyncState;
                proxy.EndDeleteCustomProduct(result);
            }
            catch (Exception exception)
            {
                // If not already authenticated by the deferred task manager, ask user for credentials
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Container.Resolve<ILogger>().Error("DeleteProductError", exception);
                });
            }
        }
        public void SetWebProductUrls()
        {
            // An empty URL list is rejected as well as a missing product or list.
            if (SelectedProduct == null || this.ProductUrls == null || this.ProductUrls.Count == 0)
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }

            Globals.Instance.ShowProgressDialog(StringResources.SavingProductUrisStatus);
            IAdministrationService proxy = Container.Resolve<IAdministrationService>();
            proxy.BeginSetWebProductUrls(SelectedProduct, ProductUrls, new AsyncCallback(SetWebProductUrlsCompleted), proxy);
        }
        public void SetWebProductUrlsCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService proxy = (IAdministrationService)result.AsyncState;
                proxy.EndSetWebProductUrls(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("SetProductUrlsCompleted", "SetProductUrlsCompleted");
                });
            }
            catch (Exception exception)
            {
                //If not already authenticated by the deferred task manager, ask user for credentials
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Container.Resolve<ILogger>().Error("SetProductUrlsError", exception);
                    Messenger.Default.Send(exception, "SetProductUrlsError");

                    // If creating new product, product will still be saved to the database so clean it up
                    if (NewProduct)
                    {
                        DeleteProduct();
                    }
                });
            }
        }
        #endregion

        #region Private Methods
        private void Messenger_ManufacturerSummaryEventTriggered(ManufacturerSummary summary)
        {
            // The manufacturer id is written to both the current and the original manufacturer
            // fields, and the product name is replaced with the manufacturer name.
            Globals.Instance.InvokeOnUiThread(() =>
            {
                SelectedProduct.Manufacturer_Idn = summary.Manufacturer_Idn;
                SelectedProduct.Orig_Manufacturer_Idn = summary.Manufacturer_Idn;
                SelectedProduct.Name = summary.ManufacturerName;
            });
        }
        public void SetupWebProduct()
        {
            // A new product has no stored URLs, so the empty state is set without calling the
            // service.
            if (NewProduct)
            {
                HaveUrlsResults = false;
                ProductUrls = new ObservableCollection<string>();
                UrlsMessage = StringResources.NoResultsFound;
            }
            else
            {
                try
                {
                    GetWebProductUrls(this.SelectedProduct);
                }
                catch (Exception)
                {
                    HaveUrlsResults = false;
                    UrlsMessage = StringResources.NoResultsFound;
                }
            }

            // A product with no Action is treated as New for its original status. Only a Pending
            // action blocks status editing, so a null Action leaves it editable.
            OriginalStatus = SelectedProduct.Action ?? StatusType.New;
            CanEditStatus = SelectedProduct.Action != StatusType.Pending;
            // Only products whose Action is New are monitored. Unit price details are fetched for
            // them only when they already exist, because a new product has no stored price yet.
            // For example, Action null gives OriginalStatus New, CanEditStatus true and
            // MonitoredProduct false.
            if (SelectedProduct.Action.HasValue && SelectedProduct.Action.Value == StatusType.New)
            {
                MonitoredProduct = true;
                if (!NewProduct)
                {
                    GetUnitPriceDetails();
                }
            }
            else
            {
                MonitoredProduct = false;
            }

            // Allocations are requested for the product's id, or for 0 when there is no product.
            GetProductAllocations(SelectedProduct == null ? 0 : SelectedProduct.Product_Idn);
        }
        #endregion
        #endregion

        #region Abstract Property Implementations
        public override int ProductIdReportFilter
        {
            // Reports use the id of the product being edited.
            get { return SelectedProduct.Product_Idn; }
        }
        #endregion

        #region IViewModelBase Members
        bool IViewModelBase.IsInDesignMode
        {
            // Forwards the interface member to the inherited IsInDesignMode value.
            get { return this.IsInDesignMode; }
        }
        #endregion
    }
    #endregion
}
