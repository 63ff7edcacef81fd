using CyviVia.ManagementSuite.Controls.Constants;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Telerik.Windows.Controls;

namespace CyviVia.ManagementSuite.Controls
{
    /// <summary>
    /// CyviVia Wrapper for the Telerik Rad Window.
    /// All CyviVia WPF windows should derive from this class.
    /// This class provides dialog focus and localization
    /// support for all derived classes.
    /// </summary>
    public class LDRadWindow : RadWindow
    {
        /// <summary>
        /// Every derived window inherits the current culture's language and the shared modal
        /// background.
        /// </summary>
        public LDRadWindow()
        {
            // This makes the window the correct size for the current locale strings.
            this.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name);
            this.ModalBackground = ColorConstants.DialogBackgroundBrush;            
        }

        /// <summary>
        /// Telerik RadWindow.ShowDialog() is orphaned from the parent.
        /// This causes parent to lose focus when the dialog displays.
        /// </summary>
        new public void ShowDialog()
        {
            // Owning the dialog keeps it tied to the main window.
            this.Owner = Application.Current.MainWindow;
            base.ShowDialog();
            // Returns focus to the main window once the modal dialog closes.
            Application.Current.MainWindow.Focus();
        }
    }
}
