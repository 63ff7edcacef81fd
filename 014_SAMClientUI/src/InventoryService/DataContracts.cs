namespace SAM.Client.UI.InventoryService {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UnlicensedManufacturerSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class UnlicensedManufacturerSummary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int InstalledQuantityField;
        
        private int ManufacturerIdField;
        
        private string ManufacturerNameField;
        
        private int UnlicensedInstallationsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int InstalledQuantity {
            get {
                return this.InstalledQuantityField;
            }
            set {
                if ((this.InstalledQuantityField.Equals(value) != true)) {
                    this.InstalledQuantityField = value;
                    this.RaisePropertyChanged("InstalledQuantity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ManufacturerId {
            get {
                return this.ManufacturerIdField;
            }
            set {
                if ((this.ManufacturerIdField.Equals(value) != true)) {
                    this.ManufacturerIdField = value;
                    this.RaisePropertyChanged("ManufacturerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManufacturerName {
            get {
                return this.ManufacturerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ManufacturerNameField, value) != true)) {
                    this.ManufacturerNameField = value;
                    this.RaisePropertyChanged("ManufacturerName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UnlicensedInstallations {
            get {
                return this.UnlicensedInstallationsField;
            }
            set {
                if ((this.UnlicensedInstallationsField.Equals(value) != true)) {
                    this.UnlicensedInstallationsField = value;
                    this.RaisePropertyChanged("UnlicensedInstallations");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ComputerGroupAllocationSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ComputerGroupAllocationSummary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string ComputerGroupNameField;
        
        private int? ComputerGroupTypeField;
        
        private int ComputerGroup_idnField;
        
        private int DeviceGroupIdField;
        
        private string DeviceGroupNameField;
        
        private System.Collections.ObjectModel.ObservableCollection<ProductAllocationSummary> ProductAllocationSummariesField;
        
        private int QueryIdField;
        
        private string QueryNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ComputerGroupName {
            get {
                return this.ComputerGroupNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ComputerGroupNameField, value) != true)) {
                    this.ComputerGroupNameField = value;
                    this.RaisePropertyChanged("ComputerGroupName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? ComputerGroupType {
            get {
                return this.ComputerGroupTypeField;
            }
            set {
                if ((this.ComputerGroupTypeField.Equals(value) != true)) {
                    this.ComputerGroupTypeField = value;
                    this.RaisePropertyChanged("ComputerGroupType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ComputerGroup_idn {
            get {
                return this.ComputerGroup_idnField;
            }
            set {
                if ((this.ComputerGroup_idnField.Equals(value) != true)) {
                    this.ComputerGroup_idnField = value;
                    this.RaisePropertyChanged("ComputerGroup_idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DeviceGroupId {
            get {
                return this.DeviceGroupIdField;
            }
            set {
                if ((this.DeviceGroupIdField.Equals(value) != true)) {
                    this.DeviceGroupIdField = value;
                    this.RaisePropertyChanged("DeviceGroupId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceGroupName {
            get {
                return this.DeviceGroupNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DeviceGroupNameField, value) != true)) {
                    this.DeviceGroupNameField = value;
                    this.RaisePropertyChanged("DeviceGroupName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<ProductAllocationSummary> ProductAllocationSummaries {
            get {
                return this.ProductAllocationSummariesField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductAllocationSummariesField, value) != true)) {
                    this.ProductAllocationSummariesField = value;
                    this.RaisePropertyChanged("ProductAllocationSummaries");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int QueryId {
            get {
                return this.QueryIdField;
            }
            set {
                if ((this.QueryIdField.Equals(value) != true)) {
                    this.QueryIdField = value;
                    this.RaisePropertyChanged("QueryId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string QueryName {
            get {
                return this.QueryNameField;
            }
            set {
                if ((object.ReferenceEquals(this.QueryNameField, value) != true)) {
                    this.QueryNameField = value;
                    this.RaisePropertyChanged("QueryName");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductAllocationSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ProductAllocationSummary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int? AllocationsField;
        
        private double? ChargebackAmountField;
        
        private int ComputerGroup_IdnField;
        
        private int DADefinedField;
        
        private int? DALSALORProductField;
        
        private int? InstalledField;
        
        private string ManufacturerNameField;
        
        private int? Manufacturer_IdnField;
        
        private int? NumberOfLicensesField;
        
        private int? ParentProduct_IdnField;
        
        private System.Collections.ObjectModel.ObservableCollection<ProductAllocationSummary> ProductAllocationSummariesField;
        
        private string ProductNameField;
        
        private string ProductVersionField;
        
        private int Product_idnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? Allocations {
            get {
                return this.AllocationsField;
            }
            set {
                if ((this.AllocationsField.Equals(value) != true)) {
                    this.AllocationsField = value;
                    this.RaisePropertyChanged("Allocations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double? ChargebackAmount {
            get {
                return this.ChargebackAmountField;
            }
            set {
                if ((this.ChargebackAmountField.Equals(value) != true)) {
                    this.ChargebackAmountField = value;
                    this.RaisePropertyChanged("ChargebackAmount");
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
        public int? DALSALORProduct {
            get {
                return this.DALSALORProductField;
            }
            set {
                if ((this.DALSALORProductField.Equals(value) != true)) {
                    this.DALSALORProductField = value;
                    this.RaisePropertyChanged("DALSALORProduct");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? Installed {
            get {
                return this.InstalledField;
            }
            set {
                if ((this.InstalledField.Equals(value) != true)) {
                    this.InstalledField = value;
                    this.RaisePropertyChanged("Installed");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManufacturerName {
            get {
                return this.ManufacturerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ManufacturerNameField, value) != true)) {
                    this.ManufacturerNameField = value;
                    this.RaisePropertyChanged("ManufacturerName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? Manufacturer_Idn {
            get {
                return this.Manufacturer_IdnField;
            }
            set {
                if ((this.Manufacturer_IdnField.Equals(value) != true)) {
                    this.Manufacturer_IdnField = value;
                    this.RaisePropertyChanged("Manufacturer_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? NumberOfLicenses {
            get {
                return this.NumberOfLicensesField;
            }
            set {
                if ((this.NumberOfLicensesField.Equals(value) != true)) {
                    this.NumberOfLicensesField = value;
                    this.RaisePropertyChanged("NumberOfLicenses");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? ParentProduct_Idn {
            get {
                return this.ParentProduct_IdnField;
            }
            set {
                if ((this.ParentProduct_IdnField.Equals(value) != true)) {
                    this.ParentProduct_IdnField = value;
                    this.RaisePropertyChanged("ParentProduct_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<ProductAllocationSummary> ProductAllocationSummaries {
            get {
                return this.ProductAllocationSummariesField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductAllocationSummariesField, value) != true)) {
                    this.ProductAllocationSummariesField = value;
                    this.RaisePropertyChanged("ProductAllocationSummaries");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName {
            get {
                return this.ProductNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductNameField, value) != true)) {
                    this.ProductNameField = value;
                    this.RaisePropertyChanged("ProductName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductVersion {
            get {
                return this.ProductVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductVersionField, value) != true)) {
                    this.ProductVersionField = value;
                    this.RaisePropertyChanged("ProductVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Product_idn {
            get {
                return this.Product_idnField;
            }
            set {
                if ((this.Product_idnField.Equals(value) != true)) {
                    this.Product_idnField = value;
                    this.RaisePropertyChanged("Product_idn");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DALSALORProductType", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public enum DALSALORProductType : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProductGroup = 20,
    }
}
