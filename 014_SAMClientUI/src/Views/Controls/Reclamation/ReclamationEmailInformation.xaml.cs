using System.Windows;
using CyviVia.ManagementSuite.Controls;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    /// <summary>
    ///     User control to configure email recipients
    /// </summary>
    public partial class ReclamationEmailInformation : LDUserControl
    {
        /// <summary>
        ///     Public constructor
        /// </summary>
        public ReclamationEmailInformation()
        {
            // Only loads the XAML; the check box and address box have no bindings set in code.
            InitializeComponent();
        }
    }
}
