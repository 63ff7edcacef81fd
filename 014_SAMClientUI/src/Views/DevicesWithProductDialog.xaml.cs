namespace SAM.Client.UI.Views
{
    using ViewModel;
    using System.Collections.ObjectModel;
    using System.Linq;
    using SAM.Client.UI.InventoryService;
    using Telerik.Windows.Controls;
    using System;
    using System.Windows;
    using Telemetry;
    using Common.Controls.UI.Commands;
    using EventHandlers;
    using CyviVia.ManagementSuite.Controls;
    using CyviVia.ManagementSuite.Controls.Commands;
    using CyviVia.ManagementSuite.Controls.Extensions;
    using Resources;

    /// <summary>
    /// Interaction logic for DevicesWithProductDialog.xaml
    /// </summary>
    public partial class DevicesWithProductDialog : LDRadWindow
    {
        private readonly DevicesWithProductDialogViewModel model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicesWithProductDialog" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public DevicesWithProductDialog(DevicesWithProductDialogViewModel viewModel)
        {
            InitializeComponent();
            this.model = viewModel;
            this.DataContext = this.model;
            // The header is read once at construction and does not follow later changes to the
            // selected product.
            this.Header = this.model.DetailsSelectedProductDisplay;
            Telemetry.TelemetryEvent(Telemetry.TelemetryTypes.DeviceListViewed, null, false);
            // Handlers are attached only at run time; in the designer the model raises no export
            // events and the dialog needs none of them.
            if (!this.model.IsInDesignMode)
            {
                // These subscriptions are never removed, so the model keeps a reference to this
                // window for as long as the model itself lives.
                this.model.OnExportSelectedDevices += this.OnExportSelectedDevices;
                this.model.OnExportAllDevices += this.OnExportAllDevices;
                this.model.OnExportDevicesCompleted += this.ExportDevicesCompleted;
                this.model.OnExportDevicesError += this.ExportDevicesError;
                this.model.OnPrintProductSummaryError += this.PrintProductSummaryError;
            }
        }

        /// <summary>
        /// Updates the Product Details Selected Devices property when the datagrid selection is changed.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="args">.</param>
        private void DgSelectionChanged(object sender, SelectionChangeEventArgs args)
        {
            // The query casts each selected item to ProductSummaryDetail, so a selected row of any
            // other type throws InvalidCastException here.
            var selectedItems = from ProductSummaryDetail psd in this.dg.SelectedItems
                                select psd;

            // A fresh collection is assigned on every selection change, so the model always holds
            // a snapshot of the current grid selection; an empty selection gives an empty
            // collection rather than null.
            this.model.DetailsSelectedDevices = new ObservableCollection<ProductSummaryDetail>(selectedItems);
        }

        private void ContextMenuDetailOpened(object sender, RoutedEventArgs e)
        {
            this.ctxMenuDetails.HandleOpenedEvent(this.dg);
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is set before Close so a caller that opened the window modally sees
            // false as the result.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Called when [export selected devices].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnExportSelectedDevices(object sender, EventArgs e)
        {
            this.model.Export(this.model.DetailsSelectedDevices);
        }

        /// <summary>
        /// Called when [export all devices].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnExportAllDevices(object sender, EventArgs e)
        {
            // All grid items are taken, not the underlying source, so export follows whatever rows
            // the grid currently exposes; every item must be a ProductSummaryDetail or the cast
            // throws.
            var items = from ProductSummaryDetail psd in this.dg.Items
                        select psd;

            this.model.Export(new ObservableCollection<ProductSummaryDetail>(items));
        }

        /// <summary>
        /// Event fired when exporting devices has completed successfully.
        /// </summary>
        /// <param name="sender">object which fired this event.</param>
        /// <param name="args">arguments passed in.</param>
        public void ExportDevicesCompleted(object sender, StringEventArgs args)
        {
            Globals.Instance.ShowSuccessDialog(string.Format(StringResources.ExportDevicesSuccessTemplate, args.TheString), StringResources.ExportDevicesTitle, null);
        }

        /// <summary>
        /// Event fired when an error occurs trying to export devices.
        /// </summary>
        /// <param name="sender">object which fired this event.</param>
        /// <param name="args">arguments passed in.</param>
        public void ExportDevicesError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToExportDevicesError, StringResources.ExportDevicesTitle);
        }

        /// <summary>
        /// PrintProductSummaryError when an error occurs trying to create the print report.
        /// </summary>
        /// <param name="sender">object which fired this event.</param>
        /// <param name="args">arguments passed in.</param>
        public void PrintProductSummaryError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToShowReport, StringResources.ErrorTitle);
        }
    }      
}
