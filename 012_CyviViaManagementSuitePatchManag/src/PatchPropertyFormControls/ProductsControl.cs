/*
 * Shows the product IDs a rule is tied to as a list of names, and lets the user change them with
 * ProductsPicker. LoadData fills the list from the loaded PatchXML, and Configure opens the picker
 * on that same PatchXML, refilling the list only when the picker returns OK. SetEditable turns
 * Configure on or off with the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// The affected-products page: the products the rule applies to, chosen with ProductsPicker.
	/// </summary>
	[DesignerCategory("UserControl")]
	public class ProductsControl : PatchPropertyControl
	{
		private Label labelDescription;
		private ListBox listProducts;
		private Button buttonConfigure;

		public ProductsControl()
		{
			labelDescription = new Label();
			listProducts = new ListBox();
			buttonConfigure = new Button();
			SuspendLayout();
			labelDescription.Location = new Point(0, 0);
			labelDescription.Size = new Size(420, 30);
			labelDescription.Text = PatchResources.GetString("TreeNode.AffectedProducts");
			listProducts.Location = new Point(0, 32);
			listProducts.Size = new Size(330, 200);
			buttonConfigure.Location = new Point(340, 32);
			buttonConfigure.Text = PatchResources.GetString("ButtonText.Configure");
			buttonConfigure.Click += buttonConfigure_Click;
			Controls.AddRange(new Control[] { labelDescription, listProducts, buttonConfigure });
			Name = "ProductsControl";
			Size = new Size(430, 260);
			ResumeLayout(false);
		}

		public override void SetEditable(bool editable)
		{
			base.SetEditable(editable);
			buttonConfigure.Enabled = editable;
		}

		public override void LoadData(PatchXML patchXML)
		{
			base.LoadData(patchXML);
			// ShowProducts runs after the base call and reads _patchXML.
			ShowProducts();
		}

		private void ShowProducts()
		{
			// Clearing first means a refill after the picker replaces the entries instead of
			// adding to them.
			listProducts.Items.Clear();
			// A rule with no product list shows an empty list.
			if (_patchXML.AssociatedProducts == null)
				return;
			foreach (string prodId in _patchXML.AssociatedProducts)
			{
				PatchProduct product = PatchProduct.Find(prodId);
				// An ID with no matching product is shown as the raw ID, so it stays visible in
				// the list.
				listProducts.Items.Add(product != null ? (object)product.Name : prodId);
			}
		}

		private void buttonConfigure_Click(object sender, EventArgs e)
		{
			// A dialog shown with ShowDialog is not disposed when it closes, so the using block
			// frees it.
			using (ProductsPicker picker = new ProductsPicker(_patchXML))
			{
				// Cancelling the picker leaves the list as it was.
				if (DialogResult.OK == picker.ShowDialog())
					ShowProducts();
			}
		}
	}
}
