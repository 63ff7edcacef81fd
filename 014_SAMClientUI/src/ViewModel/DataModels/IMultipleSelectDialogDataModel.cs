/*
 * Supplies rows to a multiple-select dialog: LoadSelectableData takes a filter keyword,
 * SelectableData holds the rows, and two events report completion or failure.
 */
using System.Collections;

namespace SAM.Client.UI.ViewModel.DataModels
{
    public interface IMultipleSelectDialogDataModel
    {
        void LoadSelectableData(string filterKeyword);
        IEnumerable SelectableData { get; }

        string ColumnFieldNames { get; set; }

        event System.EventHandler OnLoadSelectableDataComplete;
        event EventHandlers.ExceptionEventHandler OnLoadSelectableDataError;
    }
}
