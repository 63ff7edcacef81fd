/*
 * Launches a report from a chart view model. The command is enabled only when the parameter is a
 * non-empty string and the model's CanReportData returns true. Execute stores the string and, if
 * the model is also a ViewModelBase, calls LaunchReport with an empty string. If anything throws,
 * it first tries the authentication prompt; otherwise it shows an error dialog on the UI thread.
 */
using System;
using System.Windows.Input;

using GalaSoft.MvvmLight;

using SAM.Client.UI.Extensions;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Charts;

namespace SAM.Client.UI.Commands
{
    using GalaSoft.MvvmLight;

    using SAM.Client.UI.Extensions;
    using SAM.Client.UI.Resources;

    using SAM.Client.UI.ViewModel.Charts;

    public class ReportCommand : ICommand
    {
        private readonly IChartViewModel model;
        private string executeParameter;

        public ReportCommand(IChartViewModel viewModel)
        {
            this.model = viewModel;
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // For example, null or the integer 5 returns false, an empty string returns false, and
            // "x" leaves the answer to CanReportData.
            if (parameter is string)
            {
                if (string.IsNullOrEmpty(parameter as string))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return this.model.CanReportData();
        }

        public void Execute(object parameter)
        {
            try
            {
                // A non-string parameter makes Execute do nothing.
                if (parameter is string)
                {
                    this.executeParameter = parameter as string;
                    // A model that is not a ViewModelBase leaves the as-cast null, so no report is
                    // launched.
                    var viewModel = this.model as ViewModelBase;
                    if (viewModel != null)
                    {
                        viewModel.LaunchReport(string.Empty);
                    }
                }
            }
            catch (Exception e)
            {
                // If the exception led to an authentication prompt, no error dialog follows.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(e))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.ShowErrorDialog(e, StringResources.UnableToShowReport, StringResources.ErrorTitle);
                });
            }
        }

        public event EventHandler CanExecuteChanged;
    }
}
