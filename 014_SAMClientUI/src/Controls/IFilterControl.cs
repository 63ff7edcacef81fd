/*
 * Contract for a single filter control that raises change and search events, exposes its change
 * flag and root UI element, and can be cleared or reset to defaults.
 */
using System;
using SAM.Client.UI.DataModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace SAM.Client.UI.Controls
{
    public interface IFilterControl
    {
        event EventHandler FilterChanged;
        event EventHandler SearchRequested;
        bool FilterIsChanged { get; }
        void ClearFilters();
        UIElement MainUIElement { get; }
        void SetDefaults();
    }

    /// <summary>
    /// Callback shapes for pushing an ID set, flag or text into a filter.
    /// </summary>
    public delegate void SetAutoCompleteFilter(ObservableCollection<int> value);
    public delegate void SetCheckBoxFilter(bool value);
    public delegate void SetItemsFilter(ObservableCollection<int> value);
    public delegate void SetTextBoxFilter(string value);
}
