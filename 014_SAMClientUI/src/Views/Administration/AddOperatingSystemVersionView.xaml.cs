/*
 * Hosts the dialog for adding or editing an operating system version in a zone, set up from the
 * caller's Parameter array. On load, element 0 picks the mode. The zone id and, when editing, the
 * old version and hash are read from elements 1 to 3 and passed to the view model. Failures show
 * an error and send CloseAddOSVersionViewMessage, which this view also handles to clean up the
 * view model and close its window.
 */
using System.Windows;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Messages;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using System;
using SAM.Client.UI.Events;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using SAM.Client.UI.ViewModel.Assets;

namespace SAM.Client.UI.Views.Administration
{
    /// <summary>
    /// Interaction logic for AddOperatingSystemVersionView.xaml
    /// </summary>
    public partial class AddOperatingSystemVersionView : LDUserControl
    {
        private AddOperatingSystemVersionViewModel Model
        {
            // Uses the view model bound to this view, and falls back to the locator's shared
            // instance only when DataContext is not that type.
            get { return this.DataContext as AddOperatingSystemVersionViewModel ?? ViewModelLocator.AddOperatingSystemVersionViewModelStatic; }
        }
        public AddOperatingSystemVersionView()
        {            
            InitializeComponent();
            DataContext = ViewModelLocator.AddOperatingSystemVersionViewModelStatic;
            // Any sender of CloseAddOSVersionViewMessage closes the dialog, including this view's
            // own error paths.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<CloseAddOSVersionViewMessage>(this, CloseView);
        }

        private void NewOsVersionViewLoaded(object sender, RoutedEventArgs e)
        {
            Model.IsEditMode = GetIsEditMode();
            InitializeView();
        }

        private bool GetIsEditMode()
        {
            var param = (object[])Parameter;

            if ((param != null) && param.Length > 0)
            {
                var value = param[0].ToString();
                // The comparison ignores case, so "EditMode" also selects edit mode; any other
                // value means add.
                return (value.ToUpper() == "EDITMODE");
            }

            return false;
        }

        private void InitializeView()
        {
            try
            {
                var param = (object[])Parameter;

                // In add mode, a null or one-element array or a non-numeric zone id throws here
                // and lands in the catch, which logs, shows the error and closes the dialog.
                if (Model.IsEditMode)
                {
                    // Editing needs four elements: mode, zone id, old version and hash.
                    if ((null != param) && (3 < param.Length))
                    {
                        int zoneId;
                        // A zone id that fails to parse leaves zoneId at 0, and loading goes on.
                        int.TryParse(param[1].ToString(), out zoneId);
                        
                        var osVersion = param[2].ToString();
                        Model.OldValue = osVersion;

                        var osHash = param[3].ToString();

                        InitializeView(zoneId, osVersion, osHash);
                    }
                    else
                    {
                        Globals.Instance.ShowErrorDialog(null, SAM.Client.UI.Resources.StringResources.OperatingSystemWasNotFoundErrorMessage,
                            SAM.Client.UI.Resources.StringResources.ErrorTitle);

                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<CloseAddOSVersionViewMessage>(new CloseAddOSVersionViewMessage());
                    }
                }
                else
                {
                    //going to Add
                    InitializeView(int.Parse(param[1].ToString()), String.Empty, null);
                }
            }
            catch (Exception ex)
            {
                Logging.Log.Error(ex);
                Globals.Instance.ShowErrorDialog(ex, string.Empty, SAM.Client.UI.Resources.StringResources.ErrorTitle);
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<CloseAddOSVersionViewMessage>(new CloseAddOSVersionViewMessage());
            }
        }

        public void InitializeView(int zoneId, string osVersion, string osHash)
        {
          // Add mode only fetches the zone; edit mode also pushes the old values and runs
          // UpdateCommand with a null parameter.
          Model.FetchZone(zoneId);

          if (Model.IsEditMode)
          {      
            Model.OsVersion = osVersion;
            Model.OsHash = osHash;
            Model.UpdateCommand.Execute(null);
          }         
        }

        private void CloseView(CloseAddOSVersionViewMessage message)
        {
            ViewModelLocator.CleanupAddOperatingSystemVersionViewModel();
            Model.OsVersion = string.Empty;

            var view = this.ParentOfType<BaseWindow>();
            if (view != null)
            {
                // The result is Cancel when IsActionCancelled is set, otherwise OK; with no
                // BaseWindow ancestor nothing closes.
                view.Close((Model.IsActionCancelled ? DialogButton.Cancel : DialogButton.OK));
            }
        }
    }
}
