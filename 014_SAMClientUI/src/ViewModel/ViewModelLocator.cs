/*
 * Builds one process-wide dependency container and hands out one shared instance of each view
 * model. Views bound to a locator instance and code calling the static members therefore see the
 * same objects. The static constructor fills the container: in design or test mode with
 * parameterless service clients and a fake logger, otherwise with HTTPS service clients that share
 * one binding and one auth header behavior, plus logger, control, panel and dialog registrations.
 * Each view model then follows one pattern: a static getter creates it on first read, an instance
 * property forwards to that getter, and a Clear method calls its Cleanup and nulls the field so
 * the next read builds a fresh one.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using Console_W;
using Microsoft.Practices.Unity;
using GalaSoft.MvvmLight;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Business.Authentication;
using SAM.Client.UI.Controls;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.LoggingService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.AdvisorService;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ViewModel
{
  /// <summary>
  /// All state lives in static members. Instances of this class only give bindings something to
  /// reach, and every instance reads the same static fields, so two locators never hold different
  /// view models.
  /// </summary>
  public class ViewModelLocator
  {
    #region Fields

    /// <summary>
    /// Stays null when the static constructor returns early in design or test mode, because that
    /// return skips this assignment. Being readonly, it can be set only inside the static
    /// constructor.
    /// </summary>
    private static readonly string serviceBaseAddress;
    /// <summary>
    /// Full address of the report page rather than a folder. Like serviceBaseAddress, it is
    /// assigned only on the non-design path.
    /// </summary>
    private static readonly string reportingBaseAddress;

    /// <summary>
    /// Each field below caches one view model. Null means not yet created or already cleared, and
    /// the matching Static getter fills it on the next read.
    /// </summary>
    private static ManufacturersViewModel _manufacturersViewModel;
    private static CalculationsViewModel _calculationsViewModel;
    private static MainViewModel _mainViewModel;
    private static InstalledViewModel _installedViewModel;
    /// <summary>
    /// A second InstalledViewModel kept apart from _installedViewModel. The two differ only in the
    /// search text and help topic given when each is created.
    /// </summary>
    private static InstalledViewModel _installedMonitoredViewModel;
    private static FiltersViewModel _filtersViewModel;
    private static InstalledFiltersViewModel _installedFiltersViewModel;
    /// <summary>
    /// Same split as the two installed view models: one type, two instances, told apart only by
    /// their product status filter settings.
    /// </summary>
    private static InstalledFiltersViewModel _installedMonitoredFiltersViewModel;
    /// <summary>
    /// Three separate DashboardViewModel instances built the same way. They hold independent state,
    /// and which one a page gets depends only on the property it reads.
    /// </summary>
    private static DashboardViewModel _dashboardComplianceViewModel;
    private static DashboardViewModel _dashboardAuditsViewModel;
    private static DashboardViewModel _dashboardLicenseOptimizationViewModel;
    private static DatePickerViewModel _datePickerViewModel;
    private static IProductDetailsViewModel _productDetailsViewModel;
    private static WebProductDetailsViewModel _webProductDetailsViewModel;
    private static ProductGroupViewModel _productGroupViewModel;
    private static ManufacturerGroupViewModel _manufacturerGroupViewModel;
    private static AddToExistingProductGroupViewModel _addToExistingProductGroupViewModel;
    private static RemoveFromExistingProductGroupViewModel _removeFromExistingProductGroupViewModel;
    private static ConfirmDeleteProductDialogViewModel _confirmDeleteProductDialogViewModel;
    private static LicensesViewModel _licensesViewModel;
    private static LicenseFiltersViewModel _licenseFiltersViewModel;
    private static LicenseDetailsViewModel _licenseDetailsViewModel;
    private static ComputerGroupsViewModel _computerGroupsViewModel;
    private static AddFileDialogViewModel _addFileDialogViewModel;
    private static LicenseImportResultsViewModel _licenseImportResultsViewModel;
    private static AddEditComputerGroupViewModel _addEditComputerGroupViewModel;
    private static SelectQueryViewModel _selectQueryViewModel;
    private static ReclamationsViewModel _reclamationsViewModel;
    /// <summary>
    /// Filled only by LicenseReclamationDefaultsViewModelStatic, which creates it inline rather
    /// than through a Create method.
    /// </summary>
    private static ILicenseReclamationDefaultsViewModel _licenseReclamationDefaultsViewModel;
    private static AllocationsViewModel _allocationsViewModel;

    #endregion

    #region Constructor

    /// <summary>
    /// The runtime runs this once, before the first use of any member of the class. If it throws,
    /// the runtime raises a TypeInitializationException and every later use of the class fails the
    /// same way, so anything here that can fail, such as reading Globals, affects the whole UI.
    /// </summary>
    static ViewModelLocator()
    {

      // Design surfaces and tests get a container with no network setup. The early return leaves
      // both base addresses null and does not create the filters view model; that view model is
      // then built lazily on first read.
      if (ViewModelBase.IsInDesignModeStatic || Globals.Instance.IsTest)
      {
        {
          Container = new UnityContainer();

          // An InjectionConstructor with no arguments makes Unity call each client's parameterless
          // constructor instead of the one with the most parameters. The container therefore never
          // tries to resolve a binding or endpoint address for these registrations.
          Container.RegisterType<IInventoryService, InventoryServiceClient>(new InjectionConstructor());
          Container.RegisterType<ILoggingService, LoggingServiceClient>(new InjectionConstructor());
          Container.RegisterType<IAdministrationService, AdministrationServiceClient>(new InjectionConstructor());
          Container.RegisterType<ILicensingService, LicensingServiceClient>(new InjectionConstructor());
          // One FakeLogger instance is returned for every ILogger resolve in design or test mode.
          Container.RegisterInstance<ILogger>(new FakeLogger());
          Container.RegisterType<IControlFactory, ControlFactory>();
        }

        return;
      }


      // One binding object is shared by all five service clients below, so any change here applies
      // to each of them. Buffer and message limits are set to Int32.MaxValue so large responses
      // are not cut off. new TimeSpan(0, 0, 20, 0) reads as days, hours, minutes, seconds, so each
      // timeout is 20 minutes.
      var serviceBasicHttpBinding = new BasicHttpBinding
      {
        MaxBufferSize = Int32.MaxValue,
        MaxReceivedMessageSize = Int32.MaxValue,
        OpenTimeout = new TimeSpan(0, 0, 20, 0),
        SendTimeout = new TimeSpan(0, 0, 20, 0),
        ReceiveTimeout = new TimeSpan(0, 0, 20, 0)
      };
      var stringBuilder = new StringBuilder();
      // The https scheme matches the Transport security mode set below. With that mode WCF
      // requires an https address, so the two must be changed together.
      stringBuilder.Append("https");

      serviceBasicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;

      stringBuilder.Append("://");
      // CoreName is appended as it stands. Both paths below begin with a slash, so a CoreName
      // ending in a slash would produce a doubled slash in every address.
      stringBuilder.Append(Globals.Instance.CoreName);
      // Adding a string to the StringBuilder calls its ToString and leaves the builder unchanged.
      // That lets the same scheme-and-host prefix be reused for the reporting address on the next
      // line, so the two addresses differ only in their path.
      serviceBaseAddress = stringBuilder + "/cyvivia/sam/samserver/";

      reportingBaseAddress = stringBuilder + "/cyvivia/sam/samwebconsole/";
      // Appends the report page path to the web console base, giving the address of a single page.
      reportingBaseAddress += "Reporting/GetReport.aspx";

      // Container is always null at this point, because any use of its setter would first run this
      // constructor. Registrations therefore start from an empty container.
      Container = new UnityContainer();

      // The authentication token is read once, here, and handed to a single behavior instance. The
      // inventory, licensing, administration and advisor clients below all share that instance.
      var authHeaderBehavior = new AuthHeaderInjectionBehavior(Globals.Instance.AuthenticationToken);

      // Each endpoint is the service base address plus the .svc file name. RegisterInstance makes
      // every resolve of the interface return this same client object, so all view models share
      // one client per service.
      var inventoryServiceClient = new InventoryServiceClient(serviceBasicHttpBinding, new EndpointAddress(serviceBaseAddress + "InventoryService.svc"));
      // Endpoint behaviors have to be in place before the client opens its channel. Adding them
      // right after construction, before anything can use the client, meets that rule.
      inventoryServiceClient.ChannelFactory.Endpoint.Behaviors.Add(authHeaderBehavior);
      Container.RegisterInstance<IInventoryService>(inventoryServiceClient);

      var licensingServiceClient = new LicensingServiceClient(serviceBasicHttpBinding, new EndpointAddress(serviceBaseAddress + "LicensingService.svc"));
      licensingServiceClient.ChannelFactory.Endpoint.Behaviors.Add(authHeaderBehavior);
      Container.RegisterInstance<ILicensingService>(licensingServiceClient);

      var administrationServiceClient = new AdministrationServiceClient(serviceBasicHttpBinding, new EndpointAddress(serviceBaseAddress + "AdministrationService.svc"));
      administrationServiceClient.ChannelFactory.Endpoint.Behaviors.Add(authHeaderBehavior);
      Container.RegisterInstance<IAdministrationService>(administrationServiceClient);

      var advisorServiceClient = new AdvisorServiceClient(serviceBasicHttpBinding, new EndpointAddress(serviceBaseAddress + "AdvisorService.svc"));
      advisorServiceClient.ChannelFactory.Endpoint.Behaviors.Add(authHeaderBehavior);
      Container.RegisterInstance<IAdvisorService>(advisorServiceClient);

      // Built on the same binding, but this client gets no auth header behavior, unlike the four
      // clients above.
      var logClient = new LoggingServiceClient(serviceBasicHttpBinding, new EndpointAddress(serviceBaseAddress + "LoggingService.svc"));
      Container.RegisterInstance<ILoggingService>(logClient);

      var bindingElements = new List<BindingElement>();
      var binaryMessageEncodingBindingElement = new BinaryMessageEncodingBindingElement();
      bindingElements.Add(binaryMessageEncodingBindingElement);
      var httpTransportBindingElement = new HttpTransportBindingElement
      {
        MaxBufferSize = Int32.MaxValue,
        MaxReceivedMessageSize = Int32.MaxValue
      };
      bindingElements.Add(httpTransportBindingElement);

      // Registered after the service clients, so the container handed to Logger already holds the
      // ILoggingService registration. A single Logger instance serves every ILogger resolve.
      Container.RegisterInstance<ILogger>(new Logger(Container));

      // RegisterType without a lifetime manager makes Unity build a new object on each resolve.
      // The control factory, panel managers, dialogs and views registered from here on are
      // therefore not shared, unlike the service clients and logger.
      Container.RegisterType<IControlFactory, ControlFactory>();

      Container.RegisterType<IProductDetailsPanelManager, ProductDetailsPanelManager>();
      Container.RegisterType<IWebProductDetailsPanelManager, WebProductDetailsPanelManager>();
      // Any resolve of IDialog from this container yields an AddFileDialog. Another dialog type
      // registered under IDialog would replace this mapping for every caller.
      Container.RegisterType<IDialog, AddFileDialog>();
      Container.RegisterType<ILicenseImportResultsView, LicenseImportResultsView>();
      Container.RegisterType<IProductGroupPanelManager, ProductGroupPanelManager>();

      // Both the interface and the implementation are named through the Views.Administration
      // namespace.
      Container.RegisterType<Views.Administration.IManufacturerGroupPanelManager, Views.Administration.ManufacturerGroupPanelManager>();

      Container.RegisterType<IRemoveFromExistingManufacturerGroupViewModel, RemoveFromExistingManufacturerGroupViewModel>();

      Container.RegisterType<ISelectSingleObjectDialog, SelectSingleObjectDialog>();

      // CreateProductDetailsViewModel resolves this mapping. Because it is a type registration,
      // each resolve builds a new ProductDetailsViewModel, and sharing comes only from the locator
      // caching the result.
      Container.RegisterType<IProductDetailsViewModel, ProductDetailsViewModel>();

      // Created eagerly as the last step, after every registration is in place, because its
      // constructor receives the container.
      CreateFiltersViewModel();
    }

    /// <summary>
    /// Clears 26 view models, the main one first, calling each Cleanup and dropping the reference;
    /// the next read of any of them builds a new instance. The import results, add/edit computer
    /// group, select query, reclamation defaults and email settings view models are not in this
    /// list. They outlive this call until their own Clear method runs.
    /// </summary>
    public static void Cleanup()
    {
      ClearMainViewModel();
      ClearInstalledViewModel();
      ClearInstalledMonitoredViewModel();
      // After this, the filters view model is no longer present from startup. It is rebuilt lazily
      // the next time FiltersViewModelStatic is read.
      ClearFiltersViewModel();
      ClearInstalledFiltersViewModel();
      ClearInstalledMonitoredFiltersViewModel();
      ClearDatePickerViewModel();
      ClearProductDetailsViewModel();
      ClearWebProductDetailsViewModel();
      ClearProductGroupViewModel();
      ClearManufacturerGroupViewModel();
      ClearAddToExistingProductGroupDialogViewModel();
      ClearRemoveFromExistingProductGroupViewModel();
      ClearConfirmDeleteProductDialogViewModel();
      ClearLicensesViewModel();
      ClearLicenseFiltersViewModel();
      ClearLicenseDetailsViewModel();
      ClearAddFileDialogViewModel();
      ClearComputerGroupsViewModel();
      ClearCalculationsViewModel();
      ClearManufacturersViewModel();
      ClearReclamationsViewModel();
      ClearAllocationsViewModel();
      ClearDashboardAuditsViewModel();
      ClearDashboardComplianceViewModel();
      ClearDashboardLicenseOptimizationViewModel();
    }

    /// <summary>
    /// Null in design or test mode, because the static constructor returns before setting it.
    /// Callers building service addresses outside the container depend on the non-design path.
    /// </summary>
    public static string ServiceBaseAddress
    {
      get
      {
        return serviceBaseAddress;
      }
    }

    /// <summary>
    /// Null under the same conditions as ServiceBaseAddress.
    /// </summary>
    public static string ReportingBaseAddress
    {
      get
      {
        return reportingBaseAddress;
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// The first read creates the view model, and later reads return the cached one until
    /// ClearManufacturersViewModel resets it. Every view model below has the same shape: static
    /// getter, instance wrapper, Clear and Create.
    /// </summary>
    public static ManufacturersViewModel ManufacturersViewModelStatic
    {
      get
      {
        if (_manufacturersViewModel == null)
        {
          CreateManufacturersViewModel();
        }
        return _manufacturersViewModel;
      }
    }


    /// <summary>
    /// Instance wrapper so bindings on a locator instance reach the shared static view model.
    /// </summary>
    public ManufacturersViewModel ManufacturersViewModel
    {
      get
      {
        return ManufacturersViewModelStatic;
      }
    }

    /// <summary>
    /// Calls Cleanup before nulling the field. If Cleanup throws, the field keeps the old instance
    /// and the next read returns it again.
    /// </summary>
    public static void ClearManufacturersViewModel()
    {
      if (_manufacturersViewModel != null)
      {
        _manufacturersViewModel.Cleanup();
        _manufacturersViewModel = null;
      }
    }

    /// <summary>
    /// Does nothing when an instance already exists, so a second call never replaces a live view
    /// model. The help topic is set by the object initializer after the constructor has run.
    /// </summary>
    public static void CreateManufacturersViewModel()
    {
      if (_manufacturersViewModel == null)
      {
        _manufacturersViewModel = new ManufacturersViewModel(Container){PageHelpTopic=StringResources.HelpManufacturersView};
      }
    }


    public static CalculationsViewModel CalculationsViewModelStatic
    {
      get
      {
        if (_calculationsViewModel == null)
        {
          CreateCalculationsViewModel();
        }
        return _calculationsViewModel;
      }
    }


    public CalculationsViewModel CalculationsViewModel
    {
      get
      {
        return CalculationsViewModelStatic;
      }
    }

    public static void ClearCalculationsViewModel()
    {
      if (_calculationsViewModel != null)
      {
        _calculationsViewModel.Cleanup();
        _calculationsViewModel = null;
      }
    }

    public static void CreateCalculationsViewModel()
    {
      if (_calculationsViewModel == null)
      {
        // Built without the container, unlike most view models here.
        _calculationsViewModel = new CalculationsViewModel(){PageHelpTopic=StringResources.HelpCalculationsView};
      }
    }


    public static MainViewModel MainViewModelStatic
    {
      get
      {
        if (_mainViewModel == null)
        {
          CreateMainViewModel();
        }
        return _mainViewModel;
      }
    }


    public MainViewModel MainViewModel
    {
      get
      {
        return MainViewModelStatic;
      }
    }

    public static void ClearMainViewModel()
    {
      if (_mainViewModel != null)
      {
        _mainViewModel.Cleanup();
        _mainViewModel = null;
      }
    }

    public static void CreateMainViewModel()
    {
      if (_mainViewModel == null)
      {
        // No help topic is set here, unlike the page view models that get one from
        // StringResources.
        _mainViewModel = new MainViewModel(Container);
      }
    }


    public static InstalledViewModel InstalledViewModelStatic
    {
      get
      {
        if (_installedViewModel == null)
        {
          CreateInstalledViewModel();
        }
        return _installedViewModel;
      }
    }

    public InstalledViewModel InstalledViewModel
    {
      get
      {
        return InstalledViewModelStatic;
      }
    }

    public static void ClearInstalledViewModel()
    {
      if (_installedViewModel != null)
      {
        _installedViewModel.Cleanup();
        _installedViewModel = null;
      }
    }

    public static void CreateInstalledViewModel()
    {
      if (_installedViewModel == null)
      {
        // Both SearchText and PageHelpTopic come from string resources. The monitored variant
        // below uses the same constructor with the monitored text and topic; that pair is the only
        // difference between the two instances.
        _installedViewModel = new InstalledViewModel(Container)
                                {
                                  SearchText = StringResources.SearchInstalledText,
                                  PageHelpTopic=StringResources.HelpAllInstalledProductsView
                                };
      }
    }


    public static InstalledViewModel InstalledMonitoredViewModelStatic
    {
      get
      {
        if (_installedMonitoredViewModel == null)
        {
          CreateInstalledMonitoredViewModel();
        }
        return _installedMonitoredViewModel;
      }
    }

    public InstalledViewModel InstalledMonitoredViewModel
    {
      get
      {
        return InstalledMonitoredViewModelStatic;
      }
    }

    public static void ClearInstalledMonitoredViewModel()
    {
      if (_installedMonitoredViewModel != null)
      {
        _installedMonitoredViewModel.Cleanup();
        _installedMonitoredViewModel = null;
      }
    }

    public static void CreateInstalledMonitoredViewModel()
    {
      if (_installedMonitoredViewModel == null)
      {
        // Shares the type of _installedViewModel but is cached, cleared and rebuilt separately, so
        // filtering or selection in one does not carry into the other through this class.
        _installedMonitoredViewModel = new InstalledViewModel(Container)
                                         {
                                           SearchText = StringResources.SearchMonitoredText,
                                           PageHelpTopic=StringResources.HelpMonitoredView
                                         };
      }
    }


    public static FiltersViewModel FiltersViewModelStatic
    {
      get
      {
        if (_filtersViewModel == null)
        {
          CreateFiltersViewModel();
        }
        return _filtersViewModel;
      }
    }


    public FiltersViewModel FiltersViewModel
    {
      get
      {
        return FiltersViewModelStatic;
      }
    }

    public static void ClearFiltersViewModel()
    {
      if (_filtersViewModel != null)
      {
        _filtersViewModel.Cleanup();
        _filtersViewModel = null;
      }
    }

    public static void CreateFiltersViewModel()
    {
      if (_filtersViewModel == null)
      {
        _filtersViewModel = new FiltersViewModel(Container);
      }
    }


    public static InstalledFiltersViewModel InstalledFiltersViewModelStatic
    {
      get
      {
        if (_installedFiltersViewModel == null)
        {
          CreateInstalledFiltersViewModel();
        }
        return _installedFiltersViewModel;
      }
    }


    public InstalledFiltersViewModel InstalledFiltersViewModel
    {
      get
      {
        return InstalledFiltersViewModelStatic;
      }
    }

    public static void ClearInstalledFiltersViewModel()
    {
      if (_installedFiltersViewModel != null)
      {
        _installedFiltersViewModel.Cleanup();
        _installedFiltersViewModel = null;
      }
    }

    public static void CreateInstalledFiltersViewModel()
    {
      if (_installedFiltersViewModel == null)
      {
        // Built without the container. The nested initializer TheProductStatusFilterViewModel = {
        // ... } sets properties on the object the getter already returns rather than assigning a
        // new one, so that object must exist once construction ends. This instance starts with
        // monitored, discovered and ignored products all shown.
        _installedFiltersViewModel = new InstalledFiltersViewModel
                                       {
                                         TheProductStatusFilterViewModel = { ShowMonitored = true, ShowDiscovered = true, ShowIgnored = true },
                                         SearchText = StringResources.SearchInstalledText
                                       };
      }
    }


    public static InstalledFiltersViewModel InstalledMonitoredFiltersViewModelStatic
    {
      get
      {
        if (_installedMonitoredFiltersViewModel == null)
        {
          CreateInstalledMonitoredFiltersViewModel();
        }
        return _installedMonitoredFiltersViewModel;
      }
    }


    public InstalledFiltersViewModel InstalledMonitoredFiltersViewModel
    {
      get
      {
        return InstalledMonitoredFiltersViewModelStatic;
      }
    }

    public static void ClearInstalledMonitoredFiltersViewModel()
    {
      if (_installedMonitoredFiltersViewModel != null)
      {
        _installedMonitoredFiltersViewModel.Cleanup();
        _installedMonitoredFiltersViewModel = null;
      }
    }

    public static void CreateInstalledMonitoredFiltersViewModel()
    {
      if (_installedMonitoredFiltersViewModel == null)
      {
        // Same nested initializer as above, but only the monitored status is switched on.
        // Discovered and ignored products start hidden.
        _installedMonitoredFiltersViewModel = new InstalledFiltersViewModel
        {
          TheProductStatusFilterViewModel = { ShowMonitored = true, ShowDiscovered = false, ShowIgnored = false },
          SearchText = StringResources.SearchMonitoredText
        };
      }
    }


    public static DashboardViewModel DashboardComplianceViewModelStatic
    {
      get
      {
        if (_dashboardComplianceViewModel == null)
        {
          CreateDashboardComplianceViewModel();
        }
        return _dashboardComplianceViewModel;
      }
    }

    public DashboardViewModel DashboardComplianceViewModel
    {
      get
      {
        return DashboardComplianceViewModelStatic;
      }
    }

    public static void ClearDashboardComplianceViewModel()
    {
      if (_dashboardComplianceViewModel != null)
      {
        _dashboardComplianceViewModel.Cleanup();
        _dashboardComplianceViewModel = null;
      }
    }

    public static void CreateDashboardComplianceViewModel()
    {
      if (_dashboardComplianceViewModel == null)
      {
        // All three dashboard view models are constructed identically. Each Create method fills
        // only its own field, so clearing one leaves the other two alive.
        _dashboardComplianceViewModel = new DashboardViewModel(Container);
      }
    }

    public static DashboardViewModel DashboardAuditsViewModelStatic
    {
      get
      {
        if (_dashboardAuditsViewModel == null)
        {
          CreateDashboardAuditsViewModel();
        }
        return _dashboardAuditsViewModel;
      }
    }

    public DashboardViewModel DashboardAuditsViewModel
    {
      get
      {
        return DashboardAuditsViewModelStatic;
      }
    }

    public static void ClearDashboardAuditsViewModel()
    {
      if (_dashboardAuditsViewModel != null)
      {
        _dashboardAuditsViewModel.Cleanup();
        _dashboardAuditsViewModel = null;
      }
    }

    public static void CreateDashboardAuditsViewModel()
    {
      if (_dashboardAuditsViewModel == null)
      {
        _dashboardAuditsViewModel = new DashboardViewModel(Container);
      }
    }

    public static DashboardViewModel DashboardLicenseOptimizationViewModelStatic
    {
      get
      {
        if (_dashboardLicenseOptimizationViewModel == null)
        {
          CreateDashboardLicenseOptimizationViewModel();
        }
        return _dashboardLicenseOptimizationViewModel;
      }
    }

    public DashboardViewModel DashboardLicenseOptimizationViewModel
    {
      get { return DashboardLicenseOptimizationViewModelStatic; }
    }

    public static void ClearDashboardLicenseOptimizationViewModel()
    {
      if (_dashboardLicenseOptimizationViewModel != null)
      {
        _dashboardLicenseOptimizationViewModel.Cleanup();
        _dashboardLicenseOptimizationViewModel = null;
      }
    }

    public static void CreateDashboardLicenseOptimizationViewModel()
    {
      if (_dashboardLicenseOptimizationViewModel == null)
      {
        _dashboardLicenseOptimizationViewModel = new DashboardViewModel(Container);
      }
    }

    
    public static DatePickerViewModel DatePickerViewModelStatic
    {
      get
      {
        if (_datePickerViewModel == null)
        {
          CreateDatePickerViewModel();
        }
        return _datePickerViewModel;
      }
    }


    public DatePickerViewModel DatePickerViewModel
    {
      get
      {
        return DatePickerViewModelStatic;
      }
    }

    public static void ClearDatePickerViewModel()
    {
      if (_datePickerViewModel != null)
      {
        _datePickerViewModel.Cleanup();
        _datePickerViewModel = null;
      }
    }

    public static void CreateDatePickerViewModel()
    {
      if (_datePickerViewModel == null)
      {
        // Parameterless; the date picker takes nothing from the container.
        _datePickerViewModel = new DatePickerViewModel();
      }
    }


    public static IProductDetailsViewModel ProductDetailsViewModelStatic
    {
      get
      {
        if (_productDetailsViewModel == null)
        {
          CreateProductDetailsViewModel();
        }
        return _productDetailsViewModel;
      }
    }


    public IProductDetailsViewModel ProductDetailsViewModel
    {
      get
      {
        return ProductDetailsViewModelStatic;
      }
    }

    /// <summary>
    /// Unlike the other Clear methods, the finally block drops the reference even when Cleanup
    /// throws. The next read then builds a new instance, while the exception still reaches the
    /// caller.
    /// </summary>
    public static void ClearProductDetailsViewModel()
    {
      if (_productDetailsViewModel != null)
      {
        try
        {
          _productDetailsViewModel.Cleanup();
        }
        finally
        {
          _productDetailsViewModel = null;
        }
      }
    }

    public static void CreateProductDetailsViewModel()
    {
      if (_productDetailsViewModel == null)
      {
        // Resolved from the container instead of built directly, so the type created depends on
        // the IProductDetailsViewModel registration. On the non-design path that registration is
        // ProductDetailsViewModel.
        _productDetailsViewModel = Container.Resolve<IProductDetailsViewModel>();
      }
    }


    public static WebProductDetailsViewModel WebProductDetailsViewModelStatic
    {
      get
      {
        if (_webProductDetailsViewModel == null)
        {
          CreateWebProductDetailsViewModel();
        }
        return _webProductDetailsViewModel;
      }
    }


    public WebProductDetailsViewModel WebProductDetailsViewModel
    {
      get
      {
        return WebProductDetailsViewModelStatic;
      }
    }

    public static void ClearWebProductDetailsViewModel()
    {
      if (_webProductDetailsViewModel != null)
      {
        _webProductDetailsViewModel.Cleanup();
        _webProductDetailsViewModel = null;
      }
    }

    public static void CreateWebProductDetailsViewModel()
    {
      if (_webProductDetailsViewModel == null)
      {
        // Constructed directly with the container rather than resolved, so its concrete type is
        // fixed here.
        _webProductDetailsViewModel = new WebProductDetailsViewModel(Container);
      }
    }

    public static ProductGroupViewModel ProductGroupViewModelStatic
    {
      get
      {
        if (_productGroupViewModel == null)
        {
          CreateProductGroupViewModel();
        }
        return _productGroupViewModel;
      }
    }


    public ProductGroupViewModel ProductGroupViewModel
    {
      get
      {
        return ProductGroupViewModelStatic;
      }
    }

    public static void ClearProductGroupViewModel()
    {
      if (_productGroupViewModel != null)
      {
        _productGroupViewModel.Cleanup();
        _productGroupViewModel = null;
      }
    }

    public static void CreateProductGroupViewModel()
    {
      if (_productGroupViewModel == null)
      {
        _productGroupViewModel = new ProductGroupViewModel(Container);
      }
    }

    public static ManufacturerGroupViewModel ManufacturerGroupViewModelStatic
    {
      get
      {
        if (_manufacturerGroupViewModel == null)
        {
          CreateManufacturerGroupViewModel();
        }
        return _manufacturerGroupViewModel;
      }
    }


    public ManufacturerGroupViewModel ManufacturerGroupViewModel
    {
      get
      {
        return ManufacturerGroupViewModelStatic;
      }
    }

    public static void ClearManufacturerGroupViewModel()
    {
      if (_manufacturerGroupViewModel != null)
      {
        _manufacturerGroupViewModel.Cleanup();
        _manufacturerGroupViewModel = null;
      }
    }

    public static void CreateManufacturerGroupViewModel()
    {
      if (_manufacturerGroupViewModel == null)
      {
        _manufacturerGroupViewModel = new ManufacturerGroupViewModel(Container);
      }
    }

    public static AddToExistingProductGroupViewModel AddToExistingProductGroupViewModelStatic
    {
      get
      {
        if (_addToExistingProductGroupViewModel == null)
        {
          // The Create and Clear methods for this view model carry "Dialog" in their names while
          // the property and field do not. All of them act on the same cached instance.
          CreateAddToExistingProductGroupDialogViewModel();
        }
        return _addToExistingProductGroupViewModel;
      }
    }


    public AddToExistingProductGroupViewModel AddToExistingProductGroupViewModel
    {
      get
      {
        return AddToExistingProductGroupViewModelStatic;
      }
    }

    public static void ClearAddToExistingProductGroupDialogViewModel()
    {
      if (_addToExistingProductGroupViewModel != null)
      {
        _addToExistingProductGroupViewModel.Cleanup();
        _addToExistingProductGroupViewModel = null;
      }
    }

    public static void CreateAddToExistingProductGroupDialogViewModel()
    {
      if (_addToExistingProductGroupViewModel == null)
      {
        _addToExistingProductGroupViewModel = new AddToExistingProductGroupViewModel(Container);
      }
    }

    public static RemoveFromExistingProductGroupViewModel RemoveFromExistingProductGroupViewModelStatic
    {
      get
      {
        if (_removeFromExistingProductGroupViewModel == null)
        {
          CreateRemoveFromExistingProductGroupViewModel();
        }
        return _removeFromExistingProductGroupViewModel;
      }
    }


    public RemoveFromExistingProductGroupViewModel RemoveFromExistingProductGroupViewModel
    {
      get
      {
        return RemoveFromExistingProductGroupViewModelStatic;
      }
    }

    public static void ClearRemoveFromExistingProductGroupViewModel()
    {
      if (_removeFromExistingProductGroupViewModel != null)
      {
        _removeFromExistingProductGroupViewModel.Cleanup();
        _removeFromExistingProductGroupViewModel = null;
      }
    }

    public static void CreateRemoveFromExistingProductGroupViewModel()
    {
      if (_removeFromExistingProductGroupViewModel == null)
      {
        _removeFromExistingProductGroupViewModel = new RemoveFromExistingProductGroupViewModel(Container);
      }
    }

    public static ConfirmDeleteProductDialogViewModel ConfirmDeleteProductDialogViewModelStatic
    {
      get
      {
        if (_confirmDeleteProductDialogViewModel == null)
        {
          CreateConfirmDeleteProductDialogViewModel();
        }
        return _confirmDeleteProductDialogViewModel;
      }
    }


    public ConfirmDeleteProductDialogViewModel ConfirmDeleteProductDialogViewModel
    {
      get
      {
        return ConfirmDeleteProductDialogViewModelStatic;
      }
    }

    public static void ClearConfirmDeleteProductDialogViewModel()
    {
      if (_confirmDeleteProductDialogViewModel != null)
      {
        _confirmDeleteProductDialogViewModel.Cleanup();
        _confirmDeleteProductDialogViewModel = null;
      }
    }

    public static void CreateConfirmDeleteProductDialogViewModel()
    {
      if (_confirmDeleteProductDialogViewModel == null)
      {
        // Cached like a page view model even though it backs a dialog, so its state lasts between
        // dialog openings until it is cleared.
        _confirmDeleteProductDialogViewModel = new ConfirmDeleteProductDialogViewModel(Container);
      }
    }

    public static LicensesViewModel LicensesViewModelStatic
    {
      get
      {
        if (_licensesViewModel == null)
        {
          CreateLicensesViewModel();
        }
        return _licensesViewModel;
      }
    }


    public LicensesViewModel LicensesViewModel
    {
      get
      {
        return LicensesViewModelStatic;
      }
    }

    public static void ClearLicensesViewModel()
    {
      if (_licensesViewModel != null)
      {
        _licensesViewModel.Cleanup();
        _licensesViewModel = null;
      }
    }

    public static void CreateLicensesViewModel()
    {
      if (_licensesViewModel == null)
      {
        // Help topic set after construction, as for the other page-level view models.
        _licensesViewModel = new LicensesViewModel(Container){PageHelpTopic=StringResources.HelpLicensesView};
      }
    }

    public static LicenseFiltersViewModel LicenseFiltersViewModelStatic
    {
      get
      {
        if (_licenseFiltersViewModel == null)
        {
          CreateLicenseFiltersViewModel();
        }
        return _licenseFiltersViewModel;
      }
    }


    public LicenseFiltersViewModel LicenseFiltersViewModel
    {
      get
      {
        return LicenseFiltersViewModelStatic;
      }
    }

    public static void ClearLicenseFiltersViewModel()
    {
      if (_licenseFiltersViewModel != null)
      {
        _licenseFiltersViewModel.Cleanup();
        _licenseFiltersViewModel = null;
      }
    }

    public static void CreateLicenseFiltersViewModel()
    {
      if (_licenseFiltersViewModel == null)
      {
        // Parameterless, like the date picker and calculations view models.
        _licenseFiltersViewModel = new LicenseFiltersViewModel();
      }
    }

    public static LicenseDetailsViewModel LicenseDetailsViewModelStatic
    {
      get
      {
        if (_licenseDetailsViewModel == null)
        {
          CreateLicenseDetailsViewModel();
        }
        return _licenseDetailsViewModel;
      }
    }


    public LicenseDetailsViewModel LicenseDetailsViewModel
    {
      get
      {
        return LicenseDetailsViewModelStatic;
      }
    }

    public static void ClearLicenseDetailsViewModel()
    {
      if (_licenseDetailsViewModel != null)
      {
        _licenseDetailsViewModel.Cleanup();
        _licenseDetailsViewModel = null;
      }
    }

    public static void CreateLicenseDetailsViewModel()
    {
      if (_licenseDetailsViewModel == null)
      {
        _licenseDetailsViewModel = new LicenseDetailsViewModel(Container);
      }
    }

    public static ComputerGroupsViewModel ComputerGroupsViewModelStatic
    {
      get
      {
        if (_computerGroupsViewModel == null)
        {
          CreateComputerGroupsViewModel();
        }
        return _computerGroupsViewModel;
      }
    }


    public ComputerGroupsViewModel ComputerGroupsViewModel
    {
      get
      {
        return ComputerGroupsViewModelStatic;
      }
    }

    public static void ClearComputerGroupsViewModel()
    {
      if (_computerGroupsViewModel != null)
      {
        _computerGroupsViewModel.Cleanup();
        _computerGroupsViewModel = null;
      }
    }

    public static void CreateComputerGroupsViewModel()
    {
      if (_computerGroupsViewModel == null)
      {
        // Help topic comes from the computer groups entry in StringResources.
        _computerGroupsViewModel = new ComputerGroupsViewModel(Container){PageHelpTopic=StringResources.HelpComputerGroupsView};
      }
    }

    public static AddFileDialogViewModel AddFileDialogViewModelStatic
    {
      get
      {
        if (_addFileDialogViewModel == null)
        {
          CreateAddFileDialogViewModel();
        }
        return _addFileDialogViewModel;
      }
    }


    public AddFileDialogViewModel AddFileDialogViewModel
    {
      get
      {
        return AddFileDialogViewModelStatic;
      }
    }

    public static void ClearAddFileDialogViewModel()
    {
      if (_addFileDialogViewModel != null)
      {
        _addFileDialogViewModel.Cleanup();
        _addFileDialogViewModel = null;
      }
    }

    public static void CreateAddFileDialogViewModel()
    {
      if (_addFileDialogViewModel == null)
      {
        // One cached instance backs the add-file dialog each time it is shown, until
        // ClearAddFileDialogViewModel runs.
        _addFileDialogViewModel = new AddFileDialogViewModel(Container);
      }
    }

    public static LicenseImportResultsViewModel LicenseImportResultsViewModelStatic
    {
      get
      {
        if (_licenseImportResultsViewModel == null)
        {
          CreateLicenseImportResultsViewModel();
        }
        return _licenseImportResultsViewModel;
      }
    }


    public LicenseImportResultsViewModel LicenseImportResultsViewModel
    {
      get
      {
        return LicenseImportResultsViewModelStatic;
      }
    }

    /// <summary>
    /// Not called from Cleanup; this instance lasts until this method is called directly.
    /// </summary>
    public static void ClearLicenseImportResultsViewModel()
    {
      if (_licenseImportResultsViewModel != null)
      {
        _licenseImportResultsViewModel.Cleanup();
        _licenseImportResultsViewModel = null;
      }
    }

    public static void CreateLicenseImportResultsViewModel()
    {
      if (_licenseImportResultsViewModel == null)
      {
        _licenseImportResultsViewModel = new LicenseImportResultsViewModel(Container);
      }
    }
    
    
    public static AddEditComputerGroupViewModel AddEditComputerGroupViewModelStatic
    {
      get
      {
        if (_addEditComputerGroupViewModel == null)
        {
          CreateAddEditComputerGroupViewModel();
        }
        return _addEditComputerGroupViewModel;
      }
    }


    public AddEditComputerGroupViewModel AddEditComputerGroupViewModel
    {
      get
      {
        return AddEditComputerGroupViewModelStatic;
      }
    }

    /// <summary>
    /// Not called from Cleanup, so the add/edit computer group view model outlives a full Cleanup.
    /// </summary>
    public static void ClearAddEditComputerGroupViewModel()
    {
      if (_addEditComputerGroupViewModel != null)
      {
        _addEditComputerGroupViewModel.Cleanup();
        _addEditComputerGroupViewModel = null;
      }
    }

    public static void CreateAddEditComputerGroupViewModel()
    {
      if (_addEditComputerGroupViewModel == null)
      {
        _addEditComputerGroupViewModel = new AddEditComputerGroupViewModel(Container);
      }
    }
    
    public static SelectQueryViewModel SelectQueryViewModelStatic
    {
      get
      {
        if (_selectQueryViewModel == null)
        {
          CreateSelectQueryViewModel();
        }
        return _selectQueryViewModel;
      }
    }


    public SelectQueryViewModel SelectQueryViewModel
    {
      get
      {
        return SelectQueryViewModelStatic;
      }
    }

    /// <summary>
    /// Not called from Cleanup either; the select query view model persists until this runs.
    /// </summary>
    public static void ClearSelectQueryViewModel()
    {
      if (_selectQueryViewModel != null)
      {
        _selectQueryViewModel.Cleanup();
        _selectQueryViewModel = null;
      }
    }

    public static void CreateSelectQueryViewModel()
    {
      if (_selectQueryViewModel == null)
      {
        _selectQueryViewModel = new SelectQueryViewModel(Container);
      }
    }

    public static ReclamationsViewModel ReclamationsViewModelStatic
    {
      get
      {
        if (_reclamationsViewModel == null)
        {
          CreateReclamationsViewModel();
        }
        return _reclamationsViewModel;
      }
    }

    /// <summary>
    /// The ?? with an assignment creates and caches in one expression: the first read builds the
    /// view model with its help topic, and later reads return the cached one. This view model has
    /// no Create method and no instance wrapper, so bindings on a locator instance cannot reach it.
    /// </summary>
    public static ILicenseReclamationDefaultsViewModel LicenseReclamationDefaultsViewModelStatic
    {
      get
      {
        return _licenseReclamationDefaultsViewModel ?? (_licenseReclamationDefaultsViewModel = new LicenseReclamationDefaultsViewModel{PageHelpTopic = StringResources.HelpLicenseReclamationDefaultsView});
      }
    }

    public ReclamationsViewModel ReclamationsViewModel
    {
      get
      {
        return ReclamationsViewModelStatic;
      }
    }

    public static void ClearReclamationsViewModel()
    {
      if (_reclamationsViewModel != null)
      {
        _reclamationsViewModel.Cleanup();
        _reclamationsViewModel = null;
      }
    }

    /// <summary>
    /// Not called from Cleanup. After this runs, the next read of
    /// LicenseReclamationDefaultsViewModelStatic builds a new instance.
    /// </summary>
    public static void ClearLicenseReclamationDefaultsViewModel()
    {
      if (_licenseReclamationDefaultsViewModel != null)
      {
        _licenseReclamationDefaultsViewModel.Cleanup();
        _licenseReclamationDefaultsViewModel = null;
      }
    }

    public static void CreateReclamationsViewModel()
    {
      if (_reclamationsViewModel == null)
      {
        // Help topic comes from the reclamations entry in StringResources.
        _reclamationsViewModel = new ReclamationsViewModel(Container){PageHelpTopic=StringResources.HelpReclamationsView};
      }
    }


    public static AllocationsViewModel AllocationsViewModelStatic
    {
      get
      {
        if (_allocationsViewModel == null)
        {
          CreateAllocationsViewModel();
        }
        return _allocationsViewModel;
      }
    }


    public AllocationsViewModel AllocationsViewModel
    {
      get
      {
        return AllocationsViewModelStatic;
      }
    }

    public static void ClearAllocationsViewModel()
    {
      if (_allocationsViewModel != null)
      {
        _allocationsViewModel.Cleanup();
        _allocationsViewModel = null;
      }
    }

    public static void CreateAllocationsViewModel()
    {
      if (_allocationsViewModel == null)
      {
        // Help topic comes from the allocations entry in StringResources.
        _allocationsViewModel = new AllocationsViewModel(Container){PageHelpTopic=StringResources.HelpAllocationsView};
      }
    }


    /// <summary>
    /// Passed to every view model built with a container here. It is public and settable, so
    /// assigning a new container changes only view models created afterwards; those already built
    /// were given the earlier one.
    /// </summary>
    public static IUnityContainer Container { get; set; }

    /// <summary>
    /// A private auto-property rather than a field, but read and cleared the same way as the fields
    /// above.
    /// </summary>
    private static IEmailSettingsViewModel _emailSettingsViewModel { get; set; }

    /// <summary>
    /// Not part of Cleanup. It calls the view model's Cleanup, then drops the reference so the next
    /// read rebuilds it.
    /// </summary>
    public static void ClearEmailSettingsViewModel()
    {
      if (_emailSettingsViewModel != null)
      {
        _emailSettingsViewModel.Cleanup();
        _emailSettingsViewModel = null;
      }
    }

    public static IEmailSettingsViewModel EmailSettingsViewModelStatic
    {
      get
      {
        if (_emailSettingsViewModel == null)
        {
          CreateEmailSettingsViewModel();
        }
        return _emailSettingsViewModel;
      }
    }


    /// <summary>
    /// Private, so reading EmailSettingsViewModelStatic is the only way this view model gets
    /// created.
    /// </summary>
    private static void CreateEmailSettingsViewModel()
    {
      if (_emailSettingsViewModel == null)
      {
        _emailSettingsViewModel = new EmailSettingsViewModel(Container){PageHelpTopic=StringResources.HelpEmailSettingsView};
      }
    }


    /// <summary>
    /// Instance wrapper for bindings. Unlike the other pairs it sits after its static getter and
    /// Create method.
    /// </summary>
    public IEmailSettingsViewModel EmailSettingsViewModel
    {
      get
      {
        return EmailSettingsViewModelStatic;
      }
    }

    #endregion

  }

}
