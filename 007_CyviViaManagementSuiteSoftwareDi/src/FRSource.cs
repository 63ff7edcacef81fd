/*
 * Holds one file replication source as plain public fields. It is either built empty or copied
 * field by field from a FileReplSourcePath data row, and FRTarget builds one for each source path
 * of a preferred server.
 */
using System.Xml.Serialization;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// SoftwareDistribution file replication source
    /// </summary>
    public class FRSource
    {
        /// <summary>
        /// Source path
        /// </summary>
        public string Path;
        
        /// <summary>
        /// Username (domain\username or username)
        /// </summary>
        public string Username;

        /// <summary>
        /// Password
        /// </summary>
        public string Password;

        /// <summary>
        /// Source id
        /// </summary>
        public int ID;

        /// <summary>
        /// Flag indicating whether mirroring should be enabled or not
        /// </summary>
        public int Mirroring;

        /// <summary>
        /// Source agent hostname
        /// </summary>
        public string SourceAgentHostName;
        
        /// <summary>
        /// Source agent IP address
        /// </summary>
        public string SourceAgentIPAddress;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FRSource()
        {
        }

        /// <summary>
        /// Constructor that populates members with data from given FRSource row
        /// </summary>
        /// <param name="source">A FRSource row to initialize the object with</param>
        public FRSource(FileReplSourcePath source)
        {
            Username = source.Username;
            Path = source.SourcePath;
            // Password receives the row's PasswordEncrypted column unchanged; this constructor
            // does no decryption.
            Password = source.PasswordEncrypted;
            ID = source.ID;
            // A null Mirroring column becomes 0, so callers always see an int. For example, a row
            // with Mirroring null gives 0 and a row with 1 gives 1.
            Mirroring = source.Mirroring.HasValue ? source.Mirroring.Value : 0;
            SourceAgentHostName = source.SourceAgentHostName;
            SourceAgentIPAddress = source.SourceAgentIPAddress;
        }
    }
}
