/*
 * Previews the pending reboot toast on top of ToastPreviewCreation. The message and caption either
 * come from the caller, with bracket tokens converted, or from the default agent settings under
 * RebootBehavior, using RebootMessage for the body and RebootDialogTitle for the caption. The
 * custom XML step fills in the hero and icon images when found and the header when a caption
 * exists. It sets the body with &amp; turned into &, empties every action's Arguments, then saves
 * to the temporary path.
 */
using CyviVia.ManagementSuite.PatchBiz;
using System;
using System.Xml;

namespace CyviVia.ManagementSuite.PatchManagement
{
    internal class ToastRebootPreview : ToastPreviewCreation
    {
        private string _notificationMessage;
        private string _captionMessage;

        public ToastRebootPreview( string rebootMessage, string captionMessage )
        {
            _notificationMessage = ConvertToXmlFormat( rebootMessage );
            _captionMessage = ConvertToXmlFormat( captionMessage );
        }

        public ToastRebootPreview()
        {
            _notificationMessage = GetAgentSettingDefaultMessage( AgentSettingType.Reboot );
            _captionMessage = GetDefaultRebootCaptionMessage();
        }


        public string GetCustomMessage()
        {
            return _notificationMessage;
        }

        public string GetCustomCaption()
        {
            return _captionMessage;
        }

        private string GetDefaultRebootCaptionMessage()
        {
            int key;
            if( !_agentSettingKeys.TryGetValue( AgentSettingType.Reboot, out key ) )
                return string.Empty;

            // Uses the same settings key as the reboot message but reads the RebootDialogTitle
            // node for the caption.
            var defaultMessageRetriever = new DefaultMessageRetriever( "RebootDialogTitle", GetXmlTopNodeName() );

            var defaultAgentSettings = defaultMessageRetriever.LoadDefaultXmlOutOfDatabase( key );
            string message = defaultMessageRetriever.GetMessageOutOfXmlString( defaultAgentSettings );

            return ConvertToXmlFormat( message );
        }

        protected override string GetXmlTemplateFileName()
        {
            return "PendingRebootPreview.xml";
        }

        protected override string GetMessageXmlNodeName()
        {
            return "RebootMessage";
        }

        protected override string GetXmlTopNodeName()
        {
            return "RebootBehavior";
        }

        protected override void CreateCustomToastXml( XmlDocument xml, string tempRebootNoticationXMLPath )
        {
            var images = FindCustomImages();

            var customBanner = CustomImage( images, "banner" );
            if( System.IO.File.Exists( customBanner ) )
                UpdateXMLDocument( xml, "Configuration/HeroImage", "Source", customBanner );

            var customIcon = CustomImage( images, "icon" );
            if( System.IO.File.Exists( customIcon ) )
                UpdateXMLDocument( xml, "Configuration/ToastIcon", "Source", customIcon );

            // An empty caption leaves the template's header text unchanged.
            if( !string.IsNullOrEmpty( _captionMessage ) )
                UpdateXMLDocument( xml, "Configuration/Header", "Text", _captionMessage );

            UpdateXMLDocument( xml, "Configuration/BodyGroups/BodyGroup", "Text", _notificationMessage.Replace( "&amp;", "&" ) );
            UpdateXMLDocument( xml, "Configuration/Actions/Action", "Arguments", string.Empty );

            xml.Save( tempRebootNoticationXMLPath );
        }

    }
}
