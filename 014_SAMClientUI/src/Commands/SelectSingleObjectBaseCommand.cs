/*
 * Base class for commands that show a single-object selection dialog. A subclass sets
 * SearchObjectViewModel and Dialog and subscribes SelectSingleObjectDialogClosed to Dialog.Closed.
 * On a confirmed close, the selected object's name and id are copied into SelectedObjectName and
 * SelectedObjectIdn before OnSelectedObjectChanged is raised.
 */
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using System;

namespace SAM.Client.UI.Commands
{
    public class SelectSingleObjectBaseCommand : BaseCommandWithEditRights
    {
        public event EventHandler OnSelectedObjectChanged;

        public ISearchObjectViewModel SearchObjectViewModel { get; set; }

        public ISelectSingleObjectDialog Dialog { get; set; }

        public string SelectedObjectName { get; set; }
        public int SelectedObjectIdn { get; set; }

        public void SelectSingleObjectDialogClosed(object sender, EventArgs e)
        {
            // Detached first, so a dialog reused across runs calls this handler only once per
            // close.
            Dialog.Closed -= SelectSingleObjectDialogClosed;

            // Any result other than true, including null, keeps the previous selection values.
            if (Dialog.DialogResult != true)
            {
                return;
            }

            SelectedObjectName = SearchObjectViewModel.SelectedObject.ObjectName;
            SelectedObjectIdn = SearchObjectViewModel.SelectedObject.ObjectIdn;

            if (OnSelectedObjectChanged != null)
            {
                OnSelectedObjectChanged(this, new EventArgs());
            }
        }
    }
}
