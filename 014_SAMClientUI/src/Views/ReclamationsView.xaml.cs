/*
 * Hosts the reclamations tree list and connects it to the shared ReclamationsViewModel. It binds
 * the search box to the model's SearchText, and it turns quick typing over the list into a jump to
 * the first entry whose name starts with the typed letters. When a row expands, the view loads
 * that row's child rows, and it copies the grid selection into the model. The model raises events
 * for load errors and export requests; the view answers by passing the selected or all items to
 * Model.Export and by showing success or error dialogs. The search button's icon and tooltip
 * switch between search and clear depending on whether the search text is empty.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using SAM.Client.UI.ViewModel;
using System.Windows.Data;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeListView;
using SAM.Client.UI.Utility;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Common;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Views
{
    public partial class ReclamationsView : LDUserControl
    {
        private readonly BitmapImage searchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/search16.png", UriKind.RelativeOrAbsolute));
        private readonly BitmapImage clearSearchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Clear16.png", UriKind.RelativeOrAbsolute));

        /// <summary>
        /// True while the search button shows the clear icon, so that UpdateSearchButton changes
        /// the icon and tooltip only when the state actually flips.
        /// </summary>
        private bool clearSearch;
        
        /// <summary>
        /// Letters typed over the tree list since the last pause; each key press extends the prefix
        /// that HighlightMatchingEntry matches, and ClearTypedName empties it.
        /// </summary>
        private readonly StringBuilder sbTypedName = new StringBuilder();

        /// <summary>
        /// One-second timer that clears the typed prefix; it is created on the first key press and
        /// pushed back by each later one, so the prefix keeps growing while keys come less than a
        /// second apart.
        /// </summary>
        private Timer typingTimer;

        private ReclamationsViewModel model;

        public ReclamationsViewModel Model
        {
            // Resolves the shared view model from the locator on first access and caches it in
            // model; the constructor calls this first, so later code can use the field model
            // directly.
            get { return model ?? (model = ViewModelLocator.ReclamationsViewModelStatic); }
        }

        public ReclamationsView()
        {
            InitializeComponent();
            DataContext = Model;

            // In the designer the view only gets its DataContext, and no handlers or bindings are
            // attached.
            if (Model.IsInDesignMode) return;

            Loaded += ReclamationsViewLoaded;

            model.OnGetReclamationsError += GetReclamationsError;

            // Two-way binding of the search box to the model's SearchText; TbSearchKeyUp pushes
            // the text to the source on every key release.
            var binding = new Binding("Text")
            {
                Source = model,
                Mode = BindingMode.TwoWay,
                Path = new PropertyPath("SearchText")
            };

            tbSearch.SetBinding(TextBox.TextProperty, binding);
            tbSearch.KeyUp += TbSearchKeyUp;

            // Registered with handledEventsToo set to true, so the double click still arrives
            // after a cell has already marked the event handled.
            ReclamationsTreeListView.AddHandler(Telerik.Windows.Controls.GridView.GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(ReclamationsTreeListViewOnCellDoubleClick), true);

            ReclamationsTreeListView.KeyUp += ReclamationsTreeListViewKeyUp;
            Model.PropertyChanged += ModelPropertyChanged;
            
            model.OnExportReclamations += OnExportSelectedProducts;
            model.OnExportReclamationsCompleted += ExportReclamationsCompleted;
            model.OnExportReclamationsError += ExportReclamationsError;
        }

        private void ReclamationsTreeListViewKeyUp(object sender, KeyEventArgs e)
        {
            // Keys that Utils.PressedKey turns into no text are ignored, and Ctrl or Alt
            // combinations are skipped so that shortcuts don't extend the prefix.
            string pressedKey = Utils.PressedKey(e.Key);
            if (string.IsNullOrEmpty(pressedKey)) return;

            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control ||
                (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt) return;

            // Example: typing 'a' then 'b' within a second searches for 'ab'; after a second
            // without keys the timer clears the prefix, and the next key starts over from its own
            // letter.
            sbTypedName.Append(pressedKey);
            HighlightMatchingEntry(sbTypedName.ToString());

            if (typingTimer == null)
            {
                TimerCallback callBack = ClearTypedName;
                typingTimer = new Timer(callBack, null, 1000, 1000);
            }
            else
            {
                typingTimer.Change(1000, 1000);
            }
        }

        private void HighlightMatchingEntry(string key)
        {
            // A null or empty list gives nothing to match.
            if (model.Reclamations == null || model.Reclamations.Count <= 0) return;

            try
            {
                // Takes the first entry in list order whose Name text starts with the prefix,
                // ignoring case under the current culture; when no entry matches, First throws and
                // the catch leaves the selection as it was.
                var reclamation = model.Reclamations.First(man => man.Name.ToString().StartsWith(key, StringComparison.CurrentCultureIgnoreCase));

                if (reclamation != null)
                {
                    // The selection is cleared, the match is scrolled into view and selected, and
                    // the list takes focus so that later keys reach ReclamationsTreeListViewKeyUp
                    // again.
                    ReclamationsTreeListView.SelectedItem = null;
                    ReclamationsTreeListView.ScrollIntoView(reclamation);
                    ReclamationsTreeListView.SelectedItem = reclamation;
                    ReclamationsTreeListView.Focus();
                }
            }
            catch (Exception)
            {
            }
        }

        public void ClearTypedName(object state)
        {
            // The timer callback runs on a pool thread, so the reset is sent to the UI dispatcher,
            // where the key handler also uses typingTimer and sbTypedName; setting the field to
            // null makes the next key press create a new timer.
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

        public void ReclamationsViewLoaded(object sender, RoutedEventArgs e)
        {
            ReclamationsTreeListView.Focus();
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Keeps the search button icon in step when SearchText changes from the model side,
            // not only when the user types.
            if (e.PropertyName == "SearchText")
            {
                UpdateSearchButton(model.SearchText);
            }
        }

        private void GetReclamationsError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadReclamations,
                StringResources.ErrorTitle);
        }

        private void ReclamationsTreeListView_RowIsExpandedChanging(object sender, Telerik.Windows.Controls.GridView.RowCancelEventArgs e)
        {
            // The event fires before the change, so a row still reporting IsExpanded is collapsing
            // and is skipped. Children are fetched only when ChildStatuses is null or empty, so each row
            // loads at most once unless it comes back empty.
            if (e.Row == null || !(e.Row is TreeListViewRow) || ((TreeListViewRow)e.Row).IsExpanded)
                return;

            var reclamation = e?.Row?.Item as ReclamationStatusViewModel;
            if (reclamation != null)
            {
                if (reclamation.ChildStatuses == null || (reclamation.ChildStatuses.Count == 0))
                {
                    // Normalized product rows load their contained reclamations and product rows
                    // load their tasks; rows of any other type fetch no children here.
                    if (reclamation.ReclamationType == ReclamationType.NormalizedProduct)
                    {
                        Model.GetContainedReclamations(reclamation);
                    }
                    else if (reclamation.ReclamationType == ReclamationType.Product)
                    {
                        Model.GetReclamationTasks(reclamation);
                    }
                }
            }
        }

        private void ReclamationsTreeListView_MouseEnter(object sender, MouseEventArgs e)
        {
            ReclamationsTreeListView.CanUserSelect = true;
        }

        private void ReclamationsTreeListViewOnCellDoubleClick(object sender, RadRoutedEventArgs args)
        {
            // Double clicks that don't come from a data cell are ignored; otherwise the model's
            // edit command runs if it allows it.
            if (!(args.OriginalSource is Telerik.Windows.Controls.GridView.GridViewCell))
            {
                return;
            }
            if (this.model.EditReclamationCommand.CanExecute(null))
            {
                this.model.EditReclamationCommand.Execute(null);
            }
        }

        private void ReclamationsTreeListView_SelectionChanged(object sender, SelectionChangeEventArgs args)
        {
            // Replaces the model's selection with a new collection built from the current grid
            // selection, so model commands act on the rows now selected.
            var selection = ReclamationsTreeListView.SelectedItems.Cast<ReclamationStatusViewModel>().Select(psd => psd);
            model.SelectedReclamations = new ObservableCollection<ReclamationStatusViewModel>(selection);
        }

        private void OnExportSelectedProducts(object sender, EventArgs e)
        {
            // When every row is selected, the export goes through OnExportAllProducts and gathers
            // the rows from Items instead of SelectedItems.
            if (ReclamationsTreeListView.SelectedItems.Count == ReclamationsTreeListView.Items.Count)
            {
                OnExportAllProducts(sender, e);
                return;
            }

            var view = ReclamationsTreeListView.SelectedItems.Cast<ReclamationStatusViewModel>().Select(psd => psd);
            Model.Export(new ObservableCollection<ReclamationStatusViewModel>(view));
        }

        private void OnExportAllProducts(object sender, EventArgs e)
        {
            var view = ReclamationsTreeListView.Items.Cast<ReclamationStatusViewModel>().Select(psd => psd);
            Model.Export(new ObservableCollection<ReclamationStatusViewModel>(view));
        }

        public void ExportReclamationsCompleted(object sender, EventHandlers.StringEventArgs args)
        {
            // args.TheString fills the placeholder in the success template.
            Globals.Instance.ShowSuccessDialog(
                String.Format(StringResources.ExportReclamationsSuccessTemplate, args.TheString),
                StringResources.ExportReclamationsTitle);
        }

        public void ExportReclamationsError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException,
                StringResources.UnableToExportReclamationsError,
                StringResources.ExportReclamationsTitle);
        }

        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(tbSearch.Text))
            {
                // With text present, the button acts as clear and empties both the box and the
                // model's SearchText before the list is fetched again; with an empty box it only
                // fetches the list again.
                tbSearch.Text = string.Empty;
                Model.SearchText = string.Empty;
            }
            TbSearchKeyUp(sender, null);
            Model.ClearAndGetReclamations();
        }

        private void TbSearchKeyUp(object sender, KeyEventArgs e)
        {
            if (e == null) return;
            var binding = tbSearch.GetBindingExpression(TextBox.TextProperty);
            if (binding != null)
            {
                // Pushes the typed text into SearchText at once, so pressing Return fetches the
                // list with the current text.
                binding.UpdateSource();
            }
            UpdateSearchButton(tbSearch.Text);
            if (e.Key == Key.Return)
            {
                Model.ClearAndGetReclamations();
            }
        }

        private void UpdateSearchButton(string filter)
        {
            // Example: the first typed letter sets clearSearch and shows the clear icon, and
            // deleting back to empty brings back the search icon and tooltip; further keys in
            // either state change nothing.
            if (string.IsNullOrEmpty(filter))
            {
                if (!clearSearch) return;
                ToolTipService.SetToolTip(hlSearchButton, StringResources.SearchToolTip);
                hlSearchButtonImage.Source = searchImage;
                clearSearch = false;
            }
            else if (!clearSearch)
            {
                ToolTipService.SetToolTip(hlSearchButton, StringResources.ClearSearchToolTip);
                hlSearchButtonImage.Source = clearSearchImage;
                clearSearch = true;
            }
        }

        private void ctxMenuSummary_Opened(object sender, RoutedEventArgs e)
        {
            ((RadContextMenu)sender).HandleOpenedEvent(ReclamationsTreeListView);
        }
    }

}
