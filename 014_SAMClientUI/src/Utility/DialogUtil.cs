using System;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.DataModels;
using SAM.Client.UI.Views.Controls;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Utility
{
    /// <summary>
    /// Dialogs opened from more than one place.
    /// </summary>
    public static class DialogUtil
    {
        /// <summary>
        /// Lets the user pick computer groups (searched by name); closedHandler reads the picks from
        /// the dialog.
        /// </summary>
        public static void ShowComputerGroupSelectionDialog(EventHandler<WindowClosedEventArgs> closedHandler)
        {
            var dialog = new MultipleSelectDialog(
                new MultipleSelectDialogViewModel(new ComputerGroupsMultipleSelectDialogDataModel()),
                StringResources.ComputerGroupColumnHeader);
            dialog.Closed += closedHandler;
            dialog.ShowDialog();
        }
    }
}
