/*
 * Exposes the outcome of a license import for display. It provides the number of imported
 * licenses, the number of error lines and the error lines themselves, all read from ImportResults.
 * The values are computed on each read, and ImportResults is a plain auto-property, so setting it
 * raises no change notification.
 */
using System.Collections.ObjectModel;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Unity;

using SAM.Client.UI.Logging;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;

namespace SAM.Client.UI.ViewModel
{
    public class LicenseImportResultsViewModel : ViewModelBase
    {
        #region Settings

        IUnityContainer unityContainer;

        #endregion

        #region Constructor

        public LicenseImportResultsViewModel(IUnityContainer container)
        {
            this.unityContainer = container;
        }

        #endregion

        public LicenseImportResults ImportResults { get; set; }
        public int NumSuccesses
        {
            get
            {
                // Gives 0 when either ImportResults or its ImportedLicenses list is null.
                int count = 0;
                if (ImportResults != null && ImportResults.ImportedLicenses != null)
                {
                    count = ImportResults.ImportedLicenses.Count;
                }

                return count;
            }
        }
        public int NumErrors
        {
            get
            {
                int count = 0;
                if (ImportResults != null && ImportResults.ErrorLines != null)
                {
                    count = ImportResults.ErrorLines.Count;
                }

                return count;
            }
        }
        public ObservableCollection<string> ErrorLines
        {
            get
            {
                // Gives null rather than an empty list when there are no results. Otherwise it
                // returns the ImportResults collection itself, not a copy.
                ObservableCollection<string> list = null;
                if (ImportResults != null && ImportResults.ErrorLines != null)
                {
                   list = ImportResults.ErrorLines;
                }

                return list;
            }
        }
    }
}
