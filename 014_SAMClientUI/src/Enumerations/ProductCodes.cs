using SAM.Business.Enums;

namespace SAM.Client.UI
{
    // The views name the codes the SAM server stores on a product in several ways: its kind
    // (DALSALORProduct, the values of DalsalorProduct) and its status (Action, the values of
    // ProductAction). These are those names, each pointing at the code it stands for.

    /// <summary>
    /// Product kinds (DalsalorProduct values), as the views compare them with a product's DalsalorProduct.
    /// </summary>
    public static class DalsalorProductType
    {
        public const int HARDSOFTWARE = (int)DalsalorProduct.CustomProduct;
        public const int KNOWNSOFTWARE = (int)DalsalorProduct.RegularAdp;
        public const int PRODUCTSUITE = (int)DalsalorProduct.Suite;
        public const int COMPUTEROS = (int)DalsalorProduct.RegularOsProduct;
        public const int PRODUCTGROUP = (int)DalsalorProduct.ProductGroup;
        public const int ProductGroup = (int)DalsalorProduct.ProductGroup;
        public const int SoftwareGroup = (int)DalsalorProduct.ProductGroup;
        public const int WEB = (int)DalsalorProduct.WebProduct;
    }

    /// <summary>
    /// Where a product comes from, told by its kind: entered by hand, found by the agent, grouped
    /// in analytics (a product group) or defined in the catalog (a web product). SCCM and LDCMDB
    /// products have no kind of their own here.
    /// </summary>
    public enum DalsalorDataSource
    {
        Manual = DalsalorProduct.CustomProduct,
        Agent = DalsalorProduct.RegularAdp,
        LDAnalytics = DalsalorProduct.ProductGroup,
        ProductDetailsCatalog = DalsalorProduct.WebProduct,
        SCCM = -2,
        LDCMDB = -3
    }

    /// <summary>
    /// Product kinds that may be deleted as products or as a product group.
    /// </summary>
    public enum ProductType
    {
        Custom = DalsalorProduct.CustomProduct,
        CustomUnassociatedAggregate = DalsalorProduct.RegularAdp,
        CustomGroup = DalsalorProduct.Dynamic,
        ProductGroup = DalsalorProduct.ProductGroup,
        Logical = DalsalorProduct.WebProduct
    }

    /// <summary>
    /// Statuses of an installed product: removed by the administrator, or contained in a group
    /// (excluded from status moves).
    /// </summary>
    public enum ProductStatus
    {
        Removed = ProductAction.Prohibit,
        Excluded = ProductAction.Hidden
    }

    public enum DalsalorProductStatus
    {
        InstalledProduct = ProductAction.Monitored,
        ContainedProduct = ProductAction.Hidden
    }

    /// <summary>
    /// A product's status as its details editor reads it; a contained (child) product's status
    /// cannot be changed.
    /// </summary>
    public enum StatusCode
    {
        Monitored = ProductAction.Monitored,
        ChildProduct = ProductAction.Hidden
    }

    public static class InventoryStatus
    {
        public const int Monitored = (int)ProductAction.Monitored;
    }

    /// <summary>
    /// A web product's status: new products are monitored; a pending (contained) one cannot change.
    /// </summary>
    public static class StatusType
    {
        public const int New = (int)ProductAction.Monitored;
        public const int Pending = (int)ProductAction.Hidden;
    }

    /// <summary>
    /// The status a new product or group is created with.
    /// </summary>
    public static class UserAction
    {
        public const int Create = (int)ProductAction.Monitored;
    }

    public static class ActionType
    {
        public const int Monitor = (int)ProductAction.Monitored;
        public const int Discover = (int)ProductAction.Discovered;
        public const int Ignore = (int)ProductAction.Ignored;
    }

    public enum AddAction
    {
        Monitor = ProductAction.Monitored,
        Discover = ProductAction.Discovered,
        Ignore = ProductAction.Ignored
    }

    public static class ProductActionIdns
    {
        public const int Monitored = (int)ProductAction.Monitored;
        public const int Discovered = (int)ProductAction.Discovered;
        public const int Ignored = (int)ProductAction.Ignored;
    }

    /// <summary>
    /// How a web product's addresses are matched, and where a web product comes from.
    /// </summary>
    public enum FileMatchingType
    {
        Any = ProductMatching.Any,
        All = ProductMatching.All,
        PartOfPath = 2
    }

    public enum ProductSource
    {
        Agent = DataSourceType.Cyvivia,
        DefinedWebProduct = 2
    }

    /// <summary>
    /// A new license: each installation consumes one, under the rights of a new-product license.
    /// </summary>
    public enum UsagePlanType
    {
        Consumptive = LicenseConsumption.OnePerApplication
    }

    public enum LicenseType
    {
        SoftwareUsageRights = LicenseComplianceType.NewProduct
    }
}
