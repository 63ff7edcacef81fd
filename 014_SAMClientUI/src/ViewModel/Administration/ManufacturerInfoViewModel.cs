/*
 * View model for one manufacturer row: its name, ids, installed quantity and merge state, plus the
 * manufacturers merged into it. That collection starts empty, so callers can add to it straight
 * away. Its setter replaces the collection without raising a change notification.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using SAM.Client.UI.ViewModel.Administration.Interfaces;


namespace SAM.Client.UI.ViewModel.Administration
{
    public class ManufacturerInfoViewModel : ViewModelBase, IManufacturerInfoViewModel
    {

        public int? InstalledQuantity { get; set; }

        public string ManufacturerName { get; set; }

        public int ManufacturerId { get; set; }

        public int ParentManufacturerId { get; set; }
        
        public bool IsMerged { get; set; }

        public int? MergeCount { get; set; }

        private ObservableCollection<IManufacturerInfoViewModel> mergedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>();
        public ObservableCollection<IManufacturerInfoViewModel> MergedManufacturers
        {
            get { return mergedManufacturers; }
            set
            {
                mergedManufacturers = value;
            }
        }
    }
}
