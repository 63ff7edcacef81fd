/*
 * Lets the user pick, create, edit and delete definition filters, keeping the choice in
 * CurrentFilterIdn. It starts from GlobalBiz.CurrentFilterIdn. LoadFilters fills the list from
 * ViewFilter.LoadMineOrPublic and selects the entry with that id, and every save or delete reloads
 * the list. OK takes the selected filter's id, or keeps CurrentFilterIdn when nothing is selected.
 * It writes the id back to GlobalBiz only while UpdateGlobalFilterIdn is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.Filters
{
	/// <summary>
	/// Lists the definition filters the user may use (own and public), makes new ones and edits
	/// or deletes them with EditFilterForm; OK applies the chosen filter, to the tool's view
	/// unless UpdateGlobalFilterIdn is cleared.
	/// </summary>
	public class ManageFiltersForm : StyledForm.StyledForm
	{
		private ListBox listBoxFilters;
		private Button buttonNew;
		private Button buttonEdit;
		private Button buttonDelete;
		private Button buttonOK;
		private Button buttonCancel;

		/// <summary>
		/// Set this to false before showing the form to read CurrentFilterIdn without changing the
		/// global filter.
		/// </summary>
		public bool UpdateGlobalFilterIdn = true;
		/// <summary>
		/// Id of the filter to select; it becomes 0 when the current filter is deleted.
		/// </summary>
		public int CurrentFilterIdn;

		public ManageFiltersForm()
		{
			listBoxFilters = new ListBox();
			buttonNew = new Button();
			buttonEdit = new Button();
			buttonDelete = new Button();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			listBoxFilters.Location = new Point(12, 36);
			listBoxFilters.Size = new Size(300, 220);
			listBoxFilters.SelectedIndexChanged += (s, e) => UpdateButtons();
			// Double-click shares the Edit handler, which does nothing when no filter is selected.
			listBoxFilters.DoubleClick += buttonEdit_Click;
			buttonNew.Location = new Point(322, 36);
			buttonNew.Text = PatchResources.GetMenuString("MenuItem.New");
			buttonNew.Click += buttonNew_Click;
			buttonEdit.Location = new Point(322, 66);
			buttonEdit.Text = PatchResources.GetString("ButtonText.Edit");
			buttonEdit.Click += buttonEdit_Click;
			buttonDelete.Location = new Point(322, 96);
			buttonDelete.Text = PatchResources.GetString("ButtonText.Delete");
			buttonDelete.Click += buttonDelete_Click;
			buttonOK.Location = new Point(241, 266);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(322, 266);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(409, 300);
			Controls.AddRange(new Control[] { listBoxFilters, buttonNew, buttonEdit, buttonDelete, buttonOK, buttonCancel });
			Name = "ManageFiltersForm";
			Text = PatchResources.GetString("MenuItem.ManageFilters");
			ResumeLayout(false);
			// Read before LoadFilters so the current filter appears selected.
			CurrentFilterIdn = GlobalBiz.CurrentFilterIdn;
			LoadFilters();
		}

		private ViewFilter SelectedFilter
		{
			get { return listBoxFilters.SelectedItem as ViewFilter; }
		}

		private void LoadFilters()
		{
			listBoxFilters.Items.Clear();
			foreach (ViewFilter filter in ViewFilter.LoadMineOrPublic())
			{
				listBoxFilters.Items.Add(filter);
				// If no loaded filter has this id, nothing is selected, and UpdateButtons leaves
				// Edit and Delete off.
				if (filter.ID == CurrentFilterIdn)
					listBoxFilters.SelectedItem = filter;
			}
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			buttonEdit.Enabled = buttonDelete.Enabled = SelectedFilter != null;
		}

		private void buttonNew_Click(object sender, EventArgs e)
		{
			ViewFilter filter = new ViewFilter();
			using (EditFilterForm form = new EditFilterForm(filter))
			{
				if (DialogResult.OK == form.ShowDialog())
				{
					// Takes the ID the edit form left on the new filter, so the reload selects it.
					CurrentFilterIdn = filter.ID;
					LoadFilters();
				}
			}
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			if (SelectedFilter == null)
				return;
			// Reloads only after OK, so the list shows the saved filter.
			using (EditFilterForm form = new EditFilterForm(SelectedFilter))
			{
				if (DialogResult.OK == form.ShowDialog())
					LoadFilters();
			}
		}

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			ViewFilter filter = SelectedFilter;
			if (filter == null)
				return;
			// No is the default button, so pressing Enter alone never deletes.
			if (DialogResult.Yes != StyledMessageBox.Show(string.Format(PatchResources.GetString("Patch.AreYouSureYouWantToDelete"), filter.Name),
					PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
				return;
			filter.Delete();
			// Resets CurrentFilterIdn when the deleted filter was the current one, so OK does not
			// apply the id of a removed filter.
			if (CurrentFilterIdn == filter.ID)
				CurrentFilterIdn = 0;
			LoadFilters();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// With nothing selected, OK keeps the earlier id, e.g. 0 after the current filter was
			// deleted.
			if (SelectedFilter != null)
				CurrentFilterIdn = SelectedFilter.ID;
			if (UpdateGlobalFilterIdn)
				GlobalBiz.CurrentFilterIdn = CurrentFilterIdn;
			DialogResult = DialogResult.OK;
		}
	}
}
