namespace SAM.Client.UI.LicensingService {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseDetail", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class LicenseDetail : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<AssociatedProductSummary> AssociatedProductsField;
        
        private SLM_SoftwareLicense SoftwareLicenseField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<AssociatedProductSummary> AssociatedProducts {
            get {
                return this.AssociatedProductsField;
            }
            set {
                if ((object.ReferenceEquals(this.AssociatedProductsField, value) != true)) {
                    this.AssociatedProductsField = value;
                    this.RaisePropertyChanged("AssociatedProducts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SLM_SoftwareLicense SoftwareLicense {
            get {
                return this.SoftwareLicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.SoftwareLicenseField, value) != true)) {
                    this.SoftwareLicenseField = value;
                    this.RaisePropertyChanged("SoftwareLicense");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SLM_SoftwareLicense", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class SLM_SoftwareLicense : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int ComputerGroup_IdnField;
        
        private int? CoverageCostField;
        
        private int LiceConsumpModeField;
        
        private string LicenseNumberField;
        
        private string LocationField;
        
        private string ManuInvoiceNumberField;
        
        private string NameField;
        
        private string NoteField;
        
        private string OrderNumberField;
        
        private int OwnerIdField;
        
        private string PriProdAssoNameField;
        
        private int? PriProdAssociationField;
        
        private int? ProductGroup_IdnField;
        
        private System.DateTime? PurchaseDateField;
        
        private int QuantityField;
        
        private int SLM_SoftwareLicense_IdnField;
        
        private string SecProdAssoNameField;
        
        private int? SecProdAssociationField;
        
        private string SerialNumberField;
        
        private int? SoftwareLicenseTypeField;
        
        private string SuppDocuLocationField;
        
        private int? UnitPriceField;
        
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
        public int? CoverageCost {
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
        public string PriProdAssoName {
            get {
                return this.PriProdAssoNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PriProdAssoNameField, value) != true)) {
                    this.PriProdAssoNameField = value;
                    this.RaisePropertyChanged("PriProdAssoName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? PriProdAssociation {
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
        public int? ProductGroup_Idn {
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
        public System.DateTime? PurchaseDate {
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
        public string SecProdAssoName {
            get {
                return this.SecProdAssoNameField;
            }
            set {
                if ((object.ReferenceEquals(this.SecProdAssoNameField, value) != true)) {
                    this.SecProdAssoNameField = value;
                    this.RaisePropertyChanged("SecProdAssoName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? SecProdAssociation {
            get {
                return this.SecProdAssociationField;
            }
            set {
                if ((this.SecProdAssociationField.Equals(value) != true)) {
                    this.SecProdAssociationField = value;
                    this.RaisePropertyChanged("SecProdAssociation");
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
        public int? SoftwareLicenseType {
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
        public int? UnitPrice {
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
        
        private System.DateTime? CoverageBeginField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime? CoverageBegin {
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
        
        private System.DateTime? CoverageEndField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime? CoverageEnd {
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
        
        private string ManPartNumField;
        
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
        
        private string OrderLineField;
        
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
        
        private string ProdDescriptionField;
        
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
        
        private string PurchasedByField;
        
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
        
        private string ShipAddr1Field;
        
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
        
        private string ShipAddr2Field;
        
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
        
        private string ShipCityField;
        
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
        
        private string ShipCountryField;
        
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
        
        private System.DateTime? ShipDateField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime? ShipDate {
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
        
        private string ShipStateField;
        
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
        
        private string ShipZipField;
        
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
        
        private string TrackingNumField;
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseImportResults", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class LicenseImportResults : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<string> ErrorLinesField;
        
        private System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> ImportedLicensesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<string> ErrorLines {
            get {
                return this.ErrorLinesField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorLinesField, value) != true)) {
                    this.ErrorLinesField = value;
                    this.RaisePropertyChanged("ErrorLines");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> ImportedLicenses {
            get {
                return this.ImportedLicensesField;
            }
            set {
                if ((object.ReferenceEquals(this.ImportedLicensesField, value) != true)) {
                    this.ImportedLicensesField = value;
                    this.RaisePropertyChanged("ImportedLicenses");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AssociatedProductSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class AssociatedProductSummary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int DADefinedField;
        
        private int? DalsalorProductField;
        
        private string NameField;
        
        private int ProductIdField;
        
        private string VersionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DADefined {
            get {
                return this.DADefinedField;
            }
            set {
                if ((this.DADefinedField.Equals(value) != true)) {
                    this.DADefinedField = value;
                    this.RaisePropertyChanged("DADefined");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? DalsalorProduct {
            get {
                return this.DalsalorProductField;
            }
            set {
                if ((this.DalsalorProductField.Equals(value) != true)) {
                    this.DalsalorProductField = value;
                    this.RaisePropertyChanged("DalsalorProduct");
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
        public int ProductId {
            get {
                return this.ProductIdField;
            }
            set {
                if ((this.ProductIdField.Equals(value) != true)) {
                    this.ProductIdField = value;
                    this.RaisePropertyChanged("ProductId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Version {
            get {
                return this.VersionField;
            }
            set {
                if ((object.ReferenceEquals(this.VersionField, value) != true)) {
                    this.VersionField = value;
                    this.RaisePropertyChanged("Version");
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
