/*
 * Code-behind for a footer that shows a compliance-calculation checkbox, formatted for the current
 * culture, and exposes it to callers.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Markup;

namespace SAM.Client.UI.Controls
{
    public partial class CalculateComplianceCheckboxFooter
    {
        public CalculateComplianceCheckboxFooter()
        {
            InitializeComponent();
            // Runs after InitializeComponent so child elements inherit the current culture's
            // formatting.
            this.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name);
        }

        public CheckBox CheckBoxControl
        {
            get { return this.cbCalculateCompliance; }
        }
    }
}
