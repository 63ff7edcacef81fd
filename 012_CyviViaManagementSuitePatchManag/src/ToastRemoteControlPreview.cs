/*
 * Builds the remote control toast preview from the RemoteControlPreview.xml template. The message
 * is either the text passed in, run through ConvertToXmlFormat, or the agent setting's default
 * remote control message. CreateCustomToastXml fills the loaded document and saves it.
 */
using System.IO;
using System.Collections.Generic;
using CyviVia.ManagementSuite.PatchBiz;
using System.Xml;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Database;


namespace CyviVia.ManagementSuite.PatchManagement
{
    internal class ToastRemoteControlPreview : ToastPreviewCreation
    {
        private string _notificationMessage;

        public ToastRemoteControlPreview(string rebootMessage)
        {
            _notificationMessage = ConvertToXmlFormat(rebootMessage);
        }

        public ToastRemoteControlPreview()
        {
            _notificationMessage = GetAgentSettingDefaultMessage(AgentSettingType.RemoteControl);
        }

        protected override string GetXmlTemplateFileName()
        {
            return "RemoteControlPreview.xml";
        }

        /// <summary>
        /// The icon is set only when a custom icon file exists on disk. The message, or an empty
        /// string if it is null, goes into the body text before the document is saved to the given
        /// path.
        /// </summary>
        protected override void CreateCustomToastXml(XmlDocument xml, string tempRebootNoticationXMLPath)
        {
            Dictionary<string, string> customImages = FindCustomImages();

            string iconFile = CustomImage(customImages, "icon");
            if (File.Exists(iconFile))
            {
                UpdateXMLDocument(xml, "Configuration/ToastIcon", "Source", iconFile ?? "");
            }

            UpdateXMLDocument(xml, "Configuration/BodyGroups/BodyGroup", "Text", _notificationMessage ?? "");
            xml.Save(tempRebootNoticationXMLPath);
        }
    }
}
