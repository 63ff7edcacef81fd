/*
 * Default IImportVulManagerData used by ImportVulnerabilitiesManager; it holds no state and
 * forwards each call to a progress event, a static PatchBiz or XML helper, or a newly created
 * overwrite form.
 */
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class ImportVulManagerData : IImportVulManagerData
	{
		public void SendProgressEvent(ProgressEventTypes type, string message)
		{
			ProgressEvent.TriggerEvent(type, message);
		}

		public VulnerabilityXML Deserialize(string filename)
		{
		   return VulnerabilityXML.Deserialize(filename);
		}

		public Vulnerability FindVulnerability(string vulID, string vulLang)
		{
            return Vulnerability.Find(vulID, vulLang);
        }

		/// <summary>
		/// A new form is returned on each call, so any apply-to-all choice on it lasts only as long
		/// as the caller keeps that instance.
		/// </summary>
		public IOverwriteVulnerabilityForm GetOverwriteVulnerabilityForm()
		{
			return new OverwriteVulnerabilityForm();
		}

		/// <summary>
		/// Saves under vxml.ID, which the caller sets to an existing row's ID to overwrite; the
		/// callback lets the save prompt per product.
		/// </summary>
		public bool SaveVulnerability(VulnerabilityXML vxml, VulnerabilityXML.PromptCallback callback)
		{
			return vxml.SaveToDB(vxml.ID, callback);
		}

		public void UpdateDependencies(ArrayList dependencies)
		{
			CyviVia.ManagementSuite.PatchBiz.Vulnerability.UpdateDependencies(dependencies);
		}
	}
}
