/*
 * Read-only tree-list row wrapping one PatchBiz.ShadowCopyAction record. Every property reads
 * through the wrapped object, so values change only if that object does. ConvertBizToUI wraps a
 * whole list of business records at once. Two kinds of property turn raw values into display text:
 * dates before 1970 become empty, and the action code becomes a localized Yes or No.
 */
using System;
using System.Text;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Database.GridBnf;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using System.Collections;
using System.Data;
using CyviVia.ManagementSuite.SoftwareDistribution;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl
{
    public class ShadowCopyAction : TreeListNode 
    {
        /// <summary>
        /// Set once in the constructor; every getter reads it without a null check.
        /// </summary>
        protected CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction _data = null;

        public override int ID
        {
            get { return _data.ID; }
        }

        public int Computer_Idn
        {
            get { return _data.Computer_Idn; }
        }

        public string DeviceDescription
        {
            get { return _data.DeviceDescription; }
        }

        public string DeviceLabel
        {
            get { return _data.DeviceLabel; }
        }

        public string FileName
        {
            get { return _data.FileName; }
        }

        public DateTime FileDate
        {
            get { return _data.FileDate; }
        }

        /// <summary>
        /// Any date earlier than 1 January 1970 returns an empty string, so 1969-12-31 gives empty
        /// text, while 1970-01-01 itself is formatted with the current culture.
        /// </summary>
        public string FileDateAsString
        {
            get
            {
                if (_data.FileDate < new DateTime(1970, 1, 1))  // Used to exclude negative UnixDateTime
                    return "";
                else
                    return _data.FileDate.ToString();
            }
        }

        public long FileSize
        {
            get { return _data.FileSize; }
        }

        public string VolumeSerial
        {
            get { return _data.VolumeSerial; }
        }

        public string InstancePath
        {
            get { return _data.InstancePath; }
        }

        public string CachedFileName
        {
            get { return _data.CachedFileName; }
        }

        /// <summary>
        /// Yes only for SDC_VOLUME_ENCRYPTED_ACTION_CODE; every other code shows No.
        /// </summary>
        public string Encrypted
        {
            get
            {
                if (_data.ActionCode == CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.SDC_VOLUME_ENCRYPTED_ACTION_CODE)
                    return CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnValue.Yes");
                else
                    return CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnValue.No");
            }
        }

        public CyviVia.ManagementSuite.PatchBiz.SecurityActionCode ActionCode
        {
            get { return _data.ActionCode; }
        }

        public DateTime ActionDate
        {
            get { return _data.ActionDate; }
        }

        public string DateAsString
        {
            get
            {
                if (_data.ActionDate < new DateTime(1970, 1, 1))  // Used to exclude negative UnixDateTime
                    return "";
                else
                    return _data.ActionDate.ToString();
            }
        }

        public CyviVia.ManagementSuite.PatchBiz.SecurityActionType ActionType
        {
            get { return _data.ActionType; }
        }

        public string UserName
        {
            get { return _data.UserName; }
        }

        public string ComputerName
        {
            get { return _data.ComputerName; }
        }

        /// <summary>
        /// Returns null for null input, and otherwise a new list of wrappers in input order; an
        /// empty input gives an empty list. The foreach cast throws InvalidCastException if an
        /// element is not a PatchBiz.ShadowCopyAction.
        /// </summary>
        internal static ArrayList ConvertBizToUI(ArrayList input)
        {
            if (input == null)
                return null;

            ArrayList result = new ArrayList();
            foreach (CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction shadowCopyActionData in input)
            {
                ShadowCopyAction shadowCopyAction = new ShadowCopyAction(shadowCopyActionData);
                result.Add(shadowCopyAction);
            }

            return result;
        }

        public ShadowCopyAction(CyviVia.ManagementSuite.PatchBiz.ShadowCopyAction data)
        {
            _data = data;
            // The selected image uses the same index, so the icon stays the same on selection.
            ImageIndex = 112;
            SelectedImageIndex = ImageIndex;
        }

        /// <summary>
        /// These rows offer neither a properties view nor column configuration.
        /// </summary>
        public override bool CanProperties
        {
            get { return false; }
        }

        public override bool CanConfigureColumns
        {
            get { return false; }
        }
    }
}
