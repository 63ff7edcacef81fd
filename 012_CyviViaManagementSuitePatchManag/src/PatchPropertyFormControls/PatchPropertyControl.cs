using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// Base of the pages of the patch property form: each page loads from and writes to the
	/// patch's definition (PatchXML); its Type tells which part of the definition it edits.
	/// </summary>
	[DesignerCategory("UserControl")]
	public class PatchPropertyControl : UserControl
	{
		public enum ControlType
		{
			PatchInstall,
			PatchUninstall,
			PatchDetect,
			PatchBuilder,
		}

		public HelpIDs helpID = HelpIDs.PatchPropertiesSheet;
		protected PatchXML _patchXML;
		/// <summary>
		/// Set through SetEditable; pages read it to decide whether their fields are writable.
		/// </summary>
		public bool Editable = false;
		private ControlType _type;

		public PatchPropertyControl()
		{
			// Pages start hidden: PatchPropertyTreeNode adds every page to one shared panel.
			Visible = false;
		}

		public PatchPropertyControl(ControlType type) : this()
		{
			_type = type;
		}

		public ControlType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public virtual void SetEditable(bool editable)
		{
			this.Editable = editable;
		}

		public virtual void LoadData(PatchXML patchXML)
		{
			_patchXML = patchXML;
		}

		public virtual void UpdateData(bool includePendingChanges)
		{
		}

		/// <summary>
		/// By default a page reports no pending edits.
		/// </summary>
		public virtual bool ChangesPending()
		{
			return false;
		}
	}
}
