/*
 * Builds and runs the property-sheet dialog for creating or editing a product group, and saves the
 * group as a chain of dependent server calls. The constructor creates the dialog, the footer
 * checkbox and the panels, then subscribes to messenger tokens and model events; OnDialogClosed
 * removes those subscriptions again. OnOk first runs validation through OnApply, then walks the
 * SaveItem steps in enum order through SaveNextItem. Each asynchronous step stops the walk, and
 * its completion handler resumes it by passing that step's own value back to SaveNextItem. Any
 * error handler ends the walk instead. The shared bSaving flag stops a second save from starting
 * while one is running.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Common;
using SAM.Client.UI.Controls;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using SAM.Telemetry;
using Telerik.Windows.Controls;
using Utils = SAM.Client.UI.Utility.Utils;

namespace SAM.Client.UI.Views
{
    using Telemetry = SAM.Telemetry.Telemetry;

	/// <summary>
	/// Acts both as the dialog's panel manager (OK, Apply, Cancel, Load and Closed callbacks) and
	/// as the controller of the save sequence, holding the panel references needed for selecting a
	/// panel and enabling or disabling them.
	/// </summary>
	public class ProductGroupPanelManager : PanelManager, IProductGroupPanelManager
	{
		#region Variables

		/// <summary>
		/// Panels a caller can ask to show first through SelectedPanel; SelectPanel maps each value
		/// to its panel field.
		/// </summary>
		public enum PanelItem
		{
			Details,
			Rules,
			UnitPrice,
			Allocation,
			Reclamation,
			ReclamationTask,
			AdvancedReclamation
		}

		private readonly LDPropertySheetDialog dialog;

		private readonly CalculateComplianceCheckboxFooter footerControl;

		private MoveProductsToStatusCommand moveProductsToStatusCommand;

		/// <summary>
		/// True from the moment OnOk passes validation until an error handler resets it, so
		/// repeated OK clicks during a save are ignored; it is not reset on success because the End
		/// step closes the dialog.
		/// </summary>
		private bool bSaving;

		private readonly ProductGroupViewModel model;

		/// <summary>
		/// Holds the group returned by the name-and-version lookup only while
		/// GetProductGroupByNameCompleted decides whether it is a duplicate.
		/// </summary>
		private ProductGroup existingProductGroup;

		private SAM.Client.UI.Commands.DragRemoveProductsfromParentProductGroupsCommand removeProductsCommand;

		/// <summary>
		/// Top-level panels in tree order; the reclamation task and advanced panels are not in it
		/// because they load as children of the reclamation panel.
		/// </summary>
		private readonly List<PanelObject> listPanels = new List<PanelObject>();

		private PanelObject pnlProductDefinition;
		private PanelObject pnlRules;
		private PanelObject pnlUnitPrice;
		private PanelObject pnlAllocations;
		private PanelObject pnlReclamation;
		private PanelObject pnlReclamationTask;
		private PanelObject pnlReclamationAdvanced;

		#endregion

		#region Constructors

		public ProductGroupPanelManager()
		{
			// The view model is a shared static instance, so the dialog edits whatever group it
			// currently holds and NewProductGroup must already be set before construction.
			model = ViewModelLocator.ProductGroupViewModelStatic;

			var implementationType = model.NewProductGroup ? "New" : "Edit";
			var metadata = new Dictionary<string, string>() {{"Action", implementationType}};
			Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.OpenDialog, metadata);

			var ldPropertySheetDialog = new LDPropertySheetDialog
			{
				PanelManager = this,
				SheetTitle = StringResources.ProductGroupDetailsTitle
			};
			ldPropertySheetDialog.SheetSubtitle = model.SelectedGroup == null ? string.Empty : Utils.GetProductNameVersion(model.SelectedGroup.Name, model.SelectedGroup.Version);
			ldPropertySheetDialog.ResizeMode = ResizeMode.CanResize;
			ldPropertySheetDialog.DialogTitle = (model.NewProductGroup ? StringResources.CreateProductGroupTitle : StringResources.EditProductGroupTitle);
			ldPropertySheetDialog.Width = Constants.PanelManagerDefaultWidth;
			ldPropertySheetDialog.Height = Constants.PanelManagerDefaultHeight;

			dialog = ldPropertySheetDialog;
			dialog.LdHelp.HelpBasePath = StringResources.HelpBasePath;
			dialog.Closed += OnDialogClosed;
			dialog.Loaded += OnDialogLoaded;
			// FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...", so
			// cutting at the first comma leaves the simple assembly name used in the WPF
			// "/Name;component/..." resource path.
			var assemblyName = Assembly.GetExecutingAssembly().FullName;
			var assemblyNameSplit = assemblyName.Substring(0, assemblyName.IndexOf(','));
			dialog.SetSheetTitleImage("/" + assemblyNameSplit + ";component/Images/NormalizedProduct32.png");

			footerControl = new CalculateComplianceCheckboxFooter();
			// Compliance recalculation is off by default; the checkbox decides whether the save
			// runs CalculateUsage or CalculateCompliance.
			footerControl.CheckBoxControl.IsChecked = false;
			dialog.SetSheetFooterControl(footerControl);

			// Under test the dialog is left bare: no panels are loaded and no messenger or model
			// handlers are attached.
			if (Globals.Instance.IsTest)
				return;

			LoadPanels();

			if (!model.IsInDesignMode)
			{
				// Each token is the channel the view model uses to report the result of one
				// asynchronous call; the Completed handlers advance the save chain and the Error
				// handlers stop it.
				Messenger.Default.Register<ProductGroup>(this, "SaveProductGroupCompleted", SaveProductGroupCompleted);
				Messenger.Default.Register<Exception>(this, "SaveProductGroupError", SaveProductGroupError);
				Messenger.Default.Register<Exception>(this, "DuplicateProductFoundError", DuplicateProductFoundError);
				Messenger.Default.Register<string>(this, "SaveUnitPriceDetailsCompleted", SaveUnitPriceDetailsCompleted);
				Messenger.Default.Register<Exception>(this, "SaveUnitPriceDetailsError", SaveUnitPriceDetailsError);
				Messenger.Default.Register<string>(this, "CalculateProductUsageCompleted", CalculateProductUsageCompleted);
				Messenger.Default.Register<Exception>(this, "CalculateProductUsageError", CalculateProductUsageError);
				Messenger.Default.Register<SLM_Manufacturer>(this, "SaveManufacturerCompleted", SaveManufacturerCompleted);
				Messenger.Default.Register<Exception>(this, "SaveManufacturerError", SaveManufacturerError);
				Messenger.Default.Register<Exception>(this, "GetProductGroupError", GetProductGroupError);
				Messenger.Default.Register<string>(this, "DeleteProductGroupMembersCompleted", DeleteProductGroupMembersCompleted);
				Messenger.Default.Register<Exception>(this, "DeleteProductGroupMembersError", DeleteProductGroupMembersError);
				Messenger.Default.Register<ProductGroup>(this, "GetProductGroupByNameCompleted", GetProductGroupByNameCompleted);
				Messenger.Default.Register<Exception>(this, "GetProductGroupByNameError", GetProductGroupByNameError);
				Messenger.Default.Register<string>(this, "SaveProductGroupRulesCompleted", SaveProductGroupRulesCompleted);
				Messenger.Default.Register<Exception>(this, "SaveProductGroupRulesError", SaveProductGroupRulesError);

				model.OnSetProductReclamationCompleted += SetProductReclamationCompleted;
				model.OnSetProductReclamationError += SetProductReclamationError;

				model.OnSetProductAllocationsCompleted += SetProductAllocationsCompleted;
				model.OnSetProductAllocationsError += SetProductAllocationsError;

				// Reloads reclamation data whenever the view model's selected group changes, so
				// the reclamation panels show the current group.
				model.OnSelectedGroupChanged += ModelOnSelectedGroupChanged;
			}
		}

		#endregion

		#region Event Handlers

		private void ModelOnSelectedGroupChanged(Object sender, EventArgs eventArgs)
		{
			// Fetches reclamation settings for the newly selected group into the shared view
			// model.
			model.GetProductReclamation();
		}

		#endregion

		public List<PanelObject> ListPanels
		{
			get { return listPanels; }
		}

		/// <summary>
		/// Creates the panels, loads them into the dialog tree and then applies permission-based
		/// disabling, which must come last because it changes panels that exist only after this
		/// point.
		/// </summary>
		private void LoadPanels()
		{
			pnlProductDefinition = new ProductGroupDetailsPanel
			{
				TreeViewItemName = StringResources.DefinitionPageTitle,
				ID = "ProductGroupDetailsPanel"
			};
			pnlRules = new ProductGroupRulesPanel
			{
				TreeViewItemName = StringResources.RulesPageTitle,
				ID = "ProductGroupRulesPanel"
			};
			pnlUnitPrice = new ProductUnitPricePanel(model)
			{
				TreeViewItemName = StringResources.UnitPricePageTitle,
				ID = "ProductUnitPricePanel"
			};
			pnlAllocations = new ProductAllocationsPanel(model) {TreeViewItemName = StringResources.AllocationsPageTitle, ID="ProductAllocationsPanel" };


            // The task and advanced reclamation panels exist only when reclamation is available;
            // otherwise a single placeholder panel takes the reclamation slot and both other
            // fields stay null.
            if (Globals.Instance.ReclamationAvailable)
            {
	            pnlReclamation = new ProductReclamationPanel(model)
	            {
		            TreeViewItemName = StringResources.ReclamationPageTitle,
		            ID = "ProductReclamationPanel"
	            };
	            pnlReclamationTask = new ProductReclamationTaskPanel(model)
	            {
		            TreeViewItemName = StringResources.ReclamationTaskPageTitle,
		            ID = "ProductReclamationTaskPanel"
	            };
	            pnlReclamationAdvanced = new ProductReclamationAdvancedPanel(model)
	            {
		            TreeViewItemName = StringResources.ReclamationAdvancedPageTitle,
		            ID = "ProductReclamationAdvancedPanel"
	            };

	            // Both sub-panels follow the view model's ProductReclamation.IsEnabled, so they
	            // grey out while reclamation is switched off for the group.
	            var binding = new Binding("ProductReclamation.IsEnabled") {Source = model, Mode = BindingMode.OneWay};
	            pnlReclamationAdvanced.SetBinding(UIElement.IsEnabledProperty, binding);
	            var reclamationTaskBinding = new Binding("ProductReclamation.IsEnabled") {Source = model, Mode = BindingMode.OneWay};
	            pnlReclamationTask.SetBinding(UIElement.IsEnabledProperty, reclamationTaskBinding);
            }
            else
            {
	            pnlReclamation = new ProductReclamationNotAllowedPanel {
		            TreeViewItemName = StringResources.ReclamationPageTitle,
		            ID = "ProductReclamationNotAllowedPanel"
	            };
            }

			ListPanels.Add(pnlProductDefinition);
			ListPanels.Add(pnlRules);
			ListPanels.Add(pnlUnitPrice);
			ListPanels.Add(pnlAllocations);
			ListPanels.Add(pnlReclamation);

			// A null parent loads these panels at the top level of the dialog tree.
			dialog.LoadPanels(null, ListPanels);


			// The sub-panels can only be nested once the first LoadPanels call has given the
			// reclamation panel a tree item, and only when reclamation is available so both
			// sub-panels exist.
			if (pnlReclamation.TreeViewItem != null && pnlReclamationTask != null && pnlReclamationAdvanced != null)
			{
				dialog.LoadPanels(pnlReclamation.TreeViewItem, new List<PanelObject> { pnlReclamationTask, pnlReclamationAdvanced });
				pnlReclamation.TreeViewItem.ExpandAll();
			}

			DisablePanelsIfNecessary();
		}

		/// <summary>
		/// Without software distribution rights every reclamation panel is disabled. Assigning
		/// IsEnabled directly replaces the one-way bindings set in LoadPanels, so the sub-panels
		/// stay disabled even if reclamation is later enabled.
		/// </summary>
		private void DisablePanelsIfNecessary()
		{
			if (!Globals.Instance.HasSoftwareDistributionRights)
			{
				pnlReclamation.IsEnabled = false;

				if (pnlReclamationTask != null)
					pnlReclamationTask.IsEnabled = false;

				if (pnlReclamationAdvanced != null)
					pnlReclamationAdvanced.IsEnabled = false;
			}
		}

		public LDPropertySheetDialog Dialog
		{
			get { return dialog; }
		}

		public PanelItem SelectedPanel { get; set; }

		public bool CalculateCompliance
		{
			// An indeterminate (null) checkbox counts as false.
			get { return footerControl.CheckBoxControl.IsChecked.GetValueOrDefault(); }
			set { footerControl.CheckBoxControl.IsChecked = value; }
		}

		/// <summary>
		/// Write-only hook that adds a caller's handler to the dialog's Closed event; a null
		/// handler is ignored.
		/// </summary>
		public EventHandler<WindowClosedEventArgs> ClosedHandler
		{
			set
			{
				if (dialog != null && value != null)
					dialog.Closed += value;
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

		/// <summary>
		/// The panel can only be selected once the dialog has loaded its tree, so this runs on
		/// Loaded rather than in the constructor.
		/// </summary>
		private void OnDialogLoaded(object sender, RoutedEventArgs args)
		{
			SelectPanel();
		}

		private void SelectPanel()
		{
			PanelObject p;

			// Any value outside the enum falls back to the details panel.
			switch (SelectedPanel)
			{
				case PanelItem.Details:
					p = pnlProductDefinition;
					break;
				case PanelItem.Rules:
					p = pnlRules;
					break;
				case PanelItem.UnitPrice:
					p = pnlUnitPrice;
					break;
				case PanelItem.Allocation:
					p = pnlAllocations;
					break;
				case PanelItem.Reclamation:
					p = pnlReclamation;
					break;
				case PanelItem.ReclamationTask:
					p = pnlReclamationTask;
					break;
				case PanelItem.AdvancedReclamation:
					p = pnlReclamationAdvanced;
					break;
				default:
					p = pnlProductDefinition;
					break;
			}

			dialog.SelectPanel(p);
		}

		/// <summary>
		/// Removes every subscription made in the constructor so the shared messenger and the
		/// static view model no longer hold this manager or call into it after the dialog is gone.
		/// </summary>
		private void OnDialogClosed(object sender, WindowClosedEventArgs e)
		{
			dialog.Closed -= OnDialogClosed;
			dialog.Loaded -= OnDialogLoaded;

			Messenger.Default.Unregister<ProductGroup>(this, SaveProductGroupCompleted);
			Messenger.Default.Unregister<Exception>(this, SaveProductGroupError);
			Messenger.Default.Unregister<Exception>(this, DuplicateProductFoundError);
			Messenger.Default.Unregister<string>(this, SaveUnitPriceDetailsCompleted);
			Messenger.Default.Unregister<Exception>(this, SaveUnitPriceDetailsError);
			Messenger.Default.Unregister<string>(this, CalculateProductUsageCompleted);
			Messenger.Default.Unregister<Exception>(this, CalculateProductUsageError);
			Messenger.Default.Unregister<SLM_Manufacturer>(this, SaveManufacturerCompleted);
			Messenger.Default.Unregister<Exception>(this, SaveManufacturerError);
			Messenger.Default.Unregister<Exception>(this, GetProductGroupError);
			Messenger.Default.Unregister<string>(this, DeleteProductGroupMembersCompleted);
			Messenger.Default.Unregister<Exception>(this, DeleteProductGroupMembersError);
			Messenger.Default.Unregister<ProductGroup>(this, GetProductGroupByNameCompleted);
			Messenger.Default.Unregister<Exception>(this, GetProductGroupByNameError);
			Messenger.Default.Unregister<string>(this, SaveProductGroupRulesCompleted);
			Messenger.Default.Unregister<Exception>(this, SaveProductGroupRulesError);

			model.OnSetProductReclamationCompleted -= SetProductReclamationCompleted;
			model.OnSetProductReclamationError -= SetProductReclamationError;

			model.OnSetProductAllocationsCompleted -= SetProductAllocationsCompleted;
			model.OnSetProductAllocationsError -= SetProductAllocationsError;

			model.OnSelectedGroupChanged -= ModelOnSelectedGroupChanged;
		}

		/// <summary>
		/// Returns false on every path, so the OK action never closes the dialog by itself; a
		/// successful save closes it from the End step of SaveNextItem, and a failed one leaves it
		/// open.
		/// </summary>
		public bool OnOk(Dictionary<string, PanelObject> dictionary)
		{
			if (bSaving)
				return false;

            bSaving = true;

			if (!OnApply(dictionary))
			{
				bSaving = false;
				return false;
			}

			// Records the save with whether the group is new and whether compliance will be
			// recalculated, using the same telemetry type as opening the dialog.
			var metadata = new Dictionary<string, string>() {{"Action", "Save"}, {"IsNew", model.NewProductGroup.ToString()}, {"Recalculate", CalculateCompliance.ToString()}};
			Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.OpenDialog, metadata);

			// Starting from Begin makes the first step CheckForDuplicateProductGroup, because
			// SaveNextItem always runs the step after the one it is given.
			SaveNextItem(SaveItem.Begin);
			return false;
		}

		/// <summary>
		/// Lets every loaded panel clean up when the dialog closes; null entries are skipped.
		/// </summary>
		public void OnClosed(Dictionary<string, PanelObject> dictionary)
		{
			foreach (var panelObject in dictionary.Values)
			{
				if (panelObject != null)
					panelObject.OnClosed();
			}
		}

		/// <summary>
		/// Calls OnOk on every panel without stopping at the first failure, so all panels validate
		/// and push their values. If several fail, the last failing one in dictionary order is the
		/// one selected for the user.
		/// </summary>
		public bool OnApply(Dictionary<string, PanelObject> dictionary)
		{
			var bRet = true;

			PanelObject errorPanel = null;

			foreach (var panelObject in dictionary.Values)
			{
				if (panelObject == null)
					continue;

				if (!panelObject.OnOk())
					errorPanel = panelObject;
			}

			if (errorPanel != null)
			{
				dialog.SelectPanel(errorPanel);
				bRet = false;
			}

			return bRet;
		}

		public bool OnLoad(Dictionary<string, PanelObject> dictionary)
		{
			return true;
		}

		/// <summary>
		/// Sets the result to false before closing so callers see the dialog as cancelled.
		/// </summary>
		public bool OnCancel(Dictionary<string, PanelObject> dictionary)
		{
			dialog.DialogResult = false;
			CloseDialog();

			return true;
		}

		/// <summary>
		/// The order of these values is the order of the save steps, because SaveNextItem finds the
		/// next step by adding one. Reordering them changes the save order, and each completion
		/// handler must pass back the value of the step it completes.
		/// </summary>
		private enum SaveItem
		{
			Begin,
			CheckForDuplicateProductGroup,
			Manufacturer,
			DeletePreviousParentProductGroup,
			DeleteProductGroupMembers,
			ProductGroup,
			ProductGroupRules,
			UnitPrice,
			Status,
			Allocations,
			CalculateUsage,
			CalculateCompliance,
			Reclamation,
			End
		}

		/// <summary>
		/// Runs the step after previousSaveItem. A step that does not apply calls this method again
		/// straight away with its own value; a step that starts an asynchronous call breaks out and
		/// waits for its completion handler. For example, an existing group with ManufacturerIdn 5
		/// and MonitoredProduct false goes from Manufacturer straight to
		/// DeletePreviousParentProductGroup, and from ProductGroupRules's completion through
		/// UnitPrice straight to Status.
		/// </summary>
		private void SaveNextItem(SaveItem previousSaveItem)
		{
			var nextSaveItem = previousSaveItem + 1;

			switch (nextSaveItem)
			{
				case SaveItem.CheckForDuplicateProductGroup:
					// The progress dialog opened here stays up until the End step or an error
					// handler closes it.
					Globals.Instance.ShowProgressDialog(StringResources.SavingProductGroupStatus);
					try
					{
						// The result arrives on GetProductGroupByNameCompleted, which continues
						// only when no other group has the same name and version.
						model.GetProductGroupByNameAndVersion(model.SelectedGroup.Name, model.SelectedGroup.Version);
					}
					catch (Exception e)
					{
						HandleError(e, StringResources.UnableToCheckForDuplicateProductGroups);
					}
					break;
				case SaveItem.Manufacturer:
					// A positive id means the manufacturer already exists, so nothing has to be
					// looked up or created.
					if (model.SelectedGroup.ManufacturerIdn > 0)
					{
						SaveNextItem(nextSaveItem);
						return;
					}

					try
					{
						// These handlers are registered only for the length of this lookup; both
						// of them unregister themselves when called.
						Messenger.Default.Register<ManufacturerSummary>(this, "GetManufacturerSummaryByNameCompleted", GetManufacturerSummaryByNameCompleted);
						Messenger.Default.Register<Exception>(this, "GetManufacturerSummaryByNameError", GetManufacturerSummaryByNameError);
						ViewModelLocator.ProductDetailsViewModelStatic.GetManufacturerSummaryByName(model.SelectedGroup.ManufacturerName);
					}
					catch (Exception e)
					{
						SaveManufacturerError(e);
					}
					break;
				case SaveItem.DeletePreviousParentProductGroup:
					// Removes the group's contained products from any parent product groups they
					// belong to before the members are saved. When the command cannot run, its
					// handlers are detached at once so a later run does not receive them.
					removeProductsCommand = new SAM.Client.UI.Commands.DragRemoveProductsfromParentProductGroupsCommand(model.ContainedProducts);
					removeProductsCommand.CommandCompleted += RemoveProductsCommandCompleted;
					removeProductsCommand.CommandFailed += RemoveProductsCommandFailed;
					if (removeProductsCommand.CanExecute(null))
					{
						removeProductsCommand.Execute(null);
					}
					else
					{
						RemoveProductsCommandClearEventHandlers();
						SaveNextItem(nextSaveItem);
					}
					break;
				case SaveItem.DeleteProductGroupMembers:
					// A new group, or one that had no members before editing, has no previous
					// members to delete.
					if (model.NewProductGroup || model.OriginalContainedProducts == null || model.OriginalContainedProducts.Count == 0)
					{
						SaveNextItem(nextSaveItem);
						return;
					}

					try
					{
						model.DeleteProductGroupMembers();
					}
					catch (Exception e)
					{
						DeleteProductGroupMembersError(e);
					}
					break;
				case SaveItem.ProductGroup:
					try
					{
						model.SaveProductGroup();
					}
					catch (Exception e)
					{
						SaveProductGroupError(e);
					}
					break;
				case SaveItem.ProductGroupRules:
					try
					{
						model.SaveProductGroupRules();
					}
					catch (Exception e)
					{
						SaveProductGroupRulesError(e);
					}
					break;
				case SaveItem.UnitPrice:
					// Unit price details are only saved for monitored products.
					if (!model.MonitoredProduct)
					{
						SaveNextItem(nextSaveItem);
						return;
					}

					try
					{
						model.SaveUnitPriceDetails();
					}
					catch (Exception e)
					{
						SaveUnitPriceDetailsError(e);
					}
					break;
				case SaveItem.Allocations:
					try
					{
						// A group without a ProductIdn passes 0 here, because GetValueOrDefault
						// returns 0 for a null int.
						model.SetProductAllocations(model.SelectedGroup.ProductIdn.GetValueOrDefault());
					}
					catch (Exception exception)
					{
						SetProductAllocationsError(this, new ExceptionEventArgs(exception));
					}
					break;
				case SaveItem.Reclamation:
					// Skips when nothing is stored and nothing is being enabled: a new product, or
					// one with record id 0, whose Enabled value is not 1. An existing record with
					// id 7 and Enabled 0 is still saved so that it is switched off.
					if ((model.NewProduct || model.ProductReclamation.SLM_ProductReclamation_idn == 0) && model.ProductReclamation.Enabled != 1)
					{
						SaveNextItem(nextSaveItem);
						return;
					}

					// Without distribution rights the reclamation panels were disabled, so their
					// settings are not written.
					if (!Globals.Instance.HasSoftwareDistributionRights)
					{
						SaveNextItem(nextSaveItem);
						return;
					}

					try
					{
						model.SetProductReclamation();
					}
					catch (Exception exception)
					{
						// The error handler reports the failure and then still advances, so a
						// reclamation failure does not stop the dialog from closing.
						SetProductReclamationError(this, new ExceptionEventArgs(exception));
					}
					break;
				case SaveItem.Status:
					// New groups always go through the status move, as do edited groups whose
					// Action differs from the status loaded at the start.
					if (!model.NewProductGroup && model.OriginalStatus == model.SelectedGroup.Action)
					{
						//Same status so the compliance save will take care of it
						SaveNextItem(nextSaveItem);
					}
					else
					{
						var action = ProductAction.Monitored;

						// Action values other than Monitored, Discovered or Ignored keep the Monitored default.
						switch (model.SelectedGroup.Action)
						{
							case (int)ProductAction.Monitored:
								action = ProductAction.Monitored;
								break;
							case (int)ProductAction.Discovered:
								action = ProductAction.Discovered;
								break;
							case (int)ProductAction.Ignored:
								action = ProductAction.Ignored;
								break;
						}

						moveProductsToStatusCommand = new MoveProductsToStatusCommand
						{
							TargetStatus = action,
							ProductIdsToMove = new List<int>() {model.SelectedGroup.ProductIdn.GetValueOrDefault()}
						};

						// The completion handlers are attached only when the command will run;
						// otherwise the step is skipped.
						if (moveProductsToStatusCommand.CanExecute(false))
						{
							moveProductsToStatusCommand.SetSelectedProductsActionCompleted += SetSelectedProductsActionCompleted;
							moveProductsToStatusCommand.SetSelectedProductsActionError += SetSelectedProductsActionError;
							moveProductsToStatusCommand.Execute(false);
						}
						else
						{
							SaveNextItem(nextSaveItem);
						}
					}
					break;
				case SaveItem.CalculateUsage:
					// Usage for this one group is calculated only when the full compliance
					// recalculation is not selected.
					if (CalculateCompliance)
					{
						//Will do this as part of their schedule
						SaveNextItem(nextSaveItem);
					}
					else
					{
						try
						{
							model.CalculateProductUsage(model.SelectedGroup.ProductIdn.GetValueOrDefault());
						}
						catch (Exception e)
						{
							CalculateProductUsageError(e);
						}
					}
					break;
				case SaveItem.CalculateCompliance:
					if (!CalculateCompliance)
					{
						SaveNextItem(nextSaveItem);
					}
                    else
                    {
                        try
						{
							// The step advances right after this call returns, without a
							// completion message.
							ViewModelLocator.CalculationsViewModelStatic.CalculateAllProductsUsageAndCompliance();
							SaveNextItem(nextSaveItem);
						}
						catch (Exception e)
						{
							HandleError(e, StringResources.UnableToCalculateLicenses);
						}
			        }
					break;
                case SaveItem.End:
					// Success path: the progress dialog closes and the dialog closes with a true
					// result, which also explains why bSaving is never reset here.
					Globals.Instance.CloseProgressDialog();
					DialogResult = true;
					CloseDialog();
					break;
				default:
					SaveNextItem(nextSaveItem);
					break;
			}
		}

		/// <summary>
		/// Shared end of every failed step: clears bSaving so OK can be pressed again, closes the
		/// progress dialog and shows the message with the exception details.
		/// </summary>
		private void HandleError(Exception e, string errorMessage)
		{
			bSaving = false;
			Globals.Instance.CloseProgressDialog();
			Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.ErrorTitle);
		}

		public void SaveProductGroupCompleted(ProductGroup updatedProductGroup)
		{
			SaveNextItem(SaveItem.ProductGroup);
		}

		public void SaveProductGroupError(Exception e)
		{
			HandleError(e, StringResources.UnableToSaveProductGroup);
		}

		public void DuplicateProductFoundError(Exception e)
		{
			HandleError(e, StringResources.DuplicateProductFoundError);
		}

		public void SaveUnitPriceDetailsCompleted(string ignore)
		{
			SaveNextItem(SaveItem.UnitPrice);
		}

		public void SaveUnitPriceDetailsError(Exception e)
		{
			HandleError(e, StringResources.UnableToSaveUnitPrice);
		}

		/// <summary>
		/// Detaches from this command instance before advancing, since a new command is created
		/// each time the Status step runs.
		/// </summary>
		public void SetSelectedProductsActionCompleted(object sender, BoolEventArgs args)
		{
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

		public void CalculateProductUsageCompleted(string ignore)
		{
			SaveNextItem(SaveItem.CalculateUsage);
		}

		public void CalculateProductUsageError(Exception e)
		{
			HandleError(e, StringResources.UnableToCalculateProductUsage);
		}

		/// <summary>
		/// Stores the new manufacturer's id on the group so the ProductGroup step saves it with the
		/// group.
		/// </summary>
		public void SaveManufacturerCompleted(SLM_Manufacturer manufacturer)
		{
			if (model.SelectedGroup != null)
			{
				model.SelectedGroup.ManufacturerIdn = manufacturer.SLM_Manufacturer_Idn;
			}
			SaveNextItem(SaveItem.Manufacturer);
		}

		public void SaveManufacturerError(Exception e)
		{
			HandleError(e, StringResources.UnableToCreateManufacturer);
		}

		/// <summary>
		/// A null summary means no manufacturer with that name exists, so one is created and
		/// SaveManufacturerCompleted continues the chain; otherwise the existing id is used
		/// directly.
		/// </summary>
		public void GetManufacturerSummaryByNameCompleted(ManufacturerSummary manufacturer)
		{
			Messenger.Default.Unregister<ManufacturerSummary>(this, "GetManufacturerSummaryByNameCompleted", GetManufacturerSummaryByNameCompleted);
			Messenger.Default.Unregister<Exception>(this, "GetManufacturerSummaryByNameError", GetManufacturerSummaryByNameError);

			if (manufacturer == null)
			{
				ViewModelLocator.ProductDetailsViewModelStatic.SaveManufacturer(model.SelectedGroup.ManufacturerName);
			}
			else
			{
				if (model.SelectedGroup != null)
				{
					model.SelectedGroup.ManufacturerIdn = manufacturer.Manufacturer_Idn;
				}
				SaveNextItem(SaveItem.Manufacturer);
			}
		}

		/// <summary>
		/// A failed lookup is not treated as fatal: the manufacturer is created instead, and only a
		/// failure of that creation stops the save.
		/// </summary>
		public void GetManufacturerSummaryByNameError(Exception e)
		{
				Messenger.Default.Unregister<ManufacturerSummary>(this, "GetManufacturerSummaryByNameCompleted", GetManufacturerSummaryByNameCompleted);
				Messenger.Default.Unregister<Exception>(this, "GetManufacturerSummaryByNameError", GetManufacturerSummaryByNameError);

			ViewModelLocator.ProductDetailsViewModelStatic.SaveManufacturer(model.SelectedGroup.ManufacturerName);
		}

		/// <summary>
		/// A failure to read the group ends the dialog with a false result, unlike the save errors
		/// that leave it open.
		/// </summary>
		private void GetProductGroupError(Exception e)
		{
			HandleError(e, StringResources.UnableToReadProductGroupError);
			DialogResult = false;
			CloseDialog();
		}

		public void DeleteProductGroupMembersCompleted(string ignore)
		{
			SaveNextItem(SaveItem.DeleteProductGroupMembers);
		}

		public void DeleteProductGroupMembersError(Exception e)
		{
			HandleError(e, StringResources.UnableToDeleteProductGroupMembers);
		}

		/// <summary>
		/// A match counts as a duplicate only when its ProductIdn differs from the edited group's.
		/// Editing group 12 and getting group 12 back continues; getting group 30 back stops the
		/// save with the uniqueness message.
		/// </summary>
		public void GetProductGroupByNameCompleted(ProductGroup productGroup)
		{
			existingProductGroup = productGroup;

			if (existingProductGroup != null && existingProductGroup.ProductIdn != model.SelectedGroup.ProductIdn)
			{
				bSaving = false;
				Globals.Instance.CloseProgressDialog();
				Globals.Instance.ShowErrorDialog(null, StringResources.NormalizedProductNameAndVersionNotUnique, null, StringResources.ErrorTitle);
				return;
			}

			existingProductGroup = null;
			SaveNextItem(SaveItem.CheckForDuplicateProductGroup);
		}

		public void GetProductGroupByNameError(Exception e)
		{
			HandleError(e, StringResources.UnableToCheckForDuplicateProductGroups);
		}

		private void SaveProductGroupRulesCompleted(string ignore)
		{
			SaveNextItem(SaveItem.ProductGroupRules);
		}

		private void SaveProductGroupRulesError(Exception e)
		{
			HandleError(e, StringResources.UnableToSaveProductGroupRules);
		}

		/// <summary>
		/// Ends the save without an error dialog: the flag is reset, progress closes and the
		/// command's handlers are detached.
		/// </summary>
		private void RemoveProductsCommandFailed(object sender, EventArgs e)
		{
			bSaving = false;
			Globals.Instance.CloseProgressDialog();
			RemoveProductsCommandClearEventHandlers();
		}

		private void RemoveProductsCommandCompleted(object sender, EventArgs e)
		{
			RemoveProductsCommandClearEventHandlers();
			SaveNextItem(SaveItem.DeletePreviousParentProductGroup);
		}

		/// <summary>
		/// Detaches this manager from the current remove command so later saves, which create a new
		/// command, do not leave handlers on old ones.
		/// </summary>
		private void RemoveProductsCommandClearEventHandlers()
		{
			removeProductsCommand.CommandCompleted -= RemoveProductsCommandCompleted;
			removeProductsCommand.CommandFailed -= RemoveProductsCommandFailed;
		}

		public void SetProductReclamationCompleted(object sender, EventArgs args)
		{
			SaveNextItem(SaveItem.Reclamation);
		}

		public void SetProductReclamationError(object sender, ExceptionEventArgs args)
		{
			HandleError(args.TheException, StringResources.UnableToSaveProductReclamation);
			SaveNextItem(SaveItem.Reclamation);
		}

		public void SetProductAllocationsCompleted(object sender, EventArgs args)
		{
			SaveNextItem(SaveItem.Allocations);
		}

		/// <summary>
		/// An allocation failure stops the chain here, so Status, usage, compliance and reclamation
		/// steps do not run.
		/// </summary>
		public void SetProductAllocationsError(object sender, ExceptionEventArgs args)
		{
			HandleError(args.TheException, StringResources.UnableToSaveProductAllocationsError);
		}
	}
}
