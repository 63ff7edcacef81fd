/*
 * Dialog for choosing uninstall packages for a product reclamation. It has one control for the
 * reclamation's own product and one panel per entry in the given package-info list. Choices stay
 * in the controls until OK succeeds. Only then are they written back into the reclamation object
 * and the info objects passed in. Cancel closes without changing either.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Controls;
using SAM.Client.UI.Utility;
using Microsoft.Practices.Unity;
using CyviVia.ManagementSuite.Controls;

#endregion

namespace SAM.Client.UI.Views {
    /// <summary>
    ///   Interaction logic for ProductGroupUninstallPackageDialog.xaml
    /// </summary>
    public partial class ProductGroupUninstallPackageDialog : LDRadWindow {
        /// <summary>
        /// Container handed on to the package controls; the constructor reads it before any object
        /// initializer could set it.
        /// </summary>
        public IUnityContainer UnityContainer { get; set; }

        public string DialogTitle {
            set { Header = value; }
        }

        public string HelpString {
            set { ldHelp.HelpTopicText = value; }
        }

        public SLM_ProductReclamation ProductReclamation { get; set; }

        public ObservableCollection<ProductUninstallPackageInfo> UninstallPackageInfos { get; set; }

        public ProductGroupUninstallPackageDialog(SLM_ProductReclamation reclamation, ObservableCollection<ProductUninstallPackageInfo> packageInfos) {
            InitializeComponent();

            ProductReclamation = reclamation;
            UninstallPackageInfos = packageInfos;

            // Binding to the dialog itself exposes its properties, such as ProductReclamation, to
            // the XAML.
            DataContext = this;
            NormalizedProductUninstallPackage.UnityContainer = UnityContainer;
            NormalizedProductUninstallPackage.ProductName = Utils.GetProductNameVersion(ProductReclamation.ProductName, ProductReclamation.ProductVersion);
            // Null product and package ids on the reclamation become 0 in the controls.
            NormalizedProductUninstallPackage.ProductIdn = ProductReclamation.Product_Idn.GetValueOrDefault(0);
            NormalizedProductUninstallPackage.UninstallPackageName = ProductReclamation.UninstallPackage;
            NormalizedProductUninstallPackage.UninstallPackageIdn = ProductReclamation.UninstallPackage_Idn.GetValueOrDefault(0);
            NormalizedProductUninstallPackage.OnUninstallPackageChanged += NormalizedProductUninstallPackageUninstallPackageChanged;

            // One panel per info entry, each keyed by ProductID so OK can find its entry again.
            foreach (var upi in UninstallPackageInfos) {
                AddProductUninstallPackagePanel(new ProductUninstallPackagePanel {
                    UnityContainer = UnityContainer,
                    ProductName = Utils.GetProductNameVersion(upi.ProductName, upi.ProductVersion),
                    ProductIdn = upi.ProductID,
                    UninstallPackageName = upi.UninstallPackageName,
                    UninstallPackageIdn = upi.UninstallPackageID.GetValueOrDefault(0)
                });
            }
        }

        private void NormalizedProductUninstallPackageUninstallPackageChanged(object sender, EventArgs args) {
            // When the group-level package changes, only panels with a blank or whitespace package
            // name take it over; panels already set keep their choice.
            foreach (var upi in icProductUninstallPackages.Items.Cast<ProductUninstallPackagePanel>().Where(upi => string.IsNullOrWhiteSpace(upi.UninstallPackageName))) {
                UpdatePanelToProductGroupsUninstallPackage(upi);
            }
        }

        private void OkButtonClick(object sender, RoutedEventArgs e) {
            var valid = NormalizedProductUninstallPackage.Validate();
            // Where calls Validate on every panel, so each invalid panel shows its error, not just
            // the first one.
            foreach (ProductUninstallPackagePanel panel in icProductUninstallPackages.Items.Cast<ProductUninstallPackagePanel>().Where(panel => !panel.Validate())) {
                valid = false;
            }

            if (!valid) {
                return;
            }

            ProductReclamation.UninstallPackage = NormalizedProductUninstallPackage.UninstallPackageName;
            ProductReclamation.UninstallPackage_Idn = NormalizedProductUninstallPackage.UninstallPackageIdn;
            foreach (ProductUninstallPackagePanel packagePanel in icProductUninstallPackages.Items) {
                // First finds the info whose ProductID matches the panel. Because panels were
                // built from these infos, a match exists for each panel; with duplicate ProductIDs
                // the first such entry receives the write.
                var info = UninstallPackageInfos.First(upi => upi.ProductID == packagePanel.ProductIdn);
                info.UninstallPackageName = packagePanel.UninstallPackageName;
                info.UninstallPackageID = packagePanel.UninstallPackageIdn;
            }

            DialogResult = true;
            Close();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        private void MakeContainedSameButtonClick(object sender, RoutedEventArgs e) {
            // Unlike the change handler, this overwrites every panel, including ones the user
            // already set.
            foreach (ProductUninstallPackagePanel packagePanel in icProductUninstallPackages.Items) {
                UpdatePanelToProductGroupsUninstallPackage(packagePanel);
            }
        }

        private void AddProductUninstallPackagePanel(ProductUninstallPackagePanel panel) {
            icProductUninstallPackages.Items.Add(panel);
        }

        private void UpdatePanelToProductGroupsUninstallPackage(ProductUninstallPackagePanel packagePanel) {
            packagePanel.UninstallPackageName = NormalizedProductUninstallPackage.UninstallPackageName;
            packagePanel.UninstallPackageIdn = NormalizedProductUninstallPackage.UninstallPackageIdn;

            // Re-validating refreshes each panel's error state after its values are replaced.
            packagePanel.Validate();
        }
    }
}
