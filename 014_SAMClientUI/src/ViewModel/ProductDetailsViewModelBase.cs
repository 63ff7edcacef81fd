/*
 * Abstract view-model base for product detail screens: it holds the bound product state and starts
 * product calls to IAdministrationService. Each call resolves the service from the Unity container
 * and passes it as the async state, so the matching Completed callback can cast it back and call
 * End on the same proxy. Completions move to the UI thread through
 * Globals.Instance.InvokeOnUiThread before they touch bound state, dialogs or listeners.
 * Allocation results go out through this class's events, while usage and manufacturer results go
 * out as MvvmLight Messenger messages keyed by string tokens. Derived classes supply loading,
 * saving and the report filter id.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using SAM.Client.UI.AdministrationService;
using Data = Telerik.Windows.Data;
using Microsoft.Practices.Unity;
using GalaSoft.MvvmLight;
using System;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.ServiceModel;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Common;
using SAM.Client.UI.Logging;
using System.Xml.Serialization;
using SAM.Client.UI.EventHandlers;
using System.ComponentModel.Composition;
using SAM.Client.UI.Attributes;
using System.Collections.Generic;
using SAM.Client.UI.AdvisorService;
using SAM.Client.UI.Commands;
using CyviVia.ManagementSuite.Information;
using SAM.Client.UI.ViewModel.DataModels;
using System.Security.AccessControl;


using Telerik.Windows.Data;
using Telerik.Windows.Controls;
using SAM.Client.UI.Workers;
using System.Collections.Concurrent;


namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvmlight2</strong> snippets to add bindings to registered properties and commands in this viewmodel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public abstract class ProductDetailsViewModelBase : SlmViewModelBase, IProductDetailsViewModelBase, IProductAllocationViewModel, IUnitPriceViewModel
    {

        /// <summary>
        /// Container passed in by the derived class; the service and logger are resolved from it
        /// again at each use rather than cached.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        #region SelectedProduct

        #region SelectedProduct property

        /// <summary>
        /// The <see cref="SelectedProduct" /> property's name.
        /// </summary>
        public const string SelectedProductPropertyName = "SelectedProduct";

        /// <summary>
        /// Backing field for SelectedProduct; its setter also derives CustomProduct and
        /// ChildProduct from the value stored here.
        /// </summary>
        private Product selectedProduct = null;
        #endregion
        
        #endregion

        public IUnityContainer Container
        {
            get { return unityContainer; }
        }

        /// <summary>
        /// Only stores the container; no data is loaded here, so state stays at its field defaults
        /// until GetProduct, GetProductAllocations or a property setter runs.
        /// </summary>
        protected ProductDetailsViewModelBase(IUnityContainer container)
        {
            unityContainer = container;
        }

        #region AccurateAllocationsReportAvailable

        #region AccurateAllocationsReportAvailable property

        /// <summary>
        /// The <see cref="AccurateAllocationsReportAvailable" /> property's name.
        /// </summary>
        public const string AccurateAllocationsReportAvailablePropertyName = "AccurateAllocationsReportAvailable";

        /// <summary>
        /// Starts as true, so the allocations report counts as available until something sets the
        /// property to false.
        /// </summary>
        private bool accurateAllocationsReportAvailable = true;

        #endregion
        #endregion

        #region HaveDefinitionResults

        #region HaveDefinitionResults property

        /// <summary>
        /// The <see cref="HaveDefinitionResults" /> property's name.
        /// </summary>
        public const string HaveDefinitionResultsPropertyName = "HaveDefinitionResults";

        /// <summary>
        /// False until a caller sets it, so bindings treat definition results as missing while
        /// DefinitionMessage shows the loading text.
        /// </summary>
        private bool haveDefinitionResults;

        #endregion
        #endregion

        #region DefinitionMessage

        #region DefinitionMessage property

        /// <summary>
        /// The <see cref="DefinitionMessage" /> property's name.
        /// </summary>
        public const string DefinitionMessagePropertyName = "DefinitionMessage";
        #endregion
        #endregion

        #region HaveUsageResults

        #region HaveUsageResults property

        /// <summary>
        /// The <see cref="HaveUsageResults" /> property's name.
        /// </summary>
        public const string HaveUsageResultsPropertyName = "HaveUsageResults";

        private bool haveUsageResults;

        #endregion
        #endregion

        #region UsageMessage

        #region UsageMessage property

        /// <summary>
        /// The <see cref="UsageMessage" /> property's name.
        /// </summary>
        public const string UsageMessagePropertyName = "UsageMessage";
        #endregion

        #endregion

        #region MonitoredProduct

        #region MonitoredProduct property

        /// <summary>
        /// Has no name constant; the MonitoredProduct setter raises the change with a string
        /// literal instead.
        /// </summary>
        private bool monitoredProduct;

        #endregion
        #endregion

        #region CustomProduct

        #region CustomProduct property

        /// <summary>
        /// The <see cref="CustomProduct" /> property's name.
        /// </summary>
        public const string CustomProductPropertyName = "CustomProduct";

        /// <summary>
        /// Recomputed each time SelectedProduct changes to a different instance, so direct sets
        /// last only until the next product is selected.
        /// </summary>
        private bool customProduct = false;

        #endregion
        #endregion

        #region NewProduct

        #region NewProduct property

        /// <summary>
        /// The <see cref="NewProduct" /> property's name.
        /// </summary>
        public const string NewProductPropertyName = "NewProduct";
        #endregion

        #endregion

        #region CanEditStatus

        #region CanEditStatus property

        /// <summary>
        /// The <see cref="CanEditStatus" /> property's name.
        /// </summary>
        public const string CanEditStatusPropertyName = "CanEditStatus";

        /// <summary>
        /// Starts as true, so the status is editable unless a caller turns it off.
        /// </summary>
        private bool canEditStatus = true;

        #endregion

        #endregion

        #region ProductReclamation

        #region ProductReclamation property

        /// <summary>
        /// The <see cref="ProductReclamation" /> property's name.
        /// </summary>
        public const string ProductReclamationPropertyName = "ProductReclamation";


        /// <summary>
        /// The console user id is read from Globals.Instance once, when this view model is built; a
        /// reclamation object assigned later through ProductReclamation is not stamped with it.
        /// </summary>
        private SLM_ProductReclamation productReclamation = new SLM_ProductReclamation()
        {
            ConsoleUser_Idn = Globals.Instance.ConsoleUserIdn
        };

        #endregion
        #endregion

        #region ReclamationEmailInfo

        #region ReclamationEmailInfo property

        /// <summary>
        /// The <see cref="ReclamationEmailInfo" /> property's name.
        /// </summary>
        public const string ReclamationEmailInfoPropertyName = "ReclamationEmailInfo";

        /// <summary>
        /// Each view model gets its own email information instance, so edits on one screen do not
        /// reach another.
        /// </summary>
        private EmailInformationViewModel reclamationEmailInfo = new EmailInformationViewModel();

        #endregion
        #endregion

        #region ReclamationComputerGroups

        #region ReclamationComputerGroups property

        /// <summary>
        /// The <see cref="ReclamationComputerGroups" /> property's name.
        /// </summary>
        public const string ReclamationComputerGroupsPropertyName = "ReclamationComputerGroups";

        /// <summary>
        /// Left null here; the ReclamationComputerGroups getter creates an empty collection on
        /// first read.
        /// </summary>
        private ObservableCollection<SAMComputerGroup> reclamationComputerGroups = null;

        #endregion
        #endregion

        #region UninstallPackageDisplay

        #region UninstallPackageDisplay property

        /// <summary>
        /// The <see cref="UninstallPackageDisplay" /> property's name.
        /// </summary>
        public const string UninstallPackageDisplayPropertyName = "UninstallPackageDisplay";

        private string uninstallPackageDisplay;

        #endregion
        #endregion

        #region ChildProduct

        #region ChildProduct property

        /// <summary>
        /// The <see cref="ChildProduct" /> property's name.
        /// </summary>
        public const string ChildProductPropertyName = "ChildProduct";

        /// <summary>
        /// Set from SelectedProduct's Action value whenever a new product is selected.
        /// </summary>
        private bool childProduct;

        #endregion
        #endregion

        #region GetProduct
        /// <summary>
        /// Derived classes load the product with this id and fill the state of this base.
        /// </summary>
        public abstract void GetProduct(Int32 productIdn);
        #endregion
        #region SaveProduct
        /// <summary>
        /// Derived classes persist the current product state.
        /// </summary>
        public abstract void SaveProduct();
        #endregion

        #region ProductAllocations

        #region ProductAllocations property

        /// <summary>
        /// The <see cref="ProductAllocations" /> property's name.
        /// </summary>
        public const string ProductAllocationsPropertyName = "ProductAllocations";

        #endregion
        #endregion

        #region HaveProductAllocations

        #region HaveProductAllocations property

        /// <summary>
        /// The <see cref="HaveProductAllocations" /> property's name.
        /// </summary>
        public const string HaveProductAllocationsPropertyName = "HaveProductAllocations";

        /// <summary>
        /// Kept in step by the ProductAllocations setter and by GetProductAllocationsCompleted;
        /// adding or removing items on the collection directly does not update it.
        /// </summary>
        private bool haveProductAllocations;
         
        #endregion
        #endregion

        #region PrintAllocationReportCommand Property
        /// <summary>
        /// The <see cref="PrintAllocationsCommand" /> property's name.
        /// </summary>
        public const string PrintAllocationsCommandProperty = "PrintAllocationsCommand";

        /// <summary>
        /// Left null here; the PrintAllocationReportCommand getter creates the command on first
        /// read.
        /// </summary>
        private AllocationsReportCommand printAllocationReportCommand = null;
        #endregion

        #region Event handling for get product allocations
        public event EventHandler OnGetProductAllocationsCompleted;
        /// <summary>
        /// Does nothing when no handler is attached; otherwise it passes an empty EventArgs. Only
        /// GetProductAllocationsCompleted calls it, from the UI thread, after
        /// HaveProductAllocations has been updated.
        /// </summary>
        protected void RaiseGetProductAllocationsCompleted()
        {
            if (OnGetProductAllocationsCompleted != null)
            {
                OnGetProductAllocationsCompleted(this, new EventArgs());
            }
        }

        public event EventHandlers.ExceptionEventHandler OnGetProductAllocationsError;
        /// <summary>
        /// Wraps the failure in ExceptionEventArgs so handlers receive the original exception; it
        /// is skipped when there are no subscribers.
        /// </summary>
        protected void RaiseGetProductAllocationsError(Exception e)
        {
            if (OnGetProductAllocationsError != null)
            {
                OnGetProductAllocationsError(this, new ExceptionEventArgs(e));
            }
        }
        #endregion
        #region Event handling for set product allocations
        public event EventHandler OnSetProductAllocationsCompleted;
        /// <summary>
        /// Raised from the UI thread after the progress dialog opened by SetProductAllocations has
        /// been closed.
        /// </summary>
        protected void RaiseSetProductAllocationsCompleted()
        {
            if (OnSetProductAllocationsCompleted != null)
            {
                OnSetProductAllocationsCompleted(this, new EventArgs());
            }
        }

        public event EventHandlers.ExceptionEventHandler OnSetProductAllocationsError;
        /// <summary>
        /// Raised only when the authentication check declines the error, after the dialog is closed
        /// and the error is logged.
        /// </summary>
        protected void RaiseSetProductAllocationsError(Exception e)
        {
            if (OnSetProductAllocationsError != null)
            {
                OnSetProductAllocationsError(this, new ExceptionEventArgs(e));
            }
        }
        #endregion

        /// <summary>
        /// Unlike most setters here, it has no equality check, so every assignment raises a change
        /// notification, even when the value is the same.
        /// </summary>
        public bool AccurateAllocationsReportAvailable
        {
            get { return accurateAllocationsReportAvailable; }
            set
            {
                accurateAllocationsReportAvailable = value;
                RaisePropertyChanged(AccurateAllocationsReportAvailablePropertyName);
            }
        }

        /// <summary>
        /// Opens no progress dialog; the result arrives later on GetProductAllocationsCompleted,
        /// and the service proxy itself goes along as async state.
        /// </summary>
        public void GetProductAllocations(Int32 productIdn)
        {
            var service = Container.Resolve<IAdministrationService>();
            service.BeginGetAllocationsForProduct(productIdn, GetProductAllocationsCompleted, service);
        }

        /// <summary>
        /// Runs on the service callback thread. EndGetAllocationsForProduct rethrows a failure of
        /// the call, which lands in the catch block below.
        /// </summary>
        public void GetProductAllocationsCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                var allocations = service.EndGetAllocationsForProduct(result);
                // ProductAllocations is bound to the view, so it is changed only on the UI thread.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Suspending notifications while the items are swapped lets bound controls
                    // refresh once when notifications resume, rather than once per cleared or
                    // added item.
                    ProductAllocations.SuspendNotifications();
                    // The existing collection is refilled in place rather than replaced, so
                    // bindings to this instance keep working; because the setter is bypassed,
                    // HaveProductAllocations is recomputed by hand just below.
                    ProductAllocations.Clear();
                    ProductAllocations.AddRange(allocations);
                    ProductAllocations.ResumeNotifications();

                    // For example, three returned allocations set the flag to true, and an empty
                    // result sets it to false.
                    HaveProductAllocations = ProductAllocations != null && ProductAllocations.Any();
                    RaiseGetProductAllocationsCompleted();
                });
            }
            catch (Exception e)
            {
                // When the authentication check returns true, nothing more happens: the error is
                // neither logged nor raised as an event.
                var showMessage = !Globals.Instance.ShowAuthenticateIfNotAuthenticated(e);
                if (showMessage)
                {
                    // On the UI thread, the progress dialog is closed first, then the error is
                    // logged under a fixed label, and then the error event fires.
                    Globals.Instance.InvokeOnUiThread(() =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        Container.Resolve<ILogger>().Error("GetProductAllocationsError", e);
                        RaiseGetProductAllocationsError(e);
                    });
                }
            }
        }

        /// <summary>
        /// Sends the current contents of ProductAllocations for the given product; the outcome is
        /// reported through the Set events.
        /// </summary>
        public void SetProductAllocations(Int32 productIdn)
        {
            // Id zero is rejected before the progress dialog opens, so no dialog is left showing
            // by this guard.
            if (productIdn == 0)
            {
                throw new ArgumentNullException();
            }

            // This dialog is closed in SetProductAllocationsCompleted, both on success and when
            // the error is reported.
            Globals.Instance.ShowProgressDialog(StringResources.SavingProductAllocationsStatus);
            var service = Container.Resolve<IAdministrationService>();
            // The live bound collection is what gets sent, so edits made in the view are included
            // without copying.
            service.BeginSetAllocationsForProduct(productIdn, ProductAllocations, SetProductAllocationsCompleted, service);
        }

        public void SetProductAllocationsCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                // Returns nothing; it only rethrows a failure of the call, so reaching the next
                // line means the save succeeded.
                service.EndSetAllocationsForProduct(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    RaiseSetProductAllocationsCompleted();
                });
            }
            catch (Exception e)
            {
                var showMessage = !Globals.Instance.ShowAuthenticateIfNotAuthenticated(e);
                if (showMessage)
                {
                    Globals.Instance.InvokeOnUiThread(() =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        Container.Resolve<ILogger>().Error("SetProductAllocationsError", e);
                        RaiseSetProductAllocationsError(e);
                    });
                }
            }
        }

        /// <summary>
        /// When Globals.Instance.CalculateProductWhenSaving is off, no service call is made. The
        /// method only marks the data as needing recalculation and sends the same completion
        /// message that the service path sends, so listeners go on either way.
        /// </summary>
        public void CalculateProductUsage(Int32 productIdn)
        {
            if (!Globals.Instance.CalculateProductWhenSaving)
            {
                Globals.Instance.DataChangedMustRecalculate = true;
                // The string payload and the token are the same text; receivers register on the
                // token.
                Messenger.Default.Send<string>("CalculateProductUsageCompleted", "CalculateProductUsageCompleted");
                return;
            }

            // The dialog opened here is closed by CalculateProductUsageCompleted on success and
            // when the error is reported.
            Globals.Instance.ShowProgressDialog(StringResources.CalculatingProductUsageStatus);
            var service = Container.Resolve<IAdministrationService>();
            service.BeginCalculateProductUsage(productIdn, CalculateProductUsageCompleted, service);
        }

        /// <summary>
        /// On success it sends the completion message with a string payload. On a reported failure
        /// it sends the exception under a separate error token instead.
        /// </summary>
        public void CalculateProductUsageCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                service.EndCalculateProductUsage(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send<String>("CalculateProductUsageCompleted", "CalculateProductUsageCompleted");
                });
            }
            catch (Exception e)
            {
                var showMessage = !Globals.Instance.ShowAuthenticateIfNotAuthenticated(e);
                if (showMessage)
                {
                    Globals.Instance.InvokeOnUiThread(() =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        Container.Resolve<ILogger>().Error("CalculateProductUsageError", e);
                        Messenger.Default.Send<Exception>(e, "CalculateProductUsageError");
                    });
                }
            }
        }

        /// <summary>
        /// A null or empty name is rejected before any dialog opens; whitespace-only names pass
        /// this check.
        /// </summary>
        public void SaveManufacturer(string manufacturer)
        {
            if (string.IsNullOrEmpty(manufacturer))
            {
                throw new ArgumentException(StringResources.InvalidArgumentsSpecifiedError);
            }
            Globals.Instance.ShowProgressDialog(StringResources.SavingManufacturerStatus);
            var service = Container.Resolve<IAdministrationService>();
            service.BeginSaveManufacturer(manufacturer, SaveManufacturerCompleted, service);
        }

        /// <summary>
        /// Sends the SLM_Manufacturer returned by the service to listeners on the
        /// "SaveManufacturerCompleted" token once the dialog has closed.
        /// </summary>
        public void SaveManufacturerCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                var newManufacturer = service.EndSaveManufacturer(result);
                Globals.Instance.InvokeOnUiThread(() =>
                                                      {
                                                          Globals.Instance.CloseProgressDialog();
                                                          Messenger.Default.Send<SLM_Manufacturer>(newManufacturer, "SaveManufacturerCompleted");
                                                      });
            }
            catch (Exception e)
            {
                var showMessage = !Globals.Instance.ShowAuthenticateIfNotAuthenticated(e);
                if (showMessage)
                {
                    Globals.Instance.InvokeOnUiThread(() =>
                    {
                        Globals.Instance.CloseProgressDialog();
                        Container.Resolve<ILogger>().Error("SaveManufacturerError", e);
                        Messenger.Default.Send<Exception>(e, "SaveManufacturerError");
                    });
                }
            }
        }

        /// <summary>
        /// The filter is passed through unchecked and no progress dialog is shown; the result is
        /// delivered by Messenger rather than returned.
        /// </summary>
        public void GetManufacturerSummaryByName(string filter)
        {
            var service = Container.Resolve<IAdministrationService>();
            service.BeginGetManufacturerSummaryByName(filter, GetManufacturerSummaryByNameCompleted, service);
        }

        public void GetManufacturerSummaryByNameCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                var manufacturerSummary = service.EndGetManufacturerSummaryByName(result);
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // A null summary from the service is still sent on the completion token, so
                    // receivers must accept a null payload.
                    if (manufacturerSummary == null)
                    {
                        Messenger.Default.Send<ManufacturerSummary>(null, "GetManufacturerSummaryByNameCompleted");
                    }
                    else
                    {
                        Messenger.Default.Send<ManufacturerSummary>(manufacturerSummary, "GetManufacturerSummaryByNameCompleted");
                    }
                });
            }
            catch (Exception e)
            {
                var showMessage = !Globals.Instance.ShowAuthenticateIfNotAuthenticated(e);
                if (showMessage)
                {
                    // No progress dialog is closed on this path, since the request did not open
                    // one.
                    Globals.Instance.InvokeOnUiThread(() =>
                    {
                        Container.Resolve<ILogger>().Error("GetManufacturerSummaryByNameError", e);
                        Messenger.Default.Send<Exception>(e, "GetManufacturerSummaryByNameError");
                    });
                }
            }
        }

        #region ProductUnitPriceDetails
        #region ProductUnitPriceDetails Property
        /// <summary>
        /// The <see cref="ProductUnitPriceDetails" /> property's name.
        /// </summary>
        public const string ProductUnitPriceDetailsPropertyName = "ProductUnitPriceDetails";

        /// <summary>
        /// Starts with UseOverriddenPrice off, so the non-overridden price applies until a caller
        /// changes it.
        /// </summary>
        private UnitPriceDetails productUnitPriceDetails = new UnitPriceDetails 
        { 
            UseOverriddenPrice = false
        };

        #endregion
        #endregion
        /// <summary>
        /// Derived classes persist ProductUnitPriceDetails.
        /// </summary>
        public abstract void SaveUnitPriceDetails();
        #region ProductUnitPriceDetails Property
        /// <summary>
        /// Derived classes supply the product id that report commands filter on.
        /// </summary>
        public abstract Int32 ProductIdReportFilter {get; }

        public UnitPriceDetails ProductUnitPriceDetails
        {
            get { return productUnitPriceDetails; }
            set
            {
                // Compares references, so assigning the same instance raises no notification, even
                // if its contents changed.
                if (productUnitPriceDetails == value) return;
                productUnitPriceDetails = value;
                RaisePropertyChanged(ProductUnitPriceDetailsPropertyName);
            }
        }
        #endregion

        /// <summary>
        /// Empty in the base; derived classes override it to set up a custom product screen.
        /// </summary>
        public virtual void SetupCustomRegular()
        {

        }

        /// <summary>
        /// Empty in the base; derived classes override it to set up a regular product screen.
        /// </summary>
        public virtual void SetupRegular()
        {

        }

        #region OriginalStatus property

        /// <summary>
        /// A plain auto-property with no change notification, so bindings do not see updates made
        /// after they first read it.
        /// </summary>
        public int OriginalStatus
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Skips work when the same instance is assigned. Otherwise the derived flags are updated
        /// before the SelectedProduct notification. For example, a product whose Action equals
        /// (int)StatusCode.ChildProduct sets ChildProduct to true.
        /// </summary>
        public Product SelectedProduct
        {
            get
            {
                return selectedProduct;
            }
            set
            {
                if (selectedProduct == value)
                {
                    return;
                }
                selectedProduct = value;

                // A product with an DalsalorProduct of zero is treated as custom.
                CustomProduct = selectedProduct.DALSALORProduct == 0;
                ChildProduct = selectedProduct.Action == (int) StatusCode.ChildProduct;
                RaisePropertyChanged(SelectedProductPropertyName);
            }
        }

        #region HaveDefinitionResults property

        /// <summary>
        /// The equality check means a notification is raised only when the value actually flips.
        /// </summary>
        public bool HaveDefinitionResults
        {
            get { return haveDefinitionResults; }
            set
            {
                if (haveDefinitionResults == value)
                {
                    return;
                }

                haveDefinitionResults = value;
                RaisePropertyChanged(HaveDefinitionResultsPropertyName);
            }
        }

        #endregion

        #region DefinitionMessage Property

        /// <summary>
        /// Shows the loading text until derived code puts a result or an error message here.
        /// </summary>
        private string definitionMessage = StringResources.LoadingStatus;

        public string DefinitionMessage
        {
            get { return definitionMessage; }
            set
            {
                if (definitionMessage == value)
                {
                    return;
                }

                definitionMessage = value;
                RaisePropertyChanged(DefinitionMessagePropertyName);
            }
        }

        #endregion

        #region HaveUsageResults property

        public bool HaveUsageResults
        {
            get { return haveUsageResults; }
            set
            {
                if (haveUsageResults == value)
                {
                    return;
                }

                haveUsageResults = value;
                RaisePropertyChanged(HaveUsageResultsPropertyName);
            }
        }

        #endregion

        #region UsageMessage Property

        /// <summary>
        /// Shows the loading text until derived code puts a result or an error message here.
        /// </summary>
        private string usageMessage = StringResources.LoadingStatus;

        public string UsageMessage
        {
            get { return usageMessage; }
            set
            {
                if (usageMessage == value)
                {
                    return;
                }

                usageMessage = value;
                RaisePropertyChanged(UsageMessagePropertyName);
            }
        }

        #endregion

        /// <summary>
        /// Raises the change with a string literal, because no name constant is declared for this
        /// property.
        /// </summary>
        public bool MonitoredProduct
        {
            get { return monitoredProduct; }
            set
            {
                if (monitoredProduct == value)
                {
                    return;
                }

                monitoredProduct = value;
                RaisePropertyChanged("MonitoredProduct");
            }
        }

        public bool CustomProduct
        {
            get { return customProduct; }
            set
            {
                if (customProduct == value)
                {
                    return;
                }

                customProduct = value;
                RaisePropertyChanged(CustomProductPropertyName);
            }
        }

        public bool CanEditStatus
        {
            get { return canEditStatus; }
            set
            {
                if (canEditStatus == value)
                {
                    return;
                }

                canEditStatus = value;
                RaisePropertyChanged(CanEditStatusPropertyName);
            }
        }

        /// <summary>
        /// A null value is stored and announced as is. A non-null value whose DaysSinceUsed is
        /// below Constants.ReclamationDaysSinceUsedMinimum has that field raised to
        /// Constants.ReclamationDaysSinceUsedDefault before the notification.
        /// </summary>
        public SLM_ProductReclamation ProductReclamation
        {
            get
            {
                return productReclamation;
            }
            set
            {
                if (productReclamation == value) { return; }
                productReclamation = value;
                if (productReclamation != null)
                {
                    // The correction is made on the caller's own object, so the caller sees the
                    // changed DaysSinceUsed too.
                    if (productReclamation.DaysSinceUsed < Constants.ReclamationDaysSinceUsedMinimum)
                    {
                        productReclamation.DaysSinceUsed = Constants.ReclamationDaysSinceUsedDefault;
                    }
                }
                RaisePropertyChanged(ProductReclamationPropertyName);
            }
        }

        /// <summary>
        /// There is no equality check, so every assignment notifies, including assigning the
        /// current instance.
        /// </summary>
        public EmailInformationViewModel ReclamationEmailInfo
        {
            get
            {
                return reclamationEmailInfo;
            }
            set
            {
                reclamationEmailInfo = value;
                RaisePropertyChanged(ReclamationEmailInfoPropertyName);
            }
        }

        /// <summary>
        /// The getter never returns null: after a null is assigned, the next read creates a fresh
        /// empty collection without raising a change notification.
        /// </summary>
        public ObservableCollection<SAMComputerGroup> ReclamationComputerGroups
        {
            get
            {
                return reclamationComputerGroups ?? (reclamationComputerGroups = new ObservableCollection<SAMComputerGroup>());
            }
            set
            {
                reclamationComputerGroups = value;
                RaisePropertyChanged(ReclamationComputerGroupsPropertyName);
            }
        }

        #region UninstallPackageDisplay

        /// <summary>
        /// Notifies on every assignment, whether or not the text changed.
        /// </summary>
        public string UninstallPackageDisplay
        {
            get
            {
                return uninstallPackageDisplay;
            }
            set
            {
                uninstallPackageDisplay = value;
                RaisePropertyChanged(UninstallPackageDisplayPropertyName);
            }
        }

        #endregion

        #region ChildProduct property

        /// <summary>
        /// Has no equality check, so SelectedProduct's setter notifies this property each time a
        /// new product is selected.
        /// </summary>
        public bool ChildProduct
        {
            get { return childProduct; }
            set
            {
                childProduct = value;
                RaisePropertyChanged(ChildProductPropertyName);
            }
        }

        #endregion

        #region ProductAllocations property

        private Data.RadObservableCollection<ProductAllocation> productAllocations = new  Data.RadObservableCollection<ProductAllocation>();

        #endregion

        /// <summary>
        /// Replacing the collection instance also recomputes HaveProductAllocations; a null
        /// collection sets that flag to false.
        /// </summary>
        public Data.RadObservableCollection<ProductAllocation> ProductAllocations
        {
            get
            {
                return productAllocations;
            }
            set
            {
                productAllocations = value;
                RaisePropertyChanged(ProductAllocationsPropertyName);

                // For example, assigning a collection with two allocations sets
                // HaveProductAllocations to true and raises its change as well.
                HaveProductAllocations = productAllocations != null && productAllocations.Any();
            }
        }

        #region HaveProductAllocations property
        /// <summary>
        /// Notifies on every assignment; callers keep it in line with ProductAllocations.
        /// </summary>
        public bool HaveProductAllocations
        {
            get { return haveProductAllocations; }
            set
            {
                haveProductAllocations = value;
                RaisePropertyChanged(HaveProductAllocationsPropertyName);
            }
        }
        #endregion


        #region PrintAllocationReportCommand Property
        
        /// <summary>
        /// Gets the PrintAllocationReportCommand property.
        /// </summary>
        public AllocationsReportCommand PrintAllocationReportCommand
        {
            // The command is created on first read and kept from then on, so all bindings share
            // the one instance.
            get
            {
                return printAllocationReportCommand ?? (printAllocationReportCommand = new AllocationsReportCommand());
            }
            set 
            { 
                printAllocationReportCommand = value;
                RaisePropertyChanged(PrintAllocationsCommandProperty);
            }
        }

        #endregion


        #region NewProduct

        /// <summary>
        /// A virtual auto-property with no notification; derived classes can override it to add
        /// change reporting or side effects.
        /// </summary>
        public virtual bool NewProduct
        {
            get;
            set;
        }
        #endregion
        #region ProductIdn

        /// <summary>
        /// A plain auto-property with no notification; the service calls in this class take the id
        /// as a parameter rather than reading it here.
        /// </summary>
        public int ProductIdn
        {
            get;
            set;
        }
        #endregion
    }
}
