/*
 * Drives the create-or-edit dialog for a manufacturer group. The constructor builds an
 * LDPropertySheetDialog holding a details panel and a rules panel, and subscribes to Messenger
 * completion and error messages. When the user presses OK, OnApply has every panel validate.
 * SaveNextItem then walks the SaveItem steps in order: each step starts one model or command
 * operation, and that operation's completion message or event calls SaveNextItem again for the
 * next step. The bSaving flag blocks a second OK while a chain runs, any error stops the chain and
 * leaves the dialog open, and the final step closes the dialog with a true result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using Telerik.Windows.Controls;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Commands.Administration;
using SAM.Client.UI.Common;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Telemetry;

namespace SAM.Client.UI.Views.Administration
{
    public class ManufacturerGroupPanelManager : PanelManager, IManufacturerGroupPanelManager
    {
        #region Fields

        private readonly LDPropertySheetDialog dialog;
        /// <summary>
        /// Set by OnOk when a save chain starts, and cleared when validation fails, by HandleError,
        /// or when the remove command fails. It is not cleared on success, because the End step
        /// closes the dialog.
        /// </summary>
        private bool bSaving;
        /// <summary>
        /// Comes from the same locator property the rules panel uses, so the rules that panel
        /// copies in during OnApply are what the ManufacturerGroupRules step saves.
        /// </summary>
        private readonly ManufacturerGroupViewModel model;
        /// <summary>
        /// Kept as a field so its completion and failure handlers can be detached after the command
        /// reports back.
        /// </summary>
        private SAM.Client.UI.Commands.Administration.DragRemoveManufacturersFromParentManufacturerGroupsCommand removeManufacturersCommand;

        /// <summary>
        /// Save steps in execution order. SaveNextItem is passed the step just finished and runs
        /// the value one higher, so these numbers define the sequence, and inserting a step means
        /// renumbering every step after it.
        /// </summary>
        private enum SaveItem
        {
            Begin = 0,
            DeletePreviousParentManufacturerGroup = 1,
            DeleteManufacturerGroupMembers = 2,
            ManufacturerGroup = 3,
            AddManufacturerGroupMembers = 4,
            ManufacturerGroupRules = 5,
            AddMatchingManufacturers = 6,
            End = 7
        };

        #endregion

        #region Constructor

        public ManufacturerGroupPanelManager()
        {
            model = ViewModel.ViewModelLocator.ManufacturerGroupViewModelStatic;
            // FromManufacturer is "True" only when a group is selected and its ManufacturerName is
            // non-empty; Action tells a new group from an edit.
            Dictionary<string, string> propertiesDictionary = new Dictionary<string, string>
            {
                {"Action", model.NewManufacturerGroup ? "New" : "Edit"},
                {
                    "FromManufacturer",
                    (model.SelectedManufacturerGroup != null &&
                     !string.IsNullOrEmpty(model.SelectedManufacturerGroup.ManufacturerName)).ToString()
                }
            };
            Telemetry.Telemetry.TelemetryEvent(Telemetry.Telemetry.TelemetryTypes.UserActivity, propertiesDictionary,
                false);
            // With no selected group, the subtitle falls back to an empty string.
            string manufacturerGroupName = (model.SelectedManufacturerGroup == null)
                ? string.Empty
                : model.SelectedManufacturerGroup.ManufacturerName;
            dialog = new LDPropertySheetDialog
            {
                PanelManager = this,
                SheetTitle = StringResources.ManufacturerDetailsTitle,
                SheetSubtitle = manufacturerGroupName,
                ResizeMode = ResizeMode.CanResize,
                DialogTitle =
                    model.NewManufacturerGroup
                        ? StringResources.CreateManufacturerTitle
                        : StringResources.EditManufacturerTitle,
                Width = Constants.PanelManagerDefaultWidth,
                Height = Constants.PanelManagerDefaultHeight
            };
            dialog.LdHelp.HelpBasePath = StringResources.HelpBasePath;
            // OnDialogClosed detaches itself and every Messenger registration, so any way of
            // closing the window ends the subscriptions.
            dialog.Closed += OnDialogClosed;

            // FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...". The text
            // before the first comma is the simple assembly name, which gives a pack-style
            // resource path such as "/Name;component/Images/Manufacturer32.png".
            string sFullName = Assembly.GetExecutingAssembly().FullName;
            int nIndex = sFullName.IndexOf(',');
            string assemblyName = sFullName.Substring(0, nIndex);
            dialog.SetSheetTitleImage("/" + assemblyName + ";component/Images/Manufacturer32.png");

            LoadPanels();

            // The save steps that call the model report back through these token-keyed messages.
            // Completion handlers advance the chain and error handlers stop it.
            Messenger.Default.Register<SLM_Manufacturer>(this, "SaveManufacturerGroupCompleted",
                SaveManufacturerGroupCompleted);
            Messenger.Default.Register<Exception>(this, "SaveManufacturerGroupError", SaveManufacturerGroupError);
            Messenger.Default.Register<Exception>(this, "DuplicateManufacturerFoundError",
                DuplicateManufacturerFoundError);
            Messenger.Default.Register<string>(this, "DeleteMergedManufacturersCompleted",
                DeleteMergedManufacturersCompleted);
            Messenger.Default.Register<Exception>(this, "DeleteMergedManufacturersError",
                DeleteMergedManufacturersError);
            Messenger.Default.Register<string>(this, "AddMergedManufacturersCompleted",
                AddMergedManufacturersCompleted);
            Messenger.Default.Register<Exception>(this, "AddMergedManufacturersError",
                AddMergedManufacturersError);
            Messenger.Default.Register<string>(this, "AddMatchingManufacturersCompleted",
                AddMatchingManufacturersCompleted);
            Messenger.Default.Register<Exception>(this, "AddMatchingManufacturersError",
                AddMatchingManufacturersError);
            Messenger.Default.Register<string>(this, "SaveManufacturerRulesCompleted",
                SaveManufacturerRulesCompleted);
            Messenger.Default.Register<Exception>(this, "SaveManufacturerRulesError",
                SaveManufacturerRulesError);
        }

        /// <summary>
        /// The details panel is listed first and the rules panel second, and both are handed to the
        /// dialog in that order.
        /// </summary>
        private void LoadPanels()
        {
            var manufacturerGroupDetailStatisticsPanel = new ManufacturerGroupDetailsPanel
            {
                TreeViewItemName = StringResources.DefinitionPageTitle,
                ID = "ManufacturerGroupDetailsPanel"
            };

            var manufacturerGroupRulesPanel = new ManufacturerGroupRulesPanel
            {
                TreeViewItemName = StringResources.RulesPageTitle,
                ID = "ManufacturerGroupRulesPanel"
            };

            List<PanelObject> panels = new List<PanelObject>
            {
                manufacturerGroupDetailStatisticsPanel,
                manufacturerGroupRulesPanel
            };

            dialog.LoadPanels(null, panels);
        }

        #endregion

        #region IPanelManager Members

        public EventHandler<WindowClosedEventArgs> ClosedHandler
        {
            // Write-only. Each assignment adds another Closed handler instead of replacing one,
            // and a null value is ignored.
            set
            {
                if ((dialog != null) && (value != null))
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

        /// <summary>
        /// Unregistering by recipient and action removes the subscription whatever token it was
        /// registered with, so all the token-keyed registrations from the constructor are released
        /// here.
        /// </summary>
        void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            dialog.Closed -= OnDialogClosed;
            Messenger.Default.Unregister<SLM_Manufacturer>(this, SaveManufacturerGroupCompleted);
            Messenger.Default.Unregister<Exception>(this, SaveManufacturerGroupError);
            Messenger.Default.Unregister<Exception>(this, DuplicateManufacturerFoundError);
            Messenger.Default.Unregister<string>(this, DeleteMergedManufacturersCompleted);
            Messenger.Default.Unregister<Exception>(this, DeleteMergedManufacturersError);
            Messenger.Default.Unregister<string>(this, AddMergedManufacturersCompleted);
            Messenger.Default.Unregister<Exception>(this, AddMergedManufacturersError);
            Messenger.Default.Unregister<string>(this, AddMatchingManufacturersCompleted);
            Messenger.Default.Unregister<Exception>(this, AddMatchingManufacturersError);
            Messenger.Default.Unregister<string>(this, SaveManufacturerRulesCompleted);
            Messenger.Default.Unregister<Exception>(this, SaveManufacturerRulesError);
        }

        /// <summary>
        /// Always returns false so the sheet stays open; the window closes only when the chain
        /// reaches SaveItem.End. A second press while bSaving is set is ignored, and failed
        /// validation clears the flag so the user can correct the panel and press OK again.
        /// </summary>
        public bool OnOk(Dictionary<string, PanelObject> dictionary)
        {
            if (bSaving) return false;

            bSaving = true;
            if (!OnApply(dictionary))
            {
                bSaving = false;
                return false;
            }
            Dictionary<string, string> propertiesDictionary = new Dictionary<string, string>
            {
                {"Action", "Save"},
                {"IsNew", model.NewManufacturerGroup.ToString()},
                {"Recalculate", "N/A"}
            };
            Telemetry.Telemetry.TelemetryEvent(Telemetry.Telemetry.TelemetryTypes.UserActivity, propertiesDictionary,
                false);

            // Begin + 1 is the first real step, so the chain starts at
            // DeletePreviousParentManufacturerGroup.
            SaveNextItem(SaveItem.Begin);
            return false; // Don't close yet, let the save complete.
        }

        /// <summary>
        /// Passes the close on to each non-null panel.
        /// </summary>
        public void OnClosed(Dictionary<string, PanelObject> dictionary)
        {
            foreach (PanelObject panelObject in dictionary.Values)
            {
                if (panelObject != null)
                {
                    panelObject.OnClosed();
                }
            }
        }

        /// <summary>
        /// Every panel's OnOk runs even after one fails, so each panel shows its own errors and the
        /// rules panel copies its rules into the model. If several panels fail, the last one found
        /// is the one selected.
        /// </summary>
        public bool OnApply(Dictionary<string, PanelObject> dictionary)
        {
            bool bReturn = true;
            PanelObject invalidPanel = null;

            foreach (PanelObject panelObject in dictionary.Values)
            {
                if ((panelObject != null) && (!panelObject.OnOk()))
                {
                    invalidPanel = panelObject;
                }
            }

            if (invalidPanel != null)
            {
                dialog.SelectPanel(invalidPanel);
                bReturn = false;
            }

            return bReturn;
        }

        public bool OnLoad(Dictionary<string, PanelObject> dictionary)
        {
            return true;
        }

        /// <summary>
        /// Closes with a false result and runs no save step.
        /// </summary>
        public bool OnCancel(Dictionary<string, PanelObject> dictionary)
        {
            dialog.DialogResult = false;

            CloseDialog();

            return true;
        }

        #endregion

        #region Save Logic

        /// <summary>
        /// Runs the step after previousSaveItem. A step with nothing to do calls SaveNextItem at
        /// once, so skipped steps recurse. A step that starts work returns and waits for its
        /// completion handler to pass that same step back in. For example,
        /// DeleteMergedManufacturersCompleted calls SaveNextItem(DeleteManufacturerGroupMembers),
        /// which then runs the ManufacturerGroup step.
        /// </summary>
        private void SaveNextItem(SaveItem previousSaveItem)
        {
            switch (previousSaveItem + 1)
            {
                case SaveItem.DeletePreviousParentManufacturerGroup:
                    // This progress dialog stays up across all steps. It is closed by HandleError,
                    // by the command failure handler, or at End.
                    Globals.Instance.ShowProgressDialog(StringResources.SavingManufacturerStatus);
                    removeManufacturersCommand =
                        new DragRemoveManufacturersFromParentManufacturerGroupsCommand(model.ContainedManufacturers);
                    removeManufacturersCommand.CommandCompleted +=
                        DeletePreviousParentManufacturerGroupCommandCompleted;
                    removeManufacturersCommand.CommandFailed +=
                        DeletePreviousParentManufacturerGroupCommandFailed;

                    // When the command cannot run, its handlers are removed at once and the chain
                    // moves on as if the command had completed.
                    if (removeManufacturersCommand.CanExecute(null))
                    {
                        removeManufacturersCommand.Execute(null);
                    }
                    else
                    {
                        RemoveManufacturersCommandClearEventHandlers();
                        SaveNextItem(SaveItem.DeletePreviousParentManufacturerGroup);
                    }

                    break;

                case SaveItem.DeleteManufacturerGroupMembers:
                    // Only an existing group with original members can have members to delete;
                    // otherwise this step is skipped.
                    if (!model.NewManufacturerGroup &&
                        (model.OriginalContainedManufacturers != null) &&
                        (model.OriginalContainedManufacturers.Count != 0))
                    {
                        // Collects the ids of original members that are no longer in
                        // ContainedManufacturers. For example, originals {1, 2} and current {2, 3}
                        // give {1} to delete.
                        var manufacturersToDelete = new ObservableCollection<int>();
                        foreach (var manufacturerInfo in model.OriginalContainedManufacturers)
                        {
                            if (!model.ContainedManufacturers.Contains(manufacturerInfo))
                            {
                                manufacturersToDelete.Add(manufacturerInfo.ManufacturerId);
                            }
                        }

                        // With nothing to remove there is no model call, so the chain advances
                        // here instead of through DeleteMergedManufacturersCompleted.
                        if (manufacturersToDelete.Count == 0)
                        {
                            SaveNextItem(SaveItem.DeleteManufacturerGroupMembers);
                            return;
                        }

                        // An exception thrown synchronously goes to the same handler as the error
                        // message, so in both cases the chain stops with an error dialog.
                        try
                        {
                            model.DeleteMergedManufacturers(model.SelectedManufacturerGroup.ManufacturerId,
                                                            manufacturersToDelete);
                        }
                        catch (Exception e)
                        {
                            DeleteMergedManufacturersError(e);
                        }
                    }
                    else
                    {
                        SaveNextItem(SaveItem.DeleteManufacturerGroupMembers);
                    }

                    break;

                case SaveItem.ManufacturerGroup:
                    // An existing group is skipped here. Only a new group is saved, and its
                    // completion message moves the chain on to adding members.
                    if (!model.NewManufacturerGroup)
                    {
                        SaveNextItem(SaveItem.ManufacturerGroup);
                        break;
                    }
                    try
                    {
                        model.SaveManufacturerGroup();
                    }
                    catch (Exception e)
                    {
                        SaveManufacturerGroupError(e);
                    }

                    break;

                case SaveItem.AddManufacturerGroupMembers:
                    // Starts from every current member and removes those already in the original
                    // list. With originals {1, 2} and current {2, 3}, only 3 is left to add; with
                    // no originals, every current member is added.
                    var manufacturersToAdd = new ObservableCollection<int>();
                    foreach (IManufacturerInfoViewModel manufacturerInfo in model.ContainedManufacturers)
                    {
                        manufacturersToAdd.Add(manufacturerInfo.ManufacturerId);
                    }

                    if ((model.OriginalContainedManufacturers != null) &&
                        (model.OriginalContainedManufacturers.Count != 0))
                    {
                        foreach (var manufacturerInfo in model.OriginalContainedManufacturers)
                        {
                            if (model.ContainedManufacturers.Contains(manufacturerInfo))
                            {
                                manufacturersToAdd.Remove(manufacturerInfo.ManufacturerId);
                            }
                        }
                    }

                    // When there is nothing to add, the model call is skipped and the chain
                    // advances directly.
                    if (manufacturersToAdd.Count == 0)
                    {
                        SaveNextItem(SaveItem.AddManufacturerGroupMembers);
                        break;
                    }

                    try
                    {
                        // Relies on SelectedManufacturerGroup being non-null at this point,
                        // including for a group just saved in the ManufacturerGroup step.
                        model.AddMergedManufacturers(model.SelectedManufacturerGroup.ManufacturerId,
                                                     manufacturersToAdd);
                    }
                    catch (Exception e)
                    {
                        AddMergedManufacturersError(e);
                    }

                    break;

                // Rules are saved for both new and existing groups, using what the rules panel
                // copied into the model during OnApply.
                case SaveItem.ManufacturerGroupRules:
                    try
                    {
                        model.SaveManufacturerRules();
                    }
                    catch (Exception e)
                    {
                        SaveManufacturerRulesError(e);
                    }

                    break;

                // Runs on every save, and its completion message leads to End.
                case SaveItem.AddMatchingManufacturers:
                    try
                    {
                        model.AddMatchingManufacturers();
                    }
                    catch (Exception e)
                    {
                        AddMatchingManufacturersError(e);
                    }

                    break;

                // This is the only path that closes the dialog after OK.
                case SaveItem.End:
                    Globals.Instance.CloseProgressDialog();
                    dialog.DialogResult = true;
                    CloseDialog();
                    break;

                // Any computed value not listed above moves the chain one step further.
                default:
                    SaveNextItem(previousSaveItem + 1);
                    break;
            }
        }

        /// <summary>
        /// Shared failure path. It clears bSaving so that the next OK restarts the chain from
        /// Begin, closes the progress dialog and shows the error, while the property sheet stays
        /// open.
        /// </summary>
        private void HandleError(Exception e, string errorMessage)
        {
            bSaving = false;
            Globals.Instance.CloseProgressDialog();
            Globals.Instance.ShowErrorDialog(e, errorMessage, StringResources.ErrorTitle);
        }

        /// <summary>
        /// The returned group is not used; the handler only advances the step.
        /// </summary>
        public void SaveManufacturerGroupCompleted(SLM_Manufacturer updatedManufacturerGroup)
        {
            SaveNextItem(SaveItem.ManufacturerGroup);
        }

        public void SaveManufacturerGroupError(Exception e)
        {
            HandleError(e, StringResources.UnableToSaveProductGroup);
        }

        /// <summary>
        /// Reached only through its Messenger registration; no save step calls it directly.
        /// </summary>
        public void DuplicateManufacturerFoundError(Exception e)
        {
            HandleError(e, StringResources.DuplicateManufacturerFoundError);
        }

        public void DeleteMergedManufacturersCompleted(string ignore)
        {
            SaveNextItem(SaveItem.DeleteManufacturerGroupMembers);
        }

        public void DeleteMergedManufacturersError(Exception e)
        {
            HandleError(e, StringResources.UnableToDeleteManufacturerGroupMembers);
        }

        public void AddMergedManufacturersCompleted(string ignore)
        {
            SaveNextItem(SaveItem.AddManufacturerGroupMembers);
        }

        public void AddMergedManufacturersError(Exception e)
        {
            HandleError(e, StringResources.UnableToAddManufacturerGroupMembers);
        }

        public void AddMatchingManufacturersCompleted(string ignore)
        {
            SaveNextItem(SaveItem.AddMatchingManufacturers);
        }

        /// <summary>
        /// Reuses the error text from the add-members step.
        /// </summary>
        public void AddMatchingManufacturersError(Exception e)
        {
            HandleError(e, StringResources.UnableToAddManufacturerGroupMembers);
        }

        void SaveManufacturerRulesCompleted(string ignore)
        {
            SaveNextItem(SaveItem.ManufacturerGroupRules);
        }

        void SaveManufacturerRulesError(Exception e)
        {
            HandleError(e, StringResources.UnableToSaveManufacturerGroupRules);
        }

        /// <summary>
        /// Ends the chain without an error dialog. It resets bSaving, closes the progress dialog
        /// and detaches the command's handlers.
        /// </summary>
        private void DeletePreviousParentManufacturerGroupCommandFailed(object sender, EventArgs e)
        {
            bSaving = false;
            Globals.Instance.CloseProgressDialog();
            RemoveManufacturersCommandClearEventHandlers();
        }

        /// <summary>
        /// Handlers are detached before advancing, so this command instance no longer calls back
        /// into this manager.
        /// </summary>
        void DeletePreviousParentManufacturerGroupCommandCompleted(object sender, EventArgs e)
        {
            RemoveManufacturersCommandClearEventHandlers();
            SaveNextItem(SaveItem.DeletePreviousParentManufacturerGroup);
        }

        void RemoveManufacturersCommandClearEventHandlers()
        {
            removeManufacturersCommand.CommandCompleted -= DeletePreviousParentManufacturerGroupCommandCompleted;
            removeManufacturersCommand.CommandFailed -= DeletePreviousParentManufacturerGroupCommandFailed;
        }

        #endregion
    }
}
