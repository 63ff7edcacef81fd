/*
 * Edits a product group's uninstall package settings and its reclamation option. Before showing
 * the dialog, it adds a default entry for each contained product that has none yet, so the dialog
 * lists every product. On a confirmed close, the dialog's reclamation value and entry list are
 * written back to the group view model, and then OnUninstallPackageChanged is raised. ViewModel
 * must be set before execution.
 */
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Models;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using System;
using System.Linq;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.EventArguments;
using SAM.Client.UI.Utility;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Commands
{
    public class SelectProductGroupUninstallPackageCommand : BaseCommandWithEditRights
    {
        private ProductGroupUninstallPackageDialog dialog;

        public event EventHandler OnUninstallPackageChanged;

        public ProductGroupViewModel ViewModel { get; set; }

        public ProductGroupUninstallPackageDialog Dialog
        {
            get
            {
                return dialog;
            }
            set
            {
                dialog = value;
            }
        }

        public override void OnExecute(object parameter)
        {
            // Systematically add new children products (not in UninstallpackageInfos) with default uninstall package settings
            foreach (var product in ViewModel.ContainedProducts
                .Where(product => !ViewModel.UninstallPackageInfos
                    .Any(p => p.ProductID == product.Product_Idn)))
            {
                ViewModel.UninstallPackageInfos.Add(new ProductUninstallPackageInfo
                {
                    ProductName = product.ProductName,
                    ProductVersion = product.ProductVersion,
                    ProductID = product.Product_Idn
                });
            }

            // The dialog receives the current reclamation value and the list, which now includes
            // the defaults added above.
            dialog = new ProductGroupUninstallPackageDialog(ViewModel.ProductReclamation, ViewModel.UninstallPackageInfos);
            dialog.DialogTitle = StringResources.SelectUninstallPackageDialogTitle;
            dialog.HelpString = StringResources.HelpSelectUninstallPackageDialog;
            dialog.Closed += SelectProductGroupUninstallPackageDialogClosed;
            dialog.ShowDialog();
        }

        public void SelectProductGroupUninstallPackageDialogClosed(object sender, EventArgs e)
        {
            // Detached first, so one close is handled once even if the same dialog object raises
            // Closed again.
            dialog.Closed -= SelectProductGroupUninstallPackageDialogClosed;

            // On cancel nothing is written back here. The defaults added in OnExecute went
            // straight into the view model's list.
            if (dialog.DialogResult != true)
            {
                return;
            }

            // Both values are assigned before the event is raised, so listeners read the updated
            // settings.
            ViewModel.ProductReclamation = dialog.ProductReclamation;
            ViewModel.UninstallPackageInfos = dialog.UninstallPackageInfos;

            if (OnUninstallPackageChanged != null)
            {
                OnUninstallPackageChanged(this, new EventArgs());
            }
        }
    }
}
