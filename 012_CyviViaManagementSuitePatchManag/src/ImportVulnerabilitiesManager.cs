/*
 * Imports one vulnerability definition file into the database, asking the user before overwriting
 * an existing vulnerability or product. Import runs DoProcessImport with a thread-static
 * in-progress flag set; DoProcessImport deserializes the file, looks up an existing vulnerability
 * by ID and language, prompts through an overwrite form, then saves with PromptToOverwriteCallback
 * answering product prompts. After a successful save it updates dependencies and, if SetContext
 * supplied a group, adds the new ID to it. All data and UI access goes through the
 * IImportVulManagerData given to the constructor, while the product form and its last answer are
 * fields kept across imports on one instance.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Console.CopyToCores;
using CyviVia.ManagementSuite.WinConsole.Tools;

namespace CyviVia.ManagementSuite.PatchManagement
{

	public class ImportVulnerabilitiesManager : ILegacyFileImport
	{

        /// <summary>
        /// ThreadStatic gives each thread its own copy; the initializer runs only on the first
        /// thread to touch the type, so on other threads these start at false and
        /// DialogResult.None.
        /// </summary>
        [ThreadStatic]
        public static bool ImportInProgress = false;
        [ThreadStatic]
        public static bool ApplyToAll = false;
        [ThreadStatic]
        public static DialogResult SelectedResult = DialogResult.None;

        private IImportVulManagerData importData;
		object _context;
		/// <summary>
		/// Set only by PromptToOverwriteCallback on Cancel and not cleared anywhere in this class,
		/// so it stays true for later imports on the same instance.
		/// </summary>
		private bool bCancelledInProduct = false;
		/// <summary>
		/// One product form per manager, so its ApplyToALL state carries across every product
		/// prompt this instance raises.
		/// </summary>
		private OverwriteProductForm pf = new OverwriteProductForm();
		/// <summary>
		/// Last answer from the product form, replayed while ApplyToALL is set.
		/// </summary>
		private DialogResult productSelectedResult = DialogResult.None;

		#region Constructors

		/// <summary>
		/// Lets a different IImportVulManagerData replace the default database and UI calls.
		/// </summary>
		public ImportVulnerabilitiesManager(IImportVulManagerData i)
		{
			importData = i;
		}

		public ImportVulnerabilitiesManager()
		{ // default
			importData = new ImportVulManagerData();
		}
		#endregion
		
		
		/// <summary>
		/// The context is read after a successful save; only ECustomGroup and
		/// CustomVulnerabilityGroup are acted on.
		/// </summary>
		public void SetContext(object context)
		{
			_context = context;
		}

		public ImportResult Import(string fileName)
		{
			return ProcessImport(fileName);
		}

		/// <summary>
		/// Succeeds if the file deserializes as a vulnerability, or failing that as a product; any
		/// exception gives false. It calls VulnerabilityXML directly, not through importData.
		/// </summary>
		public bool TryRead(string fileName)
		{
			try
			{	
				VulnerabilityXML vulDef = VulnerabilityXML.Deserialize(fileName);
				if ( vulDef == null)
				{
                    PatchProductXML product = PatchProductXML.Deserialize(fileName);
                    if (product == null)
                    {
					    return false;
                    }
				}
			} 
			catch (Exception)
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// The flag is true for the whole of DoProcessImport and false after it returns.
        /// </summary>
        private ImportResult ProcessImport(string filename)
        {
            ImportInProgress = true;
            ImportResult result = DoProcessImport(filename);
            ImportInProgress = false;
            return result;
        }

		private ImportResult DoProcessImport(string filename)
		{
			DialogResult result = DialogResult.None;
            // This local pf is the vulnerability overwrite form and hides the product-form field
            // of the same name within this method.
            IOverwriteVulnerabilityForm pf = importData.GetOverwriteVulnerabilityForm();
            ArrayList allImports = new ArrayList();

            // callback lets VulnerabilityXML prompt before overwriting products
            VulnerabilityXML.PromptCallback callback = new VulnerabilityXML.PromptCallback(this.PromptToOverwriteCallback);
			// update progress ui
			importData.SendProgressEvent(ProgressEventTypes.ptMessage, System.IO.Path.GetFileName(filename)); 

			// desearialize into the VulnerabilityXML
			VulnerabilityXML vulXml = importData.Deserialize(filename);
            // A null result means the file is not a vulnerability definition, and the import stops
            // before any lookup.
            if (vulXml == null)
            {
                importData.SendProgressEvent(ProgressEventTypes.ptMessage, PatchResources.GetString("FailedToImportData"));
                return ImportResult.irFailed;
            }

            Vulnerability v = importData.FindVulnerability(vulXml.Vul_ID, vulXml.Lang);

            if (v != null)	//If it is not found, we will create it
            { // ask the user before overwriting unless user already applied that they don't care

				// DoProcessImport is reached only through ProcessImport, which sets the flag, so
				// result always starts as the thread's previous answer and is kept when the form
				// reports ApplyToALL.
				if(ImportInProgress == true)
					result = SelectedResult;

                if (!pf.ApplyToALL)
                {
                    pf.VulnerabilityLabel = v.Vul_ID;
                    result = pf.ShowDialog();
						SelectedResult = result;
                }

                // Cancel stops the import before anything is saved.
                if (result == DialogResult.Cancel) //If the user cancels the import
                {
                    importData.SendProgressEvent(ProgressEventTypes.ptCancelled, PatchResources.GetString("Progress.ImportAborted")); ;
                    return ImportResult.irCancelled;
                }
                else
                {
                    if (result == DialogResult.No)
                    { // Skip vuls with an ID and no Overwrite
                        importData.SendProgressEvent(ProgressEventTypes.ptMessage, String.Format(PatchResources.GetString("EventText.SkippingVulnerability"), v.Vul_ID));
                        return ImportResult.irSuccess;
                    }
					// else (force-) overwrite intentional 
                    importData.SendProgressEvent(ProgressEventTypes.ptMessage, PatchResources.GetString("OverwritingVulnerabilityData"));
					// Reusing the existing row's ID makes the save overwrite that row; any result
					// other than Cancel or No reaches here.
					vulXml.ID = v.ID;
                }
            }
			// Custom-vendor entries are saved as ScriptedMulti unless they are BdcProd.
			if(vulXml.Vendor == "custom" && vulXml.Type != VulnerabilityType.BdcProd)
				vulXml.Type = VulnerabilityType.ScriptedMulti;
            if (!importData.SaveVulnerability(vulXml, callback))
            {
                // The flag separates a product-level Cancel from a genuine save failure, since
                // both return false from the save.
                if (bCancelledInProduct)
                {
                    importData.SendProgressEvent(ProgressEventTypes.ptCancelled, PatchResources.GetString("Progress.ImportAborted")); ;
                    return ImportResult.irCancelled;
                }
                else
                {
                    importData.SendProgressEvent(ProgressEventTypes.ptError, PatchResources.GetString("FailedToSaveVulToDB"));
                    return ImportResult.irFailed;
                }
            }

			// UpdateDependencies takes a list; here it holds just the one saved vulnerability.
			allImports.Add(vulXml);

            importData.UpdateDependencies(allImports);

            // Group membership is added only when a context exists and the save produced a
            // positive ID; other context types are ignored.
            if(_context != null && vulXml.ID > 0)
            {
                try {
                    if(_context is CyviVia.ManagementSuite.Data.ECustomGroup)
			            ((CyviVia.ManagementSuite.Data.ECustomGroup)_context).NewMember(vulXml.ID);
                    else if(_context is CustomVulnerabilityGroup)
                        ((CustomVulnerabilityGroup)_context).NewMember(vulXml.ID);
		        }
		        catch(DuplicateNameException de)
		        {
			        // our work here would be done already
		        }
            }
            return ImportResult.irSuccess;
		}

		/// <summary>
		/// callback for event-driven prompt when updating products. 
		/// this method will return one of the following . . Yes, No, or Cancel
		/// </summary>
		private VulnerabilityXML.PromptCallbackResult PromptToOverwriteCallback(string name)
		{
            DialogResult result = DialogResult.None;

			// With ApplyToALL set, the product form is not shown and the previous product answer
			// is replayed.
			if (!pf.ApplyToALL)
			{ 
				pf.labelProduct.Text = name;
				pf.ShowDialog();
				result = pf.DialogResult;
					productSelectedResult = result;
			}
			else
			{
				result = productSelectedResult;
			}

			switch (result)
			{
				case DialogResult.Yes:
					return VulnerabilityXML.PromptCallbackResult.pcrYes;
				case DialogResult.No:
					return VulnerabilityXML.PromptCallbackResult.pcrNo;
				case DialogResult.Cancel:
					// Recorded so DoProcessImport reports a cancel rather than a failure when the
					// save returns false.
					bCancelledInProduct = true;
					return VulnerabilityXML.PromptCallbackResult.pcrCancel;
			}

			// Any dialog result other than Yes, No or Cancel is treated as No.
			return VulnerabilityXML.PromptCallbackResult.pcrNo;
		}


	}
}
