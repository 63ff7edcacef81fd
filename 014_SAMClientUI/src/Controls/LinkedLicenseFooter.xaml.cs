/*
 * A footer control that, after loading its XAML, takes its language from the current culture for
 * formatting and colors its linked-license text with the shared error brush.
 */
using System.Globalization;
using System.Windows.Markup;

namespace SAM.Client.UI.Controls
{
    using CyviVia.ManagementSuite.Controls;
    using SAM.Client.UI.Common;

    public partial class LinkedLicenseFooter : LDUserControl
    {
        public LinkedLicenseFooter()
        {
            this.InitializeComponent();

            this.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name);

            this.tbLinkedLicense.Foreground = Constants.ErrorTextBrush;
        }
    }
}
