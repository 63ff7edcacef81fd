using System;
using System.Collections.ObjectModel;
using System.ServiceModel;

namespace SAM.Client.UI.AdministrationService
{
  #region IAdministrationService
  /// <summary>
  /// This is the service interface to call into when accessing the Administration service API.
  /// </summary>
  [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
  [ServiceContract(ConfigurationName = "AdministrationService.IAdministrationService")]
  public interface IAdministrationService
  {
    #region SAMServiceBase

    [OperationContract(Action = "http://tempuri.org/ISAMServiceBase/HasEditRights", AsyncPattern = true, ReplyAction = "http://tempuri.org/ISAMServiceBase/HasEditRightsResponse")]
    IAsyncResult BeginHasEditRights(AsyncCallback callback, Object asyncState);
    Boolean EndHasEditRights(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/ISAMServiceBase/HasSoftwareDistributionRights", AsyncPattern = true, ReplyAction = "http://tempuri.org/ISAMServiceBase/HasSoftwareDistributionRightsResponse")]
    IAsyncResult BeginHasSoftwareDistributionRights(AsyncCallback callback, Object asyncState);
    Boolean EndHasSoftwareDistributionRights(IAsyncResult result);
    #endregion

    #region ProductDetails
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProduct", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductResponse")]
    IAsyncResult BeginGetProduct(Int32 productIdn, AsyncCallback callback, Object asyncState);
    Product EndGetProduct(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProducts", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductsResponse")]
    IAsyncResult BeginGetProducts(Int32 manufacturerIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<Product> EndGetProducts(IAsyncResult result);

    #region Files
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductDefinitionFiles", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductDefinitionFilesResponse")]
    IAsyncResult BeginGetProductDefinitionFiles(Int32 productIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<FileInfo> EndGetProductDefinitionFiles(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductUsageFiles", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductUsageFilesResponse")]
    IAsyncResult BeginGetProductUsageFiles(Int32 productIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<FileInfo> EndGetProductUsageFiles(IAsyncResult result);
    #endregion

    #region Save products
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SaveCustomProduct", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SaveCustomProductResponse")]
    IAsyncResult BeginSaveCustomProduct(Product product, AsyncCallback callback, Object asyncState);
    Product EndSaveCustomProduct(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/DuplicateProductExists", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/DuplicateProductExistsResponse")]
    IAsyncResult BeginDuplicateProductExists(Product product, AsyncCallback callback, Object asyncState);
    Boolean EndDuplicateProductExists(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SetProductDefinitionFiles", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SetProductDefinitionFilesResponse")]
    IAsyncResult BeginSetProductDefinitionFiles(Product product, ObservableCollection<FileInfo> files, AsyncCallback callback, Object asyncState);
    void EndSetProductDefinitionFiles(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SetProductUsageFiles", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SetProductUsageFilesResponse")]
    IAsyncResult BeginSetProductUsageFiles(Product product, ObservableCollection<FileInfo> files, AsyncCallback callback, Object asyncState);
    void EndSetProductUsageFiles(IAsyncResult result);
    #endregion

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/DeleteCustomProduct", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/DeleteCustomProductResponse")]
    IAsyncResult BeginDeleteCustomProduct(Product product, AsyncCallback callback, Object asyncState);
    void EndDeleteCustomProduct(IAsyncResult result);

    #region Licenses
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetLicensesAssociatedWithProduct", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetLicensesAssociatedWithProductResponse")]
    IAsyncResult BeginGetLicensesAssociatedWithProduct(Int32 productIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<LicenseSummaryDetail> EndGetLicensesAssociatedWithProduct(IAsyncResult result);
    #endregion
    #endregion

    #region ProductGrid

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SetProductAction", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SetProductActionResponse")]
    IAsyncResult BeginSetProductAction(ObservableCollection<Int32> productIds, ProductAction productAction, AsyncCallback callback, Object asyncState);
    void EndSetProductAction(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SetProductActionByFilter", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SetProductActionByFilterResponse")]
    IAsyncResult BeginSetProductActionByFilter(InventoryFilter inventoryFilter, ProductAction productAction, AsyncCallback callback, Object asyncState);
    void EndSetProductActionByFilter(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SetAllProductAction", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SetAllProductActionResponse")]
    IAsyncResult BeginSetAllProductAction(ProductAction currentAction, ProductAction newAction, AsyncCallback callback, Object asyncState);
    void EndSetAllProductAction(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetFiles", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetFilesResponse")]
    IAsyncResult BeginGetFiles(String nameToSearchOn, AsyncCallback callback, Object asyncState);
    ObservableCollection<FileInfo> EndGetFiles(IAsyncResult result);
    #endregion

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SetWebProductUrls", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SetWebProductUrlsResponse")]
    IAsyncResult BeginSetWebProductUrls(Product product, ObservableCollection<string> urls, AsyncCallback callback, Object asyncState);
    void EndSetWebProductUrls(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetWebProductUrls", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetWebProductUrlsResponse")]
    IAsyncResult BeginGetWebProductUrls(Int32 productIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<String> EndGetWebProductUrls(IAsyncResult result);

    #region ProductReclamation
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SaveReclamationTemplate", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SaveReclamationTemplateResponse")]
    IAsyncResult BeginSaveReclamationTemplate(ProductReclamationSettings template, AsyncCallback callback, Object asyncState);
    ProductReclamationSettings EndSaveReclamationTemplate(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetReclamationTemplateOrAppDefaults", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetReclamationTemplateOrAppDefaultsResponse")]
    IAsyncResult BeginGetReclamationTemplateOrAppDefaults(AsyncCallback callback, Object asyncState);
    ProductReclamationSettings EndGetReclamationTemplateOrAppDefaults(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductReclamation", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductReclamationResponse")]
    IAsyncResult BeginGetProductReclamation(Int32 product_Idn, AsyncCallback callback, Object asyncState);
    SLM_ProductReclamation EndGetProductReclamation(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SaveProductReclamationSettings", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SaveProductReclamationSettingsResponse")]
    IAsyncResult BeginSaveProductReclamationSettings(ProductReclamationSettings productReclamation, AsyncCallback callback, Object asyncState);
    ProductReclamationSettings EndSaveProductReclamationSettings(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductReclamationSettings", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductReclamationSettingsResponse")]
    IAsyncResult BeginGetProductReclamationSettings(Int32 product_Idn, AsyncCallback callback, Object asyncState);
    ProductReclamationSettings EndGetProductReclamationSettings(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductReclamationStatuses", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductReclamationStatusesResponse")]
    IAsyncResult BeginGetProductReclamationStatuses(String nameFilter, AsyncCallback callback, Object asyncState);
    ObservableCollection<ProductReclamationStatus> EndGetProductReclamationStatuses(IAsyncResult result);
    
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetContainedProductReclamationStatuses", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetContainedProductReclamationStatusesResponse")]
    IAsyncResult BeginGetContainedProductReclamationStatuses(Int32 product_Idn, AsyncCallback callback, Object asyncState);
    ObservableCollection<ProductReclamationStatus> EndGetContainedProductReclamationStatuses(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetReclamationTaskStatuses", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetReclamationTaskStatusesResponse")]
    IAsyncResult BeginGetReclamationTaskStatuses(Int32 productReclamation_Idn, AsyncCallback callback, Object asyncState);
    ObservableCollection<SLM_ReclamationTaskStatus> EndGetReclamationTaskStatuses(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductReclamationComputerGroups", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductReclamationComputerGroupsResponse")]
    IAsyncResult BeginGetProductReclamationComputerGroups(Int32 productReclamationId, AsyncCallback callback, Object asyncState);
    ObservableCollection<ComputerGroupSummary> EndGetProductReclamationComputerGroups(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/DeleteProductReclamationComputerGroups", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/DeleteProductReclamationComputerGroupsResponse")]
    IAsyncResult BeginDeleteProductReclamationComputerGroups(Int32 productReclamation_Idn, AsyncCallback callback, Object asyncState);
    void EndDeleteProductReclamationComputerGroups(IAsyncResult result);
    #endregion

    #region SoftwareDistribution
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetPackages", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetPackagesResponse")]
    IAsyncResult BeginGetPackages(String nameFilter, Int32 consoleUserId, AsyncCallback callback, Object asyncState);
    ObservableCollection<Package> EndGetPackages(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetDeliveryMethods", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetDeliveryMethodsResponse")]
    IAsyncResult BeginGetDeliveryMethods(String nameFilter, Int32 consoleUserId, AsyncCallback callback, Object asyncState);
    ObservableCollection<DeliveryMethod> EndGetDeliveryMethods(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetDistAndPatchBehaviors", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetDistAndPatchBehaviorsResponse")]
    IAsyncResult BeginGetDistAndPatchBehaviors(String nameFilter, Int32 consoleUserId, AsyncCallback callback, Object asyncState);
    ObservableCollection<AgentBehavior> EndGetDistAndPatchBehaviors(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetRebootBehaviors", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetRebootBehaviorsResponse")]
    IAsyncResult BeginGetRebootBehaviors(String nameFilter, Int32 consoleUserId, AsyncCallback callback, Object asyncState);
    ObservableCollection<AgentBehavior> EndGetRebootBehaviors(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetPolicyTasks", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetPolicyTasksResponse")]
    IAsyncResult BeginGetPolicyTasks(String nameFilter, Int32 consoleUserIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<PolicyTaskSummary> EndGetPolicyTasks(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetAllocationsForProduct", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetAllocationsForProductResponse")]
    IAsyncResult BeginGetAllocationsForProduct(Int32 product_Idn, AsyncCallback callback, Object asyncState);
    ObservableCollection<ProductAllocation> EndGetAllocationsForProduct(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SetAllocationsForProduct", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SetAllocationsForProductResponse")]
    IAsyncResult BeginSetAllocationsForProduct(Int32 product_Idn, ObservableCollection<ProductAllocation> productAllocations, AsyncCallback callback, Object asyncState);
    void EndSetAllocationsForProduct(IAsyncResult result);
    #endregion

    #region ComputerGroups
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetComputerGroups", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetComputerGroupsResponse")]
    IAsyncResult BeginGetComputerGroups(AsyncCallback callback, Object asyncState);
    ObservableCollection<ComputerGroupSummary> EndGetComputerGroups(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetComputerGroupsByName", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetComputerGroupsByNameResponse")]
    IAsyncResult BeginGetComputerGroupsByName(String nameFilter, AsyncCallback callback, Object asyncState);
    ObservableCollection<ComputerGroupSummary> EndGetComputerGroupsByName(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetComputerGroupsCount", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetComputerGroupsCountResponse")]
    IAsyncResult BeginGetComputerGroupsCount(AsyncCallback callback, Object asyncState);
    Int32 EndGetComputerGroupsCount(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetComputerGroupsCountByName", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetComputerGroupsCountByNameResponse")]
    IAsyncResult BeginGetComputerGroupsCountByName(String nameFilter, AsyncCallback callback, Object asyncState);
    Int32 EndGetComputerGroupsCountByName(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetComputerGroupsPaged", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetComputerGroupsPagedResponse")]
    IAsyncResult BeginGetComputerGroupsPaged(Int32 startIindex, Int32 itemCount, AsyncCallback callback, Object asyncState);
    ObservableCollection<ComputerGroupSummary> EndGetComputerGroupsPaged(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetComputerGroupsPagedByName", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetComputerGroupsPagedByNameResponse")]
    IAsyncResult BeginGetComputerGroupsPagedByName(String nameFilter, Int32 startIindex, Int32 itemCount, AsyncCallback callback, Object asyncState);
    ObservableCollection<ComputerGroupSummary> EndGetComputerGroupsPagedByName(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/ComputerGroupNameExists", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/ComputerGroupNameExistsResponse")]
    IAsyncResult BeginComputerGroupNameExists(String name, AsyncCallback callback, Object asyncState);
    Boolean EndComputerGroupNameExists(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SaveComputerGroup", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SaveComputerGroupResponse")]
    IAsyncResult BeginSaveComputerGroup(ComputerGroupSummary computerGroupSummary, AsyncCallback callback, Object asyncState);
    void EndSaveComputerGroup(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/DeleteComputerGroup", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/DeleteComputerGroupResponse")]
    IAsyncResult BeginDeleteComputerGroup(ComputerGroupSummary computerGroupSummary, AsyncCallback callback, Object asyncState);
    void EndDeleteComputerGroup(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetLicensesAssociatedWithComputerGroup", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetLicensesAssociatedWithComputerGroupResponse")]
    IAsyncResult BeginGetLicensesAssociatedWithComputerGroup(ComputerGroupSummary computerGroupSummary, AsyncCallback callback, Object asyncState);
    ObservableCollection<LicenseSummaryDetail> EndGetLicensesAssociatedWithComputerGroup(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductsWithReclamationSettingsAssociatedWithComputerGroup", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductsWithReclamationSettingsAssociatedWithComputerGroupResponse")]
    IAsyncResult BeginGetProductsWithReclamationSettingsAssociatedWithComputerGroup(Int32 computerGroupIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<Product> EndGetProductsWithReclamationSettingsAssociatedWithComputerGroup(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetRootCustomGroups", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetRootCustomGroupsResponse")]
    IAsyncResult BeginGetRootCustomGroups(CustomGroupType customGroupType, Int32 ownerIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<CustomGroup> EndGetRootCustomGroups(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetSubCustomGroups", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetSubCustomGroupsResponse")]
    IAsyncResult BeginGetSubCustomGroups(Int32 parentGroupIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<CustomGroup> EndGetSubCustomGroups(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetQueries", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetQueriesResponse")]
    IAsyncResult BeginGetQueries(Int32 parentGroupIdn, Int32 consoleUserIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<Query> EndGetQueries(IAsyncResult result);
    #endregion

    #region ProductAllocation
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductAllocationComputerGroups", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductAllocationComputerGroupsResponse")]
    IAsyncResult BeginGetProductAllocationComputerGroups(AsyncCallback callback, Object asyncState);
    ObservableCollection<ComputerGroupSummary> EndGetProductAllocationComputerGroups(IAsyncResult result);
    #endregion

    #region Product Groups

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductGroupsMembers", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductGroupsMembersResponse")]
    IAsyncResult BeginGetProductGroupsMembers(ProductGroup productGroup, AsyncCallback callback, Object asyncState);
    ObservableCollection<ProductSummary> EndGetProductGroupsMembers(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductGroupsMembersEx", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductGroupsMembersExResponse")]
    IAsyncResult BeginGetProductGroupsMembersEx(ProductGroup productGroup, ObservableCollection<Int32> computerGroupIds, AsyncCallback callback, Object asyncState);
    ObservableCollection<ProductSummary> EndGetProductGroupsMembersEx(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductGroupRules", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductGroupRulesResponse")]
    IAsyncResult BeginGetProductGroupRules(Int32 productIdn, AsyncCallback callback, Object asyncState);
    ObservableCollection<ProductRule> EndGetProductGroupRules(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SaveProductGroupRules", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SaveProductGroupRulesResponse")]
    IAsyncResult BeginSaveProductGroupRules(Int32 productIdn, ObservableCollection<ProductRule> productRules, AsyncCallback callback, Object asyncState);
    void EndSaveProductGroupRules(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/ResolveDynamicProductRules", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/ResolveDynamicProductRulesResponse")]
    IAsyncResult BeginResolveDynamicProductRules(ObservableCollection<ProductRule> productRules, AsyncCallback callback, Object asyncState);
    ObservableCollection<DynamicRuleResult> EndResolveDynamicProductRules(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SaveProductGroup", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SaveProductGroupResponse")]
    IAsyncResult BeginSaveProductGroup(ProductGroup productGroup, ObservableCollection<Int32> subProductIds, AsyncCallback callback, Object asyncState);
    ProductGroup EndSaveProductGroup(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/DeleteProductGroup", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/DeleteProductGroupResponse")]
    IAsyncResult BeginDeleteProductGroup(Int32 productIdn, AsyncCallback callback, Object asyncState);
    void EndDeleteProductGroup(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/AddProductGroupMembers", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/AddProductGroupMembersResponse")]
    IAsyncResult BeginAddProductGroupMembers(ProductGroup productGroup, ObservableCollection<Int32> subProductIds, AsyncCallback callback, Object asyncState);
    void EndAddProductGroupMembers(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/DeleteProductGroupMembers", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/DeleteProductGroupMembersResponse")]
    IAsyncResult BeginDeleteProductGroupMembers(ProductGroup productGroup, ObservableCollection<Int32> productIds, AsyncCallback callback, Object asyncState);
    void EndDeleteProductGroupMembers(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductGroup", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductGroupResponse")]
    IAsyncResult BeginGetProductGroup(Int32 productId, AsyncCallback callback, Object asyncState);
    ProductGroup EndGetProductGroup(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductGroupByNameAndVersion", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductGroupByNameAndVersionResponse")]
    IAsyncResult BeginGetProductGroupByNameAndVersion(String productGroupName, String version, AsyncCallback callback, Object asyncState);
    ProductGroup EndGetProductGroupByNameAndVersion(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductGroupReclamation", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductGroupReclamationResponse")]
    IAsyncResult BeginGetProductGroupReclamation(Int32 productGroup_Id, AsyncCallback callback, Object asyncState);
    ProductGroupReclamationSettings EndGetProductGroupReclamation(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SaveProductGroupReclamation", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SaveProductGroupReclamationResponse")]
    IAsyncResult BeginSaveProductGroupReclamation(ProductGroup group, ProductGroupReclamationSettings reclamation, AsyncCallback callback, Object asyncState);
    void EndSaveProductGroupReclamation(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetProductGroupComputerDetails", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetProductGroupComputerDetailsResponse")]
    IAsyncResult BeginGetProductGroupComputerDetails(ObservableCollection<Int32> productIds, AsyncCallback callback, Object asyncState);
    ObservableCollection<ProductGroupComputerDetails> EndGetProductGroupComputerDetails(IAsyncResult result);
    #endregion

    #region Usage And Compliance
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/CalculateProductUsage", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/CalculateProductUsageResponse")]
    IAsyncResult BeginCalculateProductUsage(Int32 productIdn, AsyncCallback callback, Object asyncState);
    void EndCalculateProductUsage(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/CalculateAllProductsUsageAndCompliance", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/CalculateAllProductsUsageAndComplianceResponse")]
    IAsyncResult BeginCalculateAllProductsUsageAndCompliance(AsyncCallback callback, Object asyncState);
    void EndCalculateAllProductsUsageAndCompliance(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetUsageAndComplianceLastUpdate", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetUsageAndComplianceLastUpdateResponse")]
    IAsyncResult BeginGetUsageAndComplianceLastUpdate(AsyncCallback callback, Object asyncState);
    LastUpdateResult EndGetUsageAndComplianceLastUpdate(IAsyncResult result);
    #endregion

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/ResetProductUsage", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/ResetProductUsageResponse")]
    IAsyncResult BeginResetProductUsage(Int32 productIdn, Int32 consoleUserIdn, AsyncCallback callback, Object asyncState);
    void EndResetProductUsage(IAsyncResult result);

    #region Reclamation
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/RunReclamation", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/RunReclamationResponse")]
    IAsyncResult BeginRunReclamation(AsyncCallback callback, Object asyncState);
    void EndRunReclamation(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetRunReclamationLastUpdate", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetRunReclamationLastUpdateResponse")]
    IAsyncResult BeginGetRunReclamationLastUpdate(AsyncCallback callback, Object asyncState);
    LastUpdateResult EndGetRunReclamationLastUpdate(IAsyncResult result);
    #endregion

    #region Manufacturer
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetManufacturers", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetManufacturersResponse")]
    IAsyncResult BeginGetManufacturers(String nameFilter, AsyncCallback callback, Object asyncState);
    ObservableCollection<ManufacturerSummary> EndGetManufacturers(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetManufacturersCount", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetManufacturersCountResponse")]
    IAsyncResult BeginGetManufacturersCount(String nameFilter, AsyncCallback callback, Object asyncState);
    Int32 EndGetManufacturersCount(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetManufacturersPaged", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetManufacturersPagedResponse")]
    IAsyncResult BeginGetManufacturersPaged(String nameFilter, Int32 startIndex, Int32 itemCount, AsyncCallback callback, Object asyncState);
    ObservableCollection<ManufacturerSummary> EndGetManufacturersPaged(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetManufacturerSummaryByName", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetManufacturerSummaryByNameResponse")]
    IAsyncResult BeginGetManufacturerSummaryByName(String name, AsyncCallback callback, Object asyncState);
    ManufacturerSummary EndGetManufacturerSummaryByName(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SaveManufacturer", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SaveManufacturerResponse")]
    IAsyncResult BeginSaveManufacturer(String name, AsyncCallback callback, Object asyncState);
    SLM_Manufacturer EndSaveManufacturer(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/DuplicateManufacturerExists", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/DuplicateManufacturerExistsResponse")]
    IAsyncResult BeginDuplicateManufacturerExists(String manufacturerName, AsyncCallback callback, Object asyncState);
    Boolean EndDuplicateManufacturerExists(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetMergedManufacturers", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetMergedManufacturersResponse")]
    IAsyncResult BeginGetMergedManufacturers(Int32 manufacturerId, AsyncCallback callback, Object asyncState);
    ObservableCollection<ManufacturerSummary> EndGetMergedManufacturers(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/AddMergedManufacturers", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/AddMergedManufacturersResponse")]
    IAsyncResult BeginAddMergedManufacturers(Int32 manufacturerId, ObservableCollection<Int32> mergedManufacturerIds, AsyncCallback callback, Object asyncState);
    void EndAddMergedManufacturers(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/DeleteMergedManufacturers", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/DeleteMergedManufacturersResponse")]
    IAsyncResult BeginDeleteMergedManufacturers(Int32 manufacturerId, ObservableCollection<Int32> mergedManufacturerIds, AsyncCallback callback, Object asyncState);
    void EndDeleteMergedManufacturers(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/DeleteAllMergedManufacturers", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/DeleteAllMergedManufacturersResponse")]
    IAsyncResult BeginDeleteAllMergedManufacturers(Int32 manufacturerId, AsyncCallback callback, Object asyncState);
    void EndDeleteAllMergedManufacturers(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetManufacturerRules", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetManufacturerRulesResponse")]
    IAsyncResult BeginGetManufacturerRules(Int32 manufacturerId, AsyncCallback callback, Object asyncState);
    ObservableCollection<ManufacturerRule> EndGetManufacturerRules(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SaveManufacturerRules", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SaveManufacturerRulesResponse")]
    IAsyncResult BeginSaveManufacturerRules(Int32 manufacturerId, ObservableCollection<ManufacturerRule> manufacturerRules, AsyncCallback callback, Object asyncState);
    void EndSaveManufacturerRules(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/ResolveDynamicManufacturerRules", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/ResolveDynamicManufacturerRulesResponse")]
    IAsyncResult BeginResolveDynamicManufacturerRules(ObservableCollection<String> manufacturerRules, AsyncCallback callback, Object asyncState);
    ObservableCollection<ManufacturerSummary> EndResolveDynamicManufacturerRules(IAsyncResult result);
    #endregion

    #region Inventory
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/PublishLdappl", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/PublishLdapplResponse")]
    IAsyncResult BeginPublishLdappl(AsyncCallback callback, Object asyncState);
    void EndPublishLdappl(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetPublishLdApplLastUpdate", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetPublishLdApplLastUpdateResponse")]
    IAsyncResult BeginGetPublishLdApplLastUpdate(AsyncCallback callback, Object asyncState);
    LastUpdateResult EndGetPublishLdApplLastUpdate(IAsyncResult result);
    #endregion

    #region Settings
    [OperationContract(Action = "http://tempuri.org/IAdministrationService/IsValidEmailAddressList", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/IsValidEmailAddressListResponse")]
    IAsyncResult BeginIsValidEmailAddressList(String emailAddressList, AsyncCallback callback, Object asyncState);
    Boolean EndIsValidEmailAddressList(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/NormalizeEmailAddressList", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/NormalizeEmailAddressListResponse")]
    IAsyncResult BeginNormalizeEmailAddressList(String emailAddressList, AsyncCallback callback, Object asyncState);
    String EndNormalizeEmailAddressList(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetEmailSettings", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetEmailSettingsResponse")]
    IAsyncResult BeginGetEmailSettings(AsyncCallback callback, Object asyncState);
    SmtpConfig EndGetEmailSettings(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SetEmailSettings", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SetEmailSettingsResponse")]
    IAsyncResult BeginSetEmailSettings(SmtpConfig smtpConfig, AsyncCallback callback, Object asyncState);
    void EndSetEmailSettings(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/GetCalculateProductWhenSaving", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/GetCalculateProductWhenSavingResponse")]
    IAsyncResult BeginGetCalculateProductWhenSaving(AsyncCallback callback, Object asyncState);
    Boolean EndGetCalculateProductWhenSaving(IAsyncResult result);

    [OperationContract(Action = "http://tempuri.org/IAdministrationService/SetCalculateProductWhenSaving", AsyncPattern = true, ReplyAction = "http://tempuri.org/IAdministrationService/SetCalculateProductWhenSavingResponse")]
    IAsyncResult BeginSetCalculateProductWhenSaving(Boolean calculateProductWhenSaving, AsyncCallback callback, Object asyncState);
    void EndSetCalculateProductWhenSaving(IAsyncResult result);
    #endregion

  }
  #endregion
}
