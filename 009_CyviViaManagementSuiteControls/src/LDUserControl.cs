using System.Globalization;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CyviVia.ManagementSuite.Controls
{
    /// <summary>
    /// CyviVia Wrapper for the base WPF UserControl.
    /// All CyviVia WPF UserControls should derive from this class.
    /// This class provides localization support for all derived classes.
    /// </summary>
    public class LDUserControl : UserControl
    {
        /// <summary>
        /// Setting Language to the current culture makes bindings and formatting inside derived
        /// controls follow the user's locale.
        /// </summary>
        public LDUserControl()
        {
            this.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name);
        }
    }
}
