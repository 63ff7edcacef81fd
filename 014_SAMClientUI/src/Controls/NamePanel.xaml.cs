/*
 * Edits one name rule as a row of a manufacturer-group editor. The autocomplete box asks for
 * suggestions over the messenger and fills itself from the reply, and every panel registers the
 * same reply tokens. Typed text reaches the owner through TextChanged only after a 300 ms pause,
 * timed by a one-shot timer. Close must be called when the row is dropped so the messenger
 * registrations and the timer are released.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Controls
{
    /// <summary>
    /// One manufacturer name rule of a manufacturer group: a name pattern with add and remove
    /// buttons. The name box offers the matching manufacturers (asked for over the messenger with
    /// "GetManufacturersSummary"); TextChanged is raised 300 ms after typing stops.
    /// </summary>
    public partial class NamePanel
    {
        public delegate void NameButtonClicked(object sender, EventArgs args);
        public event NameButtonClicked AddClicked;
        public event NameButtonClicked RemoveClicked;
        public event NameButtonClicked TextChanged;

        /// <summary>
        /// True while this panel waits for suggestions; every panel gets every reply, so only the
        /// one that asked uses it.
        /// </summary>
        private bool autoCompleting;
        /// <summary>
        /// Created on the first keystroke and restarted by later ones.
        /// </summary>
        private Timer typingTimer;
        private ManufacturerRule rule;

        public NamePanel()
        {
            InitializeComponent();
            acManufacturerName.MinimumPopulateDelay = 300;
            acManufacturerName.MinimumPrefixLength = 3;
            // Population waits for 300 ms and three characters. FilterMode None shows the returned
            // summaries as they come, without the box filtering them again.
            acManufacturerName.FilterMode = AutoCompleteFilterMode.None;

            Messenger.Default.Register<IEnumerable<AutoCompleteDisplaySummary>>(this, "GetManufacturersSummaryCompleted", ManufacturerAutoCompletePopulatingCompleted);
            Messenger.Default.Register<Exception>(this, "GetManufacturersSummaryError", ManufacturerAutoCompletePopulatingError);
            acManufacturerName.TextChanged += TextChangedHandler;
        }

        public string NameText
        {
            get { return acManufacturerName.Text; }
            set { acManufacturerName.Text = value; }
        }

        /// <summary>
        /// The rule this row edits; its name pattern is the row's current text.
        /// </summary>
        public ManufacturerRule Rule
        {
            get
            {
                // Created on first read when none was set.
                if (rule == null)
                {
                    rule = new ManufacturerRule();
                }
                // Every read overwrites NameRule with the current text, including on a rule passed
                // in through the setter.
                rule.NameRule = NameText;
                return rule;
            }
            set { rule = value; }
        }

        public void Close()
        {
            Messenger.Default.Unregister<IEnumerable<AutoCompleteDisplaySummary>>(this, ManufacturerAutoCompletePopulatingCompleted);
            Messenger.Default.Unregister<Exception>(this, ManufacturerAutoCompletePopulatingError);
            if (typingTimer != null)
            {
                typingTimer.Dispose();
                typingTimer = null;
            }
        }

        private void RemoveClick(object sender, RoutedEventArgs e)
        {
            if (RemoveClicked != null)
                RemoveClicked(this, EventArgs.Empty);
        }

        private void AddClick(object sender, RoutedEventArgs e)
        {
            if (AddClicked != null)
                AddClicked(this, EventArgs.Empty);
        }

        private void TextChangedHandler(object sender, RoutedEventArgs e)
        {
            // Due in 300 ms with period Timeout.Infinite, so the timer fires once. Each further
            // change pushes the due time out again, so "abc" typed quickly yields one event.
            if (typingTimer == null)
                typingTimer = new Timer(SendChangedEvent, null, 300, Timeout.Infinite);
            else
                typingTimer.Change(300, Timeout.Infinite);
        }

        private void SendChangedEvent(object state)
        {
            // The timer calls back on a thread-pool thread, so the event is raised on the UI
            // thread through the dispatcher.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (TextChanged != null)
                    TextChanged(this, EventArgs.Empty);
            }));
        }

        private void ManufacturerAutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
        {
            autoCompleting = true;
            // Cancel tells the box that population finishes later, and PopulateComplete in the
            // reply or error handler completes it.
            e.Cancel = true;
            acManufacturerName.ItemsSource = null;
            Messenger.Default.Send(acManufacturerName.Text, "GetManufacturersSummary");
        }

        private void ManufacturerAutoCompletePopulatingCompleted(IEnumerable<AutoCompleteDisplaySummary> displaySummaries)
        {
            if (autoCompleting)
            {
                acManufacturerName.ItemsSource = displaySummaries;
                acManufacturerName.PopulateComplete();
            }
            autoCompleting = false;
        }

        private void ManufacturerAutoCompletePopulatingError(Exception e)
        {
            // On error the box gets no suggestions but still completes, so it is not left waiting.
            if (autoCompleting)
            {
                acManufacturerName.ItemsSource = null;
                acManufacturerName.PopulateComplete();
            }
            autoCompleting = false;
        }

        private void ManufacturerAutoCompleteBoxDropDownClosed(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            var selected = acManufacturerName.SelectionBoxItem as AutoCompleteDisplaySummary;
            if (selected != null)
            {
                // Setting the text also restarts the typing timer, so TextChanged follows.
                NameText = selected.DisplayName;
            }
        }
    }
}
