/*
 * Builds and shows a modal message dialog on top of the LDRadWindow base: a title, an optional
 * bold-style header line, a message, an optional exception-details panel, an icon and one or two
 * buttons. Most static ShowDialog overloads fill in defaults and funnel into the eight-argument
 * overload, which sets up the controls, the button layout, the icon and the default button,
 * attaches the caller's Closed handler and opens the window owned by the application's main
 * window. ShowConfirmDialog adds a Closed handler that reads DialogResult and calls an OK or a
 * cancel callback with a caller-supplied state object. The buttons set DialogResult before
 * closing, and that value is how callers learn the user's choice. The IMessageDialog region only
 * forwards each interface member to the same member of the base window.
 */
using CyviVia.ManagementSuite.Controls.EventArguments;
using CyviVia.ManagementSuite.Controls.Interfaces;
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;

namespace CyviVia.ManagementSuite.Controls
{
    public partial class MessageDialog : LDRadWindow, IMessageDialog
    {
        /// <summary>
        /// Tracks whether the exception-details panel is expanded; because it starts false, the
        /// first click on the details button takes the expand branch of btnShowDetails_Click.
        /// </summary>
        private bool showDetails = false;

        /// <summary>
        /// Both layouts with two buttons reuse the same btnOK and btnCancel with different
        /// captions, so Yes reports DialogResult true exactly like OK, and No reports false like
        /// Cancel.
        /// </summary>
        public enum MessageDialogButton
        {
            OK,
            OKCancel,
            YesNo
        }

        /// <summary>
        /// OK and Yes share Button1's value and CancelButton shares Button2's, so they compare
        /// equal. Only Button2 changes anything: OnOpened moves focus to btnCancel for it, while
        /// Button1 leaves the window's own initial focus.
        /// </summary>
        public enum MessageDialogDefaultButton
        {
            Button1,
            Button2,
            OK = Button1,
            Yes = Button1,
            CancelButton = Button2
        }

        /// <summary>
        /// None leaves the icon image as the markup defines it; every other value is mapped to an
        /// image file in SetIcon.
        /// </summary>
        public enum MessageDialogIcon
        {
            None,
            Warning,
            Error,
            Information,
            Question,
            Success
        }

        /// <summary>
        /// dlgButtons, dlgIcon and dlgDefaultButton are written only by the static factory and read
        /// later by SetButtons, SetIcon and OnOpened, so each must be assigned before the method
        /// that reads it runs.
        /// </summary>
        private MessageDialogButton dlgButtons;
        private MessageDialogIcon dlgIcon;
        private MessageDialogDefaultButton dlgDefaultButton;

        /// <summary>
        /// The constructor is private, so instances come only from the static factory;
        /// InitializeComponent must run first because it creates the named elements (txtBlkMessage,
        /// btnOK and the rest) that the factory fills straight after construction.
        /// </summary>
        private MessageDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The null argument binds to the Exception overload below, which supplies an OK button, no
        /// icon, Button1 as default and no Closed handler, with an empty message header.
        /// </summary>
        public static MessageDialog ShowDialog(string dialogTitle, string message)
        {
            return ShowDialog(dialogTitle, string.Empty, message, null);
        }

        /// <summary>
        /// Takes a button layout and Closed handler but no header, exception or icon; the header
        /// becomes an empty string.
        /// </summary>
        public static MessageDialog ShowDialog(string dialogTitle, string message, MessageDialogButton buttons,
            EventHandler<WindowClosedEventArgs> closedEventHandler)
        {
            return ShowDialog(dialogTitle, string.Empty, message, null, buttons, MessageDialogIcon.None,
                MessageDialogDefaultButton.Button1, closedEventHandler);
        }

        /// <summary>
        /// Shows an OK-only dialog with no icon and no Closed handler, so the caller gets no
        /// notification when it closes.
        /// </summary>
        public static MessageDialog ShowDialog(string dialogTitle, string messageHeader, string message)
        {
            return ShowDialog(dialogTitle, messageHeader, message, null, MessageDialogButton.OK, MessageDialogIcon.None,
                MessageDialogDefaultButton.Button1, null);
        }

        public static MessageDialog ShowDialog(string dialogTitle, string messageHeader, string message,
            MessageDialogButton buttons, EventHandler<WindowClosedEventArgs> closedEventHandler)
        {
            return ShowDialog(dialogTitle, messageHeader, message, null, buttons, MessageDialogIcon.None,
                MessageDialogDefaultButton.Button1, closedEventHandler);
        }

        /// <summary>
        /// When ex is not null, the details button is made visible and the exception text fills the
        /// details box; the dialog is still OK-only with no icon.
        /// </summary>
        public static MessageDialog ShowDialog(string dialogTitle, string messageHeader, string message, Exception ex)
        {
            return ShowDialog(dialogTitle, messageHeader, message, ex, MessageDialogButton.OK, MessageDialogIcon.None,
                MessageDialogDefaultButton.Button1, null);
        }

        /// <summary>
        /// Same as the previous overload but with a caller-chosen button layout and Closed handler.
        /// </summary>
        public static MessageDialog ShowDialog(string dialogTitle, string messageHeader, string message, Exception ex,
            MessageDialogButton buttons, EventHandler<WindowClosedEventArgs> closedEventHandler)
        {
            return ShowDialog(dialogTitle, messageHeader, message, ex, buttons, MessageDialogIcon.None,
                MessageDialogDefaultButton.Button1, closedEventHandler);
        }

        /// <summary>
        /// Lets the caller pick which button gets focus while still using no icon.
        /// </summary>
        public static MessageDialog ShowDialog(string dialogTitle, string messageHeader, string message, Exception ex,
            MessageDialogButton buttons, MessageDialogDefaultButton defaultButton,
            EventHandler<WindowClosedEventArgs> closedEventHandler)
        {
            return ShowDialog(dialogTitle, messageHeader, message, ex, buttons, MessageDialogIcon.None, defaultButton,
                closedEventHandler);
        }

        /// <summary>
        /// This overload returns nothing, so a caller using it cannot reach the dialog instance; it
        /// passes Button1 as the default button.
        /// </summary>
        public static void ShowDialog(string dialogTitle, string messageHeader, string message, Exception ex,
            MessageDialogButton buttons, MessageDialogIcon icon, EventHandler<WindowClosedEventArgs> closedEventHandler)
        {
            ShowDialog(dialogTitle, messageHeader, message, ex, buttons, icon, MessageDialogDefaultButton.Button1,
                closedEventHandler);
        }

        /// <summary>
        /// Every other ShowDialog overload ends here, and ShowConfirmDialog does too. Each field is
        /// assigned just before the method that reads it (dlgButtons before SetButtons, dlgIcon
        /// before SetIcon), and dlgDefaultButton and the Closed handler are set before the window
        /// is shown so OnOpened and closing see them.
        /// </summary>
        public static MessageDialog ShowDialog(string dialogTitle, string messageHeader, string message, Exception ex,
            MessageDialogButton buttons, MessageDialogIcon icon, MessageDialogDefaultButton defaultButton,
            EventHandler<WindowClosedEventArgs> closedEventHandler)
        {
            MessageDialog dlg = new MessageDialog();
            dlg.Header = dialogTitle;
            // An empty header string is kept as is; the clipboard copy later skips it when its
            // length is 0.
            dlg.txtBlkMessageHdr.Text = messageHeader;
            dlg.txtBlkMessage.Text = message;
            dlg.dlgButtons = buttons;
            dlg.SetButtons();

            // Without an exception the details button keeps its markup visibility and the details
            // box stays empty, so a clipboard copy ends with the message followed by a blank line.
            if (ex != null)
            {
                dlg.btnShowDetails.Visibility = Visibility.Visible;
                // A WCF FaultException<ExceptionDetail> carries server-side detail, so its Message
                // and Detail go on separate lines with a trailing line break; any other exception
                // shows only its Message, without inner exceptions or stack trace. For example, an
                // InvalidOperationException with message "Bad state" shows just "Bad state".
                FaultException<ExceptionDetail> fEx = ex as FaultException<ExceptionDetail>;
                dlg.txtBoxExceptionDetails.Text = fEx == null ? ex.Message : string.Format("{0}\r\n{1}\r\n", fEx.Message, fEx.Detail);
            }

            dlg.dlgIcon = icon;
            dlg.SetIcon();
            dlg.dlgDefaultButton = defaultButton;

            // Subscribing before the window is shown guarantees the handler is in place for any
            // way the window closes, including the window's own close control.
            if (closedEventHandler != null)
            {
                dlg.Closed += closedEventHandler;
            }
            // Calls the parameterless instance ShowDialog declared in this class, which sets the
            // main window as owner before showing.
            dlg.ShowDialog();

            return dlg;
        }

        /// <summary>
        /// Wraps ShowDialog with a Closed handler that translates DialogResult into callbacks. True
        /// calls okEventHandler; false or null (for example, the window closed without either
        /// button) calls cancelEventHandler. When the result is true but okEventHandler is null,
        /// control reaches the else branch, but its DialogResult != true check stops the cancel
        /// callback, so nothing runs. Each callback gets a new StateEventArgs wrapping the same
        /// stateObjectForEvents captured by the lambda. No exception is passed, so the details
        /// button is not shown.
        /// </summary>
        public static IMessageDialog ShowConfirmDialog<TState>(string dialogTitle, string messageHeader, string message,
            MessageDialogIcon icon, MessageDialogButton buttons, MessageDialogDefaultButton defaultButton,
            EventHandler<StateEventArgs<TState>> okEventHandler, EventHandler<StateEventArgs<TState>> cancelEventHandler,
            TState stateObjectForEvents)
        {
            return ShowDialog(dialogTitle, messageHeader, message, null, buttons,
                icon, defaultButton, (sender, args) =>
                {
                    if (args.DialogResult == true && okEventHandler != null)
                    {
                        okEventHandler.Invoke(sender, new StateEventArgs<TState>(stateObjectForEvents));
                    }
                    else
                    {
                        if (cancelEventHandler != null && args.DialogResult != true)
                        {
                            cancelEventHandler.Invoke(sender, new StateEventArgs<TState>(stateObjectForEvents));
                        }
                    }
                });
        }

        /// <summary>
        /// Only captions and visibility are changed; a value outside the three enum members matches
        /// no case and leaves both buttons as the markup defines them.
        /// </summary>
        private void SetButtons()
        {
            switch (this.dlgButtons)
            {
                case MessageDialogButton.OK:
                    // For a single OK button the Cancel caption is not set, since that button is
                    // collapsed and cannot be seen.
                    this.btnOK.Visibility = Visibility.Visible;
                    this.btnOK.Content = CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.OK_BTN;
                    this.btnCancel.Visibility = Visibility.Collapsed;
                    break;
                case MessageDialogButton.OKCancel:
                    this.btnOK.Visibility = Visibility.Visible;
                    this.btnOK.Content = CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.OK_BTN;
                    this.btnCancel.Visibility = Visibility.Visible;
                    this.btnCancel.Content = CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.CANCEL_BTN;
                    break;
                case MessageDialogButton.YesNo:
                    this.btnOK.Visibility = Visibility.Visible;
                    this.btnOK.Content = CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.MESSAGE_DLG_YES_BTN;
                    this.btnCancel.Visibility = Visibility.Visible;
                    this.btnCancel.Content = CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.MESSAGE_DLG_NO_BTN;
                    break;
            }
        }

        /// <summary>
        /// Any value other than None makes the image visible before the switch runs, so an
        /// undefined enum value would show the image with no Source assigned here. Each case loads
        /// a different 32-pixel image by relative path.
        /// </summary>
        private void SetIcon()
        {
            if (this.dlgIcon != MessageDialogIcon.None)
            {
                this.imgMsgIcon.Visibility = Visibility.Visible;
                switch (this.dlgIcon)
                {
                    case MessageDialogIcon.Warning:
                        this.imgMsgIcon.Source = new BitmapImage(new Uri("Images/Alert32.png", UriKind.Relative));
                        break;
                    case MessageDialogIcon.Error:
                        this.imgMsgIcon.Source = new BitmapImage(new Uri("Images/Error32.png", UriKind.Relative));
                        break;
                    case MessageDialogIcon.Information:
                        this.imgMsgIcon.Source = new BitmapImage(new Uri("Images/Info32.png", UriKind.Relative));
                        break;
                    case MessageDialogIcon.Question:
                        this.imgMsgIcon.Source = new BitmapImage(new Uri("Images/Question32.png", UriKind.Relative));
                        break;
                    case MessageDialogIcon.Success:
                        this.imgMsgIcon.Source = new BitmapImage(new Uri("Images/Success32.png", UriKind.Relative));
                        break;
                }
            }
        }

        /// <summary>
        /// Focus is moved only after the window has opened, since focusing before the button is
        /// shown in an open window would have no effect.
        /// </summary>
        private void OnOpened(object sender, RoutedEventArgs e)
        {
            if (this.dlgDefaultButton == MessageDialogDefaultButton.Button2)
            {
                this.btnCancel.Focus();
            }
        }

        /// <summary>
        /// DialogResult is set before Close so the WindowClosedEventArgs that Closed handlers
        /// receive, including the one from ShowConfirmDialog, report true.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Setting false rather than leaving null makes Cancel and No both reach cancelEventHandler
        /// in ShowConfirmDialog through the same path as a close without a button.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Flips the details panel and the button caption together, so the caption always names the
        /// next action: Hide while the panel is visible, Show while it is collapsed.
        /// </summary>
        private void btnShowDetails_Click(object sender, RoutedEventArgs e)
        {
            if (!showDetails)
            {
                this.pnlExceptionDetails.Visibility = Visibility.Visible;
                this.btnShowDetails.Content = CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.MESSAGE_DLG_HIDE_DETAILS;
                showDetails = true;
            }
            else
            {
                this.pnlExceptionDetails.Visibility = Visibility.Collapsed;
                this.btnShowDetails.Content = CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.MESSAGE_DLG_SHOW_DETAILS;
                showDetails = false;
            }
        }

        /// <summary>
        /// Builds plain text for the clipboard: header and a blank line only when the header is
        /// non-empty, then the message, a blank line and the details box text. For example, an
        /// empty header, message "Saved" and no exception give "Saved\r\n\r\n".
        /// </summary>
        private void btnCopyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string dataToCopy = string.Empty;
                if (this.txtBlkMessageHdr.Text.Length > 0)
                {
                    dataToCopy += this.txtBlkMessageHdr.Text + "\r\n\r\n";
                }
                dataToCopy += this.txtBlkMessage.Text + "\r\n\r\n" + this.txtBoxExceptionDetails.Text;
                // Clipboard.SetText can throw when the system clipboard cannot be opened; the
                // catch below swallows that so a failed copy leaves the dialog open and unchanged.
                Clipboard.SetText(dataToCopy);
            }
            catch (Exception)
            {
                // ignore
            }
        }

        #region IMessageDialog implementation

        public System.Windows.Data.BindingExpressionBase SetBinding(DependencyProperty dp, System.Windows.Data.Binding binding)
        {
            throw new Exception("MessageDialog.BindingExpressionBase: need implement");
        }

        /// <summary>
        /// Keeps its value in its own backing field and is not forwarded to the base window, unlike
        /// the members below.
        /// </summary>
        public KeyboardNavigationMode TabNavigation { get; set; }

        public System.Windows.Media.GeneralTransform TransformToVisual(UIElement visual)
        {
            throw new Exception("MessageDialog.TabNavigation: need implement");
        }

        /// <summary>
        /// Sets the application's main window as owner before the base call so the dialog is modal
        /// to it; focus returns to the main window as soon as base.ShowDialog returns. Because this
        /// method is not an override, a call through a base-class reference runs the base
        /// ShowDialog and skips setting Owner.
        /// </summary>
        public void ShowDialog()
        {
            Owner = Application.Current.MainWindow;
            base.ShowDialog();
            Application.Current.MainWindow.Focus();
        }

        /// <summary>
        /// The members from here down are explicit interface implementations, so they are reachable
        /// only through an IMessageDialog reference; each forwards directly to the base window with
        /// no added logic.
        /// </summary>
        void IMessageDialog.Show()
        {
            base.Show();
        }

        void IMessageDialog.Close()
        {
            // Closing through the interface skips the button handlers, so DialogResult keeps
            // whatever value it already had, and ShowConfirmDialog treats anything but true as
            // cancel.
            base.Close();
        }

        void IMessageDialog.BringToFront()
        {
            base.BringToFront();
        }

        bool IMessageDialog.ApplyTemplate()
        {
            return base.ApplyTemplate();
        }

        object IMessageDialog.FindName(string name)
        {
            return base.FindName(name);
        }

        System.Windows.Data.BindingExpression IMessageDialog.GetBindingExpression(DependencyProperty dp)
        {
            return base.GetBindingExpression(dp);
        }

        void IMessageDialog.InvalidateMeasure()
        {
            base.InvalidateMeasure();
        }

        void IMessageDialog.InvalidateArrange()
        {
            base.InvalidateArrange();
        }

        void IMessageDialog.UpdateLayout()
        {
            base.UpdateLayout();
        }

        void IMessageDialog.AddHandler(RoutedEvent routedEvent, Delegate handler, bool handledEventsToo)
        {
            base.AddHandler(routedEvent, handler, handledEventsToo);
        }

        void IMessageDialog.Measure(Size availableSize)
        {
            base.Measure(availableSize);
        }

        void IMessageDialog.Arrange(Rect finalRect)
        {
            base.Arrange(finalRect);
        }

        /// <summary>
        /// Returns whether the calling thread owns this window's dispatcher; other members here
        /// should be called only from that thread.
        /// </summary>
        bool IMessageDialog.CheckAccess()
        {
            return base.CheckAccess();
        }

        void IMessageDialog.SetValue(DependencyProperty dp, object value)
        {
            base.SetValue(dp, value);
        }

        void IMessageDialog.ClearValue(DependencyProperty dp)
        {
            base.ClearValue(dp);
        }

        object IMessageDialog.ReadLocalValue(DependencyProperty dp)
        {
            return base.ReadLocalValue(dp);
        }

        object IMessageDialog.GetValue(DependencyProperty dp)
        {
            return base.GetValue(dp);
        }

        System.Windows.Media.Brush IMessageDialog.BorderBackground
        {
            get { return base.BorderBackground; }
            set { base.BorderBackground = value; }
        }

        System.Windows.Media.Brush IMessageDialog.ModalBackground
        {
            get { return base.ModalBackground; }
            set { base.ModalBackground = value; }
        }

        bool IMessageDialog.CanMove
        {
            get { return base.CanMove; }
            set { base.CanMove = value; }
        }

        /// <summary>
        /// Whether the window's own close control is available; closing through it leaves
        /// DialogResult unset, which ShowConfirmDialog routes to the cancel callback.
        /// </summary>
        bool IMessageDialog.CanClose
        {
            get { return base.CanClose; }
            set { base.CanClose = value; }
        }

        System.Windows.WindowState IMessageDialog.WindowState
        {
            get { return base.WindowState; }
            set { base.WindowState = value; }
        }

        System.Windows.DataTemplate IMessageDialog.IconTemplate
        {
            get { return base.IconTemplate; }
            set { base.IconTemplate = value; }
        }

        object IMessageDialog.Icon
        {
            get { return base.Icon; }
            set { base.Icon = value; }
        }

        System.Windows.ResizeMode IMessageDialog.ResizeMode
        {
            get { return base.ResizeMode; }
            set { base.ResizeMode = value; }
        }

        System.Windows.WindowStartupLocation IMessageDialog.WindowStartupLocation
        {
            get { return base.WindowStartupLocation; }
            set { base.WindowStartupLocation = value; }
        }

        /// <summary>
        /// Holds the same value the OK and Cancel handlers set, and Closed handlers read it from
        /// their event arguments.
        /// </summary>
        bool? IMessageDialog.DialogResult
        {
            get { return base.DialogResult; }
            set { base.DialogResult = value; }
        }

        string IMessageDialog.PromptResult
        {
            get { return base.PromptResult; }
            set { base.PromptResult = value; }
        }

        double IMessageDialog.Left
        {
            get { return base.Left; }
            set { base.Left = value; }
        }

        double IMessageDialog.Top
        {
            get { return base.Top; }
            set { base.Top = value; }
        }

        bool IMessageDialog.RestoreMinimizedLocation
        {
            get { return base.RestoreMinimizedLocation; }
            set { base.RestoreMinimizedLocation = value; }
        }

        bool IMessageDialog.IsRestricted
        {
            get { return base.IsRestricted; }
            set { base.IsRestricted = value; }
        }

        System.Windows.Thickness IMessageDialog.RestrictedAreaMargin
        {
            get { return base.RestrictedAreaMargin; }
            set { base.RestrictedAreaMargin = value; }
        }

        /// <summary>
        /// The static factory path assigns the application's main window here through the
        /// parameterless ShowDialog, so a value set before showing is replaced.
        /// </summary>
        System.Windows.Controls.ContentControl IMessageDialog.Owner
        {
            get { return base.Owner; }
            set { base.Owner = value; }
        }

        /// <summary>
        /// Read-only through the interface; modality follows from how the window was shown, not
        /// from a setter here.
        /// </summary>
        bool IMessageDialog.IsModal
        {
            get { return base.IsModal; }
        }

        bool IMessageDialog.IsOpen
        {
            get { return base.IsOpen; }
        }

        bool IMessageDialog.IsActiveWindow
        {
            get { return base.IsActiveWindow; }
        }

        bool IMessageDialog.IsResizing
        {
            get { return base.IsResizing; }
        }

        bool IMessageDialog.IsDragging
        {
            get { return base.IsDragging; }
        }

        bool IMessageDialog.HasHeader
        {
            get { return base.HasHeader; }
        }

        bool IMessageDialog.IsFocused
        {
            get { return base.IsFocused; }
        }

        /// <summary>
        /// The static factory places the dialogTitle argument here, separate from txtBlkMessageHdr,
        /// which holds the message header.
        /// </summary>
        object IMessageDialog.Header
        {
            get { return base.Header; }
            set { base.Header = value; }
        }

        System.Windows.Style IMessageDialog.FocusVisualStyle
        {
            get { return base.FocusVisualStyle; }
            set { base.FocusVisualStyle = value; }
        }

        System.Windows.DataTemplate IMessageDialog.HeaderTemplate
        {
            get { return base.HeaderTemplate; }
            set { base.HeaderTemplate = value; }
        }

        System.Windows.Controls.DataTemplateSelector IMessageDialog.HeaderTemplateSelector
        {
            get { return base.HeaderTemplateSelector; }
            set { base.HeaderTemplateSelector = value; }
        }

        System.Windows.DataTemplate IMessageDialog.ContentTemplate
        {
            get { return base.ContentTemplate; }
            set { base.ContentTemplate = value; }
        }

        bool IMessageDialog.IsTabStop
        {
            get { return base.IsTabStop; }
            set { base.IsTabStop = value; }
        }

        bool IMessageDialog.IsEnabled
        {
            get { return base.IsEnabled; }
            set { base.IsEnabled = value; }
        }

        int IMessageDialog.TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        System.Windows.Controls.ControlTemplate IMessageDialog.Template
        {
            get { return base.Template; }
            set { base.Template = value; }
        }

        System.Windows.Thickness IMessageDialog.Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        System.Windows.Thickness IMessageDialog.BorderThickness
        {
            get { return base.BorderThickness; }
            set { base.BorderThickness = value; }
        }

        System.Windows.HorizontalAlignment IMessageDialog.HorizontalContentAlignment
        {
            get { return base.HorizontalContentAlignment; }
            set { base.HorizontalContentAlignment = value; }
        }

        System.Windows.VerticalAlignment IMessageDialog.VerticalContentAlignment
        {
            get { return base.VerticalContentAlignment; }
            set { base.VerticalContentAlignment = value; }
        }

        System.Windows.Media.Brush IMessageDialog.Background
        {
            get { return base.Background; }
            set { base.Background = value; }
        }

        System.Windows.Media.Brush IMessageDialog.BorderBrush
        {
            get { return base.BorderBrush; }
            set { base.BorderBrush = value; }
        }

        System.Windows.Media.FontFamily IMessageDialog.FontFamily
        {
            get { return base.FontFamily; }
            set { base.FontFamily = value; }
        }

        double IMessageDialog.FontSize
        {
            get { return base.FontSize; }
            set { base.FontSize = value; }
        }

        System.Windows.FontStretch IMessageDialog.FontStretch
        {
            get { return base.FontStretch; }
            set { base.FontStretch = value; }
        }

        System.Windows.FontStyle IMessageDialog.FontStyle
        {
            get { return base.FontStyle; }
            set { base.FontStyle = value; }
        }

        System.Windows.FontWeight IMessageDialog.FontWeight
        {
            get { return base.FontWeight; }
            set { base.FontWeight = value; }
        }

        System.Windows.Media.Brush IMessageDialog.Foreground
        {
            get { return base.Foreground; }
            set { base.Foreground = value; }
        }

        System.Windows.TriggerCollection IMessageDialog.Triggers
        {
            get { return base.Triggers; }
        }

        System.Windows.ResourceDictionary IMessageDialog.Resources
        {
            get { return base.Resources; }
            set { base.Resources = value; }
        }

        double IMessageDialog.ActualWidth
        {
            get { return base.ActualWidth; }
        }

        double IMessageDialog.ActualHeight
        {
            get { return base.ActualHeight; }
        }

        double IMessageDialog.MinWidth
        {
            get { return base.MinWidth; }
            set { base.MinWidth = value; }
        }

        double IMessageDialog.MaxWidth
        {
            get { return base.MaxWidth; }
            set { base.MaxWidth = value; }
        }

        double IMessageDialog.MinHeight
        {
            get { return base.MinHeight; }
            set { base.MinHeight = value; }
        }

        double IMessageDialog.MaxHeight
        {
            get { return base.MaxHeight; }
            set { base.MaxHeight = value; }
        }

        System.Windows.HorizontalAlignment IMessageDialog.HorizontalAlignment
        {
            get { return base.HorizontalAlignment; }
            set { base.HorizontalAlignment = value; }
        }

        System.Windows.VerticalAlignment IMessageDialog.VerticalAlignment
        {
            get { return base.VerticalAlignment; }
            set { base.VerticalAlignment = value; }
        }

        System.Windows.Thickness IMessageDialog.Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        System.Windows.Style IMessageDialog.Style
        {
            get { return base.Style; }
            set { base.Style = value; }
        }

        System.Windows.DependencyObject IMessageDialog.Parent
        {
            get { return base.Parent; }
        }

        System.Windows.FlowDirection IMessageDialog.FlowDirection
        {
            get { return base.FlowDirection; }
            set { base.FlowDirection = value; }
        }

        object IMessageDialog.Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        System.Windows.Input.Cursor IMessageDialog.Cursor
        {
            get { return base.Cursor; }
            set { base.Cursor = value; }
        }

        System.Windows.Markup.XmlLanguage IMessageDialog.Language
        {
            get { return base.Language; }
            set { base.Language = value; }
        }

        object IMessageDialog.DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        bool IMessageDialog.AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }

        double IMessageDialog.Opacity
        {
            get { return base.Opacity; }
            set { base.Opacity = value; }
        }

        System.Windows.Media.Geometry IMessageDialog.Clip
        {
            get { return base.Clip; }
            set { base.Clip = value; }
        }

        System.Windows.Media.Effects.Effect IMessageDialog.Effect
        {
            get { return base.Effect; }
            set { base.Effect = value; }
        }

        System.Windows.Media.Brush IMessageDialog.OpacityMask
        {
            get { return base.OpacityMask; }
            set { base.OpacityMask = value; }
        }

        System.Windows.Point IMessageDialog.RenderTransformOrigin
        {
            get { return base.RenderTransformOrigin; }
            set { base.RenderTransformOrigin = value; }
        }

        bool IMessageDialog.IsHitTestVisible
        {
            get { return base.IsHitTestVisible; }
            set { base.IsHitTestVisible = value; }
        }

        System.Windows.Visibility IMessageDialog.Visibility
        {
            get { return base.Visibility; }
            set { base.Visibility = value; }
        }

        System.Windows.Size IMessageDialog.RenderSize
        {
            get { return base.RenderSize; }
        }

        bool IMessageDialog.UseLayoutRounding
        {
            get { return base.UseLayoutRounding; }
            set { base.UseLayoutRounding = value; }
        }

        System.Windows.Media.CacheMode IMessageDialog.CacheMode
        {
            get { return base.CacheMode; }
            set { base.CacheMode = value; }
        }

        System.Windows.Size IMessageDialog.DesiredSize
        {
            get { return base.DesiredSize; }
        }

        System.Windows.Media.Transform IMessageDialog.RenderTransform
        {
            get { return base.RenderTransform; }
            set { base.RenderTransform = value; }
        }

        /// <summary>
        /// Gives callers the dispatcher to marshal calls onto the UI thread when CheckAccess
        /// returns false.
        /// </summary>
        System.Windows.Threading.Dispatcher IMessageDialog.Dispatcher
        {
            get { return base.Dispatcher; }
        }

        /// <summary>
        /// Event accessors forward both add and remove, so a handler removed through the interface
        /// is removed from the base window's event as well.
        /// </summary>
        event EventHandler IMessageDialog.Activated
        {
            add { base.Activated += value; }
            remove { base.Activated -= value; }
        }

        /// <summary>
        /// Subscribing here is the same as the dlg.Closed subscription made by the static factory;
        /// both handlers run when the window closes.
        /// </summary>
        event EventHandler<WindowClosedEventArgs> IMessageDialog.Closed
        {
            add { base.Closed += value; }
            remove { base.Closed -= value; }
        }

        /// <summary>
        /// Raised by the base window before closing; a handler here runs before the Closed handlers
        /// used by the factory and ShowConfirmDialog.
        /// </summary>
        event EventHandler<WindowPreviewClosedEventArgs> IMessageDialog.PreviewClosed
        {
            add { base.PreviewClosed += value; }
            remove { base.PreviewClosed -= value; }
        }

        event RoutedEventHandler IMessageDialog.Loaded
        {
            add { base.Loaded += value; }
            remove { base.Loaded -= value; }
        }

        event RoutedEventHandler IMessageDialog.Unloaded
        {
            add { base.Unloaded += value; }
            remove { base.Unloaded -= value; }
        }

        event SizeChangedEventHandler IMessageDialog.SizeChanged
        {
            add { base.SizeChanged += value; }
            remove { base.SizeChanged -= value; }
        }

        event EventHandler IMessageDialog.LayoutUpdated
        {
            add { base.LayoutUpdated += value; }
            remove { base.LayoutUpdated -= value; }
        }

        event RoutedEventHandler IMessageDialog.GotFocus
        {
            add { base.GotFocus += value; }
            remove { base.GotFocus -= value; }
        }

        event RoutedEventHandler IMessageDialog.LostFocus
        {
            add { base.LostFocus += value; }
            remove { base.LostFocus -= value; }
        }

        event DragEventHandler IMessageDialog.DragEnter
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }

        event DragEventHandler IMessageDialog.DragLeave
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }

        event DragEventHandler IMessageDialog.DragOver
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }

        event DragEventHandler IMessageDialog.Drop
        {
            add { base.Drop += value; }
            remove { base.Drop -= value; }
        }

        /// <summary>
        /// The manipulation events forward the base window's touch notifications unchanged; this
        /// class adds no handling of its own for them.
        /// </summary>
        event EventHandler<ManipulationStartedEventArgs> IMessageDialog.ManipulationStarted
        {
            add { base.ManipulationStarted += value; }
            remove { base.ManipulationStarted -= value; }
        }

        event EventHandler<ManipulationDeltaEventArgs> IMessageDialog.ManipulationDelta
        {
            add { base.ManipulationDelta += value; }
            remove { base.ManipulationDelta -= value; }
        }

        event EventHandler<ManipulationCompletedEventArgs> IMessageDialog.ManipulationCompleted
        {
            add { base.ManipulationCompleted += value; }
            remove { base.ManipulationCompleted -= value; }
        }

        /// <summary>
        /// Raised by the base window when IsEnabled changes, whether set through the interface
        /// property above or directly on the window.
        /// </summary>
        event DependencyPropertyChangedEventHandler IMessageDialog.IsEnabledChanged
        {
            add { base.IsEnabledChanged += value; }
            remove { base.IsEnabledChanged -= value; }
        }
        #endregion
    }
}
