/*
 * Works out which delivery method a software-distribution package or task should use by default,
 * and stores that choice as a key/value setting. The Instance overloads and GetInstance fix a
 * package type, a task type or neither. DefaultDM picks a method on first read and caches it, and
 * DefaultDeliveryMethodId and DefaultDeliveryMethodName read through it. Document and link
 * packages use the LaunchPad delivery method id. A task type other than NONE picks a core-owned
 * method that matches the bandwidth and peer rules for that type. Otherwise the stored setting or
 * a lowest-id non-multicast push-and-pull method is used. Save writes the chosen id under the same
 * application/key pair that TryLoadCustomDefaultDelivery reads.
 */
using System;
using System.Collections;
using System.Linq;

using TaskTypeEnum = CyviVia.ManagementSuite.Data.ETask.TaskTypeEnum;



namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    using CyviVia.ManagementSuite.Database;
    using CyviVia.ManagementSuite.Data;

    public class DefaultDeliveryMethod : IDefaultDeliveryMethod
    {
        string DefaultDeliveryMethodApplication { get { return "SWD_DefaultDeliveryMethodSettings"; } }
        string DefaultDeliveryMethodKey { get { return "SWD_DefaultDeliveryMethod"; } }

        /// <summary>
        /// Reading this property also assigns CustomDefaultDeliveryMethodId. It is true only for a
        /// positive stored id. Any exception during the lookup gives false and leaves the id at its
        /// previous value, which starts as -1.
        /// </summary>
        bool TryLoadCustomDefaultDelivery
        {
            get
            {
                try {
                    CustomDefaultDeliveryMethodId = Utilities.GetIntKeyValuePair(DefaultDeliveryMethodApplication, DefaultDeliveryMethodKey);
                    return CustomDefaultDeliveryMethodId > 0;
                } catch {
                    return false;
                }
            }
        }

        private int _customDefaultDeliveryMethodId = -1;
        /// <summary>
        /// Zero is assumed to be TaskTypeEnum.NONE, which DefaultDM treats as "no task". Package-type
        /// and parameterless instances leave it there.
        /// </summary>
        private TaskTypeEnum _eTaskType = 0;
        private TYPES _packageType;
        /// <summary>
        /// Null until first read, so the LaunchPad lookup runs at most once per instance.
        /// </summary>
        private int? _defaultLPDeliveryMethodId;
        private DeliveryMethod _defaultDeliveryMethod = null;


        int CustomDefaultDeliveryMethodId
        {
            get { return _customDefaultDeliveryMethodId; }
            set { _customDefaultDeliveryMethodId = value; }
        }

        bool IsDocumentPackage
        {
            get { return this.PackageType == TYPES.DOCUMENT; }
        }

        bool IsLinkPackage
        {
            get { return this.PackageType == TYPES.LINK; }
        }

        TaskTypeEnum ETaskType
        {
            get { return _eTaskType; }
            set { _eTaskType = value; }
        }

        TYPES PackageType
        {
            get { return _packageType; }
            set { _packageType = value; }
        }

        int DefaultLPDeliveryMethodId
        {
            get
            {
                if (!_defaultLPDeliveryMethodId.HasValue)
                {
                    _defaultLPDeliveryMethodId = LaunchPadDeliveryMethod.GetDeliveryMethodId();
                }
                return _defaultLPDeliveryMethodId.Value;
            }
        }

        /// <summary>
        /// Reading DefaultDM here can trigger the whole resolution, including a Save. The result is
        /// 0 whenever resolution yields null.
        /// </summary>
        public int DefaultDeliveryMethodId
        {
            get
            {
                if (DefaultDM == null)
                {
                    return 0;
                }
                if (IsDocumentPackage || IsLinkPackage)
                {
                    return DefaultLPDeliveryMethodId;
                }
                else
                {
                    return DefaultDM.Id;
                }
            }
        }

        public string DefaultDeliveryMethodName
        {
            get
            {
                if (DefaultDM == null)
                {
                    return string.Empty;
                }
                return DefaultDM.Name;
            }
        }

        /// <summary>
        /// Only methods owned by the core (OwnerIDAsInt 1) can match. For example, for a PUSH task
        /// a method with LAN 75, WAN 25, no multicast, and peer, preferred server and source all
        /// allowed is chosen. A PUSH_AND_PULL task needs WAN 50 instead. PULL checks the APM policy
        /// and frequency rather than bandwidth.
        /// </summary>
        DeliveryMethod DefaultDeliveryMethodBasedOnTaskType
        {
            get
            {
                // Check to see if Delivery Method matches the default criteria
                Func<DeliveryMethod, bool> GetDefaultMethod = (dm) =>
                {
                    // disregard delivery methods not created by the core
                    if (dm._eDeliveryMethod.OwnerIDAsInt != 1) { return false; }

                    // Check to see if it matches our criteria for the task type
                    if (TaskTypeEnum.PUSH_AND_PULL == ETaskType)
                    {
                        if (dm.AllowedBandwidthLAN == 75 && dm.AllowedBandwidthWAN == 50 && dm.UseMulticast == false && dm.AttemptPeer && dm.AttemptPreferredServer && dm.AllowSource) { return true; }
                    }
                    else if (TaskTypeEnum.PUSH == ETaskType)
                    {
                        if (dm.AllowedBandwidthLAN == 75 && dm.AllowedBandwidthWAN == 25 && dm.UseMulticast == false && dm.AttemptPeer && dm.AttemptPreferredServer && dm.AllowSource) { return true; }
                    }
                    else if (TaskTypeEnum.PULL == ETaskType)
                    {
                        if (dm.APMType == APMAPI_POLICY_TYPE.OPTIONAL && dm.APMFrequency == APMAPI_FREQUENCY.REDIST_ONLY
                            && dm.AttemptPeer && dm.AttemptPreferredServer && dm.AllowSource) { return true; }
                    }
                    // No match, fall back to other..
                    return false;
                };

                // The indexer below throws KeyNotFoundException for any task type not among these
                // three entries. DefaultDM only reaches this property when ETaskType is not NONE.
                var methodTypeDictionary = new[] 
                {
                    Tuple.Create(TaskTypeEnum.PULL,           DELIVERY_METHODS.PULL),
                    Tuple.Create(TaskTypeEnum.PUSH_AND_PULL, DELIVERY_METHODS.PUSH_AND_PULL),
                    Tuple.Create(TaskTypeEnum.PUSH,           DELIVERY_METHODS.PUSH) 
                }.ToDictionary(type => type.Item1, type => type.Item2);

                DELIVERY_METHODS methodType = methodTypeDictionary[ETaskType];
                    
                // Candidates keep the order the lookup returns. The first one meeting the criteria
                // wins, and otherwise the first candidate of the category is used.
                var deliveryMethods = GetDeliveryMethodsByType(methodType).Cast<DeliveryMethod>().ToList();

                // First, use the specified delivery method type as the default, if we find it
                DeliveryMethod defaultMethod = deliveryMethods.Where(dm => GetDefaultMethod(dm)).FirstOrDefault();
                // Fall back to the first delivery method matching the task type
                if (defaultMethod == null) { defaultMethod = deliveryMethods.FirstOrDefault(); }
                // No delivery methods matching the specified type
                if (defaultMethod == null)
                {
                    // When the category has no methods at all, a method is built in memory from an
                    // EDeliveryMethod of the matching type. Its name is the localized string for
                    // the enum name.
                    DELIVERY_METHODS deliveryMethod;
                    switch (ETaskType)
                    {
                        case TaskTypeEnum.PULL: deliveryMethod = DELIVERY_METHODS.PULL; break;
                        case TaskTypeEnum.PUSH: deliveryMethod = DELIVERY_METHODS.PUSH; break;
                        default: deliveryMethod = DELIVERY_METHODS.PUSH_AND_PULL; break;
                    }
                    // Create a basic structure to return..
                    var methodName = L10n.GetString(deliveryMethod.ToString());
                    EDeliveryMethod eDeliveryMethod = new EDeliveryMethod(deliveryMethod) { Name = methodName };
                    defaultMethod = new DeliveryMethod(eDeliveryMethod);
                }
                return defaultMethod;
            }
        }

        /// <summary>
        /// Branches are tried in order: document/link package, task type, stored setting, then a
        /// search. Only the last branch calls Save. The result is cached only when non-null, so a
        /// null outcome is resolved again on the next read.
        /// </summary>
        public DeliveryMethod DefaultDM
        {
            get
            {
                if (_defaultDeliveryMethod == null)
                {
                    // LaunchPad delivery package -- ListPackage doesn't include documents or links so 
                    // any deliver method will do
                    if (IsDocumentPackage || IsLinkPackage)
                    {
                        _defaultDeliveryMethod = new DeliveryMethod(DefaultLPDeliveryMethodId);
                    }
                    // We are dealing with a real task
                    else if (ETaskType != TaskTypeEnum.NONE)
                    {
                        _defaultDeliveryMethod = DefaultDeliveryMethodBasedOnTaskType;
                    }
                    // Try to use the custom specified delivery method
                    else if (TryLoadCustomDefaultDelivery)
                    {
                        _defaultDeliveryMethod = new DeliveryMethod(CustomDefaultDeliveryMethodId);
                    }
                    else
                    {
                        // Pick a default delivery method
                        var deliveryMethods = GetDeliveryMethodsByType(DELIVERY_METHODS.PUSH_AND_PULL).Cast<DeliveryMethod>().ToList();
                        // For example, methods with ids 7 (multicast) and 9 (not multicast) yield
                        // 9. If every method uses multicast, the first in list order is taken
                        // instead.
                        _defaultDeliveryMethod = deliveryMethods
                            .Where(method => method.UseMulticast == false)
                            .OrderBy(method => method.Id)
                            .FirstOrDefault();
                        if ((_defaultDeliveryMethod == null) && (deliveryMethods != null) && (deliveryMethods.Count > 0))
                        {
                            _defaultDeliveryMethod = deliveryMethods.FirstOrDefault();
                        }
                        // Save returns without writing when no method was found.
                        Save();
                    }
                }
                return _defaultDeliveryMethod;
            }

            // Assigning null clears the cache without saving, so the next read resolves again.
            set
            {
                _defaultDeliveryMethod = value;
                Save();
            }
        }

        /// <summary>
        /// With neither package nor task type set, DefaultDM goes straight to the stored setting or
        /// the search.
        /// </summary>
        public static DefaultDeliveryMethod Instance()
        {
            return new DefaultDeliveryMethod();
        }

        public static DefaultDeliveryMethod Instance(TYPES packageType)
        {
            return new DefaultDeliveryMethod(packageType);
        }

        public static DefaultDeliveryMethod Instance(TaskTypeEnum taskType)
        {
            return new DefaultDeliveryMethod(taskType);
        }

        private DefaultDeliveryMethod() { }

        private DefaultDeliveryMethod(TaskTypeEnum taskType)
        {
            ETaskType = taskType;
        }

        private DefaultDeliveryMethod(TYPES packageType)
        {
            PackageType = packageType;
        }

        /// <summary>
        /// A new DeliveryMethodTypes is built with the cached database connection string on every
        /// call, so each call queries afresh.
        /// </summary>
        ArrayList GetDeliveryMethodsByType(DELIVERY_METHODS methodType)
        {
            DeliveryMethodTypes deliveryMethods = new DeliveryMethodTypes(DBCache.db.ConnectionString, methodType);
            return deliveryMethods.GetMethods();
        }

        /// <summary>
        /// Failures are logged and swallowed. The in-memory choice stays in effect even when it
        /// could not be stored.
        /// </summary>
        void Save()
        {
            if (_defaultDeliveryMethod == null)
            {
                return;
            }
            try
            {
                Utilities.SaveKeyValuePair(DefaultDeliveryMethodApplication, DefaultDeliveryMethodKey, _defaultDeliveryMethod.Id);
            }
            catch (Exception ex)
            {
                RollingLog.Log("DefaultDeliveryMethod.Save: Exception trying to save the default delivery method, exception was {0}", ex.Message);
            }
        }

        /// <summary>
        /// A static, assignable delegate that builds a package-type instance and returns it as
        /// IDefaultDeliveryMethod.
        /// </summary>
        public static Func<TYPES, IDefaultDeliveryMethod> GetInstance = (packageType) => new DefaultDeliveryMethod(packageType);
    }
}
