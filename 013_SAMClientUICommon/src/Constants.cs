/*
 * Gathers the client UI's shared values in one static class: message names (many grouped as a
 * request with Completed and Error replies), console tab names, sentinel ids and prices, paging
 * and timer settings, shared brushes, and enums for folder kinds, group types and grid columns.
 * Two dictionaries map grid columns to data field names. Most members are const, so their values
 * are copied into calling code when it compiles, and a change needs that code rebuilt. The static
 * fields, brushes and dictionaries are read at run time; each is one shared instance, so a change
 * to it is seen by every reader. Several enum members are aliases sharing a number, so a
 * column-map lookup by an alias finds its original's entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace SAM.Client.UI.Common
{
    public static class Constants
    {
        /// <summary>
        /// Two hyphens rather than nothing, so this text differs from string.Empty and from
        /// ComboBoxEmptyString, which is a single space.
        /// </summary>
        public const string IntentionallyEmptyString = "--";

        /// <summary>
        /// These match the middle and end of ProductNameVersionTemplate character for character, so
        /// code that cuts a formatted name apart at " (v. " and ")" only stays in step if all three
        /// are changed together.
        /// </summary>
        public const string BeginningOfVersionTemplate = " (v. ";
        public const string EndOfVersionTemplate = ")";
        /// <summary>
        /// Example: string.Format(ProductNameVersionTemplate, "Editor", "2.1") gives "Editor (v.
        /// 2.1)".
        /// </summary>
        public const string ProductNameVersionTemplate = "{0} (v. {1})";
        /// <summary>
        /// Takes a third argument that is printed first: with ("Editor", "2.1", 3) it gives "(3)
        /// Editor (v. 2.1)". If only two arguments are passed, string.Format throws FormatException
        /// because index 2 has nothing to fill it.
        /// </summary>
        public const string ProductNameVersionInstalledCountTemplate = "({2}) {0} (v. {1})";

        public const string AllVersions = "X";
        public const int AllFileSizes = 1;

        public const string AuthenticateComplete = "AuthenticateComplete";
        /// <summary>
        /// The text is "Unauthorized", not the member's own name, so anything matching on the raw
        /// string must use that spelling.
        /// </summary>
        public const string NotAuthenticated = "Unauthorized";
        public const string AuthenticationTimeOut = "AuthenticationTimeOut";

        /// <summary>
        /// The value "Locator" differs from the member name, so a lookup by text must use
        /// "Locator".
        /// </summary>
        public const string ViewModelLocator = "Locator";

        public const int NumberOfTopProducts = 5;

        /// <summary>
        /// Pages count from 1 here, not 0. At 100 items a page, page 1 covers items 0 to 99 and
        /// page 3 covers items 200 to 299, i.e. (page - 1) * 100 as the start.
        /// </summary>
        public const int DefaultPageSize = 100;
        public const int DefaultPage = 1;

        /// <summary>
        /// Both timer values are plain int millisecond counts: 300 is 0.3 s and the reset below is
        /// 1000, or 1 s, more than three times the typing delay.
        /// </summary>
        public const int TypingTimerDelayMiliseconds = 300;
        public const int DataGridTypingResetMiliseconds = 1000;
        public const int MinimumPrefixLength = 3;        

        #region Messaging
        //Types of messages
            public const string AuthenticationError = "AuthenticationError";

            /// <summary>
            /// In this region each value spells its own member name, except MessengerTokens below.
            /// Messages here are told apart only by their text, so a new entry needs text no other
            /// member already uses.
            /// </summary>
            public const string GetProductSummary = "GetProductSummary";
            public const string GetProductSummaryError = "GetProductSummaryError";
            public const string GetProductSummaryCompleted = "GetProductSummaryCompleted";

            public const string GetTopProducts = "GetTopProducts";
            public const string GetTopProductsError = "GetTopProductsError";
            public const string GetTopProductsCompleted = "GetTopProductsCompleted";

            public const string GetManufacturersSummary = "GetManufacturersSummary";
            public const string GetManufacturersSummaryError = "GetManufacturersSummaryError";
            public const string GetManufacturersSummaryCompleted = "GetManufacturersSummaryCompleted";

            public const string GetProductGroups = "GetProductGroups";
            public const string GetProductGroupsCompleted = "GetProductGroupsCompleted";
            public const string GetProductGroupsError = "GetProductGroupsError";

            public const string GetProductGroupCompleted = "GetProductGroupCompleted";
            public const string GetProductGroupError = "GetProductGroupError";

            public const string GetProductGroupByNameCompleted = "GetProductGroupByNameCompleted";
            public const string GetProductGroupByNameError = "GetProductGroupByNameError";

            public const string GetComputerGroups = "GetComputerGroups";
            public const string GetComputerGroupsCompleted = "GetComputerGroupsCompleted";
            public const string GetComputerGroupsError = "GetComputerGroupsError";

            public const string GetDeviceCustomGroupsError = "GetDeviceCustomGroupsError";
            public const string GetQueryCustomGroupsError = "GetQueryCustomGroupsError";
            public const string GetCustomGroupsError = "GetCustomGroupsError";
            public const string GetQueriesError = "GetQueriesError";

            public const string SaveComputerGroupError = "SaveComputerGroupError";
            public const string SaveComputerGroupCompleted = "SaveComputerGroupCompleted";

            public const string DeleteComputerGroupsCompleted = "DeleteComputerGroupsCompleted";
            public const string DeleteComputerGroupsError = "DeleteComputerGroupsError";

            public const string ExportProductSummary = "ExportProductSummary";
            public const string ExportReclamations = "ExportReclamations";
            public const string ExportLicenseSummary = "ExportLicenseSummary";
            public const string ExportLicenseSummaryCompleted = "ExportLicenseSummaryCompleted";
            public const string ExportLicenseSummaryError = "ExportLicenseSummaryError";

            public const string SaveUnitPriceDetailsCompleted = "SaveUnitPriceDetailsCompleted";
            public const string SaveUnitPriceDetailsError = "SaveUnitPriceDetailsError";

            public const string SetDowngradeDetailsError = "SetDowngradeDetailsError";

            public const string GetProductSuiteProductsCompleted = "GetProductSuiteProductsCompleted";
            public const string GetProductSuiteProductsError = "GetProductSuiteProductsError";

            public const string GetCustomProducts = "GetCustomProducts";
            public const string GetCustomProductsCompleted = "GetCustomProductsCompleted";
            public const string GetCustomProductsError = "GetCustomProductsError";

            public const string SetSelectedProductsActionCompleted = "SetSelectedProductsActionCompleted";
            public const string SetSelectedProductsActionError = "SetSelectedProductsActionError";

            public const string CheckComputerGroupNameExistsCompleted = "CheckComputerGroupNameExistsCompleted";
            public const string CheckComputerGroupNameExistsError = "CheckComputerGroupNameExistsError";
            public const string RefreshInstalledFilterView = "RefreshInstalledFilterView";

            /// <summary>
            /// Each step of the remove sequence has its own Completed and Error text with the
            /// RemoveProductsFromProductGroup prefix. This keeps its replies distinct from the
            /// standalone GetProductGroup, DeleteProductGroupMembers and CalculateProductUsage
            /// messages.
            /// </summary>
            public const string RemoveProductsFromProductGroupGetProductGroupCompleted = "RemoveProductsFromProductGroupGetProductGroupCompleted";
            public const string RemoveProductsFromProductGroupGetProductGroupError = "RemoveProductsFromProductGroupGetProductGroupError";
            public const string RemoveProductsFromProductGroupDeleteProductGroupMembersCompleted = "RemoveProductsFromProductGroupDeleteProductGroupMembersCompleted";
            public const string RemoveProductsFromProductGroupDeleteProductGroupMembersError = "RemoveProductsFromProductGroupDeleteProductGroupMembersError";
            public const string RemoveProductsFromProductGroupCalculateProductUsageCompleted = "RemoveProductsFromProductGroupCalculateProductUsageCompleted";
            public const string RemoveProductsFromProductGroupCalculateProductUsageError = "RemoveProductsFromProductGroupCalculateProductUsageError";

            /// <summary>
            /// Each export kind has its own Completed and Error pair rather than one shared pair,
            /// so the replies of different exports carry different text.
            /// </summary>
            public const string ExportOutOfComplianceCostCompleted = "ExportOutOfComplianceCostCompleted";
            public const string ExportOutOfComplianceCostError = "ExportOutOfComplianceCostError";
            public const string ExportOutOfComplianceCountCompleted = "ExportOutOfComplianceCountCompleted";
            public const string ExportOutOfComplianceCountError = "ExportOutOfComplianceCountError";
            public const string ExportNeverUsedCostCompleted = "ExportNeverUsedCostCompleted";
            public const string ExportNeverUsedCostError = "ExportNeverUsedCostError";
            public const string ExportNeverUsedCountCompleted = "ExportNeverUsedCountCompleted";
            public const string ExportNeverUsedCountError = "ExportNeverUsedCountError";
            public const string ExportTotalInstalledCompleted = "ExportTotalInstalledCompleted";
            public const string ExportTotalInstalledError = "ExportTotalInstalledError";
            public const string ExportOutOfComplianceManufacturerCompleted = "ExportOutOfComplianceManufacturerCompleted";
            public const string ExportOutOfComplianceManufacturerError = "ExportOutOfComplianceManufacturerError";
            public const string ExportTopHarvestOpportunitiesCompleted = "ExportTopHarvestOpportunitiesCompleted";
            public const string ExportTopHarvestOpportunitiesError = "ExportTopHarvestOpportunitiesError";


            public const string GetLicenseGroups = "GetLicenseGroups";
            public const string GetLicenseGroupsCompleted = "GetLicenseGroupsCompleted";
            public const string GetLicenseGroupsError = "GetLicenseGroupsError";

            public const string GetVendors = "GetVendors";
            public const string GetVendorsCompleted = "GetVendorsCompleted";
            public const string GetVendorsError = "GetVendorsError";
            /// <summary>
            /// A fourth member beyond the usual request, Completed and Error trio.
            /// </summary>
            public const string GetVendorsUpdated = "GetVendorsUpdated";

            public const string GetLicenseSummary = "GetLicenseSummary";
            public const string GetLicenseSummaryCompleted = "GetLicenseSummaryCompleted";
            public const string GetLicenseSummaryError = "GetLicenseSummaryError";

            public const string GetLicenseDetail = "GetLicenseDetail";
            public const string GetLicenseDetailCompleted = "GetLicenseDetailCompleted";
            public const string GetLicenseDetailError = "GetLicenseDetailError";

            public const string PrintLicenseSummaryError = "PrintLicenseSummaryError";

            public const string SaveLicenseDetail = "SaveLicenseDetail";
            public const string SaveLicenseDetailCompleted = "SaveLicenseDetailCompleted";
            public const string SaveLicenseDetailError = "SaveLicenseDetailError";
            
            public const string DeleteSelectedLicensesCompleted = "DeleteSelectedLicensesCompleted";
            public const string DeleteSelectedLicensesError = "DeleteSelectedLicensesError";

            public const string CalculateLicensesCompleted = "CalculateLicensesCompleted";
            public const string CalculateLicensesError = "CalculateLicensesError";

            public const string ImportLicenseError = "ImportLicenseError";
            public const string ImportLicenseCompleted = "ImportLicenseCompleted";

            public const string GetUpgradesError = "GetUpgradesError";

            public const string LicenseFiltersChanged = "LicenseFiltersChanged";
            public const string LicenseFilterContainer = "LicenseFilterContainer";

            public const string GetReclamationsError = "GetReclamationsError";
            public const string GetReclamationChildrenError = "GetReclamationChildrenError";

            public const string GetAllocationError = "GetAllocationError";
            public const string GetAllocationChildrenError = "GetAllocationChildrenError";

            public const string SaveProductCompleted = "SaveProductCompleted";
            public const string SaveProductError = "SaveProductError";

            public const string GetFilesCompleted = "GetFilesCompleted";
            public const string GetFilesError = "GetFilesError";

            public const string CalculateProductUsageCompleted = "CalculateProductUsageCompleted";
            public const string CalculateProductUsageError = "CalculateProductUsageError";

            public const string SetProductDefinitionFilesCompleted = "SetProductDefinitionFilesCompleted";
            public const string SetProductDefinitionFilesError = "SetProductDefinitionFilesError";

            public const string SetProductUsageFilesCompleted = "SetProductUsageFilesCompleted";
            public const string SetProductUsageFilesError = "SetProductUsageFilesError";

            public const string DuplicateProductFoundError = "DuplicateProductFoundError";

            public const string DeleteProductCompleted = "DeleteProductCompleted";
            public const string DeleteProductError = "DeleteProductError";

            /// <summary>
            /// Separate from CheckComputerGroupNameExistsError above: the two texts differ, so they
            /// are different messages.
            /// </summary>
            public const string ComputerGroupNameExistsError = "ComputerGroupNameExistsError";

            public const string SaveManufacturerCompleted = "SaveManufacturerCompleted";
            public const string SaveManufacturerError = "SaveManufacturerError";

            public const string GetProductCompleted = "GetProductCompleted";
            public const string GetProductError = "GetProductError";

            public const string DuplicateProductExistsCompleted = "DuplicateProductExistsCompleted";
            public const string DuplicateProductExistsError = "DuplicateProductExistsError";

            public const string GetManufacturerSummaryByNameCompleted = "GetManufacturerSummaryByNameCompleted";
            public const string GetManufacturerSummaryByNameError = "GetManufacturerSummaryByNameError";

            public const string GetProductsCompleted = "GetProductsCompleted";
            public const string GetProductsError = "GetProductsError";

            public const string GetProductDefinitionFilesCompleted = "GetProductDefinitionFilesCompleted";

            public const string GetAssociatedLicensesForComputerGroupsError = "GetAssociatedLicensesForComputerGroupsError";

            public const string GetLicensesAssociatedWithProductCompleted = "GetLicensesAssociatedWithProductCompleted";
            public const string GetLicensesAssociatedWithProductError = "GetLicensesAssociatedWithProductError";

            public const string SaveProductGroupCompleted = "SaveProductGroupCompleted";
            public const string SaveProductGroupError = "SaveProductGroupError";

            public const string DeleteProductGroupsCompleted = "DeleteProductGroupsCompleted";
            public const string DeleteProductGroupsError = "DeleteProductGroupsError";

            public const string GetProductGroupMembersError = "GetProductGroupMembersError";

            public const string DeleteProductGroupMembersCompleted = "DeleteProductGroupMembersCompleted";
            public const string DeleteProductGroupMembersError = "DeleteProductGroupMembersError";

            public const string AddProductGroupMembersCompleted = "AddProductGroupMembersCompleted";
            public const string AddProductGroupMembersError = "AddProductGroupMembersError";

            public const string DeleteProductGroupCompleted = "DeleteProductGroupCompleted";
            public const string DeleteProductGroupError = "DeleteProductGroupError";

            public const string GetProductGroupRulesCompleted = "GetProductGroupRulesCompleted";
            public const string GetProductGroupRulesError = "GetProductGroupRulesError";

            public const string SaveProductGroupRulesCompleted = "SaveProductGroupRulesCompleted";
            public const string SaveProductGroupRulesError = "SaveProductGroupRulesError";

            public const string GetUpdatedProductsError = "GetUpdatedProductsError";
            public const string DeterminePanelShowStatusError = "DeterminePanelShowStatusError";
            public const string SetDoNotShowPanelError = "SetDoNotShowPanelError";
            public const string RemovingUpdatedItemsError = "RemovingUpdatedItemsError";

            public const string SaveManufacturerGroupCompleted = "SaveManufacturerGroupCompleted";
            public const string SaveManufacturerGroupError = "SaveManufacturerGroupError";

            public const string DuplicateManufacturerFoundError = "DuplicateManufacturerFoundError";

            public const string AddMergedManufacturersCompleted = "AddMergedManufacturersCompleted";
            public const string AddMergedManufacturersError = "AddMergedManufacturersError";

            /// <summary>
            /// A nested static class, so its members are reached as
            /// Constants.ManufacturersView.GetMergedManufacturersCompleteEvent and so on. Their
            /// texts end in "Event", so DeleteMergedManufacturersErrorEvent never equals the
            /// DeleteMergedManufacturersError text below.
            /// </summary>
            public static class ManufacturersView
            {
                public const string GetMergedManufacturersCompleteEvent = "GetMergedManufacturersCompleteEvent";
                public const string GetMergedManufacturersErrorEvent = "GetMergedManufacturersErrorEvent";
                public const string DeleteMergedManufacturersErrorEvent = "DeleteMergedManufacturersErrorEvent";
            } 

            public const string DeleteMergedManufacturersCompleted = "DeleteMergedManufacturersCompleted";
            public const string DeleteMergedManufacturersError = "DeleteMergedManufacturersError";

            public const string GetManufacturerRulesCompleted = "GetManufacturerRulesCompleted";
            public const string GetManufacturerRulesError = "GetManufacturerRulesError";

            public const string SaveManufacturerRulesCompleted = "SaveManufacturerRulesCompleted";
            public const string SaveManufacturerRulesError = "SaveManufacturerRulesError";

            public const string GetMatchingManufacturersCompleted = "GetMatchingManufacturersCompleted";
            public const string GetMatchingManufacturersError = "GetMatchingManufacturersError";

            public const string AddMatchingManufacturersCompleted = "AddMatchingManufacturersCompleted";
            public const string AddMatchingManufacturersError = "AddMatchingManufacturersError";

            public const string SetProductUrlsCompleted = "SetProductUrlsCompleted";
            public const string SetProductUrlsError = "SetProductUrlsError";

            public const string GetProductReclamationError = "GetProductReclamationError";
            public const string SetProductReclamationError = "SetProductReclamationError";

            public const string GetProductAllocationsError = "GetProductAllocationsError";
            public const string SetProductAllocationsError = "SetProductAllocationsError";

            public const string GetPackagesError = "GetPackagesError";

            public const string GetDeliveryMethodsError = "GetDeliveryMethodsError";

            public const string GetDistributionAndPatchSettingsError = "GetDistributionAndPatchSettingsError";

            public const string GetRebootSettingsError = "GetRebootSettingsError";

            public const string GetPolicyTasksError = "GetPolicyTasksError";

            public const string ShowMonitored = "ShowMonitored";
            public const string TabSwitch = "TabSwitch";

        #region Messenger Tokens
        /// <summary>
        /// This nested class holds only a const, which is static by nature, so no instance is
        /// needed: read it as Constants.MessengerTokens.ProductUsageResetCommandComplete.
        /// </summary>
        public class MessengerTokens
        {
            /// <summary>
            /// The text ends in "Finished" while the member name ends in "Complete". Code that
            /// sends or listens with a string literal instead of this constant must use the
            /// "Finished" text.
            /// </summary>
            public const string ProductUsageResetCommandComplete = "ProductUsageResetCommandFinished";
        }
        #endregion Messenger Tokens
        #endregion Messaging

        #region Console Tab Constants
        /// <summary>
        /// The first five values are namespace-qualified names under SAM.Client.UI.ConsoleWrappers,
        /// while AdministrationTab is a bare word. A check that compares a view's full type name
        /// against these constants can therefore never match AdministrationTab.
        /// </summary>
        public const string OverviewTab = "SAM.Client.UI.ConsoleWrappers.OverviewWrapperView";
        public const string AdvisorTab = "SAM.Client.UI.ConsoleWrappers.AdvisorWrapperView";
        public const string InstalledTab = "SAM.Client.UI.ConsoleWrappers.InstalledWrapperView";
        public const string MonitoredTab = "SAM.Client.UI.ConsoleWrappers.InstalledMonitoredWrapperView";
        public const string LicensesTab = "SAM.Client.UI.ConsoleWrappers.LicensesWrapperView";
        public const string AdministrationTab = "AdministrationTab";
        #endregion Console Tab Constants

        #region Silverlight Constants
        /// <summary>
        /// A path that starts with a slash and carries no host, so the address it ends up at
        /// depends on the host it is resolved against.
        /// </summary>
        public const string SAMXAP = "/cyvivia/sam/samwebconsole/ClientBin/SAM.Client.UI.xap";
        #endregion Silverlight Constants

        //Product Details
    
            public const string ProductDetailsProductNameVerionChanged = "ProductDetailsProductNameVerionChanged";
        
        /// <summary>
        /// Both values are -1, so code holding only the number cannot tell ComboBoxNoIdn from
        /// AllComputerGroupIdn.
        /// </summary>
        public const int ComboBoxNoIdn = -1;
        public const int AllComputerGroupIdn = -1;
        /// <summary>
        /// A single space, not an empty string, so it differs from string.Empty and from
        /// IntentionallyEmptyString.
        /// </summary>
        public const string ComboBoxEmptyString = " ";
        /// <summary>
        /// A negative sentinel held as a double. -99 is exactly representable, so an == test
        /// against it is exact, and because it is below zero no non-negative price can equal it.
        /// </summary>
        public const double NoLicenseUnitPrice = -99;
        /// <summary>
        /// Typed double though the value is whole, so the comparison is against a double:
        /// 21474836.5, for example, is already above it.
        /// </summary>
        public const double MaxCurrencyValue = 21474836;

        //ui actions
        public const string ProductActionField = "ProductAction";
        public const string ComputerGroupField = "ComputerGroup";
        public const string ProductField = "Product";
        public const string ManufacturerField ="Manufacturer";
        /// <summary>
        /// Four item-count caps, all 10000 and equal in value to TenThousand below. They are
        /// separate consts, so any one can change without touching the others.
        /// </summary>
        public const int ManufacturersItemCount = 10000;
        public const int ProductsItemCount = 10000;
        public const int LicensesItemCount = 10000;
        public const int ComputerGroupsItemCount = 10000;
       

        /// <summary>
        /// Drag-and-drop descriptors kept as plain strings, the same type as the targetDescriptor
        /// taken by the DropTargetCheck and DropComplete delegates.
        /// </summary>
        public const string StatusDrag = "StatusDrag";
        public const string MonitoredStatusDropTarget = "Monitored";
        public const string DiscoveredStatusDropTarget = "Discovered";
        public const string IgnoredStatusDropTarget = "Ignored";

        /// <summary>
        /// A timer using this 50 ms interval ticks 20 times per second.
        /// </summary>
        public const int DragScrollTimerDelayMiliseconds = 50;

        /// <summary>
        /// The minimum of 30 is below the default of 250, so a panel opened at the default can
        /// shrink by 220 before it reaches the minimum.
        /// </summary>
        public const double FiltersPanelMinWidth = 30;
        public const double FiltersPanelDefaultWidth = 250;

        /// <summary>
        /// This text names a property. Renaming that property does not change the text, as it would
        /// with nameof, so the two must be kept in step by hand.
        /// </summary>
        public const string ProductUnitPriceDetailsPropertyName = "ProductUnitPriceDetails";

        public const string MonitoredProductPropertyName = "MonitoredProduct";

        /// <summary>
        /// Powers of ten from 10 to 100,000,000, all within int range. A constant product such as
        /// Hundred * HundredMillion, 10^10, overflows int; as a constant expression it fails to
        /// compile unless it is marked unchecked.
        /// </summary>
        public const int Ten = 10;
        public const int Hundred = 100;
        public const int Thousand = 1000;
        public const int TenThousand = 10000;
        public const int HundredThousand = 100000;
        public const int Million = 1000000;
        public const int TenMillion = 10000000;
        public const int HundredMillion = 100000000;

        /// <summary>
        /// Maps each summary-grid column to a data field name. ProductStatus has no entry, so the
        /// indexer throws KeyNotFoundException for it while TryGetValue returns false. ProductName
        /// is the same enum value as Product (1), so either key gives "ProductName". The field is
        /// public static and not readonly: it can be reassigned and the dictionary edited, and
        /// every user shares the one instance.
        /// </summary>
        public static IDictionary<Constants.InstalledProductSummaryColumn, string> ProductSummaryColumnNames = new Dictionary<Constants.InstalledProductSummaryColumn, string>
                                                                        { {Constants.InstalledProductSummaryColumn.Manufacturer, "ManufacturerName" },
                                                                          {Constants.InstalledProductSummaryColumn.NeverUsed, "NeverUsedQty" },
                                                                          {Constants.InstalledProductSummaryColumn.Product, "ProductName" },
                                                                          {Constants.InstalledProductSummaryColumn.ProductType, "ProductType" },
                                                                          {Constants.InstalledProductSummaryColumn.NinetyDays, "NinetyDaysQty" },
                                                                          {Constants.InstalledProductSummaryColumn.TotalInstalled, "InstalledQty" },
                                                                          {Constants.InstalledProductSummaryColumn.Version, "ProductVersion" } };
        /// <summary>
        /// Same scheme for the computer-detail grid. Version has no entry, and Name has the same
        /// value as Computer (0), so both keys give "DeviceName".
        /// </summary>
        public static IDictionary<Constants.InstalledComputerDetailsColumn, string> ComputerDetailsColumnNames = new Dictionary<Constants.InstalledComputerDetailsColumn, string>
                                                                        { {Constants.InstalledComputerDetailsColumn.Computer, "DeviceName" },
                                                                          {Constants.InstalledComputerDetailsColumn.LastUsed, "LastUsed" },
                                                                          {Constants.InstalledComputerDetailsColumn.Launches, "LaunchCount" },
                                                                          {Constants.InstalledComputerDetailsColumn.Minutes, "MinutesUsed" },
                                                                          {Constants.InstalledComputerDetailsColumn.PrimaryUser, "PrimaryOwner" }
                                                                       };

        /// <summary>
        /// Each brush is one shared instance, so setting its Color changes every element painting
        /// with it. The two system colours are read once, when Constants is first initialised, so a
        /// later change to the system colours is not reflected here.
        /// </summary>
        public static System.Windows.Media.Brush NormalTextBrush = new SolidColorBrush(System.Windows.SystemColors.ControlTextColor);
        public static System.Windows.Media.Brush DisabledTextBrush = new SolidColorBrush(System.Windows.SystemColors.GrayTextColor);
        /// <summary>
        /// FromArgb takes alpha first; an alpha of 255 makes these colours fully opaque.
        /// </summary>
        public static System.Windows.Media.Brush ErrorTextBrush = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
        public static System.Windows.Media.Brush DropTargetHighlightBrush = new SolidColorBrush(Color.FromArgb(255, 253, 198, 113));
        public static System.Windows.Media.Brush WhiteBackgroundBrush = new SolidColorBrush(Colors.White);
        /// <summary>
        /// A transparent brush is still a brush, so it is not the same as a null Background: in WPF
        /// an element with a transparent background is hit-tested, while one with a null background
        /// is not.
        /// </summary>
        public static System.Windows.Media.Brush TransparentBackgroundBrush = new SolidColorBrush(Colors.Transparent);
        public static System.Windows.Media.Brush HyperlinkForegroundBrush = new SolidColorBrush(Color.FromArgb(255,17,125,186));

        /// <summary>
        /// DateTime cannot be const, so this is static readonly. It has DateTimeKind.Unspecified,
        /// and DateTime equality compares ticks only, so a value with the same ticks equals it
        /// whatever its Kind.
        /// </summary>
        public static readonly DateTime SamSqlNullDate = new DateTime(1900,1,1,0,0,0);
        /// <summary>
        /// Plain static ints, not const or readonly, so they are read at run time and can be
        /// reassigned. The default of 120 lies above the minimum of 1.
        /// </summary>
        public static int ReclamationDaysSinceUsedMinimum = 1;
        public static int ReclamationDaysSinceUsedDefault = 120;

        /// <summary>
        /// Also mutable statics: any code that reassigns them changes the value every later reader
        /// sees.
        /// </summary>
        public static int PanelManagerDefaultWidth = 850;
        public static int PanelManagerDefaultHeight = 600;        

        /// <summary>
        /// Reached as Constants.EmailSettingsView.GetEmailSettingsErrorEvent. The "Event" suffix
        /// keeps these texts apart from the plain message names above.
        /// </summary>
        public static class EmailSettingsView
        {
            public const string GetEmailSettingsErrorEvent = "GetEmailSettingsErrorEvent";
            public const string SaveEmailSettingsErrorEvent = "SaveEmailSettingsErrorEvent";
        }

        /// <summary>
        /// An exception type's namespace-qualified name held as text, so it can be compared with a
        /// reported type name without referencing that type.
        /// </summary>
        public const string InvalidComputerGroupException = "SAM.Business.InvalidComputerGroupException";

        /// <summary>
        /// Values are implicit, running 0 to 6, so inserting a member shifts every later value.
        /// The SAM client's names for the four folder kinds stand for the same values.
        /// </summary>
        public enum CustomGroupFolderType
        {
            DeviceRootFolder,
            QueryRootFolder,
            DeviceFolder,
            QueryFolder,
            Query,
            AssetsRoot,
            Users,
            /// <summary>
            /// These aliases add no new values: DevicesFolder is 0, QueriesFolder 1,
            /// DevicesSubFoldersFolder 2 and QueriesSubFoldersFolder 3. A switch cannot list an
            /// alias and its original as separate cases, and ToString on such a value may give
            /// either name.
            /// </summary>
            DevicesFolder = DeviceRootFolder,
            QueriesFolder = QueryRootFolder,
            DevicesSubFoldersFolder = DeviceFolder,
            QueriesSubFoldersFolder = QueryFolder
        }

        /// <summary>
        /// A computer group's GroupType: a group of devices from the console's device groups
        /// (custom, also called dynamic), or a query, as the console's group types number them.
        /// </summary>
        public static class ComputerGroupType
        {
            /// <summary>
            /// Undefined is -1, outside the values 0 and 1 used by the defined group types.
            /// </summary>
            public const int Undefined = -1;
            public const int CustomDevice = 0;
            public const int Dynamic = CustomDevice;
            public const int Query = 1;
        }

        /// <summary>
        /// 10000 ms is ten seconds. It equals TenThousand and the item-count caps in number, but it
        /// is a time, not a count.
        /// </summary>
        public const int RefreshCalculationsMiliseconds = 10000;

        /// <summary>
        /// This is below PanelManagerDefaultWidth (850), so a panel opened at that default width
        /// meets this minimum with 70 to spare.
        /// </summary>
        public const double ProductDetailsPanelMinWidth = 780;

        /// <summary>
        /// Implicit numbering continues from an alias's value: Manufacturer 0, Product and
        /// ProductName 1, Version 2, TotalInstalled 3, NeverUsed 4, NinetyDays 5, ProductStatus 6,
        /// ProductType 7. Inserting a member shifts every value after it, including any value
        /// stored or compared as a number.
        /// </summary>
        public enum InstalledProductSummaryColumn
        {
            Manufacturer,
            Product,
            ProductName = Product,
            Version,
            TotalInstalled,
            NeverUsed,
            NinetyDays,
            ProductStatus,
            ProductType
        }

        /// <summary>
        /// Computer and Name are both 0, then PrimaryUser 1, LastUsed 2, Launches 3, Minutes 4 and
        /// Version 5.
        /// </summary>
        public enum InstalledComputerDetailsColumn
        {
            Computer,
            Name = Computer,
            PrimaryUser,
            LastUsed,
            Launches,
            Minutes,
            Version
        }

        /// <summary>
        /// These are static fields, not const, so they cannot be used as switch case labels or
        /// attribute arguments. They can also be reassigned at run time, which changes the text
        /// every reader sees.
        /// </summary>
        public static string HasEditRightUpdated ="HasEditRightUpdated";
        public static string HasSoftwareDistributionRightsUpdated = "HasSoftwareDistributionRightsUpdated";
        public static string CalculateProductWhenSavingUpdated = "CalculateProductWhenSavingUpdated";
        public static string DataChangedMustRecalculateUpdated = "DataChangedMustRecalculateUpdated";
        public static string ReclamationAvailableUpdated = "ReclamationAvailableUpdated";
    }
}
