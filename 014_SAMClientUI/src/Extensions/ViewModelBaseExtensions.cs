using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using GalaSoft.MvvmLight;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Extensions
{
    /// <summary>
    /// Provides extension methods for the <see cref="ViewModelBase"/> class.
    /// </summary>
    public static class ViewModelBaseExtensions
    {
        private static NumberConverter _numberConvert;

        /// <summary>
        /// Gets the NumberConvert.
        /// </summary>
        public static NumberConverter NumberConvert
        {
            // Created lazily on first access and then reused by every count method.
            get { return _numberConvert ?? (_numberConvert = new NumberConverter()); }
        }

        /// <summary>
        /// shows the report data for the specified view model in a message box.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="json">The json.</param>
        /// <param name="reportType">Type of the report.</param>
        public static void LaunchReport(this ViewModelBase viewModel, string json, object reportType = null)
        {
            System.Windows.MessageBox.Show(json, "LaunchReport");
        }

        /// <summary>
        /// Gets the result count string from the specified view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="found">The found.</param>
        /// <param name="selected">The selected.</param>
        /// <returns>The count string.</returns>
        public static string GetResultCount(this ViewModelBase viewModel, int found, int selected)
        {
            // No results gives an empty string rather than a zero count.
            if (found == 0)
            {
                return string.Empty;
            }
            var foundString = NumberConvert.Convert(
                found,
                typeof(string),
                0,
                CultureInfo.CurrentUICulture);
            // With nothing selected only the found count is shown.
            if (selected == 0)
            {
                return string.Format(
                    StringResources.FoundTemplate,
                    foundString);
            }
            var selectedString = NumberConvert.Convert(
                selected,
                typeof(string),
                0,
                CultureInfo.CurrentUICulture);
            return string.Format(
                StringResources.FoundAndSelectedTemplate,
                foundString,
                selectedString);
        }

        /// <summary>
        /// Gets the partial and total result count string from the specified view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="showing">The showing.</param>
        /// <param name="found">The found.</param>
        /// <param name="selected">The selected.</param>
        /// <param name="isLoading">if set to <c>true</c> [is loading].</param>
        /// <param name="loadingPercent">The loading percent.</param>
        /// <returns>The result count string.</returns>
        public static string GetPartialAndTotalResultCount(
            this ViewModelBase viewModel, 
            int showing, 
            int found, 
            int selected, 
            bool isLoading,
            out double loadingPercent)
        {
            // With no results, zero is shown once loading has finished, but nothing while still
            // loading; the percent is zero either way.
            if (found == 0)
            {
                loadingPercent = 0;
                if (!isLoading)
                {
                    return string.Format(
                    StringResources.FoundTemplate,
                    found);
                }
                else
                {
                    return string.Empty;
                }
            }
            // Percent of results shown, clamped to 0-100, e.g. 250 of 1000 gives 25; found is
            // non-zero here so there is no division by zero.
            var progress = ((double)showing / (double)found) * 100;
            if (progress < 0)
            {
                progress = 0;
            }
            else if (progress > 100)
            {
                progress = 100;
            }
            loadingPercent = progress;
            // While loading only the percent is reported and the text is empty.
            if (isLoading)
            {
                return string.Empty;
            }

            var showingString = NumberConvert.Convert(
                showing,
                typeof(string),
                0,
                CultureInfo.CurrentUICulture);

            var foundString = NumberConvert.Convert(
                found,
                typeof(string),
                0,
                CultureInfo.CurrentUICulture);

            var selectedString = NumberConvert.Convert(
                selected,
                typeof(string),
                0,
                CultureInfo.CurrentUICulture);
            // Below 100 percent the text reports shown of found; at 100 it falls back to the plain
            // found and selected forms.
            if (loadingPercent < 100)
            {
                if (selected == 0)
                {
                    return string.Format(
                        StringResources.FoundLoadedTemplate,
                        showingString,
                        foundString);
                }

                return string.Format(
                    StringResources.FoundLoadedAndSelectedTemplate,
                    showingString,
                    foundString,
                    selectedString);
            }
            
            if (selected == 0)
            {
                return string.Format(
                    StringResources.FoundTemplate,
                   foundString);
            }

            return string.Format(
                StringResources.FoundAndSelectedTemplate,
                foundString,
                selectedString);
        }

        /// <summary>
        /// Gets the partial and total loading count string from the specified view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="showing">The showing.</param>
        /// <param name="found">The found.</param>
        /// <param name="selected">The selected.</param>
        /// <param name="loadingPercent">The loading percent.</param>
        /// <returns>The loading count string.</returns>
        public static string GetPartialAndTotalLoadingCount(
            this ViewModelBase viewModel,
            int showing,
            int found,
            int selected,
            out double loadingPercent)
        {
            // No results gives zero percent and no text.
            if (found == 0)
            {
                loadingPercent = 0;
                return string.Empty;
            }
            // Same clamped percentage as the result count, e.g. 50 of 200 gives 25.
            var progress = ((double)showing / (double)found) * 100;
            if (progress < 0)
            {
                progress = 0;
            }
            else if (progress > 100)
            {
                progress = 100;
            }
            loadingPercent = progress;

            var showingString = NumberConvert.Convert(
                showing,
                typeof(string),
                0,
                CultureInfo.CurrentUICulture);

            var foundString = NumberConvert.Convert(
                found,
                typeof(string),
                0,
                CultureInfo.CurrentUICulture);

            // Unlike the result count, this text is produced even at 100 percent and never
            // includes the selected count.
            return string.Format(
                StringResources.FoundLoadingTemplate,
                showingString,
                foundString);
        }
    }
}
