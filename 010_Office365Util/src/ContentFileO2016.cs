/*
 * Fills the 2016 content template for one channel and edition, replacing the base fill step. It
 * extends VulId with the edition, sets the patch's unique file name and name from it, adds product
 * ID elements built from a fixed prefix, the architecture and a channel code, and for non-x86
 * editions keeps only platforms marked -x64. Channel and architecture placeholders are filled as
 * in the base class, but here no [SOURCEPATH] replacement or uninstall key rewrite is done.
 */
using System;
using System.Xml;

namespace Office365Util
{
    /// <summary>
    /// ContentFileO2016
    /// </summary>
    public class ContentFileO2016 : ContentFile
    {
        private string ChannelForProduct
        {
            get
            {
                // Maps the channel, case-insensitively, to the code used in product ids; any other
                // channel, such as PerpetualVL2021, yields an empty code, so the ids end in an
                // underscore.
                if (ChannelVal.Equals("Current", StringComparison.OrdinalIgnoreCase))
                    return "CURRENT";
                if (ChannelVal.Equals("Deferred", StringComparison.OrdinalIgnoreCase))
                    return "DEFERRED";
                if (ChannelVal.Equals("FirstReleaseDeferred", StringComparison.OrdinalIgnoreCase))
                    return "FIRSTRD";

                return string.Empty;
            }
        }

        // Patch ID: An identifier for a specific office installation. Permitted values are:
        //	OFFICE365_O2016_X86_CURRENT, OFFICE365_O2016_X64_CURRENT, OFFICE365_O2016_X86_ON_X64_CURRENT
        //	OFFICE365_O2016_X86_DEFERRED, OFFICE365_O2016_X64_DEFERRED, OFFICE365_O2016_X86_ON_X64_DEFERRED
        //	OFFICE365_O2016_X86_FIRSTRD, OFFICE365_O2016_X64_FIRSTRD, OFFICE365_O2016_X86_ON_X64_FIRSTRD

        private const string PROD_ID_PREFIX = "OFFICE365_O2016";

        /// <summary>
        /// ProductIdX86
        /// </summary>
        protected virtual string ProductIdX86 => $"{PROD_ID_PREFIX}_X86_{ChannelForProduct}";

        /// <summary>
        /// ProductIdX86OnX64
        /// </summary>
        protected virtual string ProductIdX86OnX64 => $"{PROD_ID_PREFIX}_X86_ON_X64_{ChannelForProduct}";

        /// <summary>
        /// ProductIdX64
        /// </summary>
        protected virtual string ProductIdX64 => $"{PROD_ID_PREFIX}_X64_{ChannelForProduct}";

        /// <summary>
        /// VulId
        /// </summary>
        protected override string VulId => $"{base.VulId}_{Edition}";

        /// <summary>
        /// IsX86Platform
        /// </summary>
        private bool IsX86Platform => Edition.Equals("x86", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// DoGenerateContentWork
        /// </summary>
        /// <param name="contentDom"></param>
        protected override void DoGenerateContentWork(XmlDocument contentDom)
        {
            // Example: Channel Deferred, Version 16.0 and Edition x86 give Vul_ID
            // MSO365_DEFERRED_16.0_x86, UniqueFilename *MSO365_DEFERRED_16.0_x86 and ids
            // OFFICE365_O2016_X86_DEFERRED and OFFICE365_O2016_X86_ON_X64_DEFERRED; the edition
            // keeps its case because it is appended after upper-casing.
            contentDom.DocumentElement.Attributes["Vul_ID"].Value = VulId;
            XmlNode node = contentDom.DocumentElement.SelectNodes("Patches/Patch").Item(0);
            node.Attributes["UniqueFilename"].Value = "*" + VulId;
            node.SelectSingleNode("Name").InnerText = VulId;
            XmlNode nodeScript = node.SelectSingleNode("Advanced/DetectScript");
            string scriptInnerText = nodeScript.InnerText;
            nodeScript.InnerText = scriptInnerText.Replace(REP_VERSION, Version);//change            

            XmlNode nodeProducts = node.SelectSingleNode("Products");
            XmlNode nodeProductX86Id = contentDom.CreateElement("ID");

            // Any edition other than x86, compared case-insensitively, is treated as 64-bit and
            // gets the single X64 id; new ID elements go after any already in Products.
            if (IsX86Platform)
            {
                nodeProductX86Id.InnerText = ProductIdX86;

                XmlNode nodeProductX86OnX64Id = contentDom.CreateElement("ID");
                nodeProductX86OnX64Id.InnerText = ProductIdX86OnX64;

                nodeProducts.AppendChild(nodeProductX86Id);
                nodeProducts.AppendChild(nodeProductX86OnX64Id);
            }
            else
            {
                nodeProductX86Id.InnerText = ProductIdX64;
                nodeProducts.AppendChild(nodeProductX86Id);
            }

            // For 64-bit, platform entries whose text lacks -x64 are removed; they are collected
            // first because removing children while enumerating ChildNodes would disturb the
            // enumeration.
            if (!IsX86Platform)
            {
                XmlNode nodePlatform = node.SelectSingleNode("Platforms");
                var platforms = new System.Collections.Generic.List<XmlNode>();
                foreach (XmlNode platform in nodePlatform.ChildNodes)
                {
                    if (platform.InnerText.IndexOf("-x64", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        platforms.Add(platform);
                    }
                }

                foreach (var platform in platforms)
                {
                    nodePlatform.RemoveChild(platform);
                }

            }

            XmlNode nodeCustVars = node.SelectSingleNode("CustVars/CV");
            XmlNode nodeCustVarsName = nodeCustVars.SelectSingleNode("Name");
            nodeCustVarsName.InnerText = nodeCustVarsName.InnerText.Replace(REP_CHANNEL, ChannelVal);
            nodeCustVarsName.InnerText = nodeCustVarsName.InnerText.Replace(REP_ARCH, Edition);
            //<DisplayName>Office - Office365 - [CHANNEL]-[ARCH] Version</DisplayName>
            XmlNode nodeCustVarsDisName = nodeCustVars.SelectSingleNode("DisplayName");
            nodeCustVarsDisName.InnerText = nodeCustVarsDisName.InnerText.Replace(REP_CHANNEL, ChannelVal);
            nodeCustVarsDisName.InnerText = nodeCustVarsDisName.InnerText.Replace(REP_ARCH, Edition);

            XmlNode nodeUninstall = node.SelectSingleNode(@"UninstallInfo/RegKeys/Key");
            XmlNode nodeUninstallValue = nodeUninstall.SelectSingleNode(@"Value");
            nodeUninstallValue.InnerText = nodeUninstallValue.InnerText.Replace(REP_VERSION, Version);

            // Only [CHANNEL] and [ARCH] are substituted in the command argument.
            XmlNode cmdNode = node.SelectSingleNode("Cmds/Cmd[@Type=\"RunVbScript\"]/Args/Arg");
            string cmdArgAV = cmdNode.Attributes["V"].Value;
            cmdArgAV = cmdArgAV.Replace(REP_CHANNEL, ChannelVal);
            cmdArgAV = cmdArgAV.Replace(REP_ARCH, Edition);
            cmdNode.Attributes["V"].Value = cmdArgAV;//change


            XmlNode titleNode = contentDom.DocumentElement.SelectSingleNode("Title");
            // Only [CHANNEL] is substituted in the title.
            titleNode.InnerText = titleNode.InnerText.Replace(REP_CHANNEL, ChannelVal);//change
            XmlNode pubDateNode = contentDom.DocumentElement.SelectSingleNode("PublishDate");
            // Publish date is today at midnight, as in the base class.
            pubDateNode.InnerText = DateTime.Now.ToString("yyyy-MM-ddT00:00:00.0000000");

        }

    }
}
