/*
 * Builds XML fragments, with no root element, that record the settings of a software distribution
 * package, a delivery method or a scheduled task, or the differences between two versions of one.
 * Each single-object overload writes one child element per property, mostly only when the value is
 * set, non-empty or positive. Each two-object overload writes a self-closing element with oldValue
 * and newValue attributes, only for properties whose values differ. Shared static helpers escape
 * text (xmlText), compare values with nulls allowed (compare), join lists into comma-separated
 * names (toString) and name a task's recurrence (getTaskScheduleType). The class keeps no state,
 * so the methods can be called in any order.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.SWD.Package.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Text;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Static helper holder: it is never instantiated for state, and every method builds its output
    /// fresh from its arguments. The caller is expected to wrap or store the returned fragment. An
    /// empty string from any builder means nothing was recorded.
    /// </summary>
    public class SWDAudit
    {
        #region package constants
        /// <summary>
        /// Label text for package events: one label naming the object kind, then one per action. No
        /// method in this class reads these constants.
        /// </summary>
        public const string SWD_PKG = "Software Package";
        public const string CREATE_SWD_PKG = "Create Distribution Package";
        public const string EDIT_SWD_PKG = "Edit Distribution Package";
        public const string DELETE_SWD_PKG = "Delete Distribution Package";
        #endregion

        #region deliver method constants
        /// <summary>
        /// Label text for delivery method events, laid out in the same kind-then-actions pattern as
        /// the package labels above.
        /// </summary>
        public const string DELIVERY_METHOD = "Delivery Method";
        public const string CREATE_DELIVERY_METHOD = "Create Delivery Method";
        public const string EDIT_DELIVERY_METHOD = "Edit Delivery Method";
        public const string DELETE_DELIVERY_METHOD = "Delete Delivery Method";
        #endregion

        #region schedule task constants
        /// <summary>
        /// Label text for scheduled task events; unlike packages and delivery methods, tasks also
        /// have a start action label.
        /// </summary>
        public const string SCHEDULE_TASK = "Scheduled Task";
        public const string CREATE_SCHEDULE_TASK = "Create Scheduled Task";
        public const string EDIT_SCHEDULE_TASK = "Edit Scheduled Task";
        public const string DELETE_SCHEDULE_TASK = "Delete Scheduled Task";
        public const string START_SCHEDULE_TASK = "Start Scheduled Task";
        #endregion

        /// <summary>
        /// return the history xml pkg
        /// </summary>
        /// <param name="pkg"></param>
        /// <returns>string</returns>
        public static string getSWDAuditXML(Package pkg)
        {
            // Snapshot of one package: elements are appended in a fixed order to a plain string,
            // so the order here is the order a reader of the audit sees. Boolean flags are written
            // only when true and then always read "True", since bool concatenates through
            // ToString. Text values pass through xmlText so that characters such as < or & become
            // entities. Example: Description "A&B" with Install true gives
            // "<Description>A&amp;B</Description><Install>True</Install>", followed by the
            // elements written unconditionally below.
            string xml = "";
            // Null and empty text are treated the same here: both leave the element out of the
            // snapshot.
            if (!string.IsNullOrEmpty(pkg._PackageData.Description))
            {
                xml += "<Description>" + xmlText(pkg._PackageData.Description) + "</Description>";
            }
            if (!string.IsNullOrEmpty(pkg._PackageData.PrimaryFile))
            {
                xml += "<PrimaryFile>" + xmlText(pkg._PackageData.PrimaryFile) + "</PrimaryFile>";
            }
            if (pkg._PackageData.Install)
            {
                xml += "<Install>" + pkg._PackageData.Install + "</Install>";
            }
            if (pkg._PackageData.RunMsiexecDirectly)
            {
                xml += "<RunMsiexecDirectly>" + pkg._PackageData.RunMsiexecDirectly + "</RunMsiexecDirectly>";
            }
            if (!string.IsNullOrEmpty(pkg._PackageData.CommandLine))
            {
                xml += "<CommandLine>" + xmlText(pkg._PackageData.CommandLine) + "</CommandLine>";
            }
            if (pkg._PackageData.DisableWow64Redirect)
            {
                xml += "<DisableWow64Redirect>" + pkg._PackageData.DisableWow64Redirect + "</DisableWow64Redirect>";
            }
            // RunAs is written even when unset; a null value goes through Convert.ToString and
            // comes out as empty text, giving "<RunAs></RunAs>".
            xml += "<RunAs>" + xmlText(pkg._PackageData.RunAs) + "</RunAs>";
            
            if (pkg._PackageData.DisableClientQueue)
            {
                xml += "<DisableClientQueue>" + pkg._PackageData.DisableClientQueue + "</DisableClientQueue>";
            }
            // HealOptions, like RunAs and GroupMemberType, is written unconditionally rather than
            // only when set.
            xml += "<HealOptions>" + xmlText(pkg._PackageData.HealOptions) + "</HealOptions>";
            
            if (pkg._PackageData.Background)
            {
                xml += "<Background>" + pkg._PackageData.Background + "</Background>";
            }

            // The dependent packages are flattened to their names joined by commas, for example
            // "Base,Runtime"; a null or empty list yields "" and the element is left out.
            string dependentPackages = toString(pkg._PackageData.DependentPackages);
            
            if (!string.IsNullOrEmpty(dependentPackages))
            {
                xml += "<DependentPackage>" + xmlText(dependentPackages) + "</DependentPackage>";
            }
            
            // The prerequisite query id is nullable: the element appears only when a value is
            // present and positive, so both a missing id and 0 leave no trace.
            if (pkg._PackageData.PrereqQueryIdn.HasValue && pkg._PackageData.PrereqQueryIdn > 0)
            {
                xml += "<PrereqQueryIdn>" + pkg._PackageData.PrereqQueryIdn + "</PrereqQueryIdn>";
            }
            
            // Numeric ids use "> 0" as the not-set test, so 0 and negative ids are not written;
            // the same rule applies to DesktopShortcut and ReturnCodeTemplate_Idn below.
            if (pkg._PackageData.uninstallPackageID > 0)
            {
                xml += "<uninstallPackageID>" + pkg._PackageData.uninstallPackageID + "</uninstallPackageID>";
            }
            
            // The additional files collection goes through its own toString overload, which
            // tolerates a null collection and a null inner array alike, returning "" for both.
            string addtionalFiles = toString(pkg._PackageData._additionalFilesCollection);

            if (!string.IsNullOrEmpty(addtionalFiles))
            {
                xml += "<AdditionalFiles>" + xmlText(addtionalFiles) + "</AdditionalFiles>";
            }
            
            string detectableItems = toString(pkg._PackageData.DetectableItems);

            if (!string.IsNullOrEmpty(detectableItems))
            {
                xml += "<DetectableItems>" + xmlText(detectableItems) + "</DetectableItems>";
            }
            
            // The prerequisite package file string is a single text value, not a list, so it is
            // escaped as-is without any joining.
            string prereqPkgFileStr = pkg._PackageData.PrereqPackageFileString;
            
            if (!string.IsNullOrEmpty(prereqPkgFileStr))
            {
                xml += "<PrereqPackageFileString>" + xmlText(prereqPkgFileStr) + "</PrereqPackageFileString>";
            }

            string prereqCmdLine = pkg._PackageData.PrereqCommandLine;

            if (!string.IsNullOrEmpty(prereqCmdLine))
            {
                xml += "<PrereqCommandLine>" + xmlText(prereqCmdLine) + "</PrereqCommandLine>";
            }

            if (pkg._PackageData.EnableVirtualAppShortcuts)
            {
                xml += "<EnableVirtualAppShortcuts>" + pkg._PackageData.EnableVirtualAppShortcuts + "</EnableVirtualAppShortcuts>";
            }

            if (!string.IsNullOrEmpty(pkg._PackageData.ShortcutName))
            {
                xml += "<ShortcutName>" + xmlText(pkg._PackageData.ShortcutName) + "</ShortcutName>";
            }

            if (!string.IsNullOrEmpty(pkg._PackageData.ShortcutStartMenuPath))
            {
                xml += "<ShortcutStartMenuPath>" + xmlText(pkg._PackageData.ShortcutStartMenuPath) + "</ShortcutStartMenuPath>";
            }

            // DesktopShortcut is compared numerically, so it is written only when positive, unlike
            // the boolean flags, which are written only when true.
            if (pkg._PackageData.DesktopShortcut > 0)
            {
                xml += "<DesktopShortcut>" + pkg._PackageData.DesktopShortcut + "</DesktopShortcut>";
            }

            if (pkg._PackageData.ReturnCodeTemplate_Idn > 0)
            {
                xml += "<ReturnCodeTemplate_Idn>" + pkg._PackageData.ReturnCodeTemplate_Idn + "</ReturnCodeTemplate_Idn>";
            }

            // GroupMemberType is written unconditionally, so every package snapshot carries this
            // element, possibly empty.
            xml += "<GroupMemberType>" + xmlText(pkg._PackageData.GroupMemberType) + "</GroupMemberType>";
            
            if (pkg._PackageData.UACElevation)
            {
                xml += "<UACElevation>" + pkg._PackageData.UACElevation + "</UACElevation>";
            }

            // The fragment may be long but is never empty, because RunAs, HealOptions and
            // GroupMemberType are always appended.
            return xml;
        }

        /// <summary>
        /// return the history xml pkg for modify package
        /// </summary>
        /// <param name="previousPkg"></param>
        /// <param name="currentPkg"></param>
        /// <returns>string</returns>
        public static string getSWDAuditXML(Package previousPkg, Package currentPkg)
        {
            // Change record for an edited package: each property is checked independently and only
            // differing ones are appended, so two identical packages give "". Unlike the snapshot,
            // Name and Owner are included here. Numbers and booleans are written raw; text is
            // escaped. Example: Install changing from false to true adds "<Install
            // oldValue=\"False\" newValue=\"True\" />".
            string xml = "";
            // string.Compare with ignoreCase false is case-sensitive and culture-aware; null sorts
            // before any string, so a null name against "" still counts as a change, while two
            // nulls compare equal.
            if (string.Compare(previousPkg._PackageData.Name, currentPkg._PackageData.Name, false) != 0)
            {
                xml += "<Name oldValue=\"" + xmlText(previousPkg._PackageData.Name) + "\" newValue=\"" + xmlText(currentPkg._PackageData.Name) + "\" />";

            }
            if (string.Compare(previousPkg._PackageData.Description, currentPkg._PackageData.Description, false) != 0)
            {
                xml += "<Description oldValue=\"" + xmlText(previousPkg._PackageData.Description) + "\" newValue=\"" + xmlText(currentPkg._PackageData.Description) + "\" />";

            }
            if (string.Compare(previousPkg._PackageData.PrimaryFile, currentPkg._PackageData.PrimaryFile, false) != 0)
            {
                xml += "<PrimaryFile oldValue=\"" + xmlText(previousPkg._PackageData.PrimaryFile) + "\" newValue=\"" + xmlText(currentPkg._PackageData.PrimaryFile) + "\" />";

            }
            // Owner is recorded only in this comparison; the single-package snapshot above does
            // not write it.
            if (string.Compare(previousPkg._PackageData.Owner, currentPkg._PackageData.Owner, false) != 0)
            {
                xml += "<Owner oldValue=\"" + xmlText(previousPkg._PackageData.Owner) + "\" newValue=\"" + xmlText(currentPkg._PackageData.Owner) + "\" />";
            }

            // Boolean and numeric properties are compared with != and printed through ToString, so
            // a change shows as "False"/"True" or as the two numbers.
            if (previousPkg._PackageData.Install != currentPkg._PackageData.Install)
            {
                xml += "<Install oldValue=\"" + previousPkg._PackageData.Install + "\" newValue=\"" + currentPkg._PackageData.Install + "\" />";
            }
            if (previousPkg._PackageData.RunMsiexecDirectly != currentPkg._PackageData.RunMsiexecDirectly)
            {
                xml += "<RunMsiexecDirectly oldValue=\"" + previousPkg._PackageData.RunMsiexecDirectly + "\" newValue=\"" + currentPkg._PackageData.RunMsiexecDirectly + "\" />";
            }
            // CommandLine uses the null-tolerant compare helper, which falls back to Equals, so
            // the test is ordinal rather than culture-aware, unlike the string.Compare checks
            // above.
            if (!compare(previousPkg._PackageData.CommandLine, currentPkg._PackageData.CommandLine))
            {
                xml += "<CommandLine oldValue=\"" + xmlText(previousPkg._PackageData.CommandLine) + "\" newValue=\"" + xmlText(currentPkg._PackageData.CommandLine) + "\" />";
            }
            if (previousPkg._PackageData.DisableWow64Redirect != currentPkg._PackageData.DisableWow64Redirect)
            {
                xml += "<DisableWow64Redirect oldValue=\"" + previousPkg._PackageData.DisableWow64Redirect + "\" newValue=\"" + currentPkg._PackageData.DisableWow64Redirect + "\" />";
            }
            if (previousPkg._PackageData.RunAs != currentPkg._PackageData.RunAs)
            {
                xml += "<RunAs oldValue=\"" + xmlText(previousPkg._PackageData.RunAs) + "\" newValue=\"" + xmlText(currentPkg._PackageData.RunAs) + "\" />";
            }
            
            if (previousPkg._PackageData.DisableClientQueue != currentPkg._PackageData.DisableClientQueue)
            {
                xml += "<DisableClientQueue oldValue=\"" + previousPkg._PackageData.DisableClientQueue + "\" newValue=\"" + currentPkg._PackageData.DisableClientQueue + "\" />";
            }
            if (previousPkg._PackageData.HealOptions != currentPkg._PackageData.HealOptions)
            {
                xml += "<HealOptions oldValue=\"" + xmlText(previousPkg._PackageData.HealOptions) + "\" newValue=\"" + xmlText(currentPkg._PackageData.HealOptions) + "\" />";
            }
            if (previousPkg._PackageData.Background != currentPkg._PackageData.Background)
            {
                xml += "<Background oldValue=\"" + previousPkg._PackageData.Background + "\" newValue=\"" + currentPkg._PackageData.Background + "\" />";
            }

            // Both dependency lists are flattened before comparing, so the check is on the joined
            // names: a null list and an empty list both give "" and count as equal, while the same
            // packages in a different order, "A,B" against "B,A", count as a change.
            string oldDependentPackage = toString(previousPkg._PackageData.DependentPackages);
            string newDependentPackage = toString(currentPkg._PackageData.DependentPackages);

            if (!compare(oldDependentPackage, newDependentPackage))
            {
                xml += "<DependentPackages oldValue=\"" + xmlText(oldDependentPackage) + "\" newValue=\"" + xmlText(newDependentPackage) + "\" />";
            }
            
            // The nullable ids are boxed into compare: an id with no value becomes null, so two
            // missing ids are equal, and a missing id against 5 is a change whose missing side
            // prints as empty text.
            if (!compare(previousPkg._PackageData.PrereqQueryIdn, currentPkg._PackageData.PrereqQueryIdn))
            {
                xml += "<PrereqQueryIdn oldValue=\"" + previousPkg._PackageData.PrereqQueryIdn + "\" newValue=\"" + currentPkg._PackageData.PrereqQueryIdn + "\" />";
            }
            
            if (previousPkg._PackageData.uninstallPackageID != currentPkg._PackageData.uninstallPackageID)
            {
                xml += "<uninstallPackageID oldValue=\"" + previousPkg._PackageData.uninstallPackageID + "\" newValue=\"" + currentPkg._PackageData.uninstallPackageID + "\" />";
            }

            if (previousPkg._PackageData.EnableVirtualAppShortcuts != currentPkg._PackageData.EnableVirtualAppShortcuts)
            {
                xml += "<EnableVirtualAppShortcuts oldValue=\"" + previousPkg._PackageData.EnableVirtualAppShortcuts + "\" newValue=\"" + currentPkg._PackageData.EnableVirtualAppShortcuts + "\" />";
            }

            if (!compare(previousPkg._PackageData.ShortcutName, currentPkg._PackageData.ShortcutName))
            {
                xml += "<ShortcutName oldValue=\"" + xmlText(previousPkg._PackageData.ShortcutName) + "\" newValue=\"" + xmlText(currentPkg._PackageData.ShortcutName) + "\" />";
            }
            if (!compare(previousPkg._PackageData.ShortcutStartMenuPath, currentPkg._PackageData.ShortcutStartMenuPath))
            {
                xml += "<ShortcutStartMenuPath oldValue=\"" + xmlText(previousPkg._PackageData.ShortcutStartMenuPath) + "\" newValue=\"" + xmlText(currentPkg._PackageData.ShortcutStartMenuPath) + "\" />";
            }
            if (previousPkg._PackageData.DesktopShortcut != currentPkg._PackageData.DesktopShortcut)
            {
                xml += "<DesktopShortcut oldValue=\"" + previousPkg._PackageData.DesktopShortcut + "\" newValue=\"" + currentPkg._PackageData.DesktopShortcut + "\" />";
            }

            // This id goes through compare instead of !=, which gives the same result for two
            // values of the same numeric type.
            if (!compare(previousPkg._PackageData.ReturnCodeTemplate_Idn, currentPkg._PackageData.ReturnCodeTemplate_Idn))
            {
                xml += "<ReturnCodeTemplate_Idn oldValue=\"" + previousPkg._PackageData.ReturnCodeTemplate_Idn + "\" newValue=\"" + currentPkg._PackageData.ReturnCodeTemplate_Idn + "\" />";
            }

            if (!compare(previousPkg._PackageData.GroupMemberType, currentPkg._PackageData.GroupMemberType))
            {
                xml += "<GroupMemberType oldValue=\"" + xmlText(previousPkg._PackageData.GroupMemberType) + "\" newValue=\"" + xmlText(currentPkg._PackageData.GroupMemberType) + "\" />";
            }

            if (previousPkg._PackageData.UACElevation != currentPkg._PackageData.UACElevation)
            {
                xml += "<UACElevation oldValue=\"" + previousPkg._PackageData.UACElevation + "\" newValue=\"" + currentPkg._PackageData.UACElevation + "\" />";
            }

            // Returns "" when nothing differs, which the caller can use to tell that no change was
            // made.
            return xml;
        }

        /// <summary>
        /// Takes simple values and builds an XML string repesentation
        /// </summary>
        /// <param name="property">The property to build, as a string</param>
        /// <param name="oldValue">Its original value</param>
        /// <param name="newValue">Its new value</param>
        /// <returns>XML string</returns>
        public static string getAuditString(string property, string oldValue, string newValue)
        {
            // Generic single-property change record: if the two strings differ under compare, it
            // returns one element named by property; otherwise it returns "". Example: ("Name",
            // "a", "b") gives "<Name oldValue=\"a\" newValue=\"b\" />". The property name is
            // inserted as the element name without escaping, so it must already be a valid XML
            // name; the two values are escaped.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (!compare(oldValue, newValue))
            {
                string xml = "<" + property + " oldValue=\"" + xmlText(oldValue) + "\" newValue=\"" + xmlText(newValue) + "\" />";
                sb.Append(xml);
            }
            return sb.ToString();
        }

        /// <summary>
        /// return the history xml deliver method
        /// </summary>
        /// <param name="delMethod"></param>
        /// <returns>string</returns>
        public static string getDeliveryAuditXML(DeliveryMethod delMethod)
        {
            // Snapshot of one delivery method, built the same way as the package snapshot: flags
            // only when true, numbers only when positive, and a few enumerated options always.
            // Type, BandwidthOption, RebootOption, DefaultTimeoutAction, APMFrequency and
            // DiscoveryMethod are written unconditionally, so the result is never empty.
            string xml = "";
            // Type is concatenated through its own ToString and is not passed through xmlText,
            // like the other non-text values in this method.
            xml += "<Type>" + delMethod.Type + "</Type>";
            
            if (!string.IsNullOrEmpty(delMethod.Description))
            {
                xml += "<Description>" + xmlText(delMethod.Description) + "</Description>";
            }
            
            if (delMethod.MaxDistThreads > 0)
            {
                xml += "<MaxDistThreads>" + delMethod.MaxDistThreads + "</MaxDistThreads>";
            }
            if (delMethod.UseMulticast)
            {
                xml += "<UseMulticast>" + delMethod.UseMulticast + "</UseMulticast>";
            }
            if (delMethod.RunFromSource)
            {
                xml += "<RunFromSource>" + delMethod.RunFromSource + "</RunFromSource>";
            }
            if (delMethod.DownloadFromSourceOnly)
            {
                xml += "<DownloadFromSourceOnly>" + delMethod.DownloadFromSourceOnly + "</DownloadFromSourceOnly>";
            }
            
            // BandwidthOption is always written, whereas the LAN and WAN limits that follow appear
            // only when positive.
            xml += "<BandwidthOption>" + delMethod.BandwidthOption + "</BandwidthOption>";
            
            if (delMethod.AllowedBandwidthLAN > 0)
            {
                xml += "<AllowedBandwidthLAN>" + delMethod.AllowedBandwidthLAN + "</AllowedBandwidthLAN>";
            }
            if (delMethod.AllowedBandwidthWAN > 0)
            {
                xml += "<AllowedBandwidthWAN>" + delMethod.AllowedBandwidthWAN + "</AllowedBandwidthWAN>";
            }
            if (delMethod.UseDynamicBandwidth)
            {
                xml += "<UseDynamicBandwidth>" + delMethod.UseDynamicBandwidth + "</UseDynamicBandwidth>";
            }
            if (delMethod.Multicast_WakeOnLANSleep > 0)
            {
                xml += "<Multicast_WakeOnLANSleep>" + delMethod.Multicast_WakeOnLANSleep + "</Multicast_WakeOnLANSleep>";
            }
            if (delMethod.Multicast_MCRepWakeOnLAN)
            {
                xml += "<Multicast_MCRepWakeOnLAN>" + delMethod.Multicast_MCRepWakeOnLAN + "</Multicast_MCRepWakeOnLAN>";
            }
            if (delMethod.Multicast_WakeOnLANSleep > 0)
            {
                xml += "<Multicast_WakeOnLANSleep>" + delMethod.Multicast_WakeOnLANSleep + "</Multicast_WakeOnLANSleep>";
            }
            if (delMethod.Multicast_MaxThreads > 0)
            {
                xml += "<Multicast_MaxThreads>" + delMethod.Multicast_MaxThreads + "</Multicast_MaxThreads>";
            }
            if (delMethod.Multicast_FailedMachineLimit > 0)
            {
                xml += "<Multicast_FailedMachineLimit>" + delMethod.Multicast_FailedMachineLimit + "</Multicast_FailedMachineLimit>";
            }
            if (delMethod.Multicast_DaysInCache > 0)
            {
                xml += "<Multicast_DaysInCache>" + delMethod.Multicast_DaysInCache + "</Multicast_DaysInCache>";
            }
            if (delMethod.Multicast_DaysInCacheOnRep > 0)
            {
                xml += "<Multicast_DaysInCacheOnRep>" + delMethod.Multicast_DaysInCacheOnRep + "</Multicast_DaysInCacheOnRep>";
            }
            if (delMethod.OnlyDownloadFromPeer)
            {
                xml += "<OnlyDownloadFromPeer>" + delMethod.OnlyDownloadFromPeer + "</OnlyDownloadFromPeer>";
            }

            // RebootOption is always written, whatever its value.
            xml += "<RebootOption>" + delMethod.RebootOption + "</RebootOption>";
            
            if (delMethod.HideAllFeedback)
            {
                xml += "<HideAllFeedback>" + delMethod.HideAllFeedback + "</HideAllFeedback>";
            }
            if (delMethod.DelayUntilLogin)
            {
                xml += "<DelayUntilLogin>" + delMethod.DelayUntilLogin + "</DelayUntilLogin>";
            }
            if (delMethod.AllowUserDelay)
            {
                xml += "<AllowUserDela>" + delMethod.AllowUserDelay + "</AllowUserDela>";
            }
            if (delMethod.AllowPreDeployPopup)
            {
                xml += "<AllowPreDeployPopup>" + delMethod.AllowPreDeployPopup + "</AllowPreDeployPopup>";
            }
            if (delMethod.AllowPreDownloadPopup)
            {
                xml += "<AllowPreDownloadPopup>" + delMethod.AllowPreDownloadPopup + "</AllowPreDownloadPopup>";
            }
            if (delMethod.ShowFullUI)
            {
                xml += "<ShowFullUI>" + delMethod.ShowFullUI + "</ShowFullUI>";
            }
            if (delMethod.DisplayResultToUser)
            {
                xml += "<DisplayResultToUser>" + delMethod.DisplayResultToUser + "</DisplayResultToUser>";
            }
            if (delMethod.AllowCancel)
            {
                xml += "<AllowCancel>" + delMethod.AllowCancel + "</AllowCancel>";
            }
            
            // DefaultTimeoutAction is always written, so the timeout behaviour shows up even when
            // no deferral settings are present.
            xml += "<DefaultTimeoutAction>" + delMethod.DefaultTimeoutAction + "</DefaultTimeoutAction>";
            
            // The snooze period is written only together with a positive snooze time, so a period
            // value alone is never recorded in a snapshot.
            if (delMethod.DeferralSnoozeTime > 0)
            {
                xml += "<DeferralSnoozeTime>" + delMethod.DeferralSnoozeTime + "</DeferralSnoozeTime>";
                xml += "<DeferralSnoozeTimePeriod>" + delMethod.DeferralSnoozeTimePeriod + "</DeferralSnoozeTimePeriod>";
            }
            if (delMethod.WaitForUserResponse)
            {
                xml += "<WaitForUserResponse>" + delMethod.WaitForUserResponse + "</WaitForUserResponse>";
            }
            if (delMethod.MaximumNumberOfDeferrals > 0)
            {
                xml += "<MaximumNumberOfDeferrals>" + delMethod.MaximumNumberOfDeferrals + "</MaximumNumberOfDeferrals>";
            }
            // The custom message group (timeout, its period, the flag and the escaped message
            // text) appears only when UseCustomMessage is true; otherwise none of those four
            // elements is written.
            if (delMethod.UseCustomMessage)
            {
                xml += "<CustomMessageTimeout>" + delMethod.CustomMessageTimeout + "</CustomMessageTimeout>";
                xml += "<CustomMessageTimeoutPeriod>" + delMethod.CustomMessageTimeoutPeriod + "</CustomMessageTimeoutPeriod>";
                xml += "<UseCustomMessage>" + delMethod.UseCustomMessage + "</UseCustomMessage>";
                xml += "<CustomMessage>" + xmlText(delMethod.CustomMessage) + "</CustomMessage>";
            }
            // APMFrequency is always written, regardless of its value.
            xml += "<APMFrequency>" + delMethod.APMFrequency + "</APMFrequency>";

            if (delMethod.AllowOfflineInstall)
            {
                xml += "<AllowOfflineInstall>" + delMethod.AllowOfflineInstall + "</AllowOfflineInstall>";
            }
            if (delMethod.APMStartNow)
            {
                xml += "<APMStartNow>" + delMethod.APMStartNow + "</APMStartNow>";
            }
            if (delMethod.OSDowngrade)
            {
                xml += "<OSDowngrade>" + delMethod.OSDowngrade + "</OSDowngrade>";
            }
            if (delMethod.ClientDowngrade)
            {
                xml += "<ClientDowngrade>" + delMethod.ClientDowngrade + "</ClientDowngrade>";
            }
            // DiscoveryMethod is always written, while the discovery retry and timeout values
            // after it appear only when positive.
            xml += "<DiscoveryMethod>" + delMethod.DiscoveryMethod + "</DiscoveryMethod>";
            
            if (delMethod.DiscoveryRetries > 0)
            {
                xml += "<DiscoveryRetries>" + delMethod.DiscoveryRetries + "</DiscoveryRetries>";
            }
            if (delMethod.DiscoveryTimeout > 0)
            {
                xml += "<DiscoveryTimeout>" + delMethod.DiscoveryTimeout + "</DiscoveryTimeout>";
            }
            if (delMethod.DiscoverySubnetBroadcastTimeout > 0)
            {
                xml += "<DiscoverySubnetBroadcastTimeout>" + delMethod.DiscoverySubnetBroadcastTimeout + "</DiscoverySubnetBroadcastTimeout>";
            }
            if (delMethod.IsDNSWINSLookupDisabled)
            {
                xml += "<IsDNSWINSLookupDisabled>" + delMethod.IsDNSWINSLookupDisabled + "</IsDNSWINSLookupDisabled>";
            }
            if (delMethod.IsSubnetBroadcastDisabled)
            {
                xml += "<IsSubnetBroadcastDisabled>" + delMethod.IsSubnetBroadcastDisabled + "</IsSubnetBroadcastDisabled>";
            }
            // The delivery method fragment always holds at least the unconditional elements listed
            // above.
            return xml;
        }

        /// <summary>
        /// return the history xml deliver method for modify delivery method
        /// </summary>
        /// <param name="oldMethod"></param>
        /// <param name="newMethod"></param>
        /// <returns></returns>
        public static string getDeliveryAuditXML(DeliveryMethod oldMethod, DeliveryMethod newMethod)
        {
            // Change record for an edited delivery method: every property is compared on its own
            // and only differing ones produce an oldValue/newValue element. Unlike the snapshot,
            // settings that the snapshot ties together, such as the snooze period and the custom
            // message fields, are each compared independently here, so a change to one shows up
            // even when its companion setting is off.
            string xml = "";
            // Name, Description, Owner and CustomMessage use culture-aware, case-sensitive
            // string.Compare, so a change of case alone, "Deploy" to "deploy", is recorded.
            if (string.Compare(oldMethod.Name, newMethod.Name, false) != 0)
            {
                xml += "<Name oldValue=\"" + xmlText(oldMethod.Name) + "\" newValue=\"" + xmlText(newMethod.Name) + "\" />";
            }
            if (string.Compare(oldMethod.Description, newMethod.Description, false) != 0)
            {
                xml += "<Description oldValue=\"" + xmlText(oldMethod.Description) + "\" newValue=\"" + xmlText(newMethod.Description) + "\" />";

            }
            if (string.Compare(oldMethod.Owner, newMethod.Owner, false) != 0)
            {
                xml += "<Owner oldValue=\"" + xmlText(oldMethod.Owner) + "\" newValue=\"" + xmlText(newMethod.Owner) + "\" />";
            }
            if (oldMethod.MaxDistThreads != newMethod.MaxDistThreads)
            {
                xml += "<MaxDistThreads oldValue=\"" + oldMethod.MaxDistThreads + "\" newValue=\"" + newMethod.MaxDistThreads + "\" />";

            }
            if (oldMethod.UseMulticast != newMethod.UseMulticast)
            {
                xml += "<UseMulticast oldValue=\"" + oldMethod.UseMulticast + "\" newValue=\"" + newMethod.UseMulticast + "\" />";

            }
            if (oldMethod.RunFromSource != newMethod.RunFromSource)
            {
                xml += "<RunFromSource oldValue=\"" + oldMethod.RunFromSource + "\" newValue=\"" + newMethod.RunFromSource + "\" />";

            }
            if (oldMethod.DownloadFromSourceOnly != newMethod.DownloadFromSourceOnly)
            {
                xml += "<DownloadFromSourceOnly oldValue=\"" + oldMethod.DownloadFromSourceOnly + "\" newValue=\"" + newMethod.DownloadFromSourceOnly + "\" />";

            }
            if (oldMethod.BandwidthOption != newMethod.BandwidthOption)
            {
                xml += "<BandwidthOption oldValue=\"" + oldMethod.BandwidthOption + "\" newValue=\"" + newMethod.BandwidthOption + "\" />";

            }
            if (oldMethod.AllowedBandwidthLAN != newMethod.AllowedBandwidthLAN)
            {
                xml += "<AllowedBandwidthLAN oldValue=\"" + oldMethod.AllowedBandwidthLAN + "\" newValue=\"" + newMethod.AllowedBandwidthLAN + "\" />";
            }
            if (oldMethod.AllowedBandwidthWAN != newMethod.AllowedBandwidthWAN)
            {
                xml += "<AllowedBandwidthWAN oldValue=\"" + oldMethod.AllowedBandwidthWAN + "\" newValue=\"" + newMethod.AllowedBandwidthWAN + "\" />";
            }
            if (oldMethod.UseDynamicBandwidth != newMethod.UseDynamicBandwidth)
            {
                xml += "<UseDynamicBandwidth oldValue=\"" + oldMethod.UseDynamicBandwidth + "\" newValue=\"" + newMethod.UseDynamicBandwidth + "\" />";
            }
            if (oldMethod.Multicast_WakeOnLANSleep != newMethod.Multicast_WakeOnLANSleep)
            {
                xml += "<Multicast_WakeOnLANSleep oldValue=\"" + oldMethod.Multicast_WakeOnLANSleep + "\" newValue=\"" + newMethod.Multicast_WakeOnLANSleep + "\" />";
            }
            if (oldMethod.Multicast_MCRepWakeOnLAN != newMethod.Multicast_MCRepWakeOnLAN)
            {
                xml += "<Multicast_MCRepWakeOnLAN oldValue=\"" + oldMethod.Multicast_MCRepWakeOnLAN + "\" newValue=\"" + newMethod.Multicast_MCRepWakeOnLAN + "\" />";
            }
            if (oldMethod.Multicast_WakeOnLANSleep != newMethod.Multicast_WakeOnLANSleep)
            {
                xml += "<Multicast_WakeOnLANSleep oldValue=\"" + oldMethod.Multicast_WakeOnLANSleep + "\" newValue=\"" + newMethod.Multicast_WakeOnLANSleep + "\" />";
            }
            if (oldMethod.Multicast_MaxThreads != newMethod.Multicast_MaxThreads)
            {
                xml += "<Multicast_MaxThreads oldValue=\"" + oldMethod.Multicast_MaxThreads + "\" newValue=\"" + newMethod.Multicast_MaxThreads + "\" />";
            }
            if (oldMethod.Multicast_FailedMachineLimit != newMethod.Multicast_FailedMachineLimit)
            {
                xml += "<Multicast_FailedMachineLimit oldValue=\"" + oldMethod.Multicast_FailedMachineLimit + "\" newValue=\"" + newMethod.Multicast_FailedMachineLimit + "\" />";
            }
            if (oldMethod.Multicast_DaysInCache != newMethod.Multicast_DaysInCache)
            {
                xml += "<Multicast_DaysInCache oldValue=\"" + oldMethod.Multicast_DaysInCache + "\" newValue=\"" + newMethod.Multicast_DaysInCache + "\" />";
            }
            if (oldMethod.Multicast_DaysInCacheOnRep != newMethod.Multicast_DaysInCacheOnRep)
            {
                xml += "<Multicast_DaysInCacheOnRep oldValue=\"" + oldMethod.Multicast_DaysInCacheOnRep + "\" newValue=\"" + newMethod.Multicast_DaysInCacheOnRep + "\" />";
            }
            if (oldMethod.OnlyDownloadFromPeer != newMethod.OnlyDownloadFromPeer)
            {
                xml += "<OnlyDownloadFromPeer oldValue=\"" + oldMethod.OnlyDownloadFromPeer + "\" newValue=\"" + newMethod.OnlyDownloadFromPeer + "\" />";
            }
            if (oldMethod.RebootOption != newMethod.RebootOption)
            {
                xml += "<RebootOption oldValue=\"" + oldMethod.RebootOption + "\" newValue=\"" + newMethod.RebootOption + "\" />";
            }
            if (oldMethod.HideAllFeedback != newMethod.HideAllFeedback)
            {
                xml += "<HideAllFeedback oldValue=\"" + oldMethod.HideAllFeedback + "\" newValue=\"" + newMethod.HideAllFeedback + "\" />";
            }
            if (oldMethod.DelayUntilLogin != newMethod.DelayUntilLogin)
            {
                xml += "<DelayUntilLogin oldValue=\"" + oldMethod.DelayUntilLogin + "\" newValue=\"" + newMethod.DelayUntilLogin + "\" />";
            }
            if (oldMethod.AllowUserDelay != newMethod.AllowUserDelay)
            {
                xml += "<AllowUserDelay oldValue=\"" + oldMethod.AllowUserDelay + "\" newValue=\"" + newMethod.AllowUserDelay + "\" />";
            }
            if (oldMethod.AllowPreDeployPopup != newMethod.AllowPreDeployPopup)
            {
                xml += "<AllowPreDeployPopup oldValue=\"" + oldMethod.AllowPreDeployPopup + "\" newValue=\"" + newMethod.AllowPreDeployPopup + "\" />";
            }
            if (oldMethod.AllowPreDownloadPopup != newMethod.AllowPreDownloadPopup)
            {
                xml += "<AllowPreDownloadPopup oldValue=\"" + oldMethod.AllowPreDownloadPopup + "\" newValue=\"" + newMethod.AllowPreDownloadPopup + "\" />";
            }
            if (oldMethod.ShowFullUI != newMethod.ShowFullUI)
            {
                xml += "<ShowFullUI oldValue=\"" + oldMethod.ShowFullUI + "\" newValue=\"" + newMethod.ShowFullUI + "\" />";
            }
            if (oldMethod.DisplayResultToUser != newMethod.DisplayResultToUser)
            {
                xml += "<DisplayResultToUser oldValue=\"" + oldMethod.DisplayResultToUser + "\" newValue=\"" + newMethod.DisplayResultToUser + "\" />";
            }
            if (oldMethod.AllowCancel != newMethod.AllowCancel)
            {
                xml += "<AllowCancel oldValue=\"" + oldMethod.AllowCancel + "\" newValue=\"" + newMethod.AllowCancel + "\" />";
            }
            if (oldMethod.DefaultTimeoutAction != newMethod.DefaultTimeoutAction)
            {
                xml += "<DefaultTimeoutAction oldValue=\"" + oldMethod.DefaultTimeoutAction + "\" newValue=\"" + newMethod.DefaultTimeoutAction + "\" />";
            }
            // The snooze time and its period are compared separately, so changing only the unit
            // produces an element for DeferralSnoozeTimePeriod alone.
            if (oldMethod.DeferralSnoozeTime != newMethod.DeferralSnoozeTime)
            {
                xml += "<DeferralSnoozeTime oldValue=\"" + oldMethod.DeferralSnoozeTime + "\" newValue=\"" + newMethod.DeferralSnoozeTime + "\" />";
            }
            if (oldMethod.WaitForUserResponse != newMethod.WaitForUserResponse)
            {
                xml += "<WaitForUserResponse oldValue=\"" + oldMethod.WaitForUserResponse + "\" newValue=\"" + newMethod.WaitForUserResponse + "\" />";
            }
            if (oldMethod.MaximumNumberOfDeferrals != newMethod.MaximumNumberOfDeferrals)
            {
                xml += "<MaximumNumberOfDeferrals oldValue=\"" + oldMethod.MaximumNumberOfDeferrals + "\" newValue=\"" + newMethod.MaximumNumberOfDeferrals + "\" />";
            }
            if (oldMethod.DeferralSnoozeTimePeriod != newMethod.DeferralSnoozeTimePeriod)
            {
                xml += "<DeferralSnoozeTimePeriod oldValue=\"" + oldMethod.DeferralSnoozeTimePeriod + "\" newValue=\"" + newMethod.DeferralSnoozeTimePeriod + "\" />";
            }
            if (oldMethod.CustomMessageTimeout != newMethod.CustomMessageTimeout)
            {
                xml += "<CustomMessageTimeout oldValue=\"" + oldMethod.CustomMessageTimeout + "\" newValue=\"" + newMethod.CustomMessageTimeout + "\" />";
            }
            if (oldMethod.CustomMessageTimeoutPeriod != newMethod.CustomMessageTimeoutPeriod)
            {
                xml += "<CustomMessageTimeoutPeriod oldValue=\"" + oldMethod.CustomMessageTimeoutPeriod + "\" newValue=\"" + newMethod.CustomMessageTimeoutPeriod + "\" />";
            }
            if (oldMethod.UseCustomMessage != newMethod.UseCustomMessage)
            {
                xml += "<UseCustomMessage oldValue=\"" + oldMethod.UseCustomMessage + "\" newValue=\"" + newMethod.UseCustomMessage + "\" />";
            }
            // CustomMessage is compared and recorded even when UseCustomMessage is false on both
            // sides.
            if (string.Compare(oldMethod.CustomMessage, newMethod.CustomMessage, false) != 0)
            {
                xml += "<CustomMessage oldValue=\"" + xmlText(oldMethod.CustomMessage) + "\" newValue=\"" + xmlText(newMethod.CustomMessage) + "\" />";
            }
            if (oldMethod.APMFrequency != newMethod.APMFrequency)
            {
                xml += "<APMFrequency oldValue=\"" + oldMethod.APMFrequency + "\" newValue=\"" + newMethod.APMFrequency + "\" />";
            }
            if (oldMethod.AllowOfflineInstall != newMethod.AllowOfflineInstall)
            {
                xml += "<AllowOfflineInstall oldValue=\"" + oldMethod.AllowOfflineInstall + "\" newValue=\"" + newMethod.AllowOfflineInstall + "\" />";
            }
            if (oldMethod.APMStartNow != newMethod.APMStartNow)
            {
                xml += "<APMStartNow oldValue=\"" + oldMethod.APMStartNow + "\" newValue=\"" + newMethod.APMStartNow + "\" />";
            }
            if (oldMethod.OSDowngrade != newMethod.OSDowngrade)
            {
                xml += "<OSDowngrade oldValue=\"" + oldMethod.OSDowngrade + "\" newValue=\"" + newMethod.OSDowngrade + "\" />";
            }
            if (oldMethod.ClientDowngrade != newMethod.ClientDowngrade)
            {
                xml += "<ClientDowngrade oldValue=\"" + oldMethod.ClientDowngrade + "\" newValue=\"" + newMethod.ClientDowngrade + "\" />";
            }
            if (oldMethod.DiscoveryMethod != newMethod.DiscoveryMethod)
            {
                xml += "<DiscoveryMethod oldValue=\"" + oldMethod.DiscoveryMethod + "\" newValue=\"" + newMethod.DiscoveryMethod + "\" />";
            }
            if (oldMethod.DiscoveryRetries != newMethod.DiscoveryRetries)
            {
                xml += "<DiscoveryRetries oldValue=\"" + oldMethod.DiscoveryRetries + "\" newValue=\"" + newMethod.DiscoveryRetries + "\" />";
            }
            if (oldMethod.DiscoveryTimeout != newMethod.DiscoveryTimeout)
            {
                xml += "<DiscoveryTimeout oldValue=\"" + oldMethod.DiscoveryTimeout + "\" newValue=\"" + newMethod.DiscoveryTimeout + "\" />";
            }
            if (oldMethod.DiscoverySubnetBroadcastTimeout != newMethod.DiscoverySubnetBroadcastTimeout)
            {
                xml += "<DiscoverySubnetBroadcastTimeout oldValue=\"" + oldMethod.DiscoverySubnetBroadcastTimeout + "\" newValue=\"" + newMethod.DiscoverySubnetBroadcastTimeout + "\" />";
            }
            if (oldMethod.IsDNSWINSLookupDisabled != newMethod.IsDNSWINSLookupDisabled)
            {
                xml += "<IsDNSWINSLookupDisabled oldValue=\"" + oldMethod.IsDNSWINSLookupDisabled + "\" newValue=\"" + newMethod.IsDNSWINSLookupDisabled + "\" />";
            }
            if (oldMethod.IsSubnetBroadcastDisabled != newMethod.IsSubnetBroadcastDisabled)
            {
                xml += "<IsSubnetBroadcastDisabled oldValue=\"" + oldMethod.IsSubnetBroadcastDisabled + "\" newValue=\"" + newMethod.IsSubnetBroadcastDisabled + "\" />";
            }
            // Returns "" when the two delivery methods match on every compared property.
            return xml;
        }

        /// <summary>
        /// return the history xml schedule task
        /// </summary>
        /// <param name="task"></param>
        /// <param name="eventType"></param>
        /// <returns>string</returns>
        public static string getTaskAuditXML(Task task, string eventType)
        {
            // Snapshot of one scheduled task. The eventType argument is not read in this method.
            // Scope, delivery method and owner are checked first; the package, target and count
            // details are read from task._eTask and written only when that object exists. Custom
            // job, recurrence and schedule type are written in either case. Flags appear only when
            // true and counts only when positive.
            string xml = "";

            // The scope user id is nullable; any present value is written, including 0, unlike the
            // "> 0" rule used for other ids.
            if (task.ScopeUser_Idn.HasValue)
            {
                xml += "<ScopeUser_Idn>" + task.ScopeUser_Idn + "</ScopeUser_Idn>";
            }
            
            // The test is on the task's DeliveryMethod value, but the text recorded is the name
            // held by _eTask.deliveryMethod, escaped.
            if (task.DeliveryMethod > 0)
            {
                xml += "<DeliveryMethod>" + xmlText(task._eTask.deliveryMethod.Name) + "</DeliveryMethod>";
            }
            if (!string.IsNullOrEmpty(task.Owner))
            {
                xml += "<Owner>" + xmlText(task.Owner) + "</Owner>";
            }
            // All _eTask-dependent details sit under this check, so a task without _eTask yields
            // at most the scope, delivery method, owner, custom job, recurrence and schedule type
            // elements.
            if (task._eTask != null)
            {
                if (!string.IsNullOrEmpty(task.Status))
                {
                    xml += "<Status>" + xmlText(task.Status) + "</Status>";
                }
                // The package name is written only when a package is attached and its ID is
                // positive.
                if (task._eTask.package != null && task._eTask.package.ID > 0)
                {
                    xml += "<PackageName>" + xmlText(task._eTask.package.Name) + "</PackageName>";
                }
                if (!string.IsNullOrEmpty(task._eTask.FilenamePrefix))
                {
                    xml += "<FilenamePrefix>" + xmlText(task._eTask.FilenamePrefix) + "</FilenamePrefix>";
                }

                // Scheduled database queries and LDAP queries each become one comma-joined name
                // list, for example "Query1,Query2"; an empty or null list leaves the element out.
                string scheduledQueries = toString(task._eTask.ScheduledQueries);

                if (!string.IsNullOrEmpty(scheduledQueries))
                {
                    xml += "<ScheduledQueries>" + xmlText(scheduledQueries) + "</ScheduledQueries>";
                }

                string scheduledLdaps = toString(task._eTask.ScheduledLDAPQueries);

                if (!string.IsNullOrEmpty(scheduledLdaps))
                {
                    xml += "<ScheduledLDAPQueries>" + xmlText(scheduledLdaps) + "</ScheduledLDAPQueries>";
                }

                if (task._eTask.HasDbQueryTarget)
                {
                    xml += "<HasDbQueryTarget>" + task._eTask.HasDbQueryTarget + "</HasDbQueryTarget>";
                }

                if (task._eTask.HasDeviceGroupTarget)
                {
                    xml += "<HasDeviceGroupTarget>" + task._eTask.HasDeviceGroupTarget + "</HasDeviceGroupTarget>";
                }

                if (task._eTask.HasLdapQueryTarget)
                {
                    xml += "<HasLdapQueryTarget>" + task._eTask.HasLdapQueryTarget + "</HasLdapQueryTarget>";
                }
                if (task.Scheduled)
                {
                    xml += "<Scheduled>" + task.Scheduled + "</Scheduled>";
                }
                // StartTime is written through its own ToString and without escaping whenever the
                // null check passes.
                if (task.StartTime != null)
                {
                    xml += "<StartTime>" + task.StartTime + "</StartTime>";
                }
                if (task.ActiveTargetsCount > 0)
                {
                    xml += "<ActiveTargetsCount>" + task.ActiveTargetsCount + "</ActiveTargetsCount>";
                }
                if (task.AllTargetsCount > 0)
                {
                    xml += "<AllTargetsCount>" + task.AllTargetsCount + "</AllTargetsCount>";
                }
                if (task.AlwaysRun)
                {
                    xml += "<AlwaysRun>" + task.AlwaysRun + "</AlwaysRun>";
                }
                if (task.CompletedTargetsCount > 0)
                {
                    xml += "<CompletedTargetsCount>" + task.CompletedTargetsCount + "</CompletedTargetsCount>";
                }
                if (task.ContainsAPackage)
                {
                    xml += "<ContainsAPackage>" + task.ContainsAPackage + "</ContainsAPackage>";
                }
                if (task.FailedTargetsCount > 0)
                {
                    xml += "<FailedTargetsCount>" + task.FailedTargetsCount + "</FailedTargetsCount>";
                }
                // IsDoNow is a method and is called a second time to produce the element text,
                // which is then "True".
                if (task.IsDoNow())
                {
                    xml += "<IsDoNow>" + task.IsDoNow() + "</IsDoNow>";
                }
            }
            // These last checks do not depend on _eTask, so they run for every task.
            if (task.IsCustjob)
            {
                xml += "<IsCustjob>" + task.IsCustjob + "</IsCustjob>";
            }
            if (task.Recurring)
            {
                xml += "<Recurring>" + task.Recurring + "</Recurring>";
            }
            // Only one schedule type is ever recorded; getTaskScheduleType picks the first true
            // flag, and "" leaves the element out.
            string taskType = getTaskScheduleType(task);

            if (!string.IsNullOrEmpty(taskType))
            {
                xml += "<TaskScheduleType>" + taskType + "</TaskScheduleType>";
            }
            // Returns the accumulated fragment, which can be "" when nothing about the task is
            // set.
            return xml;
        }

        /// <summary>
        /// Change record for an edited task, in the same order as the snapshot. Name is compared
        /// only here. The _eTask-dependent section is entered when the old task has an _eTask and
        /// reads newTask._eTask in the same places. The schedule type is compared as the single
        /// word chosen for each side, so switching from daily to weekly records one
        /// TaskScheduleType change rather than two flag changes.
        /// </summary>
        public static string getTaskAuditXML(Task oldTask, Task newTask)
        {
            string xml = "";
            // Culture-aware, case-sensitive comparison; a null name against any text counts as a
            // change.
            if (string.Compare(oldTask.Name, newTask.Name, false) != 0)
            {
                xml += "<Name oldValue=\"" + xmlText(oldTask.Name) + "\" newValue=\"" + xmlText(newTask.Name) + "\" />";
            }
            // The nullable scope ids are compared with lifted !=, so a missing value against a
            // present one is a change, and the missing side prints as empty text.
            if (oldTask.ScopeUser_Idn != newTask.ScopeUser_Idn)
            {
                xml += "<ScopeUser_Idn oldValue=\"" + oldTask.ScopeUser_Idn + "\" newValue=\"" + newTask.ScopeUser_Idn + "\" />";
            }
            // The change is detected on the DeliveryMethod values, but the recorded old and new
            // values are the names from each task's _eTask.deliveryMethod.
            if (!compare(oldTask.DeliveryMethod, newTask.DeliveryMethod))
            {
                xml += "<DeliveryMethod oldValue=\"" + xmlText(oldTask._eTask.deliveryMethod.Name) + "\" newValue=\"" + xmlText(newTask._eTask.deliveryMethod.Name) + "\" />";
            }
            if (!compare(oldTask.Owner, newTask.Owner))
            {
                xml += "<Owner oldValue=\"" + xmlText(oldTask.Owner) + "\" newValue=\"" + xmlText(newTask.Owner) + "\" />";
            }
            // This block is entered based on the old task alone; the new task's _eTask is then
            // read directly on the assumption that it is present too.
            if (oldTask._eTask != null)
            {
                if (!compare(oldTask.Status, newTask.Status))
                {
                    xml += "<Status oldValue=\"" + xmlText(oldTask.Status) + "\" newValue=\"" + xmlText(newTask.Status) + "\" />";
                }
                // Only a change of the package id is recorded, not a change of name. A new task
                // without an _eTask.package here is recorded with an empty new value.
                if (oldTask._eTask.package != null && (newTask._eTask.package == null || oldTask._eTask.package.ID != newTask._eTask.package.ID))
                {
                    xml += "<PackageName oldValue=\"" + xmlText(oldTask._eTask.package.Name) + "\" newValue=\"" + xmlText(newTask._eTask.package == null ? null : newTask._eTask.package.Name) + "\" />";
                }
                if (!compare(oldTask._eTask.FilenamePrefix, newTask._eTask.FilenamePrefix))
                {
                    xml += "<FilenamePrefix oldValue=\"" + xmlText(oldTask._eTask.FilenamePrefix) + "\" newValue=\"" + xmlText(newTask._eTask.FilenamePrefix) + "\" />";
                }

                // Each query list is joined to names before comparison, so adding or removing a
                // query, or reordering the list, appears as one change whose values are the full
                // before and after lists.
                string oldScheduledQueries = toString(oldTask._eTask.ScheduledQueries);
                string newScheduledQueries = toString(newTask._eTask.ScheduledQueries);

                if (!compare(oldScheduledQueries, newScheduledQueries))
                {
                    xml += "<ScheduledQueries oldValue=\"" + xmlText(oldScheduledQueries) + "\" newValue=\"" + xmlText(newScheduledQueries) + "\" />";
                }

                string oldScheduledLdaps = toString(oldTask._eTask.ScheduledLDAPQueries);
                string newScheduledLdaps = toString(newTask._eTask.ScheduledLDAPQueries);

                if (!compare(oldScheduledLdaps, newScheduledLdaps))
                {
                    xml += "<ScheduledLDAPQueries oldValue=\"" + xmlText(oldScheduledLdaps) + "\" newValue=\"" + xmlText(newScheduledLdaps) + "\" />";
                }
                if (oldTask._eTask.HasDbQueryTarget != newTask._eTask.HasDbQueryTarget)
                {
                    xml += "<HasDbQueryTarget oldValue=\"" + oldTask._eTask.HasDbQueryTarget + "\" newValue=\"" + newTask._eTask.HasDbQueryTarget + "\" />";
                }
                if (oldTask._eTask.HasDeviceGroupTarget != newTask._eTask.HasDeviceGroupTarget)
                {
                    xml += "<HasDeviceGroupTarget oldValue=\"" + oldTask._eTask.HasDeviceGroupTarget + "\" newValue=\"" + newTask._eTask.HasDeviceGroupTarget + "\" />";
                }
                if (oldTask._eTask.HasLdapQueryTarget != newTask._eTask.HasLdapQueryTarget)
                {
                    xml += "<HasLdapQueryTarget oldValue=\"" + oldTask._eTask.HasLdapQueryTarget + "\" newValue=\"" + newTask._eTask.HasLdapQueryTarget + "\" />";
                }
                if (oldTask.Scheduled != newTask.Scheduled)
                {
                    xml += "<Scheduled oldValue=\"" + oldTask.Scheduled + "\" newValue=\"" + newTask.Scheduled + "\" />";
                }
                // StartTime goes through compare, which uses Equals, so two null times are equal;
                // the values print through ToString, unescaped.
                if (!compare(oldTask.StartTime, newTask.StartTime))
                {
                    xml += "<StartTime oldValue=\"" + oldTask.StartTime + "\" newValue=\"" + newTask.StartTime + "\" />";
                }
                if (oldTask.ActiveTargetsCount != newTask.ActiveTargetsCount)
                {
                    xml += "<ActiveTargetsCount oldValue=\"" + oldTask.ActiveTargetsCount + "\" newValue=\"" + newTask.ActiveTargetsCount + "\" />";
                }
                if (oldTask.AllTargetsCount != newTask.AllTargetsCount)
                {
                    xml += "<AllTargetsCount oldValue=\"" + oldTask.AllTargetsCount + "\" newValue=\"" + newTask.AllTargetsCount + "\" />";
                }
                if (oldTask.AlwaysRun != newTask.AlwaysRun)
                {
                    xml += "<AlwaysRun oldValue=\"" + oldTask.AlwaysRun + "\" newValue=\"" + newTask.AlwaysRun + "\" />";
                }
                if (oldTask.CompletedTargetsCount != newTask.CompletedTargetsCount)
                {
                    xml += "<CompletedTargetsCount oldValue=\"" + oldTask.CompletedTargetsCount + "\" newValue=\"" + newTask.CompletedTargetsCount + "\" />";
                }
                if (oldTask.ContainsAPackage != newTask.ContainsAPackage)
                {
                    xml += "<ContainsAPackage oldValue=\"" + oldTask.ContainsAPackage + "\" newValue=\"" + newTask.ContainsAPackage + "\" />";
                }
                if (oldTask.FailedTargetsCount != newTask.FailedTargetsCount)
                {
                    xml += "<FailedTargetsCount oldValue=\"" + oldTask.FailedTargetsCount + "\" newValue=\"" + newTask.FailedTargetsCount + "\" />";
                }
                // IsDoNow is evaluated again for the output when the two results differ, for two
                // calls per task in total.
                if (oldTask.IsDoNow() != newTask.IsDoNow())
                {
                    xml += "<IsDoNow oldValue=\"" + oldTask.IsDoNow() + "\" newValue=\"" + newTask.IsDoNow() + "\" />";
                }
            }
            if (oldTask.IsCustjob != newTask.IsCustjob)
            {
                xml += "<IsCustjob oldValue=\"" + oldTask.IsCustjob + "\" newValue=\"" + newTask.IsCustjob + "\" />";
            }
            if (oldTask.Recurring != newTask.Recurring)
            {
                xml += "<Recurring oldValue=\"" + oldTask.Recurring + "\" newValue=\"" + newTask.Recurring + "\" />";
            }
            // A task with none of the hourly, daily, weekly or monthly flags gives "", so a change
            // from none to daily records oldValue="" and newValue="daily".
            string oldTaskType = getTaskScheduleType(oldTask);
            string newTaskType = getTaskScheduleType(newTask);
            
            // The schedule type strings come from a fixed set of lowercase words, so they are
            // written without escaping.
            if (oldTaskType != newTaskType)
            {
                xml += "<TaskScheduleType oldValue=\"" + oldTaskType + "\" newValue=\"" + newTaskType + "\" />";
            }
            // Returns "" when no compared property differs.
            return xml;
        }

        /// <summary>
        /// Null-tolerant equality for values of any type: two nulls are equal, and otherwise the
        /// non-null side's Equals decides. Example: compare(null, "a") calls "a".Equals(null) and
        /// returns false; compare(3, 3) compares the boxed values and returns true.
        /// </summary>
        public static bool compare(object x, object y)
        {
            // Both null counts as equal, so an unset value that stays unset never produces a
            // change record.
            if (x == null && y == null)
            {
                return true;
            }
            else if (x != null)
            {
                // With x non-null, y may still be null; Equals then returns false for ordinary
                // types, which records a change.
                return x.Equals(y);
            }
            else
            {
                // Reached only when x is null and y is not, so the call cannot fail on a null
                // receiver.
                return y.Equals(x);
            }
        }

        /// <summary>
        /// Turns any value into escaped element or attribute text: Convert.ToString turns null into
        /// empty text, then SecurityElement.Escape replaces &lt;, &gt;, &amp;, " and ' with
        /// entities. Example: "Tom's &lt;pkg&gt;" becomes "Tom&amp;apos;s &amp;lt;pkg&amp;gt;".
        /// Because quotes are escaped, the result is also usable inside the double-quoted
        /// attributes built above.
        /// </summary>
        private static string xmlText(object value)
        {
            return SecurityElement.Escape(Convert.ToString(value));
        }

        /// <summary>
        /// Maps a task's recurrence flags to one word. The checks run in a fixed priority, so a
        /// task with both Daily and Weekly set reports "daily". Tasks with none of the four flags
        /// return "".
        /// </summary>
        public static string getTaskScheduleType(Task task)
        {
            if (task.Hourly)
            {
                return "hourly";
            }
            else if (task.Daily)
            {
                return "daily";
            }
            else if (task.Weekly)
            {
                return "weekly";
            }
            else if (task.Monthly)
            {
                return "monthly";
            }
            // The empty result is what the snapshot uses to omit TaskScheduleType, and what the
            // comparison treats as a distinct value.
            return "";
        }

        /// <summary>
        /// Joins package names with commas and no spaces, for example three packages give "A,B,C".
        /// A null or empty list gives "". Names are not escaped here; callers pass the joined
        /// result through xmlText. A name that itself contains a comma cannot be told apart in the
        /// output.
        /// </summary>
        public static string toString(List<CyviVia.SWD.Package.Data.EPackage> packages)
        {
            string packageString = "";
            // The null and count guard lets callers pass lists straight from the data objects
            // without checking them first.
            if (packages != null && packages.Count > 0)
            {
                int pkgCount = packages.Count;
                for (int i = 0; i < pkgCount; i++)
                {
                    packageString += packages[i].Name;
                    // The separator is added after every item except the last, so there is no
                    // trailing comma; a single item gives just its name.
                    if (i < pkgCount - 1)
                    {
                        packageString += ",";
                    }
                }
            }
            
            return packageString;
        }
        
        /// <summary>
        /// Same joining rule as the package overload, using each query's Query_Name; null or empty
        /// input gives "".
        /// </summary>
        public static string toString(List<CyviVia.ManagementSuite.Data.APM_Policy_Query> ldaps)
        {
            string ldapString = "";

            if (ldaps != null && ldaps.Count > 0)
            {
                int num = ldaps.Count;
                
                for (int i = 0; i < num; i++)
                {
                    ldapString += ldaps[i].Query_Name;
                    if (i < num - 1)
                    {
                        ldapString += ",";
                    }
                }
            }

            return ldapString;
        }

        /// <summary>
        /// Same joining rule, using each database query's Name, with "" for null or empty input.
        /// </summary>
        public static string toString(List<CyviVia.ManagementSuite.Data.EQuery> queries)
        {
            string queryString = "";

            if (queries != null && queries.Count > 0)
            {
                int num = queries.Count;
                
                for (int i = 0; i < num; i++)
                {
                    queryString += queries[i].Name;
                    if (i < num - 1)
                    {
                        queryString += ",";
                    }
                }
            }

            return queryString;
        }
        
        /// <summary>
        /// Joins the value stored under the "FILEPATH" key of each table. A table without that key
        /// adds nothing but still gets its comma, so two tables with only the second set give
        /// ",path".
        /// </summary>
        public static string toString(Hashtable[] packages)
        {
            string packageString = "";
            if (packages != null && packages.Length > 0)
            {
                int pkgCount = packages.Length;
                for (int i = 0; i < pkgCount; i++)
                {
                    packageString += packages[i]["FILEPATH"];
                    if (i < pkgCount - 1)
                    {
                        packageString += ",";
                    }
                }
            }

            return packageString;
        }

        /// <summary>
        /// Joins the collection's AdditionalFiles entries with commas; both a null collection and a
        /// null or empty inner array give "".
        /// </summary>
        public static string toString(AdditionalFileCollection files)
        {
            string addFilesStr = "";
            if (files != null && files.AdditionalFiles != null && files.AdditionalFiles.Length > 0)
            {
                int filesCount = files.AdditionalFiles.Length;
                for (int i = 0; i < filesCount; i++)
                {
                    // Each entry is added through string concatenation, so it contributes its
                    // ToString text, or nothing if it is null.
                    addFilesStr += files.AdditionalFiles[i];
                    if (i < filesCount - 1)
                    {
                        addFilesStr += ",";
                    }
                }
            }

            return addFilesStr;
        }
    }
}
