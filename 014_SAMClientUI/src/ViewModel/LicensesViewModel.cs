namespace SAM.Client.UI.ViewModel
{
    #region Namespaces

    using SAM.Business.Enums;
    using SAM.Client.UI.AdministrationService;
    using SAM.Client.UI.BaseTypes;
    using SAM.Client.UI.Commands;
    using SAM.Client.UI.Converters;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.Extensions;
    using SAM.Client.UI.Interfaces;
    using SAM.Client.UI.LicensingService;
    using SAM.Client.UI.Logging;
    using SAM.Client.UI.Resources;
    using SAM.Telemetry;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Input;
    using Microsoft.Practices.Unity;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;

    using CyviVia.ManagementSuite.Controls;
    using Telerik.Windows.Data;

    using Microsoft.Win32;
    using LicenseSummaryDetail = SAM.Client.UI.LicensingService.LicenseSummaryDetail;
    #endregion

    public class LicensesViewModel : ViewModelBase, ILicensesViewModel
    {
        #region Member Variables

        private readonly IUnityContainer unityContainer;
        private NumberConverter numberConverter;

        #region SelectedLicenseFilter Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="SelectedLicenseFilter"/> property.
        /// </summary>
        public const string SelectedLicenseFilterPropertyName = "SelectedLicenseFilter";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="SelectedLicenseFilter"/> property.
        /// </summary>
        private LicenseFilter selectedLicenseFilter;

        #endregion

        #region Licenses Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="Licenses"/> property.
        /// </summary>
        public const string LicensesPropertyName = "Licenses";

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="TotalCount"/> property.
        /// </summary>
        public const string TotalCountPropertyName = "TotalCount";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="TotalCount"/> property.
        /// </summary>
        private int totalCount;

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="Licenses"/> property.
        /// </summary>
        private RadObservableCollection<LicenseSummaryDisplayDetail> licenses = new RadObservableCollection<LicenseSummaryDisplayDetail>();

        #endregion

        #region HaveResults Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the <see cref="HaveResults"/> property.
        /// </summary>
        public const string HaveResultsPropertyName = "HaveResults";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the <see cref="HaveResults"/> property.
        /// </summary>
        private bool haveResults = true;

        #endregion

        #region LoadingResults Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the <see cref="LoadingResults"/> property.
        /// </summary>
        public const string LoadingResultsPropertyName = "LoadingResults";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the <see cref="LoadingResults"/> property.
        /// </summary>
        private bool loadingResults;

        #endregion

        #region ResumeSearchAvailable Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="ResumeSearchAvailable"/> property.
        /// </summary>
        public const string ResumeSearchAvailablePropertyName = "ResumeSearchAvailable";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="ResumeSearchAvailable"/> property.
        /// </summary>
        private bool resumeSearchAvailable;

        #endregion

        #region HaveAssociatedProductsResults Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="HaveAssociatedProductsResults"/> property.
        /// </summary>
        public const string HaveAssociatedProductsResultsPropertyName = "HaveAssociatedProductsResults";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="HaveAssociatedProductsResults"/> property.
        /// </summary>
        private bool haveAssociatedProductsResults = true;

        #endregion

        #region LoadingAssociatedProductsResults Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="LoadingAssociatedProductsResults"/> property.
        /// </summary>
        public const string LoadingAssociatedProductsResultsPropertyName = "LoadingAssociatedProductsResults";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="LoadingAssociatedProductsResults"/> property.
        /// </summary>
        private bool loadingAssociatedProductsResults;

        #endregion

        #region SelectedLicenses Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="SelectedLicenses"/> property.
        /// </summary>
        public const string SelectedLicensesPropertyName = "SelectedLicenses";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="SelectedLicenses"/> property.
        /// </summary>
        private ObservableCollection<LicenseSummaryDisplayDetail> selectedLicenses;

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="FirstSelectedLicense"/> property.
        /// </summary>
        public const string FirstSelectedLicensePropertyName = "FirstSelectedLicense";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="FirstSelectedLicense"/> property.
        /// </summary>
        private LicenseSummaryDisplayDetail firstSelectedLicense;

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the <see cref="LicenseDetails"/> property.
        /// </summary>
        public const string LicenseDetailsPropertyName = "LicenseDetails";

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="LicenseAssociatedProducts"/> property.
        /// </summary>
        public const string LicenseAssociatedProductsPropertyName = "LicenseAssociatedProducts";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the <see cref="LicenseDetails"/> property.
        /// </summary>
        private LicenseDetail licenseDetails = new LicenseDetail { SoftwareLicense = new SLM_SoftwareLicense() };

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="LicenseAssociatedProducts"/> property.
        /// </summary>
        private ObservableCollection<AssociatedProductSummary> licenseAssociatedProducts = new ObservableCollection<AssociatedProductSummary>();

        #endregion

        #region Product to Edit

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="ProductToEdit"/> property.
        /// </summary>
        public const string ProductToEditPropertyName = "ProductToEdit";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="ProductToEdit"/> property.
        /// </summary>
        private Product productToEdit;

        #endregion

        #region ResultCount Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the <see cref="ResultCount"/> property.
        /// </summary>
        public const string ResultCountPropertyName = "ResultCount";

        #endregion

        #region LoadingCount Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="LoadingCount"/> property.
        /// </summary>
        public const string LoadingCountPropertyName = "LoadingCount";

        #endregion

        #region LoadingPercent Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the <see cref="LoadingPercent"/> property.
        /// </summary>
        public const string LoadingPercentPropertyName = "LoadingPercent";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the <see cref="LoadingPercent"/> property.
        /// </summary>
        private double loadingPercent;

        #endregion

        #region IsLicensePropertiesPanelCollapsed Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="IsLicensePropertiesPanelCollapsed"/> property.
        /// </summary>
        public const string IsLicensePropertiesPanelCollapsedPropertyName = "IsLicensePropertiesPanelCollapsed";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="IsLicensePropertiesPanelCollapsed"/> property.
        /// </summary>
        private bool isLicensePropertiesPanelCollapsed = true;

        #endregion

        #region IsLicenseFiltersPanelCollapsed Property Members

        /// <summary>
        /// Gets the <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="IsLicenseFiltersPanelCollapsed"/> property.
        /// </summary>
        public const string IsLicenseFiltersPanelCollapsedPropertyName = "IsLicenseFiltersPanelCollapsed";

        /// <summary>
        /// The <see cref="MvvmLightLibrary.ViewModelBase.PropertyName"/> of the
        /// <see cref="IsLicenseFiltersPanelCollapsed"/> property.
        /// </summary>
        private bool isLicenseFiltersPanelCollapsed;

        #endregion

        #region PrintCommand Member Variables

        /// <summary>
        /// The RelayCommand used for <see cref="PrintCommand"/>.
        /// </summary>
        private RelayCommand printCommand;

        #endregion

        #region ImportCommand Member Variables

        /// <summary>
        /// The DelegateCommand used for <see cref="ImportCommand"/>.
        /// </summary>
        private ICommand importCommand;

        #endregion

        #region ExportSelectedCommand Member Variables

        /// <summary>
        /// The RelayCommand used for <see cref="ExportSelectedCommand"/>.
        /// </summary>
        private RelayCommand exportSelectedCommand;

        #endregion

        #region ExportAllCommand Member Variables

        /// <summary>
        /// The RelayCommand used for <see cref="ExportAllCommand"/>.
        /// </summary>
        private RelayCommand exportAllCommand;

        #endregion

        #region RefreshLicensesCommand Member Variables

        /// <summary>
        /// The RelayCommand used for <see cref="RefreshLicensesCommand"/>.
        /// </summary>
        private RelayCommand refreshLicensesCommand;

        #endregion

        #region AddLicenseCommand Member Variables

        /// <summary>
        /// The DelegateCommand used for <see cref="AddLicenseCommand"/>.
        /// </summary>
        private ICommand addLicenseCommand;

        #endregion

        #region EditLicenseCommand Member Variables

        /// <summary>
        /// The DelegateCommand used for <see cref="EditLicenseCommand"/>.
        /// </summary>
        private ICommand editLicenseCommand;

        #endregion

        #region DeleteLicenseCommand Member Variables

        /// <summary>
        /// The DelegateCommand used for <see cref="DeleteLicenseCommand"/>.
        /// </summary>
        private ICommand deleteLicenseCommand;

        #endregion

        #region HelpCommand Member Variables

        /// <summary>
        /// The HelpCommand used for <see cref="HelpCommand"/>.
        /// </summary>
        private ICommand helpCommand;

        #endregion

        #region CollapseDetailsCommand Member Variables

        /// <summary>
        /// The RelayCommand used for <see cref="CollapseDetailsCommand"/>.
        /// </summary>
        private RelayCommand collapseDetailsCommand;

        #endregion

        #region ExpandDetailsCommand Member Variables

        /// <summary>
        /// The RelayCommand used for <see cref="ExpandDetailsCommand"/>.
        /// </summary>
        private RelayCommand expandDetailsCommand;

        #endregion

        #region CancelSearchCommand Member Variables

        /// <summary>
        /// The RelayCommand used for <see cref="CancelSearchCommand"/>.
        /// </summary>
        private RelayCommand cancelSearchCommand;

        #endregion

        #region ResumeSearchCommand Member Variables

        /// <summary>
        /// The RelayCommand used for <see cref="ResumeSearchCommand"/>.
        /// </summary>
        private RelayCommand resumeSearchCommand;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensesViewModel"/> class.
        /// </summary>
        /// <param name="container">An IUnityContainer.</param>
        public LicensesViewModel(IUnityContainer container)
        {
            this.unityContainer = container;

            // Registration is skipped in the designer, where there is no messenger traffic or
            // container to serve it.
            if (!this.IsInDesignMode)
            {
                // The token "LicenseFiltersChanged" must match the sender's token exactly, or
                // filter changes are never received.
                Messenger.Default.Register<LicenseFilter>(this, "LicenseFiltersChanged", this.LicenseFilterChanged);
                PropertyChanged += ModelPropertyChanged;
            }
        }

        #endregion

        #region Command Member Variables and Methods

        #region ExportSelectedCommand

        /// <summary>
        /// Gets the ExportSelectedCommand.
        /// </summary>
        public RelayCommand ExportSelectedCommand
        {
            get
            {
                return exportSelectedCommand ?? (exportSelectedCommand = new RelayCommand(
                    this.ExportSelected, () => SelectedLicenses != null && SelectedLicenses.Count > 0));
            }
        }

        public event EventHandler OnExportSelectedLicenses;

        /// <summary>
        /// The command Execute method for ExportSelectedCommand.
        /// </summary>
        private void ExportSelected()
        {
            if(OnExportSelectedLicenses != null)
                OnExportSelectedLicenses(this, new EventArgs());
        }

        #endregion

        #region ExportAllCommand

        /// <summary>
        /// Gets the ExportAllCommand.
        /// </summary>
        public RelayCommand ExportAllCommand
        {
            get
            {
                return exportAllCommand ?? (exportAllCommand = new RelayCommand(
                    this.ExportAll, () => this.Licenses != null && this.Licenses.Count > 0));
            }
        }

        public event EventHandler OnExportAllLicenses;

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a non-null ProductToEdit reaches this point, because its setter raises the
            // change only then. That change starts a refresh through RefreshLicensesCommand.
            if (e.PropertyName != ProductToEditPropertyName) return;

            // Product was edited, we need to refresh Licenses
            new LicenseEditProductDetailsCommand(this).Execute(this.RefreshLicensesCommand);
        }

        /// <summary>
        /// The command Execute method for ExportAllCommand.
        /// </summary>
        private void ExportAll()
        {
            if(OnExportAllLicenses != null)
                OnExportAllLicenses(this, new EventArgs());
        }

        #endregion

        #region OnExportLicenseSummaryCompleted
        public event StringEventHandler OnExportLicenseSummaryCompleted;
        #endregion

        #region OnExportLicenseSummaryError
        public event ExceptionEventHandler OnExportLicenseSummaryError;
        #endregion

        #region OnPrintLicenseSummaryError
        public event ExceptionEventHandler OnPrintLicenseSummaryError;
        #endregion

        #region OnGetLicenseSummaryResultsCompleted
        public event EventHandler OnGetLicenseSummaryResultsCompleted;
        #endregion

        #region OnGetLicenseSummaryResultsError
        public event ExceptionEventHandler OnGetLicenseSummaryResultsError;
        #endregion
        #region OnDeleteSelectedLicensesCompleted
        public event EventHandler OnDeleteSelectedLicensesCompleted;
        #endregion

        #region OnDeleteSelectedLicensesError
        public event ExceptionEventHandler OnDeleteSelectedLicensesError;
        #endregion

        #region OnGetLicenseDetailCompleted
        public event EventHandler OnGetLicenseDetailCompleted;
        #endregion

        #region OnGetLicenseDetailError
        public event ExceptionEventHandler OnGetLicenseDetailError;
        #endregion

        #region OnImportLicenseCompleted

        /// <summary>
        /// Occurs when import licenses has completed successfully.
        /// </summary>
        public event LicenseImportResultsEventHandler OnImportLicenseCompleted;

        #endregion

        #region OnImportLicenseError

        /// <summary>
        /// Occurs when an error has occured during the import licenses operation.
        /// </summary>
        public event ExceptionEventHandler OnImportLicenseError;

        #endregion

        #region OnGetUpgradesCompleted
        /// <summary>
        /// Occurs when a call to get upgrades has completed
        /// </summary>
        public event GetUpgradesEventHandler OnGetUpgradesCompleted;
        #endregion

        #region OnGetUpgradesError
        /// <summary>
        /// Occurs when a call to get upgrades throws an exception
        /// </summary>
        public event ExceptionEventHandler OnGetUpgradesError;
        #endregion

        #region RefreshLicensesCommand

        /// <summary>
        /// Gets the RefreshLicensesCommand.
        /// </summary>
        public RelayCommand RefreshLicensesCommand
        {
            get
            {
                return refreshLicensesCommand ?? (refreshLicensesCommand = new RelayCommand(
                    this.RefreshLicenses, () => !this.LoadingResults));
            }
        }

        /// <summary>
        /// The command Execute method for RefreshLicensesCommand.
        /// </summary>
        private void RefreshLicenses()
        {
            // This guard repeats CanExecute so that a direct call cannot start a second search
            // while one is running.
            if (this.LoadingResults)
            {
                return;
            }

            // Executes search using the current filter
            var licenseFilterViewModel = ViewModelLocator.LicenseFiltersViewModelStatic;
            // The search goes through the filters view model. It is expected to publish
            // LicenseFiltersChanged, which reaches LicenseFilterChanged here.
            licenseFilterViewModel.Search();
        }

        #endregion

        #region AddLicenseCommand

        /// <summary>
        /// Gets the AddLicenseCommand.
        /// </summary>
        public ICommand AddLicenseCommand
        {
            get
            {
                return addLicenseCommand ?? (addLicenseCommand = new AddLicenseCommand());
            }
        }

        #endregion

        #region EditLicenseCommand

        /// <summary>
        /// Gets the EditLicenseCommand.
        /// </summary>
        public ICommand EditLicenseCommand
        {
            get
            {
                return editLicenseCommand ?? (editLicenseCommand = new EditLicenseCommand(this));
            }
        }

        #endregion

        #region DeleteLicenseCommand

        /// <summary>
        /// Gets the DeleteLicenseCommand.
        /// </summary>
        public ICommand DeleteLicenseCommand
        {
            get
            {
                return deleteLicenseCommand ?? (deleteLicenseCommand = new DeleteLicenseCommand(this));
            }
        }

        #endregion

        #region HelpCommand

        /// <summary>
        /// Gets the HelpCommand.
        /// </summary>
        public ICommand HelpCommand
        {
            get
            {
                return helpCommand ?? (helpCommand = new HelpCommand { HelpBasePath = StringResources.HelpBasePath, HelpTopicText = PageHelpTopic });
            }
        }

        #endregion

        #region CollapseDetailsCommand

        /// <summary>
        /// Gets the CollapseDetailsCommand.
        /// </summary>
        public RelayCommand CollapseDetailsCommand
        {
            get
            {
                return collapseDetailsCommand ?? (collapseDetailsCommand = new RelayCommand(
                    () => this.IsLicensePropertiesPanelCollapsed = true, () => !this.IsLicensePropertiesPanelCollapsed));
            }
        }

        #endregion

        #region ExpandDetailsCommand

        /// <summary>
        /// Gets the ExpandDetailsCommand.
        /// </summary>
        public RelayCommand ExpandDetailsCommand
        {
            get
            {
                return expandDetailsCommand ?? (expandDetailsCommand = new RelayCommand(
                    () => this.IsLicensePropertiesPanelCollapsed = false, () => this.IsLicensePropertiesPanelCollapsed));
            }
        }

        #endregion

        #region CancelSearchCommand

        /// <summary>
        /// Gets the CancelSearchCommand.
        /// </summary>
        public RelayCommand CancelSearchCommand
        {
            get
            {
                return cancelSearchCommand ?? (cancelSearchCommand = new RelayCommand(
                    this.CancelSearch, () => this.LoadingResults));
            }
        }

        /// <summary>
        /// The command Execute method for CancelSearchCommand.
        /// </summary>
        private void CancelSearch()
        {
            // Only a flag is set here. The request already in flight still completes, and its
            // completion handler clears the flag and throws away its results.
            this.ShouldCancelSearch = true;
            this.LoadingResults = false;
            this.UpdateDisplayCount();

            if (this.Licenses != null)
            {
                this.HaveResults = this.Licenses.Count > 0;
                // Resume is offered only while fewer rows are held than the server counted.
                this.ResumeSearchAvailable = this.Licenses.Count < this.TotalCount;
                // The collection may have been suspended by the page handler. Resuming here shows
                // the partial rows gathered before the cancel.
                this.Licenses.ResumeNotifications();
            }
            else
            {
                this.HaveResults = false;
                this.ResumeSearchAvailable = this.TotalCount > 0;
            }

            // Completion is raised on cancel too, so listeners see the search as finished with its
            // partial rows.
            if(this.OnGetLicenseSummaryResultsCompleted != null)
                this.OnGetLicenseSummaryResultsCompleted(this, new EventArgs());

        }

        #endregion

        #region ResumeSearchCommand

        /// <summary>
        /// Gets the ResumeSearchCommand.
        /// </summary>
        public RelayCommand ResumeSearchCommand
        {
            get
            {
                return resumeSearchCommand ?? (resumeSearchCommand = new RelayCommand(
                    this.ResumeSearchExecute, () => this.CurrentActiveSearch != null && this.ResumeSearchAvailable));
            }
        }

        /// <summary>
        /// The command Execute method for ResumeSearchCommand.
        /// </summary>
        private void ResumeSearchExecute()
        {
            // The request is sent from the position saved when the search stopped, which is either
            // the next page or the first page after a cancel during the count call.
            this.LoadingResults = true;
            this.GetLicenseSummaryResults(
                this.CurrentActiveSearch.SearchFilter,
                this.CurrentActiveSearch.StartIndex,
                this.CurrentActiveSearch.ItemCount);
            // This is cleared after the request starts, which disables the command until another
            // cancel offers it again.
            this.ResumeSearchAvailable = false;
        }

        #endregion

        #endregion

        #region Public Property Implementations

        /// <summary>
        /// Implementation of <see cref="LicenseFiltersViewModel"/>.
        /// </summary>
        public ILicenseFiltersViewModel LicenseFiltersViewModel
        {
            get { return ViewModelLocator.LicenseFiltersViewModelStatic; }
        }

        /// <summary>
        /// Implementation of <see cref="SelectedLicenseFilter"/>.
        /// </summary>
        public LicenseFilter SelectedLicenseFilter
        {
            get
            {
                return this.selectedLicenseFilter;
            }

            set
            {
                if (this.selectedLicenseFilter == value)
                {
                    return;
                }

                this.selectedLicenseFilter = value;
                this.RaisePropertyChanged(SelectedLicenseFilterPropertyName);
            }
        }

        /// <summary>
        /// Implementation of <see cref="Licenses"/>.
        /// </summary>
        public RadObservableCollection<LicenseSummaryDisplayDetail> Licenses
        {
            get
            {
                return this.licenses;
            }

            set
            {
                if (this.licenses == value)
                {
                    return;
                }

                // Print and ExportAll depend on this collection and are re-evaluated only when the
                // reference changes. Adding rows through AddRange does not re-evaluate them.
                this.licenses = value;
                this.PrintCommand.RaiseCanExecuteChanged();
                this.ExportAllCommand.RaiseCanExecuteChanged();
                this.RaisePropertyChanged(LicensesPropertyName);

                // HaveResults is derived from the count at the time of assignment and is updated
                // later by the search handlers.
                if (this.licenses == null || this.licenses.Count == 0)
                {
                    this.HaveResults = false;
                }
                else
                {
                    this.HaveResults = true;
                }

                this.UpdateDisplayCount();
            }
        }

        /// <summary>
        /// Gets the <see cref="TotalCount"/> property.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return this.totalCount;
            }

            set
            {
                if (this.totalCount == value)
                {
                    return;
                }

                this.totalCount = value;
                this.RaisePropertyChanged(TotalCountPropertyName);
            }
        }

        /// <summary>
        /// Implementation of <see cref="HaveResults"/>.
        /// </summary>
        public bool HaveResults
        {
            get
            {
                return this.haveResults;
            }

            set
            {
                if (this.haveResults == value)
                {
                    return;
                }
                                
                // HaveResults takes part in the count text, so the display count is refreshed
                // along with it.
                this.haveResults = value;
                this.RaisePropertyChanged(HaveResultsPropertyName);
                this.UpdateDisplayCount();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="LoadingResults"/> property value.
        /// </summary>
        public bool LoadingResults
        {
            get
            {
                return this.loadingResults;
            }

            set
            {
                if (this.loadingResults == value)
                {
                    return;
                }

                this.loadingResults = value;
                this.RaisePropertyChanged(LoadingResultsPropertyName);
                // The count text depends on the loading state, and Cancel and Refresh depend on it
                // for CanExecute.
                this.UpdateDisplayCount();
                this.CancelSearchCommand.RaiseCanExecuteChanged();
                this.RefreshLicensesCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are more results to retrieve through the
        /// ResumeSearch method.
        /// </summary>
        public bool ResumeSearchAvailable
        {
            get
            {
                return this.resumeSearchAvailable;
            }

            set
            {
                if (this.resumeSearchAvailable == value)
                {
                    return;
                }

                this.resumeSearchAvailable = value;
                this.RaisePropertyChanged(ResumeSearchAvailablePropertyName);
                this.ResumeSearchCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are HaveAssociatedProductsResults.
        /// </summary>
        public bool HaveAssociatedProductsResults
        {
            get
            {
                return this.haveAssociatedProductsResults;
            }

            set
            {
                if (this.haveAssociatedProductsResults == value)
                {
                    return;
                }

                this.haveAssociatedProductsResults = value;
                this.RaisePropertyChanged(HaveAssociatedProductsResultsPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether loading associated products results.
        /// </summary>
        public bool LoadingAssociatedProductsResults
        {
            get
            {
                return this.loadingAssociatedProductsResults;
            }

            set
            {
                if (this.loadingAssociatedProductsResults == value)
                {
                    return;
                }

                this.loadingAssociatedProductsResults = value;
                this.RaisePropertyChanged(LoadingAssociatedProductsResultsPropertyName);
            }
        }

        /// <summary>
        /// Implementation of <see cref="SelectedLicenses"/>.
        /// </summary>
        public ObservableCollection<LicenseSummaryDisplayDetail> SelectedLicenses
        {
            get
            {
                return this.selectedLicenses;
            }

            set
            {
                if (this.selectedLicenses == value)
                {
                    return;
                }

                this.selectedLicenses = value;
                // FirstSelectedLicense follows only the assignment of a new collection. Adding to
                // or removing from the same collection does not update it.
                this.FirstSelectedLicense = this.SelectedLicenses != null && this.SelectedLicenses.Count > 0 ? this.SelectedLicenses[0] : null;
                this.RaisePropertyChanged(SelectedLicensesPropertyName);
                this.ExportSelectedCommand.RaiseCanExecuteChanged();
                this.UpdateDisplayCount();
            }
        }

        /// <summary>
        /// Gets the <see cref="FirstSelectedLicense"/> property value.
        /// </summary>
        public LicenseSummaryDisplayDetail FirstSelectedLicense
        {
            get
            {
                return this.firstSelectedLicense;
            }

            set
            {
                if (this.firstSelectedLicense == value)
                {
                    return;
                }

                this.firstSelectedLicense = value;
                this.RaisePropertyChanged(FirstSelectedLicensePropertyName);
            }
        }

        /// <summary>
        /// Implementation of <see cref="LicenseDetails"/>.
        /// </summary>
        public LicenseDetail LicenseDetails
        {
            get
            {
                return this.licenseDetails;
            }

            set
            {
                if (this.licenseDetails == value)
                {
                    return;
                }

                // A null value is replaced with an empty detail holding a blank license, so
                // bindings to SoftwareLicense never see null.
                this.licenseDetails = value ?? new LicenseDetail { SoftwareLicense = new SLM_SoftwareLicense() };
                this.RaisePropertyChanged(LicenseDetailsPropertyName);

                // With no associated products, the current collection is cleared in place rather
                // than replaced. The HaveAssociatedProductsResults flag is therefore not
                // recalculated here.
                if (this.licenseDetails.AssociatedProducts == null)
                {
                    this.LicenseAssociatedProducts.Clear();
                }
                else
                {
                    // The detail's own collection becomes the bound list, so the two share one
                    // instance.
                    this.LicenseAssociatedProducts = this.licenseDetails.AssociatedProducts;
                }                
            }
        }

        /// <summary>
        /// Implementation of <see cref="LicenseAssociatedProducts"/>.
        /// </summary>
        public ObservableCollection<AssociatedProductSummary> LicenseAssociatedProducts
        {
            get
            {
                return this.licenseAssociatedProducts;
            }

            set
            {
                if (this.licenseAssociatedProducts == value)
                {
                    return;
                }

                this.licenseAssociatedProducts = value;
                this.RaisePropertyChanged(LicenseAssociatedProductsPropertyName);
                if (this.licenseAssociatedProducts == null || this.licenseAssociatedProducts.Count == 0)
                {
                    this.HaveAssociatedProductsResults = false;
                }
                else
                {
                    this.HaveAssociatedProductsResults = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ProductToEdit"/> property value.
        /// </summary>
        public Product ProductToEdit
        {
            get
            {
                return this.productToEdit;
            }

            set
            {
                if (this.productToEdit == value)
                {
                    return;
                }

                productToEdit = value;
                // Setting null is stored without notification, so clearing ProductToEdit does not
                // trigger the license refresh in ModelPropertyChanged.
                if (productToEdit != null)
                {
                    this.RaisePropertyChanged(ProductToEditPropertyName);
                }
            }
        }

        /// <summary>
        /// Gets a list of LicenseIds from the selected licenses.
        /// </summary>
        public ObservableCollection<int> SelectedLicenseIds
        {
            // A new collection is built on every read, so repeated reads return different
            // instances.
            get
            {
                ObservableCollection<int> licenseIds = new ObservableCollection<int>();
                if (this.SelectedLicenses != null && this.SelectedLicenses.Count > 0)
                {
                    foreach (LicenseSummaryDisplayDetail license in this.SelectedLicenses)
                    {
                        // Entries with a null License make this throw.
                        licenseIds.Add(license.License.SLM_SoftwareLicense_Idn);
                    }
                }

                return licenseIds;
            }
        }

        /// <summary>
        /// Implementation of <see cref="ResultCount"/>.
        /// </summary>
        public string ResultCount
        {
            get
            {
                // Besides returning the text, this getter writes loadingPercent through the out
                // argument. Reading ResultCount therefore changes LoadingPercent without raising a
                // notification.
                return this.GetPartialAndTotalResultCount(
                    this.Licenses == null ? 0 : this.Licenses.Count,
                    this.TotalCount,
                    this.SelectedLicenses == null ? 0 : this.SelectedLicenses.Count,
                    this.LoadingResults,
                    out this.loadingPercent);
            }
        }

        /// <summary>
        /// Implementation of <see cref="LoadingCount"/>.
        /// </summary>
        public string LoadingCount
        {
            get
            {
                var resultCount = this.GetPartialAndTotalLoadingCount(
                    this.Licenses == null ? 0 : this.Licenses.Count,
                    this.TotalCount,
                    this.SelectedLicenses == null ? 0 : this.SelectedLicenses.Count,
                    out this.loadingPercent);
                // The percent is written straight into the backing field by the out argument. Its
                // change is raised here by hand because the setter is bypassed.
                this.RaisePropertyChanged(LoadingPercentPropertyName);
                return resultCount;
            }
        }

        /// <summary>
        /// Implementation of <see cref="LoadingPercent"/>.
        /// </summary>
        public double LoadingPercent
        {
            get
            {
                return this.loadingPercent;
            }

            set
            {
                if (this.loadingPercent.Equals(value))
                {
                    return;
                }

                this.loadingPercent = value;
                this.RaisePropertyChanged(LoadingPercentPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IsLicensePropertiesPanelCollapsed"/> property value.
        /// </summary>
        public bool IsLicensePropertiesPanelCollapsed
        {
            get
            {
                return this.isLicensePropertiesPanelCollapsed;
            }

            set
            {
                // There is no equality check here. Every assignment notifies and re-evaluates both
                // collapse and expand commands, which stay mutually exclusive.
                this.isLicensePropertiesPanelCollapsed = value;
                this.RaisePropertyChanged(IsLicensePropertiesPanelCollapsedPropertyName);
                this.CollapseDetailsCommand.RaiseCanExecuteChanged();
                this.ExpandDetailsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IsLicenseFiltersPanelCollapsed"/> property value.
        /// </summary>
        public bool IsLicenseFiltersPanelCollapsed
        {
            get
            {
                return this.isLicenseFiltersPanelCollapsed;
            }

            set
            {
                this.isLicenseFiltersPanelCollapsed = value;
                this.RaisePropertyChanged(IsLicenseFiltersPanelCollapsedPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PageHelpTopic"/> property value.
        /// </summary>
        public string PageHelpTopic { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="CurrentActiveSearch"/> property value.
        /// </summary>
        public CurrentLicensingSearch CurrentActiveSearch { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ShouldCancelSearch"/> property value.
        /// </summary>
        public bool ShouldCancelSearch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there is a search waiting to run.
        /// </summary>
        public bool SearchPending { get; set; }

        #endregion

        #region Command Property Implementation

        /// <summary>
        /// Implementation of <see cref="PrintCommand"/>.
        /// </summary>
        public RelayCommand PrintCommand
        {
            get
            {
                return printCommand ?? (printCommand = new RelayCommand(
                    this.Print,
                    () => this.Licenses != null && this.Licenses.Count > 0));
            }
        }

        /// <summary>
        /// Implementation of <see cref="ImportCommand"/>.
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                return importCommand ?? (importCommand = new ImportLicensesCommand(this));
            }
        }
        #endregion

        #region LicenseDetails

        public void SetLicense(LicenseSummaryDetail license)
        {
            ObservableCollection<LicenseSummaryDetail> licenses = new ObservableCollection<LicenseSummaryDetail>
                                                                      {
                                                                          license
                                                                      };
            // A single license is shown as the entire list and selected. This replaces the current
            // Licenses collection.
            this.Licenses = this.CreateLicenseSummaryDisplayDetail(licenses);
            this.SelectedLicenses = this.Licenses;
        }

        /// <summary>
        /// Gets the number converter, creating it on first use.
        /// </summary>
        public NumberConverter NumConverter
        {
            get { return numberConverter ?? (numberConverter = new NumberConverter()); }
        }

        #endregion

        #region Public Function Implementations

        /// <summary>
        /// Sets the filter to the new one entered, and sends a Message about the change.
        /// </summary>
        /// <param name="licenseFilter">
        /// The new license filter selected.
        /// </param>
        public void LicenseFilterChanged(LicenseFilter licenseFilter)
        {
            this.selectedLicenseFilter = licenseFilter;

            // The field is set directly, so no SelectedLicenseFilter change notification is raised
            // before the new search begins.
            this.ClearAndGetLicenseSummaryResults();            
        }

        /// <summary>
        /// Clears the <see cref="Licenses"/> collection, count, percentage, resume search availability,
        /// amount of results available, loading state, and results state and executes
        /// GetLicenseSummaryResultsCount.
        /// </summary>
        public void ClearAndGetLicenseSummaryResults()
        {
            // Suspend the collection's notifications, clear it, and resume notifications after clearing it
            this.Licenses.SuspendNotifications();
            // Clearing while notifications are suspended, then resuming, also ends any suspension
            // left open by an earlier search.
            this.Licenses.Clear();
            this.Licenses.ResumeNotifications();

            // The total and percent are reset so that the count text does not show figures from
            // the previous search while the new count is loading.
            this.TotalCount = 0;
            this.LoadingPercent = 0;

            this.ResumeSearchAvailable = false;
            // LoadingResults is set before the count call so that Refresh is disabled and Cancel
            // is enabled for the whole search.
            this.LoadingResults = true;
            this.HaveResults = false;

            // Get the license summary result count
            this.GetLicenseSummaryResultsCount(this.SelectedLicenseFilter);
        }

        /// <summary>
        /// Executes an asynchronous call to UMS via service reference to get the count for the given
        /// <paramref name="licenseFilter"/> and <paramref name="licenseFilter"/>.
        /// </summary>
        /// <param name="licenseFilter">
        /// The search criteria to execute.
        /// </param>
        public void GetLicenseSummaryResultsCount(LicenseFilter licenseFilter)
        {
            this.LoadingResults = true;
            // A null filter ends the search at once with no results and no service call.
            if (licenseFilter == null)
            {
                this.LoadingResults = false;
                this.HaveResults = false;
                return;
            }

            var client = this.unityContainer.Resolve<ILicensingService>();
            // The client is passed as the async state so the completion handler can end the call
            // on the same proxy instance.
            client.BeginGetLicenseSummaryResultsCount(licenseFilter, this.GetLicenseSummaryResultsCountCompleted, client);
        }

        /// <summary>
        /// Asynchronous call to UMS via service reference to get the count for the previously given
        /// criteria has completed.
        /// </summary>
        /// <param name="result">
        /// An IAsyncResult.
        /// </param>
        public void GetLicenseSummaryResultsCountCompleted(IAsyncResult result)
        {
            try
            {
                ILicensingService client = (ILicensingService)result.AsyncState;
                int totalcount = client.EndGetLicenseSummaryResultsCount(result);
                // Service callbacks arrive off the UI thread. Every bound property and collection
                // change below has to run through InvokeOnUiThread.
                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        this.TotalCount = totalcount;

                        // Check if we started another search while waiting for our results, if so, discard
                        // results and stop searching
                        if (this.ShouldCancelSearch)
                        {
                            this.LoadingResults = false;
                            this.ShouldCancelSearch = false;
                            this.HaveResults = false;
                            // A search requested while this one was running starts only now, after
                            // the old one has fully unwound.
                            if (this.SearchPending)
                            {
                                this.SearchPending = false;
                                this.ClearAndGetLicenseSummaryResults();
                                return;
                            }
                            
                            // set the current active search to be updated for when the actual search results rturn so they can be viewed on the resume search
                            this.CurrentActiveSearch = new CurrentLicensingSearch
                            {
                                SearchFilter = this.SelectedLicenseFilter,
                                StartIndex = 1,
                                ItemCount = 10000
                            };

                            this.UpdateDisplayCount();
                            if (this.Licenses != null)
                            {
                                this.ResumeSearchAvailable = this.Licenses.Count < this.TotalCount;
                            }
                            else
                            {
                                this.ResumeSearchAvailable = this.TotalCount > 0;
                            }

                            return;
                        }

                        this.UpdateDisplayCount();

                        // Get the complete result set if there are results
                        if (this.TotalCount > 0)
                        {
                            // Each new search replaces CurrentActiveSearch. The paged completion
                            // advances its StartIndex, and ResumeSearchExecute reads it back, so
                            // all of them must share this one object.
                            this.CurrentActiveSearch = new CurrentLicensingSearch
                                                           {
                                                               SearchFilter = this.SelectedLicenseFilter, 
                                                               StartIndex = 1, 
                                                               ItemCount = 10000
                                                           };
                            this.GetLicenseSummaryResults(this.CurrentActiveSearch.SearchFilter, this.CurrentActiveSearch.StartIndex, this.CurrentActiveSearch.ItemCount);
                        }
                        else
                        {
                            this.LoadingResults = false;
                            this.HaveResults = false;
                            this.UpdateDisplayCount();
                        }
                    });
            }
            catch (Exception ex)
            {
                // If show authenticate returns true, we should return and not treat this as an error
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                // Set the loading result and results indicators, then raise an OnGetLicenseSummaryError event to get UI
                // processing
                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        this.LoadingResults = false;
                        this.HaveResults = false;
                        this.unityContainer.Resolve<ILogger>().Error("GetLicenseSummaryError", ex);
                        if (OnGetLicenseSummaryResultsError != null)
                            OnGetLicenseSummaryResultsError(this, new ExceptionEventArgs(ex));
                    });
            }
        }

        /// <summary>
        /// Executes an asynchronous call to UMS via service reference to get the count for the given
        /// <paramref name="licenseFilter"/> and <paramref name="licenseFilter"/>, starting at the given
        /// <paramref name="startIndex"/> and returning the given <paramref name="itemCount"/> amount of
        /// results.
        /// </summary>
        /// <param name="licenseFilter">
        /// The search criteria to execute.
        /// </param>
        /// <param name="startIndex">
        /// The search criteria to execute.
        /// </param>
        /// <param name="itemCount">
        /// The search criteria to execute.
        /// </param>
        public void GetLicenseSummaryResults(LicenseFilter licenseFilter, int startIndex, int itemCount)
        {
            this.LoadingResults = true;
            ILicensingService client = this.unityContainer.Resolve<ILicensingService>();
            client.BeginGetLicenseSummaryResultsPaged(licenseFilter, startIndex, itemCount, this.GetLicenseSummaryResultsCompleted, client);
        }

        /// <summary>
        /// Asynchronous call to UMS via service reference to get the results for the previously given
        /// criteria has completed.
        /// </summary>
        /// <param name="result">
        /// An IAsyncResult.
        /// </param>
        public void GetLicenseSummaryResultsCompleted(IAsyncResult result)
        {
            try
            {
                ILicensingService client = (ILicensingService)result.AsyncState;
                ObservableCollection<LicenseSummaryDetail> licenseSummaries = client.EndGetLicenseSummaryResultsPaged(result);
                ObservableCollection<LicenseSummaryDisplayDetail> licenseSummaryDisplayDetail = this.CreateLicenseSummaryDisplayDetail(licenseSummaries);
                // Display wrappers are built on the callback thread, and only adding them to the
                // collection happens on the UI thread.
                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        // Check if we started another search while waiting for our results, if so, discard
                        // results and stop searching
                        if (this.ShouldCancelSearch)
                        {
                            this.LoadingResults = false;
                            this.ShouldCancelSearch = false;

                            if (this.SearchPending)
                            {
                                this.SearchPending = false;
                                this.ClearAndGetLicenseSummaryResults();
                                return;
                            }

                            if (this.Licenses != null)
                            {
                                this.ResumeSearchAvailable = this.Licenses.Count < this.TotalCount;
                            }
                            else
                            {
                                this.ResumeSearchAvailable = this.TotalCount > 0;
                            }

                            return;
                        }

                        // Suspend UI update notifications, add new results, update displayed count, and
                        // resume notifications of new UI updates
                        this.Licenses.SuspendNotifications();
                        // Rows from every page go into one collection with notifications
                        // suspended. They are resumed only when the last page arrives, on cancel
                        // or on the next clear, so the grid refreshes once per search and not once
                        // per page.
                        this.Licenses.AddRange(licenseSummaryDisplayDetail);
                        this.UpdateDisplayCount();

                        // Paging stops once the collected count reaches the total read at the
                        // start of the search, or when a page comes back empty because the server
                        // has fewer rows than it counted.
                        if (this.Licenses.Count < this.TotalCount && licenseSummaryDisplayDetail.Count > 0)
                        {
                            // Get the rest of the results
                            this.CurrentActiveSearch.StartIndex = this.CurrentActiveSearch.StartIndex +
                                                                  this.CurrentActiveSearch.ItemCount;
                            this.GetLicenseSummaryResults(this.CurrentActiveSearch.SearchFilter, this.CurrentActiveSearch.StartIndex, this.CurrentActiveSearch.ItemCount);
                        }
                        else
                        {
                            // We're done retrieving results, so turn off the loading result indicator,
                            // and update the result available state depending on if we retrieved any
                            // results, and update the displayed count, and raise an OnGetLicenseSummaryResultsCompleted event
                            this.LoadingResults = false;
                            if (this.Licenses == null || this.Licenses.Count == 0)
                            {
                                this.HaveResults = false;
                            }
                            else
                            {
                                this.HaveResults = true;
                            }

                            this.UpdateDisplayCount();
                            this.Licenses.ResumeNotifications();

                            if (OnGetLicenseSummaryResultsCompleted != null)
                                OnGetLicenseSummaryResultsCompleted(this, new EventArgs());
                        }
                    });
            }
            catch (Exception ex)
            {
                // If show authenticate returns true, we should return and not treat this as an error
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                // Set the loading result indicator, then raise an OnGetLicenseSummaryError event to get UI
                // processing
                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        this.LoadingResults = false;
                        this.ResumeSearchAvailable = this.Licenses.Count < this.TotalCount;
                        this.Licenses.ResumeNotifications();
                        this.unityContainer.Resolve<ILogger>().Error("GetLicenseSummaryError", ex);
                        if(OnGetLicenseSummaryResultsError != null)
                            OnGetLicenseSummaryResultsError(this, new ExceptionEventArgs(ex));
                    });
            }
        }


        /// <summary>
        /// Executes asynchronous call to UMS via service reference to get the license detail.
        /// </summary>
        /// <param name="licenseId">
        /// Ids of the license to get.
        /// </param>
        public void GetLicenseDetail(int licenseId)
        {
            // reset the has results flag
            this.HaveAssociatedProductsResults = false;
            // The associated products flag and loading flag are reset before the detail call so
            // the panel shows it is loading rather than showing stale results.
            this.LoadingAssociatedProductsResults = true;
            
            var client = this.unityContainer.Resolve<ILicensingService>();
            client.BeginGetLicense(licenseId, this.GetLicenseDetailCompleted, client);
        }

        /// <summary>
        /// Asynchronous call to UMS via service reference to get license detail has completed.
        /// </summary>
        /// <param name="result">
        /// An IAsyncResult.
        /// </param>
        public void GetLicenseDetailCompleted(IAsyncResult result)
        {
            try
            {
                ILicensingService client = (ILicensingService)result.AsyncState;
                LicenseDetail license = client.EndGetLicense(result);

                Globals.Instance.InvokeOnUiThread(() =>
                    {
                    // Loading is cleared before the detail is assigned. Assigning the detail then
                    // sets HaveAssociatedProductsResults only when it brings a non-null product
                    // list.
                    this.LoadingAssociatedProductsResults = false;
                    this.LicenseDetails = license;
                        if (this.OnGetLicenseDetailCompleted != null)
                            this.OnGetLicenseDetailCompleted(this, new EventArgs());
                    });
            }
            catch (Exception ex)
            {
                // If show authenticate returns true, we should return and not treat this as an error
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                // On failure the associated products loading flag stays set. Only the error is
                // logged and raised.
                Globals.Instance.InvokeOnUiThread(() =>
                    {
                        this.unityContainer.Resolve<ILogger>().Error("GetLicenseDetailError", ex);
                        if (this.OnGetLicenseDetailError != null)
                            this.OnGetLicenseDetailError(this, new ExceptionEventArgs(ex));
                    });
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// The command Execute method for PrintCommand.
        /// </summary>
        public void Print()
        {
            try
            {
                // Pass in current license filter
                string licenseFilter = this.SelectedLicenseFilter.ToJsonString();

                this.LaunchReport(licenseFilter, null);
            }
            catch (Exception ex)
            {
                this.HandlePrintException(ex);
            }
        }

        /// <summary>
        /// Exports a list of <see cref="LicenseSummaryDisplayDetail"/>.
        /// </summary>
        /// <param name="licensesToExport">
        /// The data to export.
        /// </param>
        public void Export(ObservableCollection<LicenseSummaryDisplayDetail> licensesToExport)
        {
            SaveFileDialog saveDialog = new SaveFileDialog { Filter = StringResources.CSVFileFilter };
            ExportDetails exportDetails;

            bool? result = saveDialog.ShowDialog();
            // Anything other than true, including a null result, counts as a cancelled dialog. In
            // that case no progress dialog is shown and no call is made.
            if (result != true)
            {
                // cancelled save dialog
                return;
            }

            // Setup export details
            exportDetails = new ExportDetails { SaveDialog = saveDialog, LicensesToExport = licensesToExport };

            // Get the license detail used for exporting the value added cost recovery fields
            Globals.Instance.ShowProgressDialog(StringResources.GettingLicenseDetailsStatus);
            ILicensingService client = this.unityContainer.Resolve<ILicensingService>();
            // Full details are fetched for every exported id. The ExportDetails object travels as
            // async state and carries the dialog and rows to the completion handler.
            client.BeginGetLicenses(
                new ObservableCollection<int>(licensesToExport.Select(licenseSummaryDisplayDetail => licenseSummaryDisplayDetail.License.SLM_SoftwareLicense_Idn)),
                this.GetExportLicensesDetailCompleted, exportDetails);
        }

        /// <summary>
        /// Gets the license detail containing the value added cost recovery for the licenses to export.
        /// </summary>
        /// <param name="result">
        /// An IAsyncResult.
        /// </param>
        public void GetExportLicensesDetailCompleted(IAsyncResult result)
        {
            try
            {
                // The client is resolved again here because the async state holds the export
                // details, not the proxy that started the call.
                ILicensingService client = this.unityContainer.Resolve<ILicensingService>();
                ExportDetails exportDetails = (ExportDetails)result.AsyncState;
                ObservableCollection<LicenseDetail> licensesToExport = client.EndGetLicenses(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    MemoryStream memoryStream = null;
                    StreamWriter streamWriter = null;
                    Stream fileStream = null;

                    try
                    {
                        Globals.Instance.ShowProgressDialog(StringResources.ExportingMatchingLicensesStatus);
                        memoryStream = new MemoryStream();
                        streamWriter = new StreamWriter(memoryStream);

                        // Write the header CSV row
                        StringBuilder csvLineBuilder = new StringBuilder();
                        // Every field is wrapped in double quotes. Quotes inside values are not
                        // escaped, so such a value breaks the column alignment.
                        csvLineBuilder.Append(@"""");
                        csvLineBuilder.Append(StringResources.NameColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.VendorColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.LocationColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.QuantityColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.UnitPriceColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.LicenseKeyColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.SerialNumberColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.PurchaseDateColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ExpirationDateColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.InvoiceNumberColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.PurchaseOrderColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ComplianceColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.SupportingDocumentsColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.NotesColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ComputerGroupColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ConsumptionColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ShippingAddress1ColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ShippingAddress2ColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ShippingCityColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ShippingZipColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ShippingStateColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ShippingCountryColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.TrackingNumberColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ShippingDateColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.OrderLineNumberColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.ProductDescriptionColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.CoverageBeginDateColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.CoverageEndDateColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.CoverageCostColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.MfgPartNumberColumnHeader);
                        csvLineBuilder.Append(@""",""");
                        csvLineBuilder.Append(StringResources.PurchasedByColumnHeader);
                        // The header ends with a quote and comma so the product columns continue
                        // the same quoted sequence.
                        csvLineBuilder.Append(@""",""");

                        // Write the associated product name and version headers
                        for (int i = 1; i < 50; i++)
                        {
                            csvLineBuilder.Append(string.Format(StringResources.ProductNameAssociationTemplateColumnHeader, i));
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(string.Format(StringResources.ProductVersionAssociationTemplateColumnHeader, i));
                            csvLineBuilder.Append(@""",""");
                        }

                        // The closing quote follows the trailing separator, so the header line
                        // ends with one empty quoted column.
                        csvLineBuilder.Append(@"""");
                        streamWriter.WriteLine(csvLineBuilder.ToString());

                        // Write each row of data
                        foreach (LicenseSummaryDisplayDetail summary in exportDetails.LicensesToExport)
                        {
                            csvLineBuilder.Clear();
                            csvLineBuilder.Append(@"""");
                            csvLineBuilder.Append(summary.License.Name);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.Reseller);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.Location);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.Quantity);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.UnitPrice);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.LicenseNumber);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.SerialNumber);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.PurchaseDate != null ? string.Format("{0:d}", summary.License.PurchaseDate) : string.Empty);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ExpirationDate != null ? string.Format("{0:d}", summary.License.ExpirationDate) : string.Empty);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ManuInvoiceNumber);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.OrderNumber);
                            csvLineBuilder.Append(@""",""");
                            // A null license type is exported as Perpetual. The enum prints as its
                            // name, not its number.
                            csvLineBuilder.Append((LicenseComplianceType)(summary.License.SoftwareLicenseType ?? (decimal)LicenseComplianceType.Perpetual));
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.SuppDocuLocation);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.Note);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ComputerGroup);
                            csvLineBuilder.Append(@""",""");
                            // The consumption mode is cast directly to the enum. A value with no
                            // enum member is written as its number.
                            csvLineBuilder.Append((LicenseConsumption)summary.License.LiceConsumpMode);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ShipAddr1);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ShipAddr2);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ShipCity);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ShipZip);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ShipState);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ShipCountry);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.TrackingNum);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ShipDate != null ? string.Format("{0:d}", summary.License.ShipDate) : string.Empty);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.OrderLine);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ProdDescription);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.CoverageBegin != null ? string.Format("{0:d}", summary.License.CoverageBegin) : string.Empty);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.CoverageEnd != null ? string.Format("{0:d}", summary.License.CoverageEnd) : string.Empty);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.CoverageCostDisplay);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.ManPartNum);
                            csvLineBuilder.Append(@""",""");
                            csvLineBuilder.Append(summary.License.PurchasedBy);
                            // This field closes with a quote and comma only. Each product pair
                            // below opens its own quote, so every data row ends with a trailing
                            // comma.
                            csvLineBuilder.Append(@""",");

                            // Details are matched to summaries by license id. A summary with no
                            // matching detail is written without product columns.
                            LicenseDetail licenseDetail = licensesToExport.FirstOrDefault(detail => detail.SoftwareLicense.SLM_SoftwareLicense_Idn == summary.License.SLM_SoftwareLicense_Idn);
                            if (licenseDetail != null && licenseDetail.AssociatedProducts != null && licenseDetail.AssociatedProducts.Count > 0)
                            {
                                foreach (AssociatedProductSummary associatedProductSummary in licenseDetail.AssociatedProducts)
                                {
                                    csvLineBuilder.Append(@"""");
                                    csvLineBuilder.Append(associatedProductSummary.Name);
                                    csvLineBuilder.Append(@""",""");
                                    csvLineBuilder.Append(associatedProductSummary.Version);
                                    csvLineBuilder.Append(@""",");
                                }
                            }

                            streamWriter.WriteLine(csvLineBuilder.ToString());
                        }

                        streamWriter.Flush();
                        memoryStream.Flush();

                        // Make sure that Excel can read the exported license report correctly
                        byte[] output = Encoding.UTF8.GetPreamble().Concat(memoryStream.ToArray()).ToArray();
                        // The target file is opened only after all rows are built. A failure while
                        // building rows therefore leaves the chosen file untouched.
                        fileStream = exportDetails.SaveDialog.OpenFile();
                        fileStream.Write(output, 0, output.Length); 

                        // Clear our loading indicator, then raise an
                        // OnExportLicenseSummaryCompleted event to get UI processing
                        fileStream.Flush();
                        Globals.Instance.CloseProgressDialog();
                        if (OnExportLicenseSummaryCompleted != null)
                            OnExportLicenseSummaryCompleted(this, new StringEventArgs(exportDetails.SaveDialog.SafeFileName));
                    }
                    catch (Exception ex)
                    {
                        this.HandleExportException(ex);
                    }
                    finally
                    {
                        if (streamWriter != null)
                        {
                            // Closing the writer also closes the memory stream beneath it. Closing
                            // the memory stream a second time is harmless.
                            streamWriter.Close();
                        }

                        if (memoryStream != null)
                        {
                            memoryStream.Close();
                        }

                        if (fileStream != null)
                        {
                            fileStream.Close();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // This catches failures from ending the service call. Errors while writing the
                // file are caught by the inner handler instead.
                this.HandleExportException(ex);
            }
        }

        /// <summary>
        /// Handles the export exception on the UI thread.
        /// </summary>
        /// <param name="e">
        /// The exception to handle.
        /// </param>
        private void HandleExportException(Exception e)
        {
            // If show authenticate returns true, we should return and not treat this as an error
            if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
            {
                return;
            }

            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Clear our loading indicator and have an
                // OnExportLicenseSummaryError event get UI processing
                Globals.Instance.CloseProgressDialog();
                this.unityContainer.Resolve<ILogger>().Error("ExportLicenseSummaryError", e);
                if (OnExportLicenseSummaryError != null)
                    OnExportLicenseSummaryError(this, new ExceptionEventArgs(e));
            });
        }

        /// <summary>
        /// Handles the print exception on the UI thread.
        /// </summary>
        /// <param name="e">
        /// The exception to handle.
        /// </param>
        private void HandlePrintException(Exception e)
        {
            // If show authenticate returns true, we should return and not treat this as an error
            if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
            {
                return;
            }

            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Clear our loading indicator and have an
                // OnPrintLicenseSummaryError event get UI processing
                this.unityContainer.Resolve<ILogger>().Error("PrintLicenseSummaryError", e);
                Globals.Instance.CloseProgressDialog();
                if (OnPrintLicenseSummaryError != null)
                    OnPrintLicenseSummaryError(this, new ExceptionEventArgs(e));
            });
        }

        /// <summary>
        /// Executes an asynchronous call to UMS via service reference to delete
        /// a collection of licenses.
        /// </summary>
        public void DeleteSelectedLicenses()
        {
            if (this.SelectedLicenseIds == null || this.SelectedLicenseIds.Count == 0)
            {
                // The caller must select at least one license before deleting.
                throw new ArgumentException();
            }

            // Tally calls to delete pool
            var dictionary = new Dictionary<string, string>();
            // The telemetry event records the delete action together with the number of licenses
            // involved.
            dictionary["Action"] = "Delete";
            dictionary["Count"] = this.SelectedLicenseIds.Count.ToString();
            Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.Pool, dictionary);
            Globals.Instance.ShowProgressDialog(StringResources.DeletingLicenses);
            ILicensingService client = this.unityContainer.Resolve<ILicensingService>();
            client.BeginDeleteLicenses(this.SelectedLicenseIds, this.DeleteSelectedLicensesCompleted, client);
        }

        /// <summary>
        /// Asynchronous call to UMS via service reference to delete licenses has completed.
        /// </summary>
        /// <param name="result">
        /// An IAsyncResult.
        /// </param>
        public void DeleteSelectedLicensesCompleted(IAsyncResult result)
        {
            try
            {
                ILicensingService client = (ILicensingService)result.AsyncState;
                client.EndDeleteLicenses(result);
            
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    if (this.OnDeleteSelectedLicensesCompleted != null)
                        this.OnDeleteSelectedLicensesCompleted(this, new EventArgs());
                    // The selection and product list are cleared after the completion event.
                    // Handlers that run during the event can still read the deleted selection.
                    this.SelectedLicenses = null;
                    this.LicenseAssociatedProducts = null;
                });
            }
            catch (Exception ex)
            {
                // If show authenticate returns true, we should return and not treat this as an error
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    this.unityContainer.Resolve<ILogger>().Error("DeleteSelectedLicensesError", ex);
                    if (this.OnDeleteSelectedLicensesError != null)
                        this.OnDeleteSelectedLicensesError(this, new ExceptionEventArgs(ex));
                });                
            }
        }

        /// <summary>
        /// Executes an asynchronous call to UMS via service reference to import
        /// a list of licenses.
        /// </summary>
        /// <param name="importData">
        /// The data to use for importing.
        /// </param>
        public void ImportLicenses(string importData)
        {
            if (string.IsNullOrEmpty(importData))
            {
                // The import text must not be empty, because the service call is never made
                // without data.
                throw new ArgumentException("importData must have contents to import; it cannot be null or empty.", "importData");
            }

            Globals.Instance.ShowProgressDialog(StringResources.ImportingLicenses);
            ILicensingService client = this.unityContainer.Resolve<ILicensingService>();
            client.BeginImportLicenseData(importData, this.ImportLicensesCompleted, client);
        }

        /// <summary>
        /// Asynchronous call to UMS via service reference to import licenses has completed.
        /// </summary>
        /// <param name="result">
        /// An IAsyncResult.
        /// </param>
        public void ImportLicensesCompleted(IAsyncResult result)
        {
            try
            {
                ILicensingService client = (ILicensingService)result.AsyncState;
                LicenseImportResults importResults = client.EndImportLicenseData(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    if (this.OnImportLicenseCompleted != null)
                        this.OnImportLicenseCompleted(this, new LicenseImportResultsEventArgs(importResults));
                });
            }
            catch (Exception ex)
            {
                // If show authenticate returns true, we should return and not treat this as an error
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    this.unityContainer.Resolve<ILogger>().Error("ImportLicenseError", ex);
                    if (this.OnImportLicenseError != null)
                        this.OnImportLicenseError(this, new ExceptionEventArgs(ex));
                });
            }
        }

        /// <summary>
        /// Executes an asynchronous call to UMS via service client to get a list of licenses eligible
        /// to upgrade
        /// </summary>
        /// <param name="licenseId">The selected license record</param>
        /// <param name="viewNode">Parameter used to pass back an additional view node.</param>
        public void GetUpgrades(int licenseId, object viewNode)
        {
            ILicensingService client = this.unityContainer.Resolve<ILicensingService>();
            // The view node is passed as async state and is returned unchanged with the upgrade
            // results.
            client.BeginGetUpgrades(licenseId, this.GetUpgradesCompleted, viewNode); 
        }

        /// <summary>
        /// Asynchronous call to UMS via service reference to get licenses has completed.
        /// </summary>
        /// <param name="result">
        /// An IAsyncResult.
        /// </param>
        public void GetUpgradesCompleted(IAsyncResult result)
        {
            try
            {
                // The client is resolved again because the async state carries the view node
                // rather than the proxy.
                ILicensingService client = this.unityContainer.Resolve<ILicensingService>();
                object viewNode = result.AsyncState;
                ObservableCollection<LicenseSummaryDetail> licenseSummaries = client.EndGetUpgrades(result);
                RadObservableCollection<LicenseSummaryDisplayDetail> displayDetails = this.CreateLicenseSummaryDisplayDetail(licenseSummaries);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    if (this.OnGetUpgradesCompleted != null)
                        this.OnGetUpgradesCompleted(this, new GetUpgradesEventArgs { Licenses = displayDetails, ViewNode = viewNode });
                });
            }
            catch (Exception ex)
            {
                // If show authenticate returns true, we should return and not treat this as an error
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    this.unityContainer.Resolve<ILogger>().Error("GetUpgradesError", ex);
                    if (this.OnGetUpgradesError != null)
                        this.OnGetUpgradesError(this, new ExceptionEventArgs(ex));
                });
            }
        }

        public RadObservableCollection<LicenseSummaryDisplayDetail> CreateLicenseSummaryDisplayDetail(
            ObservableCollection<LicenseSummaryDetail> licenseSummaries)
        {
            RadObservableCollection<LicenseSummaryDisplayDetail> licenseSummaryDisplayDetails = new RadObservableCollection<LicenseSummaryDisplayDetail>();
            // A null collection from the service makes this throw, and an empty one gives an empty
            // list.
            foreach (var licenseSummary in licenseSummaries)
            {
                licenseSummaryDisplayDetails.Add(new LicenseSummaryDisplayDetail(licenseSummary));
            }
            return licenseSummaryDisplayDetails;
        }


        /// <summary>
        /// Updates the view with the new count.
        /// </summary>
        public void UpdateDisplayCount()
        {
            // The change is raised for both the result text and the loading text. Reading them
            // also recalculates the loading percent.
            this.RaisePropertyChanged(ResultCountPropertyName);
            this.RaisePropertyChanged(LoadingCountPropertyName);
        }
        #endregion

        #region ILicensesViewModel Members

        bool ILicensesViewModel.IsInDesignMode
        {
            get { return this.IsInDesignMode; }
        }

        #endregion
    }
}
