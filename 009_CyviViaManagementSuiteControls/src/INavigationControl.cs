/*
 * Contract for opening a tab from a XAP file name, a UI class name and a parameter string.
 */
namespace CyviVia.ManagementSuite.Controls
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Markup;

	public interface INavigationControl
	{
		void NavigateToTab(string sXapFile, string sUIClass, string sParams);
	}
}
