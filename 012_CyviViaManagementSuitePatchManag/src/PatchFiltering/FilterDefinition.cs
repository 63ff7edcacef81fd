using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.PatchFiltering
{
	/// <summary>
	/// A named definition filter: the operating systems, products, severities, custom groups and
	/// workflows whose definitions it takes, and whether it holds them to Patch Tuesday (the
	/// second Tuesday of the month, optionally some days later). The core's filters are kept
	/// together as XML in the patch setting "PatchFilters".
	/// </summary>
	public class FilterDefinition
	{
		private const string Setting = "PatchFilters";

		public string FilterName = "";
		public string FilterDescription = "";
		/// <summary>Platforms by their file prefix.</summary>
		public List<string> OperatingSystems = new List<string>();
		/// <summary>Products by their product ID.</summary>
		public List<string> Products = new List<string>();
		/// <summary>Severities as PatchBiz.Vulnerability.SeverityEnum values.</summary>
		public List<int> Severities = new List<int>();
		public List<int> GroupIdns = new List<int>();
		public List<int> WorkflowIdns = new List<int>();
		public bool IsPatchTuesday;
		public bool DelayedPatchTuesday;
		public int DelayPatchTuesday;

		/// <summary>The name the filter was last saved under ("" when never).</summary>
		[XmlIgnore]
		public string SavedName = "";

		/// <summary>
		/// Every saved filter, by name.
		/// </summary>
		public static List<FilterDefinition> GetAll()
		{
			string xml = PatchSettings.GetStringValue(Setting);
			if (string.IsNullOrEmpty(xml))
				return new List<FilterDefinition>();
			using (StringReader reader = new StringReader(xml))
			{
				List<FilterDefinition> filters = (List<FilterDefinition>)Serializer.Deserialize(reader);
				foreach (FilterDefinition filter in filters)
					filter.SavedName = filter.FilterName;
				return filters.OrderBy(f => f.FilterName, StringComparer.CurrentCultureIgnoreCase).ToList();
			}
		}

		/// <summary>
		/// The filter saved under the name (case aside), or null.
		/// </summary>
		public static FilterDefinition Find(string name)
		{
			return GetAll().FirstOrDefault(f => string.Equals(f.FilterName, name, StringComparison.CurrentCultureIgnoreCase));
		}

		/// <summary>
		/// Stores the filter, in place of the one saved under its former name.
		/// </summary>
		public bool Save()
		{
			if (string.IsNullOrEmpty(FilterName))
				return false;
			List<FilterDefinition> filters = GetAll();
			filters.RemoveAll(f => f.FilterName == SavedName || f.FilterName == FilterName);
			filters.Add(this);
			Store(filters);
			SavedName = FilterName;
			return true;
		}

		public void Delete()
		{
			List<FilterDefinition> filters = GetAll();
			filters.RemoveAll(f => f.FilterName == SavedName);
			Store(filters);
			SavedName = "";
		}

		private static XmlSerializer Serializer
		{
			get { return new XmlSerializer(typeof(List<FilterDefinition>), new XmlRootAttribute(Setting)); }
		}

		private static void Store(List<FilterDefinition> filters)
		{
			using (StringWriter writer = new StringWriter())
			{
				Serializer.Serialize(writer, filters);
				PatchSettings.SetStringValue(Setting, writer.ToString());
			}
		}
	}
}
