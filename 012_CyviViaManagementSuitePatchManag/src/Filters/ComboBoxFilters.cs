/*
 * Keeps a read-only drop-down of view filters, filled by PatchForm.LoadFilters, and remembers the
 * ID of the last chosen filter in _selectedFilterIdn. Picking the Manage Filters entry does not
 * leave that entry selected. It opens the management dialog, reloads the list, and then reselects
 * either the dialog's filter or the cached one.
 */
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Filters
{
  public class ComboBoxFilters : ComboBox
  {      
    /// <summary>
    /// Gets if ManageFilters is displayed
    /// </summary>
    private bool _allowManageFilters;
 
    /// <summary>
    /// Gets the cached filter idn
    /// </summary>
    private int _selectedFilterIdn;

    private System.ComponentModel.IContainer components;

    public ComboBoxFilters()
    {
      this.InitializeComponent();
      base.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    public void LoadFilters(bool allowManageFilters)
    {
      _allowManageFilters = allowManageFilters;
      PatchForm.LoadFilters(this, allowManageFilters);
    }

    protected override void OnSelectedIndexChanged(System.EventArgs e)
    {
      base.OnSelectedIndexChanged(e);
       
    }

    protected override void OnSelectionChangeCommitted(System.EventArgs e)
    {
      // Returning early skips base.OnSelectionChangeCommitted, so subscribers never see the Manage
      // Filters entry as a committed choice.
      if (SelectedItem == ViewFilter.ManageFilters)
      {
        SelectFilterIdn(_selectedFilterIdn);
          // reset cache if clicked item is Manage Filters
        ManageFiltersForm manageFilterForm = new ManageFiltersForm();
        manageFilterForm.UpdateGlobalFilterIdn = false;
        DialogResult result = manageFilterForm.ShowDialog();
        // The list is rebuilt before any reselection, so the filter IDs are searched among the
        // fresh items.
        LoadFilters(_allowManageFilters);
        if (result == DialogResult.OK && manageFilterForm.CurrentFilterIdn > 0)
          SelectFilterIdn(manageFilterForm.CurrentFilterIdn);
        else
          SelectFilterIdn(_selectedFilterIdn);
        return;
      }
      else if (SelectedItem is ViewFilter)
      {
        _selectedFilterIdn = ((ViewFilter)SelectedItem).ID;
      }

      base.OnSelectionChangeCommitted(e);
    }

    protected override void OnSelectedItemChanged(System.EventArgs e)
    {
      base.OnSelectedItemChanged(e);
    }

    /// <summary>
    /// Caches the ID even when no item matches, and on no match leaves the current selection as it
    /// is. Only ViewFilter items are compared, and the first one with an equal ID wins.
    /// </summary>
    public void SelectFilterIdn(int filterIdn)
    {
      _selectedFilterIdn = filterIdn;
      for (int i = 0; i < Items.Count; i++)
      {
        ViewFilter viewFilter = Items[i] as ViewFilter;
        if (viewFilter != null)
        {
          if (viewFilter.ID == filterIdn)
          {
            base.SelectedIndex = i;
            return;
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
  }
}
