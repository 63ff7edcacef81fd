/*
 * Groups a collection of license summary rows with a SaveFileDialog so both travel in one object.
 */
using System.Collections.ObjectModel;
using Microsoft.Win32;
namespace SAM.Client.UI.ViewModel
{
    class ExportDetails
    {
        internal ObservableCollection<LicenseSummaryDisplayDetail> LicensesToExport { get; set; }
        internal SaveFileDialog SaveDialog { get; set; }
    }
}
