/*
 * Exposes the dashboard and wrapper views that a view can bind to, creating each wrapper view
 * lazily on first read and caching it in a private field. The three dashboard view models are not
 * held here but read on every get from members of the DashboardViewModel type. None of the
 * properties raise change notifications, so replacing a view after a binding has read it does not
 * update that binding.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using SAM.Client.UI.ConsoleWrappers;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Views;
using Microsoft.Practices.Unity;
namespace SAM.Client.UI.ViewModel
{
	public class MainViewModel : ViewModelBase
	{
		#region Private Fields

		/// <summary>
		/// Backing fields for the lazy properties below; each stays null until its property is
		/// first read or set.
		/// </summary>
		private InstalledWrapperView installedView;
		private InstalledMonitoredWrapperView installedMonitoredView;
		private InstalledDiscoveredWrapperView installedDiscoveredView;
		private InstalledIgnoredWrapperView installedIgnoredView;
		private LicensesWrapperView licensesView;
		private ReclamationsWrapperView reclamationsView;
		private AllocationsWrapperView allocationsView;
		private ComputerGroupsWrapperView computerGroupsPanel;
		private ManufacturersWrapperView settingsManufacturers;
		private CalculationsWrapperView settingsCalculations;
		private EmailSettingsWrapperView settingsEmail;
		private LicenseReclamationDefaultsWrapperView settingsLicenseReclamationDefaults;

		#endregion

		#region Constructors

		/// <summary>
		/// The container argument is accepted but not stored or used; all views are built with
		/// their parameterless constructors.
		/// </summary>
		public MainViewModel(IUnityContainer container)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Plain auto-properties with no default, so these stay null until assigned from outside.
		/// </summary>
		public DashboardView DashboardComplianceView { get; set; }
		public DashboardView DashboardAuditsView { get; set; }
		public DashboardView DashboardLicenseOptimizationView { get; set; }

		/// <summary>
		/// Reads through to the DashboardViewModel type on each get, so whatever that member
		/// returns at the time is what a binding sees.
		/// </summary>
		public DashboardViewModel DashboardComplianceViewModel
		{
			get { return DashboardViewModel.DashboardComplianceViewModel; }
		}

		public DashboardViewModel DashboardAuditsViewModel
		{
			get { return DashboardViewModel.DashboardAuditsViewModel; }
		}

		public DashboardViewModel DashboardLicenseOptimizationViewModel
		{
			get { return DashboardViewModel.DashboardLicenseOptimizationViewModel; }
		}

		public InstalledWrapperView InstalledView
		{
			// The null-coalescing assignment builds the view only once; later reads return the
			// same cached instance.
			get { return installedView ?? (installedView = new InstalledWrapperView()); }
			// Assigning null resets the cache, so the next get builds a fresh view.
			set { installedView = value; }
		}

		public InstalledMonitoredWrapperView InstalledMonitoredView
		{
			get { return installedMonitoredView ?? (installedMonitoredView = new InstalledMonitoredWrapperView()); }
			set { installedMonitoredView = value; }
		}

		public InstalledDiscoveredWrapperView InstalledDiscoveredView
		{
			get { return installedDiscoveredView ?? (installedDiscoveredView = new InstalledDiscoveredWrapperView()); }
			set { installedDiscoveredView = value; }
		}

		public InstalledIgnoredWrapperView InstalledIgnoredView
		{
			get { return installedIgnoredView ?? (installedIgnoredView = new InstalledIgnoredWrapperView()); }
			set { installedIgnoredView = value; }
		}

		public LicensesWrapperView LicensesView
		{
			get { return licensesView ?? (licensesView = new LicensesWrapperView()); }
			set { licensesView = value; }
		}

		public ReclamationsWrapperView ReclamationsView
		{
			get { return reclamationsView ?? (reclamationsView = new ReclamationsWrapperView()); }
			set { reclamationsView = value; }
		}

		public AllocationsWrapperView AllocationsView
		{
			get { return allocationsView ?? (allocationsView = new AllocationsWrapperView()); }
			set { allocationsView = value; }
		}

		/// <summary>
		/// Same lazy pattern, although the property is named Panel rather than View.
		/// </summary>
		public ComputerGroupsWrapperView ComputerGroupsPanel
		{
			get { return computerGroupsPanel ?? (computerGroupsPanel = new ComputerGroupsWrapperView()); }
			set { computerGroupsPanel = value; }
		}

		public ManufacturersWrapperView SettingsManufacturers
		{
			get { return settingsManufacturers ?? (settingsManufacturers = new ManufacturersWrapperView()); }
			set { settingsManufacturers = value; }
		}

		public CalculationsWrapperView SettingsCalculations
		{
			get { return settingsCalculations ?? (settingsCalculations = new CalculationsWrapperView()); }
			set { settingsCalculations = value; }
		}

		public EmailSettingsWrapperView SettingsEmail
		{
			get { return settingsEmail ?? (settingsEmail = new EmailSettingsWrapperView()); }
			set { settingsEmail = value; }
		}

		public LicenseReclamationDefaultsWrapperView SettingsLicenseReclamationDefaults
		{
			get { return settingsLicenseReclamationDefaults ?? (settingsLicenseReclamationDefaults = new LicenseReclamationDefaultsWrapperView()); }
			set { settingsLicenseReclamationDefaults = value; }
		}

		#endregion
	}
}
