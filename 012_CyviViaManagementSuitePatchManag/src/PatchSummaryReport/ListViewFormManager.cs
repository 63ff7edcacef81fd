using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Security.Quantification;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.PatchSummaryReport
{
  /// <summary>
  /// Class for creating, opening and closing Predictive Patch related ListViewForms.
  /// </summary>
  public static class ListViewFormManager
  {
    /// <summary>
    /// Keyed by UniqueFormName, so at most one form per name is registered at a time.
    /// </summary>
    static Hashtable existingForms = new Hashtable();

    /// <summary>
    /// Open a ListViewForm with the specified input parameters.
    /// </summary>
    /// <param name="parameters">
    /// Object containing the input parameters for the form being created.
    /// </param>
    /// <typeparam name="T">Type of form, e.g. WinefacResultForm</typeparam>
    /// <returns>A form of type T</returns>
    public static T OpenForm<T>(List<object> parameters) where T :  SearchableListViewForm, new()
    {
      // The form must be built and initialized first, because its UniqueFormName depends on the
      // parameters. If a form with that name exists, this instance is never shown.
      T newForm = new T();
      newForm.InitializeForm(parameters);

      if (existingForms.ContainsKey(newForm.UniqueFormName))
      {
        // Assumes a name is only ever registered by forms of type T, otherwise the cast throws.
        T existingForm = (T) existingForms[newForm.UniqueFormName];
        existingForm.Focus();
        existingForm.ReloadContents();
        if (existingForm.WindowState == FormWindowState.Minimized)
          existingForm.WindowState = FormWindowState.Normal;  
        return existingForm;
      }         
      else
      {
        newForm.Text = newForm.UniqueFormName;
        newForm.FormClosing += FormClosing;
        existingForms[newForm.UniqueFormName] = newForm;
        newForm.ReloadContents();
        newForm.Show();
        return newForm;
      }
    }

    /// <summary>
    /// Remove the form closed from the Hashtable of existing forms.
    /// </summary>
    private static void FormClosing(object sender, FormClosingEventArgs e)
    {
      var form = (SearchableListViewForm) sender;
      object key = null;
      foreach (DictionaryEntry entry in existingForms)
      {
        if (ReferenceEquals(entry.Value, form))
          key = entry.Key;
      }
      if (key != null)
        existingForms.Remove(key);
    }
    
    /// <summary>
    /// Close all the existing ListViewForms.
    /// </summary>
    public static void CloseExistingForms()
    {
      // Values are copied first because each Close raises FormClosing, which removes entries from
      // the table.
      ArrayList existingFormsArray = new ArrayList(existingForms.Values);
      foreach (Form f in existingFormsArray)
      {
        f.Close();
      }
      // Also drops entries for forms whose closing was cancelled.
      existingForms.Clear();
    }
  }
}
