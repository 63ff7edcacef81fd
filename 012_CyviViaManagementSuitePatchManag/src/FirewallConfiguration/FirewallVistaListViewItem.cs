using System;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	/// <summary>
	/// The listview item for firewall configuration.
	/// </summary>
	class FirewallVistaListViewItem : ListViewItem
	{
		/// <summary>
		/// The wrapped data item. Checking a row writes through to this object, so the list and the
		/// item never hold separate enabled states.
		/// </summary>
		FirewallVistaItemXML firewallVistaItem;

		//---------------------------------------------------------------------------------------
		/// <summary>
		/// Constructs the FirewallVistaListViewItem.
		/// </summary>
		/// <param name="item">
		/// the firewallItem.</param>

		public FirewallVistaListViewItem(FirewallVistaItemXML item)
		{
			firewallVistaItem = item;
			RefreshFromData();
		}

		//---------------------------------------------------------------------------------------
		/// <summary>
		/// The Item associated with the listview item.
		/// </summary>
		public FirewallVistaItemXML Item
		{
			get { return firewallVistaItem; }
		}

		//---------------------------------------------------------------------------------------
		/// <summary>
		/// Used to update internal state when the item is checked.
		/// </summary>
		/// <param name="val"></param>
		public void SetEnabled(bool val)
		{
			firewallVistaItem.Enabled = val;
		}

		//---------------------------------------------------------------------------------------
		/// <summary>
		/// Updtes the display data based on the underlying data item.
		/// </summary>
		public void RefreshFromData()
		{
			// Clearing first stops repeated refreshes from appending another scope column each
			// time. Setting Text afterwards restores the first column.
			SubItems.Clear();
			Text = firewallVistaItem.Name;
			SubItems.Add(firewallVistaItem.ScopeColumnText);
			// Setting Checked here can raise the list view's check events, so handlers may run
			// during a refresh.
			Checked = firewallVistaItem.Enabled;
		}

		//---------------------------------------------------------------------------------------
		/// <summary>
		/// Indicates whether the firewallItem can be deleted or not.
		/// </summary>
		public bool CanDelete
		{
			get { return firewallVistaItem.CanDelete; }
		}
		
		//---------------------------------------------------------------------------------------
		/// <summary>
		/// Validates that the application path for a firewall list item is unique.
		/// </summary>
		/// <param name="applicationPath">
		/// the application path.</param>
		/// <param name="editedItem">
		/// the firewall item being edited.</param>
		/// <returns>
		/// An empty string if the application path is unique, otherwise an error
		/// string.</returns>

		public static string ValidateUniqueness(string applicationPath, FirewallItemXML editedItem)
		{
			// With no exceptions list loaded, every path counts as unique.
			if (FirewallExceptionsPanel.ListViewItems == null)
			{
				return "";
			}

			foreach (FirewallListViewItem firewallLVItem in FirewallExceptionsPanel.ListViewItems)
			{
				// The item being edited is skipped so it does not clash with its own current
				// value. A null editedItem means a new item, which is compared against every row.
				if (editedItem == null || !object.Equals(firewallLVItem.Item, editedItem))
				{
					// IsSameApplication returns the name of the clashing entry, or null when there
					// is no clash. The first clash found ends the search.
					string apName = firewallLVItem.Item.IsSameApplication(applicationPath);
					if (apName != null)
					{
                        return string.Format(PatchResources.GetString("Error.ThisApplicationAlreadyExists"), apName);
					}
				}
			}
			return "";
		}

		//---------------------------------------------------------------------------------------
		/// <summary>
		/// Validates that the port / protocol for the firewall list item is unique.
		/// </summary>
		/// <param name="portNumber">
		/// the port number.</param>
		/// <param name="protocol">
		/// the protocol type.</param>
		/// <param name="editedItem">
		/// the firewall item being edited.</param>
		/// <returns>
		/// An empty string if the port / protocol is unique, otherwise an error
		/// string.</returns>

		public static string ValidateUniqueness(int portNumber, NET_FW_IP_PROTOCOL protocol, FirewallItemXML editedItem)
		{
			if (FirewallExceptionsPanel.ListViewItems == null)
			{
				return "";
			}

			foreach (FirewallListViewItem firewallLVItem in FirewallExceptionsPanel.ListViewItems)
			{
				// As with the path check, the edited item is excluded and the first matching port
				// and protocol wins.
				if (editedItem == null || !object.Equals(firewallLVItem.Item, editedItem))
				{
					string apName = firewallLVItem.Item.IsSamePort(portNumber, protocol);
					if (apName != null)
					{
                        return string.Format(PatchResources.GetString("Error.ThisPortAlreadyExists"), apName);
					}
				}
			}
			return "";
		}
	}
}
