/*
 * Loads the computer groups whose names match a filter keyword for a multiple-select dialog,
 * turning each service summary into a SAMComputerGroup. The service call is asynchronous. Results
 * are stored and completion is raised on the UI thread. A failure to start the call, or to end it
 * and convert the results, raises the error event instead.
 */
using SAM.Client.UI.AdministrationService;
using System;
using System.Linq;
using Microsoft.Practices.Unity;

namespace SAM.Client.UI.ViewModel.DataModels
{
    public class ComputerGroupsMultipleSelectDialogDataModel : MultipleSelectDialogDataModelBase
    {
        public override void GetSelectableDataAsync(string filterKeyword)
        {
            try
            {
                var adminService = ViewModelLocator.Container.Resolve<IAdministrationService>();
                adminService.BeginGetComputerGroupsByName(filterKeyword, (asyncResult =>
                {
                    try
                    {
                        // Ending the call and mapping each summary through MyComputerGroupSummary
                        // both run on the callback thread, and either can throw into the catch
                        // below.
                        var computerGroupSummaries = adminService.EndGetComputerGroupsByName(asyncResult);
                        var selectableSummaries = computerGroupSummaries
                            .Select(
                                summary => new MyComputerGroupSummary(summary).ToSAMComputerGroup()).ToArray();

                        Globals.Instance.InvokeOnUiThread(() =>
                        {
                            this.SelectableData = selectableSummaries;
                            CallOnLoadSelectableDataComplete();
                        });
                    }
                    catch (Exception exception)
                    {
                        // Raised on the callback thread, not marshalled to the UI thread the way
                        // the completion event is.
                        this.CallOnLoadSelectableDataError(exception);
                    }
                }), null);
            }
            catch (Exception exception)
            {
                this.CallOnLoadSelectableDataError(exception);
            }
        }
    }
}
