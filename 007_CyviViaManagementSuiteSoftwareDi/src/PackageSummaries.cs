/*
 * Loads lists of software distribution packages as PackageSummary arrays, filtered by package type
 * and by which console users own them. The requested types are first expanded, so ALL and ALL_LDSM
 * become their member types, and then joined into a comma-separated string of int values for
 * PackageSummaryTable. GetSummaries builds an instance, sets AllowDependentPackages, and lets
 * LoadPackages choose a query from the view filter. GetAvailableSummaries loads everything for
 * admins; for other users it loads the packages of that user, owner id 1 and the user's teams.
 * Both paths end in DataTableToSummaries.
 */
using System.Collections.Generic;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.SWD.Package.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class PackageSummaries
	{
		#region Data

		private VIEW_FILTERS _filter;
		private int _consoleUserIdn;
		private int _customGroupIdn;

		#endregion

		#region Construction And Initialization

		/// <summary>
		/// Returns PackageSummary
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="types"></param>
		/// <param name="filter"></param>
		/// <param name="consoleUserIdn"></param>
		/// <param name="customGroupIdn"></param>
		/// <param name="allowDependentPackages">Indicates whether to include packages that are in any bundles.</param>
		public static PackageSummary[] GetSummaries(string connectionString, List<TYPES> types, VIEW_FILTERS filter, int consoleUserIdn, int customGroupIdn, bool allowDependentPackages )
		{
			// AllowDependentPackages is set in the initializer after the constructor runs. It must
			// be set before GetPackages, because LoadPackages reads it.
			var o = new PackageSummaries(connectionString, types, filter, consoleUserIdn, customGroupIdn)
				{
					AllowDependentPackages = allowDependentPackages
				};

			return o.GetPackages();
		}

		public static PackageSummary[] GetAvailableSummaries(string connectionString, int consoleUserIdn, bool isAdmin)
		{
			var types = new List<TYPES>();

			// Every type from PackageTypes.GetTypes is requested, so the type set covers all of
			// them.
			foreach (PackageTypes type in PackageTypes.GetTypes())
			{
                types.Add(type.Type);
			}

			string typeSet = GetPackageTypesForUseInSql(types);

			PackageSummaryTable data = PackageSummaryTable.GetInstance(connectionString, typeSet);

		    DataTable table;
			if (isAdmin)
			{
				table = data.LoadPackages();
			}
			else
			{
			    List<DBConsoleUser> scopeIDN = DBConsoleUser.LoadTeams(consoleUserIdn);

				// Every non-admin also gets owner id 1, the same id the Public filter queries,
				// plus any team IDs from LoadTeams. The custom group is passed as 0.
				var consoleUserIds = new List<int>() { consoleUserIdn, 1 };
				foreach (DBConsoleUser scope in scopeIDN)
				{
				    consoleUserIds.Add(scope.ID);
				}

				table = data.LoadUserPackages(consoleUserIds.ToArray(), 0);
			}

			return DataTableToSummaries(table);
		}

		protected PackageSummaries(string connectionString, List<TYPES> types, VIEW_FILTERS filter, int consoleUserIdn, int customGroupIdn)
		{
			_connectionString = connectionString;
			_typeSet = GetPackageTypesForUseInSql(types);
			_filter = filter;
			_consoleUserIdn = consoleUserIdn;
			_customGroupIdn = customGroupIdn;
		}

		public PackageSummary[] GetPackages()
		{
			return DataTableToSummaries(LoadPackages());
		}

		private static PackageSummary[] DataTableToSummaries(DataTable table)
		{
            var packageSummaries = new List<PackageSummary>();

			// Each row becomes an EPackage with only ID, Name and Type set, wrapped in a
			// PackageSummary, and row order is kept.
			foreach (DataRow row in table.Rows)
			{
			    var package = new EPackage {ID = RowHelper.GetInt(row, "PACKAGE_IDN", -1), Name = RowHelper.GetString(row, "Name"), Type = RowHelper.GetInt(row, "TYPE", -1)};
			    packageSummaries.Add(new PackageSummary(package));
			}

		    return packageSummaries.ToArray();
		}

		private DataTable LoadPackages()
		{
			PackageSummaryTable data = PackageSummaryTable.GetInstance(_connectionString, _typeSet);

			// Only the false case is pushed to the table object. When the field is true, the
			// setting that GetInstance produced is left unchanged.
			if (!_allowDependentPackages)
			{
				data.AllowDependentPackages = false;
			}

			switch (_filter)
			{
				// The default label shares the Unfiltered case, so an unrecognized filter loads
				// every package of the requested types.
				default:
				case VIEW_FILTERS.Unfiltered:
					return data.LoadPackages();
				case VIEW_FILTERS.My:
				// My and User query the same owner. Public uses owner id 1, and All combines both.
				case VIEW_FILTERS.User:
					return data.LoadUserPackages(new int[]{_consoleUserIdn}, _customGroupIdn);
				case VIEW_FILTERS.Public:
					return data.LoadUserPackages(new int[]{1}, _customGroupIdn);
				case VIEW_FILTERS.All:
					return data.LoadUserPackages(new int[]{_consoleUserIdn, 1}, _customGroupIdn);
				case VIEW_FILTERS.Published:
					return data.LoadAllPublishedPackages();
				case VIEW_FILTERS.NonPublished:
					return data.LoadNonPublishedPackages();
			}
		}

		protected static string GetPackageTypesForUseInSql(List<TYPES> types)
		{
			List<TYPES> singleTypes = ExpandArrayToSingleTypes(types);

			string typeSet = "";
			foreach (TYPES t in singleTypes)
			{
				// For example, types whose int values are 4 and 9 give "4,9". An empty list gives
				// an empty string, because TrimEnd removes only the trailing comma.
				typeSet += System.Convert.ToInt32(t).ToString() + ",";
			}

			return typeSet.TrimEnd(',') ;
		
		}
		
		/// <summary>
		/// Duplicates are dropped and first-seen order is kept. For example, a list holding X and
		/// then ALL yields X followed by the rest of AllTypes, with X not repeated.
		/// </summary>
		private static List<TYPES> ExpandArrayToSingleTypes(List<TYPES> types)
		{
			List<TYPES> singleTypes = new List<TYPES>();
			
			foreach (TYPES t in types)
			{
				TYPES[] moreTypes = null;

				if(TYPES.ALL==t)
				{
					moreTypes = PackageTypeInformation.AllTypes;
				}
				else if(TYPES.ALL_LDSM == t)
				{
					moreTypes = PackageTypeInformation.ServerManagerTypes;
				}
				else
				{
					moreTypes = new TYPES[]{t};
				}

				foreach(TYPES addThisType in moreTypes)
				{
					if(!singleTypes.Contains(addThisType))
					{
						singleTypes.Add(addThisType);
					}
				}
			}

			return singleTypes;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The property is write-only, and the value takes effect on the next LoadPackages call.
		/// </summary>
		public bool AllowDependentPackages
		{
			set
			{
				_allowDependentPackages = value;
			}
		}

		#endregion

		#region Data

		private string _connectionString = "";
		private string _typeSet = "";
		/// <summary>
		/// Defaults to true, so dependent packages are included unless AllowDependentPackages is
		/// set to false.
		/// </summary>
		private bool _allowDependentPackages = true;

		#endregion
	}
}
