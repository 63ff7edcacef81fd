namespace SAM.Client.UI.AdministrationService {
    #region Data Contracts

    /// <summary>
    /// Represents the summarized detail for a single product's entitlement license.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseSummaryDetail", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public class LicenseSummaryDetail : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string ComputerGroupField;

        private int ComputerGroup_IdnField;

        private System.Nullable<System.DateTime> CoverageBeginField;

        private System.Nullable<int> CoverageCostField;

        private double CoverageCostDisplayField;

        private System.Nullable<System.DateTime> CoverageEndField;

        private System.Nullable<System.DateTime> ExpirationDateField;

        private int IsAnUpgradeField;

        private int IsUpgradedField;

        private string LegacyUnitPriceField;

        private int LiceConsumpModeField;

        private string LicenseNumberField;

        private string LocationField;

        private string ManPartNumField;

        private string ManuInvoiceNumberField;

        private string NameField;

        private string NoteField;

        private string OrderLineField;

        private string OrderNumberField;

        private int OwnerIdField;

        private System.Nullable<int> PriProdAssociationField;

        private string PriProdManufacturerField;

        private System.Nullable<int> PriProdManufacturerIdField;

        private string PriProdVersionField;

        private string PriProductNameField;

        private string ProdDescriptionField;

        private string ProductGroupField;

        private System.Nullable<int> ProductGroup_IdnField;

        private System.Nullable<System.DateTime> PurchaseDateField;

        private int PurchaseQuantityField;

        private string PurchasedByField;

        private int QuanDistributedField;

        private int QuantityField;

        private string ResellerField;

        private int SLM_SoftwareLicense_IdnField;

        private string SerialNumberField;

        private string ShipAddr1Field;

        private string ShipAddr2Field;

        private string ShipCityField;

        private string ShipCountryField;

        private System.Nullable<System.DateTime> ShipDateField;

        private string ShipStateField;

        private string ShipZipField;

        private System.Nullable<int> SoftwareLicenseTypeField;

        private System.Nullable<int> SuiteAttributeModeField;

        private string SuppDocuLocationField;

        private string TrackingNumField;

        private string UnitField;

        private System.Nullable<int> UnitPriceField;

        private double UnitPriceDisplayField;
        
        /// <summary>
        /// The name of the computer group that these entitlements are assigned to.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ComputerGroup {
            get {
                return this.ComputerGroupField;
            }
            set {
                if ((object.ReferenceEquals(this.ComputerGroupField, value) != true)) {
                    this.ComputerGroupField = value;
                    this.RaisePropertyChanged("ComputerGroup");
                }
            }
        }
        
        /// <summary>
        /// The idn for the computer group that these entitlements are assigned to.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ComputerGroup_Idn {
            get {
                return this.ComputerGroup_IdnField;
            }
            set {
                if ((this.ComputerGroup_IdnField.Equals(value) != true)) {
                    this.ComputerGroup_IdnField = value;
                    this.RaisePropertyChanged("ComputerGroup_Idn");
                }
            }
        }
        
        /// <summary>
        /// The date that coverage begins.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> CoverageBegin {
            get {
                return this.CoverageBeginField;
            }
            set {
                if ((this.CoverageBeginField.Equals(value) != true)) {
                    this.CoverageBeginField = value;
                    this.RaisePropertyChanged("CoverageBegin");
                }
            }
        }
        
        /// <summary>
        /// The cost associated with coverage.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> CoverageCost {
            get {
                return this.CoverageCostField;
            }
            set {
                if ((this.CoverageCostField.Equals(value) != true)) {
                    this.CoverageCostField = value;
                    this.RaisePropertyChanged("CoverageCost");
                }
            }
        }
        
        /// <summary>
        /// The CoverageCost as displayed.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageCostDisplay {
            get {
                return this.CoverageCostDisplayField;
            }
            set {
                if ((this.CoverageCostDisplayField.Equals(value) != true)) {
                    this.CoverageCostDisplayField = value;
                    this.RaisePropertyChanged("CoverageCostDisplay");
                }
            }
        }
        
        /// <summary>
        /// The date that coverage ends.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> CoverageEnd {
            get {
                return this.CoverageEndField;
            }
            set {
                if ((this.CoverageEndField.Equals(value) != true)) {
                    this.CoverageEndField = value;
                    this.RaisePropertyChanged("CoverageEnd");
                }
            }
        }
        
        /// <summary>
        /// The expiration date of this license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ExpirationDate {
            get {
                return this.ExpirationDateField;
            }
            set {
                if ((this.ExpirationDateField.Equals(value) != true)) {
                    this.ExpirationDateField = value;
                    this.RaisePropertyChanged("ExpirationDate");
                }
            }
        }
        
        /// <summary>
        /// Indicates whether this license is an upgrade.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IsAnUpgrade {
            get {
                return this.IsAnUpgradeField;
            }
            set {
                if ((this.IsAnUpgradeField.Equals(value) != true)) {
                    this.IsAnUpgradeField = value;
                    this.RaisePropertyChanged("IsAnUpgrade");
                }
            }
        }
        
        /// <summary>
        /// Indicates whether this license is upgraded.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IsUpgraded {
            get {
                return this.IsUpgradedField;
            }
            set {
                if ((this.IsUpgradedField.Equals(value) != true)) {
                    this.IsUpgradedField = value;
                    this.RaisePropertyChanged("IsUpgraded");
                }
            }
        }
        
        /// <summary>
        /// Legacy unit price to record a cost associated with the license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LegacyUnitPrice {
            get {
                return this.LegacyUnitPriceField;
            }
            set {
                if ((object.ReferenceEquals(this.LegacyUnitPriceField, value) != true)) {
                    this.LegacyUnitPriceField = value;
                    this.RaisePropertyChanged("LegacyUnitPrice");
                }
            }
        }
        
        /// <summary>
        /// License consumption mode.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LiceConsumpMode {
            get {
                return this.LiceConsumpModeField;
            }
            set {
                if ((this.LiceConsumpModeField.Equals(value) != true)) {
                    this.LiceConsumpModeField = value;
                    this.RaisePropertyChanged("LiceConsumpMode");
                }
            }
        }
        
        /// <summary>
        /// The license number.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseNumber {
            get {
                return this.LicenseNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseNumberField, value) != true)) {
                    this.LicenseNumberField = value;
                    this.RaisePropertyChanged("LicenseNumber");
                }
            }
        }
        
        /// <summary>
        /// The location of the license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Location {
            get {
                return this.LocationField;
            }
            set {
                if ((object.ReferenceEquals(this.LocationField, value) != true)) {
                    this.LocationField = value;
                    this.RaisePropertyChanged("Location");
                }
            }
        }
        
        /// <summary>
        /// The manufacturer part number.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManPartNum {
            get {
                return this.ManPartNumField;
            }
            set {
                if ((object.ReferenceEquals(this.ManPartNumField, value) != true)) {
                    this.ManPartNumField = value;
                    this.RaisePropertyChanged("ManPartNum");
                }
            }
        }
        
        /// <summary>
        /// The manufacturer invoice number.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManuInvoiceNumber {
            get {
                return this.ManuInvoiceNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.ManuInvoiceNumberField, value) != true)) {
                    this.ManuInvoiceNumberField = value;
                    this.RaisePropertyChanged("ManuInvoiceNumber");
                }
            }
        }
        
        /// <summary>
        /// The full product name of the product these entitlements are for.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        /// <summary>
        /// Notes recorded within the license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Note {
            get {
                return this.NoteField;
            }
            set {
                if ((object.ReferenceEquals(this.NoteField, value) != true)) {
                    this.NoteField = value;
                    this.RaisePropertyChanged("Note");
                }
            }
        }
        
        /// <summary>
        /// The order line of the license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OrderLine {
            get {
                return this.OrderLineField;
            }
            set {
                if ((object.ReferenceEquals(this.OrderLineField, value) != true)) {
                    this.OrderLineField = value;
                    this.RaisePropertyChanged("OrderLine");
                }
            }
        }
        
        /// <summary>
        /// The order number of this license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OrderNumber {
            get {
                return this.OrderNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.OrderNumberField, value) != true)) {
                    this.OrderNumberField = value;
                    this.RaisePropertyChanged("OrderNumber");
                }
            }
        }
        
        /// <summary>
        /// The idn of the owner of this license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OwnerId {
            get {
                return this.OwnerIdField;
            }
            set {
                if ((this.OwnerIdField.Equals(value) != true)) {
                    this.OwnerIdField = value;
                    this.RaisePropertyChanged("OwnerId");
                }
            }
        }
        
        /// <summary>
        /// The manufacturer association value for this product.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> PriProdAssociation {
            get {
                return this.PriProdAssociationField;
            }
            set {
                if ((this.PriProdAssociationField.Equals(value) != true)) {
                    this.PriProdAssociationField = value;
                    this.RaisePropertyChanged("PriProdAssociation");
                }
            }
        }
        
        /// <summary>
        /// The name of the manufacturer of this product.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PriProdManufacturer {
            get {
                return this.PriProdManufacturerField;
            }
            set {
                if ((object.ReferenceEquals(this.PriProdManufacturerField, value) != true)) {
                    this.PriProdManufacturerField = value;
                    this.RaisePropertyChanged("PriProdManufacturer");
                }
            }
        }
        
        /// <summary>
        /// The idn of the manufacturer of this product.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> PriProdManufacturerId {
            get {
                return this.PriProdManufacturerIdField;
            }
            set {
                if ((this.PriProdManufacturerIdField.Equals(value) != true)) {
                    this.PriProdManufacturerIdField = value;
                    this.RaisePropertyChanged("PriProdManufacturerId");
                }
            }
        }
        
        /// <summary>
        /// The version number of the product these entitlements are for.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PriProdVersion {
            get {
                return this.PriProdVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.PriProdVersionField, value) != true)) {
                    this.PriProdVersionField = value;
                    this.RaisePropertyChanged("PriProdVersion");
                }
            }
        }
        
        /// <summary>
        /// The short product name of the product these entitlements are for.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PriProductName {
            get {
                return this.PriProductNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PriProductNameField, value) != true)) {
                    this.PriProductNameField = value;
                    this.RaisePropertyChanged("PriProductName");
                }
            }
        }
        
        /// <summary>
        /// The product description associated with the product that this entitlement is for.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProdDescription {
            get {
                return this.ProdDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.ProdDescriptionField, value) != true)) {
                    this.ProdDescriptionField = value;
                    this.RaisePropertyChanged("ProdDescription");
                }
            }
        }
        
        /// <summary>
        /// The name of the product group that these entitlements are assigned to.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductGroup {
            get {
                return this.ProductGroupField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductGroupField, value) != true)) {
                    this.ProductGroupField = value;
                    this.RaisePropertyChanged("ProductGroup");
                }
            }
        }
        
        /// <summary>
        /// The idn of the product group that these entitlements are assigned to.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ProductGroup_Idn {
            get {
                return this.ProductGroup_IdnField;
            }
            set {
                if ((this.ProductGroup_IdnField.Equals(value) != true)) {
                    this.ProductGroup_IdnField = value;
                    this.RaisePropertyChanged("ProductGroup_Idn");
                }
            }
        }
        
        /// <summary>
        /// The date that this license was purchased.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> PurchaseDate {
            get {
                return this.PurchaseDateField;
            }
            set {
                if ((this.PurchaseDateField.Equals(value) != true)) {
                    this.PurchaseDateField = value;
                    this.RaisePropertyChanged("PurchaseDate");
                }
            }
        }
        
        /// <summary>
        /// The quantity of licenses that were purchased.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PurchaseQuantity {
            get {
                return this.PurchaseQuantityField;
            }
            set {
                if ((this.PurchaseQuantityField.Equals(value) != true)) {
                    this.PurchaseQuantityField = value;
                    this.RaisePropertyChanged("PurchaseQuantity");
                }
            }
        }
        
        /// <summary>
        /// The name of the user who purchased this license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PurchasedBy {
            get {
                return this.PurchasedByField;
            }
            set {
                if ((object.ReferenceEquals(this.PurchasedByField, value) != true)) {
                    this.PurchasedByField = value;
                    this.RaisePropertyChanged("PurchasedBy");
                }
            }
        }
        
        /// <summary>
        /// The number of licenses that are distributed.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int QuanDistributed {
            get {
                return this.QuanDistributedField;
            }
            set {
                if ((this.QuanDistributedField.Equals(value) != true)) {
                    this.QuanDistributedField = value;
                    this.RaisePropertyChanged("QuanDistributed");
                }
            }
        }
        
        /// <summary>
        /// The quantity of licenses that exists in this license entitlement.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Quantity {
            get {
                return this.QuantityField;
            }
            set {
                if ((this.QuantityField.Equals(value) != true)) {
                    this.QuantityField = value;
                    this.RaisePropertyChanged("Quantity");
                }
            }
        }
        
        /// <summary>
        /// The name of the reseller who provided this license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reseller {
            get {
                return this.ResellerField;
            }
            set {
                if ((object.ReferenceEquals(this.ResellerField, value) != true)) {
                    this.ResellerField = value;
                    this.RaisePropertyChanged("Reseller");
                }
            }
        }
        
        /// <summary>
        /// The license entitlement idn.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SLM_SoftwareLicense_Idn {
            get {
                return this.SLM_SoftwareLicense_IdnField;
            }
            set {
                if ((this.SLM_SoftwareLicense_IdnField.Equals(value) != true)) {
                    this.SLM_SoftwareLicense_IdnField = value;
                    this.RaisePropertyChanged("SLM_SoftwareLicense_Idn");
                }
            }
        }
        
        /// <summary>
        /// The serial number of the license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.SerialNumberField, value) != true)) {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }
        
        /// <summary>
        /// The first line of the shipped address.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShipAddr1 {
            get {
                return this.ShipAddr1Field;
            }
            set {
                if ((object.ReferenceEquals(this.ShipAddr1Field, value) != true)) {
                    this.ShipAddr1Field = value;
                    this.RaisePropertyChanged("ShipAddr1");
                }
            }
        }
        
        /// <summary>
        /// The second line of the shipped address.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShipAddr2 {
            get {
                return this.ShipAddr2Field;
            }
            set {
                if ((object.ReferenceEquals(this.ShipAddr2Field, value) != true)) {
                    this.ShipAddr2Field = value;
                    this.RaisePropertyChanged("ShipAddr2");
                }
            }
        }
        
        /// <summary>
        /// The city of the shipped address.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShipCity {
            get {
                return this.ShipCityField;
            }
            set {
                if ((object.ReferenceEquals(this.ShipCityField, value) != true)) {
                    this.ShipCityField = value;
                    this.RaisePropertyChanged("ShipCity");
                }
            }
        }
        
        /// <summary>
        /// The country of the shipped address.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShipCountry {
            get {
                return this.ShipCountryField;
            }
            set {
                if ((object.ReferenceEquals(this.ShipCountryField, value) != true)) {
                    this.ShipCountryField = value;
                    this.RaisePropertyChanged("ShipCountry");
                }
            }
        }
        
        /// <summary>
        /// The date that this license was shipped. 
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ShipDate {
            get {
                return this.ShipDateField;
            }
            set {
                if ((this.ShipDateField.Equals(value) != true)) {
                    this.ShipDateField = value;
                    this.RaisePropertyChanged("ShipDate");
                }
            }
        }
        
        /// <summary>
        /// The state of the shipped address.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShipState {
            get {
                return this.ShipStateField;
            }
            set {
                if ((object.ReferenceEquals(this.ShipStateField, value) != true)) {
                    this.ShipStateField = value;
                    this.RaisePropertyChanged("ShipState");
                }
            }
        }
        
        /// <summary>
        /// The postal code of the shipped address.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ShipZip {
            get {
                return this.ShipZipField;
            }
            set {
                if ((object.ReferenceEquals(this.ShipZipField, value) != true)) {
                    this.ShipZipField = value;
                    this.RaisePropertyChanged("ShipZip");
                }
            }
        }
        
        /// <summary>
        /// Software license type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> SoftwareLicenseType {
            get {
                return this.SoftwareLicenseTypeField;
            }
            set {
                if ((this.SoftwareLicenseTypeField.Equals(value) != true)) {
                    this.SoftwareLicenseTypeField = value;
                    this.RaisePropertyChanged("SoftwareLicenseType");
                }
            }
        }
        
        /// <summary>
        /// The Suite Installed Attribute Mode.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> SuiteAttributeMode {
            get {
                return this.SuiteAttributeModeField;
            }
            set {
                if ((this.SuiteAttributeModeField.Equals(value) != true)) {
                    this.SuiteAttributeModeField = value;
                    this.RaisePropertyChanged("SuiteAttributeMode");
                }
            }
        }
        
        /// <summary>
        /// The supporting document location.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SuppDocuLocation {
            get {
                return this.SuppDocuLocationField;
            }
            set {
                if ((object.ReferenceEquals(this.SuppDocuLocationField, value) != true)) {
                    this.SuppDocuLocationField = value;
                    this.RaisePropertyChanged("SuppDocuLocation");
                }
            }
        }
        
        /// <summary>
        /// The tracking number.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TrackingNum {
            get {
                return this.TrackingNumField;
            }
            set {
                if ((object.ReferenceEquals(this.TrackingNumField, value) != true)) {
                    this.TrackingNumField = value;
                    this.RaisePropertyChanged("TrackingNum");
                }
            }
        }
        
        /// <summary>
        /// The Unit of Count.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Unit {
            get {
                return this.UnitField;
            }
            set {
                if ((object.ReferenceEquals(this.UnitField, value) != true)) {
                    this.UnitField = value;
                    this.RaisePropertyChanged("Unit");
                }
            }
        }
        
        /// <summary>
        /// The unit price associated with the license.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> UnitPrice {
            get {
                return this.UnitPriceField;
            }
            set {
                if ((this.UnitPriceField.Equals(value) != true)) {
                    this.UnitPriceField = value;
                    this.RaisePropertyChanged("UnitPrice");
                }
            }
        }
        
        /// <summary>
        /// The UnitPrice as displayed.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double UnitPriceDisplay {
            get {
                return this.UnitPriceDisplayField;
            }
            set {
                if ((this.UnitPriceDisplayField.Equals(value) != true)) {
                    this.UnitPriceDisplayField = value;
                    this.RaisePropertyChanged("UnitPriceDisplay");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Represents a set of criteria to filter inventory by.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="InventoryFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class InventoryFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ComputerGroupFilter ComputerGroupFilterField;

        private ManufacturerFilter ManufacturerFilterField;

        private ProductFilter ProductFilterField;

        private ProductStatusFilter ProductStatusFilterField;

        private string TextFilterField;
        
        /// <summary>
        /// Criteria used to filter computer groups.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ComputerGroupFilter ComputerGroupFilter {
            get {
                return this.ComputerGroupFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.ComputerGroupFilterField, value) != true)) {
                    this.ComputerGroupFilterField = value;
                    this.RaisePropertyChanged("ComputerGroupFilter");
                }
            }
        }
        
        /// <summary>
        /// Criteria used to filter manufacturers.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ManufacturerFilter ManufacturerFilter {
            get {
                return this.ManufacturerFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.ManufacturerFilterField, value) != true)) {
                    this.ManufacturerFilterField = value;
                    this.RaisePropertyChanged("ManufacturerFilter");
                }
            }
        }
        
        /// <summary>
        /// Criteria used to filter products.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ProductFilter ProductFilter {
            get {
                return this.ProductFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductFilterField, value) != true)) {
                    this.ProductFilterField = value;
                    this.RaisePropertyChanged("ProductFilter");
                }
            }
        }
        
        /// <summary>
        /// Filters inventory based on status.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ProductStatusFilter ProductStatusFilter {
            get {
                return this.ProductStatusFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductStatusFilterField, value) != true)) {
                    this.ProductStatusFilterField = value;
                    this.RaisePropertyChanged("ProductStatusFilter");
                }
            }
        }
        
        /// <summary>
        /// Free-form text filtering.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TextFilter {
            get {
                return this.TextFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.TextFilterField, value) != true)) {
                    this.TextFilterField = value;
                    this.RaisePropertyChanged("TextFilter");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Specifies a set of criteria to filter computer groups by.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComputerGroupFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class ComputerGroupFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<int> ComputerGroupIdsField;
        
        /// <summary>
        /// The idns of computer groups to filter by.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> ComputerGroupIds {
            get {
                return this.ComputerGroupIdsField;
            }
            set {
                if ((object.ReferenceEquals(this.ComputerGroupIdsField, value) != true)) {
                    this.ComputerGroupIdsField = value;
                    this.RaisePropertyChanged("ComputerGroupIds");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Specifies a set of criteria to filter manufacturers by.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ManufacturerFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class ManufacturerFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<int> ManufacturerIdsField;

        private System.Collections.ObjectModel.ObservableCollection<string> ManufacturerNamesField;
        
        /// <summary>
        /// The idns of manufacturers to filter by.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> ManufacturerIds {
            get {
                return this.ManufacturerIdsField;
            }
            set {
                if ((object.ReferenceEquals(this.ManufacturerIdsField, value) != true)) {
                    this.ManufacturerIdsField = value;
                    this.RaisePropertyChanged("ManufacturerIds");
                }
            }
        }
        
        /// <summary>
        /// The names of manufacturers to filter by.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<string> ManufacturerNames {
            get {
                return this.ManufacturerNamesField;
            }
            set {
                if ((object.ReferenceEquals(this.ManufacturerNamesField, value) != true)) {
                    this.ManufacturerNamesField = value;
                    this.RaisePropertyChanged("ManufacturerNames");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Specifies a set of criteria to filter products by.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class ProductFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<int> ProductIdsField;

        private System.Collections.ObjectModel.ObservableCollection<string> ProductNamesField;
        
        /// <summary>
        /// The idns of products to filter by.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> ProductIds {
            get {
                return this.ProductIdsField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductIdsField, value) != true)) {
                    this.ProductIdsField = value;
                    this.RaisePropertyChanged("ProductIds");
                }
            }
        }
        
        /// <summary>
        /// The names of products to filter by.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<string> ProductNames {
            get {
                return this.ProductNamesField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductNamesField, value) != true)) {
                    this.ProductNamesField = value;
                    this.RaisePropertyChanged("ProductNames");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Specifies a set of criteria to filter products by status.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductStatusFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class ProductStatusFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool ShowDiscoveredField;

        private bool ShowHiddenField;

        private bool ShowIgnoredField;

        private bool ShowMonitoredField;
        
        /// <summary>
        /// Indicates whether to show discovered products.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowDiscovered {
            get {
                return this.ShowDiscoveredField;
            }
            set {
                if ((this.ShowDiscoveredField.Equals(value) != true)) {
                    this.ShowDiscoveredField = value;
                    this.RaisePropertyChanged("ShowDiscovered");
                }
            }
        }
        
        /// <summary>
        /// Indicates whether to show hidden products.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowHidden {
            get {
                return this.ShowHiddenField;
            }
            set {
                if ((this.ShowHiddenField.Equals(value) != true)) {
                    this.ShowHiddenField = value;
                    this.RaisePropertyChanged("ShowHidden");
                }
            }
        }
        
        /// <summary>
        /// Indicates whether to show ignored products.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowIgnored {
            get {
                return this.ShowIgnoredField;
            }
            set {
                if ((this.ShowIgnoredField.Equals(value) != true)) {
                    this.ShowIgnoredField = value;
                    this.RaisePropertyChanged("ShowIgnored");
                }
            }
        }
        
        /// <summary>
        /// Indicates whether to show monitored products.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowMonitored {
            get {
                return this.ShowMonitoredField;
            }
            set {
                if ((this.ShowMonitoredField.Equals(value) != true)) {
                    this.ShowMonitoredField = value;
                    this.RaisePropertyChanged("ShowMonitored");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Software reclamation settings.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductReclamationSettings", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ProductGroupReclamationSettings))]
    public class ProductReclamationSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> ComputerGroupsField;
        
        private SLM_ProductReclamation ProductReclamationField;

        /// <summary>
        /// The list of computer groups that reclamation applies to.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> ComputerGroups {
            get {
                return this.ComputerGroupsField;
            }
            set {
                if ((object.ReferenceEquals(this.ComputerGroupsField, value) != true)) {
                    this.ComputerGroupsField = value;
                    this.RaisePropertyChanged("ComputerGroups");
                }
            }
        }
        
        /// <summary>
        /// The product reclamation settings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SLM_ProductReclamation ProductReclamation {
            get {
                return this.ProductReclamationField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductReclamationField, value) != true)) {
                    this.ProductReclamationField = value;
                    this.RaisePropertyChanged("ProductReclamation");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Group-based software reclamation settings.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductGroupReclamationSettings", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public class ProductGroupReclamationSettings : ProductReclamationSettings {
        
        private System.Collections.ObjectModel.ObservableCollection<ProductUninstallPackageInfo> UninstallPackageInfosField;
        
        /// <summary>
        /// The list of uninstall packages that are associated with the reclamation settings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<ProductUninstallPackageInfo> UninstallPackageInfos {
            get {
                return this.UninstallPackageInfosField;
            }
            set {
                if ((object.ReferenceEquals(this.UninstallPackageInfosField, value) != true)) {
                    this.UninstallPackageInfosField = value;
                    this.RaisePropertyChanged("UninstallPackageInfos");
                }
            }
        }
    }

    #endregion
}
