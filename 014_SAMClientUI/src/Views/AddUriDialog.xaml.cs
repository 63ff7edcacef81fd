using System;
using System.Windows;
using System.Windows.Input;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using CyviVia.ManagementSuite.Controls.EventArguments;
using SAM.Client.UI.Utility;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// AddUriDialog is for the UI that gets a URI from a user to be monitored.
    /// </summary>
    public partial class AddUriDialog : LDRadWindow, IDialog
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AddUriDialog class.
        /// </summary>
        public AddUriDialog()
        {
            InitializeComponent();
            KeyDown += AddUriDialogKeyDown;
            Closed += OnDialogClosed;
        }

        private void AddUriDialogKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                // Enter anywhere in the dialog acts as OK; the null arguments are never read by
                // OkButtonClick.
                OkButtonClick(null, null);
            }
        }

        private void OnDialogClosed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            KeyDown -= AddUriDialogKeyDown;
            Closed -= OnDialogClosed;
        }
        #endregion

        #region Button Event Handlers

        /// <summary>
        /// Validates the entered URI and closes the dialog, offering the
        /// domain name only when it differs from the entry.
        /// </summary>
        /// <param name="sender">Object that the event is coming from.</param>
        /// <param name="e">Event arguements associated with the event.</param>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Any earlier error is cleared so only the outcome of this attempt is shown.
            tbUri.ClearValidationError();
            if (String.IsNullOrEmpty(tbUri.Text))
            {
                tbUri.SetValidation(SAM.Client.UI.Resources.StringResources.UriRequiredError);
                tbUri.RaiseValidationError(); // Shake the UI element that has the error
                return;
            }

            try
            {
                // GetDomainNameAndPort throws UriFormatException for text it cannot parse, which
                // is handled by the catch below.
                string dns = Utils.GetDomainNameAndPort(tbUri.Text);
                // When the entry already equals its domain name and port, the dialog closes at
                // once; otherwise the user is asked first and the dialog stays open.
                if (!dns.Equals(tbUri.Text))
                {
                    MessageDialog.ShowConfirmDialog<string>(// Specific confirmation pop up.
                        SAM.Client.UI.Resources.StringResources.UriToMonitorTitle,
                        string.Empty,
                        String.Format(SAM.Client.UI.Resources.StringResources.ConfirmUseDomainNameOnlyMessage, dns),
                        MessageDialog.MessageDialogIcon.Warning,
                        MessageDialog.MessageDialogButton.YesNo,
                        MessageDialog.MessageDialogDefaultButton.Yes,
                        ConfirmDialogOkHandler,
                        null,
                        dns);
                }
                else
                {
                    DialogResult = true;
                    Close();
                }
            }
            catch (UriFormatException)
            {
                // Unparseable input keeps the dialog open and asks for a domain name instead.
                tbUri.SetValidation(SAM.Client.UI.Resources.StringResources.EnterDomainNameError);
                tbUri.RaiseValidationError(); // Shake the UI element that has the error
            }
        }

        /// <summary>
        /// Handles the user confirming the use of the domain name only.
        /// </summary>
        /// <param name="sender">Object that the event is coming from.</param>
        /// <param name="args">Event arguements associated with the event.</param>
        private void ConfirmDialogOkHandler(object sender, StateEventArgs<string> args)
        {
            // Accepting only replaces the text; the dialog stays open, so the user presses OK
            // again and the now-matching entry closes it.
            tbUri.Text = args.State;
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        #endregion

        #region IDialog members

        /// <summary>
        /// Shows the DialogWindow
        /// </summary>
        public void ShowDialog()
        {
            Owner = System.Windows.Application.Current.MainWindow;
            base.ShowDialog();
        }
        #endregion
    }
}
