/*
 * Tracks whether reclamation notification emails are sent and which distribution list they go to,
 * and records validation errors against the list property. ValidateEmail checks locally for an
 * empty list first. Only a non-blank list goes to the administration service, which checks it
 * asynchronously, and the result is applied on the UI thread. The emailIsBeingValidated flag lets
 * only one service check run at a time. Any edit made during a check is caught when the callback
 * compares the current list with the one it sent. The service and container are resolved lazily on
 * first use.
 */
using GalaSoft.MvvmLight;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using System.Linq;

namespace SAM.Client.UI.ViewModel.Controls.Reclamation
{
    public class ReclamationEmailInformationViewModel : SlmViewModelBase
    {
        #region Private Instance Fields

        private IUnityContainer unityContainer;
        private IAdministrationService adminService;

        #endregion

        #region Required External Dependencies

        /// <summary>
        /// Gets or sets SAM's main dependency injection container.
        /// </summary>
        public IUnityContainer Container
        {
            get
            {
                // On the first read with nothing assigned, this falls back to the ViewModelLocator
                // container and keeps that instance for later reads.
                return this.unityContainer ?? (this.unityContainer = ViewModelLocator.Container);
            }
            set
            {
                this.unityContainer = value;
            }
        }

        /// <summary>
        /// Gets or sets a reference to SAM's Administration service.
        /// </summary>
        public IAdministrationService AdministrationService
        {
            get
            {
                // Resolved from Container on the first read and then cached, so a service assigned
                // through the setter beforehand is used instead of resolving one.
                return this.adminService ?? (this.adminService = this.Container.Resolve<IAdministrationService>());
            }
            set
            {
                this.adminService = value;
            }
        }

        #endregion

        #region Properties

        #region DoSendEmail

        /// <summary>
        /// The <see cref="DoSendEmail" /> property's name.
        /// </summary>
        public const string DoSendEmailPropertyName = "DoSendEmail";

        private bool doSendEmail = false;

        /// <summary>
        /// Sets and gets the DoSendEmail property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public bool DoSendEmail
        {
            get
            {
                return this.doSendEmail;
            }

            set
            {
                this.doSendEmail = value;
                this.RaisePropertyChanged(DoSendEmailPropertyName);
            }
        }

        #endregion

        #region EmailDistributionList

        /// <summary>
        /// The <see cref="EmailDistributionList" /> property's name.
        /// </summary>
        public const string EmailDistributionListPropertyName = "EmailDistributionList";

        private string _emailDistributionList = null;

        /// <summary>
        /// Sets and gets the EmailDistributionList property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public string EmailDistributionList
        {
            get
            {
                return this._emailDistributionList;
            }

            set
            {
                this._emailDistributionList = value;
                this.RaisePropertyChanged(EmailDistributionListPropertyName);
            }
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Set when an asynchronous service check starts and cleared in its callback on the UI
        /// thread; while it is set, ValidateEmail returns at once without touching any errors.
        /// </summary>
        private bool emailIsBeingValidated;

        /// <summary>
        /// Validates the provided email addresses and adds any errors to the errors
        /// collection of the <see cref="EmailDistributionList"/> property.
        /// </summary>
        public void ValidateEmail()
        {
            // Edits made while a check is running are validated again when that check
            // finishes.
            if (emailIsBeingValidated)
            {
                return;
            }

            // With sending turned off, an empty list is acceptable and every list error is
            // cleared. For example, DoSendEmail false with "  " leaves no errors and makes no
            // service call. A non-empty list is still sent below to be checked for valid
            // addresses.
            if (!DoSendEmail)
            {
                if (string.IsNullOrWhiteSpace(this.EmailDistributionList))
                {
                    this.ClearEmailDistributionListPropertyErrors();
                    this.emailIsBeingValidated = false;
                    return;
                }
                else
                {
                    this.RemoveNeedsAtLeastOneEmailValidationError();
                }
            }

            this.emailIsBeingValidated = true;
            // Sending is on but the list is blank: earlier errors are dropped and only the
            // at-least-one-address error is left, with no service call.
            if (this.DoSendEmail && string.IsNullOrWhiteSpace(this.EmailDistributionList))
            {
                this.ClearEmailDistributionListPropertyErrors();
                this.AddNeedsAtLeastOneEmailValidationError();
                this.emailIsBeingValidated = false;
                return;
            }
            else
            {
                this.RemoveNeedsAtLeastOneEmailValidationError();
            }

            #region Perform async email validation

            // Captured so that the callback can tell whether the list changed while the service
            // was checking it. If "a@x" is sent and the user then types "a@x;b@y", the callback
            // sees a different value and validates again.
            var listToValidate = this.EmailDistributionList;
            this.AdministrationService.BeginIsValidEmailAddressList(listToValidate, (asyncResult =>
            {
                // This runs on the service thread. If the end call throws, the flag is still reset
                // so later validations run.
                bool isValid;
                try
                {
                    isValid = this.AdministrationService.EndIsValidEmailAddressList(asyncResult);
                }
                catch (System.Exception)
                {
                    // When the call fails, no error is added or removed, so the list keeps
                    // whatever invalid-list error it had before. The flag and the re-check are
                    // handled on the UI thread, like the success path.
                    Globals.Instance.InvokeOnUiThread(() =>
                    {
                        this.emailIsBeingValidated = false;
                        if (this.EmailDistributionList != listToValidate)
                        {
                            this.ValidateEmail();
                        }
                    });
                    return;
                }
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Only the invalid-list error is touched here, so the at-least-one-address
                    // error keeps the state set before the call.
                    if(isValid)
                    {
                        this.RemoveInvalidEmailListError();
                    }
                    else
                    {
                        this.AddInvalidEmailListError();
                    }

                    this.emailIsBeingValidated = false;
                    if (this.EmailDistributionList != listToValidate)
                    {
                        this.ValidateEmail();
                    }
                });
            }), listToValidate);

            #endregion
        }

        #region Error Management Methods

        /// <summary>
        /// Removes every error recorded for EmailDistributionList, including both the
        /// at-least-one-address message and the invalid-list message.
        /// </summary>
        internal void ClearEmailDistributionListPropertyErrors()
        {
            this.ClearPropertyErrors(EmailDistributionListPropertyName);
        }

        public string[] EmailDistributionListErrors
        {
            get
            {
                // Rebuilt on each read from the current errors of EmailDistributionList, cast to
                // strings for display.
                return this.GetErrors(EmailDistributionListPropertyName).Cast<string>().ToArray();
            }
        }

        private void AddNeedsAtLeastOneEmailValidationError()
        {
            this.AddPropertyError(EmailDistributionListPropertyName, LocalizationUtil.ReclamationSettings_AtLeastOneEmailAddressIsRequiredError);
        }

        private void RemoveNeedsAtLeastOneEmailValidationError()
        {
            this.RemovePropertyError(EmailDistributionListPropertyName, LocalizationUtil.ReclamationSettings_AtLeastOneEmailAddressIsRequiredError);
        }

        private void AddInvalidEmailListError()
        {
            this.AddPropertyError(EmailDistributionListPropertyName, StringResources.ReclamationNotificationEmailsInvalidEmailList);
        }
        private void RemoveInvalidEmailListError()
        {
            this.RemovePropertyError(EmailDistributionListPropertyName, StringResources.ReclamationNotificationEmailsInvalidEmailList);
        }
        #endregion

        #endregion
    }
}
