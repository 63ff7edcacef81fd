/*
 * Pairs each target-source kind with its localized display label. GetTypes builds one entry for
 * each of the five kinds, in a fixed order, so callers can present them as a list. Each label is
 * looked up once, in the constructor, through TargetTypeName.
 */
using System;
using System.Text;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TargetTypes
	{
		private string _name;
		private TARGET_TYPES _type;

		public static string TargetTypeName(TARGET_TYPES type)
		{
			switch (type)
			{
				case TARGET_TYPES.CLIPBOARD:
					return CyviVia.ManagementSuite.L10n.GetString("addItemsFromClipboardCheckBox.Text");
				case TARGET_TYPES.LADP_QUERY:
					return CyviVia.ManagementSuite.L10n.GetString("LDAPQuery");
				case TARGET_TYPES.QUERY:
					return CyviVia.ManagementSuite.L10n.GetString("Query");
				case TARGET_TYPES.TARGET_KART:
					return CyviVia.ManagementSuite.L10n.GetString("WebToolBar.AddFromTargetCart");
				case TARGET_TYPES.LDAP_KART:
					return CyviVia.ManagementSuite.L10n.GetString("WebToolBar.AddFromLDAPCart");
				// A kind with no mapped label gets an empty name instead of an error.
				default:
					return string.Empty;
			}
		}

		public string Name
		{
			get { return _name; }
		}

		public TARGET_TYPES Type
		{
			get { return _type; }
		}

		public static TargetTypes[] GetTypes()
		{
			TargetTypes[] types = new TargetTypes[]
			{
				new TargetTypes(TARGET_TYPES.CLIPBOARD),
				new TargetTypes(TARGET_TYPES.LADP_QUERY),
				new TargetTypes(TARGET_TYPES.QUERY),
				new TargetTypes(TARGET_TYPES.TARGET_KART),
				new TargetTypes(TARGET_TYPES.LDAP_KART),
            };
			return types;
		}

		public TargetTypes(TARGET_TYPES type)
		{
			_name = TargetTypeName(type);
			_type = type;
		}
	}
}
