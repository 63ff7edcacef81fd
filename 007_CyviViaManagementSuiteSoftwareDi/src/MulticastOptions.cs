/*
 * Holds one record of multicast delivery settings and saves it through MulticastTable. An Id of -1
 * marks a record not yet stored. Constructors either load defaults through Clear or load a stored
 * row and copy it in through FromDictionary. ToDictionary and FromDictionary must use the same key
 * names, because the table stores and returns data under them. Every numeric setter clamps through
 * IntRange, so both values typed in and values loaded from storage are forced into range. Commit
 * inserts or updates depending on the Id, and Delete returns the object to unsaved defaults.
 */
using System;
using System.Collections.Specialized;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class MulticastOptions
	{
		private MulticastTable _multicastTable;
		private MULTICAST_OPTIONS_DATA _options;

		public int Id
		{
			get { return _options.multicastIdn; }
		}

		public DOMAIN_DISCOVERY DomainDiscoveryOption 
		{
			get { return (DOMAIN_DISCOVERY) _options.DomainDiscoveryOption; }
			set  { _options.DomainDiscoveryOption = (int)value; }
		}

		public int MaxThreads 
		{
			get { return _options.MaxThreads; }
			// Clamped, not rejected: setting 500 stores 240, and setting 0 stores 1.
			set {  _options.MaxThreads = IntRange.Validate(value, MaxThreadsRange); }
		}

		public IntRange MaxThreadsRange
		{
			// A new IntRange is built on every read; the ranges are fixed in code, not loaded from
			// storage.
			get { return new IntRange(240, 1, 1); }
		}

		public int FailedMachineLimit
		{
			get { return _options.FailedMachineLimit; }
			set {  _options.FailedMachineLimit = IntRange.Validate(value, FailedMachineLimitRange); }
		}

		public IntRange FailedMachineLimitRange
		{
			// Unlike MaxThreads, zero is allowed here.
			get { return new IntRange(240, 0, 1); }
		}

		public int DaysInCache
		{
			get { return _options.DaysInCache; }
			set {  _options.DaysInCache = IntRange.Validate(value, DaysInCacheRange); }
		}

		public IntRange DaysInCacheRange
		{
			get { return new IntRange(3650, 1, 1); }
		}

		public int RepDaysInCache
		{
			get { return _options.RepDaysInCache; }
			// Uses a wider range than DaysInCache, up to 7300.
			set {  _options.RepDaysInCache = IntRange.Validate(value, DaysInCacheOnRepRange); }
		}

		public IntRange DaysInCacheOnRepRange
		{
			get { return new IntRange(7300, 1, 1); }
		}
		
		public int WANMinSleep
		{
			get { return _options.WANMinSleep; }
			set {  _options.WANMinSleep = IntRange.Validate(value, WANMinSleepRange); }
		}

		public IntRange WANMinSleepRange
		{
			get { return new IntRange(2500, 0, 1); }
		}

		public int WANMaxSleep
		{
			get { return _options.WANMaxSleep; }
			set {  _options.WANMaxSleep = IntRange.Validate(value, WANMaxSleepRange); }
		}

		public IntRange WANMaxSleepRange
		{
			get { return new IntRange(2500, 0, 1); }
		}

		public int LocalMinSleep
		{
			get { return _options.LocalMinSleep; }
			set {  _options.LocalMinSleep = IntRange.Validate(value, LocalMinSleepRange); }
		}

		public IntRange LocalMinSleepRange
		{
			get { return new IntRange(2500, 0, 1); }
		}

		public int LocalMaxSleep
		{
			get { return _options.LocalMaxSleep; }
			set {  _options.LocalMaxSleep = IntRange.Validate(value, LocalMaxSleepRange); }
		}

		public IntRange LocalMaxSleepRange
		{
			get { return new IntRange(2500, 0, 1); }
		}

		public bool MCRepWakeOnLAN
		{
			get { return _options.MCRepWakeOnLAN; }
			set { _options.MCRepWakeOnLAN = value; }
		}

		/// <summary>
		/// Another name for MCRepWakeOnLAN; both read and write the same field.
		/// </summary>
		public bool MCRepWOL
		{
			get { return _options.MCRepWakeOnLAN; }
			set { _options.MCRepWakeOnLAN = value; }			
		}

		public int WakeOnLANSleep
		{
			get { return _options.WakeOnLANSleep; }
			set { _options.WakeOnLANSleep = IntRange.Validate(value, WakeOnLANSleepRange); }
		}

		/// <summary>
		/// Another name for WakeOnLANSleep, with the same clamping.
		/// </summary>
		public int WOLSleep
		{
			get { return _options.WakeOnLANSleep; }
			set { _options.WakeOnLANSleep = IntRange.Validate(value, WakeOnLANSleepRange); }
		}

		public IntRange WakeOnLANSleepRange
		{
			get { return new IntRange(3600, 0, 1); }
		}

		internal void ClearId()
		{
			// With the Id back at -1, the next Commit inserts a new row instead of updating the
			// old one.
			_options.multicastIdn = -1;
		}

		internal HybridDictionary ToDictionary()
		{
			HybridDictionary dictionary = new HybridDictionary();
			dictionary["MulticastOptions_Idn"]	= _options.multicastIdn;
			
			dictionary["DomainDiscovery"]		= (int)DomainDiscoveryOption;
			dictionary["MaxThreads"]			= MaxThreads;
			dictionary["FailedMachineLimit"]	= FailedMachineLimit;
			dictionary["DaysInCache"]			= DaysInCache;
			dictionary["RepDaysInCache"]		= RepDaysInCache;
			dictionary["WANMinSleep"]			= WANMinSleep;
			dictionary["WANMaxSleep"]			= WANMaxSleep;
			dictionary["LocalMinSleep"]			= LocalMinSleep;
			dictionary["LocalMaxSleep"]			= LocalMaxSleep;
			// The flag is stored as 1 or 0, not as a boolean.
			dictionary["MCRepWOL"]				= Convert.ToInt32(MCRepWakeOnLAN);
			dictionary["WOLSleep"]				= WakeOnLANSleep;
			return dictionary;
		}

		private void FromDictionary(HybridDictionary data)
		{
			// The Id is written to the field directly; every other value goes through its property
			// setter and is clamped.
			_options.multicastIdn		= Convert.ToInt32(data["MulticastOptions_Idn"]);

			DomainDiscoveryOption		= (DOMAIN_DISCOVERY)Convert.ToInt32(data["DomainDiscovery"]);
			// Convert.ToInt32 turns a missing key into 0, which the setter then clamps. For
			// example, DaysInCache becomes 1.
			MaxThreads					= Convert.ToInt32(data["MaxThreads"]);
			FailedMachineLimit			= Convert.ToInt32(data["FailedMachineLimit"]);
			DaysInCache					= Convert.ToInt32(data["DaysInCache"]);
			RepDaysInCache				= Convert.ToInt32(data["RepDaysInCache"]);
			WANMinSleep					= Convert.ToInt32(data["WANMinSleep"]);
			WANMaxSleep					= Convert.ToInt32(data["WANMaxSleep"]);
			LocalMinSleep				= Convert.ToInt32(data["LocalMinSleep"]);
			LocalMaxSleep				= Convert.ToInt32(data["LocalMaxSleep"]);

			// sometimes dataservices sends us back a 1 or 0, sometimes it sends back true/false, so i need to 
			//  decide which is which and convert it appropriately to a boolean so i dont get an exception
			if( (Convert.ToString(data["MCRepWOL"]).ToLower() == "false") || (Convert.ToString(data["MCRepWOL"]).ToLower() == "true") )
				MCRepWakeOnLAN = Convert.ToBoolean(data["MCRepWOL"]);
			else
				MCRepWakeOnLAN				= Convert.ToBoolean(Convert.ToInt32(data["MCRepWOL"]));

			// A missing MCRepWOL becomes an empty string in the check above, then 0, then false.
			WakeOnLANSleep				= Convert.ToInt32(data["WOLSleep"]);
		}

		internal void GetObjectData(ref string connectionString, out HybridDictionary data)
		{
			// The connection string comes from the shared DBCache, not from any value given to a
			// constructor.
			connectionString = DBCache.db.ConnectionString;
			data = ToDictionary();
		}

		/// <summary>
		/// These defaults bypass the setters, so they are not clamped; each one already lies inside
		/// its range.
		/// </summary>
		private void Clear()
		{
			_options.multicastIdn		= -1;
			_options.DaysInCache		= 2;
			_options.RepDaysInCache		= 14;
			_options.DomainDiscoveryOption = 0;
			_options.FailedMachineLimit	= 240;
			_options.LocalMaxSleep		= 200;
			_options.LocalMinSleep		= 1;
			_options.MCRepWakeOnLAN		= false;
			_options.WakeOnLANSleep		= 120;
			_options.WANMaxSleep		= 200;
			_options.WANMinSleep		= 1;
			_options.MaxThreads			= 5;
		}

		private void CommonConstructor(int multicastIdn)
		{
			_multicastTable = new MulticastTable();
			// -1 means a new record with defaults; any other value is read from the table, and the
			// clamping setters apply to what is read.
			if (-1 == multicastIdn)
			{
				Clear();
			}
			else
			{
				HybridDictionary data = _multicastTable.Load(multicastIdn);

				FromDictionary(data);
			}
		}

		public MulticastOptions(int multicastIdn)
		{
			CommonConstructor(multicastIdn);
		}

		public MulticastOptions()
		{
			CommonConstructor(-1);
		}

		[Obsolete("Connection string no longer needed")]
		public MulticastOptions(string connectionString)
		{
			CommonConstructor(-1);
		}

		[Obsolete("Connection string no longer needed")]
		public MulticastOptions(string connectionString, int multicastIdn)
		{
			CommonConstructor(multicastIdn);
		}

		public MulticastOptions(string connectionString, HybridDictionary data)
		{
			// Defaults are set first, so the data passed in overwrites them; the connection string
			// argument is ignored.
			CommonConstructor(-1);

			FromDictionary(data);
		}

		public bool Commit()
		{
			HybridDictionary data = ToDictionary();

			// An Id of -1 means insert, and the Id returned by Add is kept. A returned -1 means
			// the insert failed.
			if (-1 == _options.multicastIdn)
			{
				_options.multicastIdn = _multicastTable.Add(data);
				if (-1 == _options.multicastIdn)
				{
					CyviVia.ManagementSuite.SoftwareDistribution.Business.FriendlyExceptionThrower.Throw(
						new Exception(L10n.GetString("Exception.MethodCreate")));
				}
			}
			else
			{
				try
				{
					_multicastTable.Modify(_options.multicastIdn, data);
				}
				catch (Exception)
				{
					// A failed update raises the same localized message as a failed insert, and
					// the original exception is discarded.
					CyviVia.ManagementSuite.SoftwareDistribution.Business.FriendlyExceptionThrower.Throw(
						new Exception(L10n.GetString("Exception.MethodCreate")));
				}
			}

			return true;
		}

		public bool Delete()
		{
			if (false == _multicastTable.Delete(_options.multicastIdn))
			{
				return false;
			}
			// After a successful delete the object holds defaults and Id -1, so a later Commit
			// inserts a new row.
			Clear();
			return true;
		}
	}
}
