/*
 * Represents one product reclamation status row, which may hold child rows, and derives display
 * values from its raw fields. SortableType turns the row into text through a shared converter, and
 * LicenseValueDisplay scales the stored license value. ChildStatuses is created on first read and
 * notifies only when a different collection is assigned.
 */
using GalaSoft.MvvmLight;
using SAM.Client.UI.Converters;
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace SAM.Client.UI.ViewModel
{
    public class ReclamationStatusViewModel : ViewModelBase, IDalsalorProductType
    {
        private ObservableCollection<ReclamationStatusViewModel> childStatuses;

        /// <summary>
        /// One converter instance is shared by every row; SortableType calls it with the whole row.
        /// </summary>
        public static ReclamationTypeConverter Converter = new ReclamationTypeConverter();

        public const string ChildStatusesPropertyName = "ChildStatuses";

        public int? LicenseValue { get; set; }

        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public int Product_Idn { get; set; }

        public int SLM_ProductReclamation_Idn { get; set; }

        public int? SuccessCount { get; set; }

        public int? TargetCount { get; set; }

        public DateTime? TaskStartDate { get; set; }

        public int? TaskStatus { get; set; }

        public ReclamationType ReclamationType { get; set; }

        /// <summary>
        /// Recomputed on every read with the current UI culture, so it follows a language change.
        /// </summary>
        public string SortableType { get { return (string)Converter.Convert(this, typeof(string), null, CultureInfo.CurrentUICulture); } }

        public SortableNumberLetterString Name { get; set; }

        /// <summary>
        /// The stored value is in hundredths: 250 gives 2.5, and null gives 0.
        /// </summary>
        public double LicenseValueDisplay
        {
            get
            { return ((LicenseValue.GetValueOrDefault()) / 100.0); }
        }

        public ObservableCollection<ReclamationStatusViewModel> ChildStatuses
        {
            get
            {
                // Lazy creation raises no notification; after null is assigned, the next read
                // creates a new empty collection.
                return childStatuses ?? (childStatuses = new ObservableCollection<ReclamationStatusViewModel>());
            }

            set
            {
                // Compares references, so assigning the same collection instance raises nothing.
                if (childStatuses == value)
                    return;
                childStatuses = value;
                RaisePropertyChanged(ChildStatusesPropertyName);
            }
        }
        public int? DalsalorProduct { get; set; }

        public int DADefined { get; set; }

        public bool IsContainedProduct { get; set; }
    }
}
