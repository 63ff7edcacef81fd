/*
 * Loads the utility's Office product, language, channel and deployment tool lists from the
 * customSection element of an XML config file and keeps one shared instance of them. Instance
 * builds the shared Config on first access through LoadConfigFromLocalFile, which finds the file
 * with getConfigFilePath and parses the section with GetCurentConfig; on failure it logs and
 * returns null, so a later access tries again. ReloadDownloadedConfig rereads the same file and
 * swaps the shared instance only when the four lists differ. The ProdListFor properties filter
 * products by their For value: "all" counts for 2013 and 2016, while 2021 takes only "2021".
 */
using System.Xml;
using System.Collections.Generic;
using System;
using CyviVia.ManagementSuite.Diagnostics;

namespace Office365Util
{
    /// <summary>
    /// Config file class to store all the properties and values in the configuration file
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Shared instance behind Instance; null until a load succeeds, and replaced by
        /// ReloadDownloadedConfig when the lists change.
        /// </summary>
        private static Config _Instance;
        /// <summary>
        /// Office product list
        /// </summary>
        public List<OfficeProduct> ProdList { get; private set; }
        /// <summary>
        /// Language product list
        /// </summary>
        public List<Language> LanguageList { get; private set; }
        /// <summary>
        /// Channel list
        /// </summary>
        public List<Channel> ChannelList { get; private set; }
        /// <summary>
        /// Deploy tool products
        /// </summary>
        public List<DeployTool> DeployToolList { get; private set; }
        /// <summary>
        /// Set from the exp attribute of the tools element in GetCurentConfig.
        /// </summary>
        public string PatchURLExp { get; set; }
        public string DepToolSaveTo { get; set; }
        /// <summary>
        /// PatchSaveTo and HttpUrl are filled from the downloadTo and http attributes of the patch
        /// element.
        /// </summary>
        public string PatchSaveTo { get; set; }
        public string HttpUrl { get; set; }

        /// <summary>
        /// Constructor to instantiate lists
        /// </summary>
        public Config()
        {
            // All four lists start empty so GetCurentConfig can append to them directly; a section
            // without the matching child element leaves that list empty.
            ProdList = new List<OfficeProduct>();
            LanguageList = new List<Language>();
            ChannelList = new List<Channel>();
            DeployToolList = new List<DeployTool>();
        }

        /// <summary>
        /// Determines whether the specified config is equal to current one.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (GetType() != other.GetType())
            {
                return false;
            }

            // Delegates to the typed overload; the type check above means the cast cannot yield
            // null here.
            return Equals(other as Config);
        }

        /// <summary>
        /// Determines whether the specified config is equal to current one.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(Config other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (GetType() != other.GetType())
            {
                return false;
            }
            // Equality covers only the four lists; PatchURLExp, PatchSaveTo, HttpUrl and
            // DepToolSaveTo are not compared, so ReloadDownloadedConfig reports no change when
            // only those differ.
            if (ListCompare.ScrambledEquals<OfficeProduct>(this.ProdList, other.ProdList)
                && ListCompare.ScrambledEquals<Language>(this.LanguageList, other.LanguageList)
                && ListCompare.ScrambledEquals<Channel>(this.ChannelList, other.ChannelList)
                && ListCompare.ScrambledEquals<DeployTool>(this.DeployToolList, other.DeployToolList))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Product list for 2013
        /// </summary>
        public List<OfficeProduct> ProdListFor2013 => ProdList.FindAll(x => { return (x.For == "all" || x.For == "2013"); });

        /// <summary>
        /// Product list for 2016
        /// </summary>
        public List<OfficeProduct> ProdListFor2016 => ProdList.FindAll(x => { return (x.For == "all" || x.For == "2016"); });

        /// <summary>
        /// Product list for O365 V2021
        /// </summary>
        public List<OfficeProduct> ProdListFor2021 => ProdList.FindAll(x => { return (x.For == "2021"); });
        /// <summary>
        /// Lazy accessor: the first read loads the file, and if that load fails it returns null and
        /// the next read tries again.
        /// </summary>
        public static Config Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = LoadConfigFromLocalFile("customSection");
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Any failure, from an empty path or missing file to a missing section or attribute, is
        /// caught and logged, and null is returned instead of a partial Config.
        /// </summary>
        private static Config LoadConfigFromLocalFile(string key)
        {
            try
            {
                string configFilePath = getConfigFilePath();
                XmlDocument configDoc = new XmlDocument();
                configDoc.Load(configFilePath);
                return GetCurentConfig(configDoc.SelectSingleNode($"/configuration/{key}"));
            }
            catch
            {
                RollingLog.Log("Could not read config file");
            }
            return null;
        }

        /// <summary>
        /// Reload the data from downloaded config file
        /// </summary>
        /// <returns>
        /// Returns true if a new config is detected
        /// </returns>
        public static bool ReloadDownloadedConfig()
        {
            bool isUpdated = false;
            try
            {
                string configFilePath = getConfigFilePath();
                XmlDocument configDoc = new XmlDocument();
                configDoc.Load(configFilePath);
                Config newConfig = GetCurentConfig(configDoc.SelectSingleNode($"/configuration/{"customSection"}"));
                // Equals(Config) returns false for a null argument, so a reload with no current
                // instance always counts as an update.
                if (!newConfig.Equals(_Instance))
                {
                    _Instance = newConfig;
                    isUpdated = true;
                }
            }
            catch
            {
                RollingLog.Log("Could not read config file");
                // The exception is rethrown after logging, so the caller sees the failure and the
                // current instance stays as it was.
                throw;
            }
            return isUpdated;
        }

        /// <summary>
        /// Prefers the config under the management suite's ldlogon folder, otherwise the running
        /// assembly's path plus ".config"; if neither applies the empty result makes the following
        /// XmlDocument.Load throw.
        /// </summary>
        private static string getConfigFilePath()
        {
            string retVal = string.Empty;
            // A throwaway instance used only to reach the assembly that defines Config.
            Config thisConfig = new Config();

            string ldConfigFile = System.IO.Path.Combine(Utility.GetManagementSuitePath(), "ldlogon", "Office365Utility", "Office365Util2021.exe.config");
            if (System.IO.File.Exists(ldConfigFile))
            {
                retVal = ldConfigFile;
            }
            else if (!string.IsNullOrEmpty(thisConfig.GetType().Assembly.Location))
            {
                retVal = $"{thisConfig.GetType().Assembly.Location}.config";
            }
            return retVal;
        }

        /// <summary>
        /// Initialize from a dom node
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public static Config GetCurentConfig(XmlNode section)
        {
            // Each recognised child of the section fills one part of the result; unknown children
            // are ignored and repeated elements of one kind append to the same list. A null
            // section or a missing required attribute throws a NullReferenceException.
            Config curCfg = new Config();

            foreach (XmlNode node in section.ChildNodes)
            {
                if (node.Name == "products")
                {
                    var pcs = node.SelectNodes("product");
                    foreach (XmlNode p in pcs)
                    {
                        curCfg.ProdList.Add(new OfficeProduct
                        {
                            Id = p.Attributes["id"].Value,
                            For = p.Attributes["for"].Value,
                            Name = p.Attributes["name"].Value
                        });
                    }
                }
                if (node.Name == "langs")
                {
                    var pcs = node.SelectNodes("lang");
                    foreach (XmlNode p in pcs)
                    {
                        // Display is the trimmed element text; both id and lcid attributes must be
                        // present.
                        curCfg.LanguageList.Add(new Language
                        {
                            Id = p.Attributes["id"].Value,
                            lcid = p.Attributes["lcid"].Value,
                            Display = p.InnerText.Trim()
                        });
                    }
                }
                if (node.Name == "channels")
                {
                    var pcs = node.SelectNodes("channel");
                    foreach (XmlNode p in pcs)
                    {
                        curCfg.ChannelList.Add(new Channel
                        {
                            Id = p.Attributes["id"].Value,
                            Display = p.InnerText.Trim()
                        });
                    }
                }
                if (node.Name == "tools")
                {
                    // The exp attribute is read before the tools, so a tools element without it
                    // fails before any tool is added.
                    curCfg.PatchURLExp = node.Attributes["exp"].Value;
                    var pcs = node.SelectNodes("tool");
                    foreach (XmlNode p in pcs)
                    {
                        curCfg.DeployToolList.Add(new DeployTool
                        {
                            Version = p.Attributes["version"].Value,
                            RootUrl = p.Attributes["rootUrl"].Value
                        });
                    }
                }
                if (node.Name == "patch")
                {
                    curCfg.PatchSaveTo = node.Attributes["downloadTo"].Value;
                    curCfg.HttpUrl = node.Attributes["http"].Value;
                }
            }

            return curCfg;
        }
    }
}
