/*
 * A user control showing license details from the LicensesViewModel held by ViewModelLocator,
 * switching between a short summary layout and a taller details layout. The view model's
 * IsLicensePropertiesPanelCollapsed flag drives the switch: the buttons and OnHeightChanged set
 * it, and ViewModelPropertyChanged reacts by resizing, swapping panels and visual states, and
 * requesting detail. Detail is requested only when a license is selected, the panel is expanded
 * and the associated products tab is chosen. Heights and tab offsets are read from the control's
 * resources.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Controls
{
    using SAM.Client.UI.Resources;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Extends the <see cref="LDUserControl"/> control to implement the LicensePropertiesPanel, which holds both short and long form versions of the
    /// license details.
    /// </summary>
    public partial class LicensePropertiesPanel : LDUserControl
    {
        /// <summary>
        /// Height to restore on expanding. It holds SummaryPanelHeight after a drag-to-collapse,
        /// which ManageCollapsedStateChange detects and replaces with the default height.
        /// </summary>
        private double expandedHeight;
        private LicensesViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensePropertiesPanel"/> class.
        /// </summary>
        public LicensePropertiesPanel()
        {
            this.InitializeComponent();

            this.expandedHeight = this.DetailsPanelDefaultHeight;
            this.viewModel = SAM.Client.UI.ViewModel.ViewModelLocator.LicensesViewModelStatic;
            this.DataContext = this.viewModel;

            // In design mode no handlers are attached, so the panel stays static.
            if (!this.viewModel.IsInDesignMode)
            {
                this.viewModel.PropertyChanged += this.ViewModelPropertyChanged;
                this.Loaded += this.PanelLoaded;
                this.Unloaded += this.PanelUnloaded;
            }
        }

        private void PanelLoaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription, since the constructor already
            // subscribed and Loaded can fire again after Unloaded.
            this.viewModel.PropertyChanged -= this.ViewModelPropertyChanged;
            this.viewModel.PropertyChanged += this.ViewModelPropertyChanged;
        }

        private void PanelUnloaded(object sender, RoutedEventArgs e)
        {
            this.viewModel.PropertyChanged -= this.ViewModelPropertyChanged;
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Expanding also fetches detail because the associated products tab may already be
                // selected while collapsed.
                case "IsLicensePropertiesPanelCollapsed":
                    this.ManageCollapsedStateChange();
                    if (!this.viewModel.IsLicensePropertiesPanelCollapsed)
                    {
                        this.GetLicenseDetails();
                    }
                    break;

                case "FirstSelectedLicense":
                    this.GetLicenseDetails();
                    break;

                case "LoadingAssociatedProductsResults":
                    // Shows the loading text while loading; when loading ends with no results it
                    // shows the no-results text, and otherwise it leaves the text as it is.
                    if (this.viewModel.LoadingAssociatedProductsResults)
                    {
                        this.tbStatusMessage.Text = StringResources.LoadingStatus;
                    }
                    else
                    {
                        if (!this.viewModel.HaveAssociatedProductsResults)
                        {
                            this.tbStatusMessage.Text = StringResources.NoResultsFound;
                        }
                    }

                    break;

                case "HaveAssociatedProductsResults":
                    if (!this.viewModel.HaveAssociatedProductsResults)
                    {
                        this.tbStatusMessage.Text = StringResources.NoResultsFound;
                    }

                    break;
            }
        }

        private void ManageCollapsedStateChange()
        {
            if (this.viewModel.IsLicensePropertiesPanelCollapsed == false)
            {
                // The text's left edge relative to LayoutRoot sets its MaxWidth so it stops at the
                // first tab. For example, an offset of 200 with the text at X 60 gives a MaxWidth
                // of 140.
                var position = this.LicenseNameText.TransformToVisual(this.LayoutRoot).Transform(new Point(0, 0));
                this.LicenseNameText.MaxWidth = this.FirstTabOffset - position.X;
                position = this.PrimaryProductName.TransformToVisual(this.LayoutRoot).Transform(new Point(0, 0));
                this.PrimaryProductName.MaxWidth = this.FirstTabOffset - position.X;

                this.pnlLicenseDetails.Visibility = Visibility.Visible;
                this.pnlSummaryTotalPrice.Visibility = Visibility.Collapsed;

                // A height equal to the summary height means the panel was collapsed by dragging,
                // so it reopens at the default height rather than staying at summary size.
                if (this.expandedHeight == this.SummaryPanelHeight)
                {
                    this.expandedHeight = this.DetailsPanelDefaultHeight;
                }

                this.Height = this.expandedHeight;

                VisualStateManager.GoToState(this, "Open", true);
            }
            else
            {
                // The width limits apply only to the details layout, so they are removed in the
                // summary layout.
                this.LicenseNameText.MaxWidth = double.PositiveInfinity;
                this.PrimaryProductName.MaxWidth = double.PositiveInfinity;

                this.pnlLicenseDetails.Visibility = Visibility.Collapsed;
                this.pnlSummaryTotalPrice.Visibility = Visibility.Visible;
                this.Height = this.SummaryPanelHeight;

                VisualStateManager.GoToState(this, "Close", true);
            }
        }

        /// <summary>
        /// Gets the distance from the left hand side of the panel to the left hand side of the first tab.
        /// </summary>
        public double FirstTabOffset
        {
            get
            {
                // This falls back to 200 when the resource is absent, and FirstTabLeftMargin falls
                // back to 10; the two height properties below have no fallback.
                if (!this.Resources.Contains("FIRST_TAB_OFFSET"))
                {
                    return 200;
                }

                return (double)this.Resources["FIRST_TAB_OFFSET"];
            }
        }

        /// <summary>
        /// Gets the left margin around the first tabs content.
        /// </summary>
        public double FirstTabLeftMargin
        {
            get
            {
                if (!this.Resources.Contains("FIRST_TAB_LEFT_MARGIN"))
                {
                    return 10;
                }

                return (double)this.Resources["FIRST_TAB_LEFT_MARGIN"];
            }
        }

        /// <summary>
        /// Gets the expanded height of this control when in its collapsed state.
        /// </summary>
        public double SummaryPanelHeight
        {
            get
            {
                // SUMMARY_PANEL_HEIGHT is stored as a GridLength, and its Value is used.
                // DETAILS_PANEL_DEFAULT_HEIGHT is cast directly to double.
                return ((GridLength)this.Resources["SUMMARY_PANEL_HEIGHT"]).Value;
            }
        }

        /// <summary>
        /// Gets the default expanded height of this control.
        /// </summary>
        public double DetailsPanelDefaultHeight
        {
            get
            {
                return (double)this.Resources["DETAILS_PANEL_DEFAULT_HEIGHT"];
            }
        }

        /// <summary>
        /// Called when the height of the current license properties panel has been changed.
        /// </summary>
        /// <param name="newHeight">The new height of the license properties panel</param>
        public void OnHeightChanged(double newHeight)
        {
            // With a summary height of 50, a collapsed panel given 300 stores 300 and expands, and
            // an expanded panel given 40 collapses. An expanded panel given 300 just resizes, and
            // a collapsed panel given 50 or less is left alone.
            if (this.viewModel.IsLicensePropertiesPanelCollapsed && newHeight > this.SummaryPanelHeight)
            {
                this.expandedHeight = newHeight;
                // Height is not set here; ManageCollapsedStateChange applies expandedHeight when
                // the flag change reaches ViewModelPropertyChanged.
                this.viewModel.IsLicensePropertiesPanelCollapsed = false;
            }
            else if (!this.viewModel.IsLicensePropertiesPanelCollapsed && newHeight <= this.SummaryPanelHeight)
            {
                this.expandedHeight = this.SummaryPanelHeight;
                this.viewModel.IsLicensePropertiesPanelCollapsed = true;
            }
            else if (!this.viewModel.IsLicensePropertiesPanelCollapsed && newHeight > this.SummaryPanelHeight)
            {
                this.expandedHeight = newHeight;
                this.Height = newHeight;
            }
        }

        private void btnShowDetails_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.IsLicensePropertiesPanelCollapsed = false;
        }

        private void btnShowSummary_Click(object sender, RoutedEventArgs e)
        {
            this.viewModel.IsLicensePropertiesPanelCollapsed = true;
        }

        private void GetLicenseDetails()
        {
            if (this.viewModel.FirstSelectedLicense != null &&
                    !this.viewModel.IsLicensePropertiesPanelCollapsed &&
                    this.tabControlLicenseDetails.SelectedItem == this.tabAssociatedProducts)
            {
                // The request uses the selected license's SLM_SoftwareLicense_Idn. It runs again
                // on each selection change, on expanding and on choosing the tab.
                this.viewModel.GetLicenseDetail(this.viewModel.FirstSelectedLicense.License.SLM_SoftwareLicense_Idn);
            }
        }

        private void TabControlLicenseDetailsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check covers a SelectionChanged raised before the tab control field is
            // assigned.
            if (this.tabControlLicenseDetails != null && this.tabControlLicenseDetails.SelectedItem == this.tabAssociatedProducts)
            {
                this.GetLicenseDetails();
            }
        }
    }
}
