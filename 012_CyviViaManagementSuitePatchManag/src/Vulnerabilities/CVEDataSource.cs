using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;

using Vulnerability = CyviVia.ManagementSuite.PatchBiz.Vulnerability;
using Patch = CyviVia.ManagementSuite.PatchBiz.Patch;

namespace CyviVia.ManagementSuite.PatchManagement.Vulnerabilities
{
	/// <summary>
	/// One row of a CVE import's result: a CVE number and the current definition that names it
	/// (with the replaced definition it was found under, when the one naming it is replaced).
	/// </summary>
	public class CVEVulnerabilityNode
	{
		public string CVE_ID { get; set; }
		public int Vulnerability_Idn { get; set; }
		public string Vul_ID { get; set; }
		public string VulTitle { get; set; }
		public string Severity { get; set; }
		public DateTime PublishDate { get; set; }
		public string Language { get; set; }
		public string Description { get; set; }
		public string DeprecatedVulId { get; set; }

		public CVEVulnerabilityNode(string cve, Vulnerability vulnerability, string deprecatedVulId)
		{
			CVE_ID = cve;
			Vulnerability_Idn = vulnerability.ID;
			Vul_ID = vulnerability.Vul_ID;
			VulTitle = vulnerability.Title;
			Severity = vulnerability.Severity;
			PublishDate = vulnerability.PublishDate;
			Language = vulnerability.Lang;
			Description = vulnerability.Description;
			DeprecatedVulId = deprecatedVulId ?? "";
		}
	}

	/// <summary>
	/// Finds the definitions of the core that name the imported CVE numbers in their CVE list.
	/// </summary>
	public class CVEDataSource
	{
		private readonly HashSet<string> _cves;

		public CVEDataSource(HashSet<string> cves, CVEProgressForm progressForm)
		{
			_cves = cves ?? new HashSet<string>();
		}

		/// <summary>
		/// The definitions naming each CVE; a definition whose rule another definition replaces
		/// is given as the replacing one. Null when the user cancels.
		/// </summary>
		public List<CVEVulnerabilityNode> LatestVulnerbilitiesAsocToCVE(CVEProgressForm progressForm)
		{
			List<CVEVulnerabilityNode> result = new List<CVEVulnerabilityNode>();
			int done = 0;
			foreach (string cve in _cves)
			{
				if (progressForm.Cancelled)
					return null;
				progressForm.SetProgress(done++, _cves.Count, string.Format(PatchResources2.CVEImporter_FindCveLog, cve));
				RollingLog.Log(PatchResources2.CVEImporter_FindCveLog, cve);
				DataTable rows = DBCache.db.ExecuteDataTableP("SELECT Vulnerability_Idn, CVE_ID FROM Vulnerability WHERE CVE_ID LIKE ? ORDER BY PublishDate DESC", "%" + cve + "%");
				foreach (DataRow row in rows.Rows)
				{
					string cveList = Convert.ToString(row["CVE_ID"]);
					if (!cveList.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).Contains(cve, StringComparer.OrdinalIgnoreCase))
						continue;
					Vulnerability found = Vulnerability.Find(Convert.ToInt32(row["Vulnerability_Idn"]));
					if (found == null)
						continue;
					Vulnerability latest = Replacement(found);
					if (latest != null && !result.Any(r => r.CVE_ID == cve && r.Vulnerability_Idn == latest.ID))
						result.Add(new CVEVulnerabilityNode(cve, latest, found.Vul_ID));
					else if (latest == null && !result.Any(r => r.CVE_ID == cve && r.Vulnerability_Idn == found.ID))
						result.Add(new CVEVulnerabilityNode(cve, found, null));
				}
			}
			progressForm.SetProgress(done, _cves.Count, "");
			return result;
		}

		/// <summary>
		/// The definition that replaces this one's rule, or null when it is not replaced.
		/// </summary>
		private static Vulnerability Replacement(Vulnerability vulnerability)
		{
			foreach (Patch patch in Patch.GetIncludedPatches(false, new ArrayList { vulnerability.ID }))
			{
				string replacedBy = patch.SupercededByAsString;
				if (!string.IsNullOrEmpty(replacedBy) && replacedBy != vulnerability.Vul_ID)
					return Vulnerability.Find(replacedBy);
			}
			return null;
		}
	}
}
