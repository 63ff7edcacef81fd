/*
 * Wraps a trusted-item business record as a list node for the trusted items panel; its read-only
 * properties forward to the record and feed that panel's columns. ConvertBizToUI turns a list of
 * records into such nodes.
 */
using System;
using System.Collections;
using CyviVia.ManagementSuite.WinConsole;

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class TrustedItem : TreeListNode
	{
		/// <summary>
		/// Backing business record; every accessor reads straight through to it.
		/// </summary>
		protected PatchBiz.TrustedItem _data;

		#region Public Accessors
        public string Item { get { return _data.Item; } }
        public string Folder { get { return _data.Folder; } }
        public DateTime AddedDate { get { return _data.AddedDate; } }
        public string AddedDateAsString
        {
            get
            {
                // Any date before 1 January 1971, such as an unset DateTime.MinValue, is shown as
                // an empty string; later dates use the default ToString format.
                if (_data.AddedDate < new DateTime(1971,1,1))
                {
                    return "";
                }
                else
                {
                    return _data.AddedDate.ToString();
                }
            }
        }
        public string Status { get { return _data.StatusAsString; } }
        public string ObjectType { get { return _data.ObjectTypeAsString; } }
		public override int ID { get { return _data.ID; } }
		#endregion

		internal static ArrayList ConvertBizToUI(ArrayList input)
		{
			// Null input gives null and an empty list gives an empty list; each element must be a
			// PatchBiz.TrustedItem, or the foreach cast throws InvalidCastException.
			if (input == null)
				return null;
			ArrayList results = new ArrayList();
            foreach (PatchBiz.TrustedItem data in input)
			{
				TrustedItem uiTrustedItem = new TrustedItem(data);
				results.Add(uiTrustedItem);
			}
			return results;
		}
        public TrustedItem(PatchBiz.TrustedItem data)
		{
			_data = data;
			this.ImageIndex = (int)PatchManagementImages.AntiVirus;
		}
        /// <summary>
        /// Both overrides return false, so trusted item rows offer no properties dialog and no
        /// column configuration.
        /// </summary>
        public override bool CanProperties
        {
            get
            {
                return false;
            }
        }
        public override bool CanConfigureColumns
        {
            get
            {
                return false;
            }
        }
    }
}
