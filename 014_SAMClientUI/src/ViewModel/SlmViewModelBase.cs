/*
 * Base view model that keeps a list of error messages per property name, reports them through
 * INotifyDataErrorInfo, and adds a flag for a blocking action in progress. AddPropertyError,
 * RemovePropertyError and ClearPropertyErrors all change one shared dictionary. Add and Remove
 * raise ErrorsChanged only when a message is actually added or removed, while Clear raises it
 * whenever the property has an entry. GetErrors and HasErrors read the same dictionary back for
 * bindings.
 */
using GalaSoft.MvvmLight;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SAM.Client.UI.ViewModel
{
    public class SlmViewModelBase : ViewModelBase, INotifyDataErrorInfo
    {
        //The errors per property for the INotifyDataErrorInfo implementation.
        private readonly Dictionary<string, List<string>> propertyErrors = new Dictionary<string, List<string>>();

        #region IsBlockingActionInProgress Property
        public const string IsBlockingActionInProgressProperty = "IsBlockingActionInProgress";
        private bool _isBlockingActionInProgress;

        public bool IsBlockingActionInProgress
        {
            get
            {
                return _isBlockingActionInProgress;
            }
            set
            {
                // Unlike the other setters in these view models, there is no equality check here,
                // so PropertyChanged is raised on every assignment even when the value is
                // unchanged.
                _isBlockingActionInProgress = value;
                RaisePropertyChanged(IsBlockingActionInProgressProperty);
            }
        }
        #endregion



        #region INotifyDataErrorInfo Members

        public void ClearPropertyErrors(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                // Whitespace-only names are rejected as well as null and empty ones.
                throw new System.ArgumentException("propertyName cannot be null or empty", "propertyName");
            }

            if (propertyErrors.ContainsKey(propertyName))
            {
                // The emptied list stays in the dictionary. HasErrors skips it through its Count
                // check, and GetErrors returns it empty.
                propertyErrors[propertyName].Clear();
                CallErrorsChanged(propertyName);
            }
        }

        private void CallErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        public void AddPropertyError(string propertyName, string errorMessage)
        {
            if (!propertyErrors.ContainsKey(propertyName))
            {
                propertyErrors.Add(propertyName, new List<string>());
            }

            // Duplicate messages are skipped without raising ErrorsChanged. For example, adding
            // "Required" twice to Name leaves one entry and raises one event.
            if (!propertyErrors[propertyName].Contains(errorMessage))
            {
                propertyErrors[propertyName].Add(errorMessage);
                CallErrorsChanged(propertyName);
            }
        }

        public void RemovePropertyError(string propertyName, string errorMessage)
        {
            if (propertyErrors.ContainsKey(propertyName))
            {
                if (propertyErrors[propertyName].Contains(errorMessage))
                {
                    propertyErrors[propertyName].Remove(errorMessage);
                    CallErrorsChanged(propertyName);
                }
            }
        }

        public event System.EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            // A null name, or one that has never had an error, gets a new empty list. Other names
            // get the stored list itself, which later adds and removes change.
            if (propertyName == null || !propertyErrors.ContainsKey(propertyName))
            {
                return new List<string>(0);
            }

            return propertyErrors[propertyName];
        }

        public bool HasErrors
        {
            get
            {
                // True if any property's list is non-empty. Keys left behind empty by Clear or
                // Remove don't count.
                return propertyErrors.Any(peDictionaryEntry => peDictionaryEntry.Value.Count > 0);
            }
        }

        #endregion
    }
}
