/*
 * Defines the contract for a distribution package: identity, type, files and hashes, command
 * lines, run-as and prerequisite settings, credentials and dependencies. It also declares Commit
 * and Delete, lookup helpers and hashing calls. Id, ApmGuid, LastSavedDate and LastSavedBy are
 * get-only. PendingCommitDependencyRelations and ResetPackageDependencies are set-only, so they
 * can be written but never read back through this interface. A second contract adds one
 * parent-to-child dependency, and PkgIdName pairs an id with a name.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using System;
using System.Collections.Generic;
using System.Net;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Summary description for Package.
    /// </summary>
    public interface IPackage
    {
        #region Public Properties

        string Guid
        {
            get;
            set;
        }

        int ReturnCodeTemplateId
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike IDeliveryMethod.Id, which has a setter, this Id is read-only.
        /// </summary>
        int Id
        {
            get;
        }

        /// <summary>
        /// Holds a TYPES value: single package kinds run 1 to 18, and 3500 and above mark bundles,
        /// content, aggregates and hash entries.
        /// </summary>
        TYPES Type
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        int ConsoleUserIdn
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        string PrimaryFile
        {
            get;
            set;
        }

        string PrimaryFileHash
        {
            get;
            set;
        }

        /// <summary>
        /// This is a second hash string kept beside PrimaryFileHash; the two properties are set
        /// independently.
        /// </summary>
        string PrimaryFileSha256Hash
        {
            get;
            set;
        }

        bool Install
        {
            get;
            set;
        }

        string CommandLine
        {
            get;
            set;
        }

        int TimeoutPeriod
        {
            get;
            set;
        }

        bool TimeoutEnabled
        {
            get;
            set;
        }

        int CategoryId
        {
            get;
            set;
        }

        int UninstallPackageID
        {
            get;
            set;
        }

        string[] AdditionalFiles
        {
            get;
            set;
        }

        //Dependent Relations: parent packages this package depends on
        List<int> PackageDependencies
        {
            get;
            set;
        }

        //Pending Commit Dependency Relations: new relationships formed with other packages
        List<CyviVia.SWD.Package.Data.PackageDependencies.DependentChild> PendingCommitDependencyRelations
        {
            set;
        }

        /// <summary>
        /// Flag used to reset dependencies
        /// </summary>
        bool ResetPackageDependencies
        {
            set;
        }

        /// <summary>
        /// RUN_AS is implicitly numbered System 0, User 1 and DomainUser 2.
        /// </summary>
        RUN_AS RunAs
        {
            get;
            set;
        }
        bool UACElevation
        {
            get;
            set;
        }
        bool DisableClientQueue
        {
            get;
            set;
        }
        bool DisableWow64Redirect
        {
            get;
            set;
        }

        bool RunMsiexecDirectly
        {
            get;
            set;
        }

        string PrereqCommandLine
        {
            get;
            set;
        }

        int PrereqQueryId
        {
            get;
            set;
        }

        string PrereqPackageFileString
        {
            get;
            set;
        }

        string ApmGuid { get; }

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

        NameValueList ESettings
        {
            get;
            set;
        }

        DateTime LastSavedDate
        {
            get;
        }

        string LastSavedBy
        {
            get;
        }

        /// <summary>
        /// Exposes the underlying EPackage data object with a setter, so a caller can replace the
        /// whole record at once.
        /// </summary>
        CyviVia.SWD.Package.Data.EPackage _PackageData
        {
            get;
            set;
        }

        bool IsContentPackage
        {
            get;
            set;
        }

        /// <summary>
        /// Credentials is a System.Net ICredentials that sits beside the plain Username and
        /// Password strings; the interface declares no link between them.
        /// </summary>
        ICredentials Credentials {
            get;
            set;
        }

        bool Commit();
        bool Delete();
        Architecture Architecture
        {
            get;
            set;
        }


        #endregion

        #region Public Methods

        void UpdateSyncEnabledSetting(bool enableAutoSync);

        /// <summary>
        /// Returns an array that may hold several packages sharing one name for the given owner.
        /// FindPackage returns a single IPackage by id.
        /// </summary>
        IPackage[] GetAllPackagesByName(string name, int ownerId);
        IPackage FindPackage(int packageId);

        /// <summary>
        /// Hash and ClearHashes both return void, so any failure has to surface through an
        /// exception.
        /// </summary>
        void Hash();
        void ClearHashes();

        #endregion
    }

    public interface IPackageRelationships
    {
        /// <summary>
        /// The argument order sets the direction of the link: swapping the ids makes the child the
        /// parent.
        /// </summary>
        void AddOneDependentRelationship(int parentPkgId, int childPkgId);
    }

    /// <summary>
    /// This is a public-field struct; default(PkgIdName) has Id 0 and Name null.
    /// </summary>
    public struct PkgIdName
    {
        public int Id;
        public string Name;
    }
}
