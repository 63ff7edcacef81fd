/*
 * Wraps one reported application issue as a vulnerability node whose properties expose the
 * report's fields, turning boolean and enum values into localized strings. Reports marked as good
 * show "not applicable" for reason and notes. The context menu depends on whether the report is
 * good and whether the node sits in a detailed report. From the detailed view the report's good or
 * bad classification is reversed, a telemetry event records the new direction, and the parent form
 * is reloaded.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using System;
using System.Collections.Generic;
using WinConsoleContextMenu = CyviVia.ManagementSuite.WinConsole.WinConsoleContextMenu;
using PatchResources = CyviVia.ManagementSuite.PatchBiz.PatchResources;
using Vulnerability = CyviVia.ManagementSuite.PatchBiz.Vulnerability;
using Telemetry = Quamenia.ManagementSuite.Telemetry.Telemetry;
using PatchSummaryReport = CyviVia.ManagementSuite.PatchManagement.PatchSummaryReport;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class ReportedPatchReportNode : VulnerabilityNode
    {
        /// <summary>
        /// The report behind every property, the flag that chooses the menu, the ID passed when
        /// reclassifying, and the form reloaded afterwards.
        /// </summary>
        internal PatchReport _patchReport;
        bool _isDetailedReport;
        public string _patchVulId;
        System.Windows.Forms.Form _parentForm;

        #region properties
        public string AppName { get { return _patchReport.AppName; } }
        public string ProductName { get { return _patchReport.ProductName; } }
        public string CompanyName { get { return _patchReport.CompanyName; } }
        public string Version { get { return _patchReport.Version; } }
        public string Description { get { return _patchReport.Description; } }
        public int? FileSize { get { return _patchReport.FileSize; } }
        public string UserName { get { return _patchReport.UserName; } }
        public string Md5 { get { return _patchReport.Md5; } }
        /// <summary>
        /// Null stays null; otherwise the key is "BooleanValue." followed by "True" or "False".
        /// </summary>
        public string Crashed { get {
                if (_patchReport.Crashed == null) { return null; }
                return PatchResources.GetString("BooleanValue." + Convert.ToBoolean(_patchReport.Crashed).ToString());
            } }
        /// <summary>
        /// For good apps the stored reason is ignored; otherwise the key is the IssueReason type
        /// name and the member name of the stored value.
        /// </summary>
        public string Reason { get {
                if(_patchReport.IsGoodApp) { return PatchResources.GetString("ColumnValue.NotApplicable"); }
                if (_patchReport.Reason == null) { return null; }
                return PatchResources.GetString($"{typeof(PatchBiz.AppMonitorShared.IssueReason).Name}.{Enum.GetName(typeof(PatchBiz.AppMonitorShared.IssueReason), _patchReport.Reason.Value)}");
            } }
        public string Notes { get {
                if(_patchReport.IsGoodApp) { return PatchResources.GetString("ColumnValue.NotApplicable"); }
                return _patchReport.Notes; } }
        public string PatchAssociated { get {
                if (_patchReport.PatchAssociated == null) { return null; }
                return PatchResources.GetString("BooleanValue." + Convert.ToBoolean(_patchReport.PatchAssociated).ToString());
            } }
        public string DeviceIP { get { return _patchReport.DeviceIP; } }
        public string Owner { get { return _patchReport.Owner; } }
        public string ReportType { get {
                if (_patchReport.IsGoodApp) { return PatchResources.GetString("Trusted_Yes"); };
                return PatchResources.GetString("Trusted_No");
            } }
        public DateTime ReportDate { get { return _patchReport.ReportDate; } }
        public string DeviceName { get { return _patchReport.DeviceName; } }
        #endregion
        public string ImageName { get { return _patchReport.ImageName; } }
        public List<AffectedMachine> AffectedMachines { get; private set; }
        /// <summary>
        /// The setter discards any value, so the count always comes from the list given to the
        /// constructor.
        /// </summary>
        public int MachinesCount { get { return AffectedMachines.Count; } set { } }

        /// <summary>
        /// The base node takes the app name as its text and the status All; ID and image come from
        /// the report.
        /// </summary>
        public ReportedPatchReportNode(PatchReport patchIssueReport, VulnerabilityType type, List<AffectedMachine> affectedMachines = null, bool isDetailedReport = false, string patchVulId = "", System.Windows.Forms.Form parent = null) : base(patchIssueReport.AppName, PatchBiz.Vulnerability.Statuses.All, type)
        {
            _patchReport = patchIssueReport;
            ID = patchIssueReport.ID;
            ImageIndex = SelectedImageIndex = (int)PatchManagementImages.PatchIssueReport;
            AffectedMachines = affectedMachines;
            _isDetailedReport = isDetailedReport;
            _patchVulId = patchVulId;
            _parentForm = parent;
        }

        /// <summary>
        /// Loads the issue list for this report's ID within the current scope.
        /// </summary>
        internal override System.Collections.ArrayList GetListItems()
        {
            return Vulnerability.GetPatchIssueList(Status, Type, PatchBiz.GlobalBiz.CurrentScopeIdn, _patchReport.ID);
        }
        public override bool HideImportMenuOption
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Built from app name, version, device IP and report date, so two reports that differ in
        /// any of these get different keys.
        /// </summary>
        public override string ContextMenuUniqueIdentifier =>
            AppName + Version + DeviceIP + ReportDate.ToString();

        /// <summary>
        /// A bad report outside the detailed view gets the related-patches and reporting-computers
        /// items; in the detailed view only the false-positive item appears, good or bad; a good
        /// report outside the detailed view adds nothing.
        /// </summary>
        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            if(!_patchReport.IsGoodApp && !_isDetailedReport)
            {
                menu.Add(PatchBiz.PatchResources.GetMenuString("SecurityActivity.ShowRelatedPatches"), HandleShowRelatedPatchesClick);
                menu.Add(PatchBiz.PatchResources.GetMenuString("SecurityActivity.ShowReportingComputers"), HandleShowRelatedMachinesClick);
            }
            else
            {
                if (_isDetailedReport)
                {
                    menu.Add(PatchBiz.PatchResources.GetMenuString("SecurityActivity.MarkAsFalsePositiveNoDelete"), HandleMarkAsFalsePositive, true);
                }
               
            }
        }
        private void HandleShowRelatedPatchesClick(object sender, EventArgs e)
        {
            ReportedBadPatchesForm.Go(_patchReport.ID, _patchReport.AppName);
        }
        private void HandleShowRelatedMachinesClick(object sender, EventArgs e)
        {
            ReportedMachinesForm.Go(this);
        }
        /// <summary>
        /// Example: a report marked good is written as bad and logged with MarkAppAs "Bad"; a bad
        /// one is written as good and logged with "Good".
        /// </summary>
        private void HandleMarkAsFalsePositive(object sender, EventArgs e)
        {
            if (_patchReport.IsGoodApp)
            {
                _patchReport.WriteAsBadPatch(_patchVulId);
                Telemetry.TrackEvent(Telemetry.Component.Patch, Telemetry.Functionality.MarkAsFalsePositive, Telemetry.FunctionalityAction.Invoke, new Dictionary<string, string> { { "MarkAppAs", "Bad" } });
            }
            else
            {
                _patchReport.WriteAsGoodPatch(_patchVulId);
                Telemetry.TrackEvent(Telemetry.Component.Patch, Telemetry.Functionality.MarkAsFalsePositive, Telemetry.FunctionalityAction.Invoke, new Dictionary<string, string> { { "MarkAppAs", "Good" } });
            }

            // The parent is cast to DetailedReportForm and reloaded so the list shows the new
            // classification.
            if(_parentForm != null)
            {
                var detailedReportForm = _parentForm as PatchSummaryReport.DetailedReportForm;
                (detailedReportForm).ReloadContents();
            }

        }
    }
}
