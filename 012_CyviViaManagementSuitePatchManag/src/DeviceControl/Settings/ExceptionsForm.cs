/*
 * Edits one device control exception list on a private copy. The constructor clones each
 * DeviceException into _exceptions. Add and Edit go through ExceptionPropertiesForm with a
 * DeviceExceptionNode. LoadList redraws the ListView from _exceptions, tagging each item with its
 * exception. The four factory methods choose the identifier names offered as Parameter and the
 * enum names offered as Access; only the shadow-copy form relabels the last column. The caller
 * reads GetExceptions after OK, and Cancel discards the copy because the caller's objects were
 * never touched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

using DC = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
	/// <summary>
	/// The exceptions of one device control list (storage volumes, CD/DVD drives, other devices or
	/// shadow copies): add, edit and delete them. The form works on copies; GetExceptions gives
	/// the list to keep after OK.
	/// </summary>
	public class ExceptionsForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Working copy. Each list item's Tag holds one of these objects, and Delete removes it by
		/// reference.
		/// </summary>
		private readonly List<DC.DeviceException> _exceptions = new List<DC.DeviceException>();
		/// <summary>
		/// Choices for the Parameter field. Add uses the first entry as the default, so the array
		/// must not be empty; the same holds for _accesses.
		/// </summary>
		private readonly string[] _parameters;
		private readonly string[] _accesses;
		private ListView listViewExceptions;
		private Button buttonAdd;
		private Button buttonEdit;
		private Button buttonDelete;
		private Button buttonOK;
		private Button buttonCancel;

		/// <summary>
		/// Shared by the volume and CD/DVD lists; these are three VolumeIdentifier names, while the
		/// shadow-copy list offers all of them.
		/// </summary>
		private static readonly string[] VolumeParameters = { DC.VolumeIdentifier.VolumeGUID.ToString(), DC.VolumeIdentifier.VolumeLabel.ToString(), DC.VolumeIdentifier.InstancePath.ToString() };

		public static ExceptionsForm GetNewVolumeExceptionsForm(List<DC.DeviceException> exceptions)
		{
			return new ExceptionsForm(exceptions, VolumeParameters, Enum.GetNames(typeof(DC.VolumeAccess)), false);
		}

		public static ExceptionsForm GetNewCdDvdExceptionsForm(List<DC.DeviceException> exceptions)
		{
			// Same parameters and access values as the volume list.
			return new ExceptionsForm(exceptions, VolumeParameters, Enum.GetNames(typeof(DC.VolumeAccess)), false);
		}

		public static ExceptionsForm GetNewDeviceExceptionsForm(List<DC.DeviceException> exceptions)
		{
			return new ExceptionsForm(exceptions, new[] { DC.DeviceIdentifier.DeviceInstanceID.ToString(), DC.DeviceIdentifier.HardwareID.ToString() },
				Enum.GetNames(typeof(DC.AllowDenyType)), false);
		}

		public static ExceptionsForm GetNewShadowCopyExceptionsForm(List<DC.DeviceException> exceptions)
		{
			return new ExceptionsForm(exceptions, Enum.GetNames(typeof(DC.VolumeIdentifier)), Enum.GetNames(typeof(DC.ShadowCopyMode)), true);
		}

		private ExceptionsForm(List<DC.DeviceException> exceptions, string[] parameters, string[] accesses, bool shadowCopy)
		{
			_parameters = parameters;
			_accesses = accesses;
			if (exceptions != null)
				foreach (DC.DeviceException exception in exceptions)
					_exceptions.Add(new DC.DeviceException { Name = exception.Name, Parameter = exception.Parameter, Value = exception.Value, Access = exception.Access });

			listViewExceptions = new ListView();
			buttonAdd = new Button();
			buttonEdit = new Button();
			buttonDelete = new Button();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			listViewExceptions.FullRowSelect = true;
			listViewExceptions.HideSelection = false;
			listViewExceptions.Location = new Point(12, 40);
			listViewExceptions.Size = new Size(470, 220);
			listViewExceptions.View = View.Details;
			listViewExceptions.Columns.Add(PatchResources.GetString("ColumnHeader.Description"), 150);
			listViewExceptions.Columns.Add(PatchResources.GetString("ColumnHeader.Parameter"), 100);
			listViewExceptions.Columns.Add(PatchResources.GetString("ColumnHeader.Value"), 120);
			listViewExceptions.Columns.Add(shadowCopy ? PatchResources.GetString("ColumnHeader.ShadowCopy") : PatchResources.GetString("ColumnHeader.Access"), 90);
			listViewExceptions.SelectedIndexChanged += (s, e) => UpdateButtons();
			listViewExceptions.DoubleClick += (s, e) => EditSelected();
			buttonAdd.Location = new Point(492, 40);
			buttonAdd.Text = PatchResources.GetString("ButtonText.Add");
			// A new exception starts with the first parameter and the first access name. It joins
			// the list only if the properties dialog returns OK.
			buttonAdd.Click += (s, e) =>
			{
				DeviceExceptionNode node = new DeviceExceptionNode();
				node.Parameter = _parameters[0];
				node.Access = _accesses[0];
				using (ExceptionPropertiesForm form = new ExceptionPropertiesForm(node, _parameters, _accesses))
					if (form.ShowDialog() == DialogResult.OK)
					{
						_exceptions.Add(node.Exception);
						LoadList();
					}
			};
			buttonEdit.Location = new Point(492, 70);
			buttonEdit.Text = PatchResources.GetString("ButtonText.Edit");
			buttonEdit.Click += (s, e) => EditSelected();
			buttonDelete.Location = new Point(492, 100);
			buttonDelete.Text = PatchResources.GetString("ButtonText.Delete");
			buttonDelete.Click += (s, e) =>
			{
				// Removes the exception of every selected item, so a multi-selection deletes them
				// all.
				foreach (ListViewItem item in listViewExceptions.SelectedItems)
					_exceptions.Remove((DC.DeviceException)item.Tag);
				LoadList();
			};
			// OK and Cancel close through DialogResult alone; this form does no validation.
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(411, 272);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(492, 272);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(580, 306);
			Controls.AddRange(new Control[] { listViewExceptions, buttonAdd, buttonEdit, buttonDelete, buttonOK, buttonCancel });
			Name = "ExceptionsForm";
			Text = PatchResources.GetString("DeviceControl.Exceptions");
			ResumeLayout(false);
			// Runs after the controls exist, filling the list and setting the button states.
			LoadList();
		}

		/// <summary>
		/// The exceptions as the form leaves them.
		/// </summary>
		public List<DC.DeviceException> GetExceptions()
		{
			// A new list on each call, holding the same objects the form edited.
			return new List<DC.DeviceException>(_exceptions);
		}

		private void EditSelected()
		{
			// Editing needs exactly one selected row, the same rule as the Edit button.
			if (listViewExceptions.SelectedItems.Count != 1)
				return;
			// Nothing is written back here. On OK the list is only reloaded, so any change must
			// reach the tagged object through the node.
			DeviceExceptionNode node = new DeviceExceptionNode((DC.DeviceException)listViewExceptions.SelectedItems[0].Tag);
			using (ExceptionPropertiesForm form = new ExceptionPropertiesForm(node, _parameters, _accesses))
				if (form.ShowDialog() == DialogResult.OK)
					LoadList();
		}

		private void LoadList()
		{
			// Rebuilding every item drops the selection, so the UpdateButtons call that follows
			// turns Edit and Delete off.
			listViewExceptions.Items.Clear();
			foreach (DC.DeviceException exception in _exceptions)
			{
				DeviceExceptionNode node = new DeviceExceptionNode(exception);
				// The shown text comes from the node's display strings; the Tag keeps the raw
				// exception for Edit and Delete.
				ListViewItem item = new ListViewItem(new[] { node.Name, node.ParameterDisplayString, node.Value, node.AccessDisplayString });
				item.Tag = exception;
				listViewExceptions.Items.Add(item);
			}
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			// Edit needs exactly one selected row, Delete at least one.
			buttonEdit.Enabled = listViewExceptions.SelectedItems.Count == 1;
			buttonDelete.Enabled = listViewExceptions.SelectedItems.Count > 0;
		}
	}
}
