// Stand-in for the WPF Toolkit auto-complete box: a text box that offers the matching items of its source in a drop-down list.
using System.Collections;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows.Controls
{
    /// <summary>
    /// Only None and StartsWith exist in this stub; the toolkit's enum also offers Contains,
    /// Equals, case-sensitive, ordinal and custom modes, which cannot be chosen here.
    /// </summary>
    public enum AutoCompleteFilterMode
    {
        None,
        StartsWith,
    }

    public delegate void PopulatingEventHandler(object sender, PopulatingEventArgs e);

    public class PopulatingEventArgs : RoutedEventArgs
    {
        public PopulatingEventArgs(string parameter)
        {
            Parameter = parameter;
        }

        /// <summary>
        /// The text typed so far.
        /// </summary>
        public string Parameter { get; private set; }

        /// <summary>
        /// Set by a handler that fills ItemsSource itself; it then calls PopulateComplete.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// After the typing pauses for MinimumPopulateDelay milliseconds with at least
    /// MinimumPrefixLength characters, Populating is raised; unless a handler cancels it, the items
    /// of ItemsSource that match the text by FilterMode are offered at once. Picking one sets
    /// SelectedItem and Text and closes the list.
    /// </summary>
    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly Grid root = new Grid();
        private readonly TextBox textBox = new TextBox();
        private readonly ListBox list = new ListBox();
        private readonly Popup popup;
        private readonly DispatcherTimer delay = new DispatcherTimer();

        public AutoCompleteBox()
        {
            popup = new Popup { Child = list, PlacementTarget = textBox, Placement = PlacementMode.Bottom, StaysOpen = false };
            root.Children.Add(textBox);
            root.Children.Add(popup);
            AddVisualChild(root);

            textBox.TextChanged += (sender, e) =>
            {
                // Typing copies the text but leaves SelectedItem as it was, unlike the toolkit,
                // which on each text change sets SelectedItem to the item whose text matches
                // exactly, or to null.
                Text = textBox.Text;
                TextChanged?.Invoke(this, new RoutedEventArgs());
                delay.Stop();
                delay.Interval = TimeSpan.FromMilliseconds(MinimumPopulateDelay);
                delay.Start();
            };
            delay.Tick += (sender, e) =>
            {
                delay.Stop();
                Populate();
            };
            // Only a mouse release or Enter inside the list picks an item, and the text box has no
            // key handling of its own; in the toolkit, Up and Down move through the drop-down from
            // the text box and Escape cancels.
            list.MouseUp += (sender, e) => Pick();
            list.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter)
                    Pick();
            };
            popup.Closed += (sender, e) => DropDownClosed?.Invoke(this, new RoutedPropertyChangedEventArgs<bool>(true, false));
        }

        public event PopulatingEventHandler Populating;
        public event RoutedEventHandler TextChanged;
        public event RoutedPropertyChangedEventHandler<bool> DropDownClosed;

        public AutoCompleteFilterMode FilterMode { get; set; } = AutoCompleteFilterMode.StartsWith;
        public int MinimumPrefixLength { get; set; } = 1;
        public int MinimumPopulateDelay { get; set; }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Offers the items of ItemsSource that match the text.
        /// </summary>
        public void PopulateComplete()
        {
            string text = Text ?? string.Empty;
            list.ItemsSource = ItemsSource == null ? null : ItemsSource.Cast<object>()
                .Where(item => FilterMode == AutoCompleteFilterMode.None || Convert.ToString(item).StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                .ToList();
            // No Populated event follows the filling of the list, unlike the toolkit.
            popup.IsOpen = list.HasItems;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return root;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            root.Measure(constraint);
            return root.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private void Populate()
        {
            if ((Text ?? string.Empty).Length < MinimumPrefixLength)
            {
                popup.IsOpen = false;
                return;
            }
            PopulatingEventArgs args = new PopulatingEventArgs(Text);
            Populating?.Invoke(this, args);
            if (!args.Cancel)
                PopulateComplete();
        }

        private void Pick()
        {
            if (list.SelectedItem == null)
                return;
            SelectedItem = list.SelectedItem;
            Text = Convert.ToString(list.SelectedItem);
            delay.Stop();
            popup.IsOpen = false;
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutoCompleteBox box = (AutoCompleteBox)d;
            if (box.textBox.Text != (string)e.NewValue)
                box.textBox.Text = (string)e.NewValue;
        }
    }
}
