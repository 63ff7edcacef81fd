namespace SAM.Client.UI.InventoryService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public class ProductSummary : object, System.ComponentModel.INotifyPropertyChanged, SAM.Client.UI.ViewModel.IDalsalorProductType {
        
        private SAM.Client.UI.ViewModel.SortableNumberLetterString sortableProductName;
        
        private SAM.Client.UI.ViewModel.SortableNumberLetterString sortableVersion;
        
        private System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.InventoryService.ProductSummary> ContainedProductsField;
        
        private int DADefinedField;
        
        private int DataSourceTypeField;
        
        private System.Nullable<System.DateTime> DiscoveredField;
        
        private System.Nullable<int> InstalledQtyField;
        
        private System.Nullable<System.DateTime> LastUsedField;
        
        private System.Nullable<int> LaunchCountField;
        
        private System.Nullable<int> DalsalorProductField;
        
        private System.Nullable<int> LicensedQtyField;
        
        private string ManufacturerNameField;
        
        private System.Nullable<int> Manufacturer_IdnField;
        
        private System.Nullable<int> MinutesUsedField;
        
        private System.Nullable<int> NeverUsedQtyField;
        
        private System.Nullable<int> NinetyDaysQtyField;
        
        private SAM.Client.UI.InventoryService.ProductSummary ParentProductField;
        
        private string ProductGUIDField;
        
        private string ProductNameField;
        
        private System.Nullable<int> ProductStatusField;
        
        private string ProductVersionField;
        
        private int Product_IdnField;
        
        private System.Nullable<int> ReclamationStatusField;
        
        private System.Nullable<int> UnlicensedQtyField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.InventoryService.ProductSummary> ContainedProducts {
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
        public System.Nullable<int> LicensedQty {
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
        public SAM.Client.UI.InventoryService.ProductSummary ParentProduct {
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
        public System.Nullable<int> ReclamationStatus {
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
        public System.Nullable<int> UnlicensedQty {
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
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Gets a sortable <see cref="SAM.Client.UI.ViewModel.SortableNumberLetterString"/> reflecting the
        /// product summary's ProductName value.
        /// </summary>
        public SAM.Client.UI.ViewModel.SortableNumberLetterString SortableProductName {
            get {
                return this.sortableProductName ??
                       (this.sortableProductName =
                        new SAM.Client.UI.ViewModel.SortableNumberLetterString(this.ProductName));
            }
        }

        /// <summary>
        /// Gets a sortable <see cref="SAM.Client.UI.ViewModel.SortableNumberLetterString"/> reflecting the
        /// product summary's ProductVersion value.
        /// </summary>
        public SAM.Client.UI.ViewModel.SortableNumberLetterString SortableVersion {
            get {
                return this.sortableVersion ??
                       (this.sortableVersion =
                        new SAM.Client.UI.ViewModel.SortableNumberLetterString(this.ProductVersion));
            }
        }

        /// <summary>
        /// Gets the text of the calculated product type, used for sorting.
        /// </summary>
        public string SortableType {
            get {
                return (string) ProductSummary.Converter.Convert(this, typeof (string), null,
                                                                System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        private static readonly SAM.Client.UI.Converters.DalsalorProductTypeConverter Converter =
            new SAM.Client.UI.Converters.DalsalorProductTypeConverter();

    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UnlicensedProductSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public class UnlicensedProductSummary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int ComputerGroup_IdnField;
        
        private System.Nullable<int> InstalledQtyField;
        
        private System.Nullable<int> Manufacturer_IdnField;
        
        private string ProductNameField;
        
        private System.Nullable<int> ProductStatusField;
        
        private string ProductVersionField;
        
        private int Product_IdnField;
        
        private double TotalValueField;
        
        private double UnitPriceField;
        
        private System.Nullable<int> UnlicensedInstallationsField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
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
        public double TotalValue {
            get {
                return this.TotalValueField;
            }
            set {
                if ((this.TotalValueField.Equals(value) != true)) {
                    this.TotalValueField = value;
                    this.RaisePropertyChanged("TotalValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double UnitPrice {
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
        public System.Nullable<int> UnlicensedInstallations {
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
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotUsedProductSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business.DAL")]
    public class NotUsedProductSummary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SAM.Client.UI.InventoryService.ProductSummaryDetail ProductSummaryField;
        
        private double TotalValueField;
        
        private double UnitPriceField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SAM.Client.UI.InventoryService.ProductSummaryDetail ProductSummary {
            get {
                return this.ProductSummaryField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductSummaryField, value) != true)) {
                    this.ProductSummaryField = value;
                    this.RaisePropertyChanged("ProductSummary");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double TotalValue {
            get {
                return this.TotalValueField;
            }
            set {
                if ((this.TotalValueField.Equals(value) != true)) {
                    this.TotalValueField = value;
                    this.RaisePropertyChanged("TotalValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double UnitPrice {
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
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UnusedProductByTimeFrame", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public class UnusedProductByTimeFrame : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> NumberOf31To60DaysField;
        
        private System.Nullable<int> NumberOf61To90DaysField;
        
        private System.Nullable<int> NumberOfBeyond90DaysField;
        
        private System.Nullable<int> NumberOfNeverUsedField;
        
        private string ProductNameField;
        
        private string ProductVersionField;
        
        private int Product_IdnField;
        
        private System.Nullable<int> TotalUnusedField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> NumberOf31To60Days {
            get {
                return this.NumberOf31To60DaysField;
            }
            set {
                if ((this.NumberOf31To60DaysField.Equals(value) != true)) {
                    this.NumberOf31To60DaysField = value;
                    this.RaisePropertyChanged("NumberOf31To60Days");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> NumberOf61To90Days {
            get {
                return this.NumberOf61To90DaysField;
            }
            set {
                if ((this.NumberOf61To90DaysField.Equals(value) != true)) {
                    this.NumberOf61To90DaysField = value;
                    this.RaisePropertyChanged("NumberOf61To90Days");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> NumberOfBeyond90Days {
            get {
                return this.NumberOfBeyond90DaysField;
            }
            set {
                if ((this.NumberOfBeyond90DaysField.Equals(value) != true)) {
                    this.NumberOfBeyond90DaysField = value;
                    this.RaisePropertyChanged("NumberOfBeyond90Days");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> NumberOfNeverUsed {
            get {
                return this.NumberOfNeverUsedField;
            }
            set {
                if ((this.NumberOfNeverUsedField.Equals(value) != true)) {
                    this.NumberOfNeverUsedField = value;
                    this.RaisePropertyChanged("NumberOfNeverUsed");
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
        public System.Nullable<int> TotalUnused {
            get {
                return this.TotalUnusedField;
            }
            set {
                if ((this.TotalUnusedField.Equals(value) != true)) {
                    this.TotalUnusedField = value;
                    this.RaisePropertyChanged("TotalUnused");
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductAllocationStatus", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business")]
    public class ProductAllocationStatus : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> AllocationsField;
        
        private System.Nullable<int> ChargebackField;
        
        private int ComputerGroup_idnField;
        
        private System.Nullable<int> InstalledField;
        
        private System.Nullable<int> DALSALORProductField;
        
        private string ManufacturerNameField;
        
        private System.Nullable<int> Manufacturer_IdnField;
        
        private int ProductAllocation_idnField;
        
        private string ProductNameField;
        
        private string ProductVersionField;
        
        private int Product_idnField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Allocations {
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
        public System.Nullable<int> Chargeback {
            get {
                return this.ChargebackField;
            }
            set {
                if ((this.ChargebackField.Equals(value) != true)) {
                    this.ChargebackField = value;
                    this.RaisePropertyChanged("Chargeback");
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
        public System.Nullable<int> Installed {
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
        public System.Nullable<int> DALSALORProduct {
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
        public int ProductAllocation_idn {
            get {
                return this.ProductAllocation_idnField;
            }
            set {
                if ((this.ProductAllocation_idnField.Equals(value) != true)) {
                    this.ProductAllocation_idnField = value;
                    this.RaisePropertyChanged("ProductAllocation_idn");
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
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Gets, sets the <see cref="ProductAllocationStatus"/> Chargeback property as a ratio
        /// (result needs to be converted as a percentage in a UI)
        /// </summary>
        public double? ChargebackAmount { 
          get
	      {
              return Chargeback.HasValue? Chargeback.Value / 100.0 : (double?)null;
	      }
          set
	      {
              Chargeback = value.HasValue? (int)System.Math.Round(value.Value * 100) : (int?)null ;
	      }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComputerGroupAllocationsFilter", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business.Filters")]
    public class ComputerGroupAllocationsFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool ExcludeProductsWithNoInstallationsOrAllocationsField;
        
        private bool IncludeChildProductAllocationsField;
        
        private int ProductIdField;
        
        private string ProductNameSearchStringField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExcludeProductsWithNoInstallationsOrAllocations {
            get {
                return this.ExcludeProductsWithNoInstallationsOrAllocationsField;
            }
            set {
                if ((this.ExcludeProductsWithNoInstallationsOrAllocationsField.Equals(value) != true)) {
                    this.ExcludeProductsWithNoInstallationsOrAllocationsField = value;
                    this.RaisePropertyChanged("ExcludeProductsWithNoInstallationsOrAllocations");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IncludeChildProductAllocations {
            get {
                return this.IncludeChildProductAllocationsField;
            }
            set {
                if ((this.IncludeChildProductAllocationsField.Equals(value) != true)) {
                    this.IncludeChildProductAllocationsField = value;
                    this.RaisePropertyChanged("IncludeChildProductAllocations");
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
        public string ProductNameSearchString {
            get {
                return this.ProductNameSearchStringField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductNameSearchStringField, value) != true)) {
                    this.ProductNameSearchStringField = value;
                    this.RaisePropertyChanged("ProductNameSearchString");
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
