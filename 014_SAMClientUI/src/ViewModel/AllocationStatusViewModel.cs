/*
 * Holds one row of an allocation status display: a product's allocation, with its installed
 * quantity, counts and chargeback figures, and child rows in ChildStatuses that form a tree.
 * Callers set the plain auto-properties, and the derived values (overage, chargeback total,
 * display license value, type text, and sortable name and version) are computed from them when
 * read.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using GalaSoft.MvvmLight;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;

namespace SAM.Client.UI.ViewModel
{
    public class AllocationStatusViewModel : ViewModelBase, IDalsalorProductType
    {
        #region Class variables
        /// <summary>
        /// Created lazily on first read and then cached, so later changes to ProductName do not
        /// refresh it. sortableVersion behaves the same way for ProductVersion.
        /// </summary>
        private SortableNumberLetterString sortableProductName;
        private SortableNumberLetterString sortableVersion;
        /// <summary>
        /// One converter instance is shared by every row and used only by SortableType.
        /// </summary>
        private readonly static Converters.AllocationTypeConverter Converter = new Converters.AllocationTypeConverter();

        #endregion

        #region Allocation status properties
        public int? LicenseValue {get; set;}

        public string ProductName { get; set; }

        public SortableNumberLetterString SortableProductName
        {
            get { return sortableProductName ?? (sortableProductName = new SortableNumberLetterString(ProductName)); }
        }

        public string ProductVersion { get; set; }

        public SortableNumberLetterString SortableVersion
        {
            get { return sortableVersion ?? (sortableVersion = new SortableNumberLetterString(ProductVersion)); }
        }

        public int Product_Idn { get; set; }

        public ComputerGroupSummary ComputerGroupSummary { get; set; }

        public int? InstalledQty { get; set; }

        public int? TargetCount { get; set; }

        public DateTime? TaskStartDate { get; set; }

        public int? TaskStatus { get; set; }

        public AllocationType AllocationType { get; set; }

        public string Name { get; set; }

        public int? DALSALORProduct { get; set; }

        /// <summary>
        /// The whole row is handed to the converter, and the result is cast to string on each read.
        /// </summary>
        public string SortableType => (string)Converter.Convert(this, typeof(string), null, CultureInfo.CurrentUICulture);

        public int DADefined { get; set; }

        public bool IsContainedProduct { get; set; }

        public string ManufacturerName { get; set; }

        public int? Manufacturer_Idn { get; set; }

        public int? Allocations { get; set; }

        public double? ChargebackAmount { get; set; }

        public double? ChargebackTotal
        {
            // Nullable arithmetic yields null if either operand is null. For example, an amount of
            // 12.5 with 4 allocations gives 50.
            get { return ChargebackAmount * Allocations; }
        }

        public int? Overage
        {
            get
            {
                // A null on either side means overage cannot be computed.
                if (InstalledQty == null || Allocations == null) return null;
                // The result is clamped at zero. Installed 7 against 10 allocations gives 0, and
                // installed 12 against 10 gives 2.
                return InstalledQty < Allocations ? 0 : InstalledQty - Allocations;
            }
        }

        public int? NumberOfLicenses { get; set; }

        /// <summary>
        /// Divides by 100.0, so a LicenseValue of 1999 displays as 19.99, and null displays as 0.
        /// </summary>
        public double LicenseValueDisplay => (LicenseValue ?? 0) / 100.0;

        #endregion

        #region Child Statuses
        /// <summary>
        /// The <see cref="ChildStatuses" /> property's name.
        /// </summary>
        public const string ChildStatusesPropertyName = "ChildStatuses";

        private ObservableCollection<AllocationStatusViewModel> childStatuses;

        public ObservableCollection<AllocationStatusViewModel> ChildStatuses
        {
            // The collection is created on first read, so the getter never returns null. That
            // creation raises no PropertyChanged.
            get { return childStatuses ?? (childStatuses = new ObservableCollection<AllocationStatusViewModel>()); }

            set
            {
                if (childStatuses == value) return;
                childStatuses = value;
                RaisePropertyChanged(ChildStatusesPropertyName);
            }
        }

        /// <summary>
        /// Alias of DALSALORProduct that implements IDalsalorProductType; both names read and write the
        /// same value.
        /// </summary>
        public int? DalsalorProduct
        {
            get { return DALSALORProduct; }
            set { DALSALORProduct = value; }
        }
        #endregion
    }
}
