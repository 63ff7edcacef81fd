/*
 * Shows product reclamation details from the view model passed to its constructor, and reports
 * failures to read those details in an error dialog. The view-model constructor first chains to
 * the parameterless one, which loads the XAML and colours the error text. It then binds the model
 * and, outside design mode, subscribes to the model's read-error event. OnClosed removes that
 * subscription before calling the base class, and OK always returns true.
 */
using System.Windows;
using System.Windows.Controls;
using SAM.Client.UI;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for ContainedProductReclamationPanel.xaml
    /// </summary>
    public partial class ContainedProductReclamationPanel : CyviVia.ManagementSuite.Controls.PanelObject
    {
        private readonly IProductReclamationViewModel model;

        public ContainedProductReclamationPanel()
        {
            InitializeComponent();
            tbErrorText.Foreground = Common.Constants.ErrorTextBrush;
        }

        /// <summary>
        /// Because ": this()" runs first, controls such as tbErrorText already exist and are styled
        /// before the model is bound.
        /// </summary>
        public ContainedProductReclamationPanel(IProductReclamationViewModel viewModel) : this()
        {
            model = viewModel;
            DataContext = model;

            if (!model.IsInDesignMode)
            {
                model.OnGetProductReclamationError += OnGetProductReclamationError;
            }
        }

        private void OnGetProductReclamationError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadProductReclamationDetailsError, StringResources.ErrorTitle);
        }

        public override void OnClosed()
        {
            // Removing the handler before the base close keeps the view model from calling into
            // this panel after it closes.
            model.OnGetProductReclamationError -= OnGetProductReclamationError;

            base.OnClosed();
        }

        public override bool OnOk()
        {
            return true;
        }
    }
}
