/*
 * Models firewall exceptions, which are applications, ports, and services that group ports.
 * XmlSerializer maps them through string-typed wrapper properties written as attributes, while the
 * typed properties are ignored. Edit opens a dialog chosen by the item's type, and the Consume
 * overloads copy the dialog's values back. FirewallListViewItem shows one item as a list row and
 * redraws the name, scope text and check state after each edit. Its ValidateUniqueness methods
 * scan FirewallExceptionsPanel.ListViewItems for another item that already covers a path or port.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz;


namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	#region FirewallConstants
	class FirewallConstants
	{
		// WINSYS can be any of the following localized directories

		//Microsoft Windows XP Professional and Microsoft Windows 2000 (64-bit)
		//C:\WINDOWS\system32\Drivers

		//Microsoft Windows 2000 (32-bit)
		//C:\WINDOWS\System\Drivers

		public const string WinSysDir = "%WINSYS%";

		public const string WinDir = "%WINDOWS%";

		// %SYSTEMDRIVE%\Program Files
		public const string ProgramFilesDir = "%PROGRAMFILES%";

	}
	#endregion

	#region ScopeStruct
	/// <summary>
	/// Defines a firewall scope and provides additional support for a custom scope.
	/// </summary>
	public struct ScopeStruct
	{
		/// <summary>
		/// As a struct, ScopeStruct is copied on every assignment and property read. Changing the
		/// copy returned by FirewallItemXML.Scope therefore leaves the item unchanged; the whole
		/// value must be assigned back.
		/// </summary>
		private NET_FW_SCOPE scope;
		public string CustomScope;

		/// <summary>
		/// Gets or sets the <see cref="NET_FW_SCOPE" /> enumerations to define
		/// this object's scope. This value is represented by the <see cref="NET_FW_SCOPE" /> enum.
		/// </summary>
		public NET_FW_SCOPE Scope
		{
			get
			{
				return scope;
			}
			// Any scope other than CUSTOM clears CustomScope, so custom text survives only while
			// the scope is CUSTOM.
			set
			{
				scope = value;
				if (value != NET_FW_SCOPE.CUSTOM)
				{
					CustomScope = "";
				}
			}
		}

		/// <summary>
		/// Create a new Scope specification using a known firewall scope.
		/// </summary>
		/// <param name="scope"></param>
		public ScopeStruct(NET_FW_SCOPE scope)
		{
			this.scope = scope;
			CustomScope = "";
		}

		/// <summary>
		/// Create a new Scope specification using a custom firewall scope.
		/// </summary>
		/// <param name="customScope"></param>
		public ScopeStruct(string customScope)
		{
			scope = NET_FW_SCOPE.CUSTOM;
			CustomScope = customScope;
		}
	}
	#endregion

	#region FirewallItemXML
	/// <summary>
	/// Represents a firewall exception: an application, a port or a service with its ports.
	/// </summary>
	public class FirewallItemXML
	{
		/* Normal Settings */
		protected ScopeStruct scope;
		protected NET_FW_IP_PROTOCOL protocol;
		protected int port;
		protected string applicationPath;
		protected string name;
		protected bool cyvivia;
		/// <summary>
		/// The type decides which attributes are written, whether the item can be deleted, and
		/// which dialog Edit opens.
		/// </summary>
		protected FirewallItemType type;
		/// <summary>
		/// Set by CreateService or the SubItems setter, and null otherwise.
		/// </summary>
		protected FirewallItemXML[] subItems;
		
		protected bool enabled=true;
		protected  NET_FW_SERVICE_TYPE serviceType = NET_FW_SERVICE_TYPE.NONE;

		public FirewallItemXML(){}

		/// <summary>
		/// Returns the name of the item that covers the port and protocol, or null. Port items must
		/// match both values. A service matches when any of its sub items does and reports its own
		/// name: a service holding a TCP 445 sub item answers a 445/TCP query with the service's
		/// name. Application items never match.
		/// </summary>
		public string IsSamePort(int portNumber, NET_FW_IP_PROTOCOL protocol)
		{
			switch(type)
			{
				case FirewallItemType.BuiltInPort:
				case FirewallItemType.UserPort:
					if(portNumber == port && protocol == this.protocol)
					{
						return name;
					}
					break;
				case FirewallItemType.BuiltInService:
					if(SubItems != null)
					{
						foreach(FirewallItemXML item in SubItems)
						{
							if(item.IsSamePort(portNumber,protocol) != null)
							{
								return name;
							}
						}
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Compares paths case-insensitively through ToUpper and matches application items only.
		/// </summary>
		public string IsSameApplication(string applicationPath)
		{
			switch(type)
			{
				case FirewallItemType.UserApp:
				case FirewallItemType.BuiltInApp:
					if(applicationPath.ToUpper() == this.ApplicationPath.ToUpper())
					{
						return name;
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Returns whether or not the firewall item can be deleted, based on the type of exception that
		/// was added.
		/// </summary>
		[XmlIgnore()]
		public  bool CanDelete
		{
			get
			{
				// Only the user-created types UserApp and UserPort can be deleted.
				switch(type)
				{
					case FirewallItemType.UserApp:
					case FirewallItemType.UserPort:
						return true;
					default:
						return false;
				}
			}
		}
		[XmlIgnore()]
		public string ScopeColumnText
		{
			get
			{
				switch(scope.Scope)
				{
					case NET_FW_SCOPE.LOCAL_SUBNET:
						return PatchResources.GetString("Scope.Subnet");
					case NET_FW_SCOPE.ALL:
						return PatchResources.GetString("Scope.AllComputers");
					case NET_FW_SCOPE.CUSTOM:
						return PatchResources.GetString("Scope.Custom");
					default:
						return "";
				}
			}
		}
		#region Properties

		/// <summary>
		/// Gets the <see cref="NET_FW_IP_PROTOCOL" /> value to allow through this exception.
		/// </summary>
		[XmlIgnore()]
		public NET_FW_IP_PROTOCOL Protocol
		{
			get
			{
				return protocol;
			}
		}

		/// <summary>
		/// Gets the <see cref="ScopeStruct" /> that defines the subnets for which to allow traffic through this exception.
		/// </summary>
		[XmlIgnore()]
		public ScopeStruct Scope
		{
			get
			{
				return scope;
			}
		}

		[XmlIgnore()]
		public  bool BuiltIn
		{
			get
			{
				switch(type)
				{
					case FirewallItemType.BuiltInApp:
					case FirewallItemType.BuiltInPort:
					case FirewallItemType.BuiltInService:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether or not this exception is enabled. Setting the value also
		/// applies it to all sub items.
		/// </summary>
		[XmlIgnore()]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
				if(subItems != null)
				{
					foreach (FirewallItemXML e in subItems)
					{
						e.Enabled = value;
					}
				}
			}
		}
		#endregion




		public void EditScope()
		{
			ChangeScopeForm scopeForm = new ChangeScopeForm(scope);
			if(scopeForm.ShowDialog() == DialogResult.OK)
			{
				this.scope = scopeForm.Scope;
			}
		}

		/// <summary>
		/// Built-in ports may change only their scope, and services edit their ports. Applications
		/// and user ports reopen their add dialogs pre-filled from this item. Any exception is
		/// logged and rethrown.
		/// </summary>
		public void Edit()
		{
			try
			{
				switch(type)
				{
					case FirewallItemType.BuiltInPort:
						EditScope();
						break;
					case FirewallItemType.BuiltInService:
					{
						// The dialog works on built-in port copies of the sub items, so Cancel
						// leaves the real sub items untouched. On OK the dialog's items replace
						// the originals slot by slot.
						FirewallItemXML[] subItems = new FirewallItemXML[this.subItems.Length];
						for(int i=0;i<subItems.Length;++i)
						{
							subItems[i] = FirewallItemXML.CreatePort(this.subItems[i].name, this.subItems[i].port,this.subItems[i].protocol,this.subItems[i].scope,this.subItems[i].enabled,true);
						}
						EditServicePorts form = new EditServicePorts(subItems);
						if(form.ShowDialog() == DialogResult.OK)
						{
							for(int i=0;i<this.subItems.Length;++i)
							{
								this.subItems[i] = form.Items[i];
							}
						}
						break;
					}
					case FirewallItemType.BuiltInApp:
					case FirewallItemType.UserApp:
					{
						AddProgramForm form = new AddProgramForm(this);
						if(DialogResult.OK == form.ShowDialog())
						{
							Consume(form);
						}
						break;
					}
					case FirewallItemType.UserPort:
					{
						AddPortForm form = new AddPortForm(this);
						if(form.ShowDialog() == DialogResult.OK)
						{
							Consume(form);
						}
						break;
					}
				}
			}
			catch(Exception ex)
			{
				RollingLog.Log(ex.ToString());
				throw;
			}
		}
		
		/// <summary>
		/// The type is set to UserApp before Consume, because Consume derives the name only for
		/// items that are not built-in.
		/// </summary>
		public static FirewallItemXML CreateApplication(AddProgramForm form)
		{
			FirewallItemXML item = new FirewallItemXML();
			item.type = FirewallItemType.UserApp;
			item.Consume(form);
			return item;
		}

		public static FirewallItemXML CreatePort(AddPortForm form)
		{
			FirewallItemXML item = new FirewallItemXML();
			item.type = FirewallItemType.UserPort;
			item.Consume(form);
			return item;
		}

		public static FirewallItemXML CreateApplication(string appPath, string name, ScopeStruct scope, bool isBuiltIn)
		{
			FirewallItemXML addProgram = new FirewallItemXML();
			addProgram.ApplicationPath = appPath;
			addProgram.Name = name;
			addProgram.scope = scope;
			if(isBuiltIn)
			{
				addProgram.type = FirewallItemType.BuiltInApp;
			}
			else
			{
				addProgram.type = FirewallItemType.UserApp;
			}
			return addProgram;
		}

		public static FirewallItemXML CreatePort(string name, int portNumber, NET_FW_IP_PROTOCOL protocol, ScopeStruct scope, bool enabled, bool isBuiltIn)
		{
			FirewallItemXML addPort = new FirewallItemXML();
			addPort.port = portNumber;
			addPort.protocol = protocol;
			addPort.scope = scope;
			addPort.name = name;
			addPort.enabled = enabled;
			if(isBuiltIn)
			{
				addPort.type = FirewallItemType.BuiltInPort;
			}
			else
			{
				addPort.type = FirewallItemType.UserPort;
			}
			return addPort;
		}

		public static FirewallItemXML CreateService(string name, System.Collections.ArrayList subItems, NET_FW_SERVICE_TYPE serviceType)
		{
			return CreateService(name,(FirewallItemXML[])subItems.ToArray(typeof(FirewallItemXML)),serviceType);
		}
		/// <summary>
		/// The array is stored as given. The scope keeps its default value, and ScopeAsString
		/// leaves it out of the XML.
		/// </summary>
		public static FirewallItemXML CreateService(string name, FirewallItemXML[] subItems, NET_FW_SERVICE_TYPE serviceType)
		{
			FirewallItemXML service = new FirewallItemXML();
			service.subItems = subItems;
			service.name = name;
			service.type = FirewallItemType.BuiltInService;
			service.serviceType = serviceType;
			return service;
		}

		private void Consume(AddPortForm form)
		{
			protocol = form.Protocol;
			scope = form.Scope;
			name = form.FirewallItemName;
			port = form.Port;
		}

		/// <summary>
		/// Built-in applications keep their name. Others take the file name of the path, so a path
		/// ending in app.exe gives app.exe. A path ending in a separator has an empty file name, so
		/// the whole path becomes the name.
		/// </summary>
		private void Consume(AddProgramForm form)
		{
			applicationPath = form.ApplicationPath;
			if(!BuiltIn)
			{
				name = Path.GetFileName(form.ApplicationPath);
				if(name.Length == 0)
				{
					name = form.ApplicationPath;
				}
			}
			scope = form.Scope;
		}


		/* normal Data props */
		[XmlArray("SubItems")]
			[XmlArrayItem("SubItem", typeof(FirewallItemXML))]
			public FirewallItemXML[] SubItems
		{
			get
			{
				return subItems;
			}
			set
			{
				subItems = value;
			}
		}

		[XmlAttribute("Name")]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		[XmlAttribute("Type")]
		public string TypeAsString
		{
			get
			{
		        return type.ToString();
			}
			// Enum.Parse ignores case here, so any spelling of a type name is accepted, while an
			// unknown name throws.
			set
			{
				type = (FirewallItemType)Enum.Parse(typeof(FirewallItemType),value,true);
			}
		}

		[XmlAttribute("Port")]
		public string PortAsString
		{
			// A zero or negative port returns null, so XmlSerializer omits the attribute. A
			// missing or empty attribute reads back as 0, while non-numeric text throws.
			get
			{
				if(port <= 0)
					return null;
				else
					return port.ToString();
			}
			set
			{
				if(value == null || value == "")
				{
					port = 0;
				}
				else
				{
					port = Convert.ToInt32(value);
				}
			}
		}

		[XmlAttribute("Scope")]
		public string ScopeAsString
		{
			// Services return null, so no Scope attribute is written. Other items write the enum's
			// numeric value, which Enum.Parse accepts when reading.
			get
			{
				if(type == FirewallItemType.BuiltInService)
				{
					return null;
				}
				return ((int)scope.Scope).ToString();
			}
			// Goes through ScopeStruct.Scope, so reading a scope other than CUSTOM clears any
			// custom text already read for this item.
			set
			{
				scope.Scope = (NET_FW_SCOPE)Enum.Parse(typeof(NET_FW_SCOPE),value,true);
			}
		}

		[XmlAttribute("Protocol")]
		public string ProtocolAsString
		{
			get
			{
				switch(type)
				{
					case FirewallItemType.BuiltInService:
					case FirewallItemType.BuiltInApp:
					case FirewallItemType.UserApp:
						return null;
					default:
						return ((int)protocol).ToString();
				}
				
				
			}
			set
			{
				protocol = (NET_FW_IP_PROTOCOL)Enum.Parse(typeof(NET_FW_IP_PROTOCOL),value,true);
			}
		}

		[XmlAttribute("Custom")]
		public string CustomScope
		{
			// Empty custom text is written as no attribute, and reading turns null or empty into
			// an empty string.
			get
			{
				if(scope.CustomScope == null || scope.CustomScope == "")
					return null;
				return scope.CustomScope;
			}
			set
			{
				if(value == null || value == "")
				{
					scope.CustomScope = "";
				}
				else
				{
					scope.CustomScope = value;
				}
			}
		}

		[XmlAttribute("Path")]
		public string ApplicationPath
		{
			get
			{
				return applicationPath;
			}
			set
			{
				applicationPath = value;
			}
		}

		[XmlAttribute("Enabled")]
		public string EnabledAsString
		{
			get
			{
				return enabled.ToString();
			}
			// Sets the field without the Enabled cascade, so after reading XML each sub item keeps
			// its own Enabled attribute. bool.Parse ignores case and throws on any other text.
			set
			{
				enabled = bool.Parse(value);
			}
		}

		[XmlAttribute("Cyvivia")]
		public string CyviviaAsString
		{
			// Written only when true; a missing or empty attribute reads as false.
			get
			{
				return cyvivia ? cyvivia.ToString() : null;
			}
			set
			{
				if(value == null || value == "")
				{
					cyvivia = false;
				}
				else
				{
					cyvivia = bool.Parse(value);
				}
			}
		}



		[XmlAttribute("ServiceType")]
		public string ServiceTypeAsString
		{
			// NONE and TYPE_MAX are left out of the XML, and empty text reads back as NONE.
			get
			{
				if(serviceType == NET_FW_SERVICE_TYPE.NONE || serviceType == NET_FW_SERVICE_TYPE.TYPE_MAX)
				{
					return null;
				}
				return ((int)serviceType).ToString();
			}
			set
			{
				if(value == ""  || value == null)
				{
					serviceType = NET_FW_SERVICE_TYPE.NONE;
				}
				else
				{
					serviceType = (NET_FW_SERVICE_TYPE)Enum.Parse(typeof(NET_FW_SERVICE_TYPE),value,true);
				}
			}
		}
	}
	#endregion

	#region FirewallListViewItem
	/// <summary>
	/// List view row that shows a FirewallItemXML
	/// </summary>
	class FirewallListViewItem : ListViewItem
	{
		private FirewallItemXML firewallItem;

		public FirewallListViewItem(FirewallItemXML item) : base()
		{
			firewallItem = item;
			RefreshFromData();
		}

		

		public FirewallItemXML Item
		{
			get
			{
				return firewallItem;
			}
		}
		#region Methods
		/// <summary>
		/// Redraws the row after the dialog closes, whether or not it was accepted.
		/// </summary>
		public void Edit()
		{
			firewallItem.Edit();
			RefreshFromData();
		}

		public void EditScope()
		{
			firewallItem.EditScope();
			RefreshFromData();
		}

		/// <summary>
		/// Changes only the data; the row's check box stays as it is until RefreshFromData.
		/// </summary>
		public void SetEnabled(bool val)
		{
			firewallItem.Enabled = val;
		}

		/// <summary>
		/// Rebuilds the row: the name becomes the first column and the localized scope text the
		/// second. Setting Checked on a row already in a list raises that list's ItemCheck, and the
		/// configuration form's handler writes the same value back to Enabled.
		/// </summary>
		public void RefreshFromData()
		{
			this.SubItems.Clear();
			Text = firewallItem.Name;
			this.SubItems.Add(firewallItem.ScopeColumnText);
			Checked = firewallItem.Enabled;
		}
		#endregion


		#region Commands

		public bool CanDelete
		{
			get
			{
				return firewallItem.CanDelete;
			}
		}

		#endregion


		#region Validation


		/// <summary>
		/// Returns a localized error naming the first other item that already covers
		/// applicationPath. It returns an empty string when there is no clash or no rows list.
		/// FirewallItemXML does not override Equals, so editedItem is skipped by reference and an
		/// item under edit never clashes with itself; pass null when adding.
		/// </summary>
		public static string ValidateUniqueness(string applicationPath, FirewallItemXML editedItem)
		{
			if(FirewallExceptionsPanel.ListViewItems == null)
				return "";
			ListView.ListViewItemCollection lvItems = FirewallExceptionsPanel.ListViewItems;
			foreach(FirewallListViewItem item in lvItems)
			{
				if(editedItem == null || !item.Item.Equals(editedItem))
				{
					string name = item.Item.IsSameApplication(applicationPath);
					if(name != null)
					{
						return string.Format(PatchResources.GetString("Error.ThisApplicationAlreadyExists"), name);
					}
				}
			}
			return "";

		}

		/// <summary>
		/// Uses the same scan for a port and protocol. A service clashes when any of its ports
		/// matches, and the message names the service.
		/// </summary>
		public static string ValidateUniqueness(int portNumber, NET_FW_IP_PROTOCOL protocol, FirewallItemXML editedItem)
		{
			if(FirewallExceptionsPanel.ListViewItems == null)
				return "";
			ListView.ListViewItemCollection lvItems = FirewallExceptionsPanel.ListViewItems;
			foreach(FirewallListViewItem item in lvItems)
			{
				if(editedItem == null || !item.Item.Equals(editedItem))
				{
					string name = item.Item.IsSamePort(portNumber,protocol);
					if(name != null)
					{
						return string.Format(PatchResources.GetString("Error.ThisPortAlreadyExists"), name);
					}
				}
			}
			return "";
		}
		#endregion

	}

	#endregion
}
