namespace SAM.Client.UI.LicensingService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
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

        public bool IsLinked
        {
            get
            {
                return IsAnUpgrade == 1 || IsUpgraded == 1;
            }
        }
    }
}

namespace SAM.Client.UI.LicensingService
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseFilter", Namespace="http://www.sam-vendor.example/SAM")]
    public class LicenseFilter : object, System.ComponentModel.INotifyPropertyChanged {
        private ComputerGroupFilter ComputerGroupFilterField;
        
        private LicenseGroupFilter LicenseGroupFilterField;
        
        private ManufacturerFilter ManufacturerFilterField;
        
        private ProductFilter ProductFilterField;
        
        private string TextFilterField;
        
        private VendorFilter VendorFilterField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LicenseGroupFilter LicenseGroupFilter {
            get {
                return this.LicenseGroupFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseGroupFilterField, value) != true)) {
                    this.LicenseGroupFilterField = value;
                    this.RaisePropertyChanged("LicenseGroupFilter");
                }
            }
        }
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VendorFilter VendorFilter {
            get {
                return this.VendorFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.VendorFilterField, value) != true)) {
                    this.VendorFilterField = value;
                    this.RaisePropertyChanged("VendorFilter");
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
}

namespace SAM.Client.UI.LicensingService
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComputerGroupFilter", Namespace="http://www.sam-vendor.example/SAM")]
    public class ComputerGroupFilter : object, System.ComponentModel.INotifyPropertyChanged {
        private System.Collections.ObjectModel.ObservableCollection<int> ComputerGroupIdsField;
        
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
}

namespace SAM.Client.UI.LicensingService
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseGroupFilter", Namespace="http://www.sam-vendor.example/SAM")]
    public class LicenseGroupFilter : object, System.ComponentModel.INotifyPropertyChanged {
        private System.Collections.ObjectModel.ObservableCollection<int> LicenseGroupIdsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<int> LicenseGroupIds {
            get {
                return this.LicenseGroupIdsField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseGroupIdsField, value) != true)) {
                    this.LicenseGroupIdsField = value;
                    this.RaisePropertyChanged("LicenseGroupIds");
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
}

namespace SAM.Client.UI.LicensingService
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ManufacturerFilter", Namespace="http://www.sam-vendor.example/SAM")]
    public class ManufacturerFilter : object, System.ComponentModel.INotifyPropertyChanged {
        private System.Collections.ObjectModel.ObservableCollection<int> ManufacturerIdsField;
        
        private System.Collections.ObjectModel.ObservableCollection<string> ManufacturerNamesField;
        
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
}

namespace SAM.Client.UI.LicensingService
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductFilter", Namespace="http://www.sam-vendor.example/SAM")]
    public class ProductFilter : object, System.ComponentModel.INotifyPropertyChanged {
        private System.Collections.ObjectModel.ObservableCollection<int> ProductIdsField;
        
        private System.Collections.ObjectModel.ObservableCollection<string> ProductNamesField;
        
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
}

namespace SAM.Client.UI.LicensingService
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VendorFilter", Namespace="http://www.sam-vendor.example/SAM")]
    public class VendorFilter : object, System.ComponentModel.INotifyPropertyChanged {
        private System.Collections.ObjectModel.ObservableCollection<string> VendorsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<string> Vendors {
            get {
                return this.VendorsField;
            }
            set {
                if ((object.ReferenceEquals(this.VendorsField, value) != true)) {
                    this.VendorsField = value;
                    this.RaisePropertyChanged("Vendors");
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
}



namespace SAM.Client.UI.LicensingService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductLicenseInfo", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public class ProductLicenseInfo : object, System.ComponentModel.INotifyPropertyChanged {
        private int AssignedToOtherProductsField;
        private int AssignedToProductField;
        private int AvailableField;
        private int LicenseIDField;
        private string LicenseNameField;
        private int ProductIDField;
        private int TotalQuantityField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AssignedToOtherProducts {
            get {
                return this.AssignedToOtherProductsField;
            }
            set {
                if ((this.AssignedToOtherProductsField.Equals(value) != true)) {
                    this.AssignedToOtherProductsField = value;
                    this.RaisePropertyChanged("AssignedToOtherProducts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AssignedToProduct {
            get {
                return this.AssignedToProductField;
            }
            set {
                if ((this.AssignedToProductField.Equals(value) != true)) {
                    this.AssignedToProductField = value;
                    this.RaisePropertyChanged("AssignedToProduct");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Available {
            get {
                return this.AvailableField;
            }
            set {
                if ((this.AvailableField.Equals(value) != true)) {
                    this.AvailableField = value;
                    this.RaisePropertyChanged("Available");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LicenseID {
            get {
                return this.LicenseIDField;
            }
            set {
                if ((this.LicenseIDField.Equals(value) != true)) {
                    this.LicenseIDField = value;
                    this.RaisePropertyChanged("LicenseID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LicenseName {
            get {
                return this.LicenseNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseNameField, value) != true)) {
                    this.LicenseNameField = value;
                    this.RaisePropertyChanged("LicenseName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductID {
            get {
                return this.ProductIDField;
            }
            set {
                if ((this.ProductIDField.Equals(value) != true)) {
                    this.ProductIDField = value;
                    this.RaisePropertyChanged("ProductID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TotalQuantity {
            get {
                return this.TotalQuantityField;
            }
            set {
                if ((this.TotalQuantityField.Equals(value) != true)) {
                    this.TotalQuantityField = value;
                    this.RaisePropertyChanged("TotalQuantity");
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
}
