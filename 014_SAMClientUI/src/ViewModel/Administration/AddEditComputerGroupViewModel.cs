/*
 * Backs the dialog for adding or editing a computer group. It loads the root device and query
 * groups into bindable properties, fills tree nodes with child groups and queries on request,
 * checks whether a group name is taken, and saves the group. Each service call uses Begin/End.
 * Each Begin call passes either the service or a caller's view node as the async state, and the
 * completion callback marshals its results onto the UI thread. Child results leave through events.
 * Save and name-check outcomes go out through the MVVM Light messenger with string tokens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using ObdeNor_W.UserException;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Logging;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.Views.Administration;
using SAM.Telemetry;

namespace SAM.Client.UI.ViewModel.Administration
{
    public class AddEditComputerGroupViewModel : ViewModelBase, IAddEditComputerGroupViewModel
    {
        #region Fields

        /// <summary>
        /// Each method resolves its service or logger from this container at the moment of use, so
        /// no service instance is kept between calls.
        /// </summary>
        private readonly IUnityContainer unityContainer;

        public const string ComputerGroupPropertyName = "ComputerGroup";
        /// <summary>
        /// SaveComputerGroup and CheckComputerGroupNameExists both read the ServiceGroupSummary
        /// inside this wrapper, so it must be set before either is called.
        /// </summary>
        private MyComputerGroupSummary computerGroup;

        public const string RootDeviceGroupsPropertyName = "RootDeviceGroups";
        private IList<CustomGroup> rootDeviceGroups;

        public const string RootQueryGroupsPropertyName = "RootQueryGroups";
        private IList<CustomGroup> rootQueryGroups;

        public const string NewComputerGroupPropertyName = "NewComputerGroup";
        private bool newComputerGroup;

        public const string UseAsAllocationPropertyName = "UseAsAllocation";
        /// <summary>
        /// This bound flag reaches the summary's integer Allocation field only inside
        /// SaveComputerGroup, so the summary does not reflect it before a save.
        /// </summary>
        private bool useAsAllocation;

        #endregion

        #region Contructors/Finalizer

        /// <summary>
        /// In the designer or under test it builds one sample group and makes no service calls.
        /// Otherwise it starts both root loads at once, and each shows the progress dialog and
        /// closes it in its own completion callback.
        /// </summary>
        public AddEditComputerGroupViewModel(IUnityContainer container)
        {
            this.unityContainer = container;

            if (this.IsInDesignMode || Globals.Instance.IsTest)
            {
                this.ComputerGroup = new MyComputerGroupSummary(new ComputerGroupSummary()
                {
                    GroupName = "Group Won",
                    GroupType = 2,
                    DeviceGroupName = "Device Too"
                });
            }
            else
            {
                this.GetRootCustomGroups(CustomGroupType.Computer);
                this.GetRootCustomGroups(CustomGroupType.Query);
            }
        }

        #endregion


        #region Events

        // Fires when queries are returned from the database.
        public event EventHandler OnGetQueriesCompleted;

        // Fires when custom groups are returned from the database.
        public event EventHandler OnGetSubCustomGroupsCompleted;

        #endregion

        #region Properties

        /// <summary>
        /// Each setter here returns early when the new value equals the current one, so no
        /// PropertyChanged is raised. For reference types this is reference equality unless the
        /// type overloads ==, so changing the contents of the same object is not signalled.
        /// </summary>
        public MyComputerGroupSummary ComputerGroup
        {
            get { return this.computerGroup; }

            set
            {
                if (this.computerGroup == value)
                {
                    return;
                }

                this.computerGroup = value;
                RaisePropertyChanged(ComputerGroupPropertyName);
            }
        }

        /// <summary>
        /// GetRootDeviceGroupsCompleted fills this on the UI thread. It is null until then and is
        /// null again after Cleanup.
        /// </summary>
        public IList<CustomGroup> RootDeviceGroups
        {
            get { return this.rootDeviceGroups; }

            set
            {
                if (this.rootDeviceGroups == value)
                {
                    return;
                }

                this.rootDeviceGroups = value;
                RaisePropertyChanged(RootDeviceGroupsPropertyName);
            }
        }

        /// <summary>
        /// GetRootQueryGroupsCompleted fills this. It follows the same null-until-loaded and
        /// cleared-by-Cleanup rules as RootDeviceGroups.
        /// </summary>
        public IList<CustomGroup> RootQueryGroups
        {
            get { return this.rootQueryGroups; }

            set
            {
                if (this.rootQueryGroups == value)
                {
                    return;
                }

                this.rootQueryGroups = value;
                RaisePropertyChanged(RootQueryGroupsPropertyName);
            }
        }

        public bool NewComputerGroup
        {
            get { return this.newComputerGroup; }

            set
            {
                if (this.newComputerGroup == value)
                {
                    return;
                }

                this.newComputerGroup = value;
                RaisePropertyChanged(NewComputerGroupPropertyName);
            }
        }

        public bool UseAsAllocation
        {
            get { return this.useAsAllocation; }

            set
            {
                if (this.useAsAllocation == value)
                {
                    return;
                }

                this.useAsAllocation = value;
                RaisePropertyChanged(UseAsAllocationPropertyName);
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Any group type other than Computer or Query returns before the progress dialog opens.
        /// The service is passed as the async state so that the chosen callback can cast it back
        /// and call End on the same object that began the call. Computer is routed to the
        /// device-group callback and Query to the query-group callback.
        /// </summary>
        public void GetRootCustomGroups(CustomGroupType groupType)
        {
            if (groupType != CustomGroupType.Computer
                && groupType != CustomGroupType.Query)
            {
                return;
            }

            Globals.Instance.ShowProgressDialog(StringResources.SearchingForCustomGroupSources);
            var service = this.unityContainer.Resolve<IAdministrationService>();
            var getRootCustomGroupsCompleted = groupType == CustomGroupType.Computer
                ? new AsyncCallback(this.GetRootDeviceGroupsCompleted)
                : new AsyncCallback(this.GetRootQueryGroupsCompleted);

            service.BeginGetRootCustomGroups(groupType,
                Globals.Instance.ConsoleUserIdn, getRootCustomGroupsCompleted, service);
        }

        /// <summary>
        /// This runs on whatever thread completes the async call. EndGetRootCustomGroups raises any
        /// service failure here, which is why it sits inside the try.
        /// </summary>
        public void GetRootDeviceGroupsCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                var deviceGroups = service.EndGetRootCustomGroups(result);

                // Closing the dialog and setting the bound property both touch UI state, so they
                // run together on the UI thread.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    this.RootDeviceGroups = deviceGroups;
                });
            }
            catch (Exception exception)
            {
                // When the helper returns true, the method stops here and nothing is logged or
                // closed by this callback.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    var logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetDeviceCustomGroupsError", exception);
                });
            }
        }

        /// <summary>
        /// Works like GetRootDeviceGroupsCompleted, but the result goes into RootQueryGroups.
        /// </summary>
        public void GetRootQueryGroupsCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                var queryGroups = service.EndGetRootCustomGroups(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    this.RootQueryGroups = queryGroups;
                });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    var logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetDeviceCustomGroupsError", exception);
                });
            }
        }

        /// <summary>
        /// Get the custom groups that reside inside the group.
        /// </summary>
        /// <param name="viewNode">The node that is being filled with custom groups. We pass this
        /// through the viewmodel to the view.</param>
        public void GetSubCustomGroups(int parentGroupID, Object viewNode)
        {
            // Unlike the root loads, this shows no progress dialog. The async state slot carries
            // the caller's view node instead of the service, so the completion callback resolves
            // the service from the container again for the End call.
            var service = this.unityContainer.Resolve<IAdministrationService>();
            service.BeginGetSubCustomGroups(parentGroupID,
                new AsyncCallback(this.GetSubCustomGroupsCompleted), viewNode);
        }

        public void GetSubCustomGroupsCompleted(IAsyncResult result)
        {
            try
            {
                var service = this.unityContainer.Resolve<IAdministrationService>();
                var customGroups = service.EndGetSubCustomGroups(result);
                // The view node comes back untouched and goes to the event subscriber, which lets
                // the view match the results to the node that asked even when several requests are
                // in flight.
                var viewNode = result.AsyncState;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // With no subscriber attached, the returned groups are dropped.
                    if (this.OnGetSubCustomGroupsCompleted != null)
                    {
                        this.OnGetSubCustomGroupsCompleted(this, new GetCustomGroupsEventArgs()
                        {
                            CustomGroups = customGroups,
                            ViewNode = viewNode
                        });
                    }
                });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    var logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetCustomGroupsError", exception);
                });
            }
        }

        /// <summary>
        /// Get the queries that reside inside the group.
        /// </summary>
        /// <param name="viewNode">The node that is being filled with custom groups. We pass this
        /// through the viewmodel to the view.</param>
        public void GetQueries(int parentGroupID, Object viewNode)
        {
            // Follows the same pattern as GetSubCustomGroups, but the request also carries the
            // console user id, and results come back through OnGetQueriesCompleted.
            var service = this.unityContainer.Resolve<IAdministrationService>();
            service.BeginGetQueries(parentGroupID,
                Globals.Instance.ConsoleUserIdn,
                new AsyncCallback(this.GetQueriesCompleted), viewNode);
        }

        public void GetQueriesCompleted(IAsyncResult result)
        {
            try
            {
                var service = this.unityContainer.Resolve<IAdministrationService>();
                var queries = service.EndGetQueries(result);
                var viewNode = result.AsyncState;

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    if (this.OnGetQueriesCompleted != null)
                    {
                        this.OnGetQueriesCompleted(this, new GetQueriesEventArgs()
                        {
                            Queries = queries,
                            ViewNode = viewNode
                        });
                    }
                });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    var logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("GetCustomGroupsError", exception);
                });
            }
        }


        /// <summary>
        /// With no group or no underlying summary it returns quietly: nothing is sent and no
        /// message is broadcast.
        /// </summary>
        public void SaveComputerGroup()
        {
            if (this.ComputerGroup == null
                || this.ComputerGroup.ServiceGroupSummary == null)
            {
                return;
            }

            // Create a YedNoConverter just to convert back.
            var converter = new BoolToYesNoConverter();
            // The ConvertBack result is cast straight to int, so it must yield a boxed int. Any
            // other value throws InvalidCastException here, on the calling thread, before the save
            // begins.
            this.ComputerGroup.ServiceGroupSummary.Allocation =
                (int)converter.ConvertBack(this.UseAsAllocation, typeof(int), null, null);

            var service = this.unityContainer.Resolve<IAdministrationService>();
            // The summary object itself is sent, so the Allocation value written just above
            // travels with it.
            service.BeginSaveComputerGroup(this.ComputerGroup.ServiceGroupSummary,
                new AsyncCallback(this.SaveComputerGroupCompleted), service);

        }

        public void SaveComputerGroupCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                service.EndSaveComputerGroup(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // Recipients registered for a string message under this token receive it, and
                    // the message body is the same text as the token.
                    Messenger.Default.Send("SaveComputerGroupCompleted", "SaveComputerGroupCompleted");
                });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    var logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("SaveComputerGroupError", exception);
                    // The exception is broadcast after logging, as the message body under its own
                    // token, so a view can react without holding a reference to this view model.
                    Messenger.Default.Send(exception, "SaveComputerGroupError");
                });
            }
        }

        /// <summary>
        /// There is no null guard here. ComputerGroup and its ServiceGroupSummary must both be set,
        /// or this throws NullReferenceException synchronously.
        /// </summary>
        public void CheckComputerGroupNameExists()
        {
            var service = this.unityContainer.Resolve<IAdministrationService>();
            service.BeginComputerGroupNameExists(
                this.ComputerGroup.ServiceGroupSummary.GroupName,
                new AsyncCallback(this.CheckComputerGroupNameExistsCompleted), service);

        }

        public void CheckComputerGroupNameExistsCompleted(IAsyncResult result)
        {
            try
            {
                var service = (IAdministrationService)result.AsyncState;
                var nameExists = service.EndComputerGroupNameExists(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    // The answer is sent as a bool message, so a recipient must register for bool
                    // with this token to receive it.
                    Messenger.Default.Send(nameExists, "CheckComputerGroupNameExistsCompleted");
                });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    var logger = this.unityContainer.Resolve<ILogger>();
                    logger.Error("ComputerGroupNameExistsError", exception);
                    Messenger.Default.Send(exception, "CheckComputerGroupNameExistsError");
                });
            }
        }

        #endregion

        #region Public Override Methods

        /// <summary>
        /// The fields are cleared directly rather than through the setters, so no PropertyChanged
        /// is raised. ComputerGroup and any event subscriptions are left as they are.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            this.rootDeviceGroups = null;
            this.rootQueryGroups = null;
        }

        #endregion
    }

    /// <summary>
    /// Wrapper class for passing information with the GetQueriesCompleted event.
    /// </summary>
    public class GetQueriesEventArgs : EventArgs
    {
        /// <summary>
        /// The view node to put the results into.
        /// </summary>
        public object ViewNode { get; set; }

        /// <summary>
        /// The queries returned.
        /// </summary>
        public IList<Query> Queries { get; set; }
    }

    /// <summary>
    /// Carries the child custom groups and the originating view node from
    /// GetSubCustomGroupsCompleted to OnGetSubCustomGroupsCompleted subscribers.
    /// </summary>
    public class GetCustomGroupsEventArgs : EventArgs
    {
        /// <summary>
        /// The view node to put the results into.
        /// </summary>
        public object ViewNode { get; set; }

        /// <summary>
        /// The custom groups returned.
        /// </summary>
        public IList<CustomGroup> CustomGroups { get; set; }
    }

}
