/*
 * Shows manufacturers in a tree with type-ahead selection and a search box whose button toggles
 * between search and clear. Drag and drop adds manufacturers to a merged group or removes them
 * from one. A drag stores the selected items and a shared drag cue in the payload under "DragData"
 * and "DragCUE". Drag-over handlers classify source and destination with
 * ManufacturerDragAndDropHelper.DetermineScenario to set the effect, cue text and row highlight,
 * and the drop handler classifies again and runs the add or remove command, always with
 * Model.RefreshManufacturersCommand as its parameter. Shared state is the one highlighted row in
 * oldDropRow and the typed prefix in sbTypedName, which typingTimer resets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.Business;
using Telerik.Windows;
using SAM.Client.UI.Commands.Administration;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeView;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Common;
using SAM.Client.UI.Enumerations;
using Telerik.Windows.Controls.TreeListView;
using Telerik.Windows.DragDrop;
using IDragPayload = Telerik.Windows.DragDrop.Behaviors.IDragPayload;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using DragDropCompletedEventArgs = Telerik.Windows.DragDrop.DragDropCompletedEventArgs;
using DragDropEffects = System.Windows.DragDropEffects;

namespace SAM.Client.UI.Views.Administration
{
  public partial class ManufacturersView : LDUserControl
  {
    /// <summary>
    /// True while the button shows the clear icon; UpdateSearchButton swaps the icon and tooltip
    /// only when this flag must change.
    /// </summary>
    private bool clearSearch;

    /// <summary>
    /// Currently highlighted drag target
    /// </summary>
    private GridViewRow oldDropRow;

    /// <summary>
    /// Track other keys being pressed during our tree search operation so we can
    /// accumulate the keys or start over.
    /// </summary>
    private Timer typingTimer;

    #region properties
    /// <summary>
    /// Caches the locator's shared instance on first read; the constructor reads it before anything
    /// uses the model field directly.
    /// </summary>
    public ManufacturersViewModel Model { get { return model ?? (model = ViewModelLocator.ManufacturersViewModelStatic); } }

    private ManufacturersViewModel model;
    private readonly BitmapImage searchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/search16.png", UriKind.RelativeOrAbsolute));
    private readonly BitmapImage clearSearchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Clear16.png", UriKind.RelativeOrAbsolute));
    /// <summary>
    /// Holds the keys typed into the tree so far; ClearTypedName empties it one second after the
    /// last key.
    /// </summary>
    private readonly StringBuilder sbTypedName = new StringBuilder();

    #endregion
    public ManufacturersView()
    {
      InitializeComponent();

      // Reading Model here also fills the model field, which the search binding and
      // HighlightMatchingEntry use directly.
      DataContext = Model;

      if (!Model.IsInDesignMode)
      {
        // The trailing true registers these handlers for events already marked handled; the
        // drag-leave handler is registered without it.
        DragDropManager.AddDragInitializeHandler(ManufacturersTreeListView, ManufacturersTreeListView_OnDragInitialize, true);
        DragDropManager.AddDragOverHandler(ManufacturersTreeListView, ManufacturersTreeListView_OnDragOver, true);
        DragDropManager.AddDragLeaveHandler(ManufacturersTreeListView, ManufacturersTreeListView_OnDragLeave);
        DragDropManager.AddDropHandler(ManufacturersTreeListView, ManufacturersTreeListView_OnDrop, true);
        DragDropManager.AddDragDropCompletedHandler(ManufacturersTreeListView, ManufacturersTreeListView_OnDragDropCompleted, true);

        this.Loaded += ManufacturersViewLoaded;

        // Only messages sent with this token reach GetManufacturersError, which shows the
        // load-failure dialog.
        Messenger.Default.Register<Exception>(this, "GetMergedManufacturersErrorEvent", GetManufacturersError);

        // The Path set in the initializer replaces the "Text" given to the constructor, so the box
        // is bound two-way to the model's SearchText.
        var bindingText = new Binding("Text")
        {
          Source = model,
          Mode = BindingMode.TwoWay,
          Path = new PropertyPath("SearchText")
        };
        tbSearch.SetBinding(TextBox.TextProperty, bindingText);

        tbSearch.KeyUp += new KeyEventHandler(TbSearchKeyUp);
        ((UIElement)ManufacturersTreeListView).AddHandler(GridViewCellBase.CellDoubleClickEvent, (EventHandler<RadRoutedEventArgs>)ManufacturersTreeListViewyOnCellDoubleClick, true);
        ((UIElement)ManufacturersTreeListView).KeyUp += new KeyEventHandler(ManufacturersTreeListViewKeyUp);
        ((ObservableObject)Model).PropertyChanged += ModelPropertyChanged;

        // Initial load of the list; later loads come from Enter in the search box and from the
        // search button.
        Model.ClearAndGetManufacturers();
      }
    }

    private void ManufacturersTreeListViewKeyUp(object sender, KeyEventArgs e)
    {
      // Only process alphanumeric keys
      var pressedKey = Utils.PressedKey(e.Key);
      // Keys that yield no text, such as arrows or Tab, are ignored, so moving around the tree
      // does not add to the prefix.
      if (string.IsNullOrEmpty(pressedKey))
      {
        return;
      }

      // Keys pressed with Control held are left to shortcut handling and are not added to the
      // prefix.
      if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) ||
          ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Control))
      {
        return;
      }

      // Append to the end of the StringBuilder
      sbTypedName.Append(pressedKey);

      // Find a match and highlight
      HighlightMatchingEntry(sbTypedName.ToString());

      // Start/Continue our timer
      if (typingTimer == null)
      {
        // The first key creates a timer due in one second, and each later key pushes it back
        // another second through Change. Typing D, E, L quickly searches "D", "DE", then "DEL"; a
        // one-second pause starts the prefix over.
        TimerCallback timerCallback = ClearTypedName;
        typingTimer = new Timer(timerCallback, null, 1000, 1000);
      }
      else
      {
        typingTimer.Change(1000, 1000);
      }
    }

    /// <summary>
    /// Searches to find a match and highlights it if found. Does not clear so if you type more keys
    /// </summary>
    /// <param name="key">Thing we are searching for</param>
    private void HighlightMatchingEntry(string key)
    {
      // Skips the search while the list is null or empty.
      if (model.Manufacturers != null && model.Manufacturers.Count > 0)
      {
        try
        {
          // Prefix match that ignores case under the current culture, so "de" finds "Dell". First
          // throws when nothing matches, and the empty catch then leaves the current selection as
          // it was.
          var firstmatch = model.Manufacturers.First(man => man.ManufacturerName.StartsWith(key, StringComparison.CurrentCultureIgnoreCase));
          if (firstmatch != null)
          {
            // Clearing the selection first makes the match the only selected item. Focus goes back
            // to the tree so the next keys still reach its KeyUp handler.
            ManufacturersTreeListView.SelectedItem = null;
            ManufacturersTreeListView.ScrollIntoView(firstmatch);
            ManufacturersTreeListView.SelectedItem = firstmatch;
            ManufacturersTreeListView.Focus();
          }
        }
        catch (Exception)
        {
        }
      }
    }

    public void ClearTypedName(Object state)
    {
      // The timer calls back on a pool thread, so the work is sent to the dispatcher. Disposing
      // and nulling the timer lets the next key create a fresh one.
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

    public void ManufacturersViewLoaded(object sender, RoutedEventArgs e)
    {
      // our focus / shortcut key parser relies on this
      ManufacturersTreeListView.Focus();
    }

    private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Keeps the search button in step when SearchText changes on the model side rather than
      // through typing.
      if (e.PropertyName == "SearchText")
      {
        UpdateSearchButton(model.SearchText);
      }
    }

    private void GetManufacturersError(Exception e)
    {
      Globals.Instance.ShowErrorDialog(e, StringResources.UnableToReadManufacturers, StringResources.ErrorTitle);
    }

    private void ManufacturersTreeListView_RowIsExpandedChanging(object sender, RowCancelEventArgs e)
    {
      // Acts only on a row about to expand. A merged manufacturer whose members are not loaded yet
      // has them fetched on its first expansion.
      if (e.Row != null && e.Row is TreeListViewRow && !(e.Row as TreeListViewRow).IsExpanded)
      {
        var manufacturer = e.Row.Item as IManufacturerInfoViewModel;
        if (manufacturer != null && manufacturer.IsMerged)
        {
          if (manufacturer.MergedManufacturers == null || manufacturer.MergedManufacturers.Count == 0)
          {
            Model.UpdateMergedManufacturers(manufacturer);
          }
        }
      }
    }

    private void AddMenuClick(object sender, RadRoutedEventArgs e)
    {
      // Closes the drop-down once an item has been chosen.
      ddbAdd.IsOpen = false;
    }

    private void ActionsMenuClick(object sender, RadRoutedEventArgs e)
    {
      ddbActions.IsOpen = false;
    }

    private void ManufacturersTreeListView_MouseEnter(object sender, MouseEventArgs e)
    {
      // Turns selection back on; OnDragInitialize turns it off for the length of a drag.
      ManufacturersTreeListView.CanUserSelect = true;
    }

    private void ManufacturersTreeListViewyOnCellDoubleClick(object sender, RadRoutedEventArgs args)
    {
      // Only double-clicks on data cells open the group editor, not clicks on headers or other
      // parts of the tree.
      if (!(args.OriginalSource is GridViewCell))
      {
        return;
      }

      if (Model.EditManufacturerGroupCommand.CanExecute(Model.RefreshManufacturersCommand))
      {
        Model.EditManufacturerGroupCommand.Execute(Model.RefreshManufacturersCommand);
      }
    }

    private void ManufacturersTreeListView_SelectionChanged(object sender, SelectionChangeEventArgs args)
    {
      var selectedManufacturers = ManufacturersTreeListView.SelectedItems.Cast<IManufacturerInfoViewModel>().Select(mivm => mivm);
      // Each change replaces SelectedManufacturers with a new collection copied from the tree's
      // current selection.
      Model.SelectedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>(selectedManufacturers);
    }

    private void ManufacturersTreeListView_OnDragInitialize(object sender, DragInitializeEventArgs e)
    {
      // Turning selection off keeps the pressed row from changing the selection while the drag
      // starts; MouseEnter turns it back on.
      ManufacturersTreeListView.CanUserSelect = false;
      var treeListView = sender as RadTreeListView;
      if (treeListView == null)
      {
        return;
      }

      // Dragging a column header is left to the grid's own column handling.
      if (e.OriginalSource is GridViewHeaderCell)
      {
        return;
      }

      var payload = DragDropPayloadManager.GeneratePayload(null);
      // The selection is copied into an array, so the payload keeps the dragged set even if the
      // selection changes during the drag.
      var selectedManufacturers = treeListView.SelectedItems.Cast<IManufacturerInfoViewModel>().ToArray();
      var dragCue = new TreeViewDragCue
      {
        Style = Resources["ProductTreeViewDragCueStyle"] as Style,
        ItemsSource = selectedManufacturers
      };

      // The drag-over, drag-leave and drop handlers read both keys back and update this same cue
      // object instead of building a new one.
      payload.SetData("DragData", selectedManufacturers);

      // Store the DragCue so we don't have to regenerate it
      payload.SetData("DragCUE", dragCue);

      e.Data = payload;

      // Set the DragEventArgs.DragVisual property to the TreeViewDragCue to provide the user
      // with visual feedback.
      e.DragVisual = dragCue;

      // Enable the desired drag effects.
      e.AllowedEffects = DragDropEffects.All;

      // Keeps the cue at the same offset from the pointer as the point where the drag began.
      e.DragVisualOffset = e.RelativeStartPoint;

      e.Handled = true;
    }

    private void ManufacturersTreeListView_OnDragOver(object sender, DragEventArgs e)
    {
      // Setting no effect and handled up front means every early return below shows the prohibited
      // cursor.
      e.Effects = DragDropEffects.None;
      e.Handled = true;

      // If we don't have a destination then we can't determine the scenario so just
      // bail out and let the framework show the prohibited symbol on the DragCUE
      if (e.Source is GridViewHeaderCell || e.OriginalSource is GridViewHeaderCell)
      {
        return;
      }

      // The pointer may be over a cell or another element inside a row, so the row is taken as the
      // source itself or its nearest TreeListViewRow ancestor.
      GridViewRow rowAtDestination = e.OriginalSource as TreeListViewRow ?? (GridViewRow)(e.OriginalSource as FrameworkElement).ParentOfType<TreeListViewRow>();
      if (rowAtDestination == (GridViewRow)null)
      {
        return;
      }

      // Only if we have edit rights
      if (!Globals.Instance.HasEditRight)
      {
        return;
      }

      var manufacturersPayloadData = DragDropPayloadManager.GetDataFromObject(e.Data, "DragData") as IEnumerable<IManufacturerInfoViewModel>;

      if (manufacturersPayloadData != null
        && manufacturersPayloadData.Count() > 0
        && rowAtDestination.Item is IManufacturerInfoViewModel)
      {
        var destinationManufacturer = (IManufacturerInfoViewModel)rowAtDestination.Item;
        // Merged parents cannot be dragged anywhere, so one merged item in the selection rules out
        // the drop.
        if (manufacturersPayloadData.Any(sm => sm.IsMerged))
        { 
          return;
        }

        var dragCue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;

        // Each scenario value is handled below, and an unexpected value throws.
        var dragAndDropScenario = ManufacturerDragAndDropHelper.DetermineScenario(manufacturersPayloadData, destinationManufacturer);
        var parentId = 0;
        switch (dragAndDropScenario)
        {
          case ManufacturerDragAndDropScenario.Invalid:
          case ManufacturerDragAndDropScenario.MergedSourceToMergedChildDestination:
          case ManufacturerDragAndDropScenario.MergedSourceToMergedDestination:
          case ManufacturerDragAndDropScenario.MergedSourceToNothing:
          case ManufacturerDragAndDropScenario.MergedSourceToUnmergedDestination:
          case ManufacturerDragAndDropScenario.UnmergedSourceToNothing:
          case ManufacturerDragAndDropScenario.UnmergedSourceToUnmergedDestination:
            MarkDropImpossible(dragCue);
            break;
          case ManufacturerDragAndDropScenario.MixedSourceToMergedChildDestination:
          case ManufacturerDragAndDropScenario.UnmergedSourceToMergedChildDestination:
            // source can be child or not, destination child to parent
            parentId = ((IManufacturerInfoViewModel)rowAtDestination.Item).ParentManufacturerId;
            // Move is offered only when the helper finds the group and none of the dragged items
            // already belong to it.
            var dragStatus = HandleMixedSourceToMergedDestinationScenario(dragAndDropScenario, DragStatus.DropPossible, dragCue, manufacturersPayloadData, parentId, rowAtDestination);
            if (dragStatus == DragStatus.DropPossible)
            {
              e.Effects = DragDropEffects.Move;
            }
            break;
          case ManufacturerDragAndDropScenario.MixedSourceToMergedDestination:
          case ManufacturerDragAndDropScenario.UnmergedSourceToMergedDestination:
            parentId = ((IManufacturerInfoViewModel)rowAtDestination.Item).ManufacturerId;
            dragStatus = HandleMixedSourceToMergedDestinationScenario(dragAndDropScenario, DragStatus.DropPossible, dragCue, manufacturersPayloadData, parentId, rowAtDestination);
            if (dragStatus == DragStatus.DropPossible)
            {
              e.Effects = DragDropEffects.Move;
            }
            break;
          case ManufacturerDragAndDropScenario.MixedSourceToNothing:
          case ManufacturerDragAndDropScenario.MixedSourceToUnmergedDestination:
            // Dropping mixed items outside any group offers to remove them from their groups, and
            // the cue text carries the number of dragged items.
            RemoveDropTargetHighlight();
            dragCue.IsDropPossible = true;
            dragCue.DragActionContent = string.Format(StringResources.RemoveManufacturersDragInfoTemplate, manufacturersPayloadData.Count());
            e.Effects = DragDropEffects.Move;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    private void ManufacturersTreeListView_DragInfo(object sender, DragDropEventArgs e)
    {
      if (e.Options.Source is GridViewHeaderCell)
      {
        return;
      }

      // A cancelled drag is marked handled, while header drags are ignored.
      if (e.Options.Status == DragStatus.DragCancel)
      {
        e.Handled = true;
      }
    }

    private void ManufacturersTreeListView_DropQuery(object sender, DragDropQueryEventArgs e)
    {
      // A header can be neither source nor destination, and a drop onto the source itself is
      // refused.
      if (e.Options.Source is GridViewHeaderCell || e.Options.Destination is GridViewHeaderCell || e.Options.Source == e.Options.Destination)
      {
        e.QueryResult = false;
        e.Handled = true;
        return;
      }

      e.QueryResult = true;
      e.Handled = true;

      // At the destination-query stage, a row drop is also refused when any dragged item is merged
      // or is the destination row itself. Dragging ids 5 and 7 onto row 7 gives false.
      if (e.Options.Status == DragStatus.DropDestinationQuery && e.Options.Destination is GridViewRow)
      {
        var dropValid = true;

        // make sure we aren't trying to drop a merged parent on top of something
        var rowAtDestination = (GridViewRow)e.Options.Destination;
        var payloadData = e.Options.Payload as IEnumerable<IManufacturerInfoViewModel>;
        if (payloadData.Count() > 0
          && rowAtDestination.Item is IManufacturerInfoViewModel)
        {
          var destinationManufacturer = (IManufacturerInfoViewModel)rowAtDestination.Item;
          if (payloadData.Any(sm => sm.IsMerged))
          {
            e.QueryResult = false;
            return;
          }

          dropValid = !payloadData.Any(sm => sm.ManufacturerId == destinationManufacturer.ManufacturerId);
        }
        e.QueryResult = dropValid;
      }
    }

    /// <summary>
    /// Removes drop target highlighting when the new location is null or not eligible for a drop target
    /// </summary>
    private void ManufacturersTreeListView_OnDragLeave(object sender, DragEventArgs e)
    {
      // Only a leave from the tree inside the border named ManufacturersTreeListViewBorder resets
      // the cue's flag, its text and the highlight.
      if ((sender is RadTreeListView) && ((sender as FrameworkElement).ParentOfType<Border>().Name == "ManufacturersTreeListViewBorder"))
      {
        var dragCue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;
        dragCue.IsDropPossible = false;
        dragCue.DragActionContent = null;
        RemoveDropTargetHighlight();
      }
    }

    private void DoRemoveCommand(IEnumerable<IManufacturerInfoViewModel> draggedManufacturerInfoItems)
    {
      var removeFromGroupCommand = new DragRemoveManufacturersFromParentManufacturerGroupsCommand(draggedManufacturerInfoItems);
      // Runs only when CanExecute allows it with the refresh command as parameter.
      if (removeFromGroupCommand.CanExecute(Model.RefreshManufacturersCommand))
      {
        removeFromGroupCommand.Execute(Model.RefreshManufacturersCommand);
      }
    }

    private void ManufacturersTreeListView_OnDrop(object sender, DragEventArgs e)
    {
      // With no row under the pointer, destinationManufacturer is null, which DetermineScenario
      // treats as a drop onto nothing.
      GridViewRow rowAtDestination = e.OriginalSource as TreeListViewRow ?? (GridViewRow)(e.OriginalSource as FrameworkElement).ParentOfType<TreeListViewRow>();
      var destinationManufacturer = rowAtDestination != null ? (IManufacturerInfoViewModel)rowAtDestination.Item : null;
      var draggedManufacturerInfoItems = DragDropPayloadManager.GetDataFromObject(e.Data, "DragData") as IEnumerable<IManufacturerInfoViewModel>;

      var dragAndDropScenario = ManufacturerDragAndDropHelper.DetermineScenario(draggedManufacturerInfoItems, destinationManufacturer);

      switch (dragAndDropScenario)
      {
        case ManufacturerDragAndDropScenario.MixedSourceToNothing:
        case ManufacturerDragAndDropScenario.MixedSourceToUnmergedDestination:
          // Removal runs at once, while adds depend on the cue state left by the last drag-over.
          DoRemoveCommand(draggedManufacturerInfoItems);
          break;
        case ManufacturerDragAndDropScenario.MixedSourceToMergedChildDestination:
        case ManufacturerDragAndDropScenario.MixedSourceToMergedDestination:
        case ManufacturerDragAndDropScenario.UnmergedSourceToMergedChildDestination:
        case ManufacturerDragAndDropScenario.UnmergedSourceToMergedDestination:
          var dragCue = DragDropPayloadManager.GetDataFromObject(e.Data, "DragCUE") as TreeViewDragCue;
          RemoveDropTargetHighlight();
          // HandleMixedSourceToMergedDestinationScenario set IsDropPossible during drag-over, so a
          // group that already contains a dragged item gets no command.
          if (dragCue.IsDropPossible)
          {
            int parentManufacturerId = 0;
            if (dragAndDropScenario == ManufacturerDragAndDropScenario.MixedSourceToMergedChildDestination ||
                dragAndDropScenario == ManufacturerDragAndDropScenario.UnmergedSourceToMergedChildDestination)
            {
              // destination is child for both
              parentManufacturerId = ((IManufacturerInfoViewModel)rowAtDestination.Item).ParentManufacturerId;
            }
            else
            {
              // destination is parent for both
              parentManufacturerId = ((IManufacturerInfoViewModel)rowAtDestination.Item).ManufacturerId;
            }
            // The group is looked up by id among the tree's Items.
            var parentManufacturer = ManufacturersTreeListView.Items.Cast<IManufacturerInfoViewModel>().FirstOrDefault(m => m.ManufacturerId == parentManufacturerId);

            var addCommand = new DragAddToExistingManufacturerGroupCommand(draggedManufacturerInfoItems, parentManufacturer, new AddToExistingManufacturerGroupViewModel(ViewModelLocator.Container));
            if (addCommand.CanExecute(Model.RefreshManufacturersCommand))
            {
              addCommand.Execute(Model.RefreshManufacturersCommand);
            }
          }
          break;
      }
    }

    /// <summary>
    /// Reacts to each DragDropEventArgs status by classifying the drop again. It either updates the
    /// cue or, on DropComplete for removal scenarios, runs the remove command.
    /// </summary>
    private void ManufacturersTreeListView_DropInfo(object sender, DragDropEventArgs e)
    {
      if (e.Options.Source is GridViewHeaderCell || e.Options.Destination is GridViewHeaderCell)
      {
        return;
      }

      var dragCue = e.Options.DragCue as TreeViewDragCue;
      if (dragCue == null)
      {
        return;
      }

      // Make the TreeViewDragCue show the prohibited cursor.
      if (e.Options.Status == DragStatus.DropImpossible)
      {
        MarkDropImpossible(dragCue);
        return;
      }

      var destinationRow = e.Options.Destination as GridViewRow;
      var rowAtDestination = destinationRow != null && destinationRow.Item != null && destinationRow.Item is IManufacturerInfoViewModel ? destinationRow.Item as IManufacturerInfoViewModel : null;
      var draggedManufacturerInfoItemsToMerge = e.Options.Payload as IEnumerable<IManufacturerInfoViewModel>;

      if (draggedManufacturerInfoItemsToMerge == null)
      {
        MarkDropImpossible(dragCue);
        return;
      }

      if (!Globals.Instance.HasEditRight)
      {
        MarkDropImpossible(dragCue);
        return;
      }

      // The cue is reset before being worked out again, so a message from the previous row does
      // not linger.
      if (e.Options.Status == DragStatus.DropPossible)
      {
        dragCue.IsDropPossible = false;
        dragCue.DragActionContent = null;
      }

      var dragAndDropScenario = ManufacturerDragAndDropHelper.DetermineScenario(draggedManufacturerInfoItemsToMerge, rowAtDestination);
      var parentManufacturerId = 0;
      switch (dragAndDropScenario)
      {
        case ManufacturerDragAndDropScenario.Invalid:
        case ManufacturerDragAndDropScenario.MergedSourceToMergedChildDestination:
        case ManufacturerDragAndDropScenario.MergedSourceToMergedDestination:
        case ManufacturerDragAndDropScenario.MergedSourceToNothing:
        case ManufacturerDragAndDropScenario.MergedSourceToUnmergedDestination:
        case ManufacturerDragAndDropScenario.UnmergedSourceToNothing:
        case ManufacturerDragAndDropScenario.UnmergedSourceToUnmergedDestination:
          MarkDropImpossible(dragCue);
          break;
        case ManufacturerDragAndDropScenario.MixedSourceToMergedChildDestination:
        case ManufacturerDragAndDropScenario.UnmergedSourceToMergedChildDestination:
          // source can be child or not, destination is child
          parentManufacturerId = ((IManufacturerInfoViewModel)((GridViewRow)e.Options.Destination).Item).ParentManufacturerId;
          // The status is passed through, and the helper only evaluates DropPossible; any other
          // status just clears the highlight.
          HandleMixedSourceToMergedDestinationScenario(dragAndDropScenario, e.Options.Status, dragCue, draggedManufacturerInfoItemsToMerge, parentManufacturerId, destinationRow);
          break;
        case ManufacturerDragAndDropScenario.MixedSourceToMergedDestination:
        case ManufacturerDragAndDropScenario.UnmergedSourceToMergedDestination:
          // source can be child or not, destination is a merged parent
          parentManufacturerId = ((IManufacturerInfoViewModel)((GridViewRow)e.Options.Destination).Item).ManufacturerId;
          HandleMixedSourceToMergedDestinationScenario(dragAndDropScenario, e.Options.Status, dragCue, draggedManufacturerInfoItemsToMerge, parentManufacturerId, destinationRow);
          break;
        case ManufacturerDragAndDropScenario.MixedSourceToNothing:
        case ManufacturerDragAndDropScenario.MixedSourceToUnmergedDestination:
          // destination is null or not mergable
          RemoveDropTargetHighlight();
          switch (e.Options.Status)
          {
            case DragStatus.DropPossible:
              dragCue.IsDropPossible = true;
              dragCue.DragActionContent = string.Format(StringResources.RemoveManufacturersDragInfoTemplate, draggedManufacturerInfoItemsToMerge.Count());
              break;
            // Completing a drop outside a group removes the dragged items from their groups, as
            // OnDrop does through DoRemoveCommand.
            case DragStatus.DropComplete:
              var removeFromGroupCommand = new DragRemoveManufacturersFromParentManufacturerGroupsCommand(draggedManufacturerInfoItemsToMerge);
              if (removeFromGroupCommand.CanExecute(Model.RefreshManufacturersCommand))
              {
                removeFromGroupCommand.Execute(Model.RefreshManufacturersCommand);
              }
              break;
          }
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private void ManufacturersTreeListView_OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
    {
    }

    /// <summary>
    /// Marks the current drop as impossible with no content during drag and drop
    /// </summary>
    /// <param name="dragCue">the current drag cue</param>
    private void MarkDropImpossible(TreeViewDragCue dragCue)
    {
      dragCue.IsDropPossible = false;
      dragCue.DragActionContent = null;
      RemoveDropTargetHighlight();
    }

    /// <summary>
    /// Removes the currently drop highlight
    /// </summary>
    private void RemoveDropTargetHighlight()
    {
      // Does nothing when no row is highlighted, so callers may call it at any point of a drag.
      if (oldDropRow != null)
      {
        oldDropRow.Background = Constants.TransparentBackgroundBrush;
        oldDropRow = null;
      }
    }

    /// <summary>
    /// Adds a drop highlight to the new destination when valid, removes and when not valid.
    /// </summary>
    /// <param name="destinationRow">Users new destination row</param>
    private void AddDropTargetHighlight(GridViewRow destinationRow)
    {
      // clear out the old highlight right away
      RemoveDropTargetHighlight();

      // Because the old highlight is cleared first, at most one row is highlighted; a null
      // destination leaves none.
      if (destinationRow == null)
      {
        return;
      }
      // otherwise add a new highlight
      oldDropRow = destinationRow;
      destinationRow.Background = Constants.DropTargetHighlightBrush;
    }

    /// <summary>
    /// Handles the merged destination drop scenario calculations
    /// </summary>
    private DragStatus HandleMixedSourceToMergedDestinationScenario(ManufacturerDragAndDropScenario dragAndDropScenario, DragStatus dragStatus, TreeViewDragCue dragCue,
      IEnumerable<IManufacturerInfoViewModel> draggedManufacturerInfoItemsToMerge, int parentManufacturerId, GridViewRow destinationRow)
    {
      // Only the DropPossible status is evaluated; any other status clears the highlight and
      // reports DropImpossible.
      if (dragStatus == DragStatus.DropPossible)
      {
        if (draggedManufacturerInfoItemsToMerge.Any(mi => mi.IsMerged))
        {
          MarkDropImpossible(dragCue);
          return DragStatus.DropImpossible;
        }

        // A group not found among the tree's Items counts as already a member, so the drop is
        // refused.
        var parentManufacturer = ManufacturersTreeListView.Items.Cast<IManufacturerInfoViewModel>().FirstOrDefault(m => m.ManufacturerId == parentManufacturerId);

        // if one of the items being dragged is already a member of this group, then no work is needed
        var alreadyIsMemberOfGroup = parentManufacturer == null ||
          (parentManufacturer.MergedManufacturers != null && draggedManufacturerInfoItemsToMerge.Any(m => parentManufacturer.MergedManufacturers.Any(mm => mm.ManufacturerId == m.ManufacturerId)));

        // With group 12 holding members 3 and 4, dragging 4 and 9 is refused because 4 already
        // belongs to it. Dragging 9 alone highlights the row and fills the template with count 1
        // and the group's name.
        dragCue.IsDropPossible = !alreadyIsMemberOfGroup;
        if (!dragCue.IsDropPossible)
        {
          RemoveDropTargetHighlight();
          dragCue.DragActionContent = null;
          return DragStatus.DropImpossible;
        }
        else
        {
          AddDropTargetHighlight(destinationRow);
          dragCue.DragActionContent = alreadyIsMemberOfGroup ? null : string.Format(StringResources.MergedManufacturersDragInfoTemplate, draggedManufacturerInfoItemsToMerge.Count(), parentManufacturer.ManufacturerName);
        }
        return DragStatus.DropPossible;
      }
      else
      {
        RemoveDropTargetHighlight();
        return DragStatus.DropImpossible;
      }
    }

    #region Events
    private void SearchButtonClick(object sender, RoutedEventArgs e)
    {
      // When the box holds text the button acts as clear, emptying both the box and SearchText
      // before reloading.
      if (!string.IsNullOrEmpty(tbSearch.Text))
      {
        tbSearch.Text = string.Empty;
        Model.SearchText = string.Empty;
      }
      TbSearchKeyUp(sender, null);
      // The list reloads in both cases, using whatever filter SearchText now holds.
      Model.ClearAndGetManufacturers();
    }

    private void TbSearchKeyUp(object sender, KeyEventArgs e)
    {
      if (e == null)
      {
        return;
      }

      // Pushes the typed text into SearchText on every key, because a TextBox binding otherwise
      // updates its source only when focus is lost.
      BindingExpression bindingExpression = tbSearch.GetBindingExpression(TextBox.TextProperty);
      if (bindingExpression != null)
      {
        bindingExpression.UpdateSource();
      }
      UpdateSearchButton(tbSearch.Text);

      // Enter runs the search against the just-updated SearchText.
      if (e.Key == Key.Return)
      {
        Model.ClearAndGetManufacturers();
      }
    }

    private void UpdateSearchButton(string filter)
    {
      // An empty filter shows the search icon and tooltip, and any text shows the clear icon; the
      // flag limits changes to the moments the state flips.
      if (string.IsNullOrEmpty(filter))
      {
        if (clearSearch)
        {
          ToolTipService.SetToolTip(hlSearchButton, StringResources.SearchToolTip);
          hlSearchButtonImage.Source = searchImage;
          clearSearch = false;
        }
      }
      else
      {
        if (!clearSearch)
        {
          ToolTipService.SetToolTip(hlSearchButton, StringResources.ClearSearchToolTip);
          hlSearchButtonImage.Source = clearSearchImage;
          clearSearch = true;
        }
      }
    }

    private void ctxMenuSummary_Opened(object sender, RoutedEventArgs e)
    {
      ((RadContextMenu)sender).HandleOpenedEvent(ManufacturersTreeListView);
    }

    #endregion
  }
}
