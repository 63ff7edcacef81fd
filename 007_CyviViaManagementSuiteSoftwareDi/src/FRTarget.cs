/*
 * Describes a file replication target built from a PreferredServer: its write credentials, name
 * and id, plus one FRSource for each source path the server lists, in the same order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// SoftwareDistribution file replication target
    /// </summary>
    public class FRTarget
    {
        /// <summary>
        /// FRTarget constructor
        /// </summary>
        public FRTarget() { }

        /// <summary>
        /// Constructor that populates members with data from given PreferredServer object
        /// </summary>
        /// <param name="server">PreferredServer object to populate class members with</param>
        public FRTarget(PreferredServer server)
        {
            Username = server.WriteUsername;
            // As in FRSource, the encrypted write password is copied unchanged into Password.
            Password = server.WritePasswordEncrypted;
            Name = server.Name;
            ID = server.ID;

            // Only this constructor creates Sources, so a target made with the parameterless
            // constructor has a null Sources until a caller assigns one. A server with no source
            // paths gives an empty list.
            Sources = new List<FRSource>();
            foreach (FileReplSourcePath path in server.SourcePaths)
            {
                FRSource source = new FRSource(path);
                Sources.Add(source);
            }
        }

        /// <summary>
        /// Username to authenticate with
        /// </summary>
        public string Username;

        /// <summary>
        /// Password to authenticate with
        /// </summary>
        public string Password;
     
        /// <summary>
        /// Target name
        /// </summary>
        public string Name;

        /// <summary>
        /// Target id
        /// </summary>
        public int ID;
 
        /// <summary>
        /// Collection of FRSource objects
        /// </summary>
        public List<FRSource> Sources;
    }
}
