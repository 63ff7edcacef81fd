/*
 * Lets the user edit the name and version rules of the selected product group as a list of
 * NameVersionPanel rows. It writes the rows back to the shared ProductGroupViewModel and asks it
 * for the products those rules match. Rows are rebuilt from the model's ProductGroupRules when
 * that property changes. Edits, removals and OK all go through one validation pass that copies the
 * non-blank rows into the model. Event hookups are undone when rows are cleared and when the panel
 * closes.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Controls;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using Telerik.Windows.Controls;

#endregion

namespace SAM.Client.UI.Views {
    /// <summary>
    ///   Interaction logic for ProductGroupRulesPanel.xaml
    /// </summary>
    public partial class ProductGroupRulesPanel : PanelObject {
        #region Constructors

        /// <summary>
        /// Shared view model from the locator; it is also the DataContext, so bindings and this
        /// code-behind read and write the same instance.
        /// </summary>
        private readonly ProductGroupViewModel model;
        /// <summary>
        /// True only while ValidateAndCopyRulesToViewModel assigns ProductGroupRules, so the change
        /// handler does not rebuild the rows the user is editing.
        /// </summary>
        private bool bSavingRules;

        public ProductGroupRulesPanel() {
            InitializeComponent();
            model = ViewModelLocator.ProductGroupViewModelStatic;
            DataContext = model;
            // Starts from a single blank row; rows for existing rules arrive through the
            // ProductGroupRules change handler.
            ClearNameVersionPanel();
            var panel = new NameVersionPanel();
            AddNameVersionPanel(panel);
            if (!model.IsInDesignMode) {
                model.PropertyChanged += ModelPropertyChanged;
                // Errors sent with the token "GetProductGroupRulesError" open an error dialog;
                // OnClosed unregisters this recipient.
                Messenger.Default.Register<Exception>(this, "GetProductGroupRulesError", GetProductGroupRulesError);
                if (model.NewProductGroup || model.ProductGroupRules == null || model.ProductGroupRules.Count == 0) {
                    dgMatchingProductsMessage.Text = StringResources.NoResultsFound;
                }
            }
        }
        #endregion

        #region PanelObject Implementation

        public override void OnClosed() {
            // Detaches from the shared model and messenger so a closed panel no longer reacts to
            // changes or errors.
            model.PropertyChanged -= ModelPropertyChanged;
            Messenger.Default.Unregister<Exception>(this, GetProductGroupRulesError);
            ClearNameVersionPanel();
            base.OnClosed();
        }

        #endregion

        #region Private Methods

        private void ModelPropertyChanged(object sender,
                                          PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
            case "LoadingMatchingProducts":
                dgMatchingProductsMessage.Text = model.LoadingMatchingProducts
                    ? StringResources.LoadingStatus
                    : StringResources.NoResultsFound;
                break;
            case "ProductGroupRules":
                if (bSavingRules) {
                    return;
                }

                // An empty or null rule list still gets one blank row, so the user always has a
                // row to type in.
                if (model.ProductGroupRules == null || model.ProductGroupRules.Count() == 0) {
                    ClearNameVersionPanel();
                    var panel = new NameVersionPanel();
                    AddNameVersionPanel(panel);
                    break;
                }

                ClearNameVersionPanel();
                foreach (var rule in model.ProductGroupRules) {
                    // Each rule becomes its own row, with the rule object kept on the row so it is
                    // what gets copied back.
                    var panel = new NameVersionPanel {NameText = rule.TitleRule, VersionText = rule.VersionRule, Rule = rule};
                    AddNameVersionPanel(panel);
                }
                break;
            }
        }

        private static void GetProductGroupRulesError(Exception e) {
            Globals.Instance.ShowErrorDialog(e,
                                             StringResources.UnableToReadProductGroupRulesError,
                                             StringResources.ProductGroupDetailsTitle);
        }

        private void AddNameVersionPanel(NameVersionPanel panel) {
            // Stamps the selected group's product id onto the row's rule, or 0 when the id is
            // null.
            if (model.SelectedGroup != null) {
                panel.Rule.Product_Idn = model.SelectedGroup.ProductIdn.GetValueOrDefault();
            }
            panel.AddClicked += PanelAddClicked;
            panel.RemoveClicked += PanelRemoveClicked;
            panel.TextChanged += TextChanged;
            icRules.Items.Add(panel);
        }

        private void PanelRemoveClicked(object sender,
                                        EventArgs args) {
            if (sender is NameVersionPanel) {
                var panel = (NameVersionPanel)sender;
                panel.AddClicked -= PanelAddClicked;
                panel.RemoveClicked -= PanelRemoveClicked;
                panel.TextChanged -= TextChanged;
                icRules.Items.Remove(panel);
            }
            // Removing the last row adds a blank one, so the list never ends up empty.
            if (icRules.Items.Count == 0) {
                PanelAddClicked(sender, args);
            }

            // Any removal re-validates and refreshes the matching products.
            RefreshClick(sender, new RoutedEventArgs());
        }

        private void PanelAddClicked(object sender,
                                     EventArgs args) {
            var panel = new NameVersionPanel();
            AddNameVersionPanel(panel);
        }

        private void TextChanged(object sender,
                                 EventArgs args) {
            RefreshClick(sender, new RoutedEventArgs());
        }

        private void ClearNameVersionPanel() {
            // Each row is unhooked and closed before the list is emptied, so stale rows stop
            // raising events into this panel.
            foreach (NameVersionPanel panel in icRules.Items) {
                panel.AddClicked -= PanelAddClicked;
                panel.RemoveClicked -= PanelRemoveClicked;
                panel.TextChanged -= TextChanged;
                panel.Close();
            }
            icRules.Items.Clear();
        }

        private void RefreshClick(object sender, RoutedEventArgs e) {
            // Matching products are fetched only when every non-blank row passes validation.
            if (ValidateAndCopyRulesToViewModel()) {
                model.GetMatchingProducts();
            }
        }

        public override bool OnOk() {
            return ValidateAndCopyRulesToViewModel();
        }

        private bool ValidateAndCopyRulesToViewModel() {
            var validated = true;

            var newProductRules = new ObservableCollection<ProductRule>();
            // Each row first has its old errors cleared. A row with both fields empty is skipped
            // and is not copied. Otherwise an empty name, a name over 255 characters or an empty
            // version marks that field and makes the result false. Example: name empty and version
            // "2.0" gives ProductNameRequiredError, but the row's rule is still added.
            foreach (NameVersionPanel panel in icRules.Items) {
                panel.acProductName.ClearValidationError();
                panel.tbVersion.ClearValidationError();
                if (string.IsNullOrEmpty(panel.NameText) &&
                    string.IsNullOrEmpty(panel.VersionText)) {
                    continue;
                }
                
                if (string.IsNullOrEmpty(panel.NameText)) {
                    panel.acProductName.SetValidation(StringResources.ProductNameRequiredError);
                    panel.acProductName.RaiseValidationError();
                    validated = false;
                }

                try {
                    if (!string.IsNullOrEmpty(panel.acProductName.Text) && panel.acProductName.Text.Length > 255) {
                        throw new Exception();
                    }
                }
                catch (Exception) {
                    panel.acProductName.SetValidation(StringResources.ProductNameLengthError);
                    panel.acProductName.RaiseValidationError();
                    validated = false;
                }

                if (string.IsNullOrEmpty(panel.VersionText)) {
                    panel.tbVersion.SetValidation(StringResources.VersionRequiredError);
                    panel.tbVersion.RaiseValidationError();
                    validated = false;
                }
                newProductRules.Add(panel.Rule);
            }

            // The flag brackets the assignment so the ProductGroupRules handler returns without
            // touching the rows.
            bSavingRules = true;
            model.ProductGroupRules = newProductRules;
            bSavingRules = false;

            return validated;
        }

        #endregion
    }
}
