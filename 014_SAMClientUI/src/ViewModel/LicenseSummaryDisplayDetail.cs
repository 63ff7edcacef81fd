/*
 * Wraps a LicenseSummaryDetail as one display row. The constructor computes the product display
 * name, unit price and total price once. Sortable wrappers for the license name, product name,
 * version and order number are built on first read and then cached. LicenseUpgrades holds further
 * rows of the same type beneath this one.
 */
namespace SAM.Client.UI.ViewModel
{
	using SAM.Client.UI.InventoryService;
	using SAM.Client.UI.LicensingService;
	using SAM.Client.UI.Utility;

	using Telerik.Windows.Data;

	public class LicenseSummaryDisplayDetail
	{
		private SortableNumberLetterString sortableLicenseName = null;
		private SortableNumberLetterString sortableProductName = null;
		private SortableNumberLetterString sortableVersion = null;
		private SortableNumberLetterString sortablePurchaseOrder = null;

		// These are used for processing the upgrade products to put them into the license
		private readonly RadObservableCollection<LicenseSummaryDisplayDetail> licenseUpgrades = new RadObservableCollection<LicenseSummaryDisplayDetail>();

        public LicenseSummaryDisplayDetail(LicenseSummaryDetail license)
		{
			this.License = license;
			// A null or empty primary product name is kept exactly as it is. Otherwise the name
			// and version are combined by Utils.GetProductNameVersion.
			this.ProductName = (string.IsNullOrEmpty(license.PriProductName)) ? license.PriProductName :
				Utils.GetProductNameVersion(new ProductSummaryDetail { ProductName = license.PriProductName, ProductVersion = license.PriProdVersion });
			this.UnitPrice = License.UnitPriceDisplay;
			// Total is the display unit price times quantity, so 19.99 × 3 gives about 59.97. Both
			// prices are snapshots taken at construction and do not follow later changes to
			// License.
			this.TotalPrice = License.UnitPriceDisplay * License.Quantity;
		}

		public LicenseSummaryDetail License { get; private set; }

		public string ProductName { get; private set; }

		public double UnitPrice { get; private set; }

		public double TotalPrice { get; private set; }

		public SortableNumberLetterString SortableLicenseName
		{
			get
			{
				// The wrapper is built only once, so a later change to License.Name is not
				// reflected in sorting.
				if (this.sortableLicenseName == null)
				{
					this.sortableLicenseName = new SortableNumberLetterString(License.Name);
				}

				return this.sortableLicenseName;
			}
		}

		public SortableNumberLetterString SortableProductName
		{
			get
			{
				if (this.sortableProductName == null)
				{
					this.sortableProductName = new SortableNumberLetterString(License.PriProductName);
				}

				return this.sortableProductName;
			}
		}

		/// <summary>
		/// Always returns the same read-only instance. This class never adds rows to it.
		/// </summary>
		public RadObservableCollection<LicenseSummaryDisplayDetail> LicenseUpgrades { get { return this.licenseUpgrades; } }

		public SortableNumberLetterString SortableVersion
		{
			get
			{
				if (this.sortableVersion == null)
				{
					this.sortableVersion = new SortableNumberLetterString(License.PriProdVersion);
				}

				return this.sortableVersion;
			}
		}

		public SortableNumberLetterString SortablePurchaseOrder
		{
			get
			{
				if (this.sortablePurchaseOrder == null)
				{
                    // Built on first read from the license's order number and reused afterwards.
                    this.sortablePurchaseOrder = new SortableNumberLetterString(License.OrderNumber);
				}

				return this.sortablePurchaseOrder;
			}
		}
	}
}
