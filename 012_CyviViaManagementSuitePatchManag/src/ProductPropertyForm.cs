namespace CyviVia.ManagementSuite.PatchManagement
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.StyledForm;
    using CyviVia.ManagementSuite.WinConsole;
    using CyviVia.ManagementSuite.PatchManagement.ProductPropertyFormControls;
    using CyviVia.ManagementSuite.PatchBiz.XML;
    using CyviVia.ManagementSuite.WinConsole.Help;

	/// <summary>
	/// ProductPropertyForm.
	/// </summary>
	[System.ComponentModel.DesignerCategory( "Form" )]
	public class ProductPropertyForm : SaveableForm
	{
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonPrevItem;
        private System.Windows.Forms.Button buttonNextItem;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ToolTip toolTip1;
        private Panel controlPanel;
        private ImageList treeImages;
        private TreeView treeView;
        private string _captionFormatString;
        // Reference to the current patch being edited
        private PatchProductXML _productXML;
        private PatchProduct _product;
        private PatchProduct cloneParent;
        public bool Editable = false;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductPropertyForm));
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonPrevItem = new System.Windows.Forms.Button();
			this.buttonNextItem = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.treeView = new System.Windows.Forms.TreeView();
			this.controlPanel = new System.Windows.Forms.Panel();
			this.treeImages = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			this.maximizeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			// 
			// closeButton
			// 
			this.closeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.closeButton, "closeButton");
			// 
			// minimizeButton
			// 
			this.minimizeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonPrevItem
			// 
			resources.ApplyResources(this.buttonPrevItem, "buttonPrevItem");
			this.buttonPrevItem.Name = "buttonPrevItem";
			this.buttonPrevItem.Click += new System.EventHandler(this.buttonPrevItem_Click);
			// 
			// buttonNextItem
			// 
			resources.ApplyResources(this.buttonNextItem, "buttonNextItem");
			this.buttonNextItem.Name = "buttonNextItem";
			this.buttonNextItem.Click += new System.EventHandler(this.buttonNextItem_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click_1);
			// 
			// treeView
			// 
			resources.ApplyResources(this.treeView, "treeView");
			this.treeView.HideSelection = false;
			this.treeView.ItemHeight = 16;
			this.treeView.Name = "treeView";
			this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView.Nodes1")))});
			this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
			this.treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterExpand);
			this.treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeSelect);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			// 
			// controlPanel
			// 
			resources.ApplyResources(this.controlPanel, "controlPanel");
			this.controlPanel.Name = "controlPanel";
			// 
			// treeImages
			// 
			this.treeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImages.ImageStream")));
			this.treeImages.TransparentColor = System.Drawing.Color.Fuchsia;
			this.treeImages.Images.SetKeyName(0, "");
			this.treeImages.Images.SetKeyName(1, "");
			this.treeImages.Images.SetKeyName(2, "");
			this.treeImages.Images.SetKeyName(3, "");
			// 
			// ProductPropertyForm
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.controlPanel);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonNextItem);
			this.Controls.Add(this.buttonPrevItem);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.ForeColor = System.Drawing.Color.White;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProductPropertyForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.ProductPropertyForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProductPropertyForm_HelpRequested);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonHelp, 0);
			this.Controls.SetChildIndex(this.buttonPrevItem, 0);
			this.Controls.SetChildIndex(this.buttonNextItem, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.treeView, 0);
			this.Controls.SetChildIndex(this.controlPanel, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        private void CreateProductPropertyControls()
        {
            treeView.Nodes.Clear();

            ProductPropertyTreeNode node;
            
            // First the general information panel
            node = new ProductPropertyTreeNode(PatchResources.GetString("TreeNode.GeneralInformation"), new GeneralInfoControl(), controlPanel);
            treeView.Nodes.Add(node);

            // Then detection logic and its nodes
            node = new ProductPropertyTreeNode(PatchResources.GetString("TreeNode.DetectionLogic"), new DetectionLogicControl(), controlPanel);
            treeView.Nodes.Add(node);

            // Files
            ProductPropertyTreeNode childNode = new ProductPropertyTreeNode(PatchResources.GetString("TreeNode.Files"), new DetectByFilesControl(), controlPanel);
                                                                        
            node.Nodes.Add(childNode);

            // Registry
            childNode = new ProductPropertyTreeNode(PatchResources.GetString("TreeNode.RegistrySettings"), new DetectByRegKeyControl(), controlPanel);
            node.Nodes.Add(childNode);

            // Custom Script
            childNode = new ProductPropertyTreeNode(PatchResources.GetString("TreeNode.CustomScript"), new AdvancedControl(), controlPanel);
            node.Nodes.Add(childNode);

            // First expand everything
            treeView.ExpandAll();

        }
        #region Load Products

        private void ProductPropertyForm_Load(object sender, System.EventArgs e)
        {
            LoadData();

            // Passing false only checks whether a neighbour exists, without changing the
            // selection, so the buttons start in the right state.
            buttonNextItem.Enabled = (cloneParent.GetNextProduct(false)) != null;
            buttonPrevItem.Enabled = (cloneParent.GetPreviousProduct(false)) != null;

            treeView.SelectedNode = treeView.Nodes[0];
        }
		
		public ProductPropertyForm( PatchProduct p )
		{
            if (p.Custom)
            {
                Editable = true;
            }
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.NoResizeOnLoad = true;
            CreateProductPropertyControls();
            // Controls are told the edit state here, before any data is loaded; LoadData sets it
            // again from the product's Custom flag each time a product is shown.
            foreach (ProductPropertyControl control in controlPanel.Controls)
            {
                control.SetEditable(Editable);
            }
            
            //store a reference to the parent
            this.cloneParent = p;
            
            //if editable, then create a clone
			if(Editable)
            {
                // Custom products are edited on a clone so that cloneParent stays the unchanged
                // original; ProductHasChanged compares against it and SaveProductData swaps the
                // clone into the list view.
                p = (PatchProduct)p.Clone();
            }

            //store our working product
			_product = p;
			
            //get the XML for this product
            _productXML = new PatchProductXML(_product._data);

			// The designer caption holds a format string with one placeholder, which Initialize
			// fills with the product name; it is kept aside so each product shown can reuse it.
			_captionFormatString = this.Text;
			this.Text = "";
			
            // Do initialization
			Initialize();
		}
		
		private void Initialize()
		{
            Text = String.Format(_captionFormatString, _productXML.Name);
		}

		/// <summary>
		/// Load the properties from the specified object
		/// </summary>
		private void LoadData()
		{
            this.Editable = _product.Custom;
            
            foreach (ProductPropertyControl control in controlPanel.Controls)
			{
				control.LoadData(_productXML);
                control.SetEditable(Editable);
			}
			if (Editable)
                this.buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
            else
                this.buttonCancel.Text = PatchResources.GetString("ButtonText.Close");
            this.buttonOK.Visible = Editable;
		}

		private void ResetEditableStates( bool bState )
		{
			foreach (ProductPropertyControl control in controlPanel.Controls)
			{
				control.SetEditable(bState);
			}
		}

		/// <summary>
		/// Displays the selected node's previous sibling.
		/// </summary>
		private void ShowPreviousProduct()
		{
            buttonPrevItem.Enabled = false;

            // Passing true moves the list selection; the check with false below only looks ahead.
            // The button is disabled first so a second click cannot start another move while this
            // one runs.
            PatchProduct p = cloneParent.GetPreviousProduct(true);
            if (p != null) {
                // now we have something good to show, switch to the waitcursor
                Cursor saveCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                // A custom product is edited on a clone, as in the constructor, so cloneParent
                // stays the unchanged baseline.
                cloneParent  = p;
                _product = p.Custom ? (PatchProduct)p.Clone() : p;
                _productXML = new PatchProductXML(_product._data);
               
                Initialize();
                LoadData();

                // Be optimistic and set this here
                if (cloneParent.GetPreviousProduct(false) != null) {
                    buttonPrevItem.Enabled = true;
                }
                buttonNextItem.Enabled = true;

                // restore the cursor
                Cursor.Current = saveCursor;
            }
		}

		/// <summary>
		/// Displays the selected node's next sibling.
		/// </summary>
		private void ShowNextProduct()
	    {
            buttonNextItem.Enabled = false;
			
            PatchProduct p = cloneParent.GetNextProduct(true);

			if (p != null) {
                // now we have something good to show, switch to the waitcursor
                Cursor saveCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                cloneParent = p;
				_product = p.Custom ? (PatchProduct)p.Clone() : p;
                _productXML = new PatchProductXML(_product._data);

				Initialize();
				LoadData();

                // Be optimistic and set this here
                if (cloneParent.GetNextProduct(false) != null) {
                    buttonNextItem.Enabled = true;
                }
                buttonPrevItem.Enabled = true;

                // restore the cursor
                Cursor.Current = saveCursor;
			}
	    }


		// Capture online help event for form
		private void ProductPropertyForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Use current node from inner tree to determine the appropriate control which
			// should have a mapped help ID.
			ProductPropertyTreeNode selectedNode = treeView.SelectedNode as ProductPropertyTreeNode;				
			HelpApi.Help.ShowHelp(selectedNode == null? HelpIDs.PatchManagementDetection: selectedNode.Control.helpID);
		}
        
		/// <summary>
		/// Update the changed data in package from all controls
		/// </summary>
		private void UpdateData()
		{
			if (!Editable)
				return;
            Cursor saveCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // UpdateData for everything - our controls have to figure out what has changed
            foreach (ProductPropertyControl control in controlPanel.Controls)
			{
				control.UpdateData(false);
			}
            Cursor.Current = saveCursor;
		}

		/// <summary>Check if the existing product has changed and prompt for save</summary>
		/// <returns>false if the user clicks cancel on pending changes</returns>
		private bool SaveBeforeChanging()
		{
			if (!Editable)
				return true;
			
			UpdateData();
			
			// Passing true also counts controls whose edits are not yet committed into the XML,
			// not just differences from the baseline.
			if (ProductHasChanged(true))
			{
				DialogResult result = StyledMessageBox.Show(PatchResources.GetString("Prompt.SaveProductBeforeMoving"), 
					PatchResources.GetString("Caption.MovePrevNextProduct"), 
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				// Cancel aborts the move; No moves on and discards the edits; Yes moves only if
				// the save succeeds.
				if (result == DialogResult.Cancel)
					return false;
				if (result == DialogResult.Yes)
				{
					if (!SaveProductData())
						return false;
				}
			}
			return true;
		}
        #endregion
        #region UI events
		private void buttonPrevItem_Click(object sender, System.EventArgs e)
		{
			if (SaveBeforeChanging())
				ShowPreviousProduct();
		}

		private void buttonNextItem_Click(object sender, System.EventArgs e)
		{
			if (SaveBeforeChanging())
				ShowNextProduct();
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			// Use current node from inner tree to determine the appropriate control which
			// should have a mapped help ID.
			ProductPropertyTreeNode selectedNode = treeView.SelectedNode as ProductPropertyTreeNode;				
			HelpApi.Help.ShowHelp(selectedNode == null? HelpIDs.PatchManagementDetection: selectedNode.Control.helpID);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{

		}

        /// <summary>
        /// Recursively replace all text in all lables and buttons inside parent control
        /// with replaceWithThis where findThis is found.
        /// 
        /// This function is needed since ampersands usually get interpreted as accelerator 
        /// char prefix when used in label and button text.
        /// </summary>
        /// <param name="parent">Parent control to recurse into.</param>
        /// <param name="findThis">Text to find.  Case sensitive.</param>
        /// <param name="replaceWithThis">Text to replace with.</param>
        private void ReplaceTextInControls(Control parent, string findThis, string replaceWithThis)
        {            
            foreach (Control c in parent.Controls)
            {
                // Only labels and buttons are rewritten; other containers are searched
                // recursively, but text boxes and other inputs keep their user text untouched.
                if ((c as Label) != null || (c as Button) != null)
                   c.Text = c.Text.Replace(findThis, replaceWithThis);
                else
                    ReplaceTextInControls(c, findThis, replaceWithThis);
            }
        }

        private bool ProductHasChanged(bool includeChangesPending)
        {
            // Check if the GUI is having it's change tracking hairy panties in a bunch
            if (includeChangesPending)
            {
                foreach (ProductPropertyControl control in controlPanel.Controls)
                {
                    if (control.ChangesPending())
                        return true;
                }
            }

            // Otherwise compare to the original one to see if anything got changed.
            PatchProductXML origProduct = new PatchProductXML(cloneParent._data);
            return origProduct.Compare(_productXML) != PatchProductXML.EqualityState.Equal;
        }

        private bool SaveProductData()
		{
			if (!Editable)
				return true;

			// An empty name stops the save before any control commits pending changes or any
			// database write happens, so the user can fix it and press OK again.
			if (_productXML.Name == "")
			{
				StyledMessageBox.Show(PatchResources.GetString("MessageBox.PleaseSpecifyProductName"), 
					this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return false;
			}

            // The commit prompt is shown at most once, for the first control with pending changes,
            // and its answer applies to all later controls; Cancel aborts the whole save.
            bool firstTime = true;
            DialogResult dr = DialogResult.Yes;
			// Validate items before saving
			foreach (ProductPropertyControl control in controlPanel.Controls)
			{
                if (control.ChangesPending())
                {
                    if (firstTime)
                    {
                        dr = StyledMessageBox.Show(PatchResources.GetString("Prompt.CommitPatchChanges"),
                            this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        firstTime = false;

                    }

                    if (dr == DialogResult.Cancel)
                        return false;
                    if (dr == DialogResult.Yes)
                        control.UpdateData(true);
                }
			}

			// Check for duplicate stuff
			if (_product.ID == -1)
			{
				// Check for empty Prod_ID, the only reason we will ever overwrite blank is if they select an old unsaved
				// patch from WC session
				if (_product.Prod_ID == "")
				{
					StyledMessageBox.Show(PatchResources.GetString("Prompt.PleaseSpecifyVulID"), 
						PatchResources.GetString("Caption.SaveProduct"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return false;
				}

                PatchProduct existing = PatchProduct.Find(_product.Prod_ID);

				// If we are overriding, let it be iff it's custom
				if (existing != null)
				{
					// A duplicate that belongs to a built-in product is always refused; only a
					// custom one may be overwritten, and only after the user agrees.
					if (!existing.Custom)
					{
						StyledMessageBox.Show(String.Format(PatchResources.GetString("Message.Prod_IDNotUnique"),_product.Prod_ID), 
							PatchResources.GetString("Caption.DuplicateProductID"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
						return false;
					}
					DialogResult result = StyledMessageBox.Show(string.Format(PatchResources.GetString("Question.OverwriteProdInDB"),
						_product.Prod_ID), PatchResources.GetString("Caption.SaveProduct"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					if (result != DialogResult.Yes)
						return false;
				}
			}

			// The revision is bumped before SaveToDB, so a failed save still leaves the working
			// copy one revision higher; a retry bumps it again.
			_product.Revision += 1;
            if (!_productXML.SaveToDB(_productXML.ID))
			{
				return false;
			}
            // After a save the saved copy becomes the new comparison baseline, so
            // ProductHasChanged reports no change until the next edit. With no list view the
            // baseline stays the product passed in.
            if (cloneParent.ListView != null)
            {
                cloneParent.ListView.ReplaceItem(cloneParent, _product);
                cloneParent = _product;
            }

			return true;
        }
        #endregion
        private void buttonOK_Click_1(object sender, System.EventArgs e)
		{
			// Save data to package
			UpdateData();
		    // Read-only or unchanged products close as Cancel, so callers such as AddProduct and
		    // ShowProduct report false and nothing is saved or added.
		    if (!Editable || !ProductHasChanged(true))
			{
				this.DialogResult = DialogResult.Cancel;
				return;
			}
			if (!SaveProductData())
			{
				// Don't close on problems validating product
				this.DialogResult = DialogResult.None;
			}	
		}

        #region static helper functions

        /// <summary>
        /// Brings up the AddProduct Sheet dialog in "Add new" mode - which means that
		/// it's filled with default values and a new product will be created in DB if the user 
		/// answers "yes" to save.
        /// </summary>
        /// <param name="productList">The WinConsoleListView that we want to hand the new patch back to.</param>
		/// <returns>True if the new product was successfully created, otherwise false.</returns>
		public static bool AddProduct( WinConsoleListView productList )
		{
            PatchProduct product = PatchProduct.CreateCustomProduct();
            // Clearing ListView keeps SaveProductData from calling ReplaceItem on a product that
            // is not yet in any list; the new product is added to productList below only after the
            // dialog returns OK.
            product.ListView = null;
            ProductPropertyForm propertyForm = new ProductPropertyForm(product);
			if (DialogResult.OK == propertyForm.ShowDialog())
			{
                // Matching by Prod_ID text replaces the list entry when an existing custom product
                // was overwritten, so the list never shows the ID twice.
                ListViewItem found = productList.FindItemWithText(propertyForm._product.Prod_ID, false, 0, false);
                if (found != null)
                {
                    PatchProduct existing = ((WinConsoleListViewItem)found).TreeNode as PatchProduct;
                    productList.ReplaceItem(existing, propertyForm._product);
                }
                else
                {
                    productList.AddItem(propertyForm._product, false);
                }
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Brings up the AddProduct Sheet dialog in "edit" mode - which means that
		/// it's filled with the selected product's values and changes are saved to the DB
		/// if the user answers "yes" to save.
		/// </summary>
        /// <param name="productList">The WinConsoleListView that contains the patch that we are going to edit.</param>
		/// <returns>True if the product was successfully modified, otherwise false.</returns>
        public static bool EditProduct(WinConsoleListView productList)
		{
			// With no selection there is nothing to edit, and false is returned without opening
			// the dialog.
			if (productList.SelectedItems.Count == 0)
				return false;
			
			// Get the selected item from the list view and use that object as the prototype
            PatchProduct product = ((WinConsoleListViewItem)productList.SelectedItems[0]).TreeNode as PatchProduct;
            return ShowProduct(product);
		}

        public static bool ShowProduct(PatchProduct pp)
        {
            ProductPropertyForm propertyForm = new ProductPropertyForm(pp);
            if (DialogResult.OK == propertyForm.ShowDialog())
                return true;
            return false;
        }

        #endregion

        #region treeView events
        private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (e.Node == null)
                return;
            if (!(e.Node is ProductPropertyTreeNode))
                return;
            foreach (ProductPropertyControl ctl in controlPanel.Controls)
            {
                if (((ProductPropertyTreeNode)(e.Node)).Control == ctl)
                {
                    // Labels and buttons of the shown control get real ampersands back, while
                    // hidden controls have theirs swapped for a token, so a hidden control's text
                    // never carries an accelerator prefix. The swap must stay symmetric or text
                    // drifts on each selection.
                    ReplaceTextInControls(ctl, "$(AMPERSAND)", "&");
                    ctl.Show();
                    // Image index 0 marks the selected node, and BeforeSelect resets the previous
                    // node to image 3, so only one node shows as selected at a time.
                    e.Node.ImageIndex = 0;
                }
                else
                {
                    ctl.Hide();
                    ReplaceTextInControls(ctl, "&", "$(AMPERSAND)");
                }
                    
            }
        }

        private void treeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
        }

        private void treeView_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
        }

        private void treeView_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if (treeView.SelectedNode != null)
                treeView.SelectedNode.ImageIndex = 3;
        }
        #endregion
    }
}
