/*
 * Panel showing product reclamation details from a view model passed to its constructor. Outside
 * design mode it listens for the view model's load error, which it shows in an error dialog, and
 * for load completion, which runs validation. OK returns the validation result. OnClosed detaches
 * the error handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using CyviVia.ManagementSuite.Controls;

using SAM.Client.UI;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using ExceptionEventArgs = SAM.Client.UI.EventHandlers.ExceptionEventArgs;
#pragma warning disable 1591
namespace SAM.Client.UI.Views
{
    public partial class ProductReclamationPanel : PanelObject
    {
        private readonly IProductReclamationViewModel model;

        public ProductReclamationPanel() 
        {
            InitializeComponent();
            // Hard-coded color
            tbErrorText.Foreground = Common.Constants.ErrorTextBrush;
        }

        public ProductReclamationPanel(IProductReclamationViewModel viewModel) :
            this()
        {
            model = viewModel;
            DataContext = model;

            // Hack: If we have access to IsInDesignMode, then we can assume the these
            // model properties are available and can therefore hook up these events.
            if (!model.IsInDesignMode)
            {
                model.OnGetProductReclamationError += OnGetProductReclamationError;
                model.OnGetProductReclamationCompleted += OnGetProductReclamationCompleted;
            }
        }
        
        private void OnGetProductReclamationError(object sender, ExceptionEventArgs args)
        {
            // The exception is shown with a fixed message and title taken from the string
            // resources.
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadProductReclamationDetailsError, StringResources.ErrorTitle);
        }

        private void OnGetProductReclamationCompleted(object sender, EventArgs args)
        {
            Validate();
        }

        public override void OnClosed()
        {
            model.OnGetProductReclamationError -= OnGetProductReclamationError;
            base.OnClosed();
        }

        public override bool OnOk()
        {
            return Validate();
        }

        /// <summary>
        /// Called both when loading completes and on OK; it returns true, so neither one is
        /// blocked.
        /// </summary>
        private bool Validate()
        {
            return true;
        }
    }
}
