using System;
using System.Windows.Controls;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="UserControl"/> class.
    /// </summary>
    public static class UserControlExtensions
    {
        /// <summary>
        /// handles the completion of a data export for the specified UserControl.
        /// </summary>
        /// <param name="userControl">The user control.</param>
        /// <param name="filename">The filename.</param>
        public static void ExportDataCompleted(this UserControl userControl, string filename)
        {
            // The file name is inserted into the success template; the user control itself is not
            // used.
            Globals.Instance.ShowSuccessDialog(
                string.Format(StringResources.ExportedDataToFileSuccessTemplate, filename),
                StringResources.ExportTitle);
        }

        /// <summary>
        /// handles a data export error for the specified UserControl.
        /// </summary>
        /// <param name="userControl">The user control.</param>
        /// <param name="e">The e.</param>
        public static void ExportDataError(this UserControl userControl, Exception e)
        {
            // The exception is passed on with a fixed message and title, so the dialog can show
            // its details.
            Globals.Instance.ShowErrorDialog(
                e,
                StringResources.UnableToExportDataError,
                StringResources.ExportTitle);
        }
    }
}
