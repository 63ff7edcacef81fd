namespace CyviVia.ManagementSuite.Controls.Lists
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Toolbar on top of the Lists
	/// </summary>
	public partial class ListToolbar : DockPanel
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public ListToolbar()
		{
			// Loads the members declared in ListToolbar.xaml; the panel stays empty until children
			// are added.
			this.InitializeComponent();
		}
	}

}
