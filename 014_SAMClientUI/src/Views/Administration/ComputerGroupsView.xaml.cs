/*
 * Code-behind for the computer groups administration grid. It binds to the shared
 * ComputerGroupsViewModel, copies the grid's selection into the model's SelectedGroups, and sends
 * Delete, double-click and search input to the model's commands and loaders. Letters typed on the
 * grid build a type-ahead prefix in sbTypedName, which selects the first group whose name starts
 * with it. A one-second timer, restarted on each key, clears the prefix. The search box is bound
 * two-way to SearchText, and the clearSearch flag tracks whether the search button shows the clear
 * icon or the search icon.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace SAM.Client.UI.Views.Administration
{
    public partial class ComputerGroupsView : LDUserControl
    {
        private readonly ComputerGroupsViewModel model;
        private readonly BitmapImage searchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/search16.png", UriKind.RelativeOrAbsolute));
        private readonly BitmapImage clearSearchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Clear16.png", UriKind.RelativeOrAbsolute));
        /// <summary>
        /// True while the search button shows the clear icon and tooltip; UpdateSearchButton reads
        /// it so it swaps them only when the state changes.
        /// </summary>
        private bool clearSearch;
        /// <summary>
        /// Type-ahead prefix built from keys typed on the grid; ClearTypedName empties it after a
        /// second without typing.
        /// </summary>
        private StringBuilder sbTypedName = new StringBuilder();
        /// <summary>
        /// Null when no type-ahead is pending; created on the first typed key and disposed when it
        /// fires.
        /// </summary>
        private Timer typingTimer;

        public ComputerGroupsView()
        {
            InitializeComponent();

            model = ViewModelLocator.ComputerGroupsViewModelStatic;

            // Set View Model as this View's Data Context
            DataContext = model;
            // In design mode none of the handlers, bindings or the extra column are set up.
            if (!model.IsInDesignMode)
            {
                Loaded += ComputerGroupsViewLoaded;

                // Registered with handledEventsToo set to true, so the double-click still arrives
                // when the grid has already marked it handled.
                dgSummary.AddHandler(GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(DgSummaryOnCellDoubleClick), true);
                dgSummary.KeyUp += DataGridSummaryKeyUp;

                // Delete failures sent through the messenger under this token are shown as an
                // error dialog.
                Messenger.Default.Register<Exception>(this, "DeleteComputerGroupsError", DeleteComputerGroupError);

                model.PropertyChanged += ModelPropertyChanged;

                var searchTextBinding = new Binding("text")
                {
                    Source = model,
                    Mode = BindingMode.TwoWay,
                    Path = new PropertyPath("SearchText")
                };
                tbSearch.SetBinding(TextBox.TextProperty, searchTextBinding);
                tbSearch.KeyUp += TbSearchKeyUp;
                // The allocation column is built in code; it shows the boolean through
                // BoolToYesNoConverter and sorts on the raw value.
                var allocationColumn = new GridViewDataColumn
                {
                    Header = StringResources.ComputerGroupAllocationUnitHeader,
                    SortMemberPath = "ServiceGroupSummary.Allocation",
                    Width = 150,
                    IsFilterable = false,
                    DataMemberBinding = new Binding("ServiceGroupSummary.Allocation") { Converter = new BoolToYesNoConverter() }
                };
                dgSummary.Columns.Add(allocationColumn);
            }
        }

        public void ComputerGroupsViewLoaded(object sender, RoutedEventArgs e)
        {
            dgSummary.Focus();
        }

        public void DeleteComputerGroupError(Exception e)
        {
            Globals.Instance.ShowErrorDialog(e, StringResources.UnableToDeleteComputerGroup, StringResources.ErrorTitle);
        }

        #region UI Events

        private void DgSummarySelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // create a new list of the selected groups
            var selectedRecipients = new ObservableCollection<MyComputerGroupSummary>(dgSummary.SelectedItems.Cast<MyComputerGroupSummary>().Select(psd => psd));
            // A new collection is assigned on each change, so the model holds a snapshot of the
            // current selection.
            model.SelectedGroups = selectedRecipients;
        }

        private void DataGridSummaryKeyUp(object sender, KeyEventArgs e)
        {
            // Delete runs the delete command with the refresh command as its parameter, and
            // returns so the key never reaches the type-ahead buffer.
            if (e.Key == Key.Delete)
            {
                if (model.DeleteComputerGroupCommand.CanExecute(model.ComputerGroupsRefreshCommand))
                {
                    model.DeleteComputerGroupCommand.Execute(model.ComputerGroupsRefreshCommand);
                }
                return;
            }

            string key = Utils.PressedKey(e.Key);
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            //controll and/or Alt key
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control || (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            {
                return;
            }

            // Example: typing 'o' then 'f' within a second gives the prefix 'of' and selects the
            // first group whose name starts with 'of', ignoring case.
            sbTypedName.Append(key);
            HighlightMatchingEntry(sbTypedName.ToString());

            // Each key restarts the one-second countdown, so the prefix is cleared only after a
            // pause; the callback runs on a thread-pool thread.
            if (typingTimer == null)
            {
                var cb = new TimerCallback(ClearTypedName);
                typingTimer = new Timer(cb, null, 1000, 1000);
            }
            else
            {
                typingTimer.Change(1000, 1000);
            }
        }

        private void HighlightMatchingEntry(string key)
        {
            if (model.ComputerGroups != null && model.ComputerGroups.Count > 0)
            {
                try
                {
                    // First throws when no name matches; the empty catch then leaves the selection
                    // unchanged, so an unmatched prefix has no visible effect.
                    var match = model.ComputerGroups.First(cg => cg.ServiceGroupSummary.GroupName.StartsWith(key, StringComparison.CurrentCultureIgnoreCase));
                    if (match != null)
                    {
                        dgSummary.SelectedItem = null;
                        dgSummary.ScrollIntoView(match);
                        dgSummary.SelectedItem = match;
                        // Focus returns to the grid so later keys keep reaching
                        // DataGridSummaryKeyUp.
                        dgSummary.Focus();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void ClearTypedName(object state)
        {
            // The timer fires off the UI thread, so disposal and clearing are marshalled to the
            // dispatcher, where typingTimer and sbTypedName are otherwise used.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (typingTimer != null)
                {
                    typingTimer.Dispose();
                    typingTimer = null;
                }
                sbTypedName.Clear();
            }));
        }

        private void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SearchText")
            {
                UpdateSearchButton(model.SearchText);
            }
        }


        private void DgSummaryOnCellDoubleClick(object sender, RadRoutedEventArgs args)
        {
            // make sure it's a data cell that's being clicked
            if ((args.OriginalSource as GridViewCell) == null)
            {
                return;
            }

            // execute edit
            if (model.EditComputerGroupCommand.CanExecute(null))
            {
                model.EditComputerGroupCommand.Execute(null);
            }
        }

        private void ContextMenuSummaryOpened(object sender, RoutedEventArgs e)
        {
            ((RadContextMenu)sender).HandleOpenedEvent(dgSummary);
        }

        private void AddMenuClick(object sender, RadRoutedEventArgs e)
        {
            ddbAdd.IsOpen = false;
        }

        #endregion

        #region Search

        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            // The button also clears: with text present it empties both the box and SearchText,
            // and in either case the groups are then reloaded.
            if (!string.IsNullOrEmpty(tbSearch.Text))
            {
                //Clear Text
                tbSearch.Text = string.Empty;
                model.SearchText = string.Empty;
            }
            TbSearchKeyUp(sender, null);

            model.ClearAndGetComputerGroups();
        }

        private void TbSearchKeyUp(object sender, KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // The binding source is pushed on every key so SearchText is current before Return
            // reloads the groups.
            var be = tbSearch.GetBindingExpression(TextBox.TextProperty);
            if (be != null)
            {
                be.UpdateSource();
            }
            UpdateSearchButton(tbSearch.Text);

            if (e.Key == Key.Return)
            {
                model.ClearAndGetComputerGroups();
            }
        }

        private void UpdateSearchButton(string filter)
        {
            // A non-empty filter shows the clear icon and tooltip; an empty one restores the
            // search icon.
            if (!string.IsNullOrEmpty(filter))
            {
                if (!clearSearch)
                {
                    ToolTipService.SetToolTip(hlSearchButton, StringResources.ClearSearchToolTip);
                    hlSearchButtonImage.Source = clearSearchImage;
                    clearSearch = true;
                }
                return;
            }
            if (clearSearch)
            {
                ToolTipService.SetToolTip(hlSearchButton, StringResources.SearchToolTip);
                hlSearchButtonImage.Source = searchImage;
                clearSearch = false;
            }
        }

        #endregion
    }
}
