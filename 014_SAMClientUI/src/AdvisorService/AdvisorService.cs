namespace SAM.Client.UI.AdvisorService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotUsedProductSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Analysis.DataAccess.AdvisorTab")]
    [System.SerializableAttribute()]
    public partial class NotUsedProductSummary : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double AveragePriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ConsumersHigherVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ConsumersLowerVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double DowngradePotentialField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long EntitlementIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EntitlementNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EntitlementTypeIDNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasUnitPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IncludeToOptimalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IncrementalIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> LicensesCountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> LicensesForAssignPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> LicensesForAssignQuantityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PerUnitCostField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ProductIdnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double TotalPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> UsersHigherVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> UsersLowerVersionField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double AveragePrice {
            get {
                return this.AveragePriceField;
            }
            set {
                if ((this.AveragePriceField.Equals(value) != true)) {
                    this.AveragePriceField = value;
                    this.RaisePropertyChanged("AveragePrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ConsumersHigherVersion {
            get {
                return this.ConsumersHigherVersionField;
            }
            set {
                if ((this.ConsumersHigherVersionField.Equals(value) != true)) {
                    this.ConsumersHigherVersionField = value;
                    this.RaisePropertyChanged("ConsumersHigherVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ConsumersLowerVersion {
            get {
                return this.ConsumersLowerVersionField;
            }
            set {
                if ((this.ConsumersLowerVersionField.Equals(value) != true)) {
                    this.ConsumersLowerVersionField = value;
                    this.RaisePropertyChanged("ConsumersLowerVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double DowngradePotential {
            get {
                return this.DowngradePotentialField;
            }
            set {
                if ((this.DowngradePotentialField.Equals(value) != true)) {
                    this.DowngradePotentialField = value;
                    this.RaisePropertyChanged("DowngradePotential");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long EntitlementId {
            get {
                return this.EntitlementIdField;
            }
            set {
                if ((this.EntitlementIdField.Equals(value) != true)) {
                    this.EntitlementIdField = value;
                    this.RaisePropertyChanged("EntitlementId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EntitlementName {
            get {
                return this.EntitlementNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EntitlementNameField, value) != true)) {
                    this.EntitlementNameField = value;
                    this.RaisePropertyChanged("EntitlementName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EntitlementTypeIDN {
            get {
                return this.EntitlementTypeIDNField;
            }
            set {
                if ((this.EntitlementTypeIDNField.Equals(value) != true)) {
                    this.EntitlementTypeIDNField = value;
                    this.RaisePropertyChanged("EntitlementTypeIDN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasUnitPrice {
            get {
                return this.HasUnitPriceField;
            }
            set {
                if ((this.HasUnitPriceField.Equals(value) != true)) {
                    this.HasUnitPriceField = value;
                    this.RaisePropertyChanged("HasUnitPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IncludeToOptimal {
            get {
                return this.IncludeToOptimalField;
            }
            set {
                if ((this.IncludeToOptimalField.Equals(value) != true)) {
                    this.IncludeToOptimalField = value;
                    this.RaisePropertyChanged("IncludeToOptimal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IncrementalId {
            get {
                return this.IncrementalIdField;
            }
            set {
                if ((this.IncrementalIdField.Equals(value) != true)) {
                    this.IncrementalIdField = value;
                    this.RaisePropertyChanged("IncrementalId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> LicensesCount {
            get {
                return this.LicensesCountField;
            }
            set {
                if ((this.LicensesCountField.Equals(value) != true)) {
                    this.LicensesCountField = value;
                    this.RaisePropertyChanged("LicensesCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> LicensesForAssignPrice {
            get {
                return this.LicensesForAssignPriceField;
            }
            set {
                if ((this.LicensesForAssignPriceField.Equals(value) != true)) {
                    this.LicensesForAssignPriceField = value;
                    this.RaisePropertyChanged("LicensesForAssignPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> LicensesForAssignQuantity {
            get {
                return this.LicensesForAssignQuantityField;
            }
            set {
                if ((this.LicensesForAssignQuantityField.Equals(value) != true)) {
                    this.LicensesForAssignQuantityField = value;
                    this.RaisePropertyChanged("LicensesForAssignQuantity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PerUnitCost {
            get {
                return this.PerUnitCostField;
            }
            set {
                if ((this.PerUnitCostField.Equals(value) != true)) {
                    this.PerUnitCostField = value;
                    this.RaisePropertyChanged("PerUnitCost");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductIdn {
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
        public double TotalPrice {
            get {
                return this.TotalPriceField;
            }
            set {
                if ((this.TotalPriceField.Equals(value) != true)) {
                    this.TotalPriceField = value;
                    this.RaisePropertyChanged("TotalPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> UsersHigherVersion {
            get {
                return this.UsersHigherVersionField;
            }
            set {
                if ((this.UsersHigherVersionField.Equals(value) != true)) {
                    this.UsersHigherVersionField = value;
                    this.RaisePropertyChanged("UsersHigherVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> UsersLowerVersion {
            get {
                return this.UsersLowerVersionField;
            }
            set {
                if ((this.UsersLowerVersionField.Equals(value) != true)) {
                    this.UsersLowerVersionField = value;
                    this.RaisePropertyChanged("UsersLowerVersion");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="UnlicensedProductSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Analysis.DataAccess.AdvisorTab")]
    [System.SerializableAttribute()]
    public partial class UnlicensedProductSummary : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IncrementalIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ProductIdnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UnlicensedProductsField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IncrementalId {
            get {
                return this.IncrementalIdField;
            }
            set {
                if ((this.IncrementalIdField.Equals(value) != true)) {
                    this.IncrementalIdField = value;
                    this.RaisePropertyChanged("IncrementalId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductIdn {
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
        public int UnlicensedProducts {
            get {
                return this.UnlicensedProductsField;
            }
            set {
                if ((this.UnlicensedProductsField.Equals(value) != true)) {
                    this.UnlicensedProductsField = value;
                    this.RaisePropertyChanged("UnlicensedProducts");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="AuditFlag", Namespace="http://schemas.datacontract.org/2004/07/SAM.Analysis.DataAccess.AdvisorTab")]
    [System.SerializableAttribute()]
    public partial class AuditFlag : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuditFlagNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CountProductsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.ObjectModel.ObservableCollection<ProductSummary> ProductsField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AuditFlagName {
            get {
                return this.AuditFlagNameField;
            }
            set {
                if ((object.ReferenceEquals(this.AuditFlagNameField, value) != true)) {
                    this.AuditFlagNameField = value;
                    this.RaisePropertyChanged("AuditFlagName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CountProducts {
            get {
                return this.CountProductsField;
            }
            set {
                if ((this.CountProductsField.Equals(value) != true)) {
                    this.CountProductsField = value;
                    this.RaisePropertyChanged("CountProducts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<ProductSummary> Products {
            get {
                return this.ProductsField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductsField, value) != true)) {
                    this.ProductsField = value;
                    this.RaisePropertyChanged("Products");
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
    
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AuditFlag))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductSummary", Namespace="http://schemas.datacontract.org/2004/07/SAM.Analysis.DataAccess.AdvisorTab")]
    [System.SerializableAttribute()]
    public partial class ProductSummary : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> CostField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IncrementalIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> LicensesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ProductIdnField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> Cost {
            get {
                return this.CostField;
            }
            set {
                if ((this.CostField.Equals(value) != true)) {
                    this.CostField = value;
                    this.RaisePropertyChanged("Cost");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IncrementalId {
            get {
                return this.IncrementalIdField;
            }
            set {
                if ((this.IncrementalIdField.Equals(value) != true)) {
                    this.IncrementalIdField = value;
                    this.RaisePropertyChanged("IncrementalId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Licenses {
            get {
                return this.LicensesField;
            }
            set {
                if ((this.LicensesField.Equals(value) != true)) {
                    this.LicensesField = value;
                    this.RaisePropertyChanged("Licenses");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductIdn {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SLM_SoftwareLicense", Namespace="http://schemas.datacontract.org/2004/07/SAM.Analysis.DataAccess.AdvisorTab")]
    [System.SerializableAttribute()]
    public partial class SLM_SoftwareLicense : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double BuyPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CalculateAsManufacturerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CommentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<double> ConsolidatedPurchasesTotalCostField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CostCenterField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CreationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double CurrentPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DistinctCoreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EffectiveWeightUnitIDNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double EstimatedPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> InstallationsPurchaseDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int InstalledCoreField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LicenseTypeIDNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> LicensedQuantityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ManufacturersPurchaseOrderField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ManufacturersPurchaseOrderIDNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool PackageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PackageCostField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PackageDivisionIDNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PackageMultiplyValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PackageWeightUnitIDNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PriceLevelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double ProductDiscountPercentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ProductToComputerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PurchasesTotalCostField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RenewalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double SelectedPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double UnitCostField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UnmanagedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> UnmanagedSummField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UpDowngradeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UpgradeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WeightNumeratorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int WeightNumeratorUnitIDNField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> WithDependenciesCountField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double BuyPrice {
            get {
                return this.BuyPriceField;
            }
            set {
                if ((this.BuyPriceField.Equals(value) != true)) {
                    this.BuyPriceField = value;
                    this.RaisePropertyChanged("BuyPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CalculateAsManufacturer {
            get {
                return this.CalculateAsManufacturerField;
            }
            set {
                if ((this.CalculateAsManufacturerField.Equals(value) != true)) {
                    this.CalculateAsManufacturerField = value;
                    this.RaisePropertyChanged("CalculateAsManufacturer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Comment {
            get {
                return this.CommentField;
            }
            set {
                if ((object.ReferenceEquals(this.CommentField, value) != true)) {
                    this.CommentField = value;
                    this.RaisePropertyChanged("Comment");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<double> ConsolidatedPurchasesTotalCost {
            get {
                return this.ConsolidatedPurchasesTotalCostField;
            }
            set {
                if ((this.ConsolidatedPurchasesTotalCostField.Equals(value) != true)) {
                    this.ConsolidatedPurchasesTotalCostField = value;
                    this.RaisePropertyChanged("ConsolidatedPurchasesTotalCost");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CostCenter {
            get {
                return this.CostCenterField;
            }
            set {
                if ((this.CostCenterField.Equals(value) != true)) {
                    this.CostCenterField = value;
                    this.RaisePropertyChanged("CostCenter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Creation {
            get {
                return this.CreationField;
            }
            set {
                if ((object.ReferenceEquals(this.CreationField, value) != true)) {
                    this.CreationField = value;
                    this.RaisePropertyChanged("Creation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double CurrentPrice {
            get {
                return this.CurrentPriceField;
            }
            set {
                if ((this.CurrentPriceField.Equals(value) != true)) {
                    this.CurrentPriceField = value;
                    this.RaisePropertyChanged("CurrentPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DistinctCore {
            get {
                return this.DistinctCoreField;
            }
            set {
                if ((this.DistinctCoreField.Equals(value) != true)) {
                    this.DistinctCoreField = value;
                    this.RaisePropertyChanged("DistinctCore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EffectiveWeightUnitIDN {
            get {
                return this.EffectiveWeightUnitIDNField;
            }
            set {
                if ((this.EffectiveWeightUnitIDNField.Equals(value) != true)) {
                    this.EffectiveWeightUnitIDNField = value;
                    this.RaisePropertyChanged("EffectiveWeightUnitIDN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double EstimatedPrice {
            get {
                return this.EstimatedPriceField;
            }
            set {
                if ((this.EstimatedPriceField.Equals(value) != true)) {
                    this.EstimatedPriceField = value;
                    this.RaisePropertyChanged("EstimatedPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> InstallationsPurchaseDate {
            get {
                return this.InstallationsPurchaseDateField;
            }
            set {
                if ((this.InstallationsPurchaseDateField.Equals(value) != true)) {
                    this.InstallationsPurchaseDateField = value;
                    this.RaisePropertyChanged("InstallationsPurchaseDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int InstalledCore {
            get {
                return this.InstalledCoreField;
            }
            set {
                if ((this.InstalledCoreField.Equals(value) != true)) {
                    this.InstalledCoreField = value;
                    this.RaisePropertyChanged("InstalledCore");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LicenseTypeIDN {
            get {
                return this.LicenseTypeIDNField;
            }
            set {
                if ((this.LicenseTypeIDNField.Equals(value) != true)) {
                    this.LicenseTypeIDNField = value;
                    this.RaisePropertyChanged("LicenseTypeIDN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> LicensedQuantity {
            get {
                return this.LicensedQuantityField;
            }
            set {
                if ((this.LicensedQuantityField.Equals(value) != true)) {
                    this.LicensedQuantityField = value;
                    this.RaisePropertyChanged("LicensedQuantity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManufacturersPurchaseOrder {
            get {
                return this.ManufacturersPurchaseOrderField;
            }
            set {
                if ((object.ReferenceEquals(this.ManufacturersPurchaseOrderField, value) != true)) {
                    this.ManufacturersPurchaseOrderField = value;
                    this.RaisePropertyChanged("ManufacturersPurchaseOrder");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ManufacturersPurchaseOrderIDN {
            get {
                return this.ManufacturersPurchaseOrderIDNField;
            }
            set {
                if ((this.ManufacturersPurchaseOrderIDNField.Equals(value) != true)) {
                    this.ManufacturersPurchaseOrderIDNField = value;
                    this.RaisePropertyChanged("ManufacturersPurchaseOrderIDN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Package {
            get {
                return this.PackageField;
            }
            set {
                if ((this.PackageField.Equals(value) != true)) {
                    this.PackageField = value;
                    this.RaisePropertyChanged("Package");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PackageCost {
            get {
                return this.PackageCostField;
            }
            set {
                if ((this.PackageCostField.Equals(value) != true)) {
                    this.PackageCostField = value;
                    this.RaisePropertyChanged("PackageCost");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PackageDivisionIDN {
            get {
                return this.PackageDivisionIDNField;
            }
            set {
                if ((this.PackageDivisionIDNField.Equals(value) != true)) {
                    this.PackageDivisionIDNField = value;
                    this.RaisePropertyChanged("PackageDivisionIDN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PackageMultiplyValue {
            get {
                return this.PackageMultiplyValueField;
            }
            set {
                if ((this.PackageMultiplyValueField.Equals(value) != true)) {
                    this.PackageMultiplyValueField = value;
                    this.RaisePropertyChanged("PackageMultiplyValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PackageWeightUnitIDN {
            get {
                return this.PackageWeightUnitIDNField;
            }
            set {
                if ((this.PackageWeightUnitIDNField.Equals(value) != true)) {
                    this.PackageWeightUnitIDNField = value;
                    this.RaisePropertyChanged("PackageWeightUnitIDN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> PriceLevel {
            get {
                return this.PriceLevelField;
            }
            set {
                if ((this.PriceLevelField.Equals(value) != true)) {
                    this.PriceLevelField = value;
                    this.RaisePropertyChanged("PriceLevel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double ProductDiscountPercent {
            get {
                return this.ProductDiscountPercentField;
            }
            set {
                if ((this.ProductDiscountPercentField.Equals(value) != true)) {
                    this.ProductDiscountPercentField = value;
                    this.RaisePropertyChanged("ProductDiscountPercent");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ProductToComputer {
            get {
                return this.ProductToComputerField;
            }
            set {
                if ((this.ProductToComputerField.Equals(value) != true)) {
                    this.ProductToComputerField = value;
                    this.RaisePropertyChanged("ProductToComputer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double PurchasesTotalCost {
            get {
                return this.PurchasesTotalCostField;
            }
            set {
                if ((this.PurchasesTotalCostField.Equals(value) != true)) {
                    this.PurchasesTotalCostField = value;
                    this.RaisePropertyChanged("PurchasesTotalCost");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Renewal {
            get {
                return this.RenewalField;
            }
            set {
                if ((this.RenewalField.Equals(value) != true)) {
                    this.RenewalField = value;
                    this.RaisePropertyChanged("Renewal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double SelectedPrice {
            get {
                return this.SelectedPriceField;
            }
            set {
                if ((this.SelectedPriceField.Equals(value) != true)) {
                    this.SelectedPriceField = value;
                    this.RaisePropertyChanged("SelectedPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double UnitCost {
            get {
                return this.UnitCostField;
            }
            set {
                if ((this.UnitCostField.Equals(value) != true)) {
                    this.UnitCostField = value;
                    this.RaisePropertyChanged("UnitCost");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Unmanaged {
            get {
                return this.UnmanagedField;
            }
            set {
                if ((this.UnmanagedField.Equals(value) != true)) {
                    this.UnmanagedField = value;
                    this.RaisePropertyChanged("Unmanaged");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> UnmanagedSumm {
            get {
                return this.UnmanagedSummField;
            }
            set {
                if ((this.UnmanagedSummField.Equals(value) != true)) {
                    this.UnmanagedSummField = value;
                    this.RaisePropertyChanged("UnmanagedSumm");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UpDowngrade {
            get {
                return this.UpDowngradeField;
            }
            set {
                if ((this.UpDowngradeField.Equals(value) != true)) {
                    this.UpDowngradeField = value;
                    this.RaisePropertyChanged("UpDowngrade");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Upgrade {
            get {
                return this.UpgradeField;
            }
            set {
                if ((this.UpgradeField.Equals(value) != true)) {
                    this.UpgradeField = value;
                    this.RaisePropertyChanged("Upgrade");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WeightNumerator {
            get {
                return this.WeightNumeratorField;
            }
            set {
                if ((this.WeightNumeratorField.Equals(value) != true)) {
                    this.WeightNumeratorField = value;
                    this.RaisePropertyChanged("WeightNumerator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WeightNumeratorUnitIDN {
            get {
                return this.WeightNumeratorUnitIDNField;
            }
            set {
                if ((this.WeightNumeratorUnitIDNField.Equals(value) != true)) {
                    this.WeightNumeratorUnitIDNField = value;
                    this.RaisePropertyChanged("WeightNumeratorUnitIDN");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> WithDependenciesCount {
            get {
                return this.WithDependenciesCountField;
            }
            set {
                if ((this.WithDependenciesCountField.Equals(value) != true)) {
                    this.WithDependenciesCountField = value;
                    this.RaisePropertyChanged("WithDependenciesCount");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="UnitPriceDetails", Namespace="http://schemas.datacontract.org/2004/07/SAM.Analysis.DataAccess.AdvisorTab")]
    [System.SerializableAttribute()]
    public partial class UnitPriceDetails : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double AveragePriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double MaxPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double MinPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double UserPriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UserPriceLevelField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double AveragePrice {
            get {
                return this.AveragePriceField;
            }
            set {
                if ((this.AveragePriceField.Equals(value) != true)) {
                    this.AveragePriceField = value;
                    this.RaisePropertyChanged("AveragePrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double MaxPrice {
            get {
                return this.MaxPriceField;
            }
            set {
                if ((this.MaxPriceField.Equals(value) != true)) {
                    this.MaxPriceField = value;
                    this.RaisePropertyChanged("MaxPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double MinPrice {
            get {
                return this.MinPriceField;
            }
            set {
                if ((this.MinPriceField.Equals(value) != true)) {
                    this.MinPriceField = value;
                    this.RaisePropertyChanged("MinPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double UserPrice {
            get {
                return this.UserPriceField;
            }
            set {
                if ((this.UserPriceField.Equals(value) != true)) {
                    this.UserPriceField = value;
                    this.RaisePropertyChanged("UserPrice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UserPriceLevel {
            get {
                return this.UserPriceLevelField;
            }
            set {
                if ((this.UserPriceLevelField.Equals(value) != true)) {
                    this.UserPriceLevelField = value;
                    this.RaisePropertyChanged("UserPriceLevel");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="DowngradePriceDetails", Namespace="http://schemas.datacontract.org/2004/07/SAM.Analysis.DataAccess.AdvisorTab")]
    [System.SerializableAttribute()]
    public partial class DowngradePriceDetails : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int HigherVersionProductIdnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ProductSummary HigherVersionProductSummaryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double PriceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UsersAtCurrentVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ValidatedUsersAtCurrentVersionField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int HigherVersionProductIdn {
            get {
                return this.HigherVersionProductIdnField;
            }
            set {
                if ((this.HigherVersionProductIdnField.Equals(value) != true)) {
                    this.HigherVersionProductIdnField = value;
                    this.RaisePropertyChanged("HigherVersionProductIdn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ProductSummary HigherVersionProductSummary {
            get {
                return this.HigherVersionProductSummaryField;
            }
            set {
                if ((object.ReferenceEquals(this.HigherVersionProductSummaryField, value) != true)) {
                    this.HigherVersionProductSummaryField = value;
                    this.RaisePropertyChanged("HigherVersionProductSummary");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Price {
            get {
                return this.PriceField;
            }
            set {
                if ((this.PriceField.Equals(value) != true)) {
                    this.PriceField = value;
                    this.RaisePropertyChanged("Price");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UsersAtCurrentVersion {
            get {
                return this.UsersAtCurrentVersionField;
            }
            set {
                if ((this.UsersAtCurrentVersionField.Equals(value) != true)) {
                    this.UsersAtCurrentVersionField = value;
                    this.RaisePropertyChanged("UsersAtCurrentVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ValidatedUsersAtCurrentVersion {
            get {
                return this.ValidatedUsersAtCurrentVersionField;
            }
            set {
                if ((this.ValidatedUsersAtCurrentVersionField.Equals(value) != true)) {
                    this.ValidatedUsersAtCurrentVersionField = value;
                    this.RaisePropertyChanged("ValidatedUsersAtCurrentVersion");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="AdvisorService.IAdvisorService")]
    public interface IAdvisorService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetEstimatedDowngradeSavings", ReplyAction="http://tempuri.org/IAdvisorService/GetEstimatedDowngradeSavingsResponse")]
        System.IAsyncResult BeginGetEstimatedDowngradeSavings(System.AsyncCallback callback, object asyncState);
        
        double EndGetEstimatedDowngradeSavings(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetEstimatedUnusedSavings", ReplyAction="http://tempuri.org/IAdvisorService/GetEstimatedUnusedSavingsResponse")]
        System.IAsyncResult BeginGetEstimatedUnusedSavings(System.AsyncCallback callback, object asyncState);
        
        double EndGetEstimatedUnusedSavings(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetEstimatedUnusedOpportunity", ReplyAction="http://tempuri.org/IAdvisorService/GetEstimatedUnusedOpportunityResponse")]
        System.IAsyncResult BeginGetEstimatedUnusedOpportunity(System.AsyncCallback callback, object asyncState);
        
        int EndGetEstimatedUnusedOpportunity(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetEstimatedDowngradeOpportunity", ReplyAction="http://tempuri.org/IAdvisorService/GetEstimatedDowngradeOpportunityRespon" +
            "se")]
        System.IAsyncResult BeginGetEstimatedDowngradeOpportunity(System.AsyncCallback callback, object asyncState);
        
        int EndGetEstimatedDowngradeOpportunity(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetAllUnusedProducts", ReplyAction="http://tempuri.org/IAdvisorService/GetAllUnusedProductsResponse")]
        System.IAsyncResult BeginGetAllUnusedProducts(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> EndGetAllUnusedProducts(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetUnlicensedProducts", ReplyAction="http://tempuri.org/IAdvisorService/GetUnlicensedProductsResponse")]
        System.IAsyncResult BeginGetUnlicensedProducts(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> EndGetUnlicensedProducts(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetTotalEstimatedComplianceCost", ReplyAction="http://tempuri.org/IAdvisorService/GetTotalEstimatedComplianceCostResponse")]
        System.IAsyncResult BeginGetTotalEstimatedComplianceCost(System.AsyncCallback callback, object asyncState);
        
        double EndGetTotalEstimatedComplianceCost(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetNumberOfOutOfComplianceProducts", ReplyAction="http://tempuri.org/IAdvisorService/GetNumberOfOutOfComplianceProductsResponse" +
            "")]
        System.IAsyncResult BeginGetNumberOfOutOfComplianceProducts(System.AsyncCallback callback, object asyncState);
        
        int EndGetNumberOfOutOfComplianceProducts(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetCountAuditFlags", ReplyAction="http://tempuri.org/IAdvisorService/GetCountAuditFlagsResponse")]
        System.IAsyncResult BeginGetCountAuditFlags(System.AsyncCallback callback, object asyncState);
        
        int EndGetCountAuditFlags(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetAuditFlags", ReplyAction="http://tempuri.org/IAdvisorService/GetAuditFlagsResponse")]
        System.IAsyncResult BeginGetAuditFlags(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<AuditFlag> EndGetAuditFlags(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetLicensesWithoutPo", ReplyAction="http://tempuri.org/IAdvisorService/GetLicensesWithoutPoResponse")]
        System.IAsyncResult BeginGetLicensesWithoutPo(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutPo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetLicensesWithoutPurchaseDate", ReplyAction="http://tempuri.org/IAdvisorService/GetLicensesWithoutPurchaseDateResponse" +
            "")]
        System.IAsyncResult BeginGetLicensesWithoutPurchaseDate(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutPurchaseDate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetLicensesWithoutManufactureInvoice", ReplyAction="http://tempuri.org/IAdvisorService/GetLicensesWithoutManufactureInvoiceRe" +
            "sponse")]
        System.IAsyncResult BeginGetLicensesWithoutManufactureInvoice(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutManufactureInvoice(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetLicensesWithoutUnitPrice", ReplyAction="http://tempuri.org/IAdvisorService/GetLicensesWithoutUnitPriceResponse")]
        System.IAsyncResult BeginGetLicensesWithoutUnitPrice(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutUnitPrice(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetMonitoredProductsWithoutLicenses", ReplyAction="http://tempuri.org/IAdvisorService/GetMonitoredProductsWithoutLicensesRe" +
            "sponse")]
        System.IAsyncResult BeginGetMonitoredProductsWithoutLicenses(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductSummary> EndGetMonitoredProductsWithoutLicenses(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetUnitPriceDetails", ReplyAction="http://tempuri.org/IAdvisorService/GetUnitPriceDetailsResponse")]
        System.IAsyncResult BeginGetUnitPriceDetails(int productIdn, System.AsyncCallback callback, object asyncState);
        
        UnitPriceDetails EndGetUnitPriceDetails(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/SaveUnitPriceDetails", ReplyAction="http://tempuri.org/IAdvisorService/SaveUnitPriceDetailsResponse")]
        System.IAsyncResult BeginSaveUnitPriceDetails(UnitPriceDetails unitPriceDetails, int productIdn, System.AsyncCallback callback, object asyncState);
        
        void EndSaveUnitPriceDetails(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetDowngradeDetails", ReplyAction="http://tempuri.org/IAdvisorService/GetDowngradeDetailsResponse")]
        System.IAsyncResult BeginGetDowngradeDetails(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> EndGetDowngradeDetails(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/SaveDowngradeDetails", ReplyAction="http://tempuri.org/IAdvisorService/SaveDowngradeDetailsResponse")]
        System.IAsyncResult BeginSaveDowngradeDetails(System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> downgradePriceDetails, System.AsyncCallback callback, object asyncState);
        
        void EndSaveDowngradeDetails(System.IAsyncResult result);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IAdvisorServiceChannel : AdvisorService.IAdvisorService, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AdvisorServiceClient : System.ServiceModel.ClientBase<AdvisorService.IAdvisorService>, AdvisorService.IAdvisorService {
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetEstimatedDowngradeSavingsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetEstimatedDowngradeSavingsDelegate;
        
        private System.Threading.SendOrPostCallback onGetEstimatedDowngradeSavingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetEstimatedUnusedSavingsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetEstimatedUnusedSavingsDelegate;
        
        private System.Threading.SendOrPostCallback onGetEstimatedUnusedSavingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetEstimatedUnusedOpportunityDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetEstimatedUnusedOpportunityDelegate;
        
        private System.Threading.SendOrPostCallback onGetEstimatedUnusedOpportunityCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetEstimatedDowngradeOpportunityDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetEstimatedDowngradeOpportunityDelegate;
        
        private System.Threading.SendOrPostCallback onGetEstimatedDowngradeOpportunityCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetAllUnusedProductsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetAllUnusedProductsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAllUnusedProductsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetUnlicensedProductsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetUnlicensedProductsDelegate;
        
        private System.Threading.SendOrPostCallback onGetUnlicensedProductsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetTotalEstimatedComplianceCostDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetTotalEstimatedComplianceCostDelegate;
        
        private System.Threading.SendOrPostCallback onGetTotalEstimatedComplianceCostCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetNumberOfOutOfComplianceProductsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetNumberOfOutOfComplianceProductsDelegate;
        
        private System.Threading.SendOrPostCallback onGetNumberOfOutOfComplianceProductsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetCountAuditFlagsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetCountAuditFlagsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCountAuditFlagsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetAuditFlagsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetAuditFlagsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAuditFlagsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetLicensesWithoutPoDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetLicensesWithoutPoDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicensesWithoutPoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetLicensesWithoutPurchaseDateDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetLicensesWithoutPurchaseDateDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicensesWithoutPurchaseDateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetLicensesWithoutManufactureInvoiceDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetLicensesWithoutManufactureInvoiceDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicensesWithoutManufactureInvoiceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetLicensesWithoutUnitPriceDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetLicensesWithoutUnitPriceDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicensesWithoutUnitPriceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetMonitoredProductsWithoutLicensesDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetMonitoredProductsWithoutLicensesDelegate;
        
        private System.Threading.SendOrPostCallback onGetMonitoredProductsWithoutLicensesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetUnitPriceDetailsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetUnitPriceDetailsDelegate;
        
        private System.Threading.SendOrPostCallback onGetUnitPriceDetailsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginSaveUnitPriceDetailsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndSaveUnitPriceDetailsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveUnitPriceDetailsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginGetDowngradeDetailsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndGetDowngradeDetailsDelegate;
        
        private System.Threading.SendOrPostCallback onGetDowngradeDetailsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginSaveDowngradeDetailsDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndSaveDowngradeDetailsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveDowngradeDetailsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public AdvisorServiceClient() {
        }
        
        public AdvisorServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AdvisorServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdvisorServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdvisorServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCookieCon" +
                            "tainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<GetEstimatedDowngradeSavingsCompletedEventArgs> GetEstimatedDowngradeSavingsCompleted;
        
        public event System.EventHandler<GetEstimatedUnusedSavingsCompletedEventArgs> GetEstimatedUnusedSavingsCompleted;
        
        public event System.EventHandler<GetEstimatedUnusedOpportunityCompletedEventArgs> GetEstimatedUnusedOpportunityCompleted;
        
        public event System.EventHandler<GetEstimatedDowngradeOpportunityCompletedEventArgs> GetEstimatedDowngradeOpportunityCompleted;
        
        public event System.EventHandler<GetAllUnusedProductsCompletedEventArgs> GetAllUnusedProductsCompleted;
        
        public event System.EventHandler<GetUnlicensedProductsCompletedEventArgs> GetUnlicensedProductsCompleted;
        
        public event System.EventHandler<GetTotalEstimatedComplianceCostCompletedEventArgs> GetTotalEstimatedComplianceCostCompleted;
        
        public event System.EventHandler<GetNumberOfOutOfComplianceProductsCompletedEventArgs> GetNumberOfOutOfComplianceProductsCompleted;
        
        public event System.EventHandler<GetCountAuditFlagsCompletedEventArgs> GetCountAuditFlagsCompleted;
        
        public event System.EventHandler<GetAuditFlagsCompletedEventArgs> GetAuditFlagsCompleted;
        
        public event System.EventHandler<GetLicensesWithoutPoCompletedEventArgs> GetLicensesWithoutPoCompleted;
        
        public event System.EventHandler<GetLicensesWithoutPurchaseDateCompletedEventArgs> GetLicensesWithoutPurchaseDateCompleted;
        
        public event System.EventHandler<GetLicensesWithoutManufactureInvoiceCompletedEventArgs> GetLicensesWithoutManufactureInvoiceCompleted;
        
        public event System.EventHandler<GetLicensesWithoutUnitPriceCompletedEventArgs> GetLicensesWithoutUnitPriceCompleted;
        
        public event System.EventHandler<GetMonitoredProductsWithoutLicensesCompletedEventArgs> GetMonitoredProductsWithoutLicensesCompleted;
        
        public event System.EventHandler<GetUnitPriceDetailsCompletedEventArgs> GetUnitPriceDetailsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveUnitPriceDetailsCompleted;
        
        public event System.EventHandler<GetDowngradeDetailsCompletedEventArgs> GetDowngradeDetailsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveDowngradeDetailsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetEstimatedDowngradeSavings(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEstimatedDowngradeSavings(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        double IAdvisorService.EndGetEstimatedDowngradeSavings(System.IAsyncResult result) {
            return base.Channel.EndGetEstimatedDowngradeSavings(result);
        }
        
        private System.IAsyncResult OnBeginGetEstimatedDowngradeSavings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetEstimatedDowngradeSavings(callback, asyncState);
        }
        
        private object[] OnEndGetEstimatedDowngradeSavings(System.IAsyncResult result) {
            double retVal = ((IAdvisorService)(this)).EndGetEstimatedDowngradeSavings(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetEstimatedDowngradeSavingsCompleted(object state) {
            if ((this.GetEstimatedDowngradeSavingsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEstimatedDowngradeSavingsCompleted(this, new GetEstimatedDowngradeSavingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetEstimatedDowngradeSavingsAsync() {
            this.GetEstimatedDowngradeSavingsAsync(null);
        }
        
        public void GetEstimatedDowngradeSavingsAsync(object userState) {
            if ((this.onBeginGetEstimatedDowngradeSavingsDelegate == null)) {
                this.onBeginGetEstimatedDowngradeSavingsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetEstimatedDowngradeSavings);
            }
            if ((this.onEndGetEstimatedDowngradeSavingsDelegate == null)) {
                this.onEndGetEstimatedDowngradeSavingsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetEstimatedDowngradeSavings);
            }
            if ((this.onGetEstimatedDowngradeSavingsCompletedDelegate == null)) {
                this.onGetEstimatedDowngradeSavingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEstimatedDowngradeSavingsCompleted);
            }
            base.InvokeAsync(this.onBeginGetEstimatedDowngradeSavingsDelegate, null, this.onEndGetEstimatedDowngradeSavingsDelegate, this.onGetEstimatedDowngradeSavingsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetEstimatedUnusedSavings(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEstimatedUnusedSavings(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        double IAdvisorService.EndGetEstimatedUnusedSavings(System.IAsyncResult result) {
            return base.Channel.EndGetEstimatedUnusedSavings(result);
        }
        
        private System.IAsyncResult OnBeginGetEstimatedUnusedSavings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetEstimatedUnusedSavings(callback, asyncState);
        }
        
        private object[] OnEndGetEstimatedUnusedSavings(System.IAsyncResult result) {
            double retVal = ((IAdvisorService)(this)).EndGetEstimatedUnusedSavings(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetEstimatedUnusedSavingsCompleted(object state) {
            if ((this.GetEstimatedUnusedSavingsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEstimatedUnusedSavingsCompleted(this, new GetEstimatedUnusedSavingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetEstimatedUnusedSavingsAsync() {
            this.GetEstimatedUnusedSavingsAsync(null);
        }
        
        public void GetEstimatedUnusedSavingsAsync(object userState) {
            if ((this.onBeginGetEstimatedUnusedSavingsDelegate == null)) {
                this.onBeginGetEstimatedUnusedSavingsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetEstimatedUnusedSavings);
            }
            if ((this.onEndGetEstimatedUnusedSavingsDelegate == null)) {
                this.onEndGetEstimatedUnusedSavingsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetEstimatedUnusedSavings);
            }
            if ((this.onGetEstimatedUnusedSavingsCompletedDelegate == null)) {
                this.onGetEstimatedUnusedSavingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEstimatedUnusedSavingsCompleted);
            }
            base.InvokeAsync(this.onBeginGetEstimatedUnusedSavingsDelegate, null, this.onEndGetEstimatedUnusedSavingsDelegate, this.onGetEstimatedUnusedSavingsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetEstimatedUnusedOpportunity(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEstimatedUnusedOpportunity(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int IAdvisorService.EndGetEstimatedUnusedOpportunity(System.IAsyncResult result) {
            return base.Channel.EndGetEstimatedUnusedOpportunity(result);
        }
        
        private System.IAsyncResult OnBeginGetEstimatedUnusedOpportunity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetEstimatedUnusedOpportunity(callback, asyncState);
        }
        
        private object[] OnEndGetEstimatedUnusedOpportunity(System.IAsyncResult result) {
            int retVal = ((IAdvisorService)(this)).EndGetEstimatedUnusedOpportunity(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetEstimatedUnusedOpportunityCompleted(object state) {
            if ((this.GetEstimatedUnusedOpportunityCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEstimatedUnusedOpportunityCompleted(this, new GetEstimatedUnusedOpportunityCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetEstimatedUnusedOpportunityAsync() {
            this.GetEstimatedUnusedOpportunityAsync(null);
        }
        
        public void GetEstimatedUnusedOpportunityAsync(object userState) {
            if ((this.onBeginGetEstimatedUnusedOpportunityDelegate == null)) {
                this.onBeginGetEstimatedUnusedOpportunityDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetEstimatedUnusedOpportunity);
            }
            if ((this.onEndGetEstimatedUnusedOpportunityDelegate == null)) {
                this.onEndGetEstimatedUnusedOpportunityDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetEstimatedUnusedOpportunity);
            }
            if ((this.onGetEstimatedUnusedOpportunityCompletedDelegate == null)) {
                this.onGetEstimatedUnusedOpportunityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEstimatedUnusedOpportunityCompleted);
            }
            base.InvokeAsync(this.onBeginGetEstimatedUnusedOpportunityDelegate, null, this.onEndGetEstimatedUnusedOpportunityDelegate, this.onGetEstimatedUnusedOpportunityCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetEstimatedDowngradeOpportunity(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEstimatedDowngradeOpportunity(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int IAdvisorService.EndGetEstimatedDowngradeOpportunity(System.IAsyncResult result) {
            return base.Channel.EndGetEstimatedDowngradeOpportunity(result);
        }
        
        private System.IAsyncResult OnBeginGetEstimatedDowngradeOpportunity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetEstimatedDowngradeOpportunity(callback, asyncState);
        }
        
        private object[] OnEndGetEstimatedDowngradeOpportunity(System.IAsyncResult result) {
            int retVal = ((IAdvisorService)(this)).EndGetEstimatedDowngradeOpportunity(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetEstimatedDowngradeOpportunityCompleted(object state) {
            if ((this.GetEstimatedDowngradeOpportunityCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEstimatedDowngradeOpportunityCompleted(this, new GetEstimatedDowngradeOpportunityCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetEstimatedDowngradeOpportunityAsync() {
            this.GetEstimatedDowngradeOpportunityAsync(null);
        }
        
        public void GetEstimatedDowngradeOpportunityAsync(object userState) {
            if ((this.onBeginGetEstimatedDowngradeOpportunityDelegate == null)) {
                this.onBeginGetEstimatedDowngradeOpportunityDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetEstimatedDowngradeOpportunity);
            }
            if ((this.onEndGetEstimatedDowngradeOpportunityDelegate == null)) {
                this.onEndGetEstimatedDowngradeOpportunityDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetEstimatedDowngradeOpportunity);
            }
            if ((this.onGetEstimatedDowngradeOpportunityCompletedDelegate == null)) {
                this.onGetEstimatedDowngradeOpportunityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEstimatedDowngradeOpportunityCompleted);
            }
            base.InvokeAsync(this.onBeginGetEstimatedDowngradeOpportunityDelegate, null, this.onEndGetEstimatedDowngradeOpportunityDelegate, this.onGetEstimatedDowngradeOpportunityCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetAllUnusedProducts(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllUnusedProducts(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> IAdvisorService.EndGetAllUnusedProducts(System.IAsyncResult result) {
            return base.Channel.EndGetAllUnusedProducts(result);
        }
        
        private System.IAsyncResult OnBeginGetAllUnusedProducts(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetAllUnusedProducts(callback, asyncState);
        }
        
        private object[] OnEndGetAllUnusedProducts(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> retVal = ((IAdvisorService)(this)).EndGetAllUnusedProducts(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAllUnusedProductsCompleted(object state) {
            if ((this.GetAllUnusedProductsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllUnusedProductsCompleted(this, new GetAllUnusedProductsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAllUnusedProductsAsync() {
            this.GetAllUnusedProductsAsync(null);
        }
        
        public void GetAllUnusedProductsAsync(object userState) {
            if ((this.onBeginGetAllUnusedProductsDelegate == null)) {
                this.onBeginGetAllUnusedProductsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetAllUnusedProducts);
            }
            if ((this.onEndGetAllUnusedProductsDelegate == null)) {
                this.onEndGetAllUnusedProductsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetAllUnusedProducts);
            }
            if ((this.onGetAllUnusedProductsCompletedDelegate == null)) {
                this.onGetAllUnusedProductsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllUnusedProductsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAllUnusedProductsDelegate, null, this.onEndGetAllUnusedProductsDelegate, this.onGetAllUnusedProductsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetUnlicensedProducts(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUnlicensedProducts(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> IAdvisorService.EndGetUnlicensedProducts(System.IAsyncResult result) {
            return base.Channel.EndGetUnlicensedProducts(result);
        }
        
        private System.IAsyncResult OnBeginGetUnlicensedProducts(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetUnlicensedProducts(callback, asyncState);
        }
        
        private object[] OnEndGetUnlicensedProducts(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> retVal = ((IAdvisorService)(this)).EndGetUnlicensedProducts(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUnlicensedProductsCompleted(object state) {
            if ((this.GetUnlicensedProductsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUnlicensedProductsCompleted(this, new GetUnlicensedProductsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUnlicensedProductsAsync() {
            this.GetUnlicensedProductsAsync(null);
        }
        
        public void GetUnlicensedProductsAsync(object userState) {
            if ((this.onBeginGetUnlicensedProductsDelegate == null)) {
                this.onBeginGetUnlicensedProductsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetUnlicensedProducts);
            }
            if ((this.onEndGetUnlicensedProductsDelegate == null)) {
                this.onEndGetUnlicensedProductsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetUnlicensedProducts);
            }
            if ((this.onGetUnlicensedProductsCompletedDelegate == null)) {
                this.onGetUnlicensedProductsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUnlicensedProductsCompleted);
            }
            base.InvokeAsync(this.onBeginGetUnlicensedProductsDelegate, null, this.onEndGetUnlicensedProductsDelegate, this.onGetUnlicensedProductsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetTotalEstimatedComplianceCost(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTotalEstimatedComplianceCost(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        double IAdvisorService.EndGetTotalEstimatedComplianceCost(System.IAsyncResult result) {
            return base.Channel.EndGetTotalEstimatedComplianceCost(result);
        }
        
        private System.IAsyncResult OnBeginGetTotalEstimatedComplianceCost(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetTotalEstimatedComplianceCost(callback, asyncState);
        }
        
        private object[] OnEndGetTotalEstimatedComplianceCost(System.IAsyncResult result) {
            double retVal = ((IAdvisorService)(this)).EndGetTotalEstimatedComplianceCost(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTotalEstimatedComplianceCostCompleted(object state) {
            if ((this.GetTotalEstimatedComplianceCostCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetTotalEstimatedComplianceCostCompleted(this, new GetTotalEstimatedComplianceCostCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTotalEstimatedComplianceCostAsync() {
            this.GetTotalEstimatedComplianceCostAsync(null);
        }
        
        public void GetTotalEstimatedComplianceCostAsync(object userState) {
            if ((this.onBeginGetTotalEstimatedComplianceCostDelegate == null)) {
                this.onBeginGetTotalEstimatedComplianceCostDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetTotalEstimatedComplianceCost);
            }
            if ((this.onEndGetTotalEstimatedComplianceCostDelegate == null)) {
                this.onEndGetTotalEstimatedComplianceCostDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetTotalEstimatedComplianceCost);
            }
            if ((this.onGetTotalEstimatedComplianceCostCompletedDelegate == null)) {
                this.onGetTotalEstimatedComplianceCostCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTotalEstimatedComplianceCostCompleted);
            }
            base.InvokeAsync(this.onBeginGetTotalEstimatedComplianceCostDelegate, null, this.onEndGetTotalEstimatedComplianceCostDelegate, this.onGetTotalEstimatedComplianceCostCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetNumberOfOutOfComplianceProducts(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNumberOfOutOfComplianceProducts(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int IAdvisorService.EndGetNumberOfOutOfComplianceProducts(System.IAsyncResult result) {
            return base.Channel.EndGetNumberOfOutOfComplianceProducts(result);
        }
        
        private System.IAsyncResult OnBeginGetNumberOfOutOfComplianceProducts(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetNumberOfOutOfComplianceProducts(callback, asyncState);
        }
        
        private object[] OnEndGetNumberOfOutOfComplianceProducts(System.IAsyncResult result) {
            int retVal = ((IAdvisorService)(this)).EndGetNumberOfOutOfComplianceProducts(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNumberOfOutOfComplianceProductsCompleted(object state) {
            if ((this.GetNumberOfOutOfComplianceProductsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNumberOfOutOfComplianceProductsCompleted(this, new GetNumberOfOutOfComplianceProductsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNumberOfOutOfComplianceProductsAsync() {
            this.GetNumberOfOutOfComplianceProductsAsync(null);
        }
        
        public void GetNumberOfOutOfComplianceProductsAsync(object userState) {
            if ((this.onBeginGetNumberOfOutOfComplianceProductsDelegate == null)) {
                this.onBeginGetNumberOfOutOfComplianceProductsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetNumberOfOutOfComplianceProducts);
            }
            if ((this.onEndGetNumberOfOutOfComplianceProductsDelegate == null)) {
                this.onEndGetNumberOfOutOfComplianceProductsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetNumberOfOutOfComplianceProducts);
            }
            if ((this.onGetNumberOfOutOfComplianceProductsCompletedDelegate == null)) {
                this.onGetNumberOfOutOfComplianceProductsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNumberOfOutOfComplianceProductsCompleted);
            }
            base.InvokeAsync(this.onBeginGetNumberOfOutOfComplianceProductsDelegate, null, this.onEndGetNumberOfOutOfComplianceProductsDelegate, this.onGetNumberOfOutOfComplianceProductsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetCountAuditFlags(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCountAuditFlags(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int IAdvisorService.EndGetCountAuditFlags(System.IAsyncResult result) {
            return base.Channel.EndGetCountAuditFlags(result);
        }
        
        private System.IAsyncResult OnBeginGetCountAuditFlags(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetCountAuditFlags(callback, asyncState);
        }
        
        private object[] OnEndGetCountAuditFlags(System.IAsyncResult result) {
            int retVal = ((IAdvisorService)(this)).EndGetCountAuditFlags(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCountAuditFlagsCompleted(object state) {
            if ((this.GetCountAuditFlagsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCountAuditFlagsCompleted(this, new GetCountAuditFlagsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCountAuditFlagsAsync() {
            this.GetCountAuditFlagsAsync(null);
        }
        
        public void GetCountAuditFlagsAsync(object userState) {
            if ((this.onBeginGetCountAuditFlagsDelegate == null)) {
                this.onBeginGetCountAuditFlagsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetCountAuditFlags);
            }
            if ((this.onEndGetCountAuditFlagsDelegate == null)) {
                this.onEndGetCountAuditFlagsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetCountAuditFlags);
            }
            if ((this.onGetCountAuditFlagsCompletedDelegate == null)) {
                this.onGetCountAuditFlagsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCountAuditFlagsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCountAuditFlagsDelegate, null, this.onEndGetCountAuditFlagsDelegate, this.onGetCountAuditFlagsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetAuditFlags(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAuditFlags(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<AuditFlag> IAdvisorService.EndGetAuditFlags(System.IAsyncResult result) {
            return base.Channel.EndGetAuditFlags(result);
        }
        
        private System.IAsyncResult OnBeginGetAuditFlags(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetAuditFlags(callback, asyncState);
        }
        
        private object[] OnEndGetAuditFlags(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<AuditFlag> retVal = ((IAdvisorService)(this)).EndGetAuditFlags(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAuditFlagsCompleted(object state) {
            if ((this.GetAuditFlagsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAuditFlagsCompleted(this, new GetAuditFlagsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAuditFlagsAsync() {
            this.GetAuditFlagsAsync(null);
        }
        
        public void GetAuditFlagsAsync(object userState) {
            if ((this.onBeginGetAuditFlagsDelegate == null)) {
                this.onBeginGetAuditFlagsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetAuditFlags);
            }
            if ((this.onEndGetAuditFlagsDelegate == null)) {
                this.onEndGetAuditFlagsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetAuditFlags);
            }
            if ((this.onGetAuditFlagsCompletedDelegate == null)) {
                this.onGetAuditFlagsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAuditFlagsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAuditFlagsDelegate, null, this.onEndGetAuditFlagsDelegate, this.onGetAuditFlagsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetLicensesWithoutPo(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicensesWithoutPo(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> IAdvisorService.EndGetLicensesWithoutPo(System.IAsyncResult result) {
            return base.Channel.EndGetLicensesWithoutPo(result);
        }
        
        private System.IAsyncResult OnBeginGetLicensesWithoutPo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetLicensesWithoutPo(callback, asyncState);
        }
        
        private object[] OnEndGetLicensesWithoutPo(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> retVal = ((IAdvisorService)(this)).EndGetLicensesWithoutPo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicensesWithoutPoCompleted(object state) {
            if ((this.GetLicensesWithoutPoCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicensesWithoutPoCompleted(this, new GetLicensesWithoutPoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicensesWithoutPoAsync() {
            this.GetLicensesWithoutPoAsync(null);
        }
        
        public void GetLicensesWithoutPoAsync(object userState) {
            if ((this.onBeginGetLicensesWithoutPoDelegate == null)) {
                this.onBeginGetLicensesWithoutPoDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetLicensesWithoutPo);
            }
            if ((this.onEndGetLicensesWithoutPoDelegate == null)) {
                this.onEndGetLicensesWithoutPoDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetLicensesWithoutPo);
            }
            if ((this.onGetLicensesWithoutPoCompletedDelegate == null)) {
                this.onGetLicensesWithoutPoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicensesWithoutPoCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicensesWithoutPoDelegate, null, this.onEndGetLicensesWithoutPoDelegate, this.onGetLicensesWithoutPoCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetLicensesWithoutPurchaseDate(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicensesWithoutPurchaseDate(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> IAdvisorService.EndGetLicensesWithoutPurchaseDate(System.IAsyncResult result) {
            return base.Channel.EndGetLicensesWithoutPurchaseDate(result);
        }
        
        private System.IAsyncResult OnBeginGetLicensesWithoutPurchaseDate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetLicensesWithoutPurchaseDate(callback, asyncState);
        }
        
        private object[] OnEndGetLicensesWithoutPurchaseDate(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> retVal = ((IAdvisorService)(this)).EndGetLicensesWithoutPurchaseDate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicensesWithoutPurchaseDateCompleted(object state) {
            if ((this.GetLicensesWithoutPurchaseDateCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicensesWithoutPurchaseDateCompleted(this, new GetLicensesWithoutPurchaseDateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicensesWithoutPurchaseDateAsync() {
            this.GetLicensesWithoutPurchaseDateAsync(null);
        }
        
        public void GetLicensesWithoutPurchaseDateAsync(object userState) {
            if ((this.onBeginGetLicensesWithoutPurchaseDateDelegate == null)) {
                this.onBeginGetLicensesWithoutPurchaseDateDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetLicensesWithoutPurchaseDate);
            }
            if ((this.onEndGetLicensesWithoutPurchaseDateDelegate == null)) {
                this.onEndGetLicensesWithoutPurchaseDateDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetLicensesWithoutPurchaseDate);
            }
            if ((this.onGetLicensesWithoutPurchaseDateCompletedDelegate == null)) {
                this.onGetLicensesWithoutPurchaseDateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicensesWithoutPurchaseDateCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicensesWithoutPurchaseDateDelegate, null, this.onEndGetLicensesWithoutPurchaseDateDelegate, this.onGetLicensesWithoutPurchaseDateCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetLicensesWithoutManufactureInvoice(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicensesWithoutManufactureInvoice(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> IAdvisorService.EndGetLicensesWithoutManufactureInvoice(System.IAsyncResult result) {
            return base.Channel.EndGetLicensesWithoutManufactureInvoice(result);
        }
        
        private System.IAsyncResult OnBeginGetLicensesWithoutManufactureInvoice(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetLicensesWithoutManufactureInvoice(callback, asyncState);
        }
        
        private object[] OnEndGetLicensesWithoutManufactureInvoice(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> retVal = ((IAdvisorService)(this)).EndGetLicensesWithoutManufactureInvoice(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicensesWithoutManufactureInvoiceCompleted(object state) {
            if ((this.GetLicensesWithoutManufactureInvoiceCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicensesWithoutManufactureInvoiceCompleted(this, new GetLicensesWithoutManufactureInvoiceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicensesWithoutManufactureInvoiceAsync() {
            this.GetLicensesWithoutManufactureInvoiceAsync(null);
        }
        
        public void GetLicensesWithoutManufactureInvoiceAsync(object userState) {
            if ((this.onBeginGetLicensesWithoutManufactureInvoiceDelegate == null)) {
                this.onBeginGetLicensesWithoutManufactureInvoiceDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetLicensesWithoutManufactureInvoice);
            }
            if ((this.onEndGetLicensesWithoutManufactureInvoiceDelegate == null)) {
                this.onEndGetLicensesWithoutManufactureInvoiceDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetLicensesWithoutManufactureInvoice);
            }
            if ((this.onGetLicensesWithoutManufactureInvoiceCompletedDelegate == null)) {
                this.onGetLicensesWithoutManufactureInvoiceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicensesWithoutManufactureInvoiceCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicensesWithoutManufactureInvoiceDelegate, null, this.onEndGetLicensesWithoutManufactureInvoiceDelegate, this.onGetLicensesWithoutManufactureInvoiceCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetLicensesWithoutUnitPrice(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicensesWithoutUnitPrice(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> IAdvisorService.EndGetLicensesWithoutUnitPrice(System.IAsyncResult result) {
            return base.Channel.EndGetLicensesWithoutUnitPrice(result);
        }
        
        private System.IAsyncResult OnBeginGetLicensesWithoutUnitPrice(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetLicensesWithoutUnitPrice(callback, asyncState);
        }
        
        private object[] OnEndGetLicensesWithoutUnitPrice(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> retVal = ((IAdvisorService)(this)).EndGetLicensesWithoutUnitPrice(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicensesWithoutUnitPriceCompleted(object state) {
            if ((this.GetLicensesWithoutUnitPriceCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicensesWithoutUnitPriceCompleted(this, new GetLicensesWithoutUnitPriceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicensesWithoutUnitPriceAsync() {
            this.GetLicensesWithoutUnitPriceAsync(null);
        }
        
        public void GetLicensesWithoutUnitPriceAsync(object userState) {
            if ((this.onBeginGetLicensesWithoutUnitPriceDelegate == null)) {
                this.onBeginGetLicensesWithoutUnitPriceDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetLicensesWithoutUnitPrice);
            }
            if ((this.onEndGetLicensesWithoutUnitPriceDelegate == null)) {
                this.onEndGetLicensesWithoutUnitPriceDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetLicensesWithoutUnitPrice);
            }
            if ((this.onGetLicensesWithoutUnitPriceCompletedDelegate == null)) {
                this.onGetLicensesWithoutUnitPriceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicensesWithoutUnitPriceCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicensesWithoutUnitPriceDelegate, null, this.onEndGetLicensesWithoutUnitPriceDelegate, this.onGetLicensesWithoutUnitPriceCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetMonitoredProductsWithoutLicenses(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMonitoredProductsWithoutLicenses(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummary> IAdvisorService.EndGetMonitoredProductsWithoutLicenses(System.IAsyncResult result) {
            return base.Channel.EndGetMonitoredProductsWithoutLicenses(result);
        }
        
        private System.IAsyncResult OnBeginGetMonitoredProductsWithoutLicenses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetMonitoredProductsWithoutLicenses(callback, asyncState);
        }
        
        private object[] OnEndGetMonitoredProductsWithoutLicenses(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummary> retVal = ((IAdvisorService)(this)).EndGetMonitoredProductsWithoutLicenses(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMonitoredProductsWithoutLicensesCompleted(object state) {
            if ((this.GetMonitoredProductsWithoutLicensesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMonitoredProductsWithoutLicensesCompleted(this, new GetMonitoredProductsWithoutLicensesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMonitoredProductsWithoutLicensesAsync() {
            this.GetMonitoredProductsWithoutLicensesAsync(null);
        }
        
        public void GetMonitoredProductsWithoutLicensesAsync(object userState) {
            if ((this.onBeginGetMonitoredProductsWithoutLicensesDelegate == null)) {
                this.onBeginGetMonitoredProductsWithoutLicensesDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetMonitoredProductsWithoutLicenses);
            }
            if ((this.onEndGetMonitoredProductsWithoutLicensesDelegate == null)) {
                this.onEndGetMonitoredProductsWithoutLicensesDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetMonitoredProductsWithoutLicenses);
            }
            if ((this.onGetMonitoredProductsWithoutLicensesCompletedDelegate == null)) {
                this.onGetMonitoredProductsWithoutLicensesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMonitoredProductsWithoutLicensesCompleted);
            }
            base.InvokeAsync(this.onBeginGetMonitoredProductsWithoutLicensesDelegate, null, this.onEndGetMonitoredProductsWithoutLicensesDelegate, this.onGetMonitoredProductsWithoutLicensesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetUnitPriceDetails(int productIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUnitPriceDetails(productIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UnitPriceDetails IAdvisorService.EndGetUnitPriceDetails(System.IAsyncResult result) {
            return base.Channel.EndGetUnitPriceDetails(result);
        }
        
        private System.IAsyncResult OnBeginGetUnitPriceDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productIdn = ((int)(inValues[0]));
            return ((IAdvisorService)(this)).BeginGetUnitPriceDetails(productIdn, callback, asyncState);
        }
        
        private object[] OnEndGetUnitPriceDetails(System.IAsyncResult result) {
            UnitPriceDetails retVal = ((IAdvisorService)(this)).EndGetUnitPriceDetails(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUnitPriceDetailsCompleted(object state) {
            if ((this.GetUnitPriceDetailsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUnitPriceDetailsCompleted(this, new GetUnitPriceDetailsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUnitPriceDetailsAsync(int productIdn) {
            this.GetUnitPriceDetailsAsync(productIdn, null);
        }
        
        public void GetUnitPriceDetailsAsync(int productIdn, object userState) {
            if ((this.onBeginGetUnitPriceDetailsDelegate == null)) {
                this.onBeginGetUnitPriceDetailsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetUnitPriceDetails);
            }
            if ((this.onEndGetUnitPriceDetailsDelegate == null)) {
                this.onEndGetUnitPriceDetailsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetUnitPriceDetails);
            }
            if ((this.onGetUnitPriceDetailsCompletedDelegate == null)) {
                this.onGetUnitPriceDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUnitPriceDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginGetUnitPriceDetailsDelegate, new object[] {
                        productIdn}, this.onEndGetUnitPriceDetailsDelegate, this.onGetUnitPriceDetailsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginSaveUnitPriceDetails(UnitPriceDetails unitPriceDetails, int productIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveUnitPriceDetails(unitPriceDetails, productIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdvisorService.EndSaveUnitPriceDetails(System.IAsyncResult result) {
            base.Channel.EndSaveUnitPriceDetails(result);
        }
        
        private System.IAsyncResult OnBeginSaveUnitPriceDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UnitPriceDetails unitPriceDetails = ((UnitPriceDetails)(inValues[0]));
            int productIdn = ((int)(inValues[1]));
            return ((IAdvisorService)(this)).BeginSaveUnitPriceDetails(unitPriceDetails, productIdn, callback, asyncState);
        }
        
        private object[] OnEndSaveUnitPriceDetails(System.IAsyncResult result) {
            ((IAdvisorService)(this)).EndSaveUnitPriceDetails(result);
            return null;
        }
        
        private void OnSaveUnitPriceDetailsCompleted(object state) {
            if ((this.SaveUnitPriceDetailsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveUnitPriceDetailsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveUnitPriceDetailsAsync(UnitPriceDetails unitPriceDetails, int productIdn) {
            this.SaveUnitPriceDetailsAsync(unitPriceDetails, productIdn, null);
        }
        
        public void SaveUnitPriceDetailsAsync(UnitPriceDetails unitPriceDetails, int productIdn, object userState) {
            if ((this.onBeginSaveUnitPriceDetailsDelegate == null)) {
                this.onBeginSaveUnitPriceDetailsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginSaveUnitPriceDetails);
            }
            if ((this.onEndSaveUnitPriceDetailsDelegate == null)) {
                this.onEndSaveUnitPriceDetailsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndSaveUnitPriceDetails);
            }
            if ((this.onSaveUnitPriceDetailsCompletedDelegate == null)) {
                this.onSaveUnitPriceDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveUnitPriceDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveUnitPriceDetailsDelegate, new object[] {
                        unitPriceDetails,
                        productIdn}, this.onEndSaveUnitPriceDetailsDelegate, this.onSaveUnitPriceDetailsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginGetDowngradeDetails(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDowngradeDetails(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> IAdvisorService.EndGetDowngradeDetails(System.IAsyncResult result) {
            return base.Channel.EndGetDowngradeDetails(result);
        }
        
        private System.IAsyncResult OnBeginGetDowngradeDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdvisorService)(this)).BeginGetDowngradeDetails(callback, asyncState);
        }
        
        private object[] OnEndGetDowngradeDetails(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> retVal = ((IAdvisorService)(this)).EndGetDowngradeDetails(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDowngradeDetailsCompleted(object state) {
            if ((this.GetDowngradeDetailsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDowngradeDetailsCompleted(this, new GetDowngradeDetailsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDowngradeDetailsAsync() {
            this.GetDowngradeDetailsAsync(null);
        }
        
        public void GetDowngradeDetailsAsync(object userState) {
            if ((this.onBeginGetDowngradeDetailsDelegate == null)) {
                this.onBeginGetDowngradeDetailsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginGetDowngradeDetails);
            }
            if ((this.onEndGetDowngradeDetailsDelegate == null)) {
                this.onEndGetDowngradeDetailsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndGetDowngradeDetails);
            }
            if ((this.onGetDowngradeDetailsCompletedDelegate == null)) {
                this.onGetDowngradeDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDowngradeDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginGetDowngradeDetailsDelegate, null, this.onEndGetDowngradeDetailsDelegate, this.onGetDowngradeDetailsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdvisorService.BeginSaveDowngradeDetails(System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> downgradePriceDetails, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveDowngradeDetails(downgradePriceDetails, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdvisorService.EndSaveDowngradeDetails(System.IAsyncResult result) {
            base.Channel.EndSaveDowngradeDetails(result);
        }
        
        private System.IAsyncResult OnBeginSaveDowngradeDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> downgradePriceDetails = ((System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails>)(inValues[0]));
            return ((IAdvisorService)(this)).BeginSaveDowngradeDetails(downgradePriceDetails, callback, asyncState);
        }
        
        private object[] OnEndSaveDowngradeDetails(System.IAsyncResult result) {
            ((IAdvisorService)(this)).EndSaveDowngradeDetails(result);
            return null;
        }
        
        private void OnSaveDowngradeDetailsCompleted(object state) {
            if ((this.SaveDowngradeDetailsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveDowngradeDetailsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveDowngradeDetailsAsync(System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> downgradePriceDetails) {
            this.SaveDowngradeDetailsAsync(downgradePriceDetails, null);
        }
        
        public void SaveDowngradeDetailsAsync(System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> downgradePriceDetails, object userState) {
            if ((this.onBeginSaveDowngradeDetailsDelegate == null)) {
                this.onBeginSaveDowngradeDetailsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginSaveDowngradeDetails);
            }
            if ((this.onEndSaveDowngradeDetailsDelegate == null)) {
                this.onEndSaveDowngradeDetailsDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndSaveDowngradeDetails);
            }
            if ((this.onSaveDowngradeDetailsCompletedDelegate == null)) {
                this.onSaveDowngradeDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveDowngradeDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveDowngradeDetailsDelegate, new object[] {
                        downgradePriceDetails}, this.onEndSaveDowngradeDetailsDelegate, this.onSaveDowngradeDetailsCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdvisorService>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<IAdvisorService>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override AdvisorService.IAdvisorService CreateChannel() {
            return new AdvisorServiceClientChannel(this);
        }
        
        private class AdvisorServiceClientChannel : System.ServiceModel.ClientBase<IAdvisorService>.ChannelBase<IAdvisorService>, IAdvisorService {
                        public AdvisorServiceClientChannel(System.ServiceModel.ClientBase<IAdvisorService> client) : 
                    
                    base(client)
                {}
            
            public System.IAsyncResult BeginGetEstimatedDowngradeSavings(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetEstimatedDowngradeSavings", _args, callback, asyncState);
                return _result;            }
            
            public double EndGetEstimatedDowngradeSavings(System.IAsyncResult result) {
                object[] _args = new object[0];
                double _result = ((double)(this.EndInvoke("GetEstimatedDowngradeSavings", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetEstimatedUnusedSavings(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetEstimatedUnusedSavings", _args, callback, asyncState);
                return _result;            }
            
            public double EndGetEstimatedUnusedSavings(System.IAsyncResult result) {
                object[] _args = new object[0];
                double _result = ((double)(this.EndInvoke("GetEstimatedUnusedSavings", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetEstimatedUnusedOpportunity(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetEstimatedUnusedOpportunity", _args, callback, asyncState);
                return _result;            }
            
            public int EndGetEstimatedUnusedOpportunity(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(this.EndInvoke("GetEstimatedUnusedOpportunity", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetEstimatedDowngradeOpportunity(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetEstimatedDowngradeOpportunity", _args, callback, asyncState);
                return _result;            }
            
            public int EndGetEstimatedDowngradeOpportunity(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(this.EndInvoke("GetEstimatedDowngradeOpportunity", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetAllUnusedProducts(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetAllUnusedProducts", _args, callback, asyncState);
                return _result;            }
            
            public System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> EndGetAllUnusedProducts(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary>)(this.EndInvoke("GetAllUnusedProducts", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetUnlicensedProducts(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetUnlicensedProducts", _args, callback, asyncState);
                return _result;            }
            
            public System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> EndGetUnlicensedProducts(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary>)(this.EndInvoke("GetUnlicensedProducts", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetTotalEstimatedComplianceCost(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetTotalEstimatedComplianceCost", _args, callback, asyncState);
                return _result;            }
            
            public double EndGetTotalEstimatedComplianceCost(System.IAsyncResult result) {
                object[] _args = new object[0];
                double _result = ((double)(this.EndInvoke("GetTotalEstimatedComplianceCost", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetNumberOfOutOfComplianceProducts(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetNumberOfOutOfComplianceProducts", _args, callback, asyncState);
                return _result;            }
            
            public int EndGetNumberOfOutOfComplianceProducts(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(this.EndInvoke("GetNumberOfOutOfComplianceProducts", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetCountAuditFlags(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetCountAuditFlags", _args, callback, asyncState);
                return _result;            }
            
            public int EndGetCountAuditFlags(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(this.EndInvoke("GetCountAuditFlags", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetAuditFlags(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetAuditFlags", _args, callback, asyncState);
                return _result;            }
            
            public System.Collections.ObjectModel.ObservableCollection<AuditFlag> EndGetAuditFlags(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<AuditFlag> _result = ((System.Collections.ObjectModel.ObservableCollection<AuditFlag>)(this.EndInvoke("GetAuditFlags", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetLicensesWithoutPo(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetLicensesWithoutPo", _args, callback, asyncState);
                return _result;            }
            
            public System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutPo(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> _result = ((System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense>)(this.EndInvoke("GetLicensesWithoutPo", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetLicensesWithoutPurchaseDate(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetLicensesWithoutPurchaseDate", _args, callback, asyncState);
                return _result;            }
            
            public System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutPurchaseDate(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> _result = ((System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense>)(this.EndInvoke("GetLicensesWithoutPurchaseDate", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetLicensesWithoutManufactureInvoice(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetLicensesWithoutManufactureInvoice", _args, callback, asyncState);
                return _result;            }
            
            public System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutManufactureInvoice(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> _result = ((System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense>)(this.EndInvoke("GetLicensesWithoutManufactureInvoice", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetLicensesWithoutUnitPrice(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetLicensesWithoutUnitPrice", _args, callback, asyncState);
                return _result;            }
            
            public System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutUnitPrice(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> _result = ((System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense>)(this.EndInvoke("GetLicensesWithoutUnitPrice", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetMonitoredProductsWithoutLicenses(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetMonitoredProductsWithoutLicenses", _args, callback, asyncState);
                return _result;            }
            
            public System.Collections.ObjectModel.ObservableCollection<ProductSummary> EndGetMonitoredProductsWithoutLicenses(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<ProductSummary>)(this.EndInvoke("GetMonitoredProductsWithoutLicenses", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginGetUnitPriceDetails(int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIdn;
                System.IAsyncResult _result = this.BeginInvoke("GetUnitPriceDetails", _args, callback, asyncState);
                return _result;            }
            
            public UnitPriceDetails EndGetUnitPriceDetails(System.IAsyncResult result) {
                object[] _args = new object[0];
                UnitPriceDetails _result = ((UnitPriceDetails)(this.EndInvoke("GetUnitPriceDetails", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginSaveUnitPriceDetails(UnitPriceDetails unitPriceDetails, int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = unitPriceDetails;
                _args[1] = productIdn;
                System.IAsyncResult _result = this.BeginInvoke("SaveUnitPriceDetails", _args, callback, asyncState);
                return _result;            }
            
            public void EndSaveUnitPriceDetails(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("SaveUnitPriceDetails", _args, result);            }
            
            public System.IAsyncResult BeginGetDowngradeDetails(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetDowngradeDetails", _args, callback, asyncState);
                return _result;            }
            
            public System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> EndGetDowngradeDetails(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> _result = ((System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails>)(this.EndInvoke("GetDowngradeDetails", _args, result)));
                return _result;            }
            
            public System.IAsyncResult BeginSaveDowngradeDetails(System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> downgradePriceDetails, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = downgradePriceDetails;
                System.IAsyncResult _result = this.BeginInvoke("SaveDowngradeDetails", _args, callback, asyncState);
                return _result;            }
            
            public void EndSaveDowngradeDetails(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("SaveDowngradeDetails", _args, result);            }
        }
    }
}
