/*
 * Edits the files used to detect a product's usage and fills product tree nodes only when they are
 * expanded. The panel shares the static product details view model and passes grid selections,
 * Delete key presses and the copy button to it. When a node is expanded it is remembered, and
 * messenger results sent with the matching tokens replace that node's children with product
 * entries. Products flagged as suites get a loading placeholder and an expand handler, so the same
 * steps repeat one level deeper. The messenger registrations and the grid key handler are added in
 * the constructor and removed in OnClosed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Lists;
using Microsoft.Practices.ServiceLocation;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Service.InventoryService;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using FileInfo = SAM.Client.UI.AdministrationService.FileInfo;
using Telerik.Windows.Data;

namespace SAM.Client.UI.Views
{
	/// <summary>
	/// Interaction logic for ProductUsageDetectionPanel.xaml
	/// </summary>

	public partial class ProductUsageDetectionPanel : PanelObject								
	{
		#region Private properties and fields

		private readonly IProductDetailsViewModel model;
		/// <summary>
		/// The node most recently expanded, which receives the next product list or error; null
		/// until a node is expanded.
		/// </summary>
		private TreeViewItem expanded;

		#endregion


		#region Constructors

		public ProductUsageDetectionPanel()
		{
			InitializeComponent();
            // Uses the static instance from ViewModelLocator rather than a new view model, so its
            // state is shared with any other user of that instance.
            model = ViewModelLocator.ProductDetailsViewModelStatic;
			DataContext = model;    
            
			//Message Regsitration Section
            if (!model.IsInDesignMode)
            {
                // Messages are delivered only when sent with these exact tokens.
                Messenger.Default.Register<ObservableCollection<Product>>(this, "GetProductSuiteProductsCompleted", GetCollectionProductsCompleted);
                Messenger.Default.Register<Exception>(this, "GetProductSuiteProductsError", GetCollectionProductsError);
                dgSubProductUsage.KeyUp += SubProductUsageKeyUp;                
            }


		}

		#endregion
		
		public override void OnClosed()
		{
            dgSubProductUsage.KeyUp -= SubProductUsageKeyUp;
            Messenger.Default.Unregister<ObservableCollection<Product>>(this, GetCollectionProductsCompleted);
            Messenger.Default.Unregister<Exception>(this, GetCollectionProductsError);                       
			base.OnClosed();
		}
        private void SubProductUsageKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // The key press is marked handled, and the remove command runs only when it
                // reports it can execute.
                e.Handled = true;
                if(model.RemoveUsageFilesCommand.CanExecute(null))
                    model.RemoveUsageFilesCommand.Execute(null);
            }
        }
		private void ItemExpanded(object sender, RoutedEventArgs e)
		{
			expanded = (TreeViewItem)sender;
			expanded.Expanded -= ItemExpanded;	// Unregister this event handler, so it isn't fired again unnecessarily while its items are updated.
		}
		private void UseFileDetectionFilesButtonClick(object sender, RoutedEventArgs e)
		{
			// A deep clone means later edits to the usage list do not change the definition files.
			model.ProductUsageFiles = Utils.DeepClone(model.ProductDefinitionFiles);
		}

		private void UsageDetectionFilesSelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
		{
			// Every selected item is cast to FileInfo, and a new collection is assigned each time
			// instead of the old one being modified.
			var collSelectedItems = from FileInfo fileInfo in dgSubProductUsage.SelectedItems select fileInfo;
			model.SelectedUsageFiles = new ObservableCollection<FileInfo>( collSelectedItems );
		}

		public void GetCollectionProductsCompleted(ObservableCollection<Product> products )
		{
			// Results that arrive before any node has been expanded are dropped.
			if ( expanded == null )
			{
				return;
			}

			// Removes the loading placeholder and any earlier children before the new product
			// nodes are added.
			expanded.Items.Clear();

			foreach ( var product in products )
			{
				TreeViewItem node;
				node = new TreeViewItem
				{
                    Header = Utils.GetProductNameVersion(new ProductSummaryDetail(){ ProductName = product.Title, ProductVersion = product.Version }),
					DataContext = product
				};

				// The tooltip repeats the name and version text used as the header.
				ToolTipService.SetToolTip( node, node.Header );
				if ( product.DALSALORProduct.HasValue )
				{
					// Only products whose DALSALORProduct value is 2 get a placeholder child and an
					// expand handler, which makes them expandable.
					if ( product.DALSALORProduct.Value == 2 )
					{
						// Has children, add child node
						node.Items.Add( new TreeViewItem { Header = StringResources.LoadingStatus } );

						// Setup expanded event
						node.Expanded += ItemExpanded;
					}
				}

				expanded.Items.Add( node );
			}
		}

		/// <summary>
		/// On failure the placeholder is removed and the node is left with no children.
		/// </summary>
		public void GetCollectionProductsError( Exception e )
		{
			if ( expanded == null )
			{
				return;
			}

			expanded.Items.Clear();
		}


		/// <summary>
		/// Nothing here needs validating, so OK is always accepted.
		/// </summary>
		public override bool OnOk()
		{
			return true;
		}
	}
}
