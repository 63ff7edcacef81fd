/*
 * Advanced reclamation panel whose view model is passed to its constructor; the email settings
 * control binds to the model's ReclamationEmailInfo, and OK succeeds only while those settings
 * report no errors.
 */
using System.Windows;
using System.Windows.Controls;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;

#pragma warning disable 1591
namespace SAM.Client.UI.Views
{
    public partial class ProductReclamationAdvancedPanel : PanelObject
    {
        private readonly IProductReclamationViewModel model;

        public ProductReclamationAdvancedPanel()
        {
            InitializeComponent();
        }

        public ProductReclamationAdvancedPanel(IProductReclamationViewModel viewModel) :
            this()
        {
            model = viewModel;
            // The email control gets the nested email info as its own data context; the rest of
            // the panel binds to the whole view model.
            this.ReclamationEmailSettings.DataContext = model.ReclamationEmailInfo;
            DataContext = model;
        }

        public override bool OnOk()
        {
            return (model.ReclamationEmailInfo.HasErrors == false);
        }
    }
}
