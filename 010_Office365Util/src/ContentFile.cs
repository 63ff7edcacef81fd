/*
 * Produces a patch content XML for one Office channel, edition and version by filling a template.
 * Create loads templates/TEMPLATE_2013.xml or TEMPLATE_2016.xml from the current directory, lets
 * DoGenerateContentWork replace the [VERSION], [CHANNEL], [SOURCEPATH] and [ARCH] placeholders and
 * set the ids and publish date, then saves the result as contents/V_INTL_<VulId>.xml.
 * GetContentFile picks the 2016 or 2013 subclass, and the 2016 one replaces the whole fill step
 * and extends VulId. Channel, Edition and Version must be set before Create.
 */
using System;
using System.IO;
using System.Xml;

namespace Office365Util
{
    /// <summary>
    /// ContentFile
    /// </summary>
    public abstract class ContentFile
    {
        protected const string REP_VERSION = "[VERSION]";
        protected const string REP_CHANNEL = "[CHANNEL]";
        protected const string REP_SOURCEPATH = "[SOURCEPATH]";
        protected const string REP_ARCH = "[ARCH]";

        public string Channel { get; set; }
        public string Edition { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// A null or empty Channel is treated as "Current" in ids and placeholders.
        /// </summary>
        protected string ChannelVal => (!string.IsNullOrEmpty(Channel)) ? Channel : "Current";
        /// <summary>
        /// Example: Channel null and Version 16.0.1 give MSO365_CURRENT_16.0.1; the whole id is
        /// upper-cased.
        /// </summary>
        protected virtual string VulId => $"MSO365_{ChannelVal}_{Version}".ToUpper();

        /// <summary>
        /// Null or empty gives 2013, "PerpetualVL2021" gives 2021, and any other channel gives
        /// 2016.
        /// </summary>
        protected string ToolVersion
        {
            get
            {
                if (string.IsNullOrEmpty(this.Channel))
                {
                    return "2013";
                }
                else if (this.Channel == "PerpetualVL2021")
                {
                    return "2021";
                }
                else
                {
                    return "2016";
                }
            }
        }

        protected bool Is2016 => (ToolVersion == "2016");

        private string ContentTemplateName
        {
            get
            {
                // Only the 2016 generation uses TEMPLATE_2016.xml; 2013 and 2021 both use
                // TEMPLATE_2013.xml.
                if (!Is2016)
                {
                    return @"TEMPLATE_2013.xml";
                }
                else
                {
                    return @"TEMPLATE_2016.xml";
                }
            }
        }

        private string ContentFileName => $"V_INTL_{VulId}.xml";
        private string FullTemplateFileName => Path.Combine(Environment.CurrentDirectory, "templates", ContentTemplateName);

        private string FullGeneratedContentName
        {
            get
            {
                string contentFolder = Path.Combine(Environment.CurrentDirectory, "contents");
                // Reading this property creates the contents folder when it is absent.
                if (!Directory.Exists(contentFolder))
                    Directory.CreateDirectory(contentFolder);

                return Path.Combine(contentFolder, ContentFileName);
            }
        }

        /// <summary>
        /// The subclass is chosen from the caller's flag alone, while the template is still chosen
        /// from Channel through Is2016.
        /// </summary>
        public static ContentFile GetContentFile(bool is2016)
        {
            if (is2016)
            {
                return new ContentFileO2016();
            }
            else
            {
                return new ContentFileO2013();
            }

        }

        public string Create()
        {
            XmlDocument contentDom = new XmlDocument();
            try
            {
                contentDom.Load(FullTemplateFileName);
                DoGenerateContentWork(contentDom);
                contentDom.Save(FullGeneratedContentName);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing template or template node, is caught and its
                // message returned in place of the file name, so callers get a string either way.
                return ex.Message;
            }

            return ContentFileName;
        }

        protected virtual void DoGenerateContentWork(XmlDocument contentDom)
        {
            contentDom.DocumentElement.Attributes["Vul_ID"].Value = VulId;//change 
            // Only the first Patch element is filled; a missing node below it causes a
            // NullReferenceException that Create returns as its message.
            XmlNode node = contentDom.DocumentElement.SelectNodes("Patches/Patch")[0];
            XmlNode nodeScript = node.SelectSingleNode("Advanced/DetectScript");
            string scriptInnerText = nodeScript.InnerText;
            nodeScript.InnerText = scriptInnerText.Replace(REP_VERSION, Version);//change
            XmlNode nodeUninstall = node.SelectSingleNode("UninstallInfo/RegKeys/Key");
            //<Key MatchRegex="False">HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\[15.0\]ClickToRun\Updates</Key>
            XmlNode nodeUninstallKey = nodeUninstall.SelectSingleNode("Key");
            // The [15.0\] marker in the key path is dropped for 2016 and becomes 15.0\ otherwise,
            // giving ...\Office\ClickToRun\Updates or ...\Office\15.0\ClickToRun\Updates.
            nodeUninstallKey.InnerText = nodeUninstallKey.InnerText.Replace("[15.0\\]", Is2016 ? "" : "15.0\\");

            XmlNode nodeUninstallValue = nodeUninstall.SelectSingleNode("Value");
            nodeUninstallValue.InnerText = nodeUninstallValue.InnerText.Replace(REP_VERSION, Version);

            XmlNode nodeCustVars = node.SelectSingleNode("CustVars/CV");
            XmlNode nodeCustVarsName = nodeCustVars.SelectSingleNode("Name");
            nodeCustVarsName.InnerText = nodeCustVarsName.InnerText.Replace(REP_CHANNEL, ChannelVal);
            nodeCustVarsName.InnerText = nodeCustVarsName.InnerText.Replace(REP_ARCH, Edition);
            //<DisplayName>Office365 - [CHANNEL]-[ARCH] Version</DisplayName>
            XmlNode nodeCustVarsDisName = nodeCustVars.SelectSingleNode("DisplayName");
            nodeCustVarsDisName.InnerText = nodeCustVarsDisName.InnerText.Replace(REP_CHANNEL, ChannelVal);
            nodeCustVarsDisName.InnerText = nodeCustVarsDisName.InnerText.Replace(REP_ARCH, Edition);
            XmlNode cmdNode = node.SelectSingleNode("Cmds/Cmd[@Type=\"RunVbScript\"]/Args/Arg");
            string cmdArgAV = cmdNode.Attributes["V"].Value;
            // [SOURCEPATH] becomes the HTTP source for this generation, for example
            // <root>/2016/Current.
            cmdArgAV = cmdArgAV.Replace(REP_SOURCEPATH, GetSourcePathForContent(ToolVersion));
            cmdArgAV = cmdArgAV.Replace(REP_CHANNEL, ChannelVal);
            cmdArgAV = cmdArgAV.Replace(REP_ARCH, Edition);
            cmdNode.Attributes["V"].Value = cmdArgAV;//change

            XmlNode titleNode = contentDom.DocumentElement.SelectSingleNode("Title");
            titleNode.InnerText = titleNode.InnerText.Replace(REP_VERSION, Version).Replace(REP_CHANNEL, ChannelVal);//change
            XmlNode pubDateNode = contentDom.DocumentElement.SelectSingleNode("PublishDate");
            // PublishDate gets today's local date with the time fixed at midnight.
            pubDateNode.InnerText = DateTime.Now.ToString("yyyy-MM-ddT00:00:00.0000000");

        }

        protected string GetSourcePathForContent(string version)
        {
            // Trailing slashes on the HTTP root are trimmed before the joins below; with no
            // channel the channel segment is left out.
            string rootSrc = Utility.Office365HttpRootSource.TrimEnd(new char[] { '/' });

            if (string.IsNullOrEmpty(this.Channel))
            {
                return string.Format("{0}/{1}", rootSrc, version);
            }
            else
            {
                return string.Format("{0}/{1}/{2}", rootSrc, version, this.Channel);
            }
        }


    }
}
