/*
 * Builds an Office deployment configuration XML for one channel and edition from the products and
 * languages added to it. Callers set Channel and Edition, add products and languages through the
 * chainable AddProduct and AddLanguage, then call Generate, which writes the file into the folder
 * given to the constructor, stores its full path in ConfigFileName and returns it. Generate also
 * sets SourcePath from the patch root, version, channel and edition, so SourcePathForOfficeData
 * works only after Generate has run.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Office365Util
{
    /// <summary>
    /// ConfigurationFile is building xml content file
    /// </summary>
    class ConfigurationFile
    {
        private string m_cfgFilePath;
        private List<string> m_prodList;
        private List<string> m_langList;

        /// <summary>
        /// Channel
        /// </summary>
        public string Channel { get; set; }
        /// <summary>
        /// Version
        /// </summary>
        public string Version
        {
            get
            {
                // Maps the channel to a tool generation: "PerpetualVL2021" gives 2021, an empty
                // string gives 2013, and anything else, null included, gives 2016.
                switch (this.Channel)
                {
                    case "PerpetualVL2021": return "2021";
                    case "": return "2013";
                    default: return "2016";
                }
            }
        }
        /// <summary>
        /// Edition
        /// </summary>
        public OfficeClientEdition Edition { get; set; }
        /// <summary>
        /// Null until Generate sets it; Path.Combine in SourcePathForOfficeData throws on null.
        /// </summary>
        private string SourcePath { get; set; }
        public string ConfigFileName { get; set; }
        /// <summary>
        /// SourcePathForOfficeData
        /// </summary>
        public string SourcePathForOfficeData => Path.Combine(SourcePath, "Office", "Data");

        /// <summary>
        /// Constucture
        /// </summary>
        /// <param name="cfgFilePath"></param>
        public ConfigurationFile(string cfgFilePath)
        {
            this.m_cfgFilePath = cfgFilePath;
            m_prodList = new List<string>();
            m_langList = new List<string>();
        }

        /// <summary>
        /// AddProduct
        /// </summary>
        /// <param name="strProd"></param>
        /// <returns></returns>
        public ConfigurationFile AddProduct(string strProd)
        {
            // Duplicates are ignored, and insertion order becomes the order of the Product and
            // Language elements.
            if (!m_prodList.Contains(strProd))
            {
                m_prodList.Add(strProd);
            }

            return this;
        }

        /// <summary>
        /// AddLanguage
        /// </summary>
        /// <param name="strLang"></param>
        /// <returns></returns>
        public ConfigurationFile AddLanguage(string strLang)
        {
            if (!m_langList.Contains(strLang))
            {
                m_langList.Add(strLang);
            }

            return this;
        }

        /// <summary>
        /// Generate
        /// </summary>
        /// <param name="deployToolPath"></param>
        /// <returns></returns>
        public string Generate(string deployToolPath)
        {
            // Example: Channel "Current" gives Version 2016 and the name configuration_<Edition
            // name>_2016_Current.xml; an empty channel gives a name ending in "_2013_.xml".
            string fullCfgFileName = Path.Combine(m_cfgFilePath,
                string.Format("configuration_{0}_{1}_{2}.xml", Edition, Version, this.Channel));

            // Deleting first means the append-mode writer below always starts from an empty file.
            if (File.Exists(fullCfgFileName))
                File.Delete(fullCfgFileName);

            using (StreamWriter sw = new StreamWriter(fullCfgFileName, append: true))
            {

                sw.WriteLine(@"<?xml version=""1.0""?>");
                sw.WriteLine(@"<Configuration>");
                if (!string.IsNullOrEmpty(this.Channel))
                {
                    if (this.Channel == "PerpetualVL2021")
                    {
                        SourcePath = DownloadSource("2021");
                    }
                    else
                    {
                        SourcePath = DownloadSource("2016");
                    }
                    // Edition is written as its numeric enum value here, but as its name in the
                    // file name and source path.
                    sw.WriteLine(string.Format("\t<Add Channel=\"{0}\" SourcePath=\"{1}\" OfficeClientEdition=\"{2}\">", this.Channel, SourcePath, (int)Edition));
                }
                else
                {
                    SourcePath = DownloadSource("2013");
                    sw.WriteLine(string.Format("\t<Add SourcePath=\"{0}\" OfficeClientEdition=\"{1}\">", SourcePath, (int)Edition));
                }
                // Every language is written inside every product, so each product gets the full
                // language list.
                foreach (string prod in m_prodList)
                {
                    sw.WriteLine(string.Format("\t\t<Product ID=\"{0}\">", prod));
                    foreach (string lang in m_langList)
                    {
                        sw.WriteLine(string.Format("\t\t\t<Language ID=\"{0}\" />", lang));
                    }
                    sw.WriteLine("\t\t</Product>");
                }
                sw.WriteLine("\t</Add>");
                // Logs go to the parent directory FileInfo reports for m_cfgFilePath, and the log
                // template is named after the core server.
                var fileInfo = new FileInfo(m_cfgFilePath);
                string logSavePath = fileInfo.Directory.FullName;
                // This WriteLine overload formats its arguments into the placeholders.
                sw.WriteLine("\t<Logging Level = \"Standard\" Path = \"{0}\" Template = \"{1}.log.txt\"/>", logSavePath, Utility.GetCoreServer());
                sw.WriteLine(@"</Configuration>");
            }


            return ConfigFileName = fullCfgFileName;
        }

        private string DownloadSource(string version)
        {
            // Trailing backslashes are trimmed from the patch root before combining. Example: root
            // D:\Patch\, version 2016, channel Current gives D:\Patch\2016\Current\<Edition>; with
            // no channel that level is left out.
            string rootSaveTo = Utility.Office365PatchRootPath.TrimEnd(new char[] { '\\' });
            if (string.IsNullOrEmpty(this.Channel))
            {
                return Path.Combine(rootSaveTo, version, Edition.ToString());
            }
            else
            {
                return Path.Combine(rootSaveTo, version, this.Channel, Edition.ToString());
            }
        }

    }
}
