using System;
using System.Collections.Generic;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.EventHandlers
{
    /// <summary>
    /// Defines arguments for an event passed a bool.
    /// </summary>
    public class BoolEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoolEventArgs"/> class.
        /// </summary>
        /// <param name="b">if set to <c>true</c> [b].</param>
        public BoolEventArgs(bool b)
        {
            // The value is settable after construction, so handlers may change it.
            BooleanValue = b;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [boolean value].
        /// </summary>
        /// <value><c>true</c> if [boolean value]; otherwise, <c>false</c>.</value>
        public bool BooleanValue { get; set; }
    }

    /// <summary>
    /// Defines arguments for an event that is passed an exception.
    /// </summary>
    public class ExceptionEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionEventArgs"/> class.
        /// </summary>
        /// <param name="e">The <see cref="System.Exception"/>.</param>
        public ExceptionEventArgs(Exception e)
        {
            // The exception may be null; it is stored as given.
            TheException = e;
        }

        /// <summary>
        /// Gets or sets The exception.
        /// </summary>
        /// <value>The exception.</value>
        public Exception TheException { get; set; }
    }

    /// <summary>
    /// Defines event argument for the Get Upgrades event.
    /// </summary>
    public class GetUpgradesEventArgs
    {
        /// <summary>
        /// Gets or sets the view node.
        /// </summary>
        /// <value>The view node.</value>
        public object ViewNode { get; set; }

        /// <summary>
        /// Gets or sets a value that contains which licenses were selected.
        /// </summary>
        /// <value>The licenses.</value>
        public IList<LicenseSummaryDisplayDetail> Licenses { get; set; }
    }

    /// <summary>
    /// Defines arguments for an event that is passed license import results.
    /// </summary>
    public class LicenseImportResultsEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseImportResultsEventArgs"/> class.
        /// </summary>
        /// <param name="importResults">The import results.</param>
        public LicenseImportResultsEventArgs(LicenseImportResults importResults)
        {
            // The results are stored as given, with no copy.
            TheImportResults = importResults;
        }

        /// <summary>
        /// Gets or sets the import results.
        /// </summary>
        /// <value>The import results.</value>
        public LicenseImportResults TheImportResults { get; set; }
    }
}
