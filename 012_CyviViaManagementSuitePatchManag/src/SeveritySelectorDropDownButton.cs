/*
 * Shows a toolbar drop-down button for picking one vulnerability severity from a fixed menu. The
 * constructor builds eight menu items, each tagged with a severity value and given an image and
 * display text, and keeps them in the master list `items`. A click or a call to SelectSeverity
 * checks the matching item and copies its text, image and tag onto the button, where
 * GetSelectedSeverity reads the tag back. ReadOnly empties the drop-down and hides its arrow, and
 * `items` is used to refill it later. RemoveAnyOption takes the Any entry out of both the menu and
 * the master list.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CyviVia.ManagementSuite.PatchBiz;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class SeveritySelectorDropDownButton : ToolStripDropDownButton
	{
		#region Dynamic data members

		private ToolStripMenuItem servicePackToolStripMenuItem;
		private ToolStripMenuItem criticalToolStripMenuItem;
		private ToolStripMenuItem importanthighToolStripMenuItem;
		private ToolStripMenuItem moderatemediumToolStripMenuItem;
		private ToolStripMenuItem lowToolStripMenuItem;
		private ToolStripMenuItem notApplicableToolStripMenuItem;
		private ToolStripMenuItem unknownToolStripMenuItem;
		/// <summary>
		/// Internal rather than private, so code in the same assembly can reach this item.
		/// RemoveAnyOption removes it from both the menu and the list.
		/// </summary>
		internal ToolStripMenuItem anyToolStripMenuItem;

		/// <summary>
		/// The master list of menu items; menu order is this list's order. It still holds every
		/// item while ReadOnly has cleared DropDownItems, so selection and refilling read from
		/// here.
		/// </summary>
		List<ToolStripMenuItem> items;
		bool _readOnly = false;

		private System.ComponentModel.IContainer components;

		#endregion

        public SeveritySelectorDropDownButton()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

		    // Allow the underline accelerator to work.
		    DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

		    // Bitmap won't be distorted.
		    ImageScaling = ToolStripItemImageScaling.None;
			
		    // Center the image too!
			ImageAlign = ContentAlignment.MiddleCenter;

			// Bitmaps are magenta.
			ImageTransparentColor = Color.Magenta;

			servicePackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			criticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			importanthighToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			moderatemediumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			lowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			notApplicableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			unknownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			anyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

			// servicePackToolStripMenuItem
			this.servicePackToolStripMenuItem.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.Sev_Service_Pack;
			// Every item's Tag holds its SeverityEnum value. The click handler, SelectSeverity and
			// GetSelectedSeverity all cast Tag back to SeverityEnum, so each item must carry one.
			this.servicePackToolStripMenuItem.Tag = Vulnerability.SeverityEnum.ServicePack;

			// criticalToolStripMenuItem
			this.criticalToolStripMenuItem.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.Sev_Critical;
			this.criticalToolStripMenuItem.Tag = Vulnerability.SeverityEnum.Critical;
			
			// importanthighToolStripMenuItem
			this.importanthighToolStripMenuItem.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.Sev_High;
			this.importanthighToolStripMenuItem.Tag = Vulnerability.SeverityEnum.HighImportance;

			// moderatemediumToolStripMenuItem
			this.moderatemediumToolStripMenuItem.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.Sev_Medium;
			this.moderatemediumToolStripMenuItem.Tag = Vulnerability.SeverityEnum.NormalImportance;

			// lowToolStripMenuItem
			this.lowToolStripMenuItem.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.Sev_Low;
			this.lowToolStripMenuItem.Tag = Vulnerability.SeverityEnum.LowImportance;

			// notApplicableToolStripMenuItem
			this.notApplicableToolStripMenuItem.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.Sev_Not_Applicable;
			this.notApplicableToolStripMenuItem.Tag = Vulnerability.SeverityEnum.NotApplicable;

			// unknownToolStripMenuItem
			this.unknownToolStripMenuItem.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.Sev_Unknown;
			this.unknownToolStripMenuItem.Tag = Vulnerability.SeverityEnum.Unknown;

			// anyToolStripMenuItem
			this.anyToolStripMenuItem.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.Sev_Any;
			this.anyToolStripMenuItem.Tag = Vulnerability.SeverityEnum.Any;

			items = new List<ToolStripMenuItem>() {
				servicePackToolStripMenuItem, 
				criticalToolStripMenuItem, 
				importanthighToolStripMenuItem, 
				moderatemediumToolStripMenuItem, 
				lowToolStripMenuItem, 
				notApplicableToolStripMenuItem, 
				unknownToolStripMenuItem,
				anyToolStripMenuItem
			};

			// Display text comes from the tag. For example, the Critical item gets the string
			// SeveritySelectorDropDownButton.SeverityAsString returns for
			// (int)SeverityEnum.Critical.
			foreach (ToolStripMenuItem item in items)
			{
				if (item.Tag != null)
					item.Text = Vulnerability.SeverityAsString((int)item.Tag);

				item.ImageScaling = ToolStripItemImageScaling.None;
				item.ImageAlign = ContentAlignment.MiddleCenter;
				item.ImageTransparentColor = Color.Magenta;
			}			

            // The list is not sorted, so the menu keeps the order of the list above, with Any
            // last.
            DropDownItems.AddRange(items.ToArray());

			Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.vulnerability;
			Name = "buttonSeverityTypes";
            DropDownItemClicked += new ToolStripItemClickedEventHandler(SeveritySelectorDropDownButton_DropDownItemClicked);


		    // This needs to come after the Image is set, or else it draws too much space for
		    // the image.
		    SelectSeverity(Vulnerability.SeverityEnum.Unknown);
		}

		/// <summary>
		/// The clicked item's Tag is unboxed straight to SeverityEnum, so every item in the
		/// drop-down must carry a severity tag.
		/// </summary>
		private void SeveritySelectorDropDownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			SelectSeverity((Vulnerability.SeverityEnum)e.ClickedItem.Tag);
		}

		/// <summary>
		/// Reads type.Value directly, so it needs a non-null argument. Unlike the enum overload, it
		/// does not map null to Any.
		/// </summary>
		internal void SelectSeverity(int? type)
		{
			SelectSeverity((Vulnerability.SeverityEnum)type.Value);
		}

		internal void SelectSeverity(Vulnerability.SeverityEnum? type)
		{
			// A null request selects Any.
			if(!type.HasValue) type = Vulnerability.SeverityEnum.Any;

			// An emptied drop-down is refilled unless ReadOnly; the loop below walks the master
			// list, so it still finds every item to check.
			if (!_readOnly && 0 == this.DropDownItems.Count)
				this.DropDownItems.AddRange(items.ToArray());

			// Only the item whose tag equals the request is checked, and all others are cleared.
			// For example, SelectSeverity(Critical) checks the Critical item, puts its text and
			// image on the button and sets Tag to Critical. If nothing matches, such as Any after
			// RemoveAnyOption, no item is checked and the button keeps its previous text, image
			// and Tag.
			foreach (ToolStripMenuItem item in items)
			{
				Vulnerability.SeverityEnum allowedType = (Vulnerability.SeverityEnum)item.Tag;

                if ((Vulnerability.SeverityEnum)((type)) == allowedType)
				{
					this.Text = item.Text;
					this.Image = item.Image;
					item.Checked = true;
					this.Tag = item.Tag;
				}
				else
				{
					item.Checked = false;
				}
			}
		}

		/// <summary>
		/// The constructor always ends by selecting Unknown, and that item is never removed, so Tag
		/// already holds a severity here.
		/// </summary>
		internal Vulnerability.SeverityEnum GetSelectedSeverity()
		{
			return (Vulnerability.SeverityEnum)Tag;
		}

		/// <summary>
		/// Only the menu and list change; if Any is currently selected, the button keeps showing it
		/// and Tag stays Any.
		/// </summary>
		internal void RemoveAnyOption()
		{
			DropDownItems.Remove(anyToolStripMenuItem);
			items.Remove(anyToolStripMenuItem);
		}

		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
                // Turning ReadOnly on empties the menu. Turning it off refills only an empty menu,
                // so items are never added twice.
                if (value)
                {
                    DropDownItems.Clear();
                }
                else if (0 == DropDownItems.Count)
                {
                    DropDownItems.AddRange(items.ToArray());
                }
				_readOnly = value;
                // The arrow is hidden exactly while the button is read-only.
                ShowDropDownArrow = !_readOnly;
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
    }
}
