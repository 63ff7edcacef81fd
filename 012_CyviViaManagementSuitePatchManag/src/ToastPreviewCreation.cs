/*
 * Shows a preview of an agent toast notification on the console. RunPreview loads the subclass's
 * XML template from the logon path's ToastNotifications folder and picks a temporary .xml path. It
 * then lets the subclass fill in images and text and save there, and starts the notifications
 * manager with that file as its config; failures are logged, not thrown. Three seconds after the
 * launch attempt, a timer deletes the temporary file and its .tmp sibling. Subclasses supply the
 * template name and node names, while the helpers find LDNotify images, convert bracket tokens and
 * read default messages from the database.
 */
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Xml;
using Timer = System.Timers.Timer;

namespace CyviVia.ManagementSuite.PatchManagement
{
    internal abstract class ToastPreviewCreation
    {
        private string _tempNotificationXMLPath = string.Empty;
        /// <summary>
        /// Maps a setting type to the key passed to LoadDefaultXmlOutOfDatabase; RemoteControl has
        /// no entry and is handled before the lookup.
        /// </summary>
        protected readonly Dictionary<AgentSettingType, int> _agentSettingKeys =
            new Dictionary<AgentSettingType, int> { { AgentSettingType.DistAndPatch, 0 }, { AgentSettingType.Reboot, 29 } };

        protected enum AgentSettingType
        {
            DistAndPatch,
            Reboot,
            RemoteControl
        }

        protected abstract void CreateCustomToastXml( XmlDocument xmlTemplate, string tempNotificationXMLPath );

        protected abstract string GetXmlTemplateFileName();

        /// <summary>
        /// These empty defaults make GetAgentSettingDefaultMessage return an empty message unless a
        /// subclass overrides both.
        /// </summary>
        protected virtual string GetMessageXmlNodeName()
        {
            return string.Empty;
        }

        protected virtual string GetXmlTopNodeName()
        {
            return string.Empty;
        }

        public void RunPreview()
        {
            try
            {
                XmlDocument xml = LoadXmlTemplate();
                // Kept in the field so DeleteToastXmlConfig, run later from the timer, knows which
                // files to remove.
                _tempNotificationXMLPath = CreateTempNotificationFileName();
                CreateCustomToastXml( xml, _tempNotificationXMLPath );
                LaunchToastImage( _tempNotificationXMLPath );
            }
            catch( Exception ex )
            {
                RollingLog.Log( "BrandingControl.RunNotificationPreview: Failed to show custom reboot notification, error was: " + ex.ToString() );
            }
        }

        public void DeleteToastXmlConfig()
        {
            // Deletes the generated XML and then the .tmp file with the same base name, e.g.
            // tmpA1.xml and tmpA1.tmp; with no path set, neither exists and nothing is deleted.
            if( System.IO.File.Exists( _tempNotificationXMLPath ) )
            {
                _tempNotificationXMLPath = _tempNotificationXMLPath.Trim( new[] { '"', ' ' } );
                System.IO.File.Delete( _tempNotificationXMLPath );
            }

            var tempNotificationPath = _tempNotificationXMLPath.Replace( ".xml", ".tmp" );
            if( System.IO.File.Exists( tempNotificationPath ) )
                System.IO.File.Delete( tempNotificationPath );

        }


        protected string ConvertToXmlFormat( string message )
        {
            // Turns bracket tokens into characters, e.g. "Line1[LF]Line2" becomes two lines and
            // [DQUOTE] a quote, and reduces a doubly escaped ampersand entity by one level.
            message = message.Replace( "[LF]", "\n" );
            message = message.Replace( "[CR]", "\r" );
            message = message.Replace( "[TAB]", "\t" );
            message = message.Replace( "&amp;amp;", "&amp;" );
            message = message.Replace( "[SQUOTE]", "'" );
            message = message.Replace( "[DQUOTE]", "\"" );

            return message;
        }

        protected string GetAgentSettingDefaultMessage( AgentSettingType agentSettingType )
        {
            // Remote control text comes from a static default, not from the database.
            if( agentSettingType == AgentSettingType.RemoteControl )
                return DefaultMessageRetriever.GetDefaultRemoteControlMessage();

            int key;
            if( !_agentSettingKeys.TryGetValue( agentSettingType, out key ) )
                return string.Empty;

            string rootNodeName = GetMessageXmlNodeName();
            string topNodeName = GetXmlTopNodeName();
            // Both node names are needed to find the message inside the default settings XML.
            if( rootNodeName.IsNullOrEmpty() || topNodeName.IsNullOrEmpty() )
                return string.Empty;

            var defaultMessageRetriever = new DefaultMessageRetriever( rootNodeName, topNodeName );

            // Loads the default settings XML for the key and extracts the message under the top
            // and message node names.
            var defaultAgentSettings = defaultMessageRetriever.LoadDefaultXmlOutOfDatabase( key );
            string message = defaultMessageRetriever.GetMessageOutOfXmlString( defaultAgentSettings );

            if( agentSettingType == AgentSettingType.DistAndPatch )
            {
                //Fall back to setting from munged Xml tree, logic was adopted from agent's caagent.cpp file: GetSWDDeferralDefaultString() method
                if( message.IsNullOrEmpty() )
                    message = DefaultMessageRetriever.GetDistAndPatchDefaultMessage();
            }

            // The default message is converted the same way as a caller-supplied one.
            return ConvertToXmlFormat( message );
        }

        private XmlDocument LoadXmlTemplate()
        {
            var xmlTemplate = new XmlDocument();
            // Path is LDLogonPath\ToastNotifications\ plus the template name; a missing file makes
            // Load throw, which RunPreview catches and logs.
            string path = System.IO.Path.Combine( ( ( CyviVia.ManagementSuite.Database.Database )DBCache.db ).LDLogonPath, "ToastNotifications\\", GetXmlTemplateFileName() );
            xmlTemplate.Load( path );
            return xmlTemplate;
        }

        private string CreateTempNotificationFileName()
        {
            // GetTempFileName creates an empty .tmp file, and the XML path reuses its name with
            // .xml, so DeleteToastXmlConfig later removes both.
            string tempFileName = System.IO.Path.GetTempFileName();

            string tempFilePath = System.IO.Path.Combine( System.IO.Path.GetTempPath(), System.IO.Path.GetFileName( tempFileName ) ?? "" );
            tempFilePath = System.IO.Path.ChangeExtension( tempFilePath, ".xml" );
            return tempFilePath;
        }

        private void EndCurrentlyRunningToastProcesses()
        {
            var openProcesses = System.Diagnostics.Process.GetProcessesByName( "QuameniaNotificationsManager" );
            // Each matching process is killed; a failing Kill throws into LaunchToastImage's catch
            // and the new process is not started.
            foreach( var oldNotificationProcess in openProcesses )
                oldNotificationProcess.Kill();
        }

        /// <summary>
        /// Runs once on a thread-pool thread when the timer elapses.
        /// </summary>
        private void OnTimedEvent( object source, ElapsedEventArgs e )
        {
            DeleteToastXmlConfig();
        } 

        private void LaunchToastImage( string tempRebootNoticationXMLPath )
        {
            // Tries the agent's Notifications Manager folder under the 32-bit Program Files first,
            // then the client folder.
            string notificationAppPath = System.Environment.GetEnvironmentVariable( "PROGRAMFILES(X86)" ) + "\\Quamenia\\EPM Agent\\Notifications Manager\\QuameniaNotificationsManager.exe";

            if( !File.Exists( notificationAppPath ) )
                    notificationAppPath = System.Environment.GetEnvironmentVariable( "PROGRAMFILES(X86)" ) + "\\CyviVia\\LDClient\\QuameniaNotificationsManager.exe";

            // The temporary XML path is passed to the tool as /config=<path>.
            var startInfo = new System.Diagnostics.ProcessStartInfo( notificationAppPath )
            {
                Arguments = "/config=" + tempRebootNoticationXMLPath,
                UseShellExecute = false          // Have to do this to prevent console from freezing. See: https://msdn.microsoft.com/en-us/library/system.diagnostics.processstartinfo.useshellexecute(v=vs.110).aspx
            };
            

            try
            {
                //There can be only one Notification App instance at one time. Old one needs to be ended before new one can be started.
                EndCurrentlyRunningToastProcesses();

                System.Diagnostics.Process.Start( startInfo );
            }
            catch( Exception e )
            {
                RollingLog.Log( string.Format( "ToastPreviewCreation.LaunchToastImage: QuameniaNotificationsManager.exe failed: {0}", e ) );
            }
            finally
            {
                // Create a timer with a three second interval.
                var aTimer = new Timer();
                // Started in finally, so cleanup runs 3000 ms later whether or not the launch
                // worked; AutoReset false makes it fire once.
                aTimer.Interval = 3000;

                // Hook up the Elapsed event for the timer. 
                aTimer.Elapsed += OnTimedEvent;
                aTimer.Enabled = true;
                aTimer.AutoReset = false;
            }
        }

        protected string CustomImage( Dictionary<string, string> allImages, string key )
        {
            string value;
            // A missing key leaves value null, which becomes empty so the callers' File.Exists
            // checks fail.
            allImages.TryGetValue( key, out value );

            return value ?? string.Empty;
        }

        protected void UpdateXMLDocument( XmlDocument xml, string nodestring, string key, string value )
        {
            if( xml == null )
                return;

            // Sets the attribute on every matching node; nodes without it are skipped, and no
            // match changes nothing.
            XmlNodeList xnl = xml.SelectNodes( nodestring );

            foreach( XmlNode node in xnl )
            {
                XmlAttribute attribute = node.Attributes[key];
                if( attribute != null )
                    attribute.Value = value;
            }
        }

        private List<string> DownloadFilesToRemoteConsole( IEnumerable<string> files )
        {
            var localFilePaths = new List<string>();
            try
            {
                // On a non-core console the images are copied into ldlogon\images beside the
                // running assembly, overwriting earlier copies, and the local paths replace the
                // originals.
                string directoryToCopyTo = System.IO.Path.Combine( System.IO.Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ), "ldlogon\\images" );

                if( !System.IO.Directory.Exists( directoryToCopyTo ) )
                    System.IO.Directory.CreateDirectory( directoryToCopyTo );

                foreach( var filePath in files )
                {
                    var fileName = System.IO.Path.GetFileName( filePath );
                    var fullFilePath = System.IO.Path.Combine( directoryToCopyTo, fileName );

                    System.IO.File.Copy( filePath, fullFilePath, true );
                    localFilePaths.Add( fullFilePath );
                }
            }
            catch( Exception ex )
            {
                // A failed copy is logged, and only the files copied before it are returned.
                RollingLog.Log( string.Format( "ToastPreviewCreation.DownloadFilesToRemoteConsole: failed to copy file: {0}", ex ) );
            }

            return localFilePaths;
        }

        protected Dictionary<string, string> FindCustomImages()
        {
            var customImagesDirectory = System.IO.Path.Combine( ( ( CyviVia.ManagementSuite.Database.Database )DBCache.db ).LDLogonPath, "images" );

            // Only files named LDNotify* in the logon images folder count as notification images.
            IEnumerable<string> notificationImages = System.IO.Directory.EnumerateFiles( customImagesDirectory, "LDNotify*.*" );
            if( !( ( CyviVia.ManagementSuite.Database.Database )DBCache.db ).IsCore )
                notificationImages = DownloadFilesToRemoteConsole( notificationImages );

            if( notificationImages.Count() <= 0 )
                return new Dictionary<string, string>();
            
            // The first path containing "hero" becomes the banner and the first containing "icon"
            // the icon, ignoring case; e.g. LDNotifyHero.png and LDNotifyIcon.png. A missing match
            // stores null.
            var images = new Dictionary<string, string>
                {
                    {"banner", notificationImages.FirstOrDefault( f => f.ToLower().Contains( "hero" ) )},
                    {"icon", notificationImages.FirstOrDefault( f => f.ToLower().Contains( "icon" ) )}
                };
            
            return images;
        }
    }
}
