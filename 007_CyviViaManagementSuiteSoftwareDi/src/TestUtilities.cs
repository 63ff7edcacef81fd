/*
 * Decides whether to enable the unit test suite by checking for SWDUnitTests.dll in the executing
 * assembly's folder. Instances come from GetInstance, and each caches that folder path on first
 * read.
 */
using System;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using System.IO;
using System.Reflection;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TestUtilities
	{		
		#region properties
		public string AssemblyPath
		{
			get {
				if (String.IsNullOrEmpty(_assemblyPath))
				{
					_assemblyPath = Assembly.GetExecutingAssembly().Location;
					// Keeps the text through the last backslash, so C:\app\a.dll gives C:\app\.
					_assemblyPath = _assemblyPath.Substring(0, _assemblyPath.LastIndexOf('\\') + 1);
				}
				return _assemblyPath;
			}
		}

		public string AssemblyFullPath
		{
			get
			{
				return Path.Combine(AssemblyPath, "SWDUnitTests.dll");
			}
		}
		#endregion

		public static TestUtilities GetInstance()
		{
			return new TestUtilities();
		}

		public bool ShouldEnableTestSuite()
		{
			return File.Exists(AssemblyFullPath);
		}

		#region Fields
		private string _assemblyPath = string.Empty;
		#endregion

		#region Methods
		private TestUtilities()
		{
		}
		#endregion
	}
}
