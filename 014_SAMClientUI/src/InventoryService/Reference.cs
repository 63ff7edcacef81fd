namespace SAM.Client.UI.InventoryService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductSummaryDetail", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public class ProductSummaryDetail : object, System.ComponentModel.INotifyPropertyChanged, SAM.Client.UI.ViewModel.IDalsalorProductType {
        
        private System.Nullable<int> Computer_IdnField;

        private System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> ContainedProductsField;

        private int DADefinedField;

        private int DataSourceTypeField;

        private string DeviceNameField;

        private System.Nullable<System.DateTime> DiscoveredField;

        private System.Nullable<System.DateTime> EntryDateField;

        private System.Nullable<int> InstalledQtyField;

        private System.Nullable<System.DateTime> LastUsedField;

        private System.Nullable<int> LaunchCountField;

        private System.Nullable<int> DalsalorProductField;

        private string ManufacturerNameField;

        private System.Nullable<int> Manufacturer_IdnField;

        private System.Nullable<int> MinutesUsedField;

        private System.Nullable<int> NeverUsedQtyField;

        private System.Nullable<int> NinetyDaysQtyField;

        private ProductSummaryDetail ParentProductField;

        private string PrimaryOwnerField;

        private string ProductGUIDField;

        private string ProductNameField;

        private System.Nullable<int> ProductStatusField;

        private System.Nullable<int> ProductTypeField;

        private string ProductVersionField;

        private int Product_IdnField;

        private string SubProductTitleField;

        private string SubProductVersionField;

        private SAM.Client.UI.ViewModel.SortableNumberLetterString sortableProductName;

        private SAM.Client.UI.ViewModel.SortableNumberLetterString sortableVersion;

        private SAM.Client.UI.ViewModel.SortableNumberLetterString sortableDeviceName;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Computer_Idn {
            get {
                return this.Computer_IdnField;
            }
            set {
                if ((this.Computer_IdnField.Equals(value) != true)) {
                    this.Computer_IdnField = value;
                    this.RaisePropertyChanged("Computer_Idn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> ContainedProducts {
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
        public string DeviceName {
            get {
                return this.DeviceNameField;
            }
            set {
                if ((object.ReferenceEquals(this.DeviceNameField, value) != true)) {
                    this.DeviceNameField = value;
                    this.RaisePropertyChanged("DeviceName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> Discovered {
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
        public System.Nullable<System.DateTime> EntryDate {
            get {
                return this.EntryDateField;
            }
            set {
                if ((this.EntryDateField.Equals(value) != true)) {
                    this.EntryDateField = value;
                    this.RaisePropertyChanged("EntryDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> InstalledQty {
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
        public System.Nullable<System.DateTime> LastUsed {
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
        public System.Nullable<int> LaunchCount {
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
        public System.Nullable<int> DalsalorProduct {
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
        public System.Nullable<int> Manufacturer_Idn {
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
        public System.Nullable<int> MinutesUsed {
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
        public System.Nullable<int> NeverUsedQty {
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
        public System.Nullable<int> NinetyDaysQty {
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
        public ProductSummaryDetail ParentProduct {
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
        public string PrimaryOwner {
            get {
                return this.PrimaryOwnerField;
            }
            set {
                if ((object.ReferenceEquals(this.PrimaryOwnerField, value) != true)) {
                    this.PrimaryOwnerField = value;
                    this.RaisePropertyChanged("PrimaryOwner");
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
        public System.Nullable<int> ProductStatus {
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
        public System.Nullable<int> ProductType {
            get {
                return this.ProductTypeField;
            }
            set {
                if ((this.ProductTypeField.Equals(value) != true)) {
                    this.ProductTypeField = value;
                    this.RaisePropertyChanged("ProductType");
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
        public string SubProductTitle {
            get {
                return this.SubProductTitleField;
            }
            set {
                if ((object.ReferenceEquals(this.SubProductTitleField, value) != true)) {
                    this.SubProductTitleField = value;
                    this.RaisePropertyChanged("SubProductTitle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SubProductVersion {
            get {
                return this.SubProductVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.SubProductVersionField, value) != true)) {
                    this.SubProductVersionField = value;
                    this.RaisePropertyChanged("SubProductVersion");
                }
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        private static readonly SAM.Client.UI.Converters.DalsalorProductTypeConverter Converter = new SAM.Client.UI.Converters.DalsalorProductTypeConverter();

        public SAM.Client.UI.ViewModel.SortableNumberLetterString SortableProductName {
            get {
                return this.sortableProductName ?? (this.sortableProductName = new SAM.Client.UI.ViewModel.SortableNumberLetterString(this.ProductName));
            }
        }

        public SAM.Client.UI.ViewModel.SortableNumberLetterString SortableVersion {
            get {
                return this.sortableVersion ?? (this.sortableVersion = new SAM.Client.UI.ViewModel.SortableNumberLetterString(this.ProductVersion));
            }
        }

        public string SortableType {
            get {
                return (string)Converter.Convert(this, typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public SAM.Client.UI.ViewModel.SortableNumberLetterString SortableDeviceName {
            get {
                return this.sortableDeviceName ?? (this.sortableDeviceName = new SAM.Client.UI.ViewModel.SortableNumberLetterString(this.DeviceName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductSummariesFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class ProductSummariesFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool IncludeDataAnalyticsField;
        
        private bool IncludeDiscoveredField;
        
        private bool IncludeIgnoredField;
        
        private bool IncludeMonitoredField;
        
        private bool IncludeProductGroupsField;
        
        private bool IncludeWebProductsField;
        
        private string NotFilterField;
        
        private string ProductNameFilterField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IncludeDataAnalytics {
            get {
                return this.IncludeDataAnalyticsField;
            }
            set {
                if ((this.IncludeDataAnalyticsField.Equals(value) != true)) {
                    this.IncludeDataAnalyticsField = value;
                    this.RaisePropertyChanged("IncludeDataAnalytics");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IncludeDiscovered {
            get {
                return this.IncludeDiscoveredField;
            }
            set {
                if ((this.IncludeDiscoveredField.Equals(value) != true)) {
                    this.IncludeDiscoveredField = value;
                    this.RaisePropertyChanged("IncludeDiscovered");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IncludeIgnored {
            get {
                return this.IncludeIgnoredField;
            }
            set {
                if ((this.IncludeIgnoredField.Equals(value) != true)) {
                    this.IncludeIgnoredField = value;
                    this.RaisePropertyChanged("IncludeIgnored");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IncludeMonitored {
            get {
                return this.IncludeMonitoredField;
            }
            set {
                if ((this.IncludeMonitoredField.Equals(value) != true)) {
                    this.IncludeMonitoredField = value;
                    this.RaisePropertyChanged("IncludeMonitored");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IncludeProductGroups {
            get {
                return this.IncludeProductGroupsField;
            }
            set {
                if ((this.IncludeProductGroupsField.Equals(value) != true)) {
                    this.IncludeProductGroupsField = value;
                    this.RaisePropertyChanged("IncludeProductGroups");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IncludeWebProducts {
            get {
                return this.IncludeWebProductsField;
            }
            set {
                if ((this.IncludeWebProductsField.Equals(value) != true)) {
                    this.IncludeWebProductsField = value;
                    this.RaisePropertyChanged("IncludeWebProducts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NotFilter {
            get {
                return this.NotFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.NotFilterField, value) != true)) {
                    this.NotFilterField = value;
                    this.RaisePropertyChanged("NotFilter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductNameFilter {
            get {
                return this.ProductNameFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductNameFilterField, value) != true)) {
                    this.ProductNameFilterField = value;
                    this.RaisePropertyChanged("ProductNameFilter");
                }
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="InventoryFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class InventoryFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ComputerGroupFilter ComputerGroupFilterField;
        
        private ManufacturerFilter ManufacturerFilterField;
        
        private ProductFilter ProductFilterField;
        
        private ProductStatusFilter ProductStatusFilterField;
        
        private string TextFilterField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComputerGroupFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class ComputerGroupFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<int> ComputerGroupIdsField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ManufacturerFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class ManufacturerFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<int> ManufacturerIdsField;
        
        private System.Collections.ObjectModel.ObservableCollection<string> ManufacturerNamesField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class ProductFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.ObjectModel.ObservableCollection<int> ProductIdsField;
        
        private System.Collections.ObjectModel.ObservableCollection<string> ProductNamesField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductStatusFilter", Namespace="http://www.cyvivia.com/SAM")]
    public class ProductStatusFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool ShowDiscoveredField;
        
        private bool ShowHiddenField;
        
        private bool ShowIgnoredField;
        
        private bool ShowMonitoredField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
