/*
 * Opens a single-object selection dialog listing policy tasks. When the user confirms, it stores
 * the chosen task's name and id and raises OnPolicyTaskChanged. It follows the same flow as
 * SelectSingleObjectBaseCommand but keeps its own fields and event. Execution is allowed for a
 * null parameter or one that converts to true, and a false bool makes OnExecute return without
 * opening anything.
 */
using Microsoft.Practices.Unity;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using System;

namespace SAM.Client.UI.Commands
{
    public class SelectPolicyTaskCommand : BaseCommandWithEditRights
    {
        private ISearchObjectViewModel policyTaskViewModel;
        private ISelectSingleObjectDialog dialog;

        /// <summary>
        /// Raised only after a confirmed selection, when PolicyTaskName and PolicyTaskIdn already
        /// hold the new values.
        /// </summary>
        public event EventHandler OnPolicyTaskChanged;

        public ISearchObjectViewModel PolicyTaskViewModel
        {
            get
            {
                return policyTaskViewModel;
            }
            set
            {
                policyTaskViewModel = value;
            }
        }
        public ISelectSingleObjectDialog Dialog
        {
            get
            {
                return dialog;
            }
            set
            {
                dialog = value;
            }
        }

        public string PolicyTaskName { get; set; }
        public int PolicyTaskIdn { get; set; }

        public override bool OnCanExecute(object parameter)
        {
            // A value that Convert.ToBoolean cannot convert throws instead of returning false.
            return parameter == null || Convert.ToBoolean(parameter);
        }

        public override void OnExecute(object parameter)
        {
            if (parameter is bool && !Convert.ToBoolean(parameter))
            {
                return;
            }

            policyTaskViewModel = new PolicyTaskDialogViewModel { UnityContainer = UnityContainer };
            dialog = UnityContainerExtensions.Resolve<ISelectSingleObjectDialog>(UnityContainer);
            dialog.ViewModel = policyTaskViewModel;
            dialog.DialogTitle = StringResources.SelectPolicyTaskDialogTitle;
            dialog.HelpString = StringResources.HelpSelectPolicyTaskDialog;
            dialog.Closed += SelectSingleObjectDialogClosed;
            dialog.ShowDialog();
        }

        public void SelectSingleObjectDialogClosed(object sender, EventArgs e)
        {
            // Detaching first stops handlers from piling up if the container returns the same
            // dialog instance on later runs.
            dialog.Closed -= SelectSingleObjectDialogClosed;

            // Cancel, or a null DialogResult, leaves the previous name and id unchanged.
            if (dialog.DialogResult != true)
            {
                return;
            }

            // Requires the view model to have a selected object whenever the dialog closes with
            // true.
            PolicyTaskName = policyTaskViewModel.SelectedObject.ObjectName;
            PolicyTaskIdn = policyTaskViewModel.SelectedObject.ObjectIdn;

            if (OnPolicyTaskChanged != null)
            {
                OnPolicyTaskChanged(this, new EventArgs());
            }
        }
    }
}
