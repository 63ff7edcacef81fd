namespace SAM.Client.UI.AdministrationService {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomGroupType", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business.Enums")]
    public enum CustomGroupType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Computer = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Query = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Report = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Script = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Patch = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ColumnSet = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Product = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StaticGroup = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DynamicGroup = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ChassisGroup = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PackageGroup = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TaskUserGroup = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TaskCommonGroup = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OSDGroup = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProvisioningTemplateGroup = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BootEnvironmentGroup = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProductGroup = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseGrouping = 1200,
    }
}

namespace SAM.Client.UI.AdministrationService {
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<SAM.Client.UI.AdministrationService.IAdministrationService>, SAM.Client.UI.AdministrationService.IAdministrationService {
        private partial class AdministrationServiceClientChannel : System.ServiceModel.ClientBase<SAM.Client.UI.AdministrationService.IAdministrationService>.ChannelBase<SAM.Client.UI.AdministrationService.IAdministrationService>, SAM.Client.UI.AdministrationService.IAdministrationService {
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductGroupComputerDetails> EndGetProductGroupComputerDetails(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ProductGroupComputerDetails>)(this.EndInvoke("GetProductGroupComputerDetails", _args, result)));
            }
            
            public System.IAsyncResult BeginCalculateProductUsage(int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIdn;
                System.IAsyncResult _result = this.BeginInvoke("CalculateProductUsage", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCalculateProductUsage(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("CalculateProductUsage", _args, result);
            }
            
            public System.IAsyncResult BeginCalculateAllProductsUsageAndCompliance(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("CalculateAllProductsUsageAndCompliance", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCalculateAllProductsUsageAndCompliance(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("CalculateAllProductsUsageAndCompliance", _args, result);
            }
            
            public System.IAsyncResult BeginGetUsageAndComplianceLastUpdate(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetUsageAndComplianceLastUpdate", _args, callback, asyncState);
                return _result;
            }
            
            public SAM.Client.UI.AdministrationService.LastUpdateResult EndGetUsageAndComplianceLastUpdate(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SAM.Client.UI.AdministrationService.LastUpdateResult)(this.EndInvoke("GetUsageAndComplianceLastUpdate", _args, result)));
            }
            
            public System.IAsyncResult BeginResetProductUsage(int productIdn, int consoleUserIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = productIdn;
                _args[1] = consoleUserIdn;
                System.IAsyncResult _result = this.BeginInvoke("ResetProductUsage", _args, callback, asyncState);
                return _result;
            }
            
            public void EndResetProductUsage(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("ResetProductUsage", _args, result);
            }
            
            public System.IAsyncResult BeginRunReclamation(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("RunReclamation", _args, callback, asyncState);
                return _result;
            }
            
            public void EndRunReclamation(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("RunReclamation", _args, result);
            }
            
            public System.IAsyncResult BeginGetRunReclamationLastUpdate(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetRunReclamationLastUpdate", _args, callback, asyncState);
                return _result;
            }
            
            public SAM.Client.UI.AdministrationService.LastUpdateResult EndGetRunReclamationLastUpdate(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SAM.Client.UI.AdministrationService.LastUpdateResult)(this.EndInvoke("GetRunReclamationLastUpdate", _args, result)));
            }
            
            public System.IAsyncResult BeginGetManufacturers(string nameFilter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = nameFilter;
                System.IAsyncResult _result = this.BeginInvoke("GetManufacturers", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerSummary> EndGetManufacturers(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerSummary>)(this.EndInvoke("GetManufacturers", _args, result)));
            }
            
            public System.IAsyncResult BeginGetManufacturersCount(string nameFilter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = nameFilter;
                System.IAsyncResult _result = this.BeginInvoke("GetManufacturersCount", _args, callback, asyncState);
                return _result;
            }
            
            public int EndGetManufacturersCount(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((int)(this.EndInvoke("GetManufacturersCount", _args, result)));
            }
            
            public System.IAsyncResult BeginGetManufacturersPaged(string nameFilter, int startIndex, int itemCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = nameFilter;
                _args[1] = startIndex;
                _args[2] = itemCount;
                System.IAsyncResult _result = this.BeginInvoke("GetManufacturersPaged", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerSummary> EndGetManufacturersPaged(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerSummary>)(this.EndInvoke("GetManufacturersPaged", _args, result)));
            }
            
            public System.IAsyncResult BeginGetManufacturerSummaryByName(string name, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = name;
                System.IAsyncResult _result = this.BeginInvoke("GetManufacturerSummaryByName", _args, callback, asyncState);
                return _result;
            }
            
            public SAM.Client.UI.AdministrationService.ManufacturerSummary EndGetManufacturerSummaryByName(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SAM.Client.UI.AdministrationService.ManufacturerSummary)(this.EndInvoke("GetManufacturerSummaryByName", _args, result)));
            }
            
            public System.IAsyncResult BeginSaveManufacturer(string name, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = name;
                System.IAsyncResult _result = this.BeginInvoke("SaveManufacturer", _args, callback, asyncState);
                return _result;
            }
            
            public SAM.Client.UI.AdministrationService.SLM_Manufacturer EndSaveManufacturer(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SAM.Client.UI.AdministrationService.SLM_Manufacturer)(this.EndInvoke("SaveManufacturer", _args, result)));
            }
            
            public System.IAsyncResult BeginDuplicateManufacturerExists(string manufacturerName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = manufacturerName;
                System.IAsyncResult _result = this.BeginInvoke("DuplicateManufacturerExists", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndDuplicateManufacturerExists(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((bool)(this.EndInvoke("DuplicateManufacturerExists", _args, result)));
            }
            
            public System.IAsyncResult BeginGetMergedManufacturers(int manufacturerId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = manufacturerId;
                System.IAsyncResult _result = this.BeginInvoke("GetMergedManufacturers", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerSummary> EndGetMergedManufacturers(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerSummary>)(this.EndInvoke("GetMergedManufacturers", _args, result)));
            }
            
            public System.IAsyncResult BeginAddMergedManufacturers(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = manufacturerId;
                _args[1] = mergedManufacturerIds;
                System.IAsyncResult _result = this.BeginInvoke("AddMergedManufacturers", _args, callback, asyncState);
                return _result;
            }
            
            public void EndAddMergedManufacturers(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("AddMergedManufacturers", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteMergedManufacturers(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = manufacturerId;
                _args[1] = mergedManufacturerIds;
                System.IAsyncResult _result = this.BeginInvoke("DeleteMergedManufacturers", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteMergedManufacturers(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("DeleteMergedManufacturers", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteAllMergedManufacturers(int manufacturerId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = manufacturerId;
                System.IAsyncResult _result = this.BeginInvoke("DeleteAllMergedManufacturers", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteAllMergedManufacturers(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("DeleteAllMergedManufacturers", _args, result);
            }
            
            public System.IAsyncResult BeginGetManufacturerRules(int manufacturerId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = manufacturerId;
                System.IAsyncResult _result = this.BeginInvoke("GetManufacturerRules", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerRule> EndGetManufacturerRules(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerRule>)(this.EndInvoke("GetManufacturerRules", _args, result)));
            }
            
            public System.IAsyncResult BeginSaveManufacturerRules(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerRule> manufacturerRules, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = manufacturerId;
                _args[1] = manufacturerRules;
                System.IAsyncResult _result = this.BeginInvoke("SaveManufacturerRules", _args, callback, asyncState);
                return _result;
            }
            
            public void EndSaveManufacturerRules(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("SaveManufacturerRules", _args, result);
            }
            
            public System.IAsyncResult BeginResolveDynamicManufacturerRules(System.Collections.ObjectModel.ObservableCollection<string> manufacturerRules, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = manufacturerRules;
                System.IAsyncResult _result = this.BeginInvoke("ResolveDynamicManufacturerRules", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerSummary> EndResolveDynamicManufacturerRules(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ManufacturerSummary>)(this.EndInvoke("ResolveDynamicManufacturerRules", _args, result)));
            }
            
            public System.IAsyncResult BeginPublishLdappl(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("PublishLdappl", _args, callback, asyncState);
                return _result;
            }
            
            public void EndPublishLdappl(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("PublishLdappl", _args, result);
            }
            
            public System.IAsyncResult BeginGetPublishLdApplLastUpdate(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetPublishLdApplLastUpdate", _args, callback, asyncState);
                return _result;
            }
            
            public SAM.Client.UI.AdministrationService.LastUpdateResult EndGetPublishLdApplLastUpdate(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SAM.Client.UI.AdministrationService.LastUpdateResult)(this.EndInvoke("GetPublishLdApplLastUpdate", _args, result)));
            }
            
            public System.IAsyncResult BeginIsValidEmailAddressList(string emailAddressList, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = emailAddressList;
                System.IAsyncResult _result = this.BeginInvoke("IsValidEmailAddressList", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndIsValidEmailAddressList(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((bool)(this.EndInvoke("IsValidEmailAddressList", _args, result)));
            }
            
            public System.IAsyncResult BeginNormalizeEmailAddressList(string emailAddressList, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = emailAddressList;
                System.IAsyncResult _result = this.BeginInvoke("NormalizeEmailAddressList", _args, callback, asyncState);
                return _result;
            }
            
            public string EndNormalizeEmailAddressList(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((string)(this.EndInvoke("NormalizeEmailAddressList", _args, result)));
            }
            
            public System.IAsyncResult BeginGetEmailSettings(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetEmailSettings", _args, callback, asyncState);
                return _result;
            }
            
            public SAM.Client.UI.AdministrationService.SmtpConfig EndGetEmailSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SAM.Client.UI.AdministrationService.SmtpConfig)(this.EndInvoke("GetEmailSettings", _args, result)));
            }
            
            public System.IAsyncResult BeginSetEmailSettings(SAM.Client.UI.AdministrationService.SmtpConfig smtpConfig, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = smtpConfig;
                System.IAsyncResult _result = this.BeginInvoke("SetEmailSettings", _args, callback, asyncState);
                return _result;
            }
            
            public void EndSetEmailSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("SetEmailSettings", _args, result);
            }
            
            public System.IAsyncResult BeginGetCalculateProductWhenSaving(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = this.BeginInvoke("GetCalculateProductWhenSaving", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndGetCalculateProductWhenSaving(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((bool)(this.EndInvoke("GetCalculateProductWhenSaving", _args, result)));
            }
            
            public System.IAsyncResult BeginSetCalculateProductWhenSaving(bool calculateProductWhenSaving, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = calculateProductWhenSaving;
                System.IAsyncResult _result = this.BeginInvoke("SetCalculateProductWhenSaving", _args, callback, asyncState);
                return _result;
            }
            
            public void EndSetCalculateProductWhenSaving(System.IAsyncResult result) {
                object[] _args = new object[0];
                this.EndInvoke("SetCalculateProductWhenSaving", _args, result);
            }
        }
    }
}
