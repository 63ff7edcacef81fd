/*
 * Checks an RPM package's required libraries against the libraries other packages provide.
 * DoDependencyCheck asks the data layer for the providers of each library. It reports the library
 * as unfilled unless it is on the excluded list or some package reachable through the package's
 * dependency graph is one of those providers. ParseRPMPackage obtains the required-library list
 * from ParseRPM, and AddExcludedLibraries records names for the check to ignore.
 */
using System;
using System.Collections;
using System.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{

	public class RPMPackageMethods
	{

		#region Constructor
		public RPMPackageMethods()
		{
		}
		#endregion

		/// <summary>
		/// Scans the provider rows and returns true when any PACKAGE_IDN equals the id;
		/// Convert.ToInt32 throws on a DBNull value.
		/// </summary>
		private static bool DependencyMatch(DataTable table, int packageId)
		{
			foreach(DataRow row in table.Rows)
			{
				if ( Convert.ToInt32(row["PACKAGE_IDN"]) == packageId)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Breadth-first walk over package dependencies, loading one Package at a time from the
		/// database. Only what the package depends on, directly or indirectly, is tested, never the
		/// package itself.
		/// </summary>
		private static bool SearchDependencyTree(DataTable libraryProviders, string connectionString, Package package)
		{
			Hashtable visited = new Hashtable();
			Queue queue = new Queue();

			foreach (int dependencyId in package.PackageDependencies)
			{
				queue.Enqueue(dependencyId);
			}

			while (queue.Count > 0)
			{
				Package current = new Package(connectionString, (int)queue.Dequeue());
				if (DependencyMatch(libraryProviders, current.Id))
				{
					return true;
				}				

				foreach (int dependencyId in current.PackageDependencies)
				{
					// The walk queues each id at most once, which keeps cyclic dependencies from
					// looping.
					if (!visited.Contains(dependencyId))
					{
						queue.Enqueue(dependencyId);
						visited.Add(dependencyId, null);
					}
				}
			}

			return false;
		}

		public static bool IsExcludedLibrary( string libraryName, CyviVia.SWD.Package.Data.RPMPackageMethods rpmData )
		{
			DataTable excludedLibraries = null;
			// Any exception from the lookup is swallowed and treated as not excluded.
			try{ excludedLibraries = rpmData.GetExcludedLibrary(libraryName);}catch{}

			// Counts as excluded when the lookup returned at least one row.
			return (
					 ( excludedLibraries != null ) &&
					 ( excludedLibraries.Rows != null ) &&
					 ( excludedLibraries.Rows.Count > 0 )
				   );
		}

		public static ArrayList DoDependencyCheck(ArrayList requiredLibraries, Package package, string connectionString)
		{ 
			ArrayList unfilledLibraries = new ArrayList();
			CyviVia.SWD.Package.Data.RPMPackageMethods rpmData = new CyviVia.SWD.Package.Data.RPMPackageMethods();
            // A library is reported unfilled when it has no provider rows, when no provider is
            // reachable from the package, or when its lookup throws, unless it is excluded.
            foreach( string library in requiredLibraries)
			{
				try
				{					
					DataTable libraryProviders = rpmData.GetRPMLibraryProviders(library);
					if (libraryProviders == null || libraryProviders.Rows == null || 
						libraryProviders.Rows.Count == 0)
					{
						if ( !IsExcludedLibrary(library, rpmData) )
						{
							unfilledLibraries.Add(library);
						}
					}
					else
					{
						if (!SearchDependencyTree(libraryProviders, connectionString, package))
						{
							if ( !IsExcludedLibrary(library, rpmData) )
							{
								unfilledLibraries.Add(library);
							}
						}
					}
				}
				catch //couldn't find it
				{
					// IsExcludedLibrary swallows its own lookup errors, so this handler still
					// finishes the current library.
					if ( !IsExcludedLibrary(library, rpmData) )
					{
						unfilledLibraries.Add(library);
					}
				}
			}

			return unfilledLibraries;
		}

		public static void AddExcludedLibraries(ArrayList libraries, string connectionString )
		{
			CyviVia.SWD.Package.Data.RPMPackageMethods rpmData = new CyviVia.SWD.Package.Data.RPMPackageMethods();

			foreach( string library in libraries )
			{
				rpmData.AddExcludedLibrary(library);
			}
		}
        /// <summary>
        /// ParseRPMPackage
        /// 
        /// Returns and arraylist of the required libraries for an RPM package
        /// </summary>
        /// <returns></returns>
		public static ArrayList ParseRPMPackage(Package package, string connectionString, string fileName)
		{
	
			// The result is whatever ParseRPM collects, and the package argument is not used here.
			ParseRPM rpm = new ParseRPM(connectionString);
			rpm.DiscoverRPMDependencies( fileName );  
			return rpm.RequiredLibraries;
		}
	}
}
