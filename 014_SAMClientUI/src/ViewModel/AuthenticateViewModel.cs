namespace SAM.Client.UI.ViewModel
{
    using System;
    using System.ComponentModel;
    using GalaSoft.MvvmLight;
    using Microsoft.Practices.Unity;
    using SAM.Client.UI.Resources;

    /// <summary>
    ///     The authenticate view model class.
    /// </summary>
    public class AuthenticateViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initialize the authenticate view model.
        /// </summary>
        /// <param name="container">The unity container instance with which to resolve dependent objects.</param>
        public AuthenticateViewModel(IUnityContainer container)
        {
            this.unityContainer = container;
        }

        #endregion

        #region Public Properties

        public const string UserNamePropertyName = "UserName";

        private string userName = null;

        /// <summary>
        ///     Gets or sets the user name text.
        /// </summary>
        public string UserName
        {
            get
            {
                return this.userName;
            }

            set
            {
                if (this.userName == value)
                {
                    return;
                }

                this.userName = value;
                this.RaisePropertyChanged(() => this.UserName);
            }
        }

        public const string PasswordPropertyName = "Password";

        private string password = null;

        /// <summary>
        ///     Gets or sets the password text.
        /// </summary>
        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                if (this.password == value)
                {
                    return;
                }

                this.password = value;
                this.RaisePropertyChanged(() => this.Password);
            }
        }

        public const string ErrorStringPropertyName = "ErrorString";

        /// <summary>
        ///     The error text.
        /// </summary>
        private string errorString;

        /// <summary>
        ///     Gets or sets the error text.
        /// </summary>
        public string ErrorString
        {
            get
            {
                return this.errorString;
            }

            set
            {
                if (this.errorString == value)
                {
                    return;
                }

                this.errorString = value;
                this.RaisePropertyChanged(() => this.ErrorString);
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        ///     Unity container with which to resolve dependent objects.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        #endregion

        #region Public Methods

        /// <summary>
        ///     Authenticate the user.
        /// </summary>
        public void Authenticate()
        {
            // Check that all fields are valid before proceeding.
            try
            {
                // The indexer returns an error text per field. The form is valid only when both
                // texts are null or empty.
                if (!this.AllFieldsAreValid())
                {
                    // Display user friendly validations.
                    this.ErrorString = StringResources.EnsureFieldsAreValidError;
                    return;
                }
            }
            catch (Exception)
            {
                // otherwise close the progress dialog
                Globals.Instance.CloseProgressDialog();

                // display a user friendly message
                this.ErrorString = StringResources.UnableToAuthenticateError;
            }
        }

        /// <summary>
        ///     Final method called after authentication.
        /// </summary>
        /// <param name="result">Async result object.</param>
        public void AuthenticateCompleted(IAsyncResult result)
        {
        }

        /// <summary>
        ///     Check to see if the required fields are valid.
        /// </summary>
        /// <returns>Returns true if both the user name and password fields have data, false otherwise.</returns>
        private bool AllFieldsAreValid()
        {
            // Relies on the property name constants matching the indexer's case labels.
            return String.IsNullOrEmpty(this[UserNamePropertyName])
                                && String.IsNullOrEmpty(this[PasswordPropertyName]);
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// No object-level error is reported; validation is per field only.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Returns null for a valid field and for any property name not listed here.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string rtn = null;

                switch (columnName)
                {
                    case UserNamePropertyName:
                        if (String.IsNullOrEmpty(UserName))
                        {
                            rtn = StringResources.UserNameRequiredError;
                        }
                        break;

                    case PasswordPropertyName:
                        if (String.IsNullOrEmpty(Password))
                        {
                            rtn = StringResources.PasswordRequiredError;
                        }
                        break;
                }

                return rtn;
            }
        }

        #endregion
    }
}
