/*
 * Backs a product details screen. It loads a product with its installation-detection (definition)
 * and usage file lists, unit price details and reclamation settings, and saves them back through
 * the administration and advisor services. Each service call uses the Begin/End pattern and passes
 * the proxy as the async state, so the callback can End the call, move results onto the UI thread
 * through Globals.Instance.InvokeOnUiThread and report the outcome through the MVVM Light
 * messenger using string tokens. SetupProductDetails is the hub: it picks custom or regular mode
 * from SelectedProduct and starts the file, price, reclamation and allocation loads, and
 * GetProduct's callback calls it again. The query/file detection flags are shared state that
 * SaveProduct reads to decide which detection data to drop before saving.
 */
namespace SAM.Client.UI.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Collections.ObjectModel;
    using AdministrationService;
    using Extensions;
    using CyviVia.ManagementSuite.Security;
    using Microsoft.Practices.Unity;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Logging;
    using ReportService;
    using Resources;
    using Commands;
    using Common;
    using DataModels;
    using Utility;

    /// <summary>
    /// Inherited members such as SelectedProduct, ProductReclamation, the
    /// HaveDefinitionResults/HaveUsageResults flags, the message texts and the Raise helpers are
    /// written by this class but declared in its base.
    /// </summary>
    public class ProductDetailsViewModel : ReclaimableProductTypeViewModelBase, IProductDetailsViewModel
    {
        #region Members
        /// <summary>
        /// Command fields stay null until their property is first read, and the property then
        /// creates and caches the command.
        /// </summary>
        private ICommand addDefinitionFilesCommand;
        private RelayCommand removeDefinitionFilesCommand;
        private ICommand addUsageFilesCommand;
        private RelayCommand removeUsageFilesCommand;
        private ICommand selectQueryCommand;
        /// <summary>
        /// Bound by the query picker to hand its view model back when a query is chosen; see
        /// SetQuery.
        /// </summary>
        private RelayCommand<Object> selectQueryCompleteCommand;
        private SelectUninstallPackageCommand selectUninstallPackageCommand;

        /// <summary>
        /// These names are passed to RaisePropertyChanged so bindings refresh, so each one must
        /// match its property name exactly.
        /// </summary>
        public const string ProductDefinitionFilesPropertyName = "ProductDefinitionFiles";
        /// <summary>
        /// Null until SetupProductDetails or a service callback assigns it. Assigning through the
        /// property also updates HaveDefinitionResults and DefinitionMessage.
        /// </summary>
        private ObservableCollection<FileInfo> productDefinitionFiles = null;

        public const string ProductUsageFilesPropertyName = "ProductUsageFiles";
        private ObservableCollection<FileInfo> productUsageFiles = null;

        public const string CanAddDefinitionFilesPropertyName = "CanAddDefinitionFiles";
        private bool canAddDefinitionFiles = false;

        public const string CanAddUsageFilesPropertyName = "CanAddUsageFiles";
        private bool canAddUsageFiles = false;

        /// <summary>
        /// Replaced as a whole by the view. The remove commands walk these collections, and their
        /// CanExecute checks read the counts.
        /// </summary>
        public const string SelectedDefinitionFilesPropertyName = "SelectedDefinitionFiles";
        private ObservableCollection<FileInfo> selectedDefinitionFiles;

        public const string SelectedUsageFilesPropertyName = "SelectedUsageFiles";
        private ObservableCollection<FileInfo> selectedUsageFiles;

        /// <summary>
        /// SaveProduct reads each Available/Selected pair together, so a mode counts only when both
        /// flags of the pair are true.
        /// </summary>
        public const string FileDetectionSelectedPropertyName = "FileDetectionSelected";
        private bool fileDetectionSelected = false;

        public const string FileDetectionAvailablePropertyName = "FileDetectionAvailable";
        private bool fileDetectionAvailable = false;

        public const string QueryDetectionSelectedPropertyName = "QueryDetectionSelected";
        private bool queryDetectionSelected = false;

        public const string QueryDetectionAvailablePropertyName = "QueryDetectionAvailable";
        private bool queryDetectionAvailable = false;

        /// <summary>
        /// These have no backing field. The string is computed on read, and the name is raised
        /// whenever the list or the selection behind it changes.
        /// </summary>
        public const string ProductDefinitionFilesResultCountPropertyName = "ProductDefinitionFilesResultCount";

        public const string ProductUsageFilesResultCountPropertyName = "ProductUsageFilesResultCount";

        /// <summary>
        /// Backing field for NewProduct. SetupProductDetails, SaveProduct and the file-save
        /// callbacks branch on it.
        /// </summary>
        private bool newProduct = false;

        #endregion

        #region Constructor

        public ProductDetailsViewModel(IUnityContainer container) : base(container)
        {
            // In the designer the view gets a fixed sample product and no messenger registration,
            // so nothing reaches a service.
            if (IsInDesignMode)
            {
                SelectedProduct = new Product
                {
                    Product_Idn = 1,
                    Title = "Microsoft Office Professional 2010",
                    Version = "2010",
                    Name = "Microsoft Corporation"
                };
            }
            else
            {
                // Subscribes to ManufacturerSummary messages on the default messenger. The handler
                // writes onto SelectedProduct, so a product must be loaded before such a message
                // arrives.
                Messenger.Default.Register<ManufacturerSummary>("GetManufacturerSummaryByNameCompleted", Messenger_ManufacturerSummaryEventTriggered);
            }
        }

        /// <summary>
        /// Writes the same id to Manufacturer_Idn and Orig_Manufacturer_Idn, so afterwards the
        /// current and original manufacturer agree, and copies the manufacturer name into Name.
        /// </summary>
        private void Messenger_ManufacturerSummaryEventTriggered(ManufacturerSummary summary)
        {
            // Marshalled to the UI thread because these product properties are bound in the view.
            Globals.Instance.InvokeOnUiThread(() =>
            {
                SelectedProduct.Manufacturer_Idn = summary.Manufacturer_Idn;
                SelectedProduct.Orig_Manufacturer_Idn = summary.Manufacturer_Idn;
                SelectedProduct.Name = summary.ManufacturerName;
            });
        }

        #endregion


        /// <summary>
        /// SelectedProduct must be set first because it is read straight away. The order is: set
        /// the mode, start the definition/usage loads, derive the status flags, then load price,
        /// reclamation and allocations. The Get calls only start requests, and results arrive later
        /// in their callbacks.
        /// </summary>
        public void SetupProductDetails()
        {
            // An DALSALORProduct of 0 marks a custom product. Custom products may use query or file
            // detection, and their definition files can be edited.
            if (SelectedProduct.DALSALORProduct == 0)
            {
                // Turns on both detection modes and both add commands before the branch below
                // picks the default mode.
                SetupCustomRegular();

                // A new custom product has no server data yet. Query detection becomes the default
                // and both lists start empty. Assigning the empty collections also sets the "no
                // results" messages through the setters.
                if (NewProduct)
                {
                    QueryDetectionSelected = true;
                    HaveDefinitionResults = false;
                    ProductDefinitionFiles = new ObservableCollection<FileInfo>();
                    HaveUsageResults = false;
                    ProductUsageFiles = new ObservableCollection<FileInfo>();
                }
                else
                {
                    // An existing custom product that already has a query keeps query detection.
                    // Only its definition list stays empty, and its usage files are still loaded
                    // below.
                    if (SelectedProduct.QueryIdn.HasValue)
                    {
                        HaveDefinitionResults = false;
                        ProductDefinitionFiles = new ObservableCollection<FileInfo>();
                        QueryDetectionSelected = true;
                    }
                    else
                    {
                        // The catch covers only failures raised before the request is sent, such
                        // as the ArgumentException for a null product. Service errors arrive later
                        // in GetProductDefinitionFilesCompleted.
                        try
                        {
                            FileDetectionSelected = true;
                            GetProductDefinitionFiles(SelectedProduct);
                        }
                        catch (Exception ex)
                        {
                            HaveDefinitionResults = false;
                            DefinitionMessage = StringResources.NoResultsFound;
                        }
                    }

                    // Usage files load for every existing custom product, whichever detection mode
                    // it uses.
                    try
                    {
                        GetProductUsageFiles(SelectedProduct);
                    }
                    catch (Exception ex)
                    {
                        HaveUsageResults = false;
                        UsageMessage = StringResources.NoUsageResultsFoundWarning;
                    }
                }
            }
            else
            {
                // A product with a nonzero DALSALORProduct uses SetupRegular: file detection is
                // fixed, so both lists are fetched from the service.
                SetupRegular();

                try
                {
                    GetProductDefinitionFiles(SelectedProduct);
                }
                catch (Exception ex)
                {
                    HaveDefinitionResults = false;
                    DefinitionMessage = StringResources.NoResultsFound;
                }

                try
                {
                    GetProductUsageFiles(SelectedProduct);
                }
                catch (Exception ex)
                {
                    HaveUsageResults = false;
                    UsageMessage = StringResources.NoUsageResultsFoundWarning;
                }
            }

            // A null Action counts as Monitored here. For example, with Action null,
            // OriginalStatus becomes Monitored, CanEditStatus is true and ChildProduct is false.
            // The check below still needs HasValue, so MonitoredProduct ends up false in that
            // case.
            OriginalStatus = SelectedProduct.Action.GetValueOrDefault((int) StatusCode.Monitored);
            CanEditStatus = !(SelectedProduct.Action.GetValueOrDefault((int) StatusCode.Monitored) == (int) StatusCode.ChildProduct);
            ChildProduct = SelectedProduct.Action.GetValueOrDefault((int) StatusCode.Monitored) == (int) StatusCode.ChildProduct;

            // Unit price details are requested only for existing products whose Action is
            // explicitly Monitored. A new product has no saved id to look up.
            if (SelectedProduct.Action.HasValue && SelectedProduct.Action.Value == (int) StatusCode.Monitored)
            {
                MonitoredProduct = true;
                if (!NewProduct)
                {
                    GetUnitPriceDetails();
                }
            }
            else
                MonitoredProduct = false;

            // Reclamation settings are loaded only for existing products. Allocations are
            // requested in every case, with 0 standing in when there is no product.
            if (!NewProduct)
                GetProductReclamation();
            GetProductAllocations(SelectedProduct == null ? 0 : SelectedProduct.Product_Idn);
        }

        /// <summary>
        /// Custom mode: both detection modes are available and both file lists can be edited.
        /// </summary>
        public override void SetupCustomRegular()
        {
            this.CustomProduct = true;

            this.QueryDetectionAvailable = true;
            this.FileDetectionAvailable = true;

            this.CanAddDefinitionFiles = true;
            this.CanAddUsageFiles = true;

            if (this.SelectedProduct != null)
            {
                // Forcing DALSALORProduct to 0 keeps a later SetupProductDetails call on the custom
                // branch.
                this.SelectedProduct.DALSALORProduct = 0;
            }
        }

        /// <summary>
        /// Regular mode: file detection is selected and query detection is turned off. Definition
        /// files are read-only, but usage files can still be added. QueryDetectionSelected is left
        /// as it is, yet SaveProduct still takes the file branch because the query branch also
        /// needs QueryDetectionAvailable.
        /// </summary>
        public override void SetupRegular()
        {
            this.CustomProduct = false;
            this.FileDetectionAvailable = true;
            this.FileDetectionSelected = true;
            this.QueryDetectionAvailable = false;

            this.CanAddDefinitionFiles = false;
            this.CanAddUsageFiles = true;
        }

        #region Commands

        #region AddDefinitionFilesCommand
        /// <summary>
        /// The boolean sets this command apart from the usage version below, which passes false.
        /// Both get this view model so they can reach its lists.
        /// </summary>
        public ICommand AddDefinitionFilesCommand => addDefinitionFilesCommand ?? (addDefinitionFilesCommand = new Commands.AddFilesCommand(true, this));
        #endregion
        #region RemoveDefinitionFilesCommand
        /// <summary>
        /// CanRemoveDefinitionFiles is checked again whenever the SelectedDefinitionFiles setter
        /// raises CanExecuteChanged.
        /// </summary>
        public RelayCommand RemoveDefinitionFilesCommand => removeDefinitionFilesCommand ?? (removeDefinitionFilesCommand = new RelayCommand(RemoveSelectedDefinitionFiles, CanRemoveDefinitionFiles));

        #endregion
        #region AddUsageFilesCommand
        public ICommand AddUsageFilesCommand => addUsageFilesCommand ?? (addUsageFilesCommand = new Commands.AddFilesCommand(false, this));

        #endregion
        #region RemoveUsageFilesCommand
        /// <summary>
        /// Unlike definition removal, usage removal does not check CustomProduct, so it works in
        /// regular mode too, where usage files stay editable.
        /// </summary>
        public RelayCommand RemoveUsageFilesCommand => removeUsageFilesCommand ?? (removeUsageFilesCommand = new RelayCommand(RemoveUsageFiles, () => SelectedUsageFiles != null && SelectedUsageFiles.Count > 0));
        #endregion

        /// <summary>
        /// Always false for non-custom products, so their fixed definition files can't be removed.
        /// Otherwise at least one selected file is needed.
        /// </summary>
        public bool CanRemoveDefinitionFiles()
        {
            if (!this.CustomProduct)
                return false;

            return this.SelectedDefinitionFiles != null && this.SelectedDefinitionFiles.Count > 0;
        }

        /// <summary>
        /// Remove changes the collection in place and bypasses the ProductDefinitionFiles setter,
        /// so the result flag and message are updated here by hand. For example, with 3 files and
        /// all 3 selected, Count becomes 0, HaveDefinitionResults turns false and the "no results"
        /// text is shown.
        /// </summary>
        public void RemoveSelectedDefinitionFiles()
        {
            foreach (FileInfo file in SelectedDefinitionFiles)
            {
                ProductDefinitionFiles.Remove(file);
            }

            HaveDefinitionResults = ProductDefinitionFiles.Count > 0;

            if (!HaveDefinitionResults)
                DefinitionMessage = StringResources.NoResultsFound;
        }

        /// <summary>
        /// Same in-place removal for usage files, followed by the same manual update of
        /// HaveUsageResults and UsageMessage.
        /// </summary>
        public void RemoveUsageFiles()
        {
            foreach (FileInfo file in SelectedUsageFiles)
            {
                ProductUsageFiles.Remove(file);
            }

            HaveUsageResults = ProductUsageFiles.Count > 0;

            if (!HaveUsageResults)
                UsageMessage = StringResources.NoUsageResultsFoundWarning;
        }

        #region Query Detection Commands
        /// <summary>
        /// Opens the query picker. Its result comes back through SelectQueryCompleteCommand.
        /// </summary>
        public ICommand SelectQueryCommand => selectQueryCommand ?? (selectQueryCommand = new Commands.SelectQueryCommand(this));

        /// <summary>
        /// The parameter is expected to be the picker's SelectQueryViewModel.
        /// </summary>
        public RelayCommand<Object> SelectQueryCompleteCommand => selectQueryCompleteCommand ?? (selectQueryCompleteCommand = new RelayCommand<Object>(SetQuery));

        /// <summary>
        /// The cast throws for any other non-null type. A null parameter, no selected summary or a
        /// summary without a query leaves the product unchanged. Otherwise the query's id and name
        /// are copied onto SelectedProduct, where SaveProduct will keep them if query detection is
        /// active.
        /// </summary>
        public void SetQuery(Object param)
        {
            var queryViewModel = (SelectQueryViewModel)param;
            var selectedQuerySummaryProxy = queryViewModel?.SelectedCustomGroupSummary;
            if (selectedQuerySummaryProxy == null)
                return;

            var query = selectedQuerySummaryProxy.Query;
            if (query == null)
                return;

            SelectedProduct.QueryIdn = query.Query_Idn;
            SelectedProduct.QueryName = query.Name;
        }
        #endregion
        #region SelectUninstallPackageCommand        
        /// <summary>
        /// Created once and cached, so UninstallPackageChanged is attached only once. The command
        /// gets this view model's Unity container.
        /// </summary>
        public SelectUninstallPackageCommand SelectUninstallPackageCommand
        {
            get
            {
                if (selectUninstallPackageCommand == null)
                {
                    selectUninstallPackageCommand = new SelectUninstallPackageCommand
                    {
                        UnityContainer = this.Container
                    };
                    selectUninstallPackageCommand.OnSelectedObjectChanged += UninstallPackageChanged;
                }
                return selectUninstallPackageCommand;
            }
        }
        /// <summary>
        /// Copies the picked package's name and id into ProductReclamation and the display text,
        /// then raises the change. ProductReclamation must already exist.
        /// </summary>
        private void UninstallPackageChanged(object sender, EventArgs e)
        {
            this.ProductReclamation.UninstallPackage = SelectUninstallPackageCommand.SelectedObjectName;
            this.ProductReclamation.UninstallPackage_Idn = SelectUninstallPackageCommand.SelectedObjectIdn;
            this.UninstallPackageDisplay = SelectUninstallPackageCommand.SelectedObjectName;
            this.RaiseUninstallPackageChanged();
        }
        #endregion
        #endregion
        #region Service Calls

        /// <summary>
        /// A null product throws at once, before any request is sent. The proxy is resolved for
        /// each call and passed as the async state for the callback.
        /// </summary>
        public void GetProductDefinitionFiles(Product product)
        {
            if (product == null)
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);

            IAdministrationService administrationService = this.Container.Resolve<IAdministrationService>();
            administrationService.BeginGetProductDefinitionFiles(product.Product_Idn, GetProductDefinitionFilesCompleted, administrationService);
        }

        /// <summary>
        /// A service fault is rethrown by the End call into the catch. If
        /// ShowAuthenticateIfNotAuthenticated handles it, nothing else happens and the current list
        /// stays as it was.
        /// </summary>
        public void GetProductDefinitionFilesCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService) result.AsyncState;
                ObservableCollection<FileInfo> filesResults = administrationService.EndGetProductDefinitionFiles(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The list is assigned before the completion message so listeners already see
                    // the new files and flags.
                    ProductDefinitionFiles = filesResults;

                    Messenger.Default.Send("GetProductDefinitionFilesCompleted", "GetProductDefinitionFilesCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Assigning the empty list sets the "no results" message through the setter.
                    // DefinitionMessage is then set to the error text, so the error is what the
                    // user sees. The order of these two steps matters.
                    ProductDefinitionFiles = new ObservableCollection<FileInfo>();

                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error(ProductDefinitionFilesPropertyName, e);

                    DefinitionMessage = e.Message;
                });
            }
        }

        /// <summary>
        /// Same request flow as the definition files, targeting the usage list.
        /// </summary>
        public void GetProductUsageFiles(Product product)
        {
            if (product == null)
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);

            IAdministrationService administrationService = this.Container.Resolve<IAdministrationService>();
            administrationService.BeginGetProductUsageFiles(product.Product_Idn, GetProductUsageFilesCompleted, administrationService);
        }

        /// <summary>
        /// Unlike the definition callback, a successful result here only assigns the list and sends
        /// no completion message.
        /// </summary>
        public void GetProductUsageFilesCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService) result.AsyncState;
                ObservableCollection<FileInfo> filesResults = administrationService.EndGetProductUsageFiles(result);

                Globals.Instance.InvokeOnUiThread(() => { ProductUsageFiles = filesResults; });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    ProductUsageFiles = new ObservableCollection<FileInfo>();

                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error(ProductUsageFilesPropertyName, e);

                    UsageMessage = e.Message;
                });
            }
        }

        /// <summary>
        /// Requests price details from the advisor service. The callback stores them in
        /// ProductUnitPriceDetails.
        /// </summary>
        public void GetUnitPriceDetails()
        {
            if (SelectedProduct == null)
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);

            AdvisorService.IAdvisorService proxy = Container.Resolve<AdvisorService.IAdvisorService>();
            proxy.BeginGetUnitPriceDetails(SelectedProduct.Product_Idn, GetUnitPriceDetailsCompleted, proxy);
        }

        /// <summary>
        /// If the request fails, the error is only logged and the previous ProductUnitPriceDetails
        /// stays in place.
        /// </summary>
        public void GetUnitPriceDetailsCompleted(IAsyncResult result)
        {
            try
            {
                AdvisorService.IAdvisorService proxy = (AdvisorService.IAdvisorService) result.AsyncState;
                AdvisorService.UnitPriceDetails ui64Result = proxy.EndGetUnitPriceDetails(result);

                Globals.Instance.InvokeOnUiThread(() => { this.ProductUnitPriceDetails = ui64Result; });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error("ProductUnitPriceDetails", e);
                });
            }
        }

        /// <summary>
        /// When the override is off, OverriddenUnitPrice is set to 0 before sending, so the server
        /// never gets a leftover override value. The progress dialog opened here is closed by
        /// SaveUnitPriceDetailsCompleted.
        /// </summary>
        public override void SaveUnitPriceDetails()
        {
            if (this.SelectedProduct == null || this.ProductUnitPriceDetails == null)
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);

            if (!this.ProductUnitPriceDetails.UseOverriddenPrice)
                this.ProductUnitPriceDetails.OverriddenUnitPrice = 0;

            Globals.Instance.ShowProgressDialog(StringResources.SavingUnitPriceInformationStatus);

            AdvisorService.IAdvisorService proxy = Container.Resolve<AdvisorService.IAdvisorService>();
            proxy.BeginSaveUnitPriceDetails(this.ProductUnitPriceDetails, this.SelectedProduct.Product_Idn, SaveUnitPriceDetailsCompleted, proxy);
        }

        /// <summary>
        /// Closes the progress dialog and reports success or the exception through the messenger,
        /// using separate tokens.
        /// </summary>
        public void SaveUnitPriceDetailsCompleted(IAsyncResult result)
        {
            try
            {
                AdvisorService.IAdvisorService proxy = (AdvisorService.IAdvisorService) result.AsyncState;
                proxy.EndSaveUnitPriceDetails(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    Messenger.Default.Send("SaveUnitPriceDetailsCompleted", "SaveUnitPriceDetailsCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error("SaveUnitPriceDetailsError", e);

                    Messenger.Default.Send(e, "SaveUnitPriceDetailsError");
                });
            }
        }

        /// <summary>
        /// Loads one product by id. Its callback installs the product and runs SetupProductDetails.
        /// </summary>
        public override void GetProduct(Int32 productIdn)
        {
            IAdministrationService administrationService = this.Container.Resolve<IAdministrationService>();
            administrationService.BeginGetProduct(productIdn, GetProductCompleted, administrationService);
        }

        public void GetProductCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService) result.AsyncState;
                Product product = administrationService.EndGetProduct(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // SelectedProduct has to be set before SetupProductDetails because that method
                    // reads it right away and starts the follow-up loads for this product.
                    SelectedProduct = product;
                    SetupProductDetails();

                    Messenger.Default.Send(product, "GetProductCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error(SelectedProductPropertyName, e);

                    Messenger.Default.Send(e, "GetProductError");
                });
            }
        }

        /// <summary>
        /// Drops the detection data of the mode not in use, then saves. For a custom product with
        /// query selected, the definition file list is cleared. For a regular product, query
        /// detection is unavailable, so if file detection is selected the query id and name are set
        /// to null. If neither pair is active, nothing is cleared. Clear works in place, so
        /// HaveDefinitionResults is not recomputed.
        /// </summary>
        public override void SaveProduct()
        {
            if (SelectedProduct == null)
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);

            Globals.Instance.ShowProgressDialog(StringResources.SavingProductStatus);

            if (this.QueryDetectionAvailable && this.QueryDetectionSelected)
            {
                Globals.Instance.LogDebug("Clearing out File Detection for installations because we're using a Query instead on this product.");
                this.ProductDefinitionFiles.Clear();
            }
            else if (this.FileDetectionAvailable && this.FileDetectionSelected)
            {
                Globals.Instance.LogInfo("Clearing out Query information because we're using file detection instead on this product.");
                this.SelectedProduct.QueryIdn = null;
                this.SelectedProduct.QueryName = null;
            }

            IAdministrationService administrationService = this.Container.Resolve<IAdministrationService>();
            // A new product is first checked for duplicates, and the save starts in
            // DuplicateProductExistsCompleted only if none exists. An existing product is saved
            // directly.
            if (NewProduct)
            {
                administrationService.BeginDuplicateProductExists(SelectedProduct, DuplicateProductExistsCompleted, administrationService);
            }
            else
            {
                Globals.Instance.LogInfo("Attempting to save the product.");
                administrationService.BeginSaveCustomProduct(SelectedProduct, SaveProductCompleted, administrationService);
            }
        }

        /// <summary>
        /// Only the server's Product_Idn is taken from the returned product. It is copied into
        /// SelectedProduct and ProductReclamation so later file and reclamation saves target the
        /// stored record.
        /// </summary>
        public void SaveProductCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService)result.AsyncState;
                Product product = administrationService.EndSaveCustomProduct(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.LogInfo("Product save completed.");
                    Globals.Instance.CloseProgressDialog();
                    SelectedProduct.Product_Idn = product.Product_Idn;
                    ProductReclamation.Product_Idn = product.Product_Idn;
                    Messenger.Default.Send("SaveProductCompleted", "SaveProductCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error("SaveProductError", e);

                    Messenger.Default.Send(e, "SaveProductError");
                });
            }
        }

        /// <summary>
        /// The progress dialog is closed first. A duplicate is reported as an exception and stops
        /// the save. Otherwise the dialog is reopened and the save starts with the same proxy from
        /// its async state, finishing in SaveProductCompleted.
        /// </summary>
        public void DuplicateProductExistsCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService proxy = (IAdministrationService) result.AsyncState;
                bool duplicate = proxy.EndDuplicateProductExists(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    if (duplicate)
                    {
                        Messenger.Default.Send(new Exception(StringResources.DuplicateProductFoundError), "DuplicateProductFoundError");
                    }
                    else
                    {
                        Globals.Instance.ShowProgressDialog(StringResources.SavingProductStatus);
                        proxy.BeginSaveCustomProduct(this.SelectedProduct, SaveProductCompleted, proxy);
                    }
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error("SaveProductError", e);

                    Messenger.Default.Send(e, "DuplicateProductExistsError");
                });
            }
        }

        /// <summary>
        /// Called only from the definition and usage file-save callbacks, when a new product's file
        /// save fails, to remove that product. Its callback only logs a failure.
        /// </summary>
        private void DeleteProduct()
        {
            if (SelectedProduct == null)
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);

            IAdministrationService administrationService = this.Container.Resolve<IAdministrationService>();
            administrationService.BeginDeleteCustomProduct(this.SelectedProduct, DeleteProductCompleted, administrationService);
        }

        public void DeleteProductCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService) result.AsyncState;
                administrationService.EndDeleteCustomProduct(result);
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error("DeleteProductError", e);
                });
            }
        }

        /// <summary>
        /// With file detection selected, a null or empty definition list is rejected before the
        /// dialog opens. With query detection, an empty list is accepted, which is what SaveProduct
        /// leaves behind after clearing it.
        /// </summary>
        public void SetProductDefinitionFiles()
        {
            if (this.SelectedProduct == null || (this.FileDetectionSelected && (this.ProductDefinitionFiles == null || this.ProductDefinitionFiles.Count == 0)))
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);

            Globals.Instance.ShowProgressDialog(StringResources.SavingProductDetectionInstallationStatus);

            IAdministrationService administrationService = this.Container.Resolve<IAdministrationService>();
            administrationService.BeginSetProductDefinitionFiles(this.SelectedProduct, this.ProductDefinitionFiles, SetProductDefinitionFilesCompleted, administrationService);
        }

        /// <summary>
        /// On success, closes the dialog and sends the completion message. On failure, closes the
        /// dialog, logs and sends the error.
        /// </summary>
        public void SetProductDefinitionFilesCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService) result.AsyncState;
                administrationService.EndSetProductDefinitionFiles(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    Messenger.Default.Send("SetProductDefinitionFilesCompleted", "SetProductDefinitionFilesCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error("SetProductDefinitionFilesError", e);

                    Messenger.Default.Send(e, "SetProductDefinitionFilesError");

                    // For a new product, a failed definition-file save deletes the product that
                    // SaveProduct just created.
                    if (NewProduct)
                        DeleteProduct();
                });
            }
        }

        /// <summary>
        /// Unlike the definition save, this one has no emptiness check, so an empty usage list is
        /// sent as it is.
        /// </summary>
        public void SetProductUsageFiles()
        {
            if (this.SelectedProduct == null)
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);

            Globals.Instance.ShowProgressDialog(StringResources.SavingProductDetectionUsageStatus);

            IAdministrationService administrationService = this.Container.Resolve<IAdministrationService>();
            administrationService.BeginSetProductUsageFiles(this.SelectedProduct, this.ProductUsageFiles, SetProductUsageFilesCompleted, administrationService);
        }

        /// <summary>
        /// Mirrors the definition-file callback, including deleting a new product when the save
        /// fails.
        /// </summary>
        public void SetProductUsageFilesCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService) result.AsyncState;
                administrationService.EndSetProductUsageFiles(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    Messenger.Default.Send("SetProductUsageFilesCompleted", "SetProductUsageFilesCompleted");
                });
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error("SetProductUsageFilesError", e);

                    Messenger.Default.Send(e, "SetProductUsageFilesError");

                    if (NewProduct)
                        DeleteProduct();
                });
            }
        }

        /// <summary>
        /// A product without a saved id (none selected, or Product_Idn 0) gets the template or
        /// application defaults. Any other product gets its own stored settings.
        /// </summary>
        public override void GetProductReclamation()
        {
            IAdministrationService administrationService = this.Container.Resolve<IAdministrationService>();

            if (SelectedProduct == null || SelectedProduct.Product_Idn == 0)
            {
                administrationService.BeginGetReclamationTemplateOrAppDefaults(GetReclamationTemplateOrAppDefaultsCompleted, administrationService);
                return;
            }

            administrationService.BeginGetProductReclamationSettings(SelectedProduct.Product_Idn, GetProductReclamationCompleted, administrationService);
        }

        /// <summary>
        /// Callback of the template/defaults call; its service is the async state. A failure is
        /// reported like one of the product's own settings.
        /// </summary>
        private void GetReclamationTemplateOrAppDefaultsCompleted(IAsyncResult asyncResult)
        {
            try
            {
                var service = (IAdministrationService)asyncResult.AsyncState;
                GetProductReclamationInfoCompleted(service.EndGetReclamationTemplateOrAppDefaults(asyncResult));
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    SetDefaultProductReclamation();
                    this.Container.Resolve<ILogger>().Error("GetProductReclamationError", e);
                    RaiseGetProductReclamationError(e);
                });
            }
        }

        /// <summary>
        /// Runs on the UI thread. Valid settings replace ProductReclamation, fill the email fields
        /// and computer groups, and refresh the uninstall display. Missing settings reset the
        /// current object to defaults. The completed event is raised in both cases.
        /// </summary>
        private void GetProductReclamationInfoCompleted(ProductReclamationSettings reclamation)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                if (reclamation != null
                    && reclamation.ProductReclamation != null)
                {
                    this.ProductReclamation = reclamation.ProductReclamation;

                    this.ReclamationEmailInfo.DoSendEmail = reclamation.ProductReclamation.SendAnEmail;
                    this.ReclamationEmailInfo.EmailDistributionList = reclamation.ProductReclamation.DistributionList;

                    this.ValidateAndUpdateUninstallPackageDisplay();

                    IEnumerable<SAMComputerGroup> samComputerGroups = reclamation.ComputerGroups.Select(s => s.ToSAMComputerGroup());
                    this.ReclamationComputerGroups = new ObservableCollection<SAMComputerGroup>(samComputerGroups);

                    // ProductReclamation refers to this same object, so filling the missing id
                    // here also sets it on this.ProductReclamation.
                    if (!reclamation.ProductReclamation.Product_Idn.HasValue)
                        reclamation.ProductReclamation.Product_Idn = SelectedProduct.Product_Idn;
                }
                else
                {
                    SetDefaultProductReclamation();
                }
                RaiseGetProductReclamationCompleted();
            });
        }

        /// <summary>
        /// When the product has no stored settings, the template request is started and defaults
        /// are also applied at once through the null path of GetProductReclamationInfoCompleted.
        /// When the template arrives, it replaces those defaults and the completed event is raised
        /// a second time.
        /// </summary>
        public override void GetProductReclamationCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService) result.AsyncState;
                ProductReclamationSettings reclamation = administrationService.EndGetProductReclamationSettings(result);
                if (reclamation == null || reclamation.ProductReclamation == null)
                {
                    administrationService.BeginGetReclamationTemplateOrAppDefaults(GetReclamationTemplateOrAppDefaultsCompleted, administrationService);
                }
                GetProductReclamationInfoCompleted(reclamation);
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    SetDefaultProductReclamation();

                    var logger = this.Container.Resolve<ILogger>();
                    logger.Error("GetProductReclamationError", e);

                    RaiseGetProductReclamationError(e);
                });
            }
        }

        /// <summary>
        /// Writes fixed values into the existing ProductReclamation, which must not be null:
        /// threshold 10, maximum 25, interval 14 and DaysSinceUsed from Constants. It also clears
        /// the delivery method and email settings and keeps the product id when a product is
        /// selected.
        /// </summary>
        private void SetDefaultProductReclamation()
        {
            if (this.SelectedProduct != null)
            {
                this.ProductReclamation.Product_Idn = this.SelectedProduct.Product_Idn;
            }

            this.ProductReclamation.DeliveryMethod = null;
            this.ProductReclamation.DeliveryMethod_Idn = null;
            this.ProductReclamation.StartCreatedTask = true;
            this.ProductReclamation.LimitProductReclamation = true;
            ProductReclamation.DaysSinceUsed = Constants.ReclamationDaysSinceUsedDefault;
            this.ProductReclamation.AvailableLicenseThresh = 10;
            this.ProductReclamation.MaxAvailableLicenses = 25;
            this.ProductReclamation.RunInterval = 14;
            this.ProductReclamation.SendEmail = null;
            this.ProductReclamation.DistributionList = null;
        }

        /// <summary>
        /// The dialog opens before the child-product check so the error path, which closes it, has
        /// a dialog to close. Contained products are refused without calling the service.
        /// </summary>
        public override void SetProductReclamation()
        {
            Globals.Instance.ShowProgressDialog(StringResources.SavingProductReclamationStatus);

            if (ChildProduct)
            {
                CloseProgressAndFireProductReclamationErrorEvent(new ArgumentException(StringResources.UnableToSaveContainedProductReclamationInformation));
                return;
            }

            // Stamps the current console user and, below, copies the email settings and computer
            // groups into the outgoing settings. A null or empty group list is sent as an empty
            // collection, never as null.
            ProductReclamation.ConsoleUser_Idn = Globals.Instance.ConsoleUserIdn;

            IAdministrationService administrationService = this.Container.Resolve<IAdministrationService>();

            ObservableCollection<ComputerGroupSummary> computerGroups = new ObservableCollection<ComputerGroupSummary>();
            if (this.ReclamationComputerGroups != null && this.ReclamationComputerGroups.Count > 0)
            {
                foreach (SAMComputerGroup computerGroup in this.ReclamationComputerGroups)
                {
                    computerGroups.Add(computerGroup.ToComputerGroupSummary());
                }
            }

            this.ProductReclamation.SendAnEmail = this.ReclamationEmailInfo.DoSendEmail;
            this.ProductReclamation.DistributionList = this.ReclamationEmailInfo.EmailDistributionList;

            var productReclamationSettings = new ProductReclamationSettings
            {
                ProductReclamation = this.ProductReclamation,
                ComputerGroups = computerGroups
            };

            administrationService.BeginSaveProductReclamationSettings(productReclamationSettings, SetProductReclamationCompleted, administrationService);
        }

        /// <summary>
        /// A successful save hands the server's returned settings to the UI thread. A failure goes
        /// to the shared error path.
        /// </summary>
        public override void SetProductReclamationCompleted(IAsyncResult result)
        {
            try
            {
                IAdministrationService administrationService = (IAdministrationService) result.AsyncState;
                ProductReclamationSettings reclamation = administrationService.EndSaveProductReclamationSettings(result);

                CloseProgressAndFireSetProductReclamationCompletedEvent(reclamation);
            }
            catch (Exception e)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                    return;

                CloseProgressAndFireProductReclamationErrorEvent(e);
            }
        }

        /// <summary>
        /// Shared by the child-product refusal and failed saves. It closes the dialog, logs and
        /// raises the reclamation error on the UI thread.
        /// </summary>
        private void CloseProgressAndFireProductReclamationErrorEvent(Exception e)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                Globals.Instance.CloseProgressDialog();
                var logger = this.Container.Resolve<ILogger>();
                logger.Error("SetProductReclamationError", e);

                RaiseSetProductReclamationError(e);
            });
        }

        private void CloseProgressAndFireSetProductReclamationCompletedEvent(ProductReclamationSettings reclamation)
        {
            Globals.Instance.InvokeOnUiThread(() =>
            {
                Globals.Instance.CloseProgressDialog();

                // The server's returned copy replaces the local one, so later edits start from the
                // saved state.
                this.ProductReclamation = reclamation.ProductReclamation;
                RaiseSetProductReclamationCompleted();
            });
        }

        #endregion

        #region Properties
        /// <summary>
        /// No equality check: each assignment raises both names and recomputes
        /// HaveDefinitionResults. A null or empty list sets the "no results" message. Add, Remove
        /// and Clear on the collection bypass this setter.
        /// </summary>
        public ObservableCollection<FileInfo> ProductDefinitionFiles
        {
            get { return productDefinitionFiles; }
            set
            {
                productDefinitionFiles = value;
                RaisePropertyChanged(ProductDefinitionFilesPropertyName);
                RaisePropertyChanged(ProductDefinitionFilesResultCountPropertyName);
                if (productDefinitionFiles != null && productDefinitionFiles.Count > 0)
                {
                    HaveDefinitionResults = true;
                }
                else
                {
                    HaveDefinitionResults = false;
                    DefinitionMessage = StringResources.NoResultsFound;
                }
            }
        }

        /// <summary>
        /// Same behaviour for usage files, with the usage warning text for a null or empty list.
        /// </summary>
        public ObservableCollection<FileInfo> ProductUsageFiles
        {
            get { return productUsageFiles; }
            set
            {
                productUsageFiles = value;
                RaisePropertyChanged(ProductUsageFilesPropertyName);
                RaisePropertyChanged(ProductUsageFilesResultCountPropertyName);
                if (productUsageFiles != null && productUsageFiles.Count > 0)
                {
                    HaveUsageResults = true;
                }
                else
                {
                    HaveUsageResults = false;
                    UsageMessage = StringResources.NoUsageResultsFoundWarning;
                }
            }
        }

        /// <summary>
        /// The equality check skips notifications when the value has not changed.
        /// </summary>
        public bool CanAddDefinitionFiles
        {
            get { return this.canAddDefinitionFiles; }
            set
            {
                if (this.canAddDefinitionFiles == value)
                    return;

                this.canAddDefinitionFiles = value;
                RaisePropertyChanged(CanAddDefinitionFilesPropertyName);
            }
        }

        public bool CanAddUsageFiles
        {
            get { return this.canAddUsageFiles; }
            set
            {
                if (this.canAddUsageFiles == value)
                    return;

                this.canAddUsageFiles = value;
                RaisePropertyChanged(CanAddUsageFilesPropertyName);
            }
        }

        /// <summary>
        /// Only replacing the collection triggers this. The count text and the remove command's
        /// CanExecute are refreshed here, but changes inside the same collection do not raise them.
        /// </summary>
        public ObservableCollection<FileInfo> SelectedDefinitionFiles
        {
            get { return selectedDefinitionFiles; }
            set
            {
                if (selectedDefinitionFiles == value)
                    return;

                selectedDefinitionFiles = value;
                RaisePropertyChanged(SelectedDefinitionFilesPropertyName);
                RaisePropertyChanged(ProductDefinitionFilesResultCountPropertyName);
                RemoveDefinitionFilesCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Same as the definition selection, refreshing the usage count and
        /// RemoveUsageFilesCommand.
        /// </summary>
        public ObservableCollection<FileInfo> SelectedUsageFiles
        {
            get { return selectedUsageFiles; }
            set
            {
                if (selectedUsageFiles == value)
                    return;

                selectedUsageFiles = value;
                RaisePropertyChanged(SelectedUsageFilesPropertyName);
                RaisePropertyChanged(ProductUsageFilesResultCountPropertyName);
                RemoveUsageFilesCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The four detection flags raise on every assignment. Setting one does not change the
        /// others, so selecting file detection leaves QueryDetectionSelected as it was.
        /// </summary>
        public bool FileDetectionSelected
        {
            get
            {
                return fileDetectionSelected;
            }
            set
            {
                fileDetectionSelected = value;
                RaisePropertyChanged(FileDetectionSelectedPropertyName);
            }
        }

        public bool FileDetectionAvailable
        {
            get
            {
                return fileDetectionAvailable;
            }
            set
            {
                fileDetectionAvailable = value;
                RaisePropertyChanged(FileDetectionAvailablePropertyName);
            }
        }

        public bool QueryDetectionSelected
        {
            get
            {
                return queryDetectionSelected;
            }
            set
            {
                queryDetectionSelected = value;
                RaisePropertyChanged(QueryDetectionSelectedPropertyName);
            }
        }

        public bool QueryDetectionAvailable
        {
            get
            {
                return queryDetectionAvailable;
            }
            set
            {
                queryDetectionAvailable = value;
                RaisePropertyChanged(QueryDetectionAvailablePropertyName);
            }
        }

        /// <summary>
        /// A null list or selection counts as 0 before both counts go to GetResultCount.
        /// </summary>
        public String ProductDefinitionFilesResultCount => this.GetResultCount(ProductDefinitionFiles == null ? 0 : ProductDefinitionFiles.Count,
            SelectedDefinitionFiles == null ? 0 : SelectedDefinitionFiles.Count);

        public String ProductUsageFilesResultCount => this.GetResultCount(ProductUsageFiles == null ? 0 : ProductUsageFiles.Count,
            SelectedUsageFiles == null ? 0 : SelectedUsageFiles.Count);
        #endregion

        /// <summary>
        /// The usage files are deep-cloned so later edits to one list do not show up in the other.
        /// Assigning through the setter updates the result flag and message.
        /// </summary>
        public void CopyProductUsageFilesToInstallationDetection()
        {
            ProductDefinitionFiles = Utils.DeepClone(ProductUsageFiles);
        }

        /// <summary>
        /// Reads SelectedProduct directly, so a product must be loaded before the report filter is
        /// used.
        /// </summary>
        public override Int32 ProductIdReportFilter => SelectedProduct.Product_Idn;

        /// <summary>
        /// Returns false and clears the display when there is no reclamation, the package id is
        /// null or at most 0, or the name is blank. For example, id 5 with name "  " gives false
        /// and an empty display. Otherwise the stored name is shown.
        /// </summary>
        public override Boolean ValidateAndUpdateUninstallPackageDisplay()
        {
            if (this.ProductReclamation == null || this.ProductReclamation.UninstallPackage_Idn == null ||
                this.ProductReclamation.UninstallPackage_Idn <= 0 || String.IsNullOrWhiteSpace(this.ProductReclamation.UninstallPackage))
            {
                this.UninstallPackageDisplay = String.Empty;
                return false;
            }
            
            this.UninstallPackageDisplay = this.ProductReclamation.UninstallPackage;
            return true;
        }

        /// <summary>
        /// Setting it to true makes both detection modes available. Setting it to false leaves them
        /// unchanged, and a repeated value raises nothing.
        /// </summary>
        public override bool NewProduct
        {
            get => this.newProduct;
            set
            {
                if (this.newProduct == value)
                    return;

                this.newProduct = value;
                if (this.newProduct)
                {
                    this.QueryDetectionAvailable = true;
                    this.FileDetectionAvailable = true;
                }

                RaisePropertyChanged(NewProductPropertyName);
            }
        }

        /// <summary>
        /// Explicit interface member that exposes the design-mode flag inherited from the base.
        /// </summary>
        bool IViewModelBase.IsInDesignMode => this.IsInDesignMode;
    }
}
