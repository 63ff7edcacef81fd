using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
    /// <summary>
    /// A ComboBox subclass that allows Enter/Return keypresses to be input as
    /// a KeyDown event (as opposed to being accepted by a dialog).
    /// 
    /// This is used to provide a more accurate PreviewKeyDown event.
    /// </summary>
    public class AllowEnterComboBox : ComboBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            // Only a bare Return counts; with Shift, Ctrl or Alt held, the base class decides.
            if (keyData.Equals(Keys.Return))
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

    }
}
