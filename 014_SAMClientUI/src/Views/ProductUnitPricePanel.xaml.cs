/*
 * Lets the user pick between a calculated unit price and an overridden one for a product. The two
 * radio buttons mirror the model's UseOverriddenPrice flag and write it back when checked. The
 * price box is editable only when the override is chosen and the product is monitored. After
 * construction, changes to the model's price details or monitored state are copied back into the
 * controls through PropertyChanged.
 */
using System;
using System.Windows;
using System.Windows.Media;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.ServiceAccessLayer.Debugging.Attribute;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Common;


namespace SAM.Client.UI.Views
{
	/// <summary>
	/// Interaction logic for ProductUnitPricePanel.xaml
	/// </summary>
	public partial class ProductUnitPricePanel : PanelObject
	{
		#region Private fields

		private readonly IUnitPriceViewModel model;

		#endregion


		#region Constructors

		public ProductUnitPricePanel(IUnitPriceViewModel viewModel)
		{
			InitializeComponent();
			// Integer division gives 21,474,836, the largest whole value that can be multiplied by
			// 100 without going past Int32.MaxValue.
			udUnitPrice.Maximum = Int32.MaxValue / 100;
			model = viewModel;
			DataContext = model;
            SetUnitPrice();

            if (!model.IsInDesignMode)
            {
                model.PropertyChanged += ModelPropertyChanged;
                udUnitPrice.ValueChanged += RadNumericUpDownEventHandlers.RadNumericUpDown_ValueChanged;
                // Sets the initial enabled state from whether the product is monitored.
                EnableUnitPrice(model.MonitoredProduct);                
            }
        }
		#endregion

		public override void OnClosed()
		{
            // Unregister event handler
            model.PropertyChanged -= ModelPropertyChanged;
			base.OnClosed();
		}

        /// <summary>
        /// Only these two property names are acted on; every other change notification is ignored.
        /// </summary>
        private void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // If the configuration settings were changed externally, synchronize the UI
            switch (e.PropertyName)
            {
                case "ProductUnitPriceDetails":
                    SetUnitPrice();
                    break;
                    
                case "MonitoredProduct":
                    EnableUnitPrice(model.MonitoredProduct);
                    break;
            }
        }
        private void SetUnitPrice()
        {
            // Without price details the calculated option is selected and the override button is
            // left as it is.
            if (model == null || model.ProductUnitPriceDetails == null)
            {
                rbUseCalculated.IsChecked = true;
                return;
            }
            
            rbUseCalculated.IsChecked = !model.ProductUnitPriceDetails.UseOverriddenPrice;
            rbUseOverride.IsChecked = model.ProductUnitPriceDetails.UseOverriddenPrice;                
        }

        private void EnableUnitPrice(bool bEnable)
        {
            rbUseCalculated.IsEnabled = bEnable;
            rbUseOverride.IsEnabled = bEnable;

            // IsChecked is a nullable bool, so an unset state counts as not checked; a monitored
            // product with the calculated option chosen still gets a disabled price box.
            udUnitPrice.IsEnabled = bEnable && rbUseOverride.IsChecked == true;                

            Brush txtBrush = bEnable ? Constants.NormalTextBrush : Constants.DisabledTextBrush;
            tbUnitPrice.Foreground = txtBrush;
            tbCalculatedUnitPrice.Foreground = txtBrush;
        }

        private void UseCalculatedChecked(object sender, RoutedEventArgs e)
        {
            // Guards against a call arriving before the price box exists.
            if (udUnitPrice == null) return;
            udUnitPrice.IsEnabled = false;
            // The choice is stored in the model only when price details are present.
            if (model.ProductUnitPriceDetails != null) model.ProductUnitPriceDetails.UseOverriddenPrice = false;
        }

        private void UseOverridenChecked(object sender, RoutedEventArgs e)
        {
            if (udUnitPrice == null) return;
            udUnitPrice.IsEnabled = true;
            if (model.ProductUnitPriceDetails != null) model.ProductUnitPriceDetails.UseOverriddenPrice = true;
		}

		/// <summary>
		/// Nothing on this panel needs validating, so OK is always accepted.
		/// </summary>
		public override bool OnOk()
		{
			return true;
		}
	}
}
