/*
 * Holds the default settings for new packages: location, whether PowerShell scripts must be
 * signed, PowerShell edition, architecture and timeout. All of them live in one name/value group,
 * loaded and saved under a fixed app/key pair. The constructor loads that group and then moves any
 * location stored under the older app/key pair into it. The Location and PSEdition getters put a
 * default value into the in-memory group when the stored value is empty, but only Save writes it
 * out. The static Default* properties build a new instance on every access, so each read loads the
 * group again and repeats the location check.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class PackageDefaultSettings
    {
        /// <summary>
        /// This app/key pair finds the single KeyValue row that CheckToUpgradePackageLocation
        /// copies into the current group and then deletes.
        /// </summary>
        const string OldDefaultPackageLocationApp = "SWDPackageSettings";
        const string OldDefaultPackageLocationKey = "DefaultPackageLocation";

        /// <summary>
        /// Every setting in this class is loaded and saved as one group under this app/key pair,
        /// never one setting at a time.
        /// </summary>
        const string DefaultPackageSettingsApp = "SWD.DefaultPackageSettingsApp";
        const string DefaultPackageSettingsKey = "SWD.DefaultPackageSettingsKey";
        const string DefPackageLocation = "DefaultPackageLocation";

        const string DefPowerShellRequireSignature = "RequirePowerShellScriptsToBeSigned";
        const string DefPSEdition = "PSEdition";

        const string DefArchitecture = "DefaultPackageArchitecture";

        const string DefTimeoutEnabled = "DefaultPackageTimeoutEnabled";
        const string DefTimeoutPeriod = "DefaultPackageTimeoutPeriod";


        public bool RequireSignedPowerShellScripts
        {
            get { return Settings.FindSettingBool(DefPowerShellRequireSignature); }
            set { Settings.AddSetting(DefPowerShellRequireSignature, value); }
        }

        /// <summary>
        /// Shared by all instances and built on the first HTTP path checked, so the core short name
        /// is read once and reused for the rest of the process.
        /// </summary>
        private static Regex _regex = null;

        /// <summary>
        /// Returns true if the path matches this scheme-
        /// http://core.server.name/cyvivia/files
        ///
        /// Going have to treat this a little "extra special" since those paths
        /// are valid in the package task authoring and 
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsHttpCyviViaFilesPath(string path)
        {
            // Non-HTTP paths return false before the regex is ever built.
            if (!PathHelper.IsHTTPPath(path))
                return false;

            if (_regex == null)
            {
                String pattern = @"http://" + ((Database.Database)DBCache.db).CoreShortName + @"(.*)/cyvivia/files";
                _regex = new Regex(pattern, RegexOptions.IgnoreCase);
            }
            return _regex.IsMatch(path);
        }

        public string Location
        {
            get
            {
                String path = this.Settings.FindSetting(DefPackageLocation);

                if (String.IsNullOrEmpty(path) || IsHttpCyviViaFilesPath(path))
                {
                    path = string.Format(@"https://{0}/cyvivia/files/", ((Database.Database)DBCache.db).CoreFQDN);
                    this.Settings.AddSetting(DefPackageLocation, path);
                }
                return path;
            }
            set { this.Settings.AddSetting(DefPackageLocation, value); }
        }

        public String PSEdition
        {
            get
            {
                String psEdition = this.Settings.FindSetting(DefPSEdition);
                // An empty edition falls back to "auto". Like Location, the fallback is not
                // persisted without Save.
                if (String.IsNullOrEmpty(psEdition))
                {
                    psEdition = "auto";
                    this.Settings.AddSetting(DefPSEdition, psEdition);
                }
                return psEdition;
            }
            set { this.Settings.AddSetting(DefPSEdition, value); }
        }

        public Int32 Architecture
        {
            get { return this.Settings.FindSettingInt(DefArchitecture); }
            set { this.Settings.AddSetting(DefArchitecture, value); }
        }

        public Boolean PackageTimeoutEnabled
        {
            get { return this.Settings.FindSettingBool(DefTimeoutEnabled); }
            set { this.Settings.AddSetting(DefTimeoutEnabled, value); }
        }

        public Int32 PackageTimeoutPeriod
        {
            get { return this.Settings.FindSettingInt(DefTimeoutPeriod); }
            set { this.Settings.AddSetting(DefTimeoutPeriod, value); }
        }

        /// <summary>
        /// Created on first use, so the constructor's Load call always has an instance to fill.
        /// </summary>
        private NameValueSettings Settings
        {
            get { return _settings ?? (_settings = new NameValueSettings()); }
            set { _settings = value; }
        }
        private NameValueSettings _settings = null;

        public static string DefaultPackageLocation
        {
            get
            {
                // A fresh instance is loaded on each access, and any default the getter fills in
                // is dropped with it because nothing here calls Save.
                return new PackageDefaultSettings().Location;
            }
        }

        public static Boolean DefaultRequireSignedPowerShellScripts
        {
            get { return new PackageDefaultSettings().RequireSignedPowerShellScripts; }
        }

        public static String DefaultPSEdition
        {
            get { return new PackageDefaultSettings().PSEdition; }
        }

        public static Int32 DefaultPackageArchitecture
        {
            get { return new PackageDefaultSettings().Architecture; }
        }

        public static Boolean DefaultPackageTimeoutEnabled
        {
            get { return new PackageDefaultSettings().PackageTimeoutEnabled; }
        }

        public static Int32 DefaultPackageTimeoutPeriod
        {
            get { return new PackageDefaultSettings().PackageTimeoutPeriod; }
        }

        public PackageDefaultSettings()
        {
            // Load has to run before the location check, so a migrated value overwrites the loaded
            // one and Save writes it back together with the other loaded settings.
            Settings.Load(DefaultPackageSettingsApp, DefaultPackageSettingsKey);
            CheckToUpgradePackageLocation();
        }

        public void Save()
        {
            Settings.Save(DefaultPackageSettingsApp, DefaultPackageSettingsKey);
        }

        /// <summary>
        /// When the older row exists, its StringValue becomes the location, the whole group is
        /// saved, and only then is the row deleted by its id. If Save throws, the row stays and the
        /// copy is tried again on the next construction. Any exception is logged and swallowed, so
        /// construction always completes.
        /// </summary>
        private void CheckToUpgradePackageLocation()
        {
            try
            {
                string upgradeQuery = "select KeyValue_Idn, StringValue from KeyValue WITH(NOLOCK) where ApplicationName = ? and KeyName = ?";

                DataRow packageLocationKeyValueFromPreviousVersion = ((Database.Database)DBCache.db).ExecuteRowP(upgradeQuery, OldDefaultPackageLocationApp, OldDefaultPackageLocationKey);
                if (packageLocationKeyValueFromPreviousVersion != null)
                {
                    Settings.AddSetting(DefPackageLocation, packageLocationKeyValueFromPreviousVersion.GetString("StringValue"));
                    Save();
                    ((Database.Database)DBCache.db).ExecuteNonQueryP("delete from KeyValue where KeyValue_Idn = ?", (packageLocationKeyValueFromPreviousVersion.GetInt("KeyValue_Idn")));
                }
            }
            catch(Exception ex)
            {
                Database.RollingLog.Log("Got an exception trying to upgrade the default package location, exception was: [{0}]", ex.Message);
            }
        }
    }
}
