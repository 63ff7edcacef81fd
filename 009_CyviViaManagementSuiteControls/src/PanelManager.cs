/*
 * Callback contract for the OK, Apply, Load, Cancel and Closed steps. Each callback receives a
 * string-keyed PanelObject dictionary, and every callback except OnClosed returns a bool.
 */
namespace CyviVia.ManagementSuite.Controls
{
	using System.Collections.Generic;

	public interface PanelManager
	{
		bool OnOk(Dictionary<string, PanelObject> dictionary);
		bool OnApply(Dictionary<string, PanelObject> dictionary);
		bool OnLoad(Dictionary<string, PanelObject> dictionary);
		bool OnCancel(Dictionary<string, PanelObject> dictionary);
		void OnClosed(Dictionary<string, PanelObject> dictionary);
	}
}
