/*
 * Represents a delivery method as an agent behavior record whose BehaviorType marks which kind of
 * delivery method it is, with -1 meaning not yet specified. The type comes from a DELIVERY_METHODS
 * value through MapMethodTypeToBehaviorType, either in the constructor or from a "Type" entry
 * passed to FromDictionary. LoadBehaviorDefaults fills the name/value pairs with baseline
 * settings, and ToDictionary and FromDictionary convert between those pairs plus the metadata
 * properties and a HybridDictionary. EnumerateFilter and OnSaveToDB both depend on BehaviorType:
 * the first widens the query when it is unset, and the second refuses to save until it is set.
 */
using System;
using System.Collections.Specialized;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.MODTypes;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Used for the LDLOGON_SCHEDULES
	/// table
	/// </summary>
	public class EDeliveryMethod: EAgentBehavior
	{
        /// <summary>
        /// The chained parameterless constructor first sets -1, which is then replaced by the
        /// mapped behavior type.
        /// </summary>
        public EDeliveryMethod(DELIVERY_METHODS methodType) : this()
        {
            BehaviorType = (int)MapMethodTypeToBehaviorType(methodType);
        }

        public EDeliveryMethod()
        {
            BehaviorType = -1;
        }

        /// <summary>
        /// BehaviorType stays -1 here, so it must be set, for example through a "Type" entry in
        /// FromDictionary, before OnSaveToDB will accept the record.
        /// </summary>
        public EDeliveryMethod(bool bMustSaveAtCore)
        {
            BehaviorType = -1;
            MustSaveAtCore = bMustSaveAtCore;
        }

        public override string AuditDeleteEventName
        {
            get { return "Delete Delivery Method"; }
        }

        public override string AuditFeatureName
        {
            get { return "Delivery Method"; }
        }

        public override string AuditSaveEventName
        {
            get
            {
                // A non-null previous export marks the save as an edit of an existing method
                // rather than a creation.
                if (null != _previousExportable) { return "Edit Delivery Method"; }
                else { return "Create Delivery Method"; }
            }
        }

        public override void LoadBehaviorDefaults()
        {
            // Clearing first means any pair not set below is dropped, not kept from earlier loads.
            this.values.Clear();
            SetPair("DeliveryMethodIdn", -1);
            SetPair("AllowCancel", true);
            SetPair("AllowPreDownloadPopup", true);
            SetPair("AllowPreDeployPopup", true);
            SetPair("AllowUserDelay", false);
            SetPair("AllowOfflineInstall", false);
            SetPair("APMFrequency", 1);
            SetPair("APMPeriodicPeriod", 0);
            SetPair("APMType", 1);
            SetPair("APMStartNow", false);
            SetPair("BandwidthOption", 0);
            SetPair("ClientDowngrade", false);
            SetPair("CustomMessage", "");
            SetPair("DelayUntilLogin", false);
            SetPair("Description", "");
            SetPair("HideAllFeedback", true);
            SetPair("MaxDistThreads", 61);
            SetPair("MinDynamicBandwidth", 0);
            SetPair("Name", "");
            SetPair("OnlyDownloadFromPeer", false);
            SetPair("DownloadFromSourceOnly", false);
            SetPair("AllowedBandwidthLAN", 75);
            SetPair("AllowedBandwidthWAN", 25);
            SetPair("OSDowngrade", true);
            SetPair("PeerPacketDelay", 1);
            SetPair("RebootOption", 1);
            SetPair("ShowFullUI", true);
            SetPair("SourcePacketDelay", 1);
            SetPair("Type", 0);
            SetPair("UseCustomMessage", false);
            SetPair("UseDynamicBandwidth", true);
            SetPair("DiscoveryRetries", 3);
            SetPair("DiscoveryTimeout", 500);
            SetPair("DiscoveryMethod", 2);

            // rolled up here as they all were the same
            SetPair("SubnetBroadcastTimeout", 2500);
            SetPair("IsSubnetBroadcastDisabled", true);
            SetPair("IsDNSWINSLookupDisabled", true);
            SetPair("DeferralSnoozeTime", 1);
            SetPair("DeferralSnoozeTimePeriod", 2);
            SetPair("MaximumNumberOfDeferrals", 3);
            SetPair("WaitForUserResponse", false);
            SetPair("DefaultTimeoutAction", 0);
            SetPair("DisplayResultToUser", false);
            SetPair("ConsoleUserIdn", 1);
            SetPair("DiscoveryMethod", 2);

            // then multicast options can override..
            MulticastOptions multicastOptions = new MulticastOptions();
            // Multicast option pairs are applied after the baseline values, so they replace any of
            // the same name. The pairs set after this line replace anything the multicast options
            // supplied.
            FromDictionary(multicastOptions.ToDictionary());
            // Depends on BehaviorType being set before this call: pull methods get false, and
            // every other type, including unset (-1), gets true.
            SetPair("UseMulticast", this.BehaviorType == (int)BehaviorTypeEnum.PULL_DELVMETHOD_BEHAVIOR_TYPE ? false : true);

            SetPair("AttemptPeer", true);
            SetPair("AttemptPreferredServer", true);
            SetPair("AllowSource", true);
            SetPair("EnableLoggedOffUserInstall", true);
        }

        /// <summary>
        /// Loads up the given hashtable, e.g. from a Task.DeliveryMethod member, with
        /// the proper data overwriting the respective values as needed.
        /// </summary>
        /// <param name="data"></param>
        public void FromDictionary(HybridDictionary data)
        {
            // Keys match the metadata properties case-insensitively. All other keys are stored as
            // pairs in their string form.
            foreach (String key in data.Keys)
            {
                if (String.Compare("Guid", key, true) == 0)
                {
                    Guid = data[key] as String;
                }
                else if (String.Compare("ID", key, true) == 0)
                {
                    ID = Convert.ToInt32(data[key]);
                }
                else if (String.Compare("Name", key, true) == 0)
                {
                    Name = data[key] as String;
                }
                else if (String.Compare("OwnerID", key, true) == 0)
                {
                    OwnerID = Convert.ToInt32(data[key]);
                }
                else if (String.Compare("Notes", key, true) == 0)
                {
                    Notes = data[key] as String;
                }
                else if (String.Compare("LastSavedBy", key, true) == 0)
                {
                    LastSavedBy = data[key] as String;
                }
                else if (String.Compare("LastSavedDate", key, true) == 0)
                {
                    // Direct casts here and for SyncEnabled throw when the value is not already
                    // the exact type.
                    LastSavedDate = (DateTime)data[key];
                }
                else if (String.Compare("SourceCore", key, true) == 0)
                {
                    SourceCore = data[key] as String;
                }
                else if (String.Compare("Revision", key, true) == 0)
                {
                    Revision = Convert.ToInt32(data[key]);
                }
                else if (String.Compare("SyncEnabled", key, true) == 0)
                {
                    SyncEnabled = (SyncEnabledEnum)data[key];
                }
                else
                {
                    SetPair(key, data[key].ToString());
                }

                // This check is separate from the chain above, so a "Type" entry is both stored as
                // a pair and used to reset BehaviorType. For example, a Type value equal to
                // DELIVERY_METHODS.PULL makes the record a pull behavior.
                if (String.Compare("Type", key, true) == 0)
                {
                    this.BehaviorType = (int)MapMethodTypeToBehaviorType((DELIVERY_METHODS)Convert.ToInt32(data[key]));
                }
            }
        }

        /// <summary>
        /// UNKNOWN, PUSH and any value not listed all map to the push behavior type.
        /// </summary>
        public static BehaviorTypeEnum MapMethodTypeToBehaviorType(DELIVERY_METHODS methodType)
        {

            BehaviorTypeEnum behaviorType = BehaviorTypeEnum.PUSH_DELVMETHOD_BEHAVIOR_TYPE; // default
            switch (methodType)
            {
                case DELIVERY_METHODS.MULTICAST:
                    behaviorType = BehaviorTypeEnum.MULTICAST_DELVMETHOD_BEHAVIOR_TYPE;
                    break;
                case DELIVERY_METHODS.PULL:
                    behaviorType = BehaviorTypeEnum.PULL_DELVMETHOD_BEHAVIOR_TYPE;
                    break;
                case DELIVERY_METHODS.PUSH_AND_PULL:
                    behaviorType = BehaviorTypeEnum.PUSH_AND_PULL_DELVMETHOD_BEHAVIOR_TYPE;
                    break;
                default:
                case DELIVERY_METHODS.UNKNOWN:
                case DELIVERY_METHODS.PUSH:
                    behaviorType = BehaviorTypeEnum.PUSH_DELVMETHOD_BEHAVIOR_TYPE;
                    break;
            }

            return behaviorType;
        }

        /// <summary>
        /// Puts the LDObject into a dictionary format.
        /// </summary>
        public HybridDictionary ToDictionary()
        {
            HybridDictionary ret = new HybridDictionary();
            // Metadata names are skipped in the loop and written from the properties afterwards,
            // so the property values always win over same-named pairs.
            foreach (NameValuePair nvp in values)
            {
                switch (nvp.Name)
                {
                    case "Guid":
                        continue;
                    case "Name":
                        continue;
                    case "ID":
                        continue;
                    case "OwnerID":
                        continue;
                    case "Notes":
                        continue;
                    case "Revision":
                        continue;
                    case "LastSavedBy":
                        continue;
                    case "SyncEnabled":
                        continue;
                    case "LastSavedDate":
                        continue;
                    case "SourceCore":
                        continue;
                    default:
                        ret[nvp.Name] = nvp.Val;
                        continue;
                }
            }

            ret["Guid"] = Guid;
            ret["ID"] = ID;
            ret["Name"] = Name;
            ret["OwnerID"] = OwnerID;
            ret["Notes"] = Notes;
            ret["Revision"] = Revision;
            ret["LastSavedBy"] = LastSavedBy;
            ret["LastSavedDate"] = LastSavedDate;
            ret["SourceCore"] = SourceCore;
            ret["SyncEnabled"] = SyncEnabled;

            return ret;
        }

		public override string EnumerateFilter
		{
			get 
			{
				// An unset type widens the query to all four delivery method behavior types. A set
				// type gives an equality filter on its integer value.
				if(BehaviorType == -1)
				{
					string btvalues = string.Format("{0},{1},{2},{3}", 
						(int)BehaviorTypeEnum.MULTICAST_DELVMETHOD_BEHAVIOR_TYPE, 
						(int)BehaviorTypeEnum.PUSH_AND_PULL_DELVMETHOD_BEHAVIOR_TYPE, 
						(int)BehaviorTypeEnum.PUSH_DELVMETHOD_BEHAVIOR_TYPE, 
						(int)BehaviorTypeEnum.PULL_DELVMETHOD_BEHAVIOR_TYPE);

					return string.Format("e.BehaviorType in ({0})", 
						btvalues);
				}
				return string.Format("e.BehaviorType = {0}", 
					BehaviorType);
			}
		}

		protected override void OnSaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
		{
			// Checked before the base save, so an unset type writes nothing.
			if(BehaviorType == -1)
				throw new Exception("Forgot to specify a delivery method behavior type");

			base.OnSaveToDB(failIfCoresDontMatch, whatToSave);

            // The file export runs only after the base save succeeds, only at the
            // BasicsAndAttributes level or above, and only when the database is not a rollup.
            if (whatToSave >= DBLoadSaveLevel.BasicsAndAttributes && !Database.DBCache.db.IsRollup)
            {
                this.ExportToFile(FilePath, false);
            }
        }

        /// <summary>
        /// This method's purpose is to deal with the historically awful values in these guys.
        /// If Convert.ToBoolean fails, we default to the "value == 1" result
        /// </summary>
        /// <param name="name">THe name to look up</param>
        /// <returns></returns>
        public bool GetBool(string name)
        {
            // Stays null if GetValue itself throws, and the catch then returns false.
            string s = null;
            try
            {
                s = GetValue(name);
                return Convert.ToBoolean(s);
            }
            catch
            {
                // Any value Convert.ToBoolean rejects is true only when it is exactly "1". For
                // example, "1" gives true, while "yes" or "0" gives false.
                if (s != null && s == "1") return true;
                return false;
            }
        }

    }
}
