namespace SAM.Client.UI.AdministrationService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<IAdministrationService>, IAdministrationService {
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginHasEditRightsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndHasEditRightsDelegate;
        
        private System.Threading.SendOrPostCallback onHasEditRightsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginHasSoftwareDistributionRightsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndHasSoftwareDistributionRightsDelegate;
        
        private System.Threading.SendOrPostCallback onHasSoftwareDistributionRightsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductsDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductDefinitionFilesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductDefinitionFilesDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductDefinitionFilesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductUsageFilesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductUsageFilesDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductUsageFilesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSaveCustomProductDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSaveCustomProductDelegate;
        
        private System.Threading.SendOrPostCallback onSaveCustomProductCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginDuplicateProductExistsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndDuplicateProductExistsDelegate;
        
        private System.Threading.SendOrPostCallback onDuplicateProductExistsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSetProductDefinitionFilesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSetProductDefinitionFilesDelegate;
        
        private System.Threading.SendOrPostCallback onSetProductDefinitionFilesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSetProductUsageFilesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSetProductUsageFilesDelegate;
        
        private System.Threading.SendOrPostCallback onSetProductUsageFilesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginDeleteCustomProductDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndDeleteCustomProductDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteCustomProductCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetLicensesAssociatedWithProductDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetLicensesAssociatedWithProductDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicensesAssociatedWithProductCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSetProductActionDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSetProductActionDelegate;
        
        private System.Threading.SendOrPostCallback onSetProductActionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSetProductActionByFilterDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSetProductActionByFilterDelegate;
        
        private System.Threading.SendOrPostCallback onSetProductActionByFilterCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSetAllProductActionDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSetAllProductActionDelegate;
        
        private System.Threading.SendOrPostCallback onSetAllProductActionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetFilesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetFilesDelegate;
        
        private System.Threading.SendOrPostCallback onGetFilesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSetWebProductUrlsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSetWebProductUrlsDelegate;
        
        private System.Threading.SendOrPostCallback onSetWebProductUrlsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetWebProductUrlsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetWebProductUrlsDelegate;
        
        private System.Threading.SendOrPostCallback onGetWebProductUrlsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSaveReclamationTemplateDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSaveReclamationTemplateDelegate;
        
        private System.Threading.SendOrPostCallback onSaveReclamationTemplateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetReclamationTemplateOrAppDefaultsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetReclamationTemplateOrAppDefaultsDelegate;
        
        private System.Threading.SendOrPostCallback onGetReclamationTemplateOrAppDefaultsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductReclamationDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductReclamationDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductReclamationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSaveProductReclamationSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSaveProductReclamationSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveProductReclamationSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductReclamationSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductReclamationSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductReclamationSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductReclamationStatusesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductReclamationStatusesDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductReclamationStatusesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetContainedProductReclamationStatusesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetContainedProductReclamationStatusesDelegate;
        
        private System.Threading.SendOrPostCallback onGetContainedProductReclamationStatusesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetReclamationTaskStatusesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetReclamationTaskStatusesDelegate;
        
        private System.Threading.SendOrPostCallback onGetReclamationTaskStatusesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductReclamationComputerGroupsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductReclamationComputerGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductReclamationComputerGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginDeleteProductReclamationComputerGroupsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndDeleteProductReclamationComputerGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteProductReclamationComputerGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetPackagesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetPackagesDelegate;
        
        private System.Threading.SendOrPostCallback onGetPackagesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetDeliveryMethodsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetDeliveryMethodsDelegate;
        
        private System.Threading.SendOrPostCallback onGetDeliveryMethodsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetDistAndPatchBehaviorsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetDistAndPatchBehaviorsDelegate;
        
        private System.Threading.SendOrPostCallback onGetDistAndPatchBehaviorsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetRebootBehaviorsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetRebootBehaviorsDelegate;
        
        private System.Threading.SendOrPostCallback onGetRebootBehaviorsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetPolicyTasksDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetPolicyTasksDelegate;
        
        private System.Threading.SendOrPostCallback onGetPolicyTasksCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetAllocationsForProductDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetAllocationsForProductDelegate;
        
        private System.Threading.SendOrPostCallback onGetAllocationsForProductCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSetAllocationsForProductDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSetAllocationsForProductDelegate;
        
        private System.Threading.SendOrPostCallback onSetAllocationsForProductCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetComputerGroupsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetComputerGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onGetComputerGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetComputerGroupsByNameDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetComputerGroupsByNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetComputerGroupsByNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetComputerGroupsCountDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetComputerGroupsCountDelegate;
        
        private System.Threading.SendOrPostCallback onGetComputerGroupsCountCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetComputerGroupsCountByNameDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetComputerGroupsCountByNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetComputerGroupsCountByNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetComputerGroupsPagedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetComputerGroupsPagedDelegate;
        
        private System.Threading.SendOrPostCallback onGetComputerGroupsPagedCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetComputerGroupsPagedByNameDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetComputerGroupsPagedByNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetComputerGroupsPagedByNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginComputerGroupNameExistsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndComputerGroupNameExistsDelegate;
        
        private System.Threading.SendOrPostCallback onComputerGroupNameExistsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSaveComputerGroupDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSaveComputerGroupDelegate;
        
        private System.Threading.SendOrPostCallback onSaveComputerGroupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginDeleteComputerGroupDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndDeleteComputerGroupDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteComputerGroupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetLicensesAssociatedWithComputerGroupDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetLicensesAssociatedWithComputerGroupDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicensesAssociatedWithComputerGroupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductsWithReclamationSettingsAssociatedWithComputerGroupDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductsWithReclamationSettingsAssociatedWithComputerGroupDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductsWithReclamationSettingsAssociatedWithComputerGroupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetRootCustomGroupsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetRootCustomGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onGetRootCustomGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetSubCustomGroupsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetSubCustomGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onGetSubCustomGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetQueriesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetQueriesDelegate;
        
        private System.Threading.SendOrPostCallback onGetQueriesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductAllocationComputerGroupsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductAllocationComputerGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductAllocationComputerGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductGroupsMembersDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductGroupsMembersDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductGroupsMembersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductGroupsMembersExDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductGroupsMembersExDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductGroupsMembersExCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductGroupRulesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductGroupRulesDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductGroupRulesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSaveProductGroupRulesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSaveProductGroupRulesDelegate;
        
        private System.Threading.SendOrPostCallback onSaveProductGroupRulesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginResolveDynamicProductRulesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndResolveDynamicProductRulesDelegate;
        
        private System.Threading.SendOrPostCallback onResolveDynamicProductRulesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSaveProductGroupDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSaveProductGroupDelegate;
        
        private System.Threading.SendOrPostCallback onSaveProductGroupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginDeleteProductGroupDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndDeleteProductGroupDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteProductGroupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginAddProductGroupMembersDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndAddProductGroupMembersDelegate;
        
        private System.Threading.SendOrPostCallback onAddProductGroupMembersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginDeleteProductGroupMembersDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndDeleteProductGroupMembersDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteProductGroupMembersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductGroupDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductGroupDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductGroupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductGroupByNameAndVersionDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductGroupByNameAndVersionDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductGroupByNameAndVersionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductGroupReclamationDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductGroupReclamationDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductGroupReclamationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSaveProductGroupReclamationDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSaveProductGroupReclamationDelegate;
        
        private System.Threading.SendOrPostCallback onSaveProductGroupReclamationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetProductGroupComputerDetailsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetProductGroupComputerDetailsDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductGroupComputerDetailsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginCalculateProductUsageDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndCalculateProductUsageDelegate;
        
        private System.Threading.SendOrPostCallback onCalculateProductUsageCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginCalculateAllProductsUsageAndComplianceDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndCalculateAllProductsUsageAndComplianceDelegate;
        
        private System.Threading.SendOrPostCallback onCalculateAllProductsUsageAndComplianceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetUsageAndComplianceLastUpdateDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetUsageAndComplianceLastUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onGetUsageAndComplianceLastUpdateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginResetProductUsageDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndResetProductUsageDelegate;
        
        private System.Threading.SendOrPostCallback onResetProductUsageCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginRunReclamationDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndRunReclamationDelegate;
        
        private System.Threading.SendOrPostCallback onRunReclamationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetRunReclamationLastUpdateDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetRunReclamationLastUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onGetRunReclamationLastUpdateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetManufacturersDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetManufacturersDelegate;
        
        private System.Threading.SendOrPostCallback onGetManufacturersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetManufacturersCountDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetManufacturersCountDelegate;
        
        private System.Threading.SendOrPostCallback onGetManufacturersCountCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetManufacturersPagedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetManufacturersPagedDelegate;
        
        private System.Threading.SendOrPostCallback onGetManufacturersPagedCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetManufacturerSummaryByNameDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetManufacturerSummaryByNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetManufacturerSummaryByNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSaveManufacturerDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSaveManufacturerDelegate;
        
        private System.Threading.SendOrPostCallback onSaveManufacturerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginDuplicateManufacturerExistsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndDuplicateManufacturerExistsDelegate;
        
        private System.Threading.SendOrPostCallback onDuplicateManufacturerExistsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetMergedManufacturersDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetMergedManufacturersDelegate;
        
        private System.Threading.SendOrPostCallback onGetMergedManufacturersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginAddMergedManufacturersDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndAddMergedManufacturersDelegate;
        
        private System.Threading.SendOrPostCallback onAddMergedManufacturersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginDeleteMergedManufacturersDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndDeleteMergedManufacturersDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteMergedManufacturersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginDeleteAllMergedManufacturersDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndDeleteAllMergedManufacturersDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteAllMergedManufacturersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetManufacturerRulesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetManufacturerRulesDelegate;
        
        private System.Threading.SendOrPostCallback onGetManufacturerRulesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSaveManufacturerRulesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSaveManufacturerRulesDelegate;
        
        private System.Threading.SendOrPostCallback onSaveManufacturerRulesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginResolveDynamicManufacturerRulesDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndResolveDynamicManufacturerRulesDelegate;
        
        private System.Threading.SendOrPostCallback onResolveDynamicManufacturerRulesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginPublishLdapplDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndPublishLdapplDelegate;
        
        private System.Threading.SendOrPostCallback onPublishLdapplCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetPublishLdApplLastUpdateDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetPublishLdApplLastUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onGetPublishLdApplLastUpdateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginIsValidEmailAddressListDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndIsValidEmailAddressListDelegate;
        
        private System.Threading.SendOrPostCallback onIsValidEmailAddressListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginNormalizeEmailAddressListDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndNormalizeEmailAddressListDelegate;
        
        private System.Threading.SendOrPostCallback onNormalizeEmailAddressListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetEmailSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetEmailSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onGetEmailSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSetEmailSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSetEmailSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSetEmailSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginGetCalculateProductWhenSavingDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndGetCalculateProductWhenSavingDelegate;
        
        private System.Threading.SendOrPostCallback onGetCalculateProductWhenSavingCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginSetCalculateProductWhenSavingDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndSetCalculateProductWhenSavingDelegate;
        
        private System.Threading.SendOrPostCallback onSetCalculateProductWhenSavingCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
    }
}
