/*
 * Edits the name rules of the manufacturer group. Each rule is a NamePanel row in icRules, built
 * from the view model's ManufacturerGroupRules or started as one blank row. Editing, adding or
 * removing a row validates all rows, copies the non-blank ones back into the view model and, when
 * all are valid, asks the model for matching manufacturers. The bSavingRules flag stops that
 * copy-back from triggering the change handler and rebuilding the rows being edited. OnOk does the
 * same validate-and-copy, and OnClosed removes the subscriptions and rows.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Controls;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;

namespace SAM.Client.UI.Views.Administration
{
    public partial class ManufacturerGroupRulesPanel : PanelObject
    {
        #region Fields

        private readonly ManufacturerGroupViewModel model;
        /// <summary>
        /// True only while ValidateAndCopyRulesToViewModel assigns the rules, so the
        /// ManufacturerGroupRules notification caused by that assignment is ignored.
        /// </summary>
        private bool bSavingRules;

        #endregion

        public ManufacturerGroupRulesPanel()
        {
            InitializeComponent();

            model = ViewModelLocator.ManufacturerGroupViewModelStatic;
            DataContext = model;

            // Existing rules become rows through the same code the change handler uses; otherwise
            // the panel starts with one empty row to type into.
            ClearNamePanel();
            if (!model.NewManufacturerGroup && model.ManufacturerGroupRules != null && model.ManufacturerGroupRules.Count > 0)
            {
                ModelPropertyChanged(model, new PropertyChangedEventArgs("ManufacturerGroupRules"));
            }
            else
            {
                var panel = new NamePanel();
                AddNamePanel(panel);
            }

            // Subscriptions are skipped in the designer; OnClosed removes them again.
            if (!model.IsInDesignMode)
            {
                model.PropertyChanged += ModelPropertyChanged;
                
                Messenger.Default.Register<Exception>(this, "GetManufacturerRulesError", GetManufacturerGroupRulesError);

                // With no stored rules there is nothing to match yet, so the no-results text shows
                // from the start.
                if (model.NewManufacturerGroup || model.ManufacturerGroupRules == null || model.ManufacturerGroupRules.Count == 0)
                    dgMatchingManufacturersMessage.Text = StringResources.NoResultsFound;
            }
        }

        public override void OnClosed()
        {
            model.PropertyChanged -= ModelPropertyChanged;
            Messenger.Default.Unregister<Exception>(this, GetManufacturerGroupRulesError);
            ClearNamePanel();
            base.OnClosed();
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "LoadingMatchingManufacturers":
                    dgMatchingManufacturersMessage.Text = model.LoadingMatchingManufacturers
                                                              ? StringResources.LoadingStatus
                                                              : StringResources.NoResultsFound;
                    break;
                case "ManufacturerGroupRules":
                    if (bSavingRules)
                        return;
                    // A null or empty rule list still leaves one blank row.
                    if (model.ManufacturerGroupRules == null || model.ManufacturerGroupRules.Count() == 0)
                    {
                        ClearNamePanel();
                        NamePanel panel = new NamePanel();
                        AddNamePanel(panel);
                        return;
                    }

                    ClearNamePanel();
                    foreach (var currentRule in model.ManufacturerGroupRules)
                    {
                        var panel = new NamePanel {NameText = currentRule.NameRule, Rule = currentRule};
                        AddNamePanel(panel);
                    }
                    break;
            }
        }

        static void GetManufacturerGroupRulesError(Exception e)
        {
            Globals.Instance.ShowErrorDialog(e, StringResources.UnableToReadManufacturerGroupRulesError, StringResources.ManufacturerDetailsTitle);
        }

        /// <summary>
        /// Writes the selected group's id into the row's rule when a group is selected. Each row's
        /// events are wired here and unwired in PanelRemoveClicked or ClearNamePanel.
        /// </summary>
        private void AddNamePanel(NamePanel panel)
        {
            if (model.SelectedManufacturerGroup != null)
            {
                panel.Rule.Manufacturer_Idn = model.SelectedManufacturerGroup.ManufacturerId;
            }
            panel.AddClicked += PanelAddClicked;
            panel.RemoveClicked += PanelRemoveClicked;
            panel.TextChanged += TextChanged;
            icRules.Items.Add(panel);
        }

        private void PanelRemoveClicked(object sender, EventArgs args)
        {
            if (sender is NamePanel)
            {
                var panel = (NamePanel) sender;
                panel.AddClicked -= PanelAddClicked;
                panel.RemoveClicked -= PanelRemoveClicked;
                panel.TextChanged -= TextChanged;
                icRules.Items.Remove(panel);
            }

            // Removing the last row adds a blank one, so the list never stays empty; the match
            // list is then refreshed from the remaining rows.
            if (icRules.Items.Count == 0)
                PanelAddClicked(sender, args);
            RefreshClick(sender, new RoutedEventArgs());
        }

        private void PanelAddClicked(object sender, EventArgs args)
        {
            var panel = new NamePanel();
            AddNamePanel(panel);
        }

        void TextChanged(object sender, EventArgs args)
        {
            RefreshClick(sender, new RoutedEventArgs());
        }

        /// <summary>
        /// Detaches and closes every row before clearing, so discarded rows keep no handlers
        /// pointing back at this panel.
        /// </summary>
        void ClearNamePanel()
        {
            foreach (NamePanel panel in icRules.Items)
            {
                panel.AddClicked -= PanelAddClicked;
                panel.RemoveClicked -= PanelRemoveClicked;
                panel.TextChanged -= TextChanged;
                panel.Close();
            }
            icRules.Items.Clear();
        }

        #region PanelObject Members

        public override bool OnOk()
        {
            return ValidateAndCopyRulesToViewModel();
        }

        /// <summary>
        /// Rows with empty NameText are dropped. A row whose manufacturer name text is longer than
        /// 255 characters gets a validation error and makes the result false, but its rule is still
        /// copied. Each call replaces the model's rules with the new collection.
        /// </summary>
        bool ValidateAndCopyRulesToViewModel()
        {
            bool bReturn = true;

            var collection = new ObservableCollection<ManufacturerRule>();
            foreach (NamePanel panel in icRules.Items)
            {
                panel.acManufacturerName.ClearValidationError();
                if (!string.IsNullOrEmpty(panel.NameText))
                {
                    try
                    {
                        if (!String.IsNullOrEmpty(panel.acManufacturerName.Text))
                        {
                            if (panel.acManufacturerName.Text.Length > 255)
                            {
                                // The throw only routes control into the catch block, which marks
                                // the row invalid.
                                throw new Exception();
                            }
                        }   
                    }
                    catch (Exception)
                    {
                        panel.acManufacturerName.SetValidation(StringResources.ManufacturerNameLengthError);
                        panel.acManufacturerName.RaiseValidationError();
                        bReturn = false;
                    }
                    collection.Add(panel.Rule);
                }
            }

            bSavingRules = true;
            model.ManufacturerGroupRules = collection;
            bSavingRules = false;

            return bReturn;
        }
        
        /// <summary>
        /// Runs on every text change and row removal. The model is asked for matching manufacturers
        /// only when every row passes validation.
        /// </summary>
        private void RefreshClick(object sender, RoutedEventArgs e)
        {
            if (ValidateAndCopyRulesToViewModel())
            {
                model.GetMatchingManufacturers();
            }
        }
        #endregion
    }
}
