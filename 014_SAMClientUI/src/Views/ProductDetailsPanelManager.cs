/*
 * Builds and drives the product property-sheet dialog used both to create and to edit a product,
 * choosing which panels appear from the view model's custom, child and reclamation flags. The
 * constructor configures the dialog, loads the panels and subscribes to Messenger tokens and
 * view-model events, and OnDialogClosed removes exactly those subscriptions. Pressing OK validates
 * every panel; SaveNextItem then walks the SaveItem steps in enum order. Each step either starts a
 * view-model call whose completion callback resumes the chain at the following step, or skips
 * straight on. The chain ends by closing the progress dialog and the sheet with a true result,
 * while most failures stop it through HandleError.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.Common;
using SAM.Client.UI.Controls;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Resources;
using Telerik.Windows.Controls;
using SAM.Client.UI.AdministrationService;
using CyviVia.ManagementSuite.Information;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Utility;
using System.ComponentModel.Composition;
using SAM.Telemetry;


namespace SAM.Client.UI.Views
{
    using Telemetry = SAM.Telemetry.Telemetry;

    /// <summary>
    /// The dialog is given this object as its PanelManager, so the sheet's OK, Apply, Cancel, Load
    /// and Closed actions arrive in the On* methods below with the panels in a dictionary.
    /// </summary>
    public class ProductDetailsPanelManager : PanelManager, IProductDetailsPanelManager
    {
        /// <summary>
        /// Names the page that SelectPanel shows when the dialog loads. ReclamationTask and
        /// AdvancedReclamation only have panels for non-child products when reclamation is
        /// available; otherwise their fields stay null.
        /// </summary>
        public enum PanelItem
        {
            Details,
            InstallationDetection,
            UsageDetection,
            UnitPrice,
            Allocation,
            Reclamation,
            ReclamationTask,
            AdvancedReclamation
        }

        /// <summary>
        /// Steps of the save chain. SaveNextItem advances by adding one to the underlying value, so
        /// the declared order here is the order of execution, not the order of the switch cases.
        /// Begin and End are markers: OnOk starts from Begin so the first real step is
        /// Manufacturer, and End closes the dialog.
        /// </summary>
        private enum SaveItem
        {
            Begin,
            Manufacturer,
            Product,
            DefinitionFiles,
            UsageFiles,
            UnitPrice,
            Status,
            Allocations,
            CalculateUsage,
            CalculateCompliance,
            Reclamation,
            End,
        }

        private readonly LDPropertySheetDialog dialog;
        private readonly CalculateComplianceCheckboxFooter footerControl;
        /// <summary>
        /// Kept as a field so the completion and error handlers can unhook themselves from the same
        /// command instance that the Status step created.
        /// </summary>
        private MoveProductsToStatusCommand moveProductsToStatusCommand;
        /// <summary>
        /// Set while a save chain is running so a second OK press is ignored; cleared when
        /// validation fails and in HandleError.
        /// </summary>
        private bool bSaving;

        private readonly IProductDetailsViewModel model;
        private PanelObject pnlProductDefinition;
        private PanelObject pnlProductUsageDetection;
        private PanelObject pnlUnitPrice;
        private PanelObject pnlAllocations;
        private PanelObject pnlReclamation;
        private PanelObject pnlReclamationTask;
        private PanelObject pnlReclamationAdvanced;
        private PanelObject pnlProductInstallationDetection;

        /// <summary>
        /// Top-level panels in the order they appear in the sheet's tree. The reclamation
        /// sub-panels are not in this list; they are loaded under the reclamation node instead.
        /// </summary>
        private readonly List<PanelObject> listPanels = new List<PanelObject>();
        public List<PanelObject> ListPanels
        {
            get { return listPanels; }
        }

        public ProductDetailsPanelManager()
        {
            // The view model is a shared static instance, so its NewProduct, CustomProduct and
            // ChildProduct flags must already describe the product before this manager is built;
            // LoadPanels reads them once.
            model = ViewModelLocator.ProductDetailsViewModelStatic;
            Dictionary<string, string> telemetryParams = new Dictionary<string, string>();
            telemetryParams["Action"] = (model.NewProduct) ? "New" : "Edit";
            Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.ProductChanged, telemetryParams);

            dialog = new LDPropertySheetDialog()
            {
                PanelManager = this,
                SheetTitle = StringResources.ProductDetailsTitle,
            };
            // The subtitle combines title and version; a sheet with no selected product gets an
            // empty subtitle.
            dialog.SheetSubtitle = (model.SelectedProduct == null) ? string.Empty : Utils.GetProductNameVersion(model.SelectedProduct.Title, model.SelectedProduct.Version);
            dialog.ResizeMode = ResizeMode.CanResize;
            dialog.DialogTitle = (model.NewProduct) ? StringResources.CreateProductTitle : StringResources.EditProductTitle;
            dialog.Width = Constants.PanelManagerDefaultWidth;
            dialog.Height = Constants.PanelManagerDefaultHeight;
            dialog.LdHelp.HelpBasePath = StringResources.HelpBasePath;

            UpdateIcon();

            footerControl = new CalculateComplianceCheckboxFooter();
            // Compliance recalculation starts unchecked. Its state is read through
            // CalculateCompliance during the save chain to choose between the usage-only step and
            // the full calculation step.
            footerControl.CheckBoxControl.IsChecked = false;

            dialog.SetSheetFooterControl(footerControl);
            // In test mode the panels are never created and nothing is subscribed, so the panel
            // fields stay null and no Messenger callback reaches this instance.
            if (Globals.Instance.IsTest)
            {
                return;
            }

            LoadPanels();
            if (!model.IsInDesignMode)
            {
                dialog.Closed += OnDialogClosed;
                dialog.Loaded += OnDialogLoaded;

                // Each registration uses a string token, so only messages sent with the same token
                // reach these callbacks. Every one is matched by an Unregister in OnDialogClosed.
                Messenger.Default.Register<Product>(this, "GetProductCompleted", GetProductCompleted);
                Messenger.Default.Register<String>(this, "SaveProductCompleted", SaveProductCompleted);
                Messenger.Default.Register<Exception>(this, "SaveProductError", SaveProductError);
                Messenger.Default.Register<Exception>(this, "DuplicateProductFoundError", DuplicateProductFoundError);
                Messenger.Default.Register<String>(this, "SaveUnitPriceDetailsCompleted", SaveUnitPriceDetailsCompleted);
                Messenger.Default.Register<Exception>(this, "SaveUnitPriceDetailsError", SaveUnitPriceDetailsError);
                Messenger.Default.Register<String>(this, "CalculateProductUsageCompleted", CalculateProductUsageCompleted);
                Messenger.Default.Register<Exception>(this, "CalculateProductUsageError", CalculateProductUsageError);
                Messenger.Default.Register<String>(this, "SetProductDefinitionFilesCompleted", SetProductDefinitionFilesCompleted);
                Messenger.Default.Register<Exception>(this, "SetProductDefinitionFilesError", SetProductDefinitionFilesError);
                Messenger.Default.Register<String>(this, "SetProductUsageFilesCompleted", SetProductUsageFilesCompleted);
                Messenger.Default.Register<Exception>(this, "SetProductUsageFilesError", SetProductUsageFilesError);
                Messenger.Default.Register<SLM_Manufacturer>(this, "SaveManufacturerCompleted", SaveManufacturerCompleted);
                Messenger.Default.Register<Exception>(this, "SaveManufacturerError", SaveManufacturerError);
                Messenger.Default.Register<ManufacturerSummary>(this, "GetManufacturerSummaryByNameCompleted", GetManufacturerSummaryByNameCompleted);
                Messenger.Default.Register<Exception>(this, "GetManufacturerSummaryByNameError", GetManufacturerSummaryByNameError);

                // Reclamation and allocation results arrive as view-model events rather than
                // messages; these are detached in OnDialogClosed as well.
                model.OnSetProductReclamationCompleted += SetProductReclamationCompleted;
                model.OnSetProductReclamationError += SetProductReclamationError;
                model.OnSetProductAllocationsCompleted += SetProductAllocationsCompleted;
                model.OnSetProductAllocationsError += SetProductAllocationsError;
            }
        }

        private void LoadPanels()
        {
            // Custom products get ProductInstallationDetectionPanel and all others get
            // ProductAdpInstallationDetectionPanel, both under the same page title.
            pnlProductDefinition = new ProductDetailsPanel {TreeViewItemName = StringResources.DefinitionPageTitle, ID = "ProductDetailsPanel"};
            if (model.CustomProduct)
            {
                pnlProductInstallationDetection = new ProductInstallationDetectionPanel { TreeViewItemName = StringResources.InstallationDetectionPageTitle, ID = "ProductInstallationDetectionPanel" };
            }
            else
            {
                pnlProductInstallationDetection = new ProductAdpInstallationDetectionPanel { TreeViewItemName = StringResources.InstallationDetectionPageTitle, ID = "ProductAdpInstallationDetectionPanel" };
            }
            pnlProductUsageDetection = new ProductUsageDetectionPanel {TreeViewItemName = StringResources.UsageDetectionPageTitle, ID = "ProductUsageDetectionPanel"};
            // Child products get the contained variants of the price, allocation and reclamation
            // pages and never get task or advanced reclamation sub-panels.
            if (model.ChildProduct)
            {
                pnlUnitPrice = new ContainedProductUnitPricePanel {TreeViewItemName = StringResources.UnitPricePageTitle, ID = "ContainedProductUnitPricePanel"};
                pnlAllocations = new ContainedProductAllocationsPanel { TreeViewItemName = StringResources.AllocationsPageTitle, ID = "ContainedProductAllocationsPanel"};

                // Without reclamation available, a placeholder panel takes the reclamation page,
                // so the tree still has six top-level entries.
                if (Globals.Instance.ReclamationAvailable)
                {
                    pnlReclamation = new ContainedProductReclamationPanel(model) {TreeViewItemName = StringResources.ReclamationPageTitle, ID = "ContainedProductReclamationPanel"};
                }
                else
                {
                    pnlReclamation = new ProductReclamationNotAllowedPanel { TreeViewItemName = StringResources.ReclamationPageTitle, ID = "ProductReclamationNotAllowedPanel" };
                }
                
            }
            else
            {
                // Non-child pages receive the view model directly, unlike the contained price and
                // allocation pages.
                pnlUnitPrice = new ProductUnitPricePanel(model) {TreeViewItemName = StringResources.UnitPricePageTitle, ID = "ProductUnitPricePanel"};
                pnlAllocations = new ProductAllocationsPanel(model) { TreeViewItemName = StringResources.AllocationsPageTitle, ID = "ProductAllocationsPanel"};
                if (Globals.Instance.ReclamationAvailable)
                {
                    pnlReclamation = new ProductReclamationPanel(model) {TreeViewItemName = StringResources.ReclamationPageTitle, ID = "ProductReclamationPanel"};
                    pnlReclamationTask = new ProductReclamationTaskPanel(model) {TreeViewItemName = StringResources.ReclamationTaskPageTitle, ID = "ProductReclamationTaskPanel"};
                    pnlReclamationAdvanced = new ProductReclamationAdvancedPanel(model) {TreeViewItemName = StringResources.ReclamationAdvancedPageTitle, ID = "ProductReclamationAdvancedPanel"};
                    // The task and advanced pages follow ProductReclamation.IsEnabled one way, so
                    // toggling reclamation on the main page enables or disables them with no extra
                    // code here.
                    var reclamationAdvancedBinding = new Binding("ProductReclamation.IsEnabled")
                    {
                        Source = model,
                        Mode = BindingMode.OneWay
                    };
                    pnlReclamationAdvanced.SetBinding(UIElement.IsEnabledProperty, reclamationAdvancedBinding);
                    var reclamationTaskBinding = new Binding("ProductReclamation.IsEnabled")
                    {
                        Source = model,
                        Mode = BindingMode.OneWay
                    };
                    pnlReclamationTask.SetBinding(UIElement.IsEnabledProperty, reclamationTaskBinding);
                }
                else
                {
                    pnlReclamation = new ProductReclamationNotAllowedPanel { TreeViewItemName = StringResources.ReclamationPageTitle, ID="ProductReclamationNotAllowedPanel"};
                }
            }

            // The add order sets the tree order and must stay in step with the PanelItem cases
            // used by SelectPanel.
            ListPanels.Add(pnlProductDefinition);
            ListPanels.Add(pnlProductInstallationDetection);
            ListPanels.Add(pnlProductUsageDetection);
            ListPanels.Add(pnlUnitPrice);
            ListPanels.Add(pnlAllocations);
            ListPanels.Add(pnlReclamation);
            dialog.LoadPanels(null, ListPanels);

            // Sub-panels are nested only when the reclamation node exists and both sub-panels were
            // built, which in this method happens only for non-child products with reclamation
            // available. The node is expanded so they are visible at once.
            if (pnlReclamation.TreeViewItem != null && pnlReclamationTask != null && pnlReclamationAdvanced != null)
            {
                dialog.LoadPanels(pnlReclamation.TreeViewItem, new List<PanelObject>
                {
                    pnlReclamationTask,
                    pnlReclamationAdvanced
                });

                pnlReclamation.TreeViewItem.ExpandAll();
            }

            // Runs after loading so a user without software distribution rights sees the
            // reclamation pages disabled; GetProductCompleted repeats it.
            DisablePanelsIfNecessary();
        }

        public LDPropertySheetDialog Dialog
        {
            get { return dialog; }
        }

        public PanelItem SelectedPanel { get; set; }

        /// <summary>
        /// Reads the footer checkbox; an indeterminate (null) state counts as false.
        /// </summary>
        public bool CalculateCompliance
        {
            get { return footerControl.CheckBoxControl.IsChecked.GetValueOrDefault(); }
            set { footerControl.CheckBoxControl.IsChecked = value; }
        }

        /// <summary>
        /// Write-only hook for callers to observe the dialog closing. A null handler is ignored,
        /// and handlers are only added here, never removed.
        /// </summary>
        public EventHandler<WindowClosedEventArgs> ClosedHandler
        {
            set
            {
                if (dialog != null && value != null)
                {
                    dialog.Closed += value;
                }
            }
        }

        public bool? DialogResult
        {
            get { return dialog.DialogResult; }
            set { dialog.DialogResult = value; }
        }

        public void ShowDialog()
        {
            dialog.ShowDialog();
        }

        public void CloseDialog()
        {
            dialog.Close();
        }

        private void OnDialogLoaded(object sender, RoutedEventArgs args)
        {
            // Shows the page named by SelectedPanel once the dialog has loaded; Details is used
            // when nothing was set, since it is the enum's first value.
            SelectPanel();
        }

        private void SelectPanel()
        {
            PanelObject panel;
            // Maps the enum to the matching field. In configurations without task or advanced
            // reclamation panels, those fields are null.
            switch (SelectedPanel)
            {
                case PanelItem.Details:
                    panel = pnlProductDefinition;
                    break;
                case PanelItem.InstallationDetection:
                    panel = pnlProductInstallationDetection;
                    break;
                case PanelItem.UsageDetection:
                    panel = pnlProductUsageDetection;
                    break;
                case PanelItem.UnitPrice:
                    panel = pnlUnitPrice;
                    break;
                case PanelItem.Allocation:
                    panel = pnlAllocations;
                    break;
                case PanelItem.Reclamation:
                    panel = pnlReclamation;
                    break;
                case PanelItem.ReclamationTask:
                    panel = pnlReclamationTask;
                    break;
                case PanelItem.AdvancedReclamation:
                    panel = pnlReclamationAdvanced;
                    break;
                default:
                    panel = pnlProductDefinition;
                    break;
            }
            dialog.SelectPanel(panel);
        }

        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            // Detaches itself first, then removes every Messenger and view-model subscription made
            // in the constructor, so later messages and events from the shared view model no
            // longer reach this manager.
            dialog.Closed -= OnDialogClosed;
            dialog.Loaded -= OnDialogLoaded;

            Messenger.Default.Unregister<Product>(this, GetProductCompleted);
            Messenger.Default.Unregister<String>(this, SaveProductCompleted);
            Messenger.Default.Unregister<Exception>(this, SaveProductError);
            Messenger.Default.Unregister<Exception>(this, DuplicateProductFoundError);
            Messenger.Default.Unregister<String>(this, SaveUnitPriceDetailsCompleted);
            Messenger.Default.Unregister<Exception>(this, SaveUnitPriceDetailsError);
            Messenger.Default.Unregister<String>(this, CalculateProductUsageCompleted);
            Messenger.Default.Unregister<Exception>(this, CalculateProductUsageError);
            Messenger.Default.Unregister<String>(this, SetProductDefinitionFilesCompleted);
            Messenger.Default.Unregister<Exception>(this, SetProductDefinitionFilesError);
            Messenger.Default.Unregister<String>(this, SetProductUsageFilesCompleted);
            Messenger.Default.Unregister<Exception>(this, SetProductUsageFilesError);
            Messenger.Default.Unregister<SLM_Manufacturer>(this, SaveManufacturerCompleted);
            Messenger.Default.Unregister<Exception>(this, SaveManufacturerError);
            Messenger.Default.Unregister<ManufacturerSummary>(this, GetManufacturerSummaryByNameCompleted);
            Messenger.Default.Unregister<Exception>(this, GetManufacturerSummaryByNameError);

            model.OnSetProductReclamationCompleted -= SetProductReclamationCompleted;
            model.OnSetProductReclamationError -= SetProductReclamationError;
            model.OnSetProductAllocationsCompleted -= SetProductAllocationsCompleted;
            model.OnSetProductAllocationsError -= SetProductAllocationsError;
        }

        public bool OnOk(Dictionary<string, PanelObject> dictionary)
        {
            // Every path returns false so the sheet does not close itself; the dialog closes only
            // when the save chain reaches End. A repeated OK while bSaving is set is ignored, and
            // failed validation clears the flag so the user can correct and retry.
            if (bSaving)
            {
                return false;
            }
            bSaving = true;

            if (!OnApply(dictionary))
            {
                bSaving = false;
                return false;
            }

            Dictionary<string, string> telemetryParams = new Dictionary<string, string>();
            telemetryParams["Action"] = "Save";
            telemetryParams["IsNew"] = model.NewProduct.ToString();
            telemetryParams["Recalculate"] = CalculateCompliance.ToString();
            Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.ProductChanged, telemetryParams);

            // Starting from Begin makes Manufacturer the first step; everything after this runs
            // through callbacks.
            SaveNextItem(SaveItem.Begin);
            return false;
        }

        public void OnClosed(Dictionary<string, PanelObject> dictionary)
        {
            // Lets each non-null panel react to the sheet closing.
            foreach (var t in dictionary.Values)
            {
                if (t != null)
                {
                    t.OnClosed();
                }
            }
        }

        public bool OnApply(Dictionary<string, PanelObject> dictionary)
        {
            var isValid = true;
            PanelObject invalidPanel = null;
            // Every panel's OnOk is called even after one fails, so all panels validate. If
            // several fail, the last one enumerated is the one selected.
            foreach (var t in dictionary.Values)
            {
                if (t != null && !t.OnOk())
                {
                    invalidPanel = t;
                }
            }
            if (invalidPanel != null)
            {
                dialog.SelectPanel(invalidPanel);
                isValid = false;
            }

            return isValid;
        }

        public bool OnLoad(Dictionary<string, PanelObject> dictionary)
        {
            return true;
        }

        public bool OnCancel(Dictionary<string, PanelObject> dictionary)
        {
            // Cancel sets a false result and closes without saving anything.
            dialog.DialogResult = false;
            CloseDialog();
            return true;
        }

        private void SaveNextItem(SaveItem previousSaveItem)
        {
            // Advancing by one relies on SaveItem's declared order. For example, a callback
            // passing UnitPrice continues with Status, and one passing CalculateCompliance
            // continues with Reclamation.
            SaveItem nextSaveItem = (SaveItem)(((int)previousSaveItem) + 1);

            switch (nextSaveItem)
            {
                case SaveItem.Manufacturer:
                    // Only custom products without a positive manufacturer id need a manufacturer;
                    // a null id counts as 0. Otherwise the lookup by the product's Name answers in
                    // GetManufacturerSummaryByNameCompleted, which either resumes the chain or
                    // creates a manufacturer first.
                    if (!model.CustomProduct || model.SelectedProduct.Manufacturer_Idn.GetValueOrDefault(0) > 0)
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    else
                    {
                        // Fire off events to get manufacturer (or add it) and keep going
                        try
                        {
                            model.GetManufacturerSummaryByName(model.SelectedProduct.Name);
                        }
                        catch (Exception e)
                        {
                            SaveManufacturerError(e);
                        }
                    }                    
                    break;
                case SaveItem.Product:
                    // The progress dialog opens here for every product type and stays open until
                    // End or HandleError closes it.
                    Globals.Instance.ShowProgressDialog(StringResources.SavingProductStatus);
                    // Only custom products are saved here; SaveProductCompleted resumes at
                    // DefinitionFiles.
                    if (model.CustomProduct)
                    {
                        // Fire off events to save product and keep going
                        try
                        {
                            model.SaveProduct();
                        }
                        catch (Exception e)
                        {
                            SaveProductError(e);
                        }
                    }
                    else
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    break;
                case SaveItem.DefinitionFiles:
                    // Definition files are sent only when the view model allows adding them;
                    // SetProductDefinitionFilesCompleted resumes at UsageFiles.
                    if (model.CanAddDefinitionFiles)
                    {
                        // Fire off events to save product definition files and keep going
                        try
                        {
                            model.SetProductDefinitionFiles();
                        }
                        catch (Exception e)
                        {
                            SetProductDefinitionFilesError(e);
                        }
                    }
                    else
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    break;
                case SaveItem.UsageFiles:
                    if (model.CanAddUsageFiles)
                    {
                        // Fire off events to save product usage files and keep going
                        try
                        {
                            model.SetProductUsageFiles();
                        }
                        catch (Exception e)
                        {
                            SetProductUsageFilesError(e);
                        }
                    }
                    else
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    break;
                case SaveItem.UnitPrice:
                    // Unit price is saved only for monitored products;
                    // SaveUnitPriceDetailsCompleted resumes at Status.
                    if (model.MonitoredProduct)
                    {
                        // Fire off events to save unit price and keep going
                        try
                        {
                            model.SaveUnitPriceDetails();
                        }
                        catch (Exception e)
                        {
                            SaveUnitPriceDetailsError(e);
                        }
                    }
                    else
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    break;
                // Reclamation is saved only for non-child products when the user has software
                // distribution rights, and then only if an existing product already has a
                // reclamation record or reclamation is enabled. For example, a new product with
                // Enabled 0 skips this step, while an existing product with a nonzero reclamation
                // id is saved even when disabled. This case runs after CalculateCompliance because
                // of the enum order.
                case SaveItem.Reclamation:
                    // Save if required.
                    if (!model.ChildProduct && Globals.Instance.HasSoftwareDistributionRights && 
                        (!(model.NewProduct || model.ProductReclamation.SLM_ProductReclamation_idn == 0) || model.ProductReclamation.Enabled == 1))
                    {
                        try
                        {
                            model.SetProductReclamation();
                        }
                        catch (Exception e)
                        {
                            // A synchronous failure goes through the same handler as an
                            // asynchronous one, which reports the error and still continues.
                            SetProductReclamationError(this, new ExceptionEventArgs(e));
                        }
                    }
                    else
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    break;
                case SaveItem.Status:
                    // Status moves only when the user may edit it and the action differs from the
                    // value recorded as OriginalStatus.
                    if (!model.CanEditStatus || model.OriginalStatus == model.SelectedProduct.Action)
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    else
                    {
                        ProductAction productAction = ProductAction.Monitored;
                        // Any Action value other than the three listed leaves the target at
                        // Monitored.
                        switch (model.SelectedProduct.Action)
                        {
                            case (int)ProductAction.Monitored:
                                productAction = ProductAction.Monitored;
                                break;
                            case (int)ProductAction.Discovered:
                                productAction = ProductAction.Discovered;
                                break;
                            case (int)ProductAction.Ignored:
                                productAction = ProductAction.Ignored;
                                break;
                        }
                        moveProductsToStatusCommand = new MoveProductsToStatusCommand
                        {
                            TargetStatus = productAction,
                            ProductIdsToMove = new List<int> { model.SelectedProduct.Product_Idn }
                        };
                        // Handlers are attached only when the command will run, and both handlers
                        // detach them before moving on or failing.
                        if (moveProductsToStatusCommand.CanExecute(false))
                        {
                            moveProductsToStatusCommand.SetSelectedProductsActionCompleted += SetSelectedProductsActionCompleted;
                            moveProductsToStatusCommand.SetSelectedProductsActionError += SetSelectedProductsActionError;
                            moveProductsToStatusCommand.Execute(false);
                        }
                        else
                        {
                            // If the command refuses to run, the chain stops with an error instead
                            // of skipping the status change.
                            HandleError(new InvalidOperationException(StringResources.UnableToSaveStatus), StringResources.UnableToSaveStatus);
                        }
                    }
                    break;
                case SaveItem.Allocations:
                    // Allocations are saved only for products that are not children, using the
                    // selected product's id; SetProductAllocationsCompleted resumes at
                    // CalculateUsage.
                    if (!model.ChildProduct)
                    {
                        try
                        {
                            model.SetProductAllocations(model.SelectedProduct.Product_Idn);
                        }
                        catch (Exception e)
                        {
                            SetProductAllocationsError(this, new ExceptionEventArgs(e));
                        }
                    }
                    else
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    break;
                case SaveItem.CalculateUsage:
                    if (!CalculateCompliance)
                    {
                        // Only do this if we are not calculating compliance, which will do both
                        // Fire off events to calculate usage and keep going
                        try
                        {
                            model.CalculateProductUsage(model.SelectedProduct.Product_Idn);
                        }
                        catch (Exception e)
                        {
                            CalculateProductUsageError(e);
                        }
                    }
                    else
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    break;
                case SaveItem.CalculateCompliance:
                    if (CalculateCompliance)
                    {
                        // Fire off events to calculate compliance and keep going
                        try
                        {
                            // The calculation is started and the chain moves on immediately
                            // without a completion callback; only an exception thrown here stops
                            // the chain.
                            ViewModelLocator.CalculationsViewModelStatic.CalculateAllProductsUsageAndCompliance();
                            SaveNextItem(nextSaveItem);
                        }
                        catch (Exception e)
                        {
                            HandleError(e, StringResources.UnableToCalculateLicenses);
                        }
                    }
                    else
                    {
                        SaveNextItem(nextSaveItem);
                    }
                    break;
                case SaveItem.End:
                    // Success path: the progress dialog closes and the sheet closes with a true
                    // result.
                    Globals.Instance.CloseProgressDialog();
                    dialog.DialogResult = true;
                    CloseDialog();
                    break;
                default:
                    SaveNextItem(nextSaveItem);
                    break;
            }
        }

        private void HandleError(Exception e, string errorMessage)
        {
            // Ends the current save attempt. Clearing bSaving lets the user press OK again, and
            // the progress dialog is closed before the error dialog is shown. Callers that
            // continue after an error call SaveNextItem themselves afterwards.
            bSaving = false;
            Globals.Instance.CloseProgressDialog();
            Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.ErrorTitle);
        }

        // Messenger callbacks

        public void GetProductCompleted(Product ignore)
        {
            // Refreshes the sheet icon and the rights-based disabling whenever a loaded product is
            // reported; the payload is not used.
            UpdateIcon();
            DisablePanelsIfNecessary();
        }

        private void UpdateIcon()
        {
            // There is nothing to draw for a sheet without a selected product.
            if (model.SelectedProduct == null)
            {
                return;
            }
            // The converter is asked for a 32-sized image of the product, and only the image's
            // source URI is handed to the dialog.
            var productConverter = new Converters.DalsalorProductTypeConverter();
            var image = (System.Windows.Media.Imaging.BitmapImage)productConverter.Convert(model.SelectedProduct, 
                typeof(System.Windows.Media.ImageSource), 32, null);
            dialog.SetSheetTitleImage(image.UriSource.ToString());
        }

        /// <summary>
        /// If the user doesn't have the appropriate rights, disable reclamation panels.
        /// </summary>
        private void DisablePanelsIfNecessary()
        {
            // pnlReclamation is set in every LoadPanels branch, while the task and advanced panels
            // exist only for non-child products with reclamation available, hence the null checks.
            if (!Globals.Instance.HasSoftwareDistributionRights)
            {
                pnlReclamation.IsEnabled = false;
                if (pnlReclamationTask != null)
                {
                    pnlReclamationTask.IsEnabled = false;
                }
                if (pnlReclamationAdvanced != null)
                {
                    pnlReclamationAdvanced.IsEnabled = false;
                }
            }
        }

        public void SaveProductCompleted(String ignore)
        {
            // Each completion callback names the step that just finished, so SaveNextItem
            // continues with the one after it; here, DefinitionFiles.
            SaveNextItem(SaveItem.Product);
        }

        public void SaveProductError(Exception e)
        {
            HandleError(e, StringResources.UnableToSaveProduct);
        }

        public void DuplicateProductFoundError(Exception e)
        {
            // A duplicate product stops the chain like any other save error, but with its own
            // message.
            HandleError(e, StringResources.DuplicateProductFoundError);
        }

        public void SaveUnitPriceDetailsCompleted(String ignore)
        {
            SaveNextItem(SaveItem.UnitPrice);
        }

        public void SaveUnitPriceDetailsError(Exception e)
        {
            HandleError(e, StringResources.UnableToSaveUnitPrice);
        }

        public void SetProductReclamationCompleted(object sender, EventArgs args)
        {
            SaveNextItem(SaveItem.Reclamation);
        }

        public void SetProductReclamationError(object sender, ExceptionEventArgs args)
        {
            // Reports the failure and then still advances to End, so the sheet closes with a true
            // result after the error dialog.
            HandleError(args.TheException, StringResources.UnableToSaveProductReclamation);
            // We can probably ignore the error and continue on.
            SaveNextItem(SaveItem.Reclamation);
        }

        public void SetSelectedProductsActionCompleted(object sender, BoolEventArgs args)
        {
            // Detaches from the command before resuming at Allocations, so a later status change
            // does not call these handlers twice.
            moveProductsToStatusCommand.SetSelectedProductsActionCompleted -= SetSelectedProductsActionCompleted;
            moveProductsToStatusCommand.SetSelectedProductsActionError -= SetSelectedProductsActionError;
            SaveNextItem(SaveItem.Status);
        }
        
        public void SetSelectedProductsActionError(object sender, ExceptionEventArgs args)
        {
            moveProductsToStatusCommand.SetSelectedProductsActionCompleted -= SetSelectedProductsActionCompleted;
            moveProductsToStatusCommand.SetSelectedProductsActionError -= SetSelectedProductsActionError;
            HandleError(args.TheException, StringResources.UnableToSaveStatus);
        }

        public void CalculateProductUsageCompleted(String ignore)
        {
            SaveNextItem(SaveItem.CalculateUsage);
        }

        public void CalculateProductUsageError(Exception e)
        {
            // A usage calculation failure is reported, but the chain continues to
            // CalculateCompliance.
            HandleError(e, StringResources.UnableToCalculateProductUsage);
            // Ignore the error and keep going
            SaveNextItem(SaveItem.CalculateUsage);
        }

        public void SetProductDefinitionFilesCompleted(String ignore)
        {
            SaveNextItem(SaveItem.DefinitionFiles);
        }

        public void SetProductDefinitionFilesError(Exception e)
        {
            // Definition file failures stop the chain; the usage file step is not reached.
            HandleError(e, StringResources.UnableToSaveDefinitionFiles);
        }

        public void SetProductUsageFilesCompleted(String ignore)
        {
            SaveNextItem(SaveItem.UsageFiles);
        }

        public void SetProductUsageFilesError(Exception e)
        {
            HandleError(e, StringResources.UnableToSaveUsageFiles);
        }

        public void SaveManufacturerCompleted(SLM_Manufacturer manufacturer)
        {
            // Stores the new manufacturer id in both the current and original id fields, then
            // resumes at Product.
            model.SelectedProduct.Manufacturer_Idn = manufacturer.SLM_Manufacturer_Idn;
            model.SelectedProduct.Orig_Manufacturer_Idn = manufacturer.SLM_Manufacturer_Idn;
            SaveNextItem(SaveItem.Manufacturer);
        }

        public void SaveManufacturerError(Exception e)
        {
            HandleError(e, StringResources.UnableToCreateManufacturer);
        }

        public void GetManufacturerSummaryByNameCompleted(ManufacturerSummary manufacturer)
        {
            // A null summary means no manufacturer matched, so one is created under the product's
            // Name and SaveManufacturerCompleted continues the chain. Otherwise its id is copied
            // onto the product and the chain resumes at Product.
            if (manufacturer == null)
            {
                // Need to create a manufacturer
                model.SaveManufacturer(model.SelectedProduct.Name);
            }
            else
            {
                if (model.SelectedProduct != null)
                {
                    model.SelectedProduct.Manufacturer_Idn = manufacturer.Manufacturer_Idn;
                }
                SaveNextItem(SaveItem.Manufacturer);
            }
        }

        public void GetManufacturerSummaryByNameError(Exception e)
        {
            // A failed lookup is treated like a missing manufacturer and falls back to creating
            // one.
            model.SaveManufacturer(model.SelectedProduct.Name);
        }

        public void SetProductAllocationsCompleted(object sender, EventArgs args)
        {
            SaveNextItem(SaveItem.Allocations);
        }

        public void SetProductAllocationsError(object sender, ExceptionEventArgs args)
        {
            // Allocation failures stop the chain; unlike reclamation, the step is not skipped.
            HandleError(args.TheException, StringResources.UnableToSaveProductAllocationsError);
        }
    }
}
