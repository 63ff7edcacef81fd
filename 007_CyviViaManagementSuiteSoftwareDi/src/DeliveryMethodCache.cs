using System.Collections;
using CyviVia.ManagementSuite.Database;


namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	//Cache object for DeliveryMethodTypes object used by DeliveryMethod shortcuts.  Acts as a wrapper on DeliveryMethodTypes.
	public class DeliveryMethodCache
	{
		private ArrayList _multicast;
		private ArrayList _policy;
		private ArrayList _policySupportedPush;
		private ArrayList _push;

		/// <summary>
		/// Used only when a list is loaded; changing it does not clear lists already cached, so
		/// call ResetAll afterwards.
		/// </summary>
		private int _consoleUserId = 1;

		#region Constructor
		//Constructor cannot be called, use GetInstance()
		private DeliveryMethodCache()
		{
			ResetAll();
		}
		#endregion

		#region Public Members
		//Accessor for ConsoleUserId
		public int ConsoleUserId 
		{
			get { return _consoleUserId; }
			set { _consoleUserId = value; }
		}

		//Returns the current cache of Multicast Delivery Methods.
		public ArrayList Multicast 
		{
			// Loads with the All filter, meaning every owner (subject to rights), and keeps the
			// result until this property or ResetAll sets it back to null.
			get { return LoadIfNull(DELIVERY_METHODS.MULTICAST, ref _multicast);}
			set { _multicast = value;}
		}
		
		//Returns the current cache of Policy Delivery Methods.
		public ArrayList Policy 
		{
			get { return LoadIfNull(DELIVERY_METHODS.PULL, ref _policy);}
			set{_policy = value;}
		}
		
		//Returns the current cache of Policy Delivery Methods that support Push.
		public ArrayList PolicySupportedPush 
		{
			get { return LoadIfNull(DELIVERY_METHODS.PUSH_AND_PULL, ref _policySupportedPush);}
			set{_policySupportedPush = value;}
		}
		
		//Returns the current cache of Push Delivery Methods.
		public ArrayList Push 
		{
			get { return LoadIfNull(DELIVERY_METHODS.PUSH, ref _push);}
			set{_push = value;}
		}

		//Returns the current cache of DeliveryMethods of the given type.
		public ArrayList GetByType(DELIVERY_METHODS dmType)
		{
			// Any value not listed, including PUSH_AND_PULL, falls through to the push-and-pull
			// list.
			switch (dmType)
			{
				case DELIVERY_METHODS.MULTICAST:
					return Multicast;
				case DELIVERY_METHODS.PULL:
					return Policy;
				case DELIVERY_METHODS.PUSH:
					return Push;
				default:
					return PolicySupportedPush;
			}
		}

		//Resets the cache.
		public void ResetAll()
		{
			// Nulling the fields makes the next read of each property reload from the database.
			Multicast = null;
			Policy = null;
			PolicySupportedPush = null;
			Push = null;
		}

		//Provides an instance of the cache.
		public static DeliveryMethodCache GetInstance()
		{
			// Each call builds a new, empty cache, so separate callers never share loaded lists.
			return new DeliveryMethodCache(); 
		}

		#endregion

		#region Private Member Methods
		//Returns the list for the cache of the given type, creating it if it is null.
		public ArrayList LoadIfNull(DELIVERY_METHODS dmType, ref ArrayList list)
		{
			// Only a null list triggers a load; an empty list counts as loaded and is kept.
			if(list != null)
			{
				return list;
			}
			DeliveryMethodTypes methods = new DeliveryMethodTypes(DBCache.db.ConnectionString, dmType);
			methods.Filter = VIEW_FILTERS.All;
			methods.ConsoleUserIdn = ConsoleUserId;
			list = methods.GetMethods();
			return list;
		}
		#endregion
	}
}
