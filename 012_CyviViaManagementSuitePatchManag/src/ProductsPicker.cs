/*
 * Lets the user choose which products are associated with a patch definition by moving them
 * between an available list and an associated list. On load, columns are added to both lists and
 * LoadProducts fills them: the available list comes from a product query, optionally limited to
 * the definition's platform file prefixes, and the associated list is seeded from the definition
 * only once. The Associate and Remove buttons move selected products between the lists, while Add,
 * Edit and Delete act on the available list. Pressing OK rewrites the definition's
 * AssociatedProducts from the associated list, so the definition is changed only on that path.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using VIBlend.Utilities;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Utilities;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Win32Api;
using CyviVia.ManagementSuite.PatchBiz.Utility;
using CyviVia.ManagementSuite.PatchBiz.XML;
using VulnerabilityType = CyviVia.ManagementSuite.Data.VulnerabilityType;
using System.Collections.Generic;

using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class ProductsPicker : StyledForm.StyledForm
	{
        private System.Windows.Forms.Button btnClose;
        private WinConsoleListView productsList;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button btnOK;

        private WinConsoleListView associatedProductsList;
        private System.Windows.Forms.Label AssociatedProductsLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnAssociate;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.CheckBox checkBoxFilterByAffectedPlatforms;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnDelete;
        private SearchBar searchBar;
        /// <summary>
        /// The patch definition being edited. Its AssociatedPlatforms drive the platform filter,
        /// and its AssociatedProducts are read on the first load and replaced when OK is pressed.
        /// </summary>
        private PatchXML _patchXML;
        /// <summary>
        /// Set by the first LoadProducts call. From then on, the associated list rather than the
        /// definition decides which products are kept out of the available list.
        /// </summary>
        private bool _associatedLoaded;

        public ProductsPicker(PatchXML patchXML)
        {
            _patchXML = patchXML;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            NoResizeOnLoad = true;
            
            productsList.SmallImageList = PatchForm.LoadViewImageList();
            associatedProductsList.SmallImageList = PatchForm.LoadViewImageList();

            // The search bar is given the available list's column collection and starts on column
            // 0. The list itself starts searching column 0 with empty criteria.
            searchBar.SearchColumnItems = productsList.Columns;
            searchBar.SearchColumnIndex = 0;

            productsList.DoSearch = true;
            productsList.SearchColumn = 0;
            productsList.SearchCriteria = "";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductsPicker));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.AssociatedProductsLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnAssociate = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.checkBoxFilterByAffectedPlatforms = new System.Windows.Forms.CheckBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.associatedProductsList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.productsList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.searchBar = new CyviVia.ManagementSuite.WinConsole.SearchBar();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHIDBEY;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHIDBEY;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHIDBEY;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnAddProducts_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            // 
            // AssociatedProductsLabel
            // 
            resources.ApplyResources(this.AssociatedProductsLabel, "AssociatedProductsLabel");
            this.AssociatedProductsLabel.Name = "AssociatedProductsLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnAssociate
            // 
            resources.ApplyResources(this.btnAssociate, "btnAssociate");
            this.btnAssociate.Name = "btnAssociate";
            this.btnAssociate.Click += new System.EventHandler(this.btnAssociate_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // checkBoxFilterByAffectedPlatforms
            // 
            resources.ApplyResources(this.checkBoxFilterByAffectedPlatforms, "checkBoxFilterByAffectedPlatforms");
            this.checkBoxFilterByAffectedPlatforms.Checked = true;
            this.checkBoxFilterByAffectedPlatforms.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFilterByAffectedPlatforms.Name = "checkBoxFilterByAffectedPlatforms";
            this.checkBoxFilterByAffectedPlatforms.CheckedChanged += new System.EventHandler(this.checkBoxFilterByAffectedPlatforms_CheckedChanged);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // associatedProductsList
            // 
            this.associatedProductsList.AcceptsKeyboardInput = true;
            this.associatedProductsList.AllowDrop = true;
            resources.ApplyResources(this.associatedProductsList, "associatedProductsList");
            this.associatedProductsList.CanDiscover = false;
            this.associatedProductsList.CanKeyboardPaste = true;
            this.associatedProductsList.ColumnSorting = true;
            this.associatedProductsList.DataMember = null;
            this.associatedProductsList.DataSource = null;
            this.associatedProductsList.DoSearch = false;
            this.associatedProductsList.FullRowSelect = true;
            this.associatedProductsList.HeaderImageList = null;
            this.associatedProductsList.HideContextMenu = false;
            this.associatedProductsList.HideSelection = false;
            this.associatedProductsList.IsAgentList = false;
            this.associatedProductsList.LabelEdit = true;
            this.associatedProductsList.Name = "associatedProductsList";
            this.associatedProductsList.SearchColumn = 0;
            this.associatedProductsList.SearchCriteria = null;
            this.associatedProductsList.ShowAllOnEmptySearch = true;
            this.associatedProductsList.ShowAllOnEmptySearchEnabled = true;
            this.associatedProductsList.SortAscending = true;
            this.associatedProductsList.SortColumn = 0;
            this.associatedProductsList.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.associatedProductsList.TreeView = null;
            this.associatedProductsList.UseCompatibleStateImageBehavior = false;
            this.associatedProductsList.View = System.Windows.Forms.View.Details;
            this.associatedProductsList.SelectedIndexChanged += new System.EventHandler(this.associatedProductsList_SelectedIndexChanged);
            // 
            // productsList
            // 
            this.productsList.AcceptsKeyboardInput = true;
            this.productsList.AllowDrop = true;
            resources.ApplyResources(this.productsList, "productsList");
            this.productsList.CanDiscover = false;
            this.productsList.CanKeyboardPaste = true;
            this.productsList.ColumnSorting = true;
            this.productsList.DataMember = null;
            this.productsList.DataSource = null;
            this.productsList.DoSearch = false;
            this.productsList.FullRowSelect = true;
            this.productsList.HeaderImageList = null;
            this.productsList.HideContextMenu = false;
            this.productsList.HideSelection = false;
            this.productsList.IsAgentList = false;
            this.productsList.LabelEdit = true;
            this.productsList.Name = "productsList";
            this.productsList.SearchColumn = 0;
            this.productsList.SearchCriteria = null;
            this.productsList.ShowAllOnEmptySearch = true;
            this.productsList.ShowAllOnEmptySearchEnabled = true;
            this.productsList.SortAscending = true;
            this.productsList.SortColumn = 0;
            this.productsList.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.productsList.TreeView = null;
            this.productsList.UseCompatibleStateImageBehavior = false;
            this.productsList.View = System.Windows.Forms.View.Details;
            this.productsList.SelectedIndexChanged += new System.EventHandler(this.productsList_SelectedIndexChanged);
            // 
            // searchBar
            // 
            resources.ApplyResources(this.searchBar, "searchBar");
            this.searchBar.EndDateTime = new System.DateTime(2007, 7, 11, 10, 0, 13, 31);
            this.searchBar.Name = "searchBar";
            this.searchBar.SearchColumnIndex = -1;
            this.searchBar.SearchText = "";
            this.searchBar.ShowColumnFilter = true;
            this.searchBar.ShowDateFilter = false;
            this.searchBar.StartDateTime = new System.DateTime(2007, 7, 11, 10, 0, 13, 31);
            this.searchBar.Search += new CyviVia.ManagementSuite.WinConsole.SearchEventHandler(this.searchBar_Search);
            // 
            // ProductsPicker
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.searchBar);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.checkBoxFilterByAffectedPlatforms);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAssociate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.AssociatedProductsLabel);
            this.Controls.Add(this.associatedProductsList);
            this.Controls.Add(this.productsList);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOK);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "ProductsPicker";
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHIDBEY;
            this.Load += new System.EventHandler(this.ProductsPicker_Load);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.Controls.SetChildIndex(this.productsList, 0);
            this.Controls.SetChildIndex(this.associatedProductsList, 0);
            this.Controls.SetChildIndex(this.AssociatedProductsLabel, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.btnAssociate, 0);
            this.Controls.SetChildIndex(this.btnRemove, 0);
            this.Controls.SetChildIndex(this.checkBoxFilterByAffectedPlatforms, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.btnEdit, 0);
            this.Controls.SetChildIndex(this.btnDelete, 0);
            this.Controls.SetChildIndex(this.searchBar, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Clears the definition's product IDs, then adds the Prod_ID of every row in the
		/// associated list, in list order. An empty associated list therefore leaves the definition
		/// with no associated products.
		/// </summary>
		private void btnAddProducts_Click(object sender, System.EventArgs e)
		{
            _patchXML.AssociatedProducts.Clear();
            foreach (WinConsoleListViewItem item in associatedProductsList.Items)
            {
                PatchProduct product;
                product = item.TreeNode as PatchProduct;
                _patchXML.AssociatedProducts.Add(product.Prod_ID);
            }
        }

        // 'products' holds product IDs, PatchProductXML objects or list view items
        private bool ArrayContainsProduct(System.Collections.ICollection products, string prod_id)
        {
            // Linear scan returning true on the first element whose product ID equals prod_id. The
            // element's type decides where the ID is read from.
            foreach (Object o in products)
            {
                string nextProduct_ID = "";
                if (o is string)
                {
                    nextProduct_ID = (string)o;
                }
                else if (o is PatchProductXML)
                {
                    nextProduct_ID = ((PatchProductXML)o).Prod_ID;
                }
                else if (o is WinConsoleListViewItem)
                {
                    PatchProduct patchProduct = ((WinConsoleListViewItem)o).TreeNode as PatchProduct;
                    if (patchProduct != null)
                    {
                        nextProduct_ID = patchProduct.Prod_ID;
                    }
                }
                else
                {
                    // Any element type other than the three handled above stops the scan with an
                    // exception instead of being skipped.
                    throw new Exception(String.Format("unexpected object type {0} in products array", o.GetType().ToString()));
                }
                if (nextProduct_ID == prod_id)
                    return true;
            }
            return false;
        }

        private void LoadProducts()
		{
			// The previous cursor is restored at the end of the method, after both lists are
			// filled.
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			ArrayList newDataSource = new ArrayList();
			string filter = "";
			ArrayList filterParms = new ArrayList();
			// When checked, the extra SQL joins vulnerability, patch, patch-to-platform and
			// platform rows and keeps platforms whose FilePrefix is in the definition's list. Each
			// "?" is a positional parameter matched by order to filterParms.
			if (checkBoxFilterByAffectedPlatforms.Checked)
			{
				filter += " AND v.Vulnerability_Idn = p.Vulnerability_Idn AND p2p.Patch_Idn = p.Patch_Idn AND p2p.Platform_Idn = platform.Platform_Idn ";
				filter += "AND platform.FilePrefix in (";
				if (_patchXML.AssociatedPlatforms != null)
				{
					foreach (string filePrefix in _patchXML.AssociatedPlatforms)
					{
						filter += "?,";
						filterParms.Add(filePrefix);
					}
				}
				// Trimming drops the comma after the last "?". With two platforms the text ends
				// "in (?,?) " and filterParms holds both prefixes in the same order as the
				// placeholders. With no platforms it ends "in (NULL) ", which matches nothing.
				filter = filter.TrimEnd(new char[] { ',' }) + (filterParms.Count == 0 ? "NULL" : "") + ") ";
			}
			// With the box unchecked, both the filter text and the parameter list are empty, so
			// the query is not limited by platform.
			ArrayList products = PatchProduct.GetPatchProducts(VulnerabilityType.PATCH, filter, filterParms, false);

            foreach (PatchProduct product in products)
			{
				// A product is offered only if it is neither saved on the definition (first load)
				// nor already in the associated list, so a reload never shows one product in both
				// lists.
				if (!((!_associatedLoaded && ArrayContainsProduct(_patchXML.AssociatedProducts, product.Prod_ID)) ||
					ArrayContainsProduct(associatedProductsList.Items, product.Prod_ID)))
				{
					newDataSource.Add(product);
				}
			}

			// Replaces the whole available list on every call, so toggling the filter or searching
			// rebuilds it from a fresh query.
			productsList.DataSource = newDataSource;

			// The associated list is seeded from the definition only on the first load. Later
			// reloads would otherwise overwrite products the user moved.
			if (!_associatedLoaded) // only want to do this once
			{
				_associatedLoaded = true;
				// Add in current associatiate products as well
				ArrayList associatedDataSource = new ArrayList();
				foreach (string prod_id in _patchXML.AssociatedProducts)
				{
					// IDs that PatchProduct.Find cannot resolve are left out of the associated
					// list. Because OK rebuilds the definition from that list, such IDs are
					// dropped from the definition when OK is pressed.
					PatchProduct product = PatchProduct.Find(prod_id);
					if (product != null)
					{
						associatedDataSource.Add(product);
					}
				}

				associatedProductsList.DataSource = associatedDataSource;
			}

			Cursor.Current = oldCursor;
		}

		/// <summary>
		/// Columns must be added to both lists before LoadProducts assigns data sources, so the
		/// rows have columns to fill.
		/// </summary>
		private void ProductsPicker_Load(object sender, System.EventArgs e)
		{
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			PatchProduct.AddColumns(productsList.Columns);
			PatchProduct.AddColumns(associatedProductsList.Columns);
			LoadProducts();
			Cursor.Current = oldCursor;

			checkBoxFilterByAffectedPlatforms.CheckedChanged += new EventHandler(checkBoxFilterByAffectedPlatforms_CheckedChanged);
		}

		private void btnAssociate_Click(object sender, System.EventArgs e)
		{
			if (productsList.SelectedIndices.Count == 0)
				return;
			// The first selected index is remembered so that, after the move, the row now at that
			// position in the available list is selected.
			int newSelectedIndex = productsList.SelectedIndices[0];

			// Move the selected items from the 'available' container to the 'associated' container
			ArrayList selectedTreeNodes = new ArrayList();
            // Copy the selected list view items into the arraylist first since the list gets modified later
            foreach (WinConsoleListViewItem listViewItem in productsList.SelectedItems)
            {
                // The selected items are copied into a separate list first because the loop below
                // removes rows from productsList, which changes its SelectedItems.
                selectedTreeNodes.Add(listViewItem.TreeNode as PatchProduct);
            }
			foreach (PatchProduct product in selectedTreeNodes)
			{
				// The product's ListView is pointed at the associated list before AddItem adds it
				// there and RemoveItem takes it out of the available list.
				product.ListView = associatedProductsList;
				associatedProductsList.AddItem(product, false);
				productsList.RemoveItem(product);
			}
			// Example: with 5 rows and index 4 moved, 4 rows remain, so Min(4, 3) selects the new
			// last row. If the list becomes empty, the result is -1 and nothing is selected.
			newSelectedIndex = Math.Min(newSelectedIndex, productsList.Items.Count-1);
			if (newSelectedIndex >= 0)
				productsList.Items[newSelectedIndex].Selected = true;
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (associatedProductsList.SelectedIndices.Count == 0)
				return;
			// Mirrors btnAssociate_Click in the opposite direction, including how the next
			// selection is chosen.
			int newSelectedIndex = associatedProductsList.SelectedIndices[0];

			// Move the selected items from the 'associated' container to the 'available' container
			ArrayList selectedTreeNodes = new ArrayList();
            // Copy the selected list view items into the arraylist first since the list gets modified later
            foreach (WinConsoleListViewItem listViewItem in associatedProductsList.SelectedItems)
            {
                // The selected items are copied first because the loop below removes rows from
                // associatedProductsList, which changes its SelectedItems.
                selectedTreeNodes.Add(listViewItem.TreeNode as PatchProduct);
            }
			foreach (PatchProduct product in selectedTreeNodes)
			{
				// The product's ListView is switched to the list it is being added to.
				product.ListView = productsList;
				productsList.AddItem(product, false);
				associatedProductsList.RemoveItem(product);
			}
			newSelectedIndex = Math.Min(newSelectedIndex, associatedProductsList.Items.Count-1);
			if (newSelectedIndex >= 0)
				associatedProductsList.Items[newSelectedIndex].Selected = true;
		}

		private void checkBoxFilterByAffectedPlatforms_CheckedChanged(object sender, System.EventArgs e)
		{
			LoadProducts();
		}

		private void associatedProductsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Remove is usable only while at least one associated row is selected.
			btnRemove.Enabled = associatedProductsList.SelectedIndices.Count > 0;
		}

		private void productsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Associate needs any selection. Edit and Delete follow the Custom flag of the first
			// selected product only, even when several rows are selected.
			if (productsList.SelectedIndices.Count > 0)
			{
				btnAssociate.Enabled = true;

				PatchProduct patchProduct = productsList.SelectedItems[0].TreeNode as PatchProduct;
				btnEdit.Enabled = patchProduct.Custom;
                btnDelete.Enabled = patchProduct.Custom;
			}
			else
			{
				btnAssociate.Enabled = false;
				btnEdit.Enabled = false;
				btnDelete.Enabled = false;
			}
		}
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// The add dialog is given the available list, so a new product appears among the
			// available products rather than the associated ones.
			ProductPropertyForm.AddProduct(productsList);	
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			ProductPropertyForm.EditProduct(productsList);	
		}

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Acts only on the first selected row. Delete is enabled only while a row is selected
            // and that product is custom.
            PatchProduct product = productsList.SelectedItems[0].TreeNode as PatchProduct;

            // The row is removed from the list only if the user confirms and OnDelete reports
            // success.
            if (product.AskDeleteSingle())
            {
                if (product.OnDelete())
                {
                    // Remove the item from the available products list.
                    productsList.RemoveItem(product);
                }
            }
        }

        /// <summary>
        /// Copies the chosen column and text from the search bar onto the available list, then
        /// reloads that list. The associated list is not searched.
        /// </summary>
        private void searchBar_Search(object sender, SearchEventArgs e)
        {
            productsList.DoSearch = true;
            productsList.SearchColumn = e.SearchColumnIndex;
            productsList.SearchCriteria = e.SearchText;

            LoadProducts();
        }
    }
}
