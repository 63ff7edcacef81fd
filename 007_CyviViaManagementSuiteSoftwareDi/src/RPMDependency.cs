/*
 * Immutable record of one RPM dependency entry: a library name with its version text and compare
 * flag. RPMFile builds these in MergeData by pairing names, versions and flags that share a list
 * index, and exposes them through its Provides and Requires lists.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	internal class RPMDependency
	{
		/// <summary>
		/// The field initializers are overwritten by the constructor, so a null argument yields a
		/// null property.
		/// </summary>
		private string _version = string.Empty;
		private int _compareType;
		private string _library = string.Empty;

		/// <summary>
		/// Gets the version of a library
		/// </summary>
		public string Version
		{
			get
			{
				return _version;
			}
		}

		/// <summary>
		/// Gets the compare flag of the libray.  For
		/// example: rpmlib(foo) & 0 & 2.0 : It will parse the
		/// version (2.0) and compare the flag (0).  If the compare flag is
		/// greater than 2.0, it means anything newer is acceptable.  If it is
		/// less than 2.0, it means anything older is acceptable.  If it is 0,
		/// it means the exact version is required.
		/// </summary>
		public int CompareType
		{
			get
			{
				return _compareType;
			}
		}

		/// <summary>
		/// Gets the library value.  For example rpmlib(foo).
		/// </summary>
		public string Library
		{
			get
			{
				return _library;
			}
		}

		/// <summary>
		/// Constructor that consists of a library version, compare flag, and
		/// the avaiable library string like rpmlib(foo).
		/// </summary>
		/// <param name="version"></param>
		/// <param name="compareType"></param>
		/// <param name="library"></param>
		public RPMDependency(string version, int compareType, string library)
		{
			_version = version;
			_compareType = compareType;
			_library = library;
		}
	}
}
