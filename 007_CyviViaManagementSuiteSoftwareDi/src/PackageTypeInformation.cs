namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	internal class PackageTypeInformation: PackageTypes
	{
		private PackageTypeInformation()
		{
		}

	    /// <summary>
		/// Returns an array of the package types corresponding to TYPES.ALL.
		/// </summary>
		public static TYPES[] AllTypes	
		{
			get
			{
				// Returns the shared array itself, not a copy, so callers must not modify it.
				return _managementSuiteSupportedTypes;
			}
		}
		
		public static TYPES[] ServerManagerTypes	
		{
			get
			{
				return _serverManagerSupportedTypes;
			}
		}
	}
}
