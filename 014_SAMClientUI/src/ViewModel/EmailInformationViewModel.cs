/*
 * Holds whether a notification email should be sent and its distribution list, and checks the list
 * after every property change. The constructor hooks the model's own PropertyChanged to Validate,
 * so each setter's RaisePropertyChanged starts a validation. Blank-list rules are settled locally.
 * A non-blank list with sending on is sent to the administration service for an asynchronous
 * check, whose result adds or removes the invalid-list error on the UI thread. One flag keeps a
 * single check in flight, and a list edited during that check is checked again once the reply
 * arrives.
 */
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel.Interfaces;
using System.ComponentModel;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Represents the ViewModel for an notification email.
    /// </summary>
    public class EmailInformationViewModel : SlmViewModelBase, IEmailInformationViewModel
    {
        private IAdministrationService adminService;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailInformationViewModel"/> class.
        /// </summary>
        public EmailInformationViewModel()
        {
            // The setters below do not compare old and new values, so assigning an unchanged value
            // still raises PropertyChanged and runs Validate.
            PropertyChanged += new PropertyChangedEventHandler(EmailInfoViewModel_PropertyChanged);
        }

        private void EmailInfoViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Validate();
        }

        #region IEmailInformationViewModel Implementation
        /// <summary>
        /// The <see cref="DoSendEmail" /> property's name.
        /// </summary>
        public const string DoSendEmailPropertyName = "DoSendEmail";

        /// <summary>
        /// Starts false, so until sending is turned on, Validate only clears or removes errors and
        /// never calls the service.
        /// </summary>
        private bool doSendEmail;

        /// <summary>
        /// sets and gets DoSendEmail.
        /// </summary>
        public bool DoSendEmail
        {
            get
            {
                return doSendEmail;
            }

            set
            {
                doSendEmail = value;
                RaisePropertyChanged(DoSendEmailPropertyName);
            }
        }
        /// <summary>
        /// The <see cref="EmailDistributionList" /> property's name.
        /// </summary>
        public const string EmailDistributionListPropertyName = "EmailDistributionList";

        private string emailDistributionList;

        /// <summary>
        /// Sets and gets the EmailDistributionList property.
        /// </summary>
        public string EmailDistributionList
        {
            get
            {
                return emailDistributionList;
            }

            set
            {
                emailDistributionList = value;
                RaisePropertyChanged(EmailDistributionListPropertyName);
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the administration service.
        /// </summary>
        public IAdministrationService AdministrationService
        {
            get
            {
                // Resolved from ViewModelLocator.Container on first use and then cached; a value
                // assigned through the setter is used instead.
                return adminService ?? (adminService = ViewModelLocator.Container.Resolve<IAdministrationService>());
            }
            set
            {
                adminService = value;
            }
        }

        #region Validation Methods

        /// <summary>
        /// Removes every error recorded for the list property, including the invalid-list error set
        /// by a server check.
        /// </summary>
        internal void ClearEmailDistributionListPropertyErrors()
        {
            ClearPropertyErrors(EmailDistributionListPropertyName);
        }

        /// <summary>
        /// True from the start of a server check until its callback has run on the UI thread; while
        /// true, Validate returns at once.
        /// </summary>
        private bool emailIsBeingValidated = false;

        void AddNeedsAtLeastOneEmailValidationError()
        {
            AddPropertyError(EmailDistributionListPropertyName, LocalizationUtil.ReclamationSettings_AtLeastOneEmailAddressIsRequiredError);
        }

        void RemoveNeedsAtLeastOneEmailValidationError()
        {
            RemovePropertyError(EmailDistributionListPropertyName, LocalizationUtil.ReclamationSettings_AtLeastOneEmailAddressIsRequiredError);
        }

        void AddInvalidEmailListError()
        {
            AddPropertyError(EmailDistributionListPropertyName, StringResources.ReclamationNotificationEmailsInvalidEmailList);
        }

        void RemoveInvalidEmailListError()
        {
            RemovePropertyError(EmailDistributionListPropertyName, StringResources.ReclamationNotificationEmailsInvalidEmailList);
        }

        void Validate()
        {
            // While an address check is pending, further changes are skipped; an edit made during
            // the check is validated when that check finishes.
            if (emailIsBeingValidated)
            {
                return;
            }

            // With sending off, a blank list clears all errors. A non-blank list only loses the
            // at-least-one error, so an invalid-list error from an earlier check stays in place.
            if (!DoSendEmail)
            {
                if (string.IsNullOrWhiteSpace(EmailDistributionList))
                {
                    ClearEmailDistributionListPropertyErrors();
                    emailIsBeingValidated = false;
                    return;
                }

                RemoveNeedsAtLeastOneEmailValidationError();
                return;
            }

            // Set before the blank test; the blank branch resets it because that branch starts no
            // server check.
            emailIsBeingValidated = true;
            if (DoSendEmail && string.IsNullOrWhiteSpace(EmailDistributionList))
            {
                // Clearing first drops an invalid-list error left by an earlier non-blank value,
                // so only the at-least-one error is shown.
                ClearEmailDistributionListPropertyErrors();
                AddNeedsAtLeastOneEmailValidationError();

                emailIsBeingValidated = false;
                return;
            }
            else
            {
                RemoveNeedsAtLeastOneEmailValidationError();
            }

            // The sent text is captured so the callback can tell whether the list changed while
            // the check was pending.
            var listToValidate = EmailDistributionList;
            this.AdministrationService.BeginIsValidEmailAddressList(listToValidate, asyncResult =>
            {
                // If End throws, the flag is still cleared so later changes are validated again.
                bool isValid;
                try
                {
                    isValid = this.AdministrationService.EndIsValidEmailAddressList(asyncResult);
                }
                catch (System.Exception)
                {
                    // On failure no error is added or removed, so the list keeps whatever
                    // invalid-list state it had before.
                    Globals.Instance.InvokeOnUiThread(() =>
                    {
                        emailIsBeingValidated = false;
                        if (EmailDistributionList != listToValidate)
                        {
                            Validate();
                        }
                    });
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    if (isValid)
                    {
                        RemoveInvalidEmailListError();
                    }
                    else
                    {
                        AddInvalidEmailListError();
                    }

                    emailIsBeingValidated = false;
                    // Example: "a@x" is sent; the user types "a@x,b@y" before the reply, and that
                    // change is skipped by the flag. When the reply lands, the flag clears, the
                    // texts differ, and Validate checks the new list.
                    if (EmailDistributionList != listToValidate)
                    {
                        Validate();
                    }
                });
            }, listToValidate);
        }
        #endregion

        /// <summary>
        /// Explicit implementation that exposes the base class design-mode flag through the
        /// interface.
        /// </summary>
        bool IEmailInformationViewModel.IsInDesignMode
        {
            get
            {
                return base.IsInDesignMode;
            }
        }
    }
}
