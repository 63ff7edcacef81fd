/*
 * A product details panel that switches between a short summary layout and a larger, resizable
 * details layout, driven by the IsProductPropertiesPanelCollapsed flag on its view model. It
 * listens to the view model's PropertyChanged event to update the status text, the product image
 * and the layout. Sizes come from the control's resources. expandedHeight remembers the last open
 * height so the panel can reopen at that height. Dragging the panel's height through
 * OnHeightChanged, or clicking its buttons, only flips the view model flag, and the layout change
 * then follows from the notification.
 */
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SAM.Client.UI.Controls
{
    public partial class ProductPropertiesPanel
    {
        #region constructors

        public ProductPropertiesPanel()
        {
            InitializeComponent();

            expandedHeight = DetailsPanelDefaultHeight;
        }

        #endregion constructors

        #region event handlers

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsProductPropertiesPanelCollapsed":
                    ManageCollapsedStateChange();
                    break;

                // Shows the loading text while loading. After loading, it shows the no-results
                // text only when nothing came back, and otherwise leaves the current text
                // unchanged.
                case "LoadingProductLicenseResults":
                    if (ViewModel.LoadingProductLicenseResults)
                    {
                        tbStatusMessage.Text = StringResources.LoadingStatus;
                    }
                    else if (!ViewModel.HaveProductLicenseResults)
                    {
                        tbStatusMessage.Text = StringResources.NoResultsFound;
                    }
                    
                    break;

                case "HaveProductLicenseResults":
                    if (!ViewModel.HaveProductLicenseResults)
                    {
                        tbStatusMessage.Text = StringResources.NoResultsFound;
                    }

                    break;

                case "FirstSelectedProduct":

                    if (ViewModel.FirstSelectedProduct == null)
                    {
                        productImage.Source = null;
                    }
                    else
                    {
                        // The converter receives ImageSize (32) as its parameter, and its result
                        // is cast to BitmapImage.
                        productImage.Source = (BitmapImage)(new DalsalorProductTypeConverter().Convert(ViewModel.FirstSelectedProduct, typeof(ImageSource), ImageSize, System.Globalization.CultureInfo.CurrentUICulture));
                    }
                    break;
            }
        }
        const int ImageSize = 32;
                
        private void ManageCollapsedStateChange()
        {
            // When collapsed, the name widths are unlimited and the summary panel takes the
            // summary height.
            if (ViewModel.IsProductPropertiesPanelCollapsed)
            {
                ProductNameText.MaxWidth = Double.PositiveInfinity;
                PrimaryProductName.MaxWidth = Double.PositiveInfinity;


                pnlProductProperties.Visibility = Visibility.Collapsed;
                pnlSummaryUnlicensed.Visibility = Visibility.Visible;

                Height = SummaryPanelHeight;
                VisualStateManager.GoToState(this, "Close", true);
            }
            else
            {
                // Limits each name's width to the space left before the first tab stop. For
                // example, an offset of 200 with the text starting at x = 48 in LayoutRoot gives a
                // MaxWidth of 152.
                Point productNameTextPoint = ProductNameText.TransformToVisual(LayoutRoot).Transform(new Point(0, 0));
                ProductNameText.MaxWidth = FirstTabOffset - productNameTextPoint.X;

                productNameTextPoint = PrimaryProductName.TransformToVisual(LayoutRoot).Transform(new Point(0, 0));
                PrimaryProductName.MaxWidth = FirstTabOffset - productNameTextPoint.X;

                pnlProductProperties.Visibility = Visibility.Visible;
                pnlSummaryUnlicensed.Visibility = Visibility.Collapsed;
                
                // A height equal to the summary height means the panel was closed by dragging, so
                // it reopens at the default details height.
                if (expandedHeight.Equals(SummaryPanelHeight))
                {
                    expandedHeight = DetailsPanelDefaultHeight;
                }

                Height = expandedHeight;
                VisualStateManager.GoToState(this, "Open", true);
            }
        }
        #endregion event handlers

        #region public properties

        private IInstalledViewModel viewModel = null;
        public IInstalledViewModel ViewModel
        {
            get { return viewModel; }
            // Subscribes before setting the collapsed flag, so any notification raised by that
            // assignment already reaches ViewModelPropertyChanged. Setting the same instance again
            // does nothing.
            set
            {
                if (viewModel == value)
                {
                    return;
                }

                viewModel = value;
                DataContext = viewModel;
                viewModel.PropertyChanged += ViewModelPropertyChanged;
                viewModel.IsProductPropertiesPanelCollapsed = true;
            }
        }

        /// <summary>
        /// Uses the FIRST_TAB_OFFSET resource when it is defined, and otherwise 200.
        /// </summary>
        public double FirstTabOffset
        {
            get
            {
                if (Resources.Contains("FIRST_TAB_OFFSET"))
                {
                    return (double)Resources["FIRST_TAB_OFFSET"];
                }

                return 200;
            }
        }

        public double FirstTabLeftMargin
        {
            get
            {
                if (Resources.Contains("FIRST_TAB_LEFT_MARGIN"))
                {
                    return (double)Resources["FIRST_TAB_LEFT_MARGIN"];
                }

                return 10;
            }
        }

        /// <summary>
        /// Expects SUMMARY_PANEL_HEIGHT to exist and to hold a GridLength, unlike the details
        /// height below, which must hold a double.
        /// </summary>
        public double SummaryPanelHeight
        {
            get { return ((GridLength)Resources["SUMMARY_PANEL_HEIGHT"]).Value; }
        }

        public double DetailsPanelDefaultHeight
        {
            get { return (double)Resources["DETAILS_PANEL_DEFAULT_HEIGHT"]; }
        }

        #endregion public properties

        #region public methods

        /// <summary>
        /// Example with a summary height of 60. If the panel is collapsed and dragged to 150, it
        /// opens at 150. If it is open and dragged to 50, it stores 60 and collapses. If it is open
        /// and dragged to 120, it stays open at 120. If it is collapsed and dragged to 60 or less,
        /// nothing changes.
        /// </summary>
        public void OnHeightChanged(double newHeight)
        {
            //If we're currently collapsed, the grabber has been moved
            if ((ViewModel.IsProductPropertiesPanelCollapsed) && (newHeight > SummaryPanelHeight))
            {
                expandedHeight = newHeight;
                ViewModel.IsProductPropertiesPanelCollapsed = false;
            }
            //If we're open and the grabber has been dragged below the collapse threshold, close the panel.
            else if ((!ViewModel.IsProductPropertiesPanelCollapsed) && (newHeight <= SummaryPanelHeight))
            {
                expandedHeight = SummaryPanelHeight;
                ViewModel.IsProductPropertiesPanelCollapsed = true;
            }
            //otherwise, we're at an acceptable open height
            else if ((!ViewModel.IsProductPropertiesPanelCollapsed) && (newHeight > SummaryPanelHeight))
            {
                expandedHeight = newHeight;
                Height = newHeight;
            }
        }
        #endregion public methods

        #region private properties

        private double expandedHeight;

        #endregion private properties

        #region ui event handlers

        private void BtnShowDetailsClick(object sender, RoutedEventArgs e)
        {
            ViewModel.IsProductPropertiesPanelCollapsed = false;
        }

        private void BtnShowSummaryClick(object sender, RoutedEventArgs e)
        {
            ViewModel.IsProductPropertiesPanelCollapsed = true;
        }

        /// <summary>
        /// Returns early if the event fires before the named licenses tab has been assigned.
        /// </summary>
        private void TabControlProductDetailsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabProductLicenses == null)
            {
                return;
            }

            // Tells the view model whether the licenses tab is the selected tab.
            ViewModel.IsLicensesTabActive = ((sender as TabControl).SelectedItem == tabProductLicenses);
        }

        #endregion ui event handlers
    }
}
