namespace SAM.Client.UI.AdministrationService {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Product", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class Product : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int? ActionField;
        
        private int DADefinedField;
        
        private int? DALSALORProductField;
        
        private int? DataSourceTypeField;
        
        private int? FileMatchingField;
        
        private int? Manufacturer_IdnField;
        
        private string NameField;
        
        private int? Orig_Manufacturer_IdnField;
        
        private string ProductGUIDField;
        
        private int Product_IdnField;
        
        private int? QueryIdnField;
        
        private string QueryNameField;
        
        private string TitleField;
        
        private string VersionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? Action {
            get {
                return this.ActionField;
            }
            set {
                if ((this.ActionField.Equals(value) != true)) {
                    this.ActionField = value;
                    this.RaisePropertyChanged("Action");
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
        public int? DataSourceType {
            get {
                return this.DataSourceTypeField;
            }
            set {
                if ((this.DataSourceTypeField.Equals(value) != true)) {
                    this.DataSourceTypeField = value;
                    this.RaisePropertyChanged("DataSourceType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? FileMatching {
            get {
                return this.FileMatchingField;
            }
            set {
                if ((this.FileMatchingField.Equals(value) != true)) {
                    this.FileMatchingField = value;
                    this.RaisePropertyChanged("FileMatching");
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
        public int? Orig_Manufacturer_Idn {
            get {
                return this.Orig_Manufacturer_IdnField;
            }
            set {
                if ((this.Orig_Manufacturer_IdnField.Equals(value) != true)) {
                    this.Orig_Manufacturer_IdnField = value;
                    this.RaisePropertyChanged("Orig_Manufacturer_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductGUID {
            get {
                return this.ProductGUIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductGUIDField, value) != true)) {
                    this.ProductGUIDField = value;
                    this.RaisePropertyChanged("ProductGUID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Product_Idn {
            get {
                return this.Product_IdnField;
            }
            set {
                if ((this.Product_IdnField.Equals(value) != true)) {
                    this.Product_IdnField = value;
                    this.RaisePropertyChanged("Product_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? QueryIdn {
            get {
                return this.QueryIdnField;
            }
            set {
                if ((this.QueryIdnField.Equals(value) != true)) {
                    this.QueryIdnField = value;
                    this.RaisePropertyChanged("QueryIdn");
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Title {
            get {
                return this.TitleField;
            }
            set {
                if ((object.ReferenceEquals(this.TitleField, value) != true)) {
                    this.TitleField = value;
                    this.RaisePropertyChanged("Title");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductGroup", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ProductGroup : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int ActionField;
        
        private int ConsoleUserIdnField;
        
        private int CustomGroupIdnField;
        
        private int? ManufacturerIdnField;
        
        private string ManufacturerNameField;
        
        private string NameField;
        
        private int? ParentCustomGroupIdnField;
        
        private int? ProductIdnField;
        
        private string VersionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {
            get {
                return this.ActionField;
            }
            set {
                if ((this.ActionField.Equals(value) != true)) {
                    this.ActionField = value;
                    this.RaisePropertyChanged("Action");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ConsoleUserIdn {
            get {
                return this.ConsoleUserIdnField;
            }
            set {
                if ((this.ConsoleUserIdnField.Equals(value) != true)) {
                    this.ConsoleUserIdnField = value;
                    this.RaisePropertyChanged("ConsoleUserIdn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CustomGroupIdn {
            get {
                return this.CustomGroupIdnField;
            }
            set {
                if ((this.CustomGroupIdnField.Equals(value) != true)) {
                    this.CustomGroupIdnField = value;
                    this.RaisePropertyChanged("CustomGroupIdn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? ManufacturerIdn {
            get {
                return this.ManufacturerIdnField;
            }
            set {
                if ((this.ManufacturerIdnField.Equals(value) != true)) {
                    this.ManufacturerIdnField = value;
                    this.RaisePropertyChanged("ManufacturerIdn");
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
        public int? ParentCustomGroupIdn {
            get {
                return this.ParentCustomGroupIdnField;
            }
            set {
                if ((this.ParentCustomGroupIdnField.Equals(value) != true)) {
                    this.ParentCustomGroupIdnField = value;
                    this.RaisePropertyChanged("ParentCustomGroupIdn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? ProductIdn {
            get {
                return this.ProductIdnField;
            }
            set {
                if ((this.ProductIdnField.Equals(value) != true)) {
                    this.ProductIdnField = value;
                    this.RaisePropertyChanged("ProductIdn");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComputerGroupSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ComputerGroupSummary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int AllocationField;
        
        private int DeviceGroupIdField;
        
        private string DeviceGroupNameField;
        
        private string GroupNameField;
        
        private int? GroupTypeField;
        
        private int QueryIdField;
        
        private string QueryNameField;
        
        private int SLM_ComputerGroup_IdnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Allocation {
            get {
                return this.AllocationField;
            }
            set {
                if ((this.AllocationField.Equals(value) != true)) {
                    this.AllocationField = value;
                    this.RaisePropertyChanged("Allocation");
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
        public string GroupName {
            get {
                return this.GroupNameField;
            }
            set {
                if ((object.ReferenceEquals(this.GroupNameField, value) != true)) {
                    this.GroupNameField = value;
                    this.RaisePropertyChanged("GroupName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? GroupType {
            get {
                return this.GroupTypeField;
            }
            set {
                if ((this.GroupTypeField.Equals(value) != true)) {
                    this.GroupTypeField = value;
                    this.RaisePropertyChanged("GroupType");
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SLM_ComputerGroup_Idn {
            get {
                return this.SLM_ComputerGroup_IdnField;
            }
            set {
                if ((this.SLM_ComputerGroup_IdnField.Equals(value) != true)) {
                    this.SLM_ComputerGroup_IdnField = value;
                    this.RaisePropertyChanged("SLM_ComputerGroup_Idn");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ManufacturerSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ManufacturerSummary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int? InstalledQtyField;
        
        private bool IsMergedField;
        
        private string ManufacturerNameField;
        
        private int Manufacturer_IdnField;
        
        private int? MergeCountField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? InstalledQty {
            get {
                return this.InstalledQtyField;
            }
            set {
                if ((this.InstalledQtyField.Equals(value) != true)) {
                    this.InstalledQtyField = value;
                    this.RaisePropertyChanged("InstalledQty");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsMerged {
            get {
                return this.IsMergedField;
            }
            set {
                if ((this.IsMergedField.Equals(value) != true)) {
                    this.IsMergedField = value;
                    this.RaisePropertyChanged("IsMerged");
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
        public int Manufacturer_Idn {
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
        public int? MergeCount {
            get {
                return this.MergeCountField;
            }
            set {
                if ((this.MergeCountField.Equals(value) != true)) {
                    this.MergeCountField = value;
                    this.RaisePropertyChanged("MergeCount");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="FileInfo", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class FileInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int FileInfo_IdnField;
        
        private string FileNameField;
        
        private int FileSizeField;
        
        private string VersionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FileInfo_Idn {
            get {
                return this.FileInfo_IdnField;
            }
            set {
                if ((this.FileInfo_IdnField.Equals(value) != true)) {
                    this.FileInfo_IdnField = value;
                    this.RaisePropertyChanged("FileInfo_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FileName {
            get {
                return this.FileNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FileNameField, value) != true)) {
                    this.FileNameField = value;
                    this.RaisePropertyChanged("FileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FileSize {
            get {
                return this.FileSizeField;
            }
            set {
                if ((this.FileSizeField.Equals(value) != true)) {
                    this.FileSizeField = value;
                    this.RaisePropertyChanged("FileSize");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductRule", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ProductRule : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int Product_IdnField;
        
        private string TitleRuleField;
        
        private string VersionRuleField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Product_Idn {
            get {
                return this.Product_IdnField;
            }
            set {
                if ((this.Product_IdnField.Equals(value) != true)) {
                    this.Product_IdnField = value;
                    this.RaisePropertyChanged("Product_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TitleRule {
            get {
                return this.TitleRuleField;
            }
            set {
                if ((object.ReferenceEquals(this.TitleRuleField, value) != true)) {
                    this.TitleRuleField = value;
                    this.RaisePropertyChanged("TitleRule");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VersionRule {
            get {
                return this.VersionRuleField;
            }
            set {
                if ((object.ReferenceEquals(this.VersionRuleField, value) != true)) {
                    this.VersionRuleField = value;
                    this.RaisePropertyChanged("VersionRule");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductAllocation", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ProductAllocation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int ComputerGroup_idnField;
        
        private string GroupNameField;
        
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
        public string GroupName {
            get {
                return this.GroupNameField;
            }
            set {
                if ((object.ReferenceEquals(this.GroupNameField, value) != true)) {
                    this.GroupNameField = value;
                    this.RaisePropertyChanged("GroupName");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="LastUpdateResult", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class LastUpdateResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool CanUpdateField;
        
        private bool IsCalculatingField;
        
        private string LastErrorField;
        
        private System.DateTime LastUpdateField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CanUpdate {
            get {
                return this.CanUpdateField;
            }
            set {
                if ((this.CanUpdateField.Equals(value) != true)) {
                    this.CanUpdateField = value;
                    this.RaisePropertyChanged("CanUpdate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCalculating {
            get {
                return this.IsCalculatingField;
            }
            set {
                if ((this.IsCalculatingField.Equals(value) != true)) {
                    this.IsCalculatingField = value;
                    this.RaisePropertyChanged("IsCalculating");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastError {
            get {
                return this.LastErrorField;
            }
            set {
                if ((object.ReferenceEquals(this.LastErrorField, value) != true)) {
                    this.LastErrorField = value;
                    this.RaisePropertyChanged("LastError");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastUpdate {
            get {
                return this.LastUpdateField;
            }
            set {
                if ((this.LastUpdateField.Equals(value) != true)) {
                    this.LastUpdateField = value;
                    this.RaisePropertyChanged("LastUpdate");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomGroup", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class CustomGroup : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int CustomGroup_IdnField;
        
        private bool HasChildField;
        
        private string NameField;
        
        private int? ParentCustomGroup_IdnField;
        
        private int TypeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CustomGroup_Idn {
            get {
                return this.CustomGroup_IdnField;
            }
            set {
                if ((this.CustomGroup_IdnField.Equals(value) != true)) {
                    this.CustomGroup_IdnField = value;
                    this.RaisePropertyChanged("CustomGroup_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasChild {
            get {
                return this.HasChildField;
            }
            set {
                if ((this.HasChildField.Equals(value) != true)) {
                    this.HasChildField = value;
                    this.RaisePropertyChanged("HasChild");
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
        public int? ParentCustomGroup_Idn {
            get {
                return this.ParentCustomGroup_IdnField;
            }
            set {
                if ((this.ParentCustomGroup_IdnField.Equals(value) != true)) {
                    this.ParentCustomGroup_IdnField = value;
                    this.RaisePropertyChanged("ParentCustomGroup_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Type {
            get {
                return this.TypeField;
            }
            set {
                if ((this.TypeField.Equals(value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SmtpConfig", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class SmtpConfig : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string SenderEmailField;
        
        private string SmtpServerField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SenderEmail {
            get {
                return this.SenderEmailField;
            }
            set {
                if ((object.ReferenceEquals(this.SenderEmailField, value) != true)) {
                    this.SenderEmailField = value;
                    this.RaisePropertyChanged("SenderEmail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SmtpServer {
            get {
                return this.SmtpServerField;
            }
            set {
                if ((object.ReferenceEquals(this.SmtpServerField, value) != true)) {
                    this.SmtpServerField = value;
                    this.RaisePropertyChanged("SmtpServer");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SLM_ProductReclamation", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class SLM_ProductReclamation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int? AvailableLicenseThreshField;
        
        private bool ComputerGroupsAreInclusiveField;
        
        private int ConsoleUser_IdnField;
        
        private int DaysSinceUsedField;
        
        private string DeliveryMethodField;
        
        private int? DeliveryMethod_IdnField;
        
        private string DistAgentBehaviorField;
        
        private int? DistAgentBehavior_IdnField;
        
        private string DistributionListField;
        
        private int EnabledField;
        
        private bool IsEnabledField;
        
        private bool IsLimitProductReclamationEnabledField;
        
        private bool LimitProductReclamationField;
        
        private int? MaxAvailableLicensesField;
        
        private string ProductNameField;
        
        private string ProductVersionField;
        
        private int? Product_IdnField;
        
        private string RebootAgentBehaviorField;
        
        private int? RebootAgentBehavior_IdnField;
        
        private int? RunIntervalField;
        
        private int SLM_ProductReclamation_idnField;
        
        private bool SendAnEmailField;
        
        private bool? SendEmailField;
        
        private bool StartCreatedTaskField;
        
        private string UninstallPackageField;
        
        private int? UninstallPackage_IdnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? AvailableLicenseThresh {
            get {
                return this.AvailableLicenseThreshField;
            }
            set {
                if ((this.AvailableLicenseThreshField.Equals(value) != true)) {
                    this.AvailableLicenseThreshField = value;
                    this.RaisePropertyChanged("AvailableLicenseThresh");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ComputerGroupsAreInclusive {
            get {
                return this.ComputerGroupsAreInclusiveField;
            }
            set {
                if ((this.ComputerGroupsAreInclusiveField.Equals(value) != true)) {
                    this.ComputerGroupsAreInclusiveField = value;
                    this.RaisePropertyChanged("ComputerGroupsAreInclusive");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ConsoleUser_Idn {
            get {
                return this.ConsoleUser_IdnField;
            }
            set {
                if ((this.ConsoleUser_IdnField.Equals(value) != true)) {
                    this.ConsoleUser_IdnField = value;
                    this.RaisePropertyChanged("ConsoleUser_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DaysSinceUsed {
            get {
                return this.DaysSinceUsedField;
            }
            set {
                if ((this.DaysSinceUsedField.Equals(value) != true)) {
                    this.DaysSinceUsedField = value;
                    this.RaisePropertyChanged("DaysSinceUsed");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeliveryMethod {
            get {
                return this.DeliveryMethodField;
            }
            set {
                if ((object.ReferenceEquals(this.DeliveryMethodField, value) != true)) {
                    this.DeliveryMethodField = value;
                    this.RaisePropertyChanged("DeliveryMethod");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? DeliveryMethod_Idn {
            get {
                return this.DeliveryMethod_IdnField;
            }
            set {
                if ((this.DeliveryMethod_IdnField.Equals(value) != true)) {
                    this.DeliveryMethod_IdnField = value;
                    this.RaisePropertyChanged("DeliveryMethod_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DistAgentBehavior {
            get {
                return this.DistAgentBehaviorField;
            }
            set {
                if ((object.ReferenceEquals(this.DistAgentBehaviorField, value) != true)) {
                    this.DistAgentBehaviorField = value;
                    this.RaisePropertyChanged("DistAgentBehavior");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? DistAgentBehavior_Idn {
            get {
                return this.DistAgentBehavior_IdnField;
            }
            set {
                if ((this.DistAgentBehavior_IdnField.Equals(value) != true)) {
                    this.DistAgentBehavior_IdnField = value;
                    this.RaisePropertyChanged("DistAgentBehavior_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DistributionList {
            get {
                return this.DistributionListField;
            }
            set {
                if ((object.ReferenceEquals(this.DistributionListField, value) != true)) {
                    this.DistributionListField = value;
                    this.RaisePropertyChanged("DistributionList");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Enabled {
            get {
                return this.EnabledField;
            }
            set {
                if ((this.EnabledField.Equals(value) != true)) {
                    this.EnabledField = value;
                    this.RaisePropertyChanged("Enabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEnabled {
            get {
                return this.IsEnabledField;
            }
            set {
                if ((this.IsEnabledField.Equals(value) != true)) {
                    this.IsEnabledField = value;
                    this.RaisePropertyChanged("IsEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsLimitProductReclamationEnabled {
            get {
                return this.IsLimitProductReclamationEnabledField;
            }
            set {
                if ((this.IsLimitProductReclamationEnabledField.Equals(value) != true)) {
                    this.IsLimitProductReclamationEnabledField = value;
                    this.RaisePropertyChanged("IsLimitProductReclamationEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LimitProductReclamation {
            get {
                return this.LimitProductReclamationField;
            }
            set {
                if ((this.LimitProductReclamationField.Equals(value) != true)) {
                    this.LimitProductReclamationField = value;
                    this.RaisePropertyChanged("LimitProductReclamation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? MaxAvailableLicenses {
            get {
                return this.MaxAvailableLicensesField;
            }
            set {
                if ((this.MaxAvailableLicensesField.Equals(value) != true)) {
                    this.MaxAvailableLicensesField = value;
                    this.RaisePropertyChanged("MaxAvailableLicenses");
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
        public int? Product_Idn {
            get {
                return this.Product_IdnField;
            }
            set {
                if ((this.Product_IdnField.Equals(value) != true)) {
                    this.Product_IdnField = value;
                    this.RaisePropertyChanged("Product_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RebootAgentBehavior {
            get {
                return this.RebootAgentBehaviorField;
            }
            set {
                if ((object.ReferenceEquals(this.RebootAgentBehaviorField, value) != true)) {
                    this.RebootAgentBehaviorField = value;
                    this.RaisePropertyChanged("RebootAgentBehavior");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? RebootAgentBehavior_Idn {
            get {
                return this.RebootAgentBehavior_IdnField;
            }
            set {
                if ((this.RebootAgentBehavior_IdnField.Equals(value) != true)) {
                    this.RebootAgentBehavior_IdnField = value;
                    this.RaisePropertyChanged("RebootAgentBehavior_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? RunInterval {
            get {
                return this.RunIntervalField;
            }
            set {
                if ((this.RunIntervalField.Equals(value) != true)) {
                    this.RunIntervalField = value;
                    this.RaisePropertyChanged("RunInterval");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SLM_ProductReclamation_idn {
            get {
                return this.SLM_ProductReclamation_idnField;
            }
            set {
                if ((this.SLM_ProductReclamation_idnField.Equals(value) != true)) {
                    this.SLM_ProductReclamation_idnField = value;
                    this.RaisePropertyChanged("SLM_ProductReclamation_idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SendAnEmail {
            get {
                return this.SendAnEmailField;
            }
            set {
                if ((this.SendAnEmailField.Equals(value) != true)) {
                    this.SendAnEmailField = value;
                    this.RaisePropertyChanged("SendAnEmail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool? SendEmail {
            get {
                return this.SendEmailField;
            }
            set {
                if ((this.SendEmailField.Equals(value) != true)) {
                    this.SendEmailField = value;
                    this.RaisePropertyChanged("SendEmail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartCreatedTask {
            get {
                return this.StartCreatedTaskField;
            }
            set {
                if ((this.StartCreatedTaskField.Equals(value) != true)) {
                    this.StartCreatedTaskField = value;
                    this.RaisePropertyChanged("StartCreatedTask");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UninstallPackage {
            get {
                return this.UninstallPackageField;
            }
            set {
                if ((object.ReferenceEquals(this.UninstallPackageField, value) != true)) {
                    this.UninstallPackageField = value;
                    this.RaisePropertyChanged("UninstallPackage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? UninstallPackage_Idn {
            get {
                return this.UninstallPackage_IdnField;
            }
            set {
                if ((this.UninstallPackage_IdnField.Equals(value) != true)) {
                    this.UninstallPackage_IdnField = value;
                    this.RaisePropertyChanged("UninstallPackage_Idn");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ManufacturerRule", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ManufacturerRule : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int Manufacturer_IdnField;
        
        private string NameRuleField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Manufacturer_Idn {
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
        public string NameRule {
            get {
                return this.NameRuleField;
            }
            set {
                if ((object.ReferenceEquals(this.NameRuleField, value) != true)) {
                    this.NameRuleField = value;
                    this.RaisePropertyChanged("NameRule");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SLM_Manufacturer", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class SLM_Manufacturer : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int SLM_Manufacturer_IdnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SLM_Manufacturer_Idn {
            get {
                return this.SLM_Manufacturer_IdnField;
            }
            set {
                if ((this.SLM_Manufacturer_IdnField.Equals(value) != true)) {
                    this.SLM_Manufacturer_IdnField = value;
                    this.RaisePropertyChanged("SLM_Manufacturer_Idn");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductReclamationStatus", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ProductReclamationStatus : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int ChildProductField;
        
        private int DADefinedField;
        
        private int? DalsalorProductField;
        
        private int? LicenseValueField;
        
        private int ParentProductField;
        
        private string ProductNameField;
        
        private string ProductVersionField;
        
        private int Product_IdnField;
        
        private int SLM_ProductReclamation_IdnField;
        
        private int? SuccessCountField;
        
        private int? TargetCountField;
        
        private System.DateTime? TaskStartDateField;
        
        private int? TaskStatusField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ChildProduct {
            get {
                return this.ChildProductField;
            }
            set {
                if ((this.ChildProductField.Equals(value) != true)) {
                    this.ChildProductField = value;
                    this.RaisePropertyChanged("ChildProduct");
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
        public int? LicenseValue {
            get {
                return this.LicenseValueField;
            }
            set {
                if ((this.LicenseValueField.Equals(value) != true)) {
                    this.LicenseValueField = value;
                    this.RaisePropertyChanged("LicenseValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ParentProduct {
            get {
                return this.ParentProductField;
            }
            set {
                if ((this.ParentProductField.Equals(value) != true)) {
                    this.ParentProductField = value;
                    this.RaisePropertyChanged("ParentProduct");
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
        public int Product_Idn {
            get {
                return this.Product_IdnField;
            }
            set {
                if ((this.Product_IdnField.Equals(value) != true)) {
                    this.Product_IdnField = value;
                    this.RaisePropertyChanged("Product_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SLM_ProductReclamation_Idn {
            get {
                return this.SLM_ProductReclamation_IdnField;
            }
            set {
                if ((this.SLM_ProductReclamation_IdnField.Equals(value) != true)) {
                    this.SLM_ProductReclamation_IdnField = value;
                    this.RaisePropertyChanged("SLM_ProductReclamation_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? SuccessCount {
            get {
                return this.SuccessCountField;
            }
            set {
                if ((this.SuccessCountField.Equals(value) != true)) {
                    this.SuccessCountField = value;
                    this.RaisePropertyChanged("SuccessCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? TargetCount {
            get {
                return this.TargetCountField;
            }
            set {
                if ((this.TargetCountField.Equals(value) != true)) {
                    this.TargetCountField = value;
                    this.RaisePropertyChanged("TargetCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime? TaskStartDate {
            get {
                return this.TaskStartDateField;
            }
            set {
                if ((this.TaskStartDateField.Equals(value) != true)) {
                    this.TaskStartDateField = value;
                    this.RaisePropertyChanged("TaskStartDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? TaskStatus {
            get {
                return this.TaskStatusField;
            }
            set {
                if ((this.TaskStatusField.Equals(value) != true)) {
                    this.TaskStatusField = value;
                    this.RaisePropertyChanged("TaskStatus");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SLM_ReclamationTaskStatus", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class SLM_ReclamationTaskStatus : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int? LicenseValueField;
        
        private int? SuccessCountField;
        
        private int? TargetCountField;
        
        private string TaskNameField;
        
        private System.DateTime? TaskStartDateField;
        
        private int? TaskStatusField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? LicenseValue {
            get {
                return this.LicenseValueField;
            }
            set {
                if ((this.LicenseValueField.Equals(value) != true)) {
                    this.LicenseValueField = value;
                    this.RaisePropertyChanged("LicenseValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? SuccessCount {
            get {
                return this.SuccessCountField;
            }
            set {
                if ((this.SuccessCountField.Equals(value) != true)) {
                    this.SuccessCountField = value;
                    this.RaisePropertyChanged("SuccessCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? TargetCount {
            get {
                return this.TargetCountField;
            }
            set {
                if ((this.TargetCountField.Equals(value) != true)) {
                    this.TargetCountField = value;
                    this.RaisePropertyChanged("TargetCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TaskName {
            get {
                return this.TaskNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskNameField, value) != true)) {
                    this.TaskNameField = value;
                    this.RaisePropertyChanged("TaskName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime? TaskStartDate {
            get {
                return this.TaskStartDateField;
            }
            set {
                if ((this.TaskStartDateField.Equals(value) != true)) {
                    this.TaskStartDateField = value;
                    this.RaisePropertyChanged("TaskStartDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? TaskStatus {
            get {
                return this.TaskStatusField;
            }
            set {
                if ((this.TaskStatusField.Equals(value) != true)) {
                    this.TaskStatusField = value;
                    this.RaisePropertyChanged("TaskStatus");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductUninstallPackageInfo", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ProductUninstallPackageInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int ProductIDField;
        
        private string ProductNameField;
        
        private string ProductVersionField;
        
        private int? UninstallPackageIDField;
        
        private string UninstallPackageNameField;
        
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
        public int? UninstallPackageID {
            get {
                return this.UninstallPackageIDField;
            }
            set {
                if ((this.UninstallPackageIDField.Equals(value) != true)) {
                    this.UninstallPackageIDField = value;
                    this.RaisePropertyChanged("UninstallPackageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UninstallPackageName {
            get {
                return this.UninstallPackageNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UninstallPackageNameField, value) != true)) {
                    this.UninstallPackageNameField = value;
                    this.RaisePropertyChanged("UninstallPackageName");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="DynamicRuleResult", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class DynamicRuleResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string ManufacturerField;
        
        private string ProductField;
        
        private int StatusField;
        
        private string VersionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Manufacturer {
            get {
                return this.ManufacturerField;
            }
            set {
                if ((object.ReferenceEquals(this.ManufacturerField, value) != true)) {
                    this.ManufacturerField = value;
                    this.RaisePropertyChanged("Manufacturer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Product {
            get {
                return this.ProductField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductField, value) != true)) {
                    this.ProductField = value;
                    this.RaisePropertyChanged("Product");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Status {
            get {
                return this.StatusField;
            }
            set {
                if ((this.StatusField.Equals(value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Query", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class Query : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string NameField;
        
        private int Query_IdnField;
        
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
        public int Query_Idn {
            get {
                return this.Query_IdnField;
            }
            set {
                if ((this.Query_IdnField.Equals(value) != true)) {
                    this.Query_IdnField = value;
                    this.RaisePropertyChanged("Query_Idn");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentBehavior", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class AgentBehavior : object, SAM.Client.UI.ViewModel.ISearchObjectSummary, System.ComponentModel.INotifyPropertyChanged {
        
        private string ColumnOneField;
        
        private string ColumnTwoField;
        
        private string ColumnThreeField;
        
        private string ColumnFourField;
        
        private string ObjectNameField;
        
        private int ObjectIdnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnOne {
            get {
                return this.ColumnOneField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnOneField, value) != true)) {
                    this.ColumnOneField = value;
                    this.RaisePropertyChanged("ColumnOne");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnTwo {
            get {
                return this.ColumnTwoField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnTwoField, value) != true)) {
                    this.ColumnTwoField = value;
                    this.RaisePropertyChanged("ColumnTwo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnThree {
            get {
                return this.ColumnThreeField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnThreeField, value) != true)) {
                    this.ColumnThreeField = value;
                    this.RaisePropertyChanged("ColumnThree");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnFour {
            get {
                return this.ColumnFourField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnFourField, value) != true)) {
                    this.ColumnFourField = value;
                    this.RaisePropertyChanged("ColumnFour");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectName {
            get {
                return this.ObjectNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ObjectNameField, value) != true)) {
                    this.ObjectNameField = value;
                    this.RaisePropertyChanged("ObjectName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ObjectIdn {
            get {
                return this.ObjectIdnField;
            }
            set {
                if ((this.ObjectIdnField.Equals(value) != true)) {
                    this.ObjectIdnField = value;
                    this.RaisePropertyChanged("ObjectIdn");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Package", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class Package : object, SAM.Client.UI.ViewModel.ISearchObjectSummary, System.ComponentModel.INotifyPropertyChanged {
        
        private string ColumnOneField;
        
        private string ColumnTwoField;
        
        private string ColumnThreeField;
        
        private string ColumnFourField;
        
        private string ObjectNameField;
        
        private int ObjectIdnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnOne {
            get {
                return this.ColumnOneField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnOneField, value) != true)) {
                    this.ColumnOneField = value;
                    this.RaisePropertyChanged("ColumnOne");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnTwo {
            get {
                return this.ColumnTwoField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnTwoField, value) != true)) {
                    this.ColumnTwoField = value;
                    this.RaisePropertyChanged("ColumnTwo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnThree {
            get {
                return this.ColumnThreeField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnThreeField, value) != true)) {
                    this.ColumnThreeField = value;
                    this.RaisePropertyChanged("ColumnThree");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnFour {
            get {
                return this.ColumnFourField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnFourField, value) != true)) {
                    this.ColumnFourField = value;
                    this.RaisePropertyChanged("ColumnFour");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectName {
            get {
                return this.ObjectNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ObjectNameField, value) != true)) {
                    this.ObjectNameField = value;
                    this.RaisePropertyChanged("ObjectName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ObjectIdn {
            get {
                return this.ObjectIdnField;
            }
            set {
                if ((this.ObjectIdnField.Equals(value) != true)) {
                    this.ObjectIdnField = value;
                    this.RaisePropertyChanged("ObjectIdn");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="DeliveryMethod", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class DeliveryMethod : object, SAM.Client.UI.ViewModel.ISearchObjectSummary, System.ComponentModel.INotifyPropertyChanged {
        
        private string ColumnOneField;
        
        private string ColumnTwoField;
        
        private string ColumnThreeField;
        
        private string ColumnFourField;
        
        private string ObjectNameField;
        
        private int ObjectIdnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnOne {
            get {
                return this.ColumnOneField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnOneField, value) != true)) {
                    this.ColumnOneField = value;
                    this.RaisePropertyChanged("ColumnOne");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnTwo {
            get {
                return this.ColumnTwoField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnTwoField, value) != true)) {
                    this.ColumnTwoField = value;
                    this.RaisePropertyChanged("ColumnTwo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnThree {
            get {
                return this.ColumnThreeField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnThreeField, value) != true)) {
                    this.ColumnThreeField = value;
                    this.RaisePropertyChanged("ColumnThree");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnFour {
            get {
                return this.ColumnFourField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnFourField, value) != true)) {
                    this.ColumnFourField = value;
                    this.RaisePropertyChanged("ColumnFour");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectName {
            get {
                return this.ObjectNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ObjectNameField, value) != true)) {
                    this.ObjectNameField = value;
                    this.RaisePropertyChanged("ObjectName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ObjectIdn {
            get {
                return this.ObjectIdnField;
            }
            set {
                if ((this.ObjectIdnField.Equals(value) != true)) {
                    this.ObjectIdnField = value;
                    this.RaisePropertyChanged("ObjectIdn");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="PolicyTaskSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class PolicyTaskSummary : object, SAM.Client.UI.ViewModel.ISearchObjectSummary, System.ComponentModel.INotifyPropertyChanged {
        
        private string ColumnOneField;
        
        private string ColumnTwoField;
        
        private string ColumnThreeField;
        
        private string ColumnFourField;
        
        private string ObjectNameField;
        
        private int ObjectIdnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnOne {
            get {
                return this.ColumnOneField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnOneField, value) != true)) {
                    this.ColumnOneField = value;
                    this.RaisePropertyChanged("ColumnOne");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnTwo {
            get {
                return this.ColumnTwoField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnTwoField, value) != true)) {
                    this.ColumnTwoField = value;
                    this.RaisePropertyChanged("ColumnTwo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnThree {
            get {
                return this.ColumnThreeField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnThreeField, value) != true)) {
                    this.ColumnThreeField = value;
                    this.RaisePropertyChanged("ColumnThree");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnFour {
            get {
                return this.ColumnFourField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnFourField, value) != true)) {
                    this.ColumnFourField = value;
                    this.RaisePropertyChanged("ColumnFour");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectName {
            get {
                return this.ObjectNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ObjectNameField, value) != true)) {
                    this.ObjectNameField = value;
                    this.RaisePropertyChanged("ObjectName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ObjectIdn {
            get {
                return this.ObjectIdnField;
            }
            set {
                if ((this.ObjectIdnField.Equals(value) != true)) {
                    this.ObjectIdnField = value;
                    this.RaisePropertyChanged("ObjectIdn");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductGroupComputerDetails", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ProductGroupComputerDetails : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public partial class ProductSummary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<ProductSummary> ContainedProductsField;
        
        private int DADefinedField;
        
        private int DataSourceTypeField;
        
        private System.DateTime? DiscoveredField;
        
        private int? InstalledQtyField;
        
        private System.DateTime? LastUsedField;
        
        private int? LaunchCountField;
        
        private int? DalsalorProductField;
        
        private int? LicensedQtyField;
        
        private string ManufacturerNameField;
        
        private int? Manufacturer_IdnField;
        
        private int? MinutesUsedField;
        
        private int? NeverUsedQtyField;
        
        private int? NinetyDaysQtyField;
        
        private ProductSummary ParentProductField;
        
        private string ProductGUIDField;
        
        private string ProductNameField;
        
        private int? ProductStatusField;
        
        private string ProductVersionField;
        
        private int Product_IdnField;
        
        private int? ReclamationStatusField;
        
        private int? UnlicensedQtyField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<ProductSummary> ContainedProducts {
            get {
                return this.ContainedProductsField;
            }
            set {
                if ((object.ReferenceEquals(this.ContainedProductsField, value) != true)) {
                    this.ContainedProductsField = value;
                    this.RaisePropertyChanged("ContainedProducts");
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
        public int DataSourceType {
            get {
                return this.DataSourceTypeField;
            }
            set {
                if ((this.DataSourceTypeField.Equals(value) != true)) {
                    this.DataSourceTypeField = value;
                    this.RaisePropertyChanged("DataSourceType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime? Discovered {
            get {
                return this.DiscoveredField;
            }
            set {
                if ((this.DiscoveredField.Equals(value) != true)) {
                    this.DiscoveredField = value;
                    this.RaisePropertyChanged("Discovered");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? InstalledQty {
            get {
                return this.InstalledQtyField;
            }
            set {
                if ((this.InstalledQtyField.Equals(value) != true)) {
                    this.InstalledQtyField = value;
                    this.RaisePropertyChanged("InstalledQty");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime? LastUsed {
            get {
                return this.LastUsedField;
            }
            set {
                if ((this.LastUsedField.Equals(value) != true)) {
                    this.LastUsedField = value;
                    this.RaisePropertyChanged("LastUsed");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? LaunchCount {
            get {
                return this.LaunchCountField;
            }
            set {
                if ((this.LaunchCountField.Equals(value) != true)) {
                    this.LaunchCountField = value;
                    this.RaisePropertyChanged("LaunchCount");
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
        public int? LicensedQty {
            get {
                return this.LicensedQtyField;
            }
            set {
                if ((this.LicensedQtyField.Equals(value) != true)) {
                    this.LicensedQtyField = value;
                    this.RaisePropertyChanged("LicensedQty");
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
        public int? MinutesUsed {
            get {
                return this.MinutesUsedField;
            }
            set {
                if ((this.MinutesUsedField.Equals(value) != true)) {
                    this.MinutesUsedField = value;
                    this.RaisePropertyChanged("MinutesUsed");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? NeverUsedQty {
            get {
                return this.NeverUsedQtyField;
            }
            set {
                if ((this.NeverUsedQtyField.Equals(value) != true)) {
                    this.NeverUsedQtyField = value;
                    this.RaisePropertyChanged("NeverUsedQty");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? NinetyDaysQty {
            get {
                return this.NinetyDaysQtyField;
            }
            set {
                if ((this.NinetyDaysQtyField.Equals(value) != true)) {
                    this.NinetyDaysQtyField = value;
                    this.RaisePropertyChanged("NinetyDaysQty");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ProductSummary ParentProduct {
            get {
                return this.ParentProductField;
            }
            set {
                if ((object.ReferenceEquals(this.ParentProductField, value) != true)) {
                    this.ParentProductField = value;
                    this.RaisePropertyChanged("ParentProduct");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductGUID {
            get {
                return this.ProductGUIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductGUIDField, value) != true)) {
                    this.ProductGUIDField = value;
                    this.RaisePropertyChanged("ProductGUID");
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
        public int? ProductStatus {
            get {
                return this.ProductStatusField;
            }
            set {
                if ((this.ProductStatusField.Equals(value) != true)) {
                    this.ProductStatusField = value;
                    this.RaisePropertyChanged("ProductStatus");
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
        public int Product_Idn {
            get {
                return this.Product_IdnField;
            }
            set {
                if ((this.Product_IdnField.Equals(value) != true)) {
                    this.Product_IdnField = value;
                    this.RaisePropertyChanged("Product_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? ReclamationStatus {
            get {
                return this.ReclamationStatusField;
            }
            set {
                if ((this.ReclamationStatusField.Equals(value) != true)) {
                    this.ReclamationStatusField = value;
                    this.RaisePropertyChanged("ReclamationStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? UnlicensedQty {
            get {
                return this.UnlicensedQtyField;
            }
            set {
                if ((this.UnlicensedQtyField.Equals(value) != true)) {
                    this.UnlicensedQtyField = value;
                    this.RaisePropertyChanged("UnlicensedQty");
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
