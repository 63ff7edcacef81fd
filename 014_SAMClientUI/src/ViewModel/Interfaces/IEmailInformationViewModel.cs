/*
 * Declares the contract for the email part of a form: whether to send email and the distribution
 * list to use. It also carries per-property validation errors through members shaped like
 * INotifyDataErrorInfo's HasErrors, GetErrors and ErrorsChanged. Callers can add, remove or clear
 * these errors by property name.
 */
using System.Collections;
using System.ComponentModel;

namespace SAM.Client.UI.ViewModel.Interfaces
{
    public interface IEmailInformationViewModel 
    {
        bool DoSendEmail { get; set; }
        string EmailDistributionList { get; set; }

        bool IsBlockingActionInProgress { get; set; }
        bool IsInDesignMode { get; }

        void Cleanup();

        bool HasErrors { get; }
        void ClearPropertyErrors(string propertyName);
        void AddPropertyError(string propertyName, string errorMessage);
        void RemovePropertyError(string propertyName, string errorMessage);
        event System.EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        IEnumerable GetErrors(string propertyName);

        event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    }
}
