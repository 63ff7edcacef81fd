/*
 * Represents one delivery-method category (push, pull, push-and-pull or multicast) and loads the
 * delivery methods that belong to it. Static helpers map a category to its localized name, XML
 * file name and property-sheet title, and build arrays of category objects for the full,
 * server-manager or policy sets. An instance stores only its category and a cached list; setting
 * Filter or ConsoleUserIdn, or calling Refresh, marks the list stale so the next GetMethods call
 * queries again. GetMethods wraps each loaded dictionary in a DeliveryMethod. A static upgrade
 * routine moves rows from the old method table into EDeliveryMethod records and repoints tasks to
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Collections.Specialized;
using System.Linq;
using CyviVia.HelperUtils.Utilities;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.AgentBehavior;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.UserManagement.Business;


namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Instances compare by localized Name, so sorted arrays follow the display text of the current
	/// language.
	/// </summary>
	public class DeliveryMethodTypes : IComparable
	{
		/// <summary>
		/// Categories returned by GetTypes when not in server-manager mode; unsorted results keep
		/// this order.
		/// </summary>
		protected static DELIVERY_METHODS[] _managementSuiteDeliveryMethods = {DELIVERY_METHODS.PUSH_AND_PULL, DELIVERY_METHODS.PULL,
																DELIVERY_METHODS.PUSH, DELIVERY_METHODS.MULTICAST};
		protected static DELIVERY_METHODS[] _serverManagerDeliveryMethods = {DELIVERY_METHODS.PUSH};
		protected static DELIVERY_METHODS[] _policyTypes = { DELIVERY_METHODS.PULL, DELIVERY_METHODS.PUSH_AND_PULL };

		private DELIVERY_METHODS _type;
		private VIEW_FILTERS _filter;
		private int _consoleUserIdn;
		/// <summary>
		/// Cached query result, filled by LoadIfNeeded; null before the first load and after a
		/// failed one.
		/// </summary>
		private List<HybridDictionary> _methods;
		private MethodTable _methodTable;

		/// <summary>
		/// Any argument that is not a DeliveryMethodTypes, null included, raises ArgumentException.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is DeliveryMethodTypes)
			{
				DeliveryMethodTypes oDeliveryMethodType = (DeliveryMethodTypes)obj;
				return this.Name.CompareTo(oDeliveryMethodType.Name);
			}
			else
				throw new ArgumentException("object is not a DeliveryMethodTypes class");
		}

		/// <summary>
		/// Values outside the four known categories fall through to an empty string.
		/// </summary>
		public static string MethodTypeName(DELIVERY_METHODS type)
		{
			switch (type)
			{
				case DELIVERY_METHODS.MULTICAST:
					return L10n.GetString("DeliveryMethods.Multicast");
				case DELIVERY_METHODS.PUSH_AND_PULL:
					return L10n.GetString("DeliveryMethods.PushAndPull");
				case DELIVERY_METHODS.PUSH:
					return L10n.GetString("DeliveryMethods.Push");
				case DELIVERY_METHODS.PULL:
					return L10n.GetString("DeliveryMethods.Pull");

				default:
					break;
			}

			return "";
		}

		/// <summary>
		/// Unknown categories get an empty file name, as MethodTypeName does.
		/// </summary>
		public static string DeliveryMethodXMLFile(DELIVERY_METHODS type)
		{
			switch (type)
			{
				case DELIVERY_METHODS.MULTICAST:
					return "SWD.Method.Multicast.xml";
				case DELIVERY_METHODS.PUSH_AND_PULL:
					return "SWD.Method.PushPull.xml";
				case DELIVERY_METHODS.PUSH:
					return "SWD.Method.Push.xml";
				case DELIVERY_METHODS.PULL:
					return "SWD.Method.Pull.xml";
				default:
					break;
			}

			return "";
		}

		public string Name
		{
			get
			{
				return MethodTypeName(_type);
			}
		}

		public DELIVERY_METHODS Type
		{
			get
			{
				return _type;
			}
		}

		public VIEW_FILTERS Filter
		{
			get
			{
				return _filter;
			}
			set
			{
				_filter = value;
				_bReload = true;
			}
		}
		public int ConsoleUserIdn
		{
			get
			{
				return _consoleUserIdn;
			}
			set
			{
				_consoleUserIdn = value;
				_bReload = true;
			}
		}

		/// <summary>
		/// serverManager replaces the full set with the push-only set; it does not add to it.
		/// </summary>
		protected static DeliveryMethodTypes[] GetTypes(string connectionString, bool serverManager, bool sorted)
		{
			var delMethod = _managementSuiteDeliveryMethods;
			if (serverManager)
			{
				delMethod = _serverManagerDeliveryMethods;
			}
			return GetTypes(connectionString, delMethod, sorted);
		}

		protected static DeliveryMethodTypes[] GetTypes(string connectionString, DELIVERY_METHODS[] supportedMethods, bool sorted)
		{
			// Building an instance only stores the category, so producing this array runs no
			// database query.
			List<DeliveryMethodTypes> ret = supportedMethods.Select(method => new DeliveryMethodTypes(connectionString, method)).ToList();
			if (sorted)
			{
				// List.Sort uses CompareTo, so the order is by localized name.
				ret.Sort();
			}
			return ret.ToArray();
		}

		public static DeliveryMethodTypes[] GetTypes(string connectionString, bool serverManager)
		{
			return GetTypes(connectionString, serverManager, false);
		}

		public static DeliveryMethodTypes[] GetTypes(string connectionString)
		{
			return GetTypes(connectionString, false, false);
		}
		
		public static DeliveryMethodTypes[] GetTypesSorted(string connectionString, bool serverManager)
		{
			return GetTypes(connectionString, serverManager, true);
		}

		public static DeliveryMethodTypes[] GetTypesSorted(string connectionString)
		{
			return GetTypes(connectionString, false, true);
		}

		public static DeliveryMethodTypes[] GetPolicyTypes(string connectionString)
		{
			return GetTypes(connectionString, _policyTypes, true);
		}

		public static string MethodPropertySheetTitle(DELIVERY_METHODS type)
		{
			return string.Format(L10n.GetString("Method.Properties.TitleFormat"), MethodTypeName(type));
		}

		protected void CommonConstructor(string connectionString, DELIVERY_METHODS type)
		{
			_methodTable = new MethodTable();
			_type = type;
		}

		/// <summary>
		/// Starts true so the first GetMethods call always loads.
		/// </summary>
		private bool _bReload = true;

		public DeliveryMethodTypes(string connectionString, DELIVERY_METHODS type)
		{
			CommonConstructor(connectionString, type);
		}

		/// <summary>
		/// Rows from the old method table are converted one at a time; each is saved, then tasks,
		/// multicast options and the old row are updated in a fresh database connection.
		/// </summary>
		public static void UpgradeMethodsToBehaviors()
		{
			RollingLog.Log("UpgradeMethodsToBehaviors() called, perfoming upgrade...");
			List<HybridDictionary> methods = MethodTable.LoadMethodsFromOldMethodTable();
			foreach (HybridDictionary ht in methods)
			{											
				EDeliveryMethod method = new EDeliveryMethod();
				method.FromDictionary(ht);
				int oldMethodID = method.GetIntValue("DeliveryMethod_Idn", -1);
				int multicastID = method.GetIntValue("MulticastOptions_Idn", -1);
				// Only -1 (missing) or 0 counts as no multicast; any other value, including other
				// negatives, sets UseMulticast.
				if (multicastID == -1 || multicastID == 0) 
				{
					method.SetPair("UseMulticast", false);
				}
				else 
				{
					method.SetPair("UseMulticast", true);
				}

				int oldOwnerID = method.GetIntValue("ConsoleUser_Idn", -1);
				RollingLog.Log("Previous owner id for deliverymethod {0} was {1}", method.Name, oldOwnerID);
				//need to set the GUID here so we don't creat a non unique key for the DB
				Exportable exportable = Exportable.LoadFromDBByNameAndOwner(typeof(EDeliveryMethod), method.Name, method.OwnerIDAsInt);
				if (exportable != null)
				{
					method.Guid = exportable.Guid;
				}
				method.SaveToDB();
				using (CyviViaDatabase ldDatabase = CyviViaDatabase.GetFresh())
				{
					//set the old task to have -delvmethodId so we can do this all over again if this doesn't work, and doesn't screw up tasks that have already been upgraded.
					RollingLog.Log("Updating ld_task new method id {0} old method id {1}", method.ID, oldMethodID);
					// Tasks get the negated new id, so a later old method whose id equals this new
					// id cannot match them: old 5 and new 12 leaves tasks at -12, untouched by a
					// later WHERE DeliveryMethod_Idn = 12.
					ldDatabase.ExecuteNonQueryP("Update LD_TASK set DeliveryMethod_Idn = ? WHERE DeliveryMethod_Idn = ?", -method.ID, oldMethodID);
						
					if (multicastID > 0)
					{
						// Deletes happen only for positive ids, so the -1 and 0 defaults never
						// reach ExecuteDelete.
						ldDatabase.ExecuteDelete("MulticastOptions", multicastID);
					}
						
					if (oldMethodID > 0)
					{
						ldDatabase.ExecuteDelete("DeliveryMethod", oldMethodID);
					}
					RollingLog.Log("Updating the agentbehavior_idn {0} to be the previous owner {1} for method {2}...", method.ID, oldOwnerID, method.Name);
					// Writes the owner read before the save back onto the saved row.
					ldDatabase.ExecuteNonQueryP("Update AgentBehavior set ConsoleUser_Idn = ? where AgentBehavior_Idn = ?", new object[] { oldOwnerID, method.ID });
				}
			}

			using (CyviViaDatabase ldDatabase = CyviViaDatabase.GetFresh())
			{
				// Runs after every row is handled and flips the marks back, so -12 becomes 12.
				ldDatabase.ExecuteNonQuery("Update LD_TASK set DeliveryMethod_Idn = -DeliveryMethod_Idn WHERE DeliveryMethod_Idn < 0");
			}
		}
	
		//Loads the methods from the table with the given filter.
		private void LoadIfNeeded()
		{
			// A cached list is reused until Filter, ConsoleUserIdn or Refresh marks it stale.
			if (!_bReload)
				return;

			// Cleared before loading, so a failure leaves null and _bReload stays true, letting
			// the next call retry.
			_methods = null;

			try
			{
				// Unfiltered reads every method with no owner clause; My and User use
				// ConsoleUserIdn; Public uses owner 1; All passes -1, which drops the owner clause
				// but applies the rights check. Any filter value not listed leaves _methods null.
				switch(Filter)
				{
					case VIEW_FILTERS.Unfiltered:
						_methods = LoadMethodsFromAgentBehaviorTable(Type);
						_bReload = false;
						break;
					case VIEW_FILTERS.My:
					case VIEW_FILTERS.User:
						_methods = LoadMethodsFromAgentBehaviorTable(ConsoleUserIdn, Type);
						_bReload = false;
						break;
					case VIEW_FILTERS.Public:
						_methods = LoadMethodsFromAgentBehaviorTable(1, Type);
						_bReload = false;
						break;
					case VIEW_FILTERS.All:
						_methods = LoadMethodsFromAgentBehaviorTable(-1, Type);
						_bReload = false;
						break;
				}
			}
			catch(Exception e)
			{
				FriendlyExceptionThrower.Throw(e);
			}
		}

		/// <summary>
		/// Selects methods owned by any of the given users, then keeps only those of the requested
		/// category.
		/// </summary>
		public List<HybridDictionary> LoadMethodsFromAgentBehaviorTable(int[] userIdns, DELIVERY_METHODS type)
		{
			var ret = new List<HybridDictionary>();
			using (CyviViaDatabase db = CyviViaDatabase.GetFresh())
			{
				EDeliveryMethod behavior = new EDeliveryMethod(type);
				string select = behavior.SelectPrefix;
				select += "WHERE e.ConsoleUser_Idn in (";
				// One placeholder per id: ids {1, 7} give "in (?,?,".
				for (int i = 0; i < userIdns.Length; i++)
				{
					select += "?,";
				}
				// Removing the trailing comma makes "in (?,?", then closed by the next line.
				select = select.TrimEnd(',');
				select += ")";
				select += behavior.And_EnumerateFilter;

				// Parameter values follow the same order as the placeholders.
				object[] objects = new object[userIdns.Length];
				for (int i = 0; i < userIdns.Length; i++)
					objects[i] = userIdns[i];

				List<Exportable> methods = Exportable.LoadFromDBWithSQL(typeof(EDeliveryMethod), select, objects);

				foreach (EDeliveryMethod behavior1 in methods)
				{
					//This is to make sure these methods are actually for the rights type
					//that we have selected.  If we don't, we will switch contexts to the
					//management suite and try to open up, for instance, the push xml but
					//give it pull data.
					if (behavior1.GetIntValue("type", 0) == (int)type)
						ret.Add(behavior1.ToDictionary());
				}
			}

			return ret;
		}

		public List<HybridDictionary> LoadMethodsFromAgentBehaviorTable(int userIdn, DELIVERY_METHODS type)
		{
			var ret = new List<HybridDictionary>();
			EDeliveryMethod behavior = new EDeliveryMethod(type);
			string select;
			// -1 means no owner restriction, so the enumerate filter has to start the WHERE clause
			// instead of joining with AND.
			if (userIdn == -1)
				select = behavior.SelectPrefix + behavior.Where_EnumerateFilter;
			else
			{
				select = behavior.SelectPrefix + "WHERE e.consoleUser_Idn = ?";
				select += behavior.And_EnumerateFilter;
			}

			List<Exportable> methods = Exportable.LoadFromDBWithSQL(typeof(EDeliveryMethod), select, userIdn);
			// For -1 or 0, users without the checked right see only their own and public methods,
			// keyed by ConsoleUserIdn when it is positive.
			if(userIdn <= 0 && !ResolutionFactory.CheckRights(new DALSALORRights[] { default(DALSALORRights) }))
			{
				if (ConsoleUserIdn > 0)
				{
					methods = DBConsoleUser.GetMineAndPublic(methods, ConsoleUserIdn);
				}
				else
				{
					methods = DBConsoleUser.GetMineAndPublic(methods);
				}
			}

			foreach (EDeliveryMethod behavior1 in methods)
			{
				//This is to make sure these methods are actually for the rights type
				//that we have selected.  If we don't, we will switch contexts to the
				//management suite and try to open up, for instance, the push xml but
				//give it pull data.
				if(behavior1.GetIntValue("type", 0) == (int)type)
					ret.Add(behavior1.ToDictionary());
			}

			return ret;
		}


		//Get a list of methods
		public List<HybridDictionary> LoadMethodsFromAgentBehaviorTable(DELIVERY_METHODS type)
		{
			var ret = new List<HybridDictionary>();
			EDeliveryMethod behavior = new EDeliveryMethod(type);
			// No owner clause and no rights check here; only the category test below narrows the
			// result.
			var methods = behavior.EnumerateInDB();
			foreach (EDeliveryMethod method in methods)
			{
				if (method.GetIntValue("type", 0) == (int) type)
					ret.Add(method.ToDictionary());
			}

			return ret;
		}

		//Returns methods in the format of an array list of delivery methods.
		public ArrayList GetMethods()
		{
			// Always returns a new list, empty when nothing was loaded.
			ArrayList ret = new ArrayList();
			LoadIfNeeded();

			if (_methods != null)
			{
				foreach (HybridDictionary method in _methods)
				{
					// Each DeliveryMethod is built with the DBCache connection string, not one
					// passed to this object.
					ret.Add(new DeliveryMethod(DBCache.db.ConnectionString, method));
				}
			}

			return ret;
		}
	
		public override string ToString()
		{
			return this.Name;
		}

		public void Refresh()
		{
			// Does not clear the cache; the reload happens on the next GetMethods call.
			_bReload = true;
		}
	}
}
