/*
 * A string list filter whose items arrive over the MVVM Light messenger. On Loaded it registers
 * once for the reply and error tokens and sends a request. The reply refills the combo box with an
 * empty first entry, while an error swaps the box for an error text. SelectedFilter is a
 * dependency property bound to the mapped property, and a user pick sets it and raises both
 * FilterChanged and SearchRequested.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.Business;
using SAM.Client.UI.Resources;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Controls
{
    /// <summary>
    /// A combo box filter over plain strings (the vendors): the list is asked for over the
    /// messenger with ListMessageTokens when the box loads, and the chosen string is written to the
    /// mapped property, which starts a search. An empty choice means no filter.
    /// </summary>
    public class ComboBoxStringFilter : FilterControlBase
    {
        /// <summary>
        /// Registered with no metadata, so the value starts as null, which means no filter.
        /// </summary>
        public static readonly DependencyProperty SelectedFilterProperty =
            DependencyProperty.Register("SelectedFilter", typeof(string), typeof(ComboBoxStringFilter), null);

        private readonly StackPanel spContent = new StackPanel();
        private readonly RadComboBox comboBox = new RadComboBox();
        private readonly TextBlock errorText = new TextBlock { Text = StringResources.UnableToReadItemsError };
        /// <summary>
        /// Set on the first load so the messenger handlers are registered once, however often
        /// Loaded fires.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// True while a request from this control is waiting, and replies arriving without one are
        /// ignored. After a reply or an error the next load asks again.
        /// </summary>
        private bool itemsRequested;
        /// <summary>
        /// While true, selection changes still raise FilterChanged but start no search.
        /// </summary>
        private bool inClearFilters;

        public ComboBoxStringFilter()
            : this(null, null)
        {
        }

        public ComboBoxStringFilter(PropertyInfo mappedProperty, object parentTarget)
        {
            spContent.Children.Add(comboBox);
            comboBox.Loaded += ComboBoxLoaded;
            comboBox.SelectionChanged += ComboBoxSelectionChanged;
            if (mappedProperty != null && parentTarget != null)
            {
                SetBinding(SelectedFilterProperty, new Binding(mappedProperty.Name) { Source = parentTarget, Mode = BindingMode.TwoWay });
            }
        }

        public MessageTokens ListMessageTokens { get; set; }

        public string SelectedFilter
        {
            get { return (string)GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }

        private void ComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            // Without tokens nothing is requested and the box stays empty.
            if (ListMessageTokens == null)
                return;
            if (!loaded)
            {
                loaded = true;
                Messenger.Default.Register<IEnumerable<string>>(this, ListMessageTokens.MessageCompletedToken, ListMessageCompleted);
                Messenger.Default.Register<Exception>(this, ListMessageTokens.MessageErrorToken, ListMessageError);
            }
            if (!itemsRequested)
            {
                itemsRequested = true;
                Messenger.Default.Send(ListMessageTokens.MessageToken, ListMessageTokens.MessageToken);
            }
        }

        private void ListMessageCompleted(IEnumerable<string> items)
        {
            if (!itemsRequested)
                return;
            itemsRequested = false;
            // Puts the combo box back in place of any error text left by an earlier failure.
            spContent.Children.Clear();
            spContent.Children.Add(comboBox);
            // The empty first entry lets the user choose no filter, so items A and B give "", A,
            // B.
            var values = new List<string> { string.Empty };
            values.AddRange(items);
            // Filling the list keeps the current choice and starts no search.
            inClearFilters = true;
            // Replacing ItemsSource may clear the selection and with it SelectedFilter, so the
            // current value is read first. With current "B", B is selected again; with null or
            // empty, nothing is.
            var current = SelectedFilter;
            comboBox.ItemsSource = values;
            comboBox.SelectedItem = string.IsNullOrEmpty(current) ? null : current;
            inClearFilters = false;
        }

        private void ListMessageError(Exception e)
        {
            if (!itemsRequested)
                return;
            itemsRequested = false;
            spContent.Children.Clear();
            spContent.Children.Add(errorText);
        }

        private void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = comboBox.SelectedItem as string;
            // The empty entry is stored as null.
            SelectedFilter = string.IsNullOrEmpty(selected) ? null : selected;
            FireFilterChanged(EventArgs.Empty);
            if (!inClearFilters)
            {
                FireSearchRequested(EventArgs.Empty);
            }
        }

        public override bool FilterIsChanged
        {
            get { return !string.IsNullOrEmpty(SelectedFilter); }
        }

        public override UIElement MainUIElement
        {
            get { return spContent; }
        }

        public override void ClearFilters()
        {
            inClearFilters = true;
            SetDefaults();
            inClearFilters = false;
        }

        /// <summary>
        /// When called directly rather than through ClearFilters, a change of selection here also
        /// starts a search.
        /// </summary>
        public override void SetDefaults()
        {
            comboBox.SelectedItem = null;
            SelectedFilter = null;
        }
    }
}
