/*
 * Previews the distribution and patch toast notification on top of ToastPreviewCreation. The
 * message either comes from the caller, with bracket tokens converted, or is the default agent
 * setting read under AgentBehavior and RepairPrompt. When RunPreview asks for the custom XML, the
 * deferral template gets the custom hero and icon images if they exist and the message as body
 * text, then is saved to the temporary path.
 */
using System.Xml;

namespace CyviVia.ManagementSuite.PatchManagement
{
    internal class ToastDistAndPatchPreview : ToastPreviewCreation
    {
        private string _notificationMessage;

        public ToastDistAndPatchPreview( string distributionMessage )
        {
            _notificationMessage = ConvertToXmlFormat( distributionMessage );
        }

        public ToastDistAndPatchPreview()
        {
            _notificationMessage = GetAgentSettingDefaultMessage( AgentSettingType.DistAndPatch );
        }

        public string GetCustomMessage()
        {
            return _notificationMessage;
        }

        protected override void CreateCustomToastXml( XmlDocument xml, string tempNotificationXMLPath )
        {
            var images = FindCustomImages();

            // An empty path from CustomImage fails File.Exists, so the template's own image Source
            // stays in place.
            var customBanner = CustomImage( images, "banner" );
            if( System.IO.File.Exists( customBanner ) )
                UpdateXMLDocument( xml, "Configuration/HeroImage", "Source", customBanner );

            var customIcon = CustomImage( images, "icon" );
            if( System.IO.File.Exists( customIcon ) )
                UpdateXMLDocument( xml, "Configuration/ToastIcon", "Source", customIcon );

            UpdateXMLDocument( xml, "Configuration/BodyGroups/BodyGroup", "Text", _notificationMessage );

            xml.Save( tempNotificationXMLPath );
        }

        protected override string GetXmlTemplateFileName()
        {
            return "SWDDeferralPreview.xml";
        }

        protected override string GetMessageXmlNodeName()
        {
            return "RepairPrompt";
        }

        protected override string GetXmlTopNodeName()
        {
            return "AgentBehavior";
        }
    }
}
