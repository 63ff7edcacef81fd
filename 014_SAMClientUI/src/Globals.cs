using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.RESTful.Client;
using SAM.Client.UI.Common;
using SAM.Client.UI.Logging;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using System;
using System.Security;
using System.Text;
using System.Threading;
using Telerik.Windows.Controls;

namespace SAM.Client.UI
{
    public class Globals : IGlobals
    {
        private static IGlobals _instance;

        /// <summary>
        /// Singleton instance for Globals
        /// </summary>
        /// <remarks>
        /// There is only one Globals object that needs to be instantiated at the start of program execution
        /// so there's no need to add a lot of overhead to this.
        /// </remarks>
        public static IGlobals Instance
        {
            get
            {
                // Creates a Globals on first read unless the setter has already installed another
                // IGlobals. Code that goes through Instance then uses the replacement.
                return _instance ?? (_instance = new Globals());
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// The new object is not stored in Instance. The progress dialog field is static, so it is
        /// still shared with every other Globals.
        /// </summary>
        public static IGlobals CreateTestInstance()
        {
            return new Globals();
        }

        #region Authentication

        /// <summary>
        /// The token is copied char by char into a SecureString for SamlTokenContainer. A null
        /// samlToken throws at ToCharArray.
        /// </summary>
        public static bool CheckSecurityTokenExpiration(string samlToken)
        {
            var samlTokenSecureString = new SecureString();

            foreach (var token in samlToken.ToCharArray())
                samlTokenSecureString.AppendChar(token);

            return SamlTokenContainer.IsTokenExpired(samlTokenSecureString);
            
        }

        private string authenticationToken = "<mytab myattribute=\"Hello\">";

        /// <summary>
        /// Gets and sets the SAML autentication token string
        /// </summary>
        public string AuthenticationToken
        {
            get
            {
                return authenticationToken;
            }
            set
            {
                authenticationToken = value;
            }
        }

        /// <summary>
        /// Returns the authentication token encoded as Base64
        /// </summary>
        public string AuthenticationTokenBase64
        {
            get
            {
                // A null token gives null, not an empty Base64 string. For example, "ab" is UTF-8
                // bytes 0x61 0x62, which becomes "YWI=".
                if (AuthenticationToken == null)
                    return null;

                return Convert.ToBase64String(Encoding.UTF8.GetBytes(AuthenticationToken));
            }
        }

        /// <summary>
        /// The core server to use
        /// </summary>
        public string CoreName { get; set; }
        #endregion Authentication

        #region Selections

        private int consoleUserIdn = 3;

        /// <summary>
        /// Gets or sets the console user id.
        /// </summary>
        public int ConsoleUserIdn
        {
            get
            {
                return consoleUserIdn;
            }
            set
            {
                consoleUserIdn = value;
            }
        }

        private string consoleUser = "Administrator";

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        public string ConsoleUser
        {
            get
            {
                return consoleUser;
            }
            set
            {
                consoleUser = value;
            }
        }

        public bool IsTest { get; set; }

        #endregion Selections

        #region Permissions
        private bool hasEditRight;
        public bool HasEditRight
        {
            get
            {
                return hasEditRight;
            }
            set
            {
                hasEditRight = value;
                // The field is assigned before Send, so handlers that read HasEditRight see the
                // new value. A message goes out on every assignment, even when the value has not
                // changed.
                Messenger.Default.Send(hasEditRight, Constants.HasEditRightUpdated);
            }
        }

        private bool hasSoftwareDistributionRights;
        public bool HasSoftwareDistributionRights
        {
            get
            {
                return hasSoftwareDistributionRights;
            }
            set
            {
                hasSoftwareDistributionRights = value;
                Messenger.Default.Send<bool>(hasSoftwareDistributionRights, Constants.HasSoftwareDistributionRightsUpdated);
            }
        }

        #endregion Permissions

        #region Other Properties

        private bool calculateProductWhenSaving;
        public bool CalculateProductWhenSaving
        {
            get
            {
                return calculateProductWhenSaving;
            }
            set
            {
                calculateProductWhenSaving = value;
                Messenger.Default.Send<bool>(calculateProductWhenSaving, Constants.CalculateProductWhenSavingUpdated);
            }
        }

        /// <summary>
        /// Boolean flag telling the install licenses dialog that it should send a calculate product
        /// as the data has changed but hasn't been saved. There is no need for sending a calculata product
        /// for the normal case since just the saving flag will update everything.
        /// </summary>
        private bool dataChangedMustRecalculate;
        public bool DataChangedMustRecalculate
        {
            get
            {
                return dataChangedMustRecalculate;
            }
            set
            {
                dataChangedMustRecalculate = value;
                Messenger.Default.Send<bool>(dataChangedMustRecalculate, Constants.DataChangedMustRecalculateUpdated);
            }
        }

        private bool reclamationAvailable;
        public bool ReclamationAvailable
        {
            get
            {
                return reclamationAvailable;
            }
            set
            {
                reclamationAvailable = value;
                Messenger.Default.Send<bool>(reclamationAvailable, Constants.ReclamationAvailableUpdated);
            }
        }

        #endregion Other Properties
        #region Waiting Dialog

        /// <summary>
        /// Holds the current instance of the progress dialog
        /// </summary>
        private static ProgressDialog _progressDialog;


        /// <summary>
        /// Close the current progress dialog
        /// </summary>
        public void CloseProgressDialog()
        {
            if (_progressDialog != null)
            {
                _progressDialog.CloseDialog();
            }
        }

        /// <summary>
        /// Show the progress dialog with the given text
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public ProgressDialog ShowProgressDialog(string message)
        {
            // Only one progress dialog exists at a time. A second call just replaces the text of
            // the open one.
            if (_progressDialog != null)
            {
                _progressDialog.ProgressText = message;
                return _progressDialog;
            }

            _progressDialog = new ProgressDialog();
            // ProgressDialogClosed clears the field, so the next call creates a fresh dialog
            // instead of reusing a closed one.
            _progressDialog.Closed += ProgressDialogClosed;
            _progressDialog.ProgressText = message;
            _progressDialog.ShowDialog();

            return _progressDialog;
        }
        /// <summary>
        /// Show the progress dialog with the given text, formatted with the specified string formatting
        /// </summary>
        /// <param name="messageTemplate"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public ProgressDialog ShowProgressDialog(string messageTemplate, params object[] args)
        {
            // string.Format throws FormatException if the template refers to more arguments than
            // args holds.
            return ShowProgressDialog(string.Format(messageTemplate, args));
        }

        private void ProgressDialogClosed(object sender, EventArgs e)
        {
            _progressDialog = null;
        }

        #endregion

        #region Message Dialog

        /// <summary>
        /// Returns a dialog window which is initialized and ready to display a success message. 
        /// </summary>
        /// <param name="message">The message to display in the dialog.</param>
        /// <param name="title"></param>
        /// <returns></returns>
        public MessageDialog ShowSuccessDialog(string message, string title)
        {
            return ShowSuccessDialog(message, title, null);
        }

        public MessageDialog ShowSuccessDialog(string message, string title, EventHandler<WindowClosedEventArgs> closedHandler)
        {
            // The progress dialog is closed first so the message does not sit behind it. This goes
            // through Instance, so a replaced Instance handles the close.
            Globals.Instance.CloseProgressDialog();
            return MessageDialog.ShowDialog(title, null, message, null,
                MessageDialog.MessageDialogButton.OK,
                MessageDialog.MessageDialogIcon.Information,
                MessageDialog.MessageDialogDefaultButton.OK,
                closedHandler);
        }

        /// <summary>
        /// This is per instance, while the progress dialog is static.
        /// </summary>
        private MessageDialog errorDialog;

        public MessageDialog ShowErrorDialog(Exception e, string message, string title)
        {
            Globals.Instance.CloseProgressDialog();

            // A null DialogResult means the current error dialog is still open. The new error and
            // exception are then not shown, and the open dialog is returned, so only the first
            // error is visible.
            if (errorDialog != null && errorDialog.DialogResult == null)
            {
                return errorDialog;
            }
            errorDialog = MessageDialog.ShowDialog(title, null, message, e,
                MessageDialog.MessageDialogButton.OK,
                MessageDialog.MessageDialogIcon.Error,
                MessageDialog.MessageDialogDefaultButton.OK,
                null);
            errorDialog.ResizeMode = System.Windows.ResizeMode.CanResize;
            // ErrorDialogClosed clears the field once the user closes the dialog, so the next
            // error gets its own dialog.
            errorDialog.Closed += ErrorDialogClosed;
            return errorDialog;
        }

        public MessageDialog ShowErrorDialog(Exception e, string message, string header, string title)
        {
            Globals.Instance.CloseProgressDialog();

            if (errorDialog != null && errorDialog.DialogResult == null)
            {
                return errorDialog;
            }
            errorDialog = MessageDialog.ShowDialog(title, header, message, e,
                MessageDialog.MessageDialogButton.OK,
                MessageDialog.MessageDialogIcon.Error,
                MessageDialog.MessageDialogDefaultButton.OK,
                null);
            errorDialog.ResizeMode = System.Windows.ResizeMode.CanResize;
            errorDialog.Closed += ErrorDialogClosed;
            return errorDialog;
        }


        // Used when switching to new data server to avoid ugly dialogs.
        public void CloseErrorDialog()
        {
            if (errorDialog != null)
            {
                // DialogResult is set before Close, so the dialog no longer counts as open even if
                // Closed has not yet run. The field is then cleared directly.
                errorDialog.DialogResult = false;
                errorDialog.Close();
                errorDialog = null;
            }
        }

        private void ErrorDialogClosed(object sender, EventArgs e)
        {
            errorDialog = null;
        }
        #endregion Message Dialog
        #region Other Methods

        /// <summary>
        /// Used to make sure that UI calls to the code behind running in another thread is handled correctly.
        /// </summary>
        /// <param name="action">Action to be performed on the UI thread.</param>
        public void InvokeOnUiThread(Action action)
        {
            // On the UI thread the action runs at once, before this returns. From any other thread
            // it is only queued, so the caller cannot assume it has finished. Application.Current
            // must exist.
            if (System.Threading.Thread.CurrentThread == System.Windows.Application.Current.Dispatcher.Thread)
            {
                action();
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.InvokeAsync(action);
            }
        }

        /// <summary>
        /// Authentication error.
        /// </summary>
        /// <param name="e">Exception containing the message and informaion.</param>
        /// <returns>Boolean to say we handled authentication or not.</returns>
        public bool ShowAuthenticateIfNotAuthenticated(Exception e)
        {
            var result = false;
            // This only matches an exact, case-sensitive "Unauthorized" message. Any other
            // exception returns false and is left to the caller.
            if (e.Message == "Unauthorized")
            {
                ShowAuthenticationScreen();
                result = true;
            }
            return result;
        }

        public void ShowAuthenticationScreen()
        {
            // This is marshalled to the UI thread because it closes windows and notifies views.
            Globals.Instance.InvokeOnUiThread(() =>
            {
                // Both dialogs are closed before the timeout message so that neither stays over
                // the sign-in screen.
                Globals.Instance.CloseProgressDialog();
                Globals.Instance.CloseErrorDialog();

                // Send comes before Cleanup, so receivers of the "AuthenticationTimeOut" token are
                // reached before the locator is cleaned up.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<Exception>(new Exception("Unauthorized"), "AuthenticationTimeOut");
                ViewModelLocator.Cleanup();
            });
        }

        /// <summary>
        /// These switching flags are plain auto-properties. Unlike the rights and recalculation
        /// flags, setting them sends no message.
        /// </summary>
        public bool SwitchingToInstalled
        {
            get;
            set;
        }

        public bool SwitchingToMonitored
        {
            get;
            set;
        }

        public bool SwitchingToLicenses
        {
            get;
            set;
        }

        public bool SwitchingToReclamations
        {
            get;
            set;
        }

        public bool SwitchingToAllocations
        {
            get;
            set;
        }

        #endregion Other Methods

        #region Logging

        private ILogger logger;
        public ILogger Logger
        {
            get {
                // The logger is built on first use from ViewModelLocator.Container, so the
                // container must be set up before the first log call unless Logger was assigned.
                return logger ?? (logger = new Logger(ViewModelLocator.Container));
            }
            set {
                logger = value;
            }
        }

        public void LogError(string errorMessage, Exception exception)
        {
            // Any failure inside logging is swallowed, so a logging call never throws into its
            // caller, including from error handlers.
            try
            {
                Logger.Error(errorMessage, exception);
            }
            catch
            { }
        }

        public void LogDebug(string debugMessage)
        {
            try
            {
                Logger.Debug(debugMessage);
            }
            catch
            { }
        }

        public void LogInfo(string infoMessage)
        {
            try
            {
                Logger.Info(infoMessage);
            }
            catch
            { }
        }

        #endregion Logging
    }
}
