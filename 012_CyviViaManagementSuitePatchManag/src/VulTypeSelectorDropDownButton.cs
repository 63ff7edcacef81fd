/*
 * Shows a toolbar drop-down button for picking one vulnerability type, with an "all types" entry.
 * The constructor creates nine menu items, each with an image, a display text and a
 * VulnerabilityType tag. It then sorts them by text, keeps them in the public list `items` and
 * fills the drop-down from it. A click or a SelectDefinitionType call checks the matching item and
 * copies its text, image and tag onto the button, which starts on All. GetSelectedType reads the
 * tag back, falling back to All when none is set. ReadOnly clears and restores the drop-down from
 * `items` and hides the arrow while set.
 */
#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using System.Collections.Generic;
using CyviVia.ManagementSuite.Database;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class VulTypeSelectorDropDownButton : ToolStripDropDownButton
	{
		#region Dynamic data members

		private System.Windows.Forms.ToolStripMenuItem VulnerabilityType_AllTypes;
		private System.Windows.Forms.ToolStripMenuItem VulnerabilityType_AV;
		private System.Windows.Forms.ToolStripMenuItem VulnerabilityType_Blocker;
		private System.Windows.Forms.ToolStripMenuItem VulnerabilityType_Custom;
		private System.Windows.Forms.ToolStripMenuItem VulnerabilityType_Drivers;
		private System.Windows.Forms.ToolStripMenuItem VulnerabilityType_Update;
		private System.Windows.Forms.ToolStripMenuItem VulnerabilityType_Configuration;
		private System.Windows.Forms.ToolStripMenuItem VulnerabilityType_Software;
		private System.Windows.Forms.ToolStripMenuItem VulnerabilityType_Vulnerability;

        /// <summary>
        /// Public, so other code can read or change the master list. It ends up sorted by display
        /// text and is the source for refilling the drop-down and for matching selections.
        /// </summary>
        public List<ToolStripMenuItem> items;

		bool _readOnly = false;

		private System.ComponentModel.IContainer components;

		#endregion

        public VulTypeSelectorDropDownButton()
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

			VulnerabilityType_AllTypes = new System.Windows.Forms.ToolStripMenuItem();
			VulnerabilityType_AV = new System.Windows.Forms.ToolStripMenuItem();
			VulnerabilityType_Blocker = new System.Windows.Forms.ToolStripMenuItem();
			VulnerabilityType_Custom = new System.Windows.Forms.ToolStripMenuItem();
			VulnerabilityType_Drivers = new System.Windows.Forms.ToolStripMenuItem();
			VulnerabilityType_Update = new System.Windows.Forms.ToolStripMenuItem();
			VulnerabilityType_Configuration = new System.Windows.Forms.ToolStripMenuItem();
			VulnerabilityType_Software = new System.Windows.Forms.ToolStripMenuItem();
			VulnerabilityType_Vulnerability = new System.Windows.Forms.ToolStripMenuItem();

			//
			// VulnerabilityType_AllTypes
			//
			VulnerabilityType_AllTypes.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.LtaAllowedDevices;
			// Text is set here, before sorting, because the sort below orders items by this text.
			VulnerabilityType_AllTypes.Text = PatchBiz.Vulnerability.GetTypeAsString(VulnerabilityType.All);
			VulnerabilityType_AllTypes.Tag = VulnerabilityType.All;
			// The checkmark set here is reset anyway by the SelectDefinitionType(All) call at the
			// end of the constructor.
			VulnerabilityType_AllTypes.Checked = true;

			//
			// VulnerabilityType_AV
			//
			VulnerabilityType_AV.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.avUpdateRoot;
			VulnerabilityType_AV.Text = PatchBiz.Vulnerability.GetTypeAsString(VulnerabilityType.AvDefinition);
			VulnerabilityType_AV.Tag = VulnerabilityType.AvDefinition;

			//
			// VulnerabilityType_Blocker
			//
			VulnerabilityType_Blocker.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.ApplicationBlock;
			VulnerabilityType_Blocker.Text = PatchBiz.Vulnerability.GetTypeAsString(VulnerabilityType.Blocker);
			VulnerabilityType_Blocker.Tag = VulnerabilityType.Blocker;

			//
			// VulnerabilityType_Custom
			//
			VulnerabilityType_Custom.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.user_defined_vul;
			VulnerabilityType_Custom.Text = PatchBiz.Vulnerability.GetTypeAsString(VulnerabilityType.ApplicationDefinition);
			VulnerabilityType_Custom.Tag = VulnerabilityType.ApplicationDefinition;

			//
			// VulnerabilityType_Drivers
			//
			VulnerabilityType_Drivers.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.driverUpdate;
			VulnerabilityType_Drivers.Text = PatchBiz.Vulnerability.GetTypeAsString(VulnerabilityType.Driver);
			VulnerabilityType_Drivers.Tag = VulnerabilityType.Driver;

			//
			// VulnerabilityType_Update
			//
			VulnerabilityType_Update.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.PatchUpdate;
			VulnerabilityType_Update.Text = PatchBiz.Vulnerability.GetTypeAsString(VulnerabilityType.Patch);
			VulnerabilityType_Update.Tag = VulnerabilityType.Patch;

			//
			// VulnerabilityType_Configuration
			//
			VulnerabilityType_Configuration.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.PatchSecurity;
			VulnerabilityType_Configuration.Text = PatchBiz.Vulnerability.GetTypeAsString(VulnerabilityType.Configuration);
			VulnerabilityType_Configuration.Tag = VulnerabilityType.Configuration;

			//
			// VulnerabilityType_Software
			//
			VulnerabilityType_Software.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.softwareUpdate;
			VulnerabilityType_Software.Text = PatchBiz.Vulnerability.GetTypeAsString(VulnerabilityType.SoftwareUpdate);
			VulnerabilityType_Software.Tag = VulnerabilityType.SoftwareUpdate;

			//
			// VulnerabilityType_Vulnerability
			//
			VulnerabilityType_Vulnerability.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.vulnerability;
			VulnerabilityType_Vulnerability.Text = PatchBiz.Vulnerability.GetTypeAsString(VulnerabilityType.GenericVulnerability);
			VulnerabilityType_Vulnerability.Tag = VulnerabilityType.GenericVulnerability;

			items = new List<ToolStripMenuItem>() {
				VulnerabilityType_AllTypes,
				VulnerabilityType_AV, 
				VulnerabilityType_Blocker, 
				VulnerabilityType_Custom, 
				VulnerabilityType_Drivers, 
				VulnerabilityType_Update, 
				VulnerabilityType_Configuration, 
				VulnerabilityType_Software , 
				VulnerabilityType_Vulnerability };

			// Only image settings are applied here, since each item's text and tag were already
			// set individually.
			foreach (ToolStripMenuItem item in items)
			{
				item.ImageScaling = ToolStripItemImageScaling.None;
				item.ImageAlign = ContentAlignment.MiddleCenter;
				item.ImageTransparentColor = Color.Magenta;
			}

			// Sorts alphabetically by display text using a culture-sensitive String.Compare. The
			// menu order therefore depends on the strings GetTypeAsString returns and on the
			// current culture, so All is not necessarily first. List.Sort is not stable, so items
			// with equal texts may come out in any order.
			items.Sort(new CompareToolStripItems());

			// The drop-down shows the items in the sorted order.
			DropDownItems.AddRange(items.ToArray());
			Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.vulnerability;
			Name = "buttonDefinitionTypes";
			DropDownItemClicked += new ToolStripItemClickedEventHandler(VulTypeSelectorDropDownButton_DropDownItemClicked);

		    // This needs to come after the Image is set, or else it draws too much space for
		    // the image.
		    SelectDefinitionType(VulnerabilityType.All);
		}

		private void VulTypeSelectorDropDownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Goes through GetVulnerabilityTypeFromButton, so a clicked item without a
			// VulnerabilityType tag cannot be unboxed.
			SelectDefinitionType(GetVulnerabilityTypeFromButton(e.ClickedItem));
		}

		/// <summary>
		/// Casts without a range check; an integer that matches no item's tag checks nothing and
		/// leaves the button unchanged.
		/// </summary>
		public void SelectDefinitionType(int type)
		{
			SelectDefinitionType((VulnerabilityType)type);
		}
		public void SelectDefinitionType(VulnerabilityType type)
		{
            // ReadOnly may have emptied the drop-down, so the items list is searched for the
            // match; the drop-down is only refilled when the button is not read-only.
            if (!_readOnly && 0 == DropDownItems.Count)
            {
                DropDownItems.AddRange(items.ToArray());
            }

			// Compares each item's tag with the request. For example,
			// SelectDefinitionType(VulnerabilityType.Driver) checks the Driver item, copies its
			// text and image onto the button, sets Tag to Driver and unchecks the other eight.
			// With no match, every item is unchecked and the button keeps its old text, image and
			// Tag.
			foreach (ToolStripMenuItem item in items)
			{
				if(GetVulnerabilityTypeFromButton(item) == type)
				{
					this.Text = item.Text;
					this.Image = item.Image;
					item.Checked = true;
					Tag = item.Tag;
				}
				else
				{
					item.Checked = false;
				}
			}
		}

		/// <summary>
		/// The constructor always sets Tag through SelectDefinitionType(All), so the All fallback
		/// applies only if Tag has been cleared since.
		/// </summary>
		public VulnerabilityType GetSelectedType()
		{
            if (Tag != null)
            {
                return (VulnerabilityType)Tag;
            }
            return VulnerabilityType.All;
		}

		/// <summary>
		/// Unboxes the item's Tag. It needs a VulnerabilityType in Tag; a null or differently typed
		/// tag makes the unboxing throw.
		/// </summary>
		public static VulnerabilityType GetVulnerabilityTypeFromButton(ToolStripItem button)
		{
			return (VulnerabilityType)button.Tag;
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
                // so the sorted items are never added twice.
                if (value)
                {
                    DropDownItems.Clear();
                }
                else if (0 == this.DropDownItems.Count)
                {
                    DropDownItems.AddRange(items.ToArray());
                }
                _readOnly = value;
                // The arrow is visible only when the button is editable.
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

        /// <summary>
        /// Orders menu items by their Text using String.Compare, which compares with the current
        /// culture.
        /// </summary>
        internal class CompareToolStripItems : IComparer<ToolStripItem>
        {
            public int Compare(ToolStripItem x, ToolStripItem y)
            {
                return String.Compare(x.Text, y.Text);
            }
        }
    }
}
