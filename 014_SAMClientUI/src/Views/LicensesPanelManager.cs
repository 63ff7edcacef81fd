/*
 * Drives a property-sheet dialog for creating or editing one software license, with five panels
 * working against a shared license details view model. The constructor resets that view model and
 * either asks it to load an existing license by id or seeds a new license with defaults. It then
 * configures the dialog, picks a footer depending on whether the license is linked, loads the
 * panels and subscribes to messenger tokens for load and save results. Saving is split in two:
 * OnOk validates every panel through OnApply, starts the save and keeps the dialog open, and
 * SaveLicenseDetailCompleted later closes it. Closing the dialog unregisters those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.ViewModel;
using SAM.Telemetry;
using Telerik.Windows.Controls;
using Constants = SAM.Client.UI.Common.Constants;

namespace SAM.Client.UI.Views
{
    using Telemetry = SAM.Telemetry.Telemetry;

    public class LicensesPanelManager : PanelManager
    {
        private readonly LDPropertySheetDialog dialog;
        private readonly UserControl footerControl;
        /// <summary>
        /// Set while a save is in flight so further OK presses are ignored; cleared by the
        /// completion message and by either error message.
        /// </summary>
        private bool bSaving;
        private readonly LicenseDetailsViewModel model;
        /// <summary>
        /// Kept after loading so DisableIfLinked can reach each panel.
        /// </summary>
        private List<PanelObject> listPanels;

        public LicensesPanelManager(int licenseId, ProductSummary startingProduct, EventHandler<WindowClosedEventArgs> closedHandler, bool isLinked)
        {
            // Reset before the static instance is read, because OnOk and the save callbacks reach
            // the same view model through ViewModelLocator as well as through this field.
            ViewModelLocator.ClearLicenseDetailsViewModel();
            model = ViewModelLocator.LicenseDetailsViewModelStatic;
            model.IsLinked = isLinked;

            //---Telemetry----------------------
            Dictionary<string, string> telemetryProperties = new Dictionary<string, string>()
                                                             {
                                                                 {"Action", licenseId > 0 ? "Edit": "New"}, 
                                                                 {"FromProduct", (startingProduct != null).ToString()},
                                                             };
            // Action is "Edit" for any positive id and "New" otherwise; FromProduct records
            // whether a starting product was passed.
            Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.LicensePanelActions, telemetryProperties, false);
            //----------------------------------

            if(licenseId > 0)
            {
                // Only a positive id counts as an existing license; zero and negative ids take the
                // new-license branch below.
                model.GetLicenseDetail(licenseId);
                
            }
            else
            {
                // A new license starts consumptive, of the software usage rights type, with
                // quantity 1 and owned by the current console user.
                model.LicenseDetails = new LicenseDetail
                                     {
                                         SoftwareLicense = new SLM_SoftwareLicense
                                                             {
                                                                 LiceConsumpMode = (int)UsagePlanType.Consumptive,
                                                                 SoftwareLicenseType = (int?) LicenseType.SoftwareUsageRights,
                                                                 Quantity = 1,
                                                                 OwnerId = Globals.Instance.ConsoleUserIdn
                                                             }
                                     };
                // Opening from a product pre-associates that product and uses its name as the
                // license name, which the subtitle below then picks up.
                if(startingProduct != null)
                {
                    model.AssociatedProducts.Add(startingProduct.ToAssociatedProductSummary());
                    model.LicenseDetails.SoftwareLicense.Name = startingProduct.ProductName;
                }
            }
            
            // The subtitle is read once, here, from the model's license name at construction time.
            dialog = new LDPropertySheetDialog
                         {
                             PanelManager = this,
                             SheetTitle = Resources.StringResources.LicenseDetailsTitle,
                             SheetSubtitle = model.LicenseDetails.SoftwareLicense.Name,
                             ResizeMode = ResizeMode.CanResize,
                             Width = Constants.PanelManagerDefaultWidth,
                             Height = Constants.PanelManagerDefaultHeight
                         };
            
            dialog.LdHelp.HelpBasePath = Resources.StringResources.HelpBasePath;
            // The caller's handler is attached before OnDialogClosed, so it is added to Closed
            // first.
            if(closedHandler != null) dialog.Closed += closedHandler;
            dialog.Closed += OnDialogClosed;
            dialog.DialogTitle = licenseId == 0 ? Resources.StringResources.CreateLicenseTitle : Resources.StringResources.EditLicenseTitle;
            // The full name has the form "Name, Version=..., Culture=..., PublicKeyToken=..."; the
            // text before the first comma is the simple name, so an assembly named A gives
            // "/A;component/Images/License32.png".
            var assemblyName = Assembly.GetExecutingAssembly().FullName;
            var assemblyShortName = assemblyName.Substring(0, assemblyName.IndexOf(','));
            dialog.SetSheetTitleImage("/" + assemblyShortName + ";component/Images/License32.png");
            
            // Linked licenses get a footer without the compliance checkbox; others get the
            // checkbox footer, unchecked, that CalculateCompliance reads and writes.
            if (model.IsLinked)
            {
                footerControl = new UI.Controls.LinkedLicenseFooter();
               
            }
            else
            {
                var cb = new UI.Controls.CalculateComplianceCheckboxFooter { CheckBoxControl = { IsChecked = false } };
                footerControl = cb;
                
            }
            dialog.SetSheetFooterControl(footerControl);
            // In test mode the constructor stops here: no panels are loaded and no messenger
            // handlers are registered, so load and save results never reach this manager.
            if(Globals.Instance.IsTest) return;
            LoadPanels();
            // Registration is skipped in design mode.
            if(!model.IsInDesignMode)
            {
                Messenger.Default.Register<Exception>(this, "GetLicenseDetailError", GetLicenseDetailError);
                Messenger.Default.Register<string>(this, "SaveLicenseDetailCompleted", SaveLicenseDetailCompleted);
                Messenger.Default.Register<Exception>(this, "SaveLicenseDetailError", SaveLicenseDetailError);
            }
           
        }

        void LoadPanels()
        {
            var definitionPanel = new LicenseDefinitionPanel
                                      {
                                          TreeViewItemName = Resources.StringResources.DefinitionPageTitle,
                                          ID = "LicenseDefinitionPanel" ,
                                      };
            var associationPanel = new LicenseProductAssociationPanel
                                       {
                                           TreeViewItemName = Resources.StringResources.ProductAssociationPageTitle,
                                           ID = "LicenseProductAssociationPanel",
                                       };
            var recordsPanel = new LicenseRecordsPanel
                                   {
                                       TreeViewItemName = Resources.StringResources.RecordsPageTitle,
                                       ID = "LicenseRecordsPanel",
                                   };
            var purchasePanel = new LicensePurchasePanel
                                    {
                                        TreeViewItemName = Resources.StringResources.PurchasePageTitle,
                                        ID = "LicensePurchasePanel",
                                    };
            var shippingPanel = new LicenseShippingPanel
                                    {
                                        TreeViewItemName = Resources.StringResources.ShippingPageTitle,
                                        ID = "LicenseShippingPanel",
                                    };
            // The list order is the order handed to the dialog.
            listPanels = new List<PanelObject>
                              {
                                  definitionPanel, 
                                  associationPanel, 
                                  recordsPanel, 
                                  purchasePanel, 
                                  shippingPanel
                              };
            // DisableIfLinked needs listPanels, so it runs only after the list has been built and
            // loaded.
            dialog.LoadPanels(null, listPanels);
            DisableIfLinked();
        }

        /// <summary>
        /// For a linked license every panel and the footer are disabled, OK is hidden and Cancel is
        /// relabelled Close, which leaves the sheet view-only.
        /// </summary>
        private void DisableIfLinked()
        {
            if(model.IsLinked)
            {
                foreach (var p in listPanels)
                {
                    p.IsEnabled = false;
                }
                if (dialog != null)
                {
                    dialog.OKButton.Visibility = Visibility.Collapsed;
                    dialog.CancelButton.Content = Resources.StringResources.CloseButton;
                }
                if (footerControl != null) footerControl.IsEnabled = false;
            }
           
        }

        /// <summary>
        /// False whenever the footer is not the checkbox footer (linked licenses) or the box is
        /// unchecked or indeterminate; setting it has no effect with the linked footer.
        /// </summary>
        public bool CalculateCompliance
        {
            get
            {
               
                var cb = footerControl as UI.Controls.CalculateComplianceCheckboxFooter;
                return (cb != null && (cb.CheckBoxControl.IsChecked.GetValueOrDefault()));
            }
            set
            {
                var cb = footerControl as UI.Controls.CalculateComplianceCheckboxFooter;
                if (cb != null)
                    cb.CheckBoxControl.IsChecked = value;
            }
        }

        public bool? DialogResult
        {
            get { return dialog.DialogResult; }
            set { dialog.DialogResult = value; }
        }

        public void Show()
        {
            dialog.Show();
        }

        public void ShowDialog()
        {
            dialog.ShowDialog();
        }

        public void CloseDialog()
        {
            dialog.Close();
        }

        /// <summary>
        /// Detaches itself and the three messenger handlers, so later messages on these tokens no
        /// longer call into this manager.
        /// </summary>
        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            // Clean up
            dialog.Closed -= OnDialogClosed;
            Messenger.Default.Unregister<Exception>(this, GetLicenseDetailError);
            Messenger.Default.Unregister<string>(this, SaveLicenseDetailCompleted);
            Messenger.Default.Unregister<Exception>(this, SaveLicenseDetailError);
        }

        /// <summary>
        /// Returns false in every path so the dialog stays open; on success the close comes from
        /// SaveLicenseDetailCompleted once the save finishes.
        /// </summary>
        public bool OnOk(Dictionary<string, PanelObject> dictionary)
        {
            // Re-entry guard: a second OK while a save is pending does nothing.
            if(bSaving) return false;
            
            bSaving = true;
            var result = OnApply(dictionary);
            // When any panel rejects its input the flag is reset, so the user can correct the
            // input and press OK again.
            if (!result)
            {
                bSaving = false;
                return false;
            }
            //null the group Idn as we don't support the More menu in this window.
            ViewModelLocator.LicenseDetailsViewModelStatic.LicenseDetails.SoftwareLicense.ProductGroup_Idn = null;
            //---Telemetry----------------------
            Dictionary<string, string> telemetryProperties = new Dictionary<string, string>()
                                                             {
                                                                 {"Action", "Save"}, 
                                                                 {"IsNew", (model.LicenseDetails.SoftwareLicense.SLM_SoftwareLicense_Idn <= 0).ToString()},
                                                                 {"Recalculate", CalculateCompliance.ToString()}
                                                             };
            // IsNew is true when the license id is zero or negative; Recalculate reports the
            // footer checkbox state.
            Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.LicensePanelActions, telemetryProperties, false);
            //----------------------------------
            ViewModelLocator.LicenseDetailsViewModelStatic.SaveLicenseDetail();
            // leave it open until the save has completed
            return false;
        }

        /// <summary>
        /// Handles the "SaveLicenseDetailCompleted" message; the string payload is not used. With
        /// the checkbox ticked, compliance for all products is recalculated now; otherwise a global
        /// flag marks that a recalculation is due. Either way the dialog then closes with a true
        /// result.
        /// </summary>
        void SaveLicenseDetailCompleted(string ignore)
        {
            bSaving = false;
            if(CalculateCompliance)
            {
                ViewModelLocator.CalculationsViewModelStatic.CalculateAllProductsUsageAndCompliance();
            }
            else
            {
                Globals.Instance.DataChangedMustRecalculate = true;
            }
            dialog.DialogResult = true;
            CloseDialog();
        }

        /// <summary>
        /// Clears the saving flag and shows the read error; the dialog is left open.
        /// </summary>
        void GetLicenseDetailError(Exception e)
        {
            bSaving = false;
            Globals.Instance.ShowErrorDialog(e, Resources.StringResources.UnableToReadLicenseError, Resources.StringResources.ErrorTitle);
        }

        /// <summary>
        /// Clears the saving flag so OK can be retried, and shows the save error while the dialog
        /// stays open.
        /// </summary>
        void SaveLicenseDetailError(Exception e)
        {
            bSaving = false;
            Globals.Instance.ShowErrorDialog(e, Resources.StringResources.UnableToSaveLicenseError, Resources.StringResources.ErrorTitle);
        }

        /// <summary>
        /// Calls OnOk on every non-null panel without stopping at the first failure, so each panel
        /// validates. If several fail, the last failing one in dictionary order is selected. An
        /// empty dictionary, or one where no panel fails, yields true.
        /// </summary>
        public bool OnApply(Dictionary<string, PanelObject> dictionary)
        {
            var result = true;
            PanelObject panel = null;
            foreach (var panelObject in dictionary.Values)
            {
                if((panelObject) != null)
                    if (!panelObject.OnOk())
                        panel = panelObject;
            }
            if(panel != null)
            {
                dialog.SelectPanel(panel);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Loading is always accepted.
        /// </summary>
        public bool OnLoad(Dictionary<string, PanelObject> dictionary)
        {
            return true;
        }

        /// <summary>
        /// Sets a false result, closes the dialog and reports the cancel as handled.
        /// </summary>
        public bool OnCancel(Dictionary<string, PanelObject> dictionary)
        {
            dialog.DialogResult = false;
            CloseDialog();
            return true;
        }

        /// <summary>
        /// Forwards the close to each non-null panel.
        /// </summary>
        public void OnClosed(Dictionary<string, PanelObject> dictionary)
        {
            foreach (var panelObject in dictionary.Values)
            {
                if((panelObject) != null)
                    panelObject.OnClosed();
            }
        }
    }
}
