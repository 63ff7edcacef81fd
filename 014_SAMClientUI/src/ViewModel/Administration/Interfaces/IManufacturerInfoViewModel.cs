/*
 * Describes one manufacturer as shown in the administration views. It can act as a group by
 * holding MergedManufacturers of this same interface type, alongside its merge state and counts.
 */
using System.Collections.ObjectModel;

namespace SAM.Client.UI.ViewModel.Administration.Interfaces
{
    public interface IManufacturerInfoViewModel
    {
        int? InstalledQuantity { get; set; }

        string ManufacturerName { get; set; }

        int ManufacturerId { get; set; }

        int ParentManufacturerId { get; set; }

        bool IsMerged { get; set; }

        int? MergeCount { get; set; }

        ObservableCollection<IManufacturerInfoViewModel> MergedManufacturers { get; set; }
    }
}
