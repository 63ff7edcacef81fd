// Stand-in for the patch business layer's device control settings: what an agent lets storage volumes, CD/DVD
// drives, other devices and interfaces do, the exceptions to that, and the shadow copies of files written to devices.
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz.AgentBehaviors
{
    using AgentBehavior = CyviVia.ManagementSuite.Data.AgentBehavior;

    public class DeviceControl : SecurityConfiguration
    {
        public enum VolumeAccess
        {
            Allow,
            ReadOnly,
            Encrypt,
            Block,
            Deny
        }

        public enum GenericAccess
        {
            Allow,
            Block
        }

        public enum AllowDenyType
        {
            Allow,
            Deny
        }

        public enum ShadowCopyMode
        {
            Off,
            On,
            Log,
            All
        }

        public enum UnitsEnum
        {
            MB,
            GB
        }

        /// <summary>
        /// What a device exception matches devices by.
        /// </summary>
        public enum DeviceIdentifier
        {
            DeviceClice,
            DeviceInstanceID,
            HardwareID,
            AlertAllArrival,
            AlertCustom
        }

        /// <summary>
        /// What a volume exception matches volumes (or copied files) by.
        /// </summary>
        public enum VolumeIdentifier
        {
            VolumeGUID,
            VolumeLabel,
            InstancePath,
            FileCopied
        }

        /// <summary>
        /// An exception to the device rules: devices whose Parameter (identifier kind) has Value get Access.
        /// </summary>
        public class DeviceException
        {
            public string Name = "";
            public string Parameter = "";
            public string Value = "";
            public string Access = "";
        }

        /// <summary>
        /// A kind of device and whether it is blocked or always allowed.
        /// </summary>
        public class DeviceEntry
        {
            public enum DeviceType
            {
                Unknown,
                Tape,
                Portable,
                Modem,
                Printer,
                Imaging,
                Bluetooth,
                Infrared,
                SmartCard,
                Biometric
            }

            public DeviceType Type;
            public bool Blocked;
            public bool AlwaysAllow;
        }

        /// <summary>
        /// A kind of interface and whether it is blocked.
        /// </summary>
        public class InterfaceEntry
        {
            public enum InterfaceType
            {
                Serial,
                Parallel,
                USB,
                Firewire,
                PCMCIA,
                Wireless
            }

            public InterfaceType Type;
            public bool Blocked;
        }

        List<DeviceException> _storageExceptions;
        List<DeviceException> _driveExceptions;
        List<DeviceException> _advancedExceptions;
        List<DeviceException> _shadowCopyExceptions;
        List<DeviceEntry> _deviceTable;
        List<InterfaceEntry> _interfaceTable;

        /// <summary>
        /// USB vendor IDs (four hex digits, any case) and their vendors' names, for the device lists; an ID not here
        /// is shown as it is.
        /// </summary>
        public static readonly Dictionary<string, string> VendorDict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "045E", "Microsoft" }, { "046D", "Logitech" }, { "03F0", "HP" }, { "413C", "Dell" }, { "17EF", "Lenovo" },
            { "05AC", "Apple" }, { "04E8", "Samsung" }, { "0781", "SanDisk" }, { "0951", "Kingston" }, { "0930", "Toshiba" },
            { "1058", "Western Digital" }, { "0BC2", "Seagate" }, { "8564", "Transcend" }, { "054C", "Sony" }, { "04A9", "Canon" },
            { "04B8", "Seiko Epson" }, { "04F9", "Brother" }, { "8087", "Intel" }, { "0BDA", "Realtek" }, { "1050", "Yubico" },
        };

        public DeviceControl()
        {
            BehaviorType = (int)BehaviorTypeEnum.DeviceControl;
        }

        public static DeviceControl GetNewBehavior()
        {
            DeviceControl behavior = new DeviceControl();
            behavior.LoadBehaviorDefaults();
            return behavior;
        }

        /// <summary>
        /// The default device control setting, or a new one with the defaults when none is stored.
        /// </summary>
        public static DeviceControl GetDefaultBehavior()
        {
            foreach (DeviceControl behavior in GetBehaviors((int)BehaviorTypeEnum.DeviceControl))
                if (behavior.Default)
                    return behavior;
            return GetNewBehavior();
        }

        public override void LoadBehaviorDefaults()
        {
            base.LoadBehaviorDefaults();
            EnableDeviceControl = true;
            StorageAccess = VolumeAccess.Allow;
            CdDvdAccess = VolumeAccess.Allow;
            ShadowMode = ShadowCopyMode.Off;
            ShadowCopyDirMaxSize = 100;
            ShadowCopyDirMaxSizeUnits = UnitsEnum.MB;
            ShadowCopyDirMaxAge = 30;
            EncryptionMaxFileSize = 100;
            ForgetLists();
        }

        void ForgetLists()
        {
            _storageExceptions = _driveExceptions = _advancedExceptions = _shadowCopyExceptions = null;
            _deviceTable = null;
            _interfaceTable = null;
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            ForgetLists();
            ReadLists();
        }

        /// <summary>
        /// The lists are read from the pairs as the row loads: the pages' managers clear the pairs before they save,
        /// and the lists are written back from the objects.
        /// </summary>
        void ReadLists()
        {
            object o;
            o = StorageExceptions; o = DriveExceptions; o = AdvancedExceptions; o = ShadowCopyExceptions;
            o = DeviceTable; o = InterfaceTable;
        }

        /// <summary>
        /// An exported setting carries its lists in its pairs.
        /// </summary>
        public override void BeforeExport()
        {
            AddColumnValues(new Dictionary<string, object>());
            base.BeforeExport();
        }

        protected override void AddColumnValues(Dictionary<string, object> columns)
        {
            BehaviorSettings.Write(this, "StorageExceptions", StorageExceptions);
            BehaviorSettings.Write(this, "DriveExceptions", DriveExceptions);
            BehaviorSettings.Write(this, "AdvancedExceptions", AdvancedExceptions);
            BehaviorSettings.Write(this, "ShadowCopyExceptions", ShadowCopyExceptions);
            BehaviorSettings.Write(this, "DeviceTable", DeviceTable);
            BehaviorSettings.Write(this, "InterfaceTable", InterfaceTable);
            base.AddColumnValues(columns);
        }

        [XmlIgnore]
        public bool EnableDeviceControl
        {
            get { return GetBool("EnableDeviceControl", true); }
            set { SetPair("EnableDeviceControl", value); }
        }

        #region Storage volumes and drives

        [XmlIgnore]
        public VolumeAccess StorageAccess
        {
            get { return BehaviorSettings.Enum(this, "StorageAccess", VolumeAccess.Allow); }
            set { SetPair("StorageAccess", value.ToString()); }
        }

        [XmlIgnore]
        public VolumeAccess CdDvdAccess
        {
            get { return BehaviorSettings.Enum(this, "CdDvdAccess", VolumeAccess.Allow); }
            set { SetPair("CdDvdAccess", value.ToString()); }
        }

        [XmlIgnore]
        public bool LearnPluggedVolumes
        {
            get { return GetBool("LearnPluggedVolumes", false); }
            set { SetPair("LearnPluggedVolumes", value); }
        }

        [XmlIgnore]
        public bool ProtectLowLevelDiskAccess
        {
            get { return GetBool("ProtectLowLevelDiskAccess", false); }
            set { SetPair("ProtectLowLevelDiskAccess", value); }
        }

        [XmlIgnore]
        public bool EncryptionPasswordHint
        {
            get { return GetBool("EncryptionPasswordHint", false); }
            set { SetPair("EncryptionPasswordHint", value); }
        }

        /// <summary>
        /// Megabytes an encrypted volume's container may hold.
        /// </summary>
        [XmlIgnore]
        public int EncryptionMaxFileSize
        {
            get { return GetIntValue("EncryptionMaxFileSize", 100); }
            set { SetPair("EncryptionMaxFileSize", value); }
        }

        [XmlIgnore]
        public bool VolumeNotify
        {
            get { return GetBool("VolumeNotify", false); }
            set { SetPair("VolumeNotify", value); }
        }

        [XmlIgnore]
        public string VolumeNotificationMessage
        {
            get { return BehaviorSettings.Text(this, "VolumeNotificationMessage"); }
            set { SetPair("VolumeNotificationMessage", value); }
        }

        [XmlIgnore]
        public bool MediaDriveNotify
        {
            get { return GetBool("MediaDriveNotify", false); }
            set { SetPair("MediaDriveNotify", value); }
        }

        [XmlIgnore]
        public string MediaDriveNotificationMessage
        {
            get { return BehaviorSettings.Text(this, "MediaDriveNotificationMessage"); }
            set { SetPair("MediaDriveNotificationMessage", value); }
        }

        [XmlIgnore]
        public List<DeviceException> StorageExceptions
        {
            get { return _storageExceptions ?? (_storageExceptions = BehaviorSettings.ReadList<DeviceException>(this, "StorageExceptions")); }
            set { _storageExceptions = value; }
        }

        [XmlIgnore]
        public List<DeviceException> DriveExceptions
        {
            get { return _driveExceptions ?? (_driveExceptions = BehaviorSettings.ReadList<DeviceException>(this, "DriveExceptions")); }
            set { _driveExceptions = value; }
        }

        #endregion

        #region Other devices and interfaces

        [XmlIgnore]
        public List<DeviceException> AdvancedExceptions
        {
            get { return _advancedExceptions ?? (_advancedExceptions = BehaviorSettings.ReadList<DeviceException>(this, "AdvancedExceptions")); }
            set { _advancedExceptions = value; }
        }

        /// <summary>
        /// One entry for each kind of device (stored ones keep their flags, new kinds start allowed).
        /// </summary>
        [XmlIgnore]
        public List<DeviceEntry> DeviceTable
        {
            get
            {
                if (_deviceTable == null)
                {
                    _deviceTable = BehaviorSettings.ReadList<DeviceEntry>(this, "DeviceTable");
                    foreach (DeviceEntry.DeviceType type in Enum.GetValues(typeof(DeviceEntry.DeviceType)))
                        if (!_deviceTable.Exists(e => e.Type == type))
                            _deviceTable.Add(new DeviceEntry { Type = type });
                }
                return _deviceTable;
            }
            set { _deviceTable = value; }
        }

        /// <summary>
        /// One entry for each kind of interface (new kinds start allowed).
        /// </summary>
        [XmlIgnore]
        public List<InterfaceEntry> InterfaceTable
        {
            get
            {
                if (_interfaceTable == null)
                {
                    _interfaceTable = BehaviorSettings.ReadList<InterfaceEntry>(this, "InterfaceTable");
                    foreach (InterfaceEntry.InterfaceType type in Enum.GetValues(typeof(InterfaceEntry.InterfaceType)))
                        if (!_interfaceTable.Exists(e => e.Type == type))
                            _interfaceTable.Add(new InterfaceEntry { Type = type });
                }
                return _interfaceTable;
            }
            set { _interfaceTable = value; }
        }

        [XmlIgnore]
        public bool BlockWireless
        {
            get { return GetBool("BlockWireless", false); }
            set { SetPair("BlockWireless", value); }
        }

        [XmlIgnore]
        public bool BlockWirelessWhenWired
        {
            get { return GetBool("BlockWirelessWhenWired", false); }
            set { SetPair("BlockWirelessWhenWired", value); }
        }

        [XmlIgnore]
        public bool DeviceNotify
        {
            get { return GetBool("DeviceNotify", false); }
            set { SetPair("DeviceNotify", value); }
        }

        [XmlIgnore]
        public string DeviceMessage
        {
            get { return BehaviorSettings.Text(this, "DeviceMessage"); }
            set { SetPair("DeviceMessage", value); }
        }

        #endregion

        #region Shadow copies

        [XmlIgnore]
        public ShadowCopyMode ShadowMode
        {
            get { return BehaviorSettings.Enum(this, "ShadowMode", ShadowCopyMode.Off); }
            set { SetPair("ShadowMode", value.ToString()); }
        }

        [XmlIgnore]
        public string ShadowCopyDir
        {
            get { return BehaviorSettings.Text(this, "ShadowCopyDir"); }
            set { SetPair("ShadowCopyDir", value); }
        }

        [XmlIgnore]
        public int ShadowCopyDirMaxSize
        {
            get { return GetIntValue("ShadowCopyDirMaxSize", 100); }
            set { SetPair("ShadowCopyDirMaxSize", value); }
        }

        [XmlIgnore]
        public UnitsEnum ShadowCopyDirMaxSizeUnits
        {
            get { return BehaviorSettings.Enum(this, "ShadowCopyDirMaxSizeUnits", UnitsEnum.MB); }
            set { SetPair("ShadowCopyDirMaxSizeUnits", value.ToString()); }
        }

        /// <summary>
        /// Days a shadow copy is kept.
        /// </summary>
        [XmlIgnore]
        public int ShadowCopyDirMaxAge
        {
            get { return GetIntValue("ShadowCopyDirMaxAge", 30); }
            set { SetPair("ShadowCopyDirMaxAge", value); }
        }

        [XmlIgnore]
        public List<DeviceException> ShadowCopyExceptions
        {
            get { return _shadowCopyExceptions ?? (_shadowCopyExceptions = BehaviorSettings.ReadList<DeviceException>(this, "ShadowCopyExceptions")); }
            set { _shadowCopyExceptions = value; }
        }

        #endregion
    }
}
