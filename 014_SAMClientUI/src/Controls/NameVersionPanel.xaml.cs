/*
 * A product name and version entry panel that raises TextChanged only after typing has paused and
 * both fields hold text, and fills the name box's suggestion list from product summaries.
 * Suggestions are requested through the product group view model, and the results come back as
 * Messenger messages tagged "GetProductSummaryCompleted" or "GetProductSummaryError". A flag links
 * each result to the request that asked for it. Callers listen to the Add, Remove and TextChanged
 * events, read Rule for the current pair, and call Close to drop the Messenger registrations.
 */
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SAM.Client.UI.Controls
{
    public partial class NameVersionPanel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set when a suggestion request is sent and cleared when any result or error arrives, so
        /// Messenger replies that come in without a pending request leave the list alone.
        /// </summary>
        private bool bAutoCompleting = false;
        private string nameText;
        private string versionText;
        public delegate void NameVersionButtonClicked(object sender, EventArgs args);
        public event NameVersionButtonClicked AddClicked;
        public event NameVersionButtonClicked RemoveClicked;
        public event NameVersionButtonClicked TextChanged;

        public static string NameTextPropertyName = "NameText";
        public static string VersionTextPropertyName = "VersionText";

        /// <summary>
        /// The debounce timer. It is null when no typing pause is pending and is created again on
        /// the first keystroke after each firing.
        /// </summary>
        private Timer typingTimer;

        private ProductRule rule;

        #region constructors

        public NameVersionPanel()
        {
            InitializeComponent();
            // Suggestions start only after three characters and 300 ms of idle typing.
            acProductName.MinimumPopulateDelay = 300;
            acProductName.MinimumPrefixLength = 3;
            DataContext = this;

            // Both registrations use tokens, so only messages sent with these exact tokens reach
            // the handlers.
            Messenger.Default.Register<IEnumerable<ProductSummaryDetailSummary>>(this, "GetProductSummaryCompleted",
                ProductAutoCompletePopulatingCompleted);
            Messenger.Default.Register<Exception>(this, "GetProductSummaryError",
                ProductAutoCompletePopulatingError);
            acProductName.TextChanged += TextChangedHandler;
            tbVersion.TextChanged += TextChangedHandler;
        }

        #endregion constructors

        #region public properties
        public string NameText
        {
            get { return nameText; }
            set
            {
                if (nameText == value)
                {
                    return;
                }
                nameText = value;
                RaisePropertyChanged(NameTextPropertyName);
            }
        }

        public string VersionText
        {
            get { return versionText; }
            set
            {
                if (versionText == value)
                {
                    return;
                }
                versionText = value;
                RaisePropertyChanged(VersionTextPropertyName);
            }
        }

        /// <summary>
        /// Created lazily, then overwritten on every read with the current NameText and
        /// VersionText, so a Rule assigned through the setter keeps its other members but loses its
        /// own title and version values.
        /// </summary>
        public ProductRule Rule
        {
            get
            {
                if (rule == null)
                {
                    rule = new ProductRule();

                }

                rule.TitleRule = NameText;
                rule.VersionRule = VersionText;

                return rule;
            }
            set { rule = value; }
        }

        #endregion public properties

        #region public methods

        /// <summary>
        /// Removes both Messenger handlers so suggestion results no longer reach this panel after
        /// it is closed.
        /// </summary>
        public void Close()
        {
            Messenger.Default.Unregister<IEnumerable<ProductSummaryDetailSummary>>(this, ProductAutoCompletePopulatingCompleted);
            Messenger.Default.Unregister<Exception>(this, ProductAutoCompletePopulatingError);
        }
        #endregion public methods

        #region event handlers
        private void RemoveClick(object sender, RoutedEventArgs e)
        {
            if (RemoveClicked != null)
            {
                RemoveClicked(this, new EventArgs());
            }
        }

        private void AddClick(object sender, RoutedEventArgs e)
        {
            if (AddClicked != null)
            {
                AddClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Restarts a 300 ms countdown on each keystroke in either box. For example, keys pressed
        /// 100 ms apart keep pushing the countdown back, and SendChangedEvent runs 300 ms after the
        /// last one.
        /// </summary>
        private void TextChangedHandler(object sender, RoutedEventArgs e)
        {
            if (typingTimer == null)
            {
                TimerCallback tc = SendChangedEvent;
                typingTimer = new Timer(tc, null, 300, 300);
                return;
            }

            typingTimer.Change(300, 300);
        }

        /// <summary>
        /// Called by the timer on a thread-pool thread, so all work is sent to the UI thread
        /// through the Dispatcher.
        /// </summary>
        public void SendChangedEvent(object state)
        {
            Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    // Disposing and clearing the timer makes the next keystroke create a new one
                    // instead of resetting one that has already fired.
                    if (typingTimer != null)
                    {
                        typingTimer.Dispose();
                        typingTimer = null;
                    }

                    // If either box is empty, nothing is copied and no event is raised. NameText
                    // and VersionText keep their earlier values.
                    if (string.IsNullOrEmpty(acProductName.Text) || string.IsNullOrEmpty(tbVersion.Text))
                    {
                        return;
                    }
                    else
                    {
                        NameText = acProductName.Text;
                        VersionText = tbVersion.Text;
                        if (TextChanged != null)
                        {
                            TextChanged(this, new EventArgs());
                        }
                    }
                }));
        }

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Cancels the control's own population and clears the old list. The view model then looks
        /// up the typed text asynchronously, and the reply goes to the two Messenger handlers
        /// below.
        /// </summary>
        private void ProductAutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
        {
            bAutoCompleting = true;
            e.Cancel = true;
            acProductName.ItemsSource = null;
            acProductName.Dispatcher.BeginInvoke(new Action(() => ViewModelLocator.ProductGroupViewModelStatic.GetProductSummary(acProductName.Text)));
        }

        private void ProductAutoCompletePopulatingCompleted(IEnumerable<ProductSummaryDetailSummary> displaySummaries)
        {
            if (bAutoCompleting)
            {
                // PopulateComplete tells the box that the cancelled population has now finished
                // with these items.
                acProductName.ItemsSource = displaySummaries;
                acProductName.PopulateComplete();
            }
            bAutoCompleting = false;
        }

        private void ProductAutoCompletePopulatingError(Exception e)
        {
            if (bAutoCompleting)
            {
                // On error the list stays empty, but the box is still told that population is
                // done.
                acProductName.ItemsSource = null;
                acProductName.PopulateComplete();
            }
            bAutoCompleting = false;
        }

        /// <summary>
        /// Copies the chosen product's name always, but its version only when none has been
        /// entered, so a version the user typed is kept.
        /// </summary>
        private void ProductAutoCompleteBoxDropDownClosed(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            if (acProductName.SelectionBoxItem == null)
            {
                return;
            }

            ProductSummaryDetailSummary selectedProduct = acProductName.SelectionBoxItem as ProductSummaryDetailSummary;
            if (selectedProduct == null)
            {
                return;
            }

            NameText = selectedProduct.SummaryDetail.ProductName;
            if (string.IsNullOrEmpty(VersionText))
            {
                VersionText = selectedProduct.SummaryDetail.ProductVersion;
            }
        }

        #endregion event handlers
    }
}
