/*
 * Defines a preferred server record: name, description, test mode and test URI, two credential
 * pairs, IP address ranges and source paths. Commit and Delete persist or remove it. SetReplicator
 * takes a nullable id. Enums follow for test modes, replication job filters, replicator actions
 * and replicator results.
 */
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

using System.Collections.Generic;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public interface IPreferredServer
    {
        string Name
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        /// <summary>
        /// A TestingModes value can name more than one protocol at once, such as 7 for UNC, HTTP
        /// and HTTPS.
        /// </summary>
        TestingModes TestMode
        {
            get;
            set;
        }

        string HttpTestUri
        {
            get;
            set;
        }

        /// <summary>
        /// WriteUsername and WritePassword form a second credential pair, separate from Username
        /// and Password.
        /// </summary>
        string WriteUsername
        {
            get;
            set;
        }

        string WritePassword
        {
            get;
            set;
        }

        string Username
        {
            get;
            set;
        }

        string Password
        {
            get;
            set;
        }

        List<IPAddressRange> IPAddresses
        {
            get;
            set;
        }

        List<FileReplSourcePath> SourcePaths
        {
            get;
            set;
        }

        void Commit();

        void Delete();

        /// <summary>
        /// The parameter is int?, so null is a legal argument distinct from every id; the outcome
        /// is returned as a bool.
        /// </summary>
        bool SetReplicator(int? replicator_Idn);
    }

    /// <summary>
    /// Values combine as bits: UNC 1, HTTP 2, HTTPS 4; BOTH 3 is UNC and HTTP, 6 HTTP and HTTPS, 5
    /// UNC and HTTPS, ALL 7 all three.
    /// </summary>
    public enum TestingModes
    {
        /// <summary>
        /// To test one mode, AND it with that mode's bit: for example, (mode &amp;
        /// TestingModes.HTTP) != 0 holds for 2, 3, 6 and 7.
        /// </summary>
        None = 0,
        UNC = 1,
        HTTP = 2,
        BOTH = 3,
        HTTPS = 4,
        HTTP_AND_HTTPS = 6,
        UNC_AND_HTTPS = 5,
        ALL = 7
    }

    public enum FileReplJobTypeEnum
    {
        /// <summary>
        /// All is 0, kept apart from the four specific values Past 1, Current 2, Future 3 and
        /// NotScheduled 4.
        /// </summary>
        All = 0,
        Past = 1,
        Current = 2,
        Future = 3,
        NotScheduled = 4
    }

    public enum ReplicatorActionEnum
    {
        Continue = 0,
        Pause = 1,
        Cancel = 2
    }

    public enum ReplicatorResultEnum
    {
        None = 0,
        Connecting = 1,
        Browsing = 2,
        Copying = 3,
        Succeeded = 4,
        Cancelled = 5,
        Paused = 6,
        Failed = 7,
        /// <summary>
        /// Queued is 8, numbered after Failed 7 even though its name suggests an earlier stage.
        /// </summary>
        Queued = 8
    }

}
