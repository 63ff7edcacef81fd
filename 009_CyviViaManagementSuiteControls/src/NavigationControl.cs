/*
 * Declares the event-handler signature used for breadcrumb click events.
 */
namespace CyviVia.ManagementSuite.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	public delegate void BreadcrumbClicked(object sender, EventArgs args);
}
