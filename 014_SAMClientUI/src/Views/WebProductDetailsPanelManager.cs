/*
 * Builds the property-sheet dialog that creates or edits a web product, with definition, unit
 * price and allocations panels, and runs the save as a chain of asynchronous steps. OnOk first
 * validates every panel through OnApply, then SaveNextItem walks the SaveItem steps in order. Each
 * step either skips straight to the next one or starts a model call. That call's completion
 * message or event calls SaveNextItem again with the step just finished, and its error goes to
 * HandleError, which stops the chain. Messenger registrations and model event subscriptions are
 * made in the constructor and removed when the dialog closes.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;
using System.Windows.Controls;


namespace SAM.Client.UI.Views
{
	public class WebProductDetailsPanelManager : PanelManager, IWebProductDetailsPanelManager
	{
		/// <summary>
		/// The order of members is the order of the save steps, because SaveNextItem moves forward
		/// by adding one to the previous step; reordering them changes what is saved first.
		/// </summary>
		private enum SaveItem
		{
			Begin,
			Manufacturer,
			Product,
			Urls,
			UnitPrice,
			Status,
			Allocations,
			CalculateUsage,
			End,
		};

		private readonly LDPropertySheetDialog dialog;
		/// <summary>
		/// Set by OnOk for the whole save chain and cleared only when validation fails or a step
		/// ends in HandleError, so a second OK press during a save does nothing.
		/// </summary>
		private bool bSaving;
		private readonly IWebProductDetailsViewModel model;
		/// <summary>
		/// Kept in a field so the completion and error handlers can unsubscribe from the same
		/// command instance they subscribed to.
		/// </summary>
		MoveProductsToStatusCommand moveProductsToStatusCommand;

		public WebProductDetailsPanelManager()
		{
			//Have viewmodel
			model = ViewModelLocator.WebProductDetailsViewModelStatic;

			//Send Telemetry
			var telemetryProperties = new System.Collections.Generic.Dictionary<string, string> { { "Action", model.NewProduct ? "New" : "Edit" } };
			// Records whether the dialog opened for a new product or for editing an existing one.
			SAM.Telemetry.Telemetry.TelemetryEvent(SAM.Telemetry.Telemetry.TelemetryTypes.WebProductAction, telemetryProperties);

			dialog = new LDPropertySheetDialog
			{
				PanelManager = this,
				SheetTitle = StringResources.WebProductDetailsTitle,
			};

			dialog.SheetSubtitle = model.SelectedProduct == null ? string.Empty : model.SelectedProduct.Title;
			dialog.ResizeMode = System.Windows.ResizeMode.CanResize;
			dialog.DialogTitle = model.NewProduct ? StringResources.CreateWebProductTitle : StringResources.EditWebProductTitle;
			dialog.Width = Common.Constants.PanelManagerDefaultWidth;
			dialog.MinWidth = 780;
			dialog.Height = Common.Constants.PanelManagerDefaultHeight;

			//Setup Help
			dialog.LdHelp.HelpBasePath = StringResources.HelpBasePath;

			//SetTitle Image
			string Launch = Assembly.GetExecutingAssembly().FullName;
			// Assembly full names start with the simple name followed by a comma, so cutting at
			// the first comma leaves just the name needed for the pack URI of the title image.
			string AssemblyName = Launch.Substring(0, Launch.IndexOf(','));
			dialog.SetSheetTitleImage(@"/" + AssemblyName + ";component/Images/WebProduct32.png");

			LoadPanels();

			dialog.Closed += OnDialogClosed;

			// Each token pairs a success message with an error message for one save step; these
			// arrive after the model's asynchronous calls finish and resume or stop the chain.
			Messenger.Default.Register<string>(this, "SaveProductCompleted", SaveProductCompleted);
			Messenger.Default.Register<Exception>(this, "SaveProductError", SaveProductError);
			Messenger.Default.Register<Exception>(this, "DuplicateProductFoundError", DuplicateProductFoundError);

			Messenger.Default.Register<string>(this, "SaveUnitPriceDetailsCompleted", SaveUnitPriceDetailsCompleted);
			Messenger.Default.Register<Exception>(this, "SaveUnitPriceDetailsError", SaveUnitPriceDetailsError);

			Messenger.Default.Register<string>(this, "CalculateProductUsageCompleted", CalculateProductUsageCompleted);
			Messenger.Default.Register<Exception>(this, "CalculateProductUsageError", CalculateProductUsageError);

			Messenger.Default.Register<string>(this, "SetProductUrlsCompleted", SetProductUrlsCompleted);
			Messenger.Default.Register<Exception>(this, "SetProductUrlsError", SetProductUrlsError);

			Messenger.Default.Register<SLM_Manufacturer>(this, "SaveManufacturerCompleted", SaveManufacturerCompleted);
			Messenger.Default.Register<Exception>(this, "SaveManufacturerError", SaveManufacturerError);

			Messenger.Default.Register<ManufacturerSummary>(this, "GetManufacturerSummaryByNameCompleted", GetManufacturerSummaryByNameCompleted);
			Messenger.Default.Register<Exception>(this, "GetManufacturerSummaryByNameError", GetManufacturerSummaryByNameError);

			// Allocations report back through model events rather than the Messenger, so they are
			// unsubscribed separately in OnDialogClosed.
			model.OnSetProductAllocationsCompleted += SetProductAllocationsCompleted;
			model.OnSetProductAllocationsError += SetProductAllocationsError;
		}

		private void LoadPanels()
		{
			#region Panels

			WebProductDetailsPanel definitionPanel = new WebProductDetailsPanel
			{
				TreeViewItemName = StringResources.DefinitionPageTitle,
				ID = "WebProductDetailsPanel"
			};

			ProductUnitPricePanel unitPricePanel = new ProductUnitPricePanel(model)
			{
				TreeViewItemName = StringResources.UnitPricePageTitle,
				ID = "ProductUnitPricePanel"
			};

			ProductAllocationsPanel allocationsPanel = null;

			allocationsPanel = new ProductAllocationsPanel(model)
			{
				TreeViewItemName = StringResources.AllocationsPageTitle,
				ID = "ProductAllocationsPanel"
			};

			List<PanelObject> lstPanelObject = new List<PanelObject> { definitionPanel, unitPricePanel, allocationsPanel };

			#endregion

			dialog.LoadPanels(null, lstPanelObject);
		}

		public EventHandler<WindowClosedEventArgs> ClosedHandler
		{
			set
			{
				// A null handler is ignored; handlers added here are not removed by
				// OnDialogClosed.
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

		private void OnDialogClosed(object sender, WindowClosedEventArgs e)
		{
			// Each removal mirrors a registration in the constructor, so a closed manager no
			// longer reacts to save messages meant for a later dialog.
			dialog.Closed -= OnDialogClosed;

			Messenger.Default.Unregister<string>(this, SaveProductCompleted);
			Messenger.Default.Unregister<Exception>(this, SaveProductError);
			Messenger.Default.Unregister<Exception>(this, DuplicateProductFoundError);

			Messenger.Default.Unregister<string>(this, SaveUnitPriceDetailsCompleted);
			Messenger.Default.Unregister<Exception>(this, SaveUnitPriceDetailsError);

			Messenger.Default.Unregister<string>(this, CalculateProductUsageCompleted);
			Messenger.Default.Unregister<Exception>(this, CalculateProductUsageError);

			Messenger.Default.Unregister<string>(this, SetProductUrlsCompleted);
			Messenger.Default.Unregister<Exception>(this, SetProductUrlsError);

			Messenger.Default.Unregister<SLM_Manufacturer>(this, SaveManufacturerCompleted);
			Messenger.Default.Unregister<Exception>(this, SaveManufacturerError);

			Messenger.Default.Unregister<ManufacturerSummary>(this, GetManufacturerSummaryByNameCompleted);
			Messenger.Default.Unregister<Exception>(this, GetManufacturerSummaryByNameError);

			model.OnSetProductAllocationsCompleted -= SetProductAllocationsCompleted;
			model.OnSetProductAllocationsError -= SetProductAllocationsError;
		}

		public bool OnOk(Dictionary<string, PanelObject> dictionary)
		{
			// Returning false keeps the sheet open while an earlier save is still running.
			if (bSaving == true)
				return false;   //Wait for save to complete

			bSaving = true;

			if (!OnApply(dictionary))
			{
				// Validation failed, so the lock is released and the user can correct the selected
				// panel and press OK again.
				bSaving = false;
				return false;
			}

			//- Send Telemetry -
			var telemetryProperties = new System.Collections.Generic.Dictionary<string, string>
			{
				{ "Action", "Save" },
				{ "IsNew", model.NewProduct.ToString() },
				{ "Recalculate", "N/A" }
			};
			SAM.Telemetry.Telemetry.TelemetryEvent(SAM.Telemetry.Telemetry.TelemetryTypes.WebProductAction, telemetryProperties);
			//- End Telemetry -

			SaveNextItem(SaveItem.Begin); //Do this in the background so UI is not blocked.
			// The dialog is closed later by the End step, after every save step has succeeded.
			return false; //Don't close window yet, we have to wait to see if the save succeeded.
		}

		public void OnClosed(System.Collections.Generic.Dictionary<string, CyviVia.ManagementSuite.Controls.PanelObject> dictionary)
		{
			foreach (PanelObject po in dictionary.Values)
			{
				// Null entries in the panel dictionary are skipped.
				if (po != null)
				{
					po.OnClosed();
				}
			}
		}

		public bool OnApply(Dictionary<string, PanelObject> dictionary)
		{
			bool retVal = true;
			PanelObject invalidPanel = null;

			//Call OnOk for all panels, save the panel that fails so we can select it in the UI.
			foreach (PanelObject po in dictionary.Values)
			{
				// Every panel's OnOk runs even after one fails; if several fail, the last one
				// found is the panel that gets selected.
				if (po != null && !po.OnOk())
				{
					invalidPanel = po;
				}
			}

			//Select the invalid panel if any
			if (invalidPanel != null)
			{
				dialog.SelectPanel(invalidPanel);
				retVal = false;
			}

			return retVal;
		}

		public bool OnLoad(Dictionary<string, PanelObject> dictionary)
		{
			return true;
		}

		public bool OnCancel(Dictionary<string, PanelObject> dictionary)
		{
			// Cancel closes at once with a false result, without running any save step.
			dialog.DialogResult = false;
			CloseDialog();

			return true;
		}

		void SaveNextItem(SaveItem previousSaveItem)
		{
			// Enum arithmetic picks the step after the one passed in, e.g. Begin + 1 is
			// Manufacturer and UnitPrice + 1 is Status.
			SaveItem saveItem = previousSaveItem + 1;

			switch (saveItem)
			{
				case SaveItem.Manufacturer:
					// A positive id means the product already has a manufacturer. Otherwise a
					// lookup by the product name starts, and GetManufacturerSummaryByNameCompleted
					// either uses the match or creates a new manufacturer.
					if (model.SelectedProduct.Manufacturer_Idn > 0)
					{
						SaveNextItem(saveItem);
					}
					else
					{
						//Save Manufacturer using the web product's name if the manufacturer doesn't exist
						//First get the manufacturer id using the name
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
					// The progress dialog opens here, after the manufacturer step, and is closed
					// either by the End step or by HandleError.
					Globals.Instance.ShowProgressDialog(StringResources.SavingProductStatus);

					try
					{
						model.SaveProduct();
					}
					catch (Exception ex)
					{
						SaveProductError(ex);
					}
					break;
				case SaveItem.Urls:
					// With no URLs to store, the chain moves straight on to the unit price step.
					if (model.ProductUrls == null || model.ProductUrls.Count == 0)
					{
						SaveNextItem(saveItem);
					}
					else
					{
						try
						{
							model.SetWebProductUrls();
						}
						catch (Exception ex)
						{
							SetProductUrlsError(ex);
						}
					}
					break;
				case SaveItem.UnitPrice:
					if (model.MonitoredProduct == false) //Unit Prices can only be set for monitored products
					{
						// Returning here has the same effect as the break used by the other
						// skipping steps.
						SaveNextItem(saveItem);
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
						// A synchronous exception is wrapped in the same event-argument type the
						// model's error event uses, so both failure paths share one handler.
						model.SetProductAllocations(model.SelectedProduct.Product_Idn);
					}
					catch (Exception ex)
					{
						SetProductAllocationsError(this, new SAM.Client.UI.EventHandlers.ExceptionEventArgs(ex));
					}
					break;
				case SaveItem.Status:
					// The move runs only when the status may be edited and differs from the one
					// the product had when loaded; otherwise the step is skipped.
					if ((model.CanEditStatus) && (model.OriginalStatus != model.SelectedProduct.Action))
					{
						//Move the product to its new status
						ProductAction status = ProductAction.Monitored;

						switch (model.SelectedProduct.Action)
						{
							case ProductActionIdns.Monitored:
								status = ProductAction.Monitored;
								break;
							case ProductActionIdns.Discovered:
								status = ProductAction.Discovered;
								break;
							case ProductActionIdns.Ignored:
								status = ProductAction.Ignored;
								break;
						}

						moveProductsToStatusCommand = new MoveProductsToStatusCommand
						{
							TargetStatus = status,
							ProductIdsToMove = new List<int> { model.SelectedProduct.Product_Idn }
						};

						// If the command cannot execute, the chain stops with an error and the
						// dialog stays open.
						if (moveProductsToStatusCommand.CanExecute(false))
						{
							// The handlers are attached before Execute so a completion raised
							// during execution is not missed.
							moveProductsToStatusCommand.SetSelectedProductsActionCompleted += SetSelectedProductsActionCompleted;
							moveProductsToStatusCommand.SetSelectedProductsActionError += SetSelectedProductsActionError;
							moveProductsToStatusCommand.Execute(false);
						}
						else
						{
							HandleError(new InvalidOperationException(StringResources.UnableToSaveStatus), StringResources.UnableToSaveStatus);
						}
					}
					else
					{
						SaveNextItem(saveItem);
					}
					break;
				case SaveItem.CalculateUsage: //Calculate product usage must come 'After' the action (status) has been set
					try
					{
						model.CalculateProductUsage(model.SelectedProduct.Product_Idn);
					}
					catch (Exception e)
					{
						CalculateProductUsageError(e);
					}
					break;
				case SaveItem.End:
					// Reached only after every earlier step has completed or been skipped, so the
					// dialog closes with a true result.
					Globals.Instance.CloseProgressDialog();
					dialog.DialogResult = true;
					CloseDialog();
					break;
				default:
					SaveNextItem(saveItem);
					break;
			}
		}

		void HandleError(Exception e, string errorMessage)
		{
			// Clearing the flag lets the user press OK again and retry the save from the first
			// step, since the dialog stays open.
			bSaving = false;
			Globals.Instance.CloseProgressDialog();
			Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.ErrorTitle);
		}

		/// <summary>
		/// Each completion handler passes the step it finishes, so SaveNextItem resumes with the
		/// following one; here Product leads on to Urls.
		/// </summary>
		public void SaveProductCompleted(string ignore)
		{
			SaveNextItem(SaveItem.Product);
		}

		public void SaveProductError(Exception e)
		{
			HandleError(e, StringResources.UnableToSaveProduct);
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

		public void SetSelectedProductsActionCompleted(object sender, Client.UI.EventHandlers.BoolEventArgs args)
		{
			// Unsubscribing before moving on keeps this manager from reacting twice if a later
			// save creates a new command.
			moveProductsToStatusCommand.SetSelectedProductsActionCompleted -= SetSelectedProductsActionCompleted;
			moveProductsToStatusCommand.SetSelectedProductsActionError -= SetSelectedProductsActionError;
			SaveNextItem(SaveItem.Status);
		}

		public void SetSelectedProductsActionError(object sender, Client.UI.EventHandlers.ExceptionEventArgs args)
		{
			moveProductsToStatusCommand.SetSelectedProductsActionCompleted -= SetSelectedProductsActionCompleted;
			moveProductsToStatusCommand.SetSelectedProductsActionError -= SetSelectedProductsActionError;
			// Also unsubscribes before reporting, so a retried save starts with a fresh command
			// and no leftover handlers.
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

		public void SetProductUrlsCompleted(string ignore)
		{
			SaveNextItem(SaveItem.Urls);
		}

		public void SetProductUrlsError(Exception e)
		{
			HandleError(e, StringResources.UnableToSaveProductUrls);
		}

		public void SaveManufacturerCompleted(SLM_Manufacturer manufacturer)
		{
			// Both the current and the original manufacturer id take the newly created
			// manufacturer's id.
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
			if (manufacturer == null)
			{
				// No manufacturer matches the product name, so one is created with that name;
				// SaveManufacturerCompleted then resumes the chain.
				model.SaveManufacturer(model.SelectedProduct.Name);
			}
			else
			{
				// The found id is copied only when a product is selected, but the chain moves on
				// either way.
				if (model.SelectedProduct != null)
				{
					model.SelectedProduct.Manufacturer_Idn = manufacturer.Manufacturer_Idn;
				}

				SaveNextItem(SaveItem.Manufacturer);
			}
		}

		public void GetManufacturerSummaryByNameError(Exception e)
		{
			// A failed lookup does not stop the save; it falls back to creating the manufacturer,
			// as if no match had been found.
			model.SaveManufacturer(model.SelectedProduct.Name);
		}

		public void SetProductAllocationsCompleted(object sender, EventArgs args)
		{
			// Allocations saved, so the next step is the usage calculation.
			SaveNextItem(SaveItem.Allocations);
		}

		public void SetProductAllocationsError(object sender, SAM.Client.UI.EventHandlers.ExceptionEventArgs args)
		{
			HandleError(args.TheException, StringResources.UnableToSaveProductAllocationsError);
		}
	}
}
