using System;
using System.Data;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;

using CyviVia.ManagementSuite.WinConsole.Forms;

using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	/// <summary>
	/// Most detected definitions. The query takes no threshold, but the default title still formats
	/// RecentThreshold.
	/// </summary>
	public class MostDetectedDefinitionsChart : ChartNode
	{
		public MostDetectedDefinitionsChart()
		{
		}

		public override DataTable GetChartData()
		{
			return ChartData.GetMostDetectedVulnerabilities(SelectedVulnerabilityType, Filter, ScopeIdn);
		}

		public override string Title
		{
			get
			{
				String theTitle = CustomTitle;
				if (string.IsNullOrEmpty(CustomTitle))
				{
					// Any {0} in the resource string becomes RecentThreshold, even though
					// GetChartData does not use it.
					theTitle = string.Format(PatchBiz.PatchResources.GetString("ChartTitle.MostDetectedDefinitions"), RecentThreshold);
				}
				return theTitle;
			}
		}

		public override bool DoubleClick( RowHelper rh, String columnName )
		{
			// if the user holds down the CTRL key when double-clicking, we'll create a DAL query that
			// will show us the affected computers.
			bool forDAL = (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control);

			if(rh != null)
			{
				int Vulnerability_Idn;
				Vulnerability_Idn = rh.GetInt("Vulnerability_Idn");
				// An id of zero or less means the row has no definition, and nothing opens.
				if (Vulnerability_Idn > 0)
				{
					Vulnerability v = Vulnerability.Find(Vulnerability_Idn);
					if (v != null)
					{
						if (forDAL)
						{
							// Returns that query's result directly and skips the filter and scope
							// swap below.
							return CreateSelectAndRunDALQueryForAffectedComputers(rh, columnName, Vulnerability_Idn);
						}
						else
						{
							// Hurry before someone changes the filters on us
							int oldFilterIdn = GlobalBiz.CurrentFilterIdn;
							// VulnerableComputersForm reads the global filter and scope, so this
							// chart's values are used for the call and restored once it returns.
							GlobalBiz.CurrentFilterIdn = FilterIdn; // use this chart's filter

							// Hurry before someone changes the scope on us
							int oldScopeIdn = GlobalBiz.CurrentScopeIdn;
							GlobalBiz.CurrentScopeIdn = ScopeIdn; // use this chart's scope

							// Uses the ID, language and patch-required values of the definition
							// found by id, not the row's other columns.
							VulnerableComputersForm.Go(v.Vul_ID, v.Lang, v.PatchRequired);

							// O.K. we're back to normal.
							GlobalBiz.CurrentFilterIdn = oldFilterIdn;
							GlobalBiz.CurrentScopeIdn = oldScopeIdn;
						}
					}
				}
			}

			return true;
		}

		public override bool PropertiesDialog()
		{
			GenericChartPropertiesForm dialog = new GenericChartPropertiesForm( this );
			dialog.Text = PatchBiz.PatchResources.GetString("ChartTitle.MostDetectedDefinitions");
			// The generic dialog shows this description in its read-only box.
			dialog.labelDescription.Text = PatchBiz.PatchResources.GetString("ChartDescription.MostDetectedDefinitions");

			if (System.Windows.Forms.DialogResult.OK== dialog.ShowDialog())
			{
				return true;
			}
			return false;
		}
	}
}
