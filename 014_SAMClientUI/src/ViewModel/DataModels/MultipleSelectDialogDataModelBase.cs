using System;
using System.Collections;
using SAM.Client.UI.EventHandlers;

namespace SAM.Client.UI.ViewModel.DataModels
{
    /// <summary>
    /// Base implementation for <see cref="IMultipleSelectDialogDataModel"/>
    /// </summary>
    public abstract class MultipleSelectDialogDataModelBase : IMultipleSelectDialogDataModel
    {
        public abstract void GetSelectableDataAsync(string filterKeyword);

        public IEnumerable SelectableData { get; protected set; }

        public string ColumnFieldNames { get; set; }

        /// <summary>
        /// Called when <see cref="GetSelectableDataAsync"/> has successfully retrieving the data required by data source.
        /// </summary>
        public event EventHandler OnLoadSelectableDataComplete;

        /// <summary>
        /// Called when <see cref="GetSelectableDataAsync"/> has failed retrieving the data required by data source.
        /// </summary>
        public event ExceptionEventHandler OnLoadSelectableDataError;

        /// <summary>
        /// Raises the event only when a handler is attached, so loading with no subscribers is
        /// silent.
        /// </summary>
        protected void CallOnLoadSelectableDataComplete()
        {
            if (OnLoadSelectableDataComplete != null)
            {
                OnLoadSelectableDataComplete(this, new EventArgs());
            }
        }
        protected void CallOnLoadSelectableDataError(Exception exception)
        {
            if (OnLoadSelectableDataError != null)
            {
                OnLoadSelectableDataError(this, new ExceptionEventArgs(exception));
            }
        }
        /// <summary>
        /// Entry point for a load; synchronous failures from the override are raised through the
        /// error event instead of thrown to the caller.
        /// </summary>
        public void LoadSelectableData(string filterKeyword)
        {
            try
            {
                GetSelectableDataAsync(filterKeyword);
            }
            catch (Exception exception)
            {
                this.CallOnLoadSelectableDataError(exception);
            }
        }
    }
}
