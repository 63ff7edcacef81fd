/*
 * Defines the exception types thrown by the software distribution business layer, its console and
 * its scripting engine. Many pass a localized message to ApplicationException or WarningException,
 * fetched from L10n by resource key and sometimes formatted with a path, id or name. Others pass
 * nothing and can be told apart only by their type. ValidationException collects error strings
 * from repeated CheckValidationForError calls and then throws itself once through ThrowIfNeeded,
 * so its Message shows the heading and every error together. The deletion warnings build
 * multi-line text in static helpers evaluated inside the base constructor call, and a few types
 * also carry data such as a task id, a return code or an inner exception.
 */
using CyviVia.SWD.Package.Data;
using System;


namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
        /*Defining Custom Exceptions for Console*/
        public class SnapinNotFoundException : ApplicationException
        {
            /// <summary>
            /// Passes no message to ApplicationException, so Message falls back to the runtime's
            /// generic text and handlers must recognise the case by its type alone. The same holds
            /// for each later constructor that calls base() with no arguments or omits the base
            /// call.
            /// </summary>
            public SnapinNotFoundException() : base()
            { }
        }
        public class InvalidConsoleUserIdn : ApplicationException
        {
            public InvalidConsoleUserIdn() : base()
            { }
        }
        /// <summary>
        /// Scripting Engine: Script Builder Exceptions
        /// </summary>
        public class InvalidCustomScriptName : ApplicationException
        {
            /// <summary>
            /// The localized text is looked up when the exception is constructed, not when Message
            /// is read, so it reflects the localization in effect at the moment of the throw.
            /// </summary>
            public InvalidCustomScriptName() : base(L10n.GetString(true, "Error.CustomScriptNameMissing"))
            { }
        }
        public class ClientDowngradeNotSupported : ApplicationException
        {
            public ClientDowngradeNotSupported() : base()
            { }
        }
        public class ClientVersionDoesNotSupportOption : ApplicationException
        {
            public ClientVersionDoesNotSupportOption() : base()
            { }
        }
        public class PackageNotSupportRunFromSource : ApplicationException
        {
            public PackageNotSupportRunFromSource() : base()
            { }
        }
        public class ClientNotSupportRunFromSource : ApplicationException
        {
            public ClientNotSupportRunFromSource() : base()
            { }
        }
        public class OSDowngradeNotSupported : ApplicationException
        {
            public OSDowngradeNotSupported() : base()
            { }
        }
        public class SoftwareDistributionSnapinNotFound : ApplicationException
        {
            public SoftwareDistributionSnapinNotFound() : base()
            { }
        }
        public class InvalidSoftwareDistributionTask : ApplicationException
        {
            public InvalidSoftwareDistributionTask() : base(L10n.GetString("Error.InvalidSoftwareDistributionTask"))
            { }
        }
        public class InvalidPrePostPackageOS : ApplicationException
        {
            public InvalidPrePostPackageOS() : base(L10n.GetString("Error.PackageOSDoNotMatch"))
            { }
        }

        public class InvalidDelayOptionForMultiplePackages : ApplicationException
        {
            public InvalidDelayOptionForMultiplePackages() : base(L10n.GetString("Error.PackagesCannotBeDelayed"))
            { }
        }

        public class InvalidLinuxDeliveryMethod : ApplicationException
        {
            public InvalidLinuxDeliveryMethod() : base(L10n.GetString("Error.InvalidLinuxDeliveryMethod"))
            { }
        }

        /// <summary>
        /// Scripting Engine: Verify Types will gather validation errors and display them all at once
        /// </summary>	
        public class ValidationException : ApplicationException
        {
            /// <summary>
            /// Holds one string per failed check, in the order CheckValidationForError received
            /// them. It is protected so subclasses can read or add entries directly, but the getter
            /// of Message casts every element to string, so a non-string entry would throw
            /// InvalidCastException when the message is read.
            /// </summary>
            protected System.Collections.ArrayList _errors = new System.Collections.ArrayList();
            /// <summary>
            /// messagePrefix becomes base.Message and is the first line of the combined Message;
            /// subclasses pass a localized heading here.
            /// </summary>
            public ValidationException(string messagePrefix) : base(messagePrefix)
            {

            }

            /// <summary>
            /// Feeds in one validation result. String.Empty means the check passed and nothing is
            /// recorded; any other value, including null, is appended as an error. Callers run
            /// every check first and then call ThrowIfNeeded once, so the user sees all problems
            /// together.
            /// </summary>
            public void CheckValidationForError(string message)
            {
                //Empty string indicates no exception
                if (message == String.Empty)
                {
                    return;
                }

                _errors.Add(message);
            }

            /// <summary>
            /// Throws this same instance, carrying every collected error, only when at least one
            /// was recorded. With none it returns and the caller proceeds.
            /// </summary>
            public void ThrowIfNeeded()
            {
                if (_errors.Count != 0)
                {
                    throw this;
                }
            }

            /// <summary>
            /// Rebuilt on every read: the prefix, then each error on its own line joined with \n.
            /// For prefix "Invalid package" and errors "Name missing" and "Path missing" it gives
            /// "Invalid package\nName missing\nPath missing"; with no errors it is just the prefix.
            /// </summary>
            public override string Message
            {
                get
                {
                    string message = base.Message;
                    foreach (string error in _errors)
                    {
                        message = message + "\n" + error;
                    }

                    return message;
                }
            }

        }
        public class InvalidDistributionPackageException : ValidationException
        {

            /// <summary>
            /// Only supplies the localized package-validation heading; the actual failures are
            /// added afterwards through CheckValidationForError.
            /// </summary>
            public InvalidDistributionPackageException() : base(L10n.GetString("Exception.PackageValidation"))
            {
            }
        }
        public class InvalidDeliveryMethodException : ValidationException
        {
            /// <summary>
            /// Same pattern as InvalidDistributionPackageException, with the delivery-method
            /// heading.
            /// </summary>
            public InvalidDeliveryMethodException() : base(L10n.GetString("Exception.MethodValidation"))
            {
            }
        }
        public class FailedToAddMachinesToTaskException : ApplicationException
        {
            /// <summary>
            /// taskId fills the first placeholder of the localized template, so a task id of 42
            /// appears as 42 in the message text.
            /// </summary>
            public FailedToAddMachinesToTaskException(int taskId) : base(string.Format(L10n.GetString("Error.FailedToAddMachinesToTask"), taskId))
            {
            }
        }
        public class InvalidTaskIdException : ApplicationException
        {
            public InvalidTaskIdException() : base()
            { }
        }
        public class InvalidHashException : ApplicationException
        {
            /// <summary>
            /// fullPath fills the template's first placeholder, so the message names the file whose
            /// hash could not be computed.
            /// </summary>
            public InvalidHashException(string fullPath) : base(string.Format(L10n.GetString("Error.FailedToHashFile"), fullPath))
            {
            }
        }
        public class InvalidForNewPackageException : ApplicationException
        {
            public InvalidForNewPackageException() : base(L10n.GetString("Error.InvalidForNewPackage"))
            {
            }
        }
        public class OnlySWDTasksCancelException : ApplicationException
        {
            public OnlySWDTasksCancelException() : base(L10n.GetString("Error.OnlySWDCancel"))
            {

            }
        }
        public class EmptyNamesNotAllowedException : ApplicationException
        {
            public EmptyNamesNotAllowedException() : base(L10n.GetString("ValidationError.NameCannotBeEmpty"))
            {

            }
        }
        /* Scripting Engine: Task Log Exceptions */
        public class CannotReadTaskLogException : ApplicationException
        {
            /// <summary>
            /// Keeps the underlying failure as InnerException, while Message shows only the
            /// localized task-log text. The save and delete variants below wrap their causes the
            /// same way.
            /// </summary>
            public CannotReadTaskLogException(Exception ex)
                : base(L10n.GetString("Error.TaskLogDoesNotExist"), ex)
            {

            }
        }

        public class CannotSaveTaskLogException : ApplicationException
        {
            public CannotSaveTaskLogException(Exception ex)
                : base(L10n.GetString("Error.TaskLogSave"), ex)
            {

            }
        }

        public class CannotDeleteTaskLogException : ApplicationException
        {
            public CannotDeleteTaskLogException(Exception ex)
                : base(L10n.GetString("Error.TaskLogDelete"), ex)
            {

            }
        }

        public class InvalidTargetTypeException : ApplicationException
        {
            public InvalidTargetTypeException() : base()
            { }
        }
        public class InvalidTaskNameException : ApplicationException
        {
            public InvalidTaskNameException() : base(L10n.GetString(true, "Error.TaskNameMissing"))
            { }
        }
        public class InvalidQuery : ApplicationException
        {
            /// <summary>
            /// These helpers throw a plain ApplicationException with the localized text, not an
            /// InvalidQuery, so a catch for InvalidQuery does not see them. Neither helper ever
            /// returns normally.
            /// </summary>
            public static void LDAPQueryNameException()
            {
                throw new ApplicationException(L10n.GetString(true, "Error.NameRequired"));
            }
            public static void LDAPEmptyQuery()
            {
                throw new ApplicationException(L10n.GetString(true, "Error.EmptyQuery"));
            }

            public InvalidQuery() : base()
            { }
        }
        public class UnidentifiedPackageDetectionItemException : ApplicationException
        {
            public UnidentifiedPackageDetectionItemException() : base(L10n.GetString(true, "Error.UnidentifiedCheck"))
            { }
        }
        public class PackageDetectionException : ApplicationException
        {
            /// <summary>
            /// Uses the caller's message exactly as given; no localization is applied here.
            /// </summary>
            public PackageDetectionException(String msg) : base(msg)
            { }
        }
        public class InvalidToolBarButtonException : ApplicationException
        {
            /// <summary>
            /// buttonName fills the template's placeholder so the message names the rejected
            /// toolbar button.
            /// </summary>
            public InvalidToolBarButtonException(string buttonName) : base(string.Format(L10n.GetString("Error.InvalidToolBarButton"), buttonName))
            { }
        }
        public class TaskReferencesMethodException : ValidationException
        {
            /// <summary>
            /// Because this derives from ValidationException, methodName goes into the heading and
            /// further errors can still be collected and thrown together through ThrowIfNeeded.
            /// </summary>
            public TaskReferencesMethodException(string methodName) : base(string.Format(L10n.GetString("Error.TaskReferencesMethodException"), methodName))
            {

            }
        }
        /// <summary>
        /// Used to tell Scripting that we are not authorized to talk to the client.
        /// This might happen if a new or different core server was installed.
        /// </summary>
        public class UnauthorizedToTalkToClientException : ApplicationException
        {
            /// <summary>
            /// Holds the code passed to the constructor so handlers can see why the client refused.
            /// Message stays the generic default because no text is passed to the base.
            /// </summary>
            public int RetCode;

            public UnauthorizedToTalkToClientException(int retCode)
            {
                RetCode = retCode;
            }
        }
        /// <summary>
        /// Signifies that a task is cancelled.  Scripting might return null but spawn the task-runner.
        /// This might happen if it can't determine that we are using a valid disk name.
        /// </summary>
        public class TaskCanceledException : ApplicationException
        {
            public TaskCanceledException() : base()
            { }
        }

        public class ClientDoesntSupportBatchPackages : ApplicationException
        {
            public ClientDoesntSupportBatchPackages() : base()
            {
            }
        }

        public class ClientDoesntSupportPowerShellPackages : ApplicationException
        {
            public ClientDoesntSupportPowerShellPackages() : base(L10n.GetString("Error.PowerShellNotSupported"))
            {
            }
        }

        public class ClientDoesntSupportMultiplePackages : ApplicationException
        {
            public ClientDoesntSupportMultiplePackages() : base()
            {
            }
        }


        public class PackageNotFoundException : WarningException
        {
            /// <summary>
            /// Wraps the data-layer exception of the same name, which is why that type is fully
            /// qualified. The original is handed to the base along with the localized text,
            /// replacing its message.
            /// </summary>
            public PackageNotFoundException(CyviVia.SWD.Package.Data.PackageNotFoundException ex) : base(L10n.GetString("Error.PackageNotFound"), ex)
            {
            }
            /// <summary>
            /// Carries the same localized text without wrapping another exception.
            /// </summary>
            public PackageNotFoundException() : base(L10n.GetString("Error.PackageNotFound"))
            {
            }
        }

        public class HashFailedForFileException : ApplicationException
        {
            /// <summary>
            /// e must not be null: its Message is read while the text is built, and e also becomes
            /// InnerException. The file path fills the first placeholder and the original error
            /// text the second.
            /// </summary>
            public HashFailedForFileException(string filePath, Exception e) : base(String.Format(L10n.GetString("Error.HashFailedForFile"), filePath, e.Message), e)
            {
            }
        }

        public class CyviviaClientExeException : ApplicationException
        {
            /// <summary>
            /// Same shape as HashFailedForFileException: the path and the original error's text go
            /// into the template, and e becomes the inner exception.
            /// </summary>
            public CyviviaClientExeException(string filePath, Exception e) : base(String.Format(L10n.GetString("Error.CyviviaClientExe"), filePath, e.Message), e)
            {
            }
        }

        public class MacMustBeHTTPException : ApplicationException
        {
            public MacMustBeHTTPException() : base(L10n.GetString("Validation.MacMustBeHTTP"))
            {
            }
        }

        public class LinuxMustBeHTTPException : ApplicationException
        {
            public LinuxMustBeHTTPException() : base(L10n.GetString("Validation.LinuxMustBeHTTP"))
            {
            }
        }

        /// <summary>
        /// Software Distribution Console: Task Manager Exceptions
        /// </summary>
        public class TaskAlreadyActiveException : ApplicationException
        {
            public TaskAlreadyActiveException() : base(L10n.GetString("Error.CannotStartActiveTask"))
            {
            }
        }
        public class TaskMustHaveTargetsException : ApplicationException
        {
            public TaskMustHaveTargetsException() : base(L10n.GetString("Error.TaskMustHaveTargets"))
            {
            }
        }
        public class FailedToBuildDependencyManifest : ApplicationException
        {
            public FailedToBuildDependencyManifest() : base(L10n.GetString("Error.FailedToBuildDependencyManifest"))
            {
            }
        }
        public class CantDeleteActiveTask : WarningException
        {
            /// <summary>
            /// The two active-task delete cases differ only in resource key. Both derive from
            /// WarningException, so they reach the same handlers as the package-reference warnings
            /// below.
            /// </summary>
            public CantDeleteActiveTask() : base(L10n.GetString("Information.CannotDeleteActiveTask"))
            {
            }
        }
        public class CantDeleteActiveTaskNoCancel : WarningException
        {
            public CantDeleteActiveTaskNoCancel() : base(L10n.GetString("Information.CannotDeleteActiveTaskNoCancel"))
            {
            }
        }
        public class PackageIsAConflictOrDependencyException : WarningException
        {
            /// <summary>
            /// Static because it runs inside the base(...) initializer, before the instance exists.
            /// It writes the localized header and a blank line, then every dependency followed by
            /// every conflict, each ending in \r\n, and skips a null array. For deps {"A"} and
            /// conflicts {"B"}, the text after the header is \r\n\r\nA\r\nB\r\n.
            /// </summary>
            public static string GetMsg(string[] deps, string[] conflicts)
            {
                string message = L10n.GetString("Error.PackageIsReferencedAndCannotBeDeleted");
                message += "\r\n\r\n";

                if (deps != null)
                {
                    foreach (string str in deps)
                    {
                        message += str + "\r\n";
                    }
                }

                if (conflicts != null)
                {
                    foreach (string str in conflicts)
                    {
                        message += str + "\r\n";
                    }
                }

                return message;
            }

            /// <summary>
            /// The arrays are not stored; only the rendered text survives on the exception.
            /// </summary>
            public PackageIsAConflictOrDependencyException(string[] dependencies, string[] conflicts) : base(GetMsg(dependencies, conflicts))
            {
            }
        }

        public class PackageUninstallException : WarningException
        {
            /// <summary>
            /// Uses the same layout and localized header as the dependency message but lists only
            /// the uninstall references. A null array yields just the header and the blank line.
            /// </summary>
            public static string GetMsg(string[] uninsts)
            {
                string message = L10n.GetString("Error.PackageIsReferencedAndCannotBeDeleted");
                message += "\r\n\r\n";
                if (uninsts != null)
                {
                    foreach (string str in uninsts)
                    {
                        message += str + "\r\n";
                    }
                }
                return message;
            }
            public PackageUninstallException(string[] uninstalls) : base(GetMsg(uninstalls))
            {
            }
        }
        public class PackageDependencyException : WarningException
        {
            /// <summary>
            /// packageName fills the template's placeholder; the same one-argument formatting is
            /// used by the two warnings that follow.
            /// </summary>
            public PackageDependencyException(string packageName) : base(string.Format(L10n.GetString("Error.PackageDependencyException"), packageName))
            {
            }
        }
        public class TaskReferencesPackageException : WarningException
        {
            public TaskReferencesPackageException(string packageName) : base(string.Format(L10n.GetString("Error.TaskReferencesPackageException"), packageName))
            {

            }
        }
        public class AttemptToDeleteDefaultTemplateException : WarningException
        {
            public AttemptToDeleteDefaultTemplateException(string templateName) : base(string.Format(L10n.GetString("Error.AttemptToDeleteDefaultTemplateException"), templateName))
            {

            }
        }

        public class TaskNotFoundException : WarningException
        {
            private int _taskId;

            /// <summary>
            /// Keeps the id out of the message text and exposes it through TaskId, so handlers can
            /// tell which task was missing.
            /// </summary>
            public TaskNotFoundException(int taskId) : base(L10n.GetString("Error.CantGetTask"))
            {
                this._taskId = taskId;
            }

            public int TaskId
            {
                get
                {
                    return this._taskId;
                }
            }
        }
        public class DeliveryMethodNotFoundException : WarningException
        {
            public DeliveryMethodNotFoundException() : base(L10n.GetString("Error.DeliveryMethodNotFound"))
            {
            }
        }
        public class ScheduledTaskNotFoundException : WarningException
        {
            public ScheduledTaskNotFoundException() : base(L10n.GetString("Error.ScheduledTaskNotFound"))
            {
            }
        }

        public class CantDeleteQueryUsedByTask : ApplicationException
        {
            /// <summary>
            /// The parameterless form uses the single-query text; the array overload below lists
            /// the referencing tasks instead.
            /// </summary>
            public CantDeleteQueryUsedByTask() : base(L10n.GetString("CantDeleteQueryUsedByTask"))
            {
            }

            /// <summary>
            /// tasks must not be null, since the foreach would throw while the base constructor
            /// arguments are being evaluated. Each name goes on its own line after the heading, so
            /// {"Nightly", "Patch"} becomes heading, NewLine, Nightly, NewLine, Patch, NewLine.
            /// </summary>
            private static string MessageWithTaskList(string[] tasks)
            {
                string message = L10n.GetString("CantDeleteQueryUsedByListedTasks") + Environment.NewLine;
                foreach (string task in tasks)
                {
                    message += task + Environment.NewLine;
                }
                return message;
            }

            /// <summary>
            /// Text is built before the base constructor runs; the task names themselves are not
            /// kept on the exception.
            /// </summary>
            public CantDeleteQueryUsedByTask(string[] tasks) : base(MessageWithTaskList(tasks))
            {
            }
        }

        public class CantDeleteDirectoryQueriesUsedByTask : ApplicationException
        {
            /// <summary>
            /// The foreach casts each ArrayList element to string, so a non-string element throws
            /// InvalidCastException during construction, and a null list throws too. The output is
            /// the localized heading followed by one query per line.
            /// </summary>
            private static string MessageWithQueryList(System.Collections.ArrayList queries)
            {
                string message = L10n.GetString("Directory.CantDeleteDirectory") + Environment.NewLine;
                foreach (string query in queries)
                {
                    message += query + Environment.NewLine;
                }
                return message;
            }

            public CantDeleteDirectoryQueriesUsedByTask(System.Collections.ArrayList queries) : base(MessageWithQueryList(queries))
            {
            }
        }
        public class CustomGroupDuplicateException : ApplicationException
        {
            public CustomGroupDuplicateException() : base(L10n.GetString("Exception.Group.DuplicateName"))
            {
            }
        }
        public class CustomGroupNotEmptyException : ApplicationException
        {
            public CustomGroupNotEmptyException() : base()
            {
            }
        }

        public class IPAddressInvalid : ApplicationException
        {
            public IPAddressInvalid() : base(L10n.GetString("Exception.InvalidIPAddress"))
            {
            }
        }

        public class IPAddressRangeInvalid : ApplicationException
        {
            public IPAddressRangeInvalid() : base(L10n.GetString("Exception.InvalidIPAddressRange"))
            {
            }
        }

        public class FailedToSecureCredentials : ApplicationException
        {
            public FailedToSecureCredentials() : base(L10n.GetString("Exception.FailedToSecureCredentials"))
            {
            }
        }

        public class UNCAuthenticationNotInitialized : ApplicationException
        {
            public UNCAuthenticationNotInitialized() : base(L10n.GetString("Exception.UNCAuthenticationNotInitialized"))
            {
            }
        }

        public class EmptyBrowsePathException : ApplicationException
        {
            public EmptyBrowsePathException() : base(L10n.GetString("Exception.EmptyBrowsePath"))
            {
            }
        }

        public class InvalidUNCPathException : ApplicationException
        {
            public InvalidUNCPathException() : base(L10n.GetString("Exception.InvalidUNCPath"))
            {
            }
        }

        public class FailedToExtractFileFromCab : ApplicationException
        {
            /// <summary>
            /// filename fills the template's first placeholder and cabPathname the second, in that
            /// order.
            /// </summary>
            public FailedToExtractFileFromCab(string filename, string cabPathname) : base(String.Format(L10n.GetString("Exception.FailedToExtractFile"), filename, cabPathname))
            {
            }
        }
        public class ErrorBuildingCABFileManifest : ApplicationException
        {
            /// <summary>
            /// originalFile fills the first placeholder and destFile the second.
            /// </summary>
            public ErrorBuildingCABFileManifest(string originalFile, string destFile) : base(String.Format(L10n.GetString("Exception.FailedToBuildCABManifest"), originalFile, destFile))
            {
            }
        }

        public class MissingCoreNameException : ApplicationException
        {
            public MissingCoreNameException() : base(L10n.GetString("Exception.MissingCoreName"))
            {
            }
        }

        public class NoUrlAvailableException : ApplicationException
        {
            public NoUrlAvailableException() : base(L10n.GetString("Exception.NoUrlAvailable"))
            {
            }
        }

        public class NoTokenAvailableException : ApplicationException
        {
            public NoTokenAvailableException() : base(L10n.GetString("Exception.NoTokenAvailable"))
            {
            }
        }

        public class PathMustBeInAllowedSubfolderException : ApplicationException
        {
            public PathMustBeInAllowedSubfolderException() : base(L10n.GetString("Exception.PathMustBeInAllowedSubfolder"))
            {
            }
        }

        public class RequestedServerNotTheExpectedCoreException : ApplicationException
        {
            public RequestedServerNotTheExpectedCoreException() : base(L10n.GetString("Exception.RequestedServerNotTheExpectedCore"))
            {
            }
        }

        public class FailedRequestingFilesAndFoldersWithHttpErrorCodeException : ApplicationException
        {
            /// <summary>
            /// The status code is appended with no separator through the enum's ToString, so a 404
            /// adds its name NotFound, while a value outside the enum appears as its number.
            /// </summary>
            public FailedRequestingFilesAndFoldersWithHttpErrorCodeException(System.Net.HttpStatusCode code) : base(L10n.GetString("Exception.FailedRequestingFilesAndFoldersWithHttpErrorCode") + code)
            {
            }
        }

        public class FailedRequestingFilesAndFoldersException : ApplicationException
        {
            public FailedRequestingFilesAndFoldersException() : base(L10n.GetString("Exception.FailedRequestingFilesAndFolders"))
            {
            }
        }

        public class UserDoesntHaveDistPkgRightsException : ApplicationException
        {
            public UserDoesntHaveDistPkgRightsException() : base(L10n.GetString("Exception.UserDoesntHaveDistPkgRights"))
            {
            }
        }

        public class UnableToGetKeyForTokenRequestException : ApplicationException
        {
            public UnableToGetKeyForTokenRequestException() : base(L10n.GetString("Exception.UnableToGetKeyForTokenRequest"))
            {
            }
        }

        public class ConnectionStringNotSetException : ApplicationException
        {
            public ConnectionStringNotSetException() : base(L10n.GetString("EmptyConnectionString"))
            {

            }
        }

        public class InvalidUserSpecifiedException : ApplicationException
        {
            public InvalidUserSpecifiedException() : base(L10n.GetString("Exception.InvalidUser"))
            {

            }
        }

        public class UserDoesNotHaveSoftwareDistributionRightException : ApplicationException
        {
            public UserDoesNotHaveSoftwareDistributionRightException() : base(L10n.GetString("Exception.UserDoesNotHaveSWDRight"))
            {

            }
        }

        public class InvalidPackageTypeException : ApplicationException
        {
            public InvalidPackageTypeException() : base(L10n.GetString("Exception.InvalidPackageType"))
            {

            }
        }

        public class InvalidDeliveryMethodTypeException : ApplicationException
        {
            public InvalidDeliveryMethodTypeException() : base(L10n.GetString("Exception.InvalidDeliveryMethodType"))
            {

            }
        }

        /// <summary>
        /// This exception should be thrown if a user tries to save a task without using a deployment policy
        /// </summary>
        public class TaskMustUsePolicy : ApplicationException
        {

            /// <summary>
            /// Creates new instance of the task must use policies
            /// </summary>
            public TaskMustUsePolicy() : base(L10n.GetString("Error.TaskMustUsePolicy"))
            {

            }
        }

        public class VirtualApplicationNotSupportedException : ApplicationException
        {
            public VirtualApplicationNotSupportedException() : base(L10n.GetString("Exception.VirtualApplicationsNotSupported"))
            {
            }
        }

        public class FailedToValidatePackageException : ApplicationException
        {
            public FailedToValidatePackageException() : base(L10n.GetString("Exception.ValidatingPackage"))
            {
            }
        }

        /// <summary>
        /// Does not support Windows Script Hosting
        /// </summary>
        public class WindowsScriptHostApplicationNotSupportedException : ApplicationException
        {
            public WindowsScriptHostApplicationNotSupportedException() : base(L10n.GetString("Exception.WSHApplicationsNotSupported"))
            {

            }
        }

        public class MethodCallNotAuthorizedException : ApplicationException
        {
            public MethodCallNotAuthorizedException() : base(L10n.GetString("Exception.MethodCallNotAuthorizedException"))
            {

            }
        }

        public class MethodCallFailedScopeException : ApplicationException
        {
            public MethodCallFailedScopeException() : base(L10n.GetString("Exception.MethodCallFailedScopeException"))
            {

            }
        }

}
