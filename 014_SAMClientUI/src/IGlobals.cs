using Console_W;
using CyviVia.ManagementSuite.Controls;
using Microsoft.Practices.Unity;
using SAM.Business.Entities;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Common;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Modules;
using SAM.Client.UI.Modules.Office_W.ViewModels;
using SAM.Client.UI.Modules.Office_W.ViewModels.Products;
using SAM.Client.UI.Views;
using SAM.Telemetry.v1;
using SAM.Telemetry.v1.Model;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Runtime;
using System.Security.Principal;
using System.Windows;
using Telerik.Windows.Controls;

namespace SAM.Client.UI
{
    /// <summary>
    /// Interface for globals
    /// </summary>
    public interface IGlobals
    {
        /// <summary>
        /// Authentication token
        /// </summary>
        string AuthenticationToken { get; set; }

        /// <summary>
        /// Authentication token Base64
        /// </summary>
        string AuthenticationTokenBase64 { get; }

        /// <summary>
        /// Core Hostname for the currently connected core 
        /// </summary>
        string CoreName { get; set; }

        /// <summary>
        /// Console User identifier Idn for the logged in user
        /// </summary>
        int ConsoleUserIdn { get; set; }

        /// <summary>
        /// Console/DA User name for the logged in user
        /// </summary>
        string ConsoleUser { get; set; }

        /// <summary>
        /// Is the application running in test mode
        /// </summary>
        bool IsTest { get; set; }

        /// <summary>
        /// Has the ability to edit
        /// </summary>
        bool HasEditRight { get; set; }

        /// <summary>
        /// Has DA right to perform publish ldappl 
        /// </summary>
        bool HasSoftwareDistributionRights { get; set; }

        /// <summary>
        /// Calculate Product when saving
        /// </summary>
        bool CalculateProductWhenSaving { get; set; }

        /// <summary>
        /// Data has changed by switching a product from a table to a group
        /// causing it to disappear from view
        /// </summary>
        bool DataChangedMustRecalculate { get; set; }

        /// <summary>
        /// Is product reclamation available or not
        /// </summary>
        bool ReclamationAvailable { get; set; }

        /// <summary>
        /// Close the progress window
        /// </summary>
        void CloseProgressDialog();

        /// <summary>
        /// Show a progress dialog
        /// </summary>
        /// <param name="message">Progress message to be display</param>
        /// <returns>Progress dialog handle</returns>
        ProgressDialog ShowProgressDialog(string message);

        /// <summary>
        /// Show a progress dialog
        /// </summary>
        /// <param name="messageTemplate">Progress message to be format</param>
        /// <param name="args">Format arguments</param>
        /// <returns>Progress dialog handle</returns>
        ProgressDialog ShowProgressDialog(string messageTemplate, params object[] args);

        /// <summary>
        /// Show success dialog and attach a closed handler
        /// </summary>
        MessageDialog ShowSuccessDialog(string message, string title);

        /// <summary>
        /// Show success dialog and attach a closed handler
        /// </summary>
        MessageDialog ShowSuccessDialog(string message, string title, EventHandler<WindowClosedEventArgs> closedHandler);

        /// <summary>
        /// Show error with a header and message and details.
        /// </summary>
        /// <param name="e">The exception</param>
        /// <param name="message">Error message</param>
        /// <param name="title">The title of the dialog</param>
        MessageDialog ShowErrorDialog(Exception e, string message, string title);

        /// <summary>
        /// Show error with a header and message and details.
        /// </summary>
        /// <param name="e">The exception</param>
        /// <param name="message">Error message</param>
        /// <param name="header">Header of the dialog</param>
        /// <param name="title">The title of the dialog</param>
        MessageDialog ShowErrorDialog(Exception e, string message, string header, string title);

        /// <summary>
        /// Close the error dialog
        /// </summary>
        void CloseErrorDialog();

        /// <summary>
        /// Invoke provided action on UI thread
        /// </summary>
        void InvokeOnUiThread(Action action);

        /// <summary>
        /// If not authenticated because of UnauthorizedAccessException exception,
        /// show the authenticate screen
        /// </summary>
        /// <param name="e">Exception</param>
        bool ShowAuthenticateIfNotAuthenticated(Exception e);

        /// <summary>
        /// Show the authentication screen credentials through modal dialog
        /// </summary>
        void ShowAuthenticationScreen();

        /// <summary>
        /// Indicates that the switching a aproduct to or from the installed is running
        /// </summary>
        bool SwitchingToInstalled { get; set; }

        /// <summary>
        /// Indicates that the switching a aproduct to or from the monitored is running
        /// </summary>
        bool SwitchingToMonitored { get; set; }

        /// <summary>
        /// Indicates that the switching a aproduct to or from the Licenses is running
        /// </summary>
        bool SwitchingToLicenses { get; set; }

        /// <summary>
        /// Indicates that the switching a aproduct to or from the Reclamations is running
        /// </summary>
        bool SwitchingToReclamations { get; set; }

        /// <summary>
        /// Indicates that the switching a aproduct to or from the Allocations is running
        /// </summary>
        bool SwitchingToAllocations { get; set; }

        /// <summary>
        /// Event logger for the global domain
        /// </summary>
        ILogger Logger { get; set; }

        /// <summary>
        /// Log error message and exception to the event log
        /// </summary>
        /// <param name="errorMessage">Error message associated with the exception</param>
        /// <param name="exception">Exception that was encountered</param>
        void LogError(string errorMessage, Exception exception);

        /// <summary>
        /// Log debug message to the event log
        /// </summary>
        /// <param name="debugMessage">Debug message</param>
        void LogDebug(string debugMessage);

        /// <summary>
        /// Log informational message to the event log
        /// </summary>
        /// <param name="infoMessage">Informational message</param>
        void LogInfo(string infoMessage);
    }
}
