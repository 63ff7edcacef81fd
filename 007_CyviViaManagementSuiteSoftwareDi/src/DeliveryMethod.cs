/*
 * Wraps one delivery-method record, an EDeliveryMethod whose named pairs hold almost every
 * setting, behind typed properties, defaults, validation and lookups. Constructors either seed
 * defaults for an unsaved method (id -1) or load a record and pass its pairs through
 * UnMarshallData. That step pulls the custom message timeout out of the pairs into two fields, an
 * amount and a unit. Every other property reads and writes the pairs directly, and Commit
 * validates, folds the timeout back into seconds and saves. Static finders walk the method list of
 * each delivery type and keep methods whose name matches and which the given user may see as
 * admin, owner or through public ownership.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using CyviVia.ManagementSuite.APM;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.RBA;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// DeliveryMethod business object.
	/// Delivery method holds the info about how the task is downloaded/installed.
	/// If a new task is created that has no delivery method we can create a default one
	/// based off the task type.
	/// This class should handle building the defaults, validation, and name/description storage.
	/// Non-message related attributes are on the EDeliveryMethod.
	/// </summary>
	public class DeliveryMethod : IDeliveryMethod
	{
		/// <summary>
		/// Backing record for nearly every setting; properties read and write named pairs in it, so
		/// MarshallData and the database see the same values. It is public, and the static finders
		/// and Clone reach into it directly on other instances.
		/// </summary>
		public EDeliveryMethod _eDeliveryMethod = new EDeliveryMethod();
		
        /// <summary>
        /// Kept across Clear and passed to NameHelper when building unique names; the copy
        /// constructor fills it through GetObjectData.
        /// </summary>
        public string _connectionString;
		protected TIMEOUT_PERIOD _snoozePeriod = TIMEOUT_PERIOD.HOURS;
		/// <summary>
		/// _timeoutPeriod and _timeout hold the custom message timeout outside the pair store as an
		/// amount in a unit. UnMarshallData fills them from the stored seconds and Commit writes
		/// them back, so between an edit and the next Commit the pair and these fields can
		/// disagree.
		/// </summary>
		private TIMEOUT_PERIOD _timeoutPeriod;
		private int _timeout;
		/// <summary>
		/// Byte limit applied by ValidateCustomMessage; it is separate from
		/// MethodTable.MaxCustomMessageLength, which MaxCustomMessageLength exposes.
		/// </summary>
		private const int CustomMessageMaxLength = 255;
		// Clear out this object back to default values.  Keep the connection string, since that will likely stay the same anyway.
		private void Clear()
		{
			// The store is emptied before seeding, so any key not set here or by
			// LoadBehaviorDefaults is absent and reads back as its getter's fallback, such as 75
			// for AllowedBandwidthLAN.
			_eDeliveryMethod.values.Clear();
			// Should be -1 anyway from the exportable clear

			_eDeliveryMethod.SetPair("DeliveryMethodIdn", -1);
			// Prompts and cancel are on, while user delay, offline install and task-based custom
			// messages start off.
			_eDeliveryMethod.SetPair( "AllowCancel", true );

			_eDeliveryMethod.SetPair( "AllowPreDownloadPopup", true );
			_eDeliveryMethod.SetPair( "AllowPreDeployPopup", true );
			_eDeliveryMethod.SetPair( "EnableTaskBasedCustomMessage", false );
			_eDeliveryMethod.SetPair( "AllowUserDelay", false );
			_eDeliveryMethod.SetPair( "AllowOfflineInstall", false );

			// The rest of these should be the same no matter what.
			_eDeliveryMethod.SetPair( "APMFrequency", (int)CyviVia.ManagementSuite.Data.APMAPI_FREQUENCY.ONCE );
			_eDeliveryMethod.SetPair( "APMPeriodicPeriod", 0 );
			_eDeliveryMethod.SetPair( "APMType", (int)CyviVia.ManagementSuite.Data.APMAPI_POLICY_TYPE.REQUIRED );
			_eDeliveryMethod.SetPair( "APMStartNow", false );
			_eDeliveryMethod.SetPair( "BandwidthOption", (int)BANDWIDTH.LOW );
            _eDeliveryMethod.SetPair( "ClientDowngrade", false );
            _eDeliveryMethod.SetPair( "CustomMessage", "" );

			// The timeout fields are set here rather than derived from the pairs, so a blank
			// method starts at 5 MINUTES, which Commit stores as 300 seconds.
			_timeoutPeriod = TIMEOUT_PERIOD.MINUTES;
            _eDeliveryMethod.LoadBehaviorDefaults();

			_timeout = 5;
		}

		//
		//  Marshall / Unmarshall functions
		//  It'd be nice if these happened in the Exportable, but there's no way for it to know how to interpret all of its fields.
		//  Marshall into a generic dictionary, and Unmarshall from same dictionary
		//
		public HybridDictionary MarshallData()
		{
			// The dictionary's CustomMessageTimeout is the seconds value from the last load or
			// Commit, not a pending change made through the CustomMessageTimeout property.
			return _eDeliveryMethod.ToDictionary();
		}
		
		/// <summary>
		/// Rebuilds the timeout fields from the stored seconds, choosing the largest unit that
		/// divides evenly: 7200 gives 2 HOURS, 300 gives 5 MINUTES and 90 gives 90 SECONDS.
		/// </summary>
		public void UnMarshallData( HybridDictionary methoddata )
		{
			// Save off what is on the object.
			// That way, we can extend the object externally and those items remain.
			HybridDictionary tempdata = methoddata;

			// This should clear out the existing data, and load up all of the stuff in the dictionary
			_eDeliveryMethod.FromDictionary( methoddata );

            // Defend against null for CustomMessageTimeOut
            //if delivery method CustomMessageTimeOut is empty, use the default of 300
            _timeout = _eDeliveryMethod.GetIntValue("CustomMessageTimeout", 300); 
			// A value of 0 or less skips unit selection. _timeout then keeps that raw number, and
			// _timeoutPeriod keeps whatever it held before, which is MINUTES after Clear.
			if( _timeout > 0 )
			{
				// Hours are tested before minutes because every multiple of 3600 is also a
				// multiple of 60; in the other order 7200 would become 120 MINUTES.
				if( _timeout % ( 60 * 60 ) == 0 )
				{
					_timeoutPeriod = TIMEOUT_PERIOD.HOURS;
					_timeout /= (60 * 60);
				}
				else if( _timeout % ( 60 ) == 0 )
				{
					_timeoutPeriod = TIMEOUT_PERIOD.MINUTES;
					_timeout /= 60;
				}
				else
				{
					_timeoutPeriod = TIMEOUT_PERIOD.SECONDS;
				}
			}
		}

        public override string ToString()
        {
            // Returns the name so lists and string concatenation show the method by name; this is
            // null when no name is set.
            return this.Name;
        }

		public bool SupportsMaxDistThreads()
		{
			// True only for PUSH and PUSH_AND_PULL types.
			return ( DELIVERY_METHODS.PUSH_AND_PULL == Type ) || ( DELIVERY_METHODS.PUSH == Type );
		}

		#region static finders
        //  STATIC FINDERS
        /// <summary>
        /// Finds all delivery methods by name, can pass null for name to ignore name and get all.
        /// </summary>
        /// <param name="name">Name of the delivery method.  Can be null</param>
        /// <returns>IDeliveryMethod[] containing all results</returns>
		public static IDeliveryMethod[] GetAllDeliveryMethodsByName( string name, int ownerId )
		{
			// Gathers matches from the method list of every delivery type into one array, in the
			// order GetTypes returns the types. A null or empty name matches every name, and each
			// match must still pass the admin, owner or public check for ownerId.
			var deliveryMethods = new ArrayList();

			var types = DeliveryMethodTypes.GetTypes( DBCache.db.ConnectionString );

			foreach(var methodTypes in types)
			{
				// The unfiltered view and the caller's id are both set on this type list before
				// GetMethods is called on it.
				methodTypes.Filter = VIEW_FILTERS.Unfiltered;
                methodTypes.ConsoleUserIdn = ownerId;
				var foundMethods = FindAllDeliveryMethodsByName(name, methodTypes.GetMethods(), ownerId);
				if ( foundMethods.Count > 0 )
				{
					deliveryMethods.AddRange( foundMethods );
				}
			}
			// Passing the element type gives a typed IDeliveryMethod[]; when nothing matches, the
			// result is an empty array, not null.
			return (IDeliveryMethod[])deliveryMethods.ToArray( typeof( IDeliveryMethod ) );
		}

		///  <summary>
		///  Get all occurrences of methods matching the name that the given owner may view.
		///  </summary>
		///  <param name="name">The name of the method you are looking for.</param>
		///  <param name="ownerId">The owner id of the method, that may or may not be you.</param>
		///  <param name="type">Type to retrieve, or -1 for all delivery methods.</param>
		///  <returns>An array of methods.</returns>
		public static IDeliveryMethod[] GetAllDeliveryMethodsByName( string name, DELIVERY_METHODS type, int ownerId )
		{
			// Same search as the overload above, limited to the method list of one type.
			DeliveryMethodTypes dmType = new DeliveryMethodTypes( DBCache.db.ConnectionString, type );
            dmType.ConsoleUserIdn = ownerId;
			dmType.Filter = VIEW_FILTERS.Unfiltered;
			return (IDeliveryMethod[])FindAllDeliveryMethodsByName(name, dmType.GetMethods(), ownerId).ToArray( typeof( IDeliveryMethod ) );
		}

		/// <summary>
		/// Shared by both GetAllDeliveryMethodsByName overloads. Each element is cast to
		/// DeliveryMethod by the foreach, so the list may hold only that type or null entries, and
		/// the match check rejects nulls.
		/// </summary>
		private static ArrayList FindAllDeliveryMethodsByName(string name, ArrayList methods, int ownerId)
		{
			var allMatches = new ArrayList();
			foreach ( DeliveryMethod method in methods )
			{
				if(IsDeliveryMethodMatchedOnNameAndOwner( method, name, ownerId))
				{
					allMatches.Add( method );
				}
			}
			return allMatches;
		}

		///  <summary>
		///  Find a method using an exact match, returns null if the match isn't found.
		///  </summary>
		///  <param name="name">The name of the method you are looking for.</param>
		///  <param name="ownerId">Filter finding the selected methods to this owner</param>
		///  <returns>One method if one was found, otherwise null.</returns>
		public static IDeliveryMethod GetDeliveryMethodByNameExactMatch(string name, int ownerId)
		{
			// Matches the whole name without regard to case, unlike the ContainsAll match in
			// GetDeliveryMethodByName, and returns the hit from the first type list that has one.
			try
			{
				//This is a hack.  We need to do this because we can't find a method by name for types other than task
				DeliveryMethodTypes[] types = DeliveryMethodTypes.GetTypes(DBCache.db.ConnectionString);

				foreach (DeliveryMethodTypes methodTypes in types)
				{
					//We also have to set the filter to unfiltered.
					methodTypes.Filter = VIEW_FILTERS.Unfiltered;
					methodTypes.ConsoleUserIdn = ownerId;
					// ToLower on both sides makes "Default" and "DEFAULT" equal; a null name
					// throws here and ends up in the catch below.
					IDeliveryMethod found = methodTypes.GetMethods().Cast<DeliveryMethod>().FirstOrDefault(dm => dm.Name.ToLower() == name.ToLower());
					if (found != null)
					{
						return found;
					}
				}
				return null;
			}
			catch (Exception e)
			{
				// Any failure, whether from the database or from a null name, is logged and
				// reported as not found.
				RollingLog.Log("DeliveryMethod.GetDeliveryMethodByNameExactMatch: Failed to find delivery method named " + name + ", error was: " + e.Message);
				return null;
			}
		}
		///  <summary>
		///  Finds a delivery method whose name contains the given value.  Name can be null to "not search" by name and return everything.
		///  Looks for a match for accessible items of all types.  Will not find new (not saved to DB) methods.  Public methods are displayed for everyone.
		///  </summary>
		///  <param name="name">The name of the method you are looking for.</param>
		///  <param name="ownerId">Filter finding the selected methods to this owner</param>
		///  <returns>One method if one was found, otherwise null.</returns>
		public static IDeliveryMethod GetDeliveryMethodByName(string name, int ownerId)
		{
			// Returns the first match across type lists, so when several methods match, the one
			// returned depends on type order and then list order.
			var types = DeliveryMethodTypes.GetTypes(DBCache.db.ConnectionString);
			foreach(var methodTypes in types)
			{
				methodTypes.Filter = VIEW_FILTERS.Unfiltered;
				methodTypes.ConsoleUserIdn = ownerId;
				var found = FindDeliveryMethod( name, methodTypes.GetMethods(), ownerId );
				if ( found != null )
				{
					return found;
				}
			}

			return null;
		}

		///  <summary>
		///  Finds a delivery method whose name contains the given value.  Name can be null to "not search" by name and return everything.
		///  Looks for a match for accessible items by type.  Will not find new (not saved to DB) methods.  Public methods are displayed for everyone.
		///  </summary>
		///  <param name="name">The name of the method you are looking for.</param>
		///  <param name="type">Type to retrieve, or -1 for all delivery methods.</param>
		///  <param name="ownerId">Filter finding the selected methods to this owner</param>
		///  <returns>One method if one was found, otherwise null.</returns>
		public static IDeliveryMethod GetDeliveryMethodByName( string name, DELIVERY_METHODS type, int ownerId )
		{
			// Unlike the all-types overload, this one does not set the filter or console user on
			// the type list before GetMethods.
			DeliveryMethodTypes dmType = new DeliveryMethodTypes( DBCache.db.ConnectionString, type );

			return FindDeliveryMethod( name, dmType.GetMethods(), ownerId );
		}

		private static IDeliveryMethod FindDeliveryMethod(string name,  ArrayList methods, int ownerId)
		{
			// Returns the first method in list order that passes the name and access test, or null
			// when none does.
			foreach ( DeliveryMethod method in methods )
			{
				if(IsDeliveryMethodMatchedOnNameAndOwner(method, name, ownerId))
				{
					return method;
				}
			}
			return null;
		}

		/// <summary>
		/// The name test comes first, then access. A null or empty name matches every method, and
		/// access is granted to admins, to the owner, and to anyone for methods owned by the public
		/// user id.
		/// </summary>
		private static bool IsDeliveryMethodMatchedOnNameAndOwner( DeliveryMethod method, string name, int ownerId)
		{
			if (method == null)
			{
				return false;
			}
			// A User is built for every method checked, so searching n methods constructs n User
			// objects for the same ownerId.
			var isAdminRights = new User(ownerId).HasAdminRights();
			// Either we have an admin, the owner, or a public method.
			if ( string.IsNullOrEmpty(name) || StringMatchHelper.ContainsAll(method.Name, name))
			{
				if(isAdminRights  || method._eDeliveryMethod.OwnerIDAsInt == ownerId || method._eDeliveryMethod.OwnerIDAsInt == (int)UserEnum.public_i)
				{
					return true;
				}
			}
			return false;
		}
		#endregion static finders

		/// <summary>
		/// These limits are read from MethodTable. The Name setter truncates to MaxNameLength
		/// characters, while ValidateName compares UTF-8 bytes against the same limit.
		/// </summary>
		public static int MaxNameLength
        {
            get
            {
                return MethodTable.MaxNameLength;
            }
        }
        public static int MaxCustomMessageLength
        {
            get
            {
                return MethodTable.MaxCustomMessageLength;
            }
        }
        

        public static int MaxDescriptionLength
        {
            get
            {
                return MethodTable.MaxDescriptionLength;
            }
        }

		#region object constructors
		private void CommonConstructor( string connectionString, int deliveryMethodIdn )
		{
			_connectionString = connectionString;
			// -1 means a new method: defaults are applied and nothing is read from the database.
			if ( -1 == deliveryMethodIdn )
			{
				Clear();
				return;
			}

			// Any other id must exist; a missing record throws DeliveryMethodNotFoundException
			// rather than leaving a blank object.
			var eDeliveryMethod = (EDeliveryMethod)EDeliveryMethod.LoadFromDB(typeof(EDeliveryMethod), deliveryMethodIdn);
			if(eDeliveryMethod == null)
				throw new DeliveryMethodNotFoundException();

			CommonConstructor( connectionString, eDeliveryMethod );
		}

		private void CommonConstructor( string connectionString, EDeliveryMethod eDeliveryMethod )
		{
			_connectionString = connectionString;
			_eDeliveryMethod = eDeliveryMethod;

			// The record is passed through its own dictionary so that UnMarshallData can derive
			// _timeout and _timeoutPeriod from the stored CustomMessageTimeout.
			HybridDictionary row = eDeliveryMethod.ToDictionary();
			UnMarshallData( row );
		}

		public DeliveryMethod( EDeliveryMethod eDeliveryMethod )
		{
			// Wraps a record that is already loaded, using the cached database connection string.
			CommonConstructor(DBCache.db.ConnectionString, eDeliveryMethod);
		}

        /// <summary>
        /// Creates a new blank delivery method
        /// </summary>
        public DeliveryMethod( string connectionString )
        {
            CommonConstructor( connectionString, -1 );
        }

        /// <summary>
        /// Loads a delivery method with the given id
        /// </summary>
        /// <param name="deliveryMethodIdn"></param>
        public DeliveryMethod( string connectionString, int deliveryMethodIdn )
        {
            CommonConstructor( connectionString, deliveryMethodIdn );
        }

		/// <summary>
		/// Loads by a delivery method with the given id.  This is the newly preferred method.
		/// </summary>
		/// <param name="deliveryMethodIdn"></param>
		public DeliveryMethod( int deliveryMethodIdn )
		{
			CommonConstructor( DBCache.db.ConnectionString, deliveryMethodIdn );
		}

        public DeliveryMethod( string connectionString, string name, int userId )
        {
			// Loads by name and owner; a missing record throws DeliveryMethodNotFoundException
			// before any field is set.
			EDeliveryMethod eDeliveryMethod = (EDeliveryMethod)EDeliveryMethod.LoadFromDBByNameAndOwner(typeof(EDeliveryMethod), name, userId);
			if(eDeliveryMethod == null)
				throw new DeliveryMethodNotFoundException();

            CommonConstructor( connectionString, eDeliveryMethod );
        }

        public DeliveryMethod( string connectionString, HybridDictionary row )
        {
            // Clear runs first, so _timeoutPeriod already holds MINUTES if the row's timeout is 0
            // or less and unit selection is skipped.
            CommonConstructor( connectionString, -1 );
            UnMarshallData( row );
        }

		public DeliveryMethod( DeliveryMethod source )
		{
			// Copies the source's marshalled dictionary into this instance's own EDeliveryMethod,
			// along with its connection string. The timeout comes from the source's stored seconds
			// pair, not its in-memory _timeout, and Clear never runs on this path, so a
			// non-positive stored timeout leaves _timeoutPeriod at the field's default.
			HybridDictionary methoddata = null;

			source.GetObjectData( ref _connectionString, out methoddata );

			this.UnMarshallData( methoddata );
		}
		#endregion object constructors

		public void SetServerDefaults()
		{
			// Presets for server targets: optional APM policy, public owner, no reboot, push
			// delivery and both discovery modes; assigning Type also updates BehaviorType.
			this.APMType = CyviVia.ManagementSuite.Data.APMAPI_POLICY_TYPE.OPTIONAL;
			this.ConsoleUserIdn = Convert.ToInt32( RBA.UserEnum.public_i );
			this.RebootOption = REBOOT_OPTIONS.NEVER;
			this.Type = DELIVERY_METHODS.PUSH;
			this.DiscoveryMethod = DiscoveryMethods.Both;
		}

		public bool IsServerManagerCompatible()
		{
			// The method counts as incompatible when either peer-only download or multicast is
			// turned on.
			bool serverManagerCompatible = true;
			if ( OnlyDownloadFromPeer || UseMulticast )
			{
				serverManagerCompatible = false;
			}

			return serverManagerCompatible;
		}

		#region serialization
		internal void GetObjectData(ref string connectionString, out HybridDictionary data)
		{
			// Hands the connection string and a marshalled dictionary to the copy constructor.
			connectionString = this._connectionString;

			data = MarshallData();
		}

		#endregion serialization


		/// <summary>
		/// Gets the id of the delivery method
		/// </summary>
		public int Id 
		{
			// An id of -1 marks a method not yet saved; Clone refuses to copy such a method and
			// gives its own copy -1.
			get{ return _eDeliveryMethod.ID; }
			set{ _eDeliveryMethod.ID = value; }
		}
		public string Guid
		{
			get { return _eDeliveryMethod.Guid; }
			set { _eDeliveryMethod.Guid = value; }
		}

        /// <summary>
        /// Gets the console user idn of the delivery method
        /// </summary>
        public int ConsoleUserIdn 
        {
            // Reads and writes the record's owner, which IsPublic and the finders' owner test
            // compare against.
            get { return _eDeliveryMethod.OwnerIDAsInt; }
            set { _eDeliveryMethod.OwnerID = value; }
        }


		public SyncEnabledEnum SyncEnabled
		{
			get { return _eDeliveryMethod.SyncEnabled; }
			set { _eDeliveryMethod.SyncEnabled = value; }
		}

		public bool IsDefault()
		{
			return _eDeliveryMethod.Default;
		}

		public bool IsPublic
		{
			// Public means the method is owned by the public user id, which the finders show to
			// every user.
			get{ return Convert.ToInt32( CyviVia.ManagementSuite.RBA.UserEnum.public_i ) == ConsoleUserIdn; }
		}

		public DELIVERY_METHODS Type
		{
			get { return (DELIVERY_METHODS) _eDeliveryMethod.GetIntValue( "Type" ); }
			set 
			{ 
				// BehaviorType is recomputed on every assignment so it follows Type; writing the
				// Type pair by any other route skips that step.
				_eDeliveryMethod.SetPair( "Type", (int) value );
				_eDeliveryMethod.BehaviorType = (int)EDeliveryMethod.MapMethodTypeToBehaviorType( value );
			}
		}
		public bool RunFromSource
		{
			get { return _eDeliveryMethod.GetBool( "RunFromSource" ); }
			set { _eDeliveryMethod.SetPair( "RunFromSource", value ); }
		}
		public void SetDefaultName()
		{
			// Applies the localized default name, then lets the record change it as needed to make
			// it unique.
			this.Name = L10n.GetString("DeliveryMethod.Default.Name");
			this._eDeliveryMethod.MakeNameUnique();
		}
        public string Name
        {
            get
            {
				return _eDeliveryMethod.Name;
            }
            set
            {
				// The name is assigned first and then cut to MaxNameLength characters; with a
				// limit of 10, "Default push method" would become "Default pu". The cut counts
				// UTF-16 characters, while ValidateName counts UTF-8 bytes, so a non-ASCII name
				// can still fail validation afterward.
				this._eDeliveryMethod.Name = value;

				//If the value is longer than the maximum we should truncate it so
				//that we don't get sql exceptions
                if (_eDeliveryMethod.Name != null && _eDeliveryMethod.Name.Length > MethodTable.MaxNameLength)
                {
                    _eDeliveryMethod.Name = _eDeliveryMethod.Name.Substring(0, MethodTable.MaxNameLength);
                }
            }
        }

		public string Description
        {
            get
            {
				return _eDeliveryMethod.GetValue("Description");
            }
            set
            {
				_eDeliveryMethod.SetPair( "Description", value );
            }
        }

		#region SourceHierarchyTab
		public BANDWIDTH BandwidthOption
		{
			// Enum settings are stored as int pairs and cast back on read; Clear seeds this one to
			// LOW.
			get { return (BANDWIDTH) (_eDeliveryMethod.GetIntValue("BandwidthOption")); }
			set { _eDeliveryMethod.SetPair("BandwidthOption", (int)value); }
		}
		public bool HideAllFeedback		
		{
			get { return _eDeliveryMethod.GetBool( "HideAllFeedback" ); }
			set { _eDeliveryMethod.SetPair( "HideAllFeedback", value ); }
		}
		public bool UseMulticast	
		{
			get { return _eDeliveryMethod.GetBool( "UseMulticast" ); }
			set { _eDeliveryMethod.SetPair( "UseMulticast", value ); }
		}

		public bool AllowCancel		
		{
			get { return _eDeliveryMethod.GetBool( "AllowCancel" ); }
			set 
			{
				_eDeliveryMethod.SetPair( "AllowCancel", value ); 
			}
		}


		public bool AllowPreDownloadPopup	
		{
			get { return _eDeliveryMethod.GetBool( "AllowPreDownloadPopup" ); }
			set { _eDeliveryMethod.SetPair( "AllowPreDownloadPopup", value ); }
		}
		public bool AllowPackagePreCache
		{
			get { return _eDeliveryMethod.GetBool("AllowPackagePreCache"); }
			set { _eDeliveryMethod.SetPair("AllowPackagePreCache", value); }
		}
		public bool AllowPreDeployPopup	
		{
			get { return _eDeliveryMethod.GetBool( "AllowPreDeployPopup" ); }
			set { _eDeliveryMethod.SetPair( "AllowPreDeployPopup", value ); }
		}
		public bool EnableTaskBasedCustomMessage
		{
			get { return _eDeliveryMethod.GetBool( "EnableTaskBasedCustomMessage" ); }
			set { _eDeliveryMethod.SetPair( "EnableTaskBasedCustomMessage", value ); }
		}
		public bool ShowFullUI				
		{
			get { return _eDeliveryMethod.GetBool( "ShowFullUI" ); }
			set { _eDeliveryMethod.SetPair( "ShowFullUI", value ); }
		}
		public bool OnlyDownloadFromPeer	
		{
			get { return _eDeliveryMethod.GetBool( "OnlyDownloadFromPeer" ); }
			set { _eDeliveryMethod.SetPair( "OnlyDownloadFromPeer", value ); }
		}
		public bool EnableLoggedOffUserInstall
		{
			// Reads as true when nothing is stored, unlike most booleans here, which pass no
			// fallback.
			get { return _eDeliveryMethod.GetBool( "EnableLoggedOffUserInstall", true ); }
			set { _eDeliveryMethod.SetPair( "EnableLoggedOffUserInstall", value ); }
		}

		#region HierarchyTab
		public bool AttemptPeer				
		{
			get { return _eDeliveryMethod.GetBool( "AttemptPeer" ); }
			set { _eDeliveryMethod.SetPair( "AttemptPeer", value ); }
		}
		public bool AttemptPreferredServer	
		{
			get { return _eDeliveryMethod.GetBool( "AttemptPreferredServer" ); }
			set { _eDeliveryMethod.SetPair( "AttemptPreferredServer", value ); }
		}
		public bool AllowSource				
		{
			get { return _eDeliveryMethod.GetBool( "AllowSource" ); }
			set { _eDeliveryMethod.SetPair( "AllowSource", value ); }
		}
		public bool DownloadFromSourceOnly
		{
			get { return _eDeliveryMethod.GetBool( "DownloadFromSourceOnly" ); }
			set { _eDeliveryMethod.SetPair( "DownloadFromSourceOnly", value ); }
		}

		public int AllowedBandwidthLAN
		{
			// Falls back to 75 for LAN and 25 for WAN when unset; both setters store any value
			// without a range check.
			get { return _eDeliveryMethod.GetIntValue( "AllowedBandwidthLAN", 75 ); }
			set { _eDeliveryMethod.SetPair( "AllowedBandwidthLAN", value ); }
		}
		public int AllowedBandwidthWAN
		{
			get { return _eDeliveryMethod.GetIntValue( "AllowedBandwidthWAN", 25 ); }
			set { _eDeliveryMethod.SetPair( "AllowedBandwidthWAN", value ); }
		}

		public bool UseDynamicBandwidth
		{
			get { return _eDeliveryMethod.GetBool( "UseDynamicBandwidth" ); }
			set { _eDeliveryMethod.SetPair( "UseDynamicBandwidth", value ); }
		}
		public int MinDynamicBandwidth
		{
			get { return _eDeliveryMethod.GetIntValue( "MinDynamicBandwidth", 50 ); }
			// Setters paired with an IntRange property pass the value through IntRange.Validate
			// before storing it; the getter falls back to 50.
			set { _eDeliveryMethod.SetPair( "MinDynamicBandwidth", IntRange.Validate( value, this.MinDynamicBandwidthRange ) ); }
		}
		public IntRange MinDynamicBandwidthRange
		{
			// A new IntRange is built on every read.
			get { return new IntRange( 50, 0, 1 ); }
		}

		#region AdvancedBandwidthTab
		public int PeerPacketDelay
		{
			get{ return _eDeliveryMethod.GetIntValue( "PeerPacketDelay", 0 ); }
			// Same pattern as MinDynamicBandwidth: validated on write and read as 0 when unset, as
			// is SourcePacketDelay.
			set{ _eDeliveryMethod.SetPair( "PeerPacketDelay", IntRange.Validate( value, this.PeerPacketDelayRange ) ); }
		}
		public IntRange PeerPacketDelayRange
		{
			get { return new IntRange( 1000, 0, 1 ); }
		}
		public int SourcePacketDelay
		{
			get{ return _eDeliveryMethod.GetIntValue( "SourcePacketDelay", 0 ); }
			set{ _eDeliveryMethod.SetPair( "SourcePacketDelay", IntRange.Validate( value, this.SourcePacketDelayRange ) ); }
		}
		public IntRange SourcePacketDelayRange
		{
			get { return new IntRange( 1000, 0, 1 ); }
		}
		#endregion AdvancedBandwidthTab
		#endregion HierarchyTab
		#endregion SourceHierarchyTab

		#region UserValidationTab
		public REBOOT_OPTIONS RebootOption
		{
			get { return (REBOOT_OPTIONS) _eDeliveryMethod.GetIntValue( "RebootOption" ); }
			set { _eDeliveryMethod.SetPair( "RebootOption", (int) value ); }
		}
		public bool DelayUntilLogin
		{
			get{ return _eDeliveryMethod.GetBool( "DelayUntilLogin" ); }
			set{ _eDeliveryMethod.SetPair( "DelayUntilLogin", value ); }
		}
		public bool AllowUserDelay
		{
			get { return _eDeliveryMethod.GetBool( "AllowUserDelay" ); }
			set { _eDeliveryMethod.SetPair( "AllowUserDelay", value ); }
		}
		public bool AllowOfflineInstall
		{
			get { return _eDeliveryMethod.GetBool( "AllowOfflineInstall" ); }
			set { _eDeliveryMethod.SetPair( "AllowOfflineInstall", value ); }
		}
		public bool UseCustomMessage
		{
			get { return _eDeliveryMethod.GetBool( "UseCustomMessage" ); }
			set { _eDeliveryMethod.SetPair( "UseCustomMessage", value ); }
		}
		public string CustomMessage
		{
			get { return _eDeliveryMethod.GetValue( "CustomMessage" ); }
			set { _eDeliveryMethod.SetPair( "CustomMessage", value ); }
		}
		/// <summary>
		/// The amount is in units of CustomMessageTimeoutPeriod, not seconds; the setter does no
		/// range check, and the value becomes seconds only in Commit or
		/// GetCustomMessageTimeoutInSeconds.
		/// </summary>
		public int CustomMessageTimeout
		{
			get { return _timeout; }
			set { _timeout = value; }
		}
		public TIMEOUT_PERIOD CustomMessageTimeoutPeriod
		{
			get
			{
				int throwAway = CustomMessageTimeout;
				return _timeoutPeriod;
			}
			set { _timeoutPeriod = value; }
		}

		/// <summary>
		/// Gives the allowed amount range for a unit: SECONDS uses a range built from 60 * 60 * 60
		/// (216000), MINUTES one built from 3600, and any other period, HOURS included, one built
		/// from 60.
		/// </summary>
		protected IntRange TimeoutRangeFromPeriod( TIMEOUT_PERIOD period )
		{
			if( (int) period == (int)TIMEOUT_PERIOD.SECONDS )
			{
				return new IntRange( 60 * 60 * 60, 1, 1 );
			}
			else if( period == TIMEOUT_PERIOD.MINUTES )
			{
				return new IntRange( 60 * 60, 1, 1 );
			}
			else
			{
				return new IntRange( 60, 1, 1 );
			}
		}
		public IntRange CustomMessageTimeoutRange
		{
			get
			{
				// This range depends on the current period, so set the period before checking a
				// timeout against it.
				return this.TimeoutRangeFromPeriod( _timeoutPeriod );
			}
		}

		/// <summary>
		/// Maximum source distribution threads on the policy server for this method.
		/// </summary>
		public int MaxDistThreads
		{
			get
			{
				// Reads as 0 when unset. The setter stores any value, leaving range checks to
				// ValidateMaxDistThreads during Commit.
				return _eDeliveryMethod.GetIntValue( "MaxDistThreads", 0 );
			}
			set
			{
				_eDeliveryMethod.SetPair( "MaxDistThreads", value );
			}
		}
		public IntRange MaxDistThreadsRange
		{
			get { return new IntRange( 240, 1, 1 ); }
		}
		#endregion UserValidationTab

		#region APM

		public APMAPI_POLICY_TYPE APMType
		{
			// APM enums are stored as ints; Clear seeds REQUIRED type, ONCE frequency, a period of
			// 0 and StartNow false.
			get { return (APMAPI_POLICY_TYPE) _eDeliveryMethod.GetIntValue( "APMType" ); }
			set { _eDeliveryMethod.SetPair( "APMType", (int) value ); }
		}
		public APMAPI_FREQUENCY APMFrequency
		{
			get { return (APMAPI_FREQUENCY) _eDeliveryMethod.GetIntValue( "APMFrequency" ); }
			set { _eDeliveryMethod.SetPair( "APMFrequency", (int) value ); }
		}

		public int APMPeriodicPeriod
		{
			get { return _eDeliveryMethod.GetIntValue( "APMPeriodicPeriod" ); }
			set { _eDeliveryMethod.SetPair( "APMPeriodicPeriod", value ); }
		}

		public bool APMStartNow
		{
			get{ return _eDeliveryMethod.GetBool( "APMStartNow" ); }
			set{ _eDeliveryMethod.SetPair( "APMStartNow", value ); }
		}

		/// <summary>
		/// Period lengths are in seconds: a day is 86400, a week 604800, and a month is a fixed 30
		/// days, 2592000, with no calendar logic.
		/// </summary>
		protected int APMPeriodOneMonth
		{
			get { return 30 * APMPeriodOneDay; }
		}
		protected int APMPeriodOneWeek
		{
			get { return 7 * APMPeriodOneDay; }
		}
		protected int APMPeriodOneDay
		{
			get{ return 24 * 60 * 60; }
		}
		#endregion

		#region Downgrade

		public bool OSDowngrade
		{
			get { return _eDeliveryMethod.GetBool( "OSDowngrade" ); }
			set { _eDeliveryMethod.SetPair( "OSDowngrade", value ); }
		}
		
        public bool ClientDowngrade
		{
			get { return _eDeliveryMethod.GetBool( "ClientDowngrade" ); }
			set { _eDeliveryMethod.SetPair( "ClientDowngrade", value ); }
		}
		#endregion Downgrade

		#region Discovery

		public DiscoveryMethods DiscoveryMethod
		{
			// Falls back to Both when unset, matching what SetServerDefaults assigns.
			get { return (DiscoveryMethods) _eDeliveryMethod.GetIntValue( "DiscoveryMethod", (int) DiscoveryMethods.Both ); }
			set { _eDeliveryMethod.SetPair( "DiscoveryMethod", (int) value ); }
		}
		
        public int DiscoveryRetries
		{
			get { return _eDeliveryMethod.GetIntValue( "DiscoveryRetries" ); }
			// Range-checked on write; the getter passes no fallback value.
			set { _eDeliveryMethod.SetPair( "DiscoveryRetries", IntRange.Validate( value, DiscoveryRetriesRange ) ); }
		}
		public IntRange DiscoveryRetriesRange
		{
			get { return new IntRange( 10, 1, 1 ); }
		}
		
        public int DiscoveryTimeout
		{
			get{ return _eDeliveryMethod.GetIntValue( "DiscoveryTimeout" ); }
			set{ _eDeliveryMethod.SetPair( "DiscoveryTimeout", IntRange.Validate( value, DiscoveryTimeoutRange ) ); }
		}

		public IntRange DiscoveryTimeoutRange
		{
			get { return new IntRange( 10000, 100, 1 ); }
		}

		public int DiscoverySubnetBroadcastTimeout
		{
			// Stored under the key SubnetBroadcastTimeout rather than the property name;
			// marshalled dictionaries carry that key.
			get { return _eDeliveryMethod.GetIntValue( "SubnetBroadcastTimeout" ); }
			set { _eDeliveryMethod.SetPair( "SubnetBroadcastTimeout", IntRange.Validate( value, DiscoverySubnetBroadcastTimeoutRange ) ); }
		}

		public IntRange DiscoverySubnetBroadcastTimeoutRange
		{
			get { return new IntRange( 10000, 100, 1 ); }
		}

		public bool IsSubnetBroadcastDisabled
		{
			get { return _eDeliveryMethod.GetBool( "IsSubnetBroadcastDisabled" ); }
			set { _eDeliveryMethod.SetPair( "IsSubnetBroadcastDisabled", value ); }
		}

		public bool IsDNSWINSLookupDisabled
		{
			get { return _eDeliveryMethod.GetBool( "IsDNSWINSLookupDisabled" ); }
			set { _eDeliveryMethod.SetPair( "IsDNSWINSLookupDisabled", value ); }
		}

		#endregion Discovery

		#region Multiple package support


		public bool SupportsMultiplePackages
		{
			get
			{
				// True for PULL, PUSH and PUSH_AND_PULL; every other type gives false.
				if ( DELIVERY_METHODS.PULL == Type || DELIVERY_METHODS.PUSH == Type || DELIVERY_METHODS.PUSH_AND_PULL == Type )
					return true;

				return false;
			}
		}

		#endregion Multiple package support

		#region Exportable details

		public string Owner
		{
			get { return _eDeliveryMethod.Owner; }
		}

		public string LastSavedBy
		{
			get { return _eDeliveryMethod.LastSavedBy; }
		}

		public string LastSavedDate
		{
			// DateTime.MinValue is taken as never saved and gives null; otherwise the date uses
			// the current culture's "G" general pattern.
			get { return (_eDeliveryMethod.LastSavedDate == DateTime.MinValue? null : _eDeliveryMethod.LastSavedDate.ToString("G", CultureInfo.CurrentCulture)); }
		}

		public string SourceCore
		{
			get { return _eDeliveryMethod.SourceCore; }
		}

		public int Revision
		{
			get { return _eDeliveryMethod.Revision; }
		}

		public string SyncEnabledAsString
		{
			get { return _eDeliveryMethod.SyncEnabledAsString; }
		}

		public Exportable ExportableItem
		{
			// Exposes the wrapped record itself, so changes made through it show up in this
			// object's properties.
			get { return _eDeliveryMethod; }
		}

		#endregion

		#region Reflector functions for APM



		public void SetPeriodicPeriodFromString( string interval )
		{
			// Compares against localized labels, so the string must be in the current UI language;
			// anything other than weekly or monthly, null included, sets one day.
			if( interval == L10n.GetString("Interval.Weekly") )
				this.APMPeriodicPeriod = this.APMPeriodOneWeek;
			else if( interval == L10n.GetString("Interval.Monthly") )
				this.APMPeriodicPeriod = this.APMPeriodOneMonth;
			else
				this.APMPeriodicPeriod = this.APMPeriodOneDay;
		}

		public bool IsSelectedPeriodicInterval( string interval )
		{

			// Daily and any unrecognized interval share one test. Any period that is not exactly a
			// week or a month counts as daily, so the seeded period of 0 selects Daily.
			Task.Interval intervalType = Task.StringIntervalToEnum( interval );
            switch (intervalType)
            {
                case Task.Interval.Daily:
                    {
                        return !(this.APMPeriodicPeriod == this.APMPeriodOneMonth) && !(this.APMPeriodicPeriod == this.APMPeriodOneWeek);
                    }
                case Task.Interval.Monthly:
                    {
                        return (this.APMPeriodicPeriod == this.APMPeriodOneMonth);
                    }
                case Task.Interval.Weekly:
                    {
                        return (this.APMPeriodicPeriod == this.APMPeriodOneWeek);
                    }
                default:
                    return !(this.APMPeriodicPeriod == this.APMPeriodOneMonth) && !(this.APMPeriodicPeriod == this.APMPeriodOneWeek);
            }
		
		}

		public int DeferralSnoozeTime
		{
			get
			{
				// The amount is in DeferralSnoozeTimePeriod units and falls back to 1, which is
				// one hour under the default HOURS period.
				return _eDeliveryMethod.GetIntValue( "DeferralSnoozeTime", 1 );
			}
			set
			{
				// Checked against the range of the current period, so set DeferralSnoozeTimePeriod
				// before DeferralSnoozeTime; otherwise the amount is judged by the old unit's
				// limits.
				_eDeliveryMethod.SetPair( "DeferralSnoozeTime", IntRange.Validate( value, DeferralSnoozeTimeRange ) );
			}
		}

		public IntRange DeferralSnoozeTimeRange
		{
			get
			{
				return TimeoutRangeFromPeriod( DeferralSnoozeTimePeriod );
			}
		}

		public TIMEOUT_PERIOD DeferralSnoozeTimePeriod
		{
			get
			{
				return (TIMEOUT_PERIOD)_eDeliveryMethod.GetIntValue("DeferralSnoozeTimePeriod", (int)TIMEOUT_PERIOD.HOURS );
			}
			set
			{
				_eDeliveryMethod.SetPair( "DeferralSnoozeTimePeriod", (int)value );
			}
		}


		public int GetDeferralSnoozeTimeInSeconds()
		{
			// For example, 2 with HOURS gives 7200 seconds.
			return this.TimeValueAndPeriodToSeconds( this.DeferralSnoozeTime, this.DeferralSnoozeTimePeriod );
		}

		public bool UnlimitedDeferrals
		{
			get
			{
				return _eDeliveryMethod.GetBool( "UnlimitedDeferrals" );
			}
			set
			{
				_eDeliveryMethod.SetPair( "UnlimitedDeferrals", value );
			}
		}
		public IntRange MaximumNumberOfDeferralsRange
		{
			get { return new IntRange( 100, 0, 1 ); }
		}
		public int MaximumNumberOfDeferrals
		{
			get
			{
				// Falls back to 3 when unset; writes are checked against
				// MaximumNumberOfDeferralsRange.
				return _eDeliveryMethod.GetIntValue( "MaximumNumberOfDeferrals", 3 );
			}
			set
			{
				_eDeliveryMethod.SetPair( "MaximumNumberOfDeferrals", IntRange.Validate(value, MaximumNumberOfDeferralsRange));
			}
		}
		public bool WaitForUserResponse
		{
			get
			{
				return _eDeliveryMethod.GetBool( "WaitForUserResponse" );
			}
			set
			{
				_eDeliveryMethod.SetPair( "WaitForUserResponse", value );
			}
		}
		public TimeoutAction DefaultTimeoutAction
		{
			get
			{
				return (TimeoutAction)_eDeliveryMethod.GetIntValue( "DefaultTimeoutAction", (int)TimeoutAction.Continue );
			}
			set
			{
				// Convert.ToInt32 stores the enum's underlying value; the getter falls back to
				// Continue.
				_eDeliveryMethod.SetPair( "DefaultTimeoutAction", Convert.ToInt32( value ) );
			}
		}

		public bool DisplayResultToUser
		{
			get
			{
				return _eDeliveryMethod.GetBool( "DisplayResultToUser" );
			}
			set
			{
				_eDeliveryMethod.SetPair( "DisplayResultToUser", value );
			}
		}


		#endregion

		#region Multicast
		public DOMAIN_DISCOVERY Multicast_DomainDiscoveryOption
		{
			get
			{
				return (DOMAIN_DISCOVERY)_eDeliveryMethod.GetIntValue("DomainDiscoveryOption");
			}
			set
			{
				_eDeliveryMethod.SetPair( "DomainDiscoveryOption", (int)value );
			}
		}
		public int Multicast_MaxThreads
		{
			get
			{
				return _eDeliveryMethod.GetIntValue("MaxThreads");
			}
			set
			{
				// Multicast limits follow the same pattern: the setter validates against the
				// paired range property before storing.
				_eDeliveryMethod.SetPair( "MaxThreads", IntRange.Validate(value, this.Multicast_MaxThreadsRange) );
			}
		}

		public IntRange Multicast_MaxThreadsRange
		{
			get { return new IntRange( 1500, 1, 1 ); }
		}

		public int Multicast_FailedMachineLimit
		{
			get
			{
				return _eDeliveryMethod.GetIntValue("FailedMachineLimit");
			}
			set
			{
				_eDeliveryMethod.SetPair( "FailedMachineLimit", IntRange.Validate(value, this.Multicast_FailedMachineLimitRange) );
			}
		}

		public IntRange Multicast_FailedMachineLimitRange
		{
			get { return new IntRange( 1500, 0, 1 ); }
		}

		public int Multicast_DaysInCache
		{
			get
			{
				// Unlike most getters, this one also passes the stored value through
				// IntRange.Validate, so reads go through the same range check as writes.
				return IntRange.Validate( _eDeliveryMethod.GetIntValue("DaysInCache"), Multicast_DaysInCacheRange );
			}
			set
			{
				_eDeliveryMethod.SetPair( "DaysInCache", IntRange.Validate(value, this.Multicast_DaysInCacheRange) );
			}
		}

		public IntRange Multicast_DaysInCacheRange
		{
			get { return new IntRange( 3650, 1, 1 ); }
		}

		public int Multicast_DaysInCacheOnRep
		{
			// The range is built from 365 * 20, that is 7300, and the value is checked on both
			// read and write, as with Multicast_DaysInCache.
			get { return IntRange.Validate( _eDeliveryMethod.GetIntValue( "RepDaysInCache" ), Multicast_DaysInCacheOnRepRange ); }
			set { _eDeliveryMethod.SetPair( "RepDaysInCache", IntRange.Validate( value, Multicast_DaysInCacheOnRepRange ) ); }
		}

		public IntRange Multicast_DaysInCacheOnRepRange
		{
			get { return new IntRange( 365 * 20, 1, 1 ); }
		}

		public bool Multicast_MCRepWakeOnLAN
		{
			// Stored under the key MCRepWOL, which differs from the property name.
			get { return _eDeliveryMethod.GetBool( "MCRepWOL" ); }
			set { _eDeliveryMethod.SetPair( "MCRepWOL", value ); }
		}

		public int Multicast_WakeOnLANSleep
		{
			get { return _eDeliveryMethod.GetIntValue( "WOLSleep" ); }
			set { _eDeliveryMethod.SetPair( "WOLSleep", IntRange.Validate( value, Multicast_WakeOnLANSleepRange ) ); }
		}

		public IntRange Multicast_WakeOnLANSleepRange
		{
			get { return new IntRange( 60 * 60, 0, 1 ); }
		}

		#endregion Multicast

		#region Validation/Updating"

		public string ValidateName()
		{
            // Checks run in order and the first failure wins: blank or whitespace, then a
            // duplicate found by FindDuplicate, then length. An empty string means the name is
            // valid.
            if ((Name == null) || (Name.Length == 0) || (Name.Trim().Length == 0))
            {
                return L10n.GetString("Error.EmptyMethodName");
            }

			if(_eDeliveryMethod.FindDuplicate() != null)
            {
				return L10n.GetString("Error.MethodNameNotUnique");
			}

			// Counts UTF-8 bytes, so "é" counts as two against MaxNameLength.
			int nameLength = Encoding.UTF8.GetByteCount(this.Name);
			if(nameLength > MethodTable.MaxNameLength)
			{
				return L10n.GetString("Error.MethodNameTooLong");
			}
   
			return "";
		}

		public string ValidateDescription()
		{
			// A null description is valid; otherwise its length in UTF-8 bytes must not exceed
			// MaxDescriptionLength.
			if(this.Description == null)
			{
				return "";
			}
            int descriptionLength = Encoding.UTF8.GetByteCount(this.Description);
			if( descriptionLength > MethodTable.MaxDescriptionLength)
			{
				return L10n.GetString("Error.MethodDescriptionTooLong");
			}

			return "";
		}

		/// <summary>
		/// Converts an amount in a unit to seconds: MINUTES multiplies by 60, HOURS by 3600, and
		/// any other period, SECONDS included, by 1. For example, 5 MINUTES gives 300.
		/// </summary>
		protected int TimeValueAndPeriodToSeconds( int amount, TIMEOUT_PERIOD period )
		{
			int periodMultiplier = 1;
            if (period == TIMEOUT_PERIOD.MINUTES)
            {
                periodMultiplier = 60;
            }
            else if (period == TIMEOUT_PERIOD.HOURS)
            {
                periodMultiplier = 60 * 60;
            }

			return amount * periodMultiplier;

		}

		/// <summary>
		/// Inverse of TimeValueAndPeriodToSeconds, choosing the largest unit that divides evenly.
		/// Unlike UnMarshallData it has no guard for non-positive values, so 0 gives 0 HOURS and
		/// -120 gives -2 MINUTES.
		/// </summary>
		public void TimeValueAndPeriodFromSeconds( int seconds, ref int amount, ref TIMEOUT_PERIOD period )
		{
            if (seconds % (60 * 60) == 0)
            {
                amount = seconds / (60 * 60);
                period = TIMEOUT_PERIOD.HOURS;
            }
            else if (seconds % 60 == 0)
            {
                amount = seconds / 60;
                period = TIMEOUT_PERIOD.MINUTES;
            }
            else
            {
                amount = seconds;
                period = TIMEOUT_PERIOD.SECONDS;
            }
		}


		public int GetCustomMessageTimeoutInSeconds()
		{
			return this.TimeValueAndPeriodToSeconds( this.CustomMessageTimeout, this.CustomMessageTimeoutPeriod );
		}

		public void CustomMessageTimeoutAndPeriod( int seconds, ref int timeout, ref TIMEOUT_PERIOD period )
		{
			// Forwards to TimeValueAndPeriodFromSeconds without touching this object's own timeout
			// fields.
			this.TimeValueAndPeriodFromSeconds( seconds, ref timeout, ref period );
		}


        public string ValidateCustomMessage()
        {
            // The byte limit applies only when UseCustomMessage is set, so a long message is
            // accepted while the custom message is off. For example, 200 two-byte characters make
            // 400 bytes and fail once UseCustomMessage is true.
            int customMessageLength = this.CustomMessage == null ? 0 : Encoding.UTF8.GetByteCount(this.CustomMessage);
            //if customMessageLength>255 and useCustomMessage is true, we try to save it, show error message.
            if (this.UseCustomMessage && (this.CustomMessage != null) && (customMessageLength > CustomMessageMaxLength)) 
            {                
                return string.Format(L10n.GetString("Validation.CustomMessageTooLong"), CustomMessageMaxLength);
            }

            return "";
        }




		public string ValidateMaxDistThreads()
		{
			// The range is read fresh each time, and its Minimum and Maximum are formatted into
			// the localized message.
			if( (this.MaxDistThreads < this.MaxDistThreadsRange.Minimum) || (this.MaxDistThreads > this.MaxDistThreadsRange.Maximum) )
			{
				return string.Format( L10n.GetString("Validation.MaxDistThreadsRange"), MaxDistThreadsRange.Minimum, MaxDistThreadsRange.Maximum );
			}

			return "";
		}

		protected void Validate()
		{
			// Every check's message is handed to one exception, and ThrowIfNeeded decides whether
			// to throw, so a single failure report can cover several fields.
			InvalidDeliveryMethodException badBoy = new InvalidDeliveryMethodException();
			badBoy.CheckValidationForError( this.ValidateName() );
			badBoy.CheckValidationForError( this.ValidateDescription() );
			badBoy.CheckValidationForError( this.ValidateCustomMessage() );
			badBoy.CheckValidationForError( this.ValidateMaxDistThreads() );
			badBoy.ThrowIfNeeded();
		}

		public bool MakeNameUnique()
		{
			return this._eDeliveryMethod.MakeNameUnique();
		}

		public bool Commit()
		{
			//Throws if bad
			this.Validate();

			//Might want to move this into EDeliveryMethod at some point...
			int timeout = this.TimeValueAndPeriodToSeconds( this.CustomMessageTimeout, this.CustomMessageTimeoutPeriod );
			// Validation runs before anything is written. The in-memory timeout is then folded
			// back into seconds (2 HOURS stores 7200) so the pair holds the current value when the
			// base record is saved.
			_eDeliveryMethod.SetPair( "CustomMessageTimeout", timeout );

			//Save base data...
			_eDeliveryMethod.SaveToDB( false, DBLoadSaveLevel.BaseOnly );
			// Returns true whenever it returns at all; failures come out as exceptions from
			// Validate or SaveToDB.
			return true;
		}

		public bool IsUsedByTask()
		{
			// Counts tasks whose DELIVERYMETHOD_IDN equals this Id; NOLOCK reads without waiting
			// on locks, so the count can include uncommitted changes.
			string sql = "SELECT COUNT(LD_TASK_IDN) FROM LD_TASK WITH(NOLOCK) WHERE DELIVERYMETHOD_IDN = ?";
			int count = DBCache.db.ExecuteScalarP( sql, Id );
			return (count > 0);
		}

		public bool Delete()
		{
			// Don't delete methods that are in use.
			if ( this.IsUsedByTask() )
				throw new TaskReferencesMethodException( this.Name );

			try
			{
				// A method that any task references throws TaskReferencesMethodException before
				// the database is touched. A failed delete is logged and returns false with the
				// object unchanged, while success resets it through Clear and keeps the connection
				// string.
				_eDeliveryMethod.DeleteFromDB();
			}
			catch ( Exception e )
			{
				RollingLog.Log( e.ToString() );
				return false;
			}

			Clear();
			return true;
		}

		#endregion
		public DeliveryMethod Clone()
        {
            int id = this.Id;
            // A method that was never saved (id -1) returns null instead of a copy.
            if (id == -1)
            {
                return null;
            }

            // The copy is built from this object's marshalled data, so it has its own record.
            // Clearing the id and Guid on the copy makes it save as a new method, and the name is
            // made unique within MaxNameLength.
            var dup = new DeliveryMethod( this );
            dup.Id = -1;
            dup._eDeliveryMethod.Guid = null;
            dup.Name = NameHelper.GetUniqueName( _connectionString, this.Name, Data.NameHelper.NameTypes.DeliveryMethod, MethodTable.MaxNameLength );
            return dup;
        }

		private string GetApmFrequency()
		{
			Hashtable frequencyKeys = new Hashtable();
			frequencyKeys[APMAPI_FREQUENCY.ASDESIRED] = "DeliveryMethod.APM.Frequency.AsDesired";
			frequencyKeys[APMAPI_FREQUENCY.PERIODIC] = "DeliveryMethod.APM.Frequency.Periodic";
			frequencyKeys[APMAPI_FREQUENCY.ONCE] = "DeliveryMethod.APM.Frequency.Once";
			return L10n.GetString( true, (string)frequencyKeys[this.APMFrequency] );
		}

		private string GetApmType()
		{
			Hashtable typeKeys = new Hashtable();
			typeKeys[APMAPI_POLICY_TYPE.OPTIONAL] = "DeliveryMethod.APM.JobType.Optional";
			typeKeys[APMAPI_POLICY_TYPE.RECOMMENDED] = "DeliveryMethod.APM.JobType.Recommended";
			typeKeys[APMAPI_POLICY_TYPE.REQUIRED] = "DeliveryMethod.APM.JobType.Required";
			return L10n.GetString( true, (string)typeKeys[this.APMType] );
		}

		private string GetApmInterval()
		{
			if( this.APMPeriodicPeriod == this.APMPeriodOneMonth )
				return L10n.GetString( true, "Interval.Monthly" );
			if( this.APMPeriodicPeriod == this.APMPeriodOneWeek )
				return L10n.GetString( true, "Interval.Weekly" );
			if( this.APMPeriodicPeriod == this.APMPeriodOneDay )
				return L10n.GetString( true, "Interval.Daily" );
			return "";
		}

		private string SetUniqueNameFromSettings()
		{
			return NameHelper.GetUniqueDeliveryMethodName( _connectionString, GetApmType(), GetApmFrequency(), MethodTable.MaxNameLength );
		}

		/// <summary>
		/// Let's let this be the thorough way to find a dup.
		/// </summary>
		/// <returns></returns>
		public DeliveryMethod FindSimilarDeliveryMethod()
		{
			//Need to load all kinds because we're comparing apm stuff...
			DeliveryMethodTypes deliveryMethodTypes = new DeliveryMethodTypes( DBCache.db.ConnectionString, this.Type );

			// The list is built for this method's Type only. The first saved method whose compared
			// settings all equal this one's is returned, and the timeout is compared in seconds,
			// so 60 MINUTES matches 1 HOURS. Name, description, message text, discovery,
			// multicast, deferral and downgrade settings are not compared.
			ArrayList methods = deliveryMethodTypes.GetMethods();
			//look for one that has matching data...
			foreach( DeliveryMethod method in methods)
			{
				if( method.APMFrequency == this.APMFrequency
					&& method.APMPeriodicPeriod == this.APMPeriodicPeriod
					&& method.APMType == this.APMType
					&& method.APMStartNow == this.APMStartNow
					&& method.RebootOption == this.RebootOption
					&& method.HideAllFeedback == this.HideAllFeedback
					&& method.ShowFullUI == this.ShowFullUI
					&& method.AllowCancel == this.AllowCancel
					&& method.AllowPreDownloadPopup == this.AllowPreDownloadPopup
					&& method.AllowPreDeployPopup == this.AllowPreDeployPopup
					&& method.EnableTaskBasedCustomMessage == this.EnableTaskBasedCustomMessage
					&& method.OnlyDownloadFromPeer == this.OnlyDownloadFromPeer
					&& method.EnableLoggedOffUserInstall == this.EnableLoggedOffUserInstall
					&& method.AttemptPeer == this.AttemptPeer
					&& method.AttemptPreferredServer == this.AttemptPreferredServer
					&& method.AllowSource == this.AllowSource
					&& method.DownloadFromSourceOnly == this.DownloadFromSourceOnly
					&& method.AllowedBandwidthLAN == this.AllowedBandwidthLAN
					&& method.AllowedBandwidthWAN == this.AllowedBandwidthWAN
					&& method.UseDynamicBandwidth == this.UseDynamicBandwidth
					&& method.MinDynamicBandwidth == this.MinDynamicBandwidth
					&& method.PeerPacketDelay == this.PeerPacketDelay
					&& method.SourcePacketDelay == this.SourcePacketDelay
					&& method.BandwidthOption == this.BandwidthOption
					&& method.AllowUserDelay == this.AllowUserDelay
					&& method.AllowOfflineInstall == this.AllowOfflineInstall
					&& method.UseCustomMessage == this.UseCustomMessage
					&& method.GetCustomMessageTimeoutInSeconds() == this.GetCustomMessageTimeoutInSeconds()
					&& method.DelayUntilLogin == this.DelayUntilLogin
					&& method.AllowPackagePreCache == this.AllowPackagePreCache
					)
				{
					return method;
				}
			}

			//Otherwise, commit and return this...
			this.Commit();
			// Reached only when nothing matched: this object has just been committed, which throws
			// if validation fails, and is returned itself.
			return this;

		}

		public int FindSimilarDeliveryMethodId()
		{
			// This can write to the database, because FindSimilarDeliveryMethod commits this
			// method when nothing matches.
			return this.FindSimilarDeliveryMethod().Id;
		}


		public static string GetUsernameById( int userID )
		{
			// Parameterized lookup by ConsoleUser_Idn; the name is trimmed, and an unknown id
			// gives an empty string.
			DataRow row = DBCache.db.ExecuteRowP( "Select UserName from ConsoleUser WITH(NOLOCK) where ConsoleUser_Idn = ?", userID );
			if( null != row )
			{
				return row["UserName"].ToString().Trim();
			}

			return "";
		}

	}
}
