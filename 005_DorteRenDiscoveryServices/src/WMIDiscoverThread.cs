/*
 * Runs one WMI scan per thread. DoWork wraps the whole scan so that any exception is logged as an
 * error and does not leave the thread. GetAddressData tries the logins in list order and keeps the
 * first one for which a WMIDevice can be created. It then queries every rule and adds fixed
 * attributes naming the login, config, scan type and address. The finished record is serialized to
 * XML once and sent one of two ways, and a failure on either path is only logged.
 */
using System;
using System.Collections.Generic;
using DorteRen.AssetControl;
using DorteRen.Classes;
using DorteRen.Core;
using DorteRen.Database;
using DorteRen.DiscoveryServices.DSReceive;
using DorteRen.Utility;

namespace DorteRen.DiscoveryServices
{
    /// <summary>
    /// Scans one address over WMI: connects with the first login the device accepts, reads each
    /// rule's class and turns the rule's fields into attributes of a device record, which goes to
    /// the receive service or, for a remote scanner, into a file under FilePath.
    /// </summary>
    public class WMIDiscoverThread : MultiThread
    {
        public const string SCANTYPEWMI = "WMI";

        public string Address { get; set; }
        public string ConfigName { get; set; }
        public LDPRODUCT Product { get; set; }
        /// <summary>The core's device the address belongs to, when the address came from a query.</summary>
        public string DeviceID { get; set; }
        public CachedMetaData Cache { get; set; }
        public List<WindowsLogin> Logins { get; set; }
        public WMIRuleList RuleList { get; set; }
        public IDSReceive Service { get; set; }
        public bool RemoteScanner { get; set; }
        public string FilePath { get; set; }

        public override void DoWork()
        {
            try
            {
                GetAddressData();
            }
            catch (Exception ex)
            {
                LogMessage("WMIDiscoverThread.DoWork." + Name + ": " + ex.Message + " " + ex.StackTrace, LogFile.LOG_TYPE.ERROR);
            }
        }

        private void GetAddressData()
        {
            string sAddress = MP_IPFuncs.UnPadIP(Address);
            WMIDevice wmi = null;
            WindowsLogin login = null;
            // A null Logins is treated as empty. Each rejected login is logged only as INFO, and
            // when none is accepted the scan ends with no record and no error entry.
            foreach (WindowsLogin l in Logins ?? new List<WindowsLogin>())
            {
                try
                {
                    wmi = new WMIDevice(sAddress, l.UserName, l.Password);
                    login = l;
                    break;
                }
                catch (Exception ex)
                {
                    LogMessage("WMIDiscoverThread.GetAddressData." + Name + ": " + ex.Message, LogFile.LOG_TYPE.INFO);
                }
            }
            if (wmi == null)
                return;

            Device dev = new Device();
            dev.ScanType.Type = SCANTYPEWMI;
            // A DeviceID ties the record to that core device. Without one, the record is linked by
            // Address as given, under the same attribute name as SNMPAddress.LinkAttribute.
            dev.Link = string.IsNullOrEmpty(DeviceID) ? new DeviceLinkAttr("Device.Network.TCPIP.Address", Address) : new DeviceLinkAttr("Device ID", DeviceID);
            foreach (WMIRule rule in RuleList ?? new WMIRuleList())
            {
                if (rule.Fields == null)
                    continue;
                // Several instances of a class are told apart by the rule's key property.
                foreach (Dictionary<string, string> inst in wmi.Query(rule.Namespace, rule.WMIClassName, rule.Limiter))
                {
                    // sKey stays null when the rule has no key or the instance lacks that
                    // property, so those attributes carry no key.
                    string sKey = null;
                    if (!string.IsNullOrEmpty(rule.Key))
                        inst.TryGetValue(rule.Key, out sKey);
                    foreach (WMIRuleField field in rule.Fields)
                    {
                        string sValue;
                        // A field missing from the instance adds no attribute rather than an empty
                        // one.
                        if (inst.TryGetValue(field.Field, out sValue))
                            dev.Attributes.Add(new DeviceAttr(rule.Component + "." + field.Attribute, sValue, sKey));
                    }
                }
            }
            string sDate = Dates.GetAmericanStringFromDate(DateTime.Now);
            dev.Attributes.Add(new DeviceAttr("Device.Last Scanned Date", sDate));
            // login is never null here, because wmi is only set together with it.
            dev.Attributes.Add(new DeviceAttr("Device.WMI Data.Login Name", login.Name));
            dev.Attributes.Add(new DeviceAttr("Device.WMI Data.Last Scan Config", ConfigName));
            dev.Attributes.Add(new DeviceAttr("Device.Scan Type", SCANTYPEWMI));
            // The address is stored both padded and unpadded, both built from the unpadded form
            // used for the connection.
            dev.Attributes.Add(new DeviceAttr("Device.Network.TCPIP.Address", MP_IPFuncs.PadIP(sAddress)));
            dev.Attributes.Add(new DeviceAttr("Device.Network.TCPIP.Address Unpadded", sAddress));

            string sXML = XmlStuff.ConvertXmlDocToString(dev.BuildXml());
            if (RemoteScanner)
            {
                // FilePath is joined by plain concatenation, so it needs its trailing separator; a
                // new GUID gives every scan its own file.
                string sFile = FilePath + Guid.NewGuid().ToString() + ".xml";
                if (!MPFile.SaveScanFile(sFile, sXML))
                    LogMessage("WMIDiscoverThread.GetAddressData." + Name + ": Could not save data to " + sFile, LogFile.LOG_TYPE.ERROR);
            }
            else
            {
                string sResult = Service.ReceiveFile(sXML);
                // A non-empty reply from the receive service means the save failed; the record is
                // logged and not sent again.
                if (!string.IsNullOrEmpty(sResult))
                    LogMessage("WMIDiscoverThread.GetAddressData." + Name + ": Could not save data to " + Service.Url + " " + sResult, LogFile.LOG_TYPE.ERROR);
            }
        }
    }
}
