/*
 * Reads an exported container of task templates from a file and saves each template whose GUID is
 * not already stored. Before saving, each new template is given the default delivery method for
 * its task type. Templates that already exist are logged and skipped.
 */
using System;
using System.IO;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	public class TemplatePorter
	{
		public static void ImportTemplates(string path)
		{
			using (FileStream fs = File.OpenRead(path))
			{
                // Version checking is switched off before the import. Because this is a static
                // member, the setting is not limited to this call.
                Exportable.CheckIfVersionsMatch = false;
                ExportableContainer cont = (ExportableContainer)Exportable.Import(fs, typeof(ExportableContainer));

				foreach (Exportable e in cont.Items)
				{
					// An item that is not an ETaskTemplate makes this cast throw, which ends the
					// import. Templates saved before that item stay saved.
					ETaskTemplate template = (ETaskTemplate)e;

					if (!ETaskTemplate.IsTemplateExists(template.Guid))
					{
						// set the default deliveryMethodId here
						template.deliverymethodid = DefaultDeliveryMethod.Instance(template.TaskType).DefaultDeliveryMethodId;
						template.SaveToDB();
					}
					else
					{
						RollingLog.Log("Task template \"{0}\" exists, skipping import...", template.Name);
					}
				}
			}	// end using
		}
	}
}
