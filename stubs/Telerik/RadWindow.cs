// Stand-in for the Telerik RadWindow: a headered control shown inside a plain WPF Window.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadWindow : HeaderedContentControl
    {
        private Window host;
        private bool? dialogResult;

        public event EventHandler Activated;
        public event RoutedEventHandler Opened;
        public event EventHandler<WindowPreviewClosedEventArgs> PreviewClosed;
        public event EventHandler<WindowClosedEventArgs> Closed;
        // The host Window moves and resizes itself, so no layout change of this control is reported.
        public event EventHandler LayoutChangeStarted { add { } remove { } }
        public event EventHandler LayoutChangeEnded { add { } remove { } }

        public RadWindow()
        {
            // The host Window shows the header as its title, so the control shows only its content.
            Template = new ControlTemplate(typeof(RadWindow)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };
        }

        public ContentControl Owner { get; set; }
        /// <summary>
        /// ModalBackground, BorderBackground, CanMove, CanClose, Icon, IconTemplate, IsRestricted
        /// and RestrictedAreaMargin are only stored. The host Window is always movable and closable
        /// and shows no such icon or restriction, unlike Telerik's window.
        /// </summary>
        public Brush ModalBackground { get; set; }
        public Brush BorderBackground { get; set; }
        public bool CanMove { get; set; } = true;
        public bool CanClose { get; set; } = true;
        public WindowState WindowState { get; set; }
        public DataTemplate IconTemplate { get; set; }
        public object Icon { get; set; }
        public ResizeMode ResizeMode { get; set; } = ResizeMode.CanResize;
        public WindowStartupLocation WindowStartupLocation { get; set; }
        public double Left { get; set; } = double.NaN;
        public double Top { get; set; } = double.NaN;
        public bool RestoreMinimizedLocation { get; set; }
        public bool IsRestricted { get; set; }
        public Thickness RestrictedAreaMargin { get; set; }
        public string PromptResult { get; set; }
        public bool IsModal { get; private set; }
        public bool IsOpen { get { return host != null; } }
        public bool IsActiveWindow { get { return host != null && host.IsActive; } }
        public bool IsResizing { get { return false; } }
        public bool IsDragging { get { return false; } }
        public bool IsLayoutChanging { get { return false; } }

        /// <summary>
        /// Setting a result closes an open window, as a dialog's OK or Cancel does.
        /// </summary>
        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                if (value.HasValue && host != null)
                    host.Close();
            }
        }

        public void Show()
        {
            Open(false);
        }

        /// <summary>
        /// Returns when the window has closed; Closed has then been raised.
        /// </summary>
        public void ShowDialog()
        {
            // Here the call blocks until the window closes. Telerik's ShowDialog returns at once
            // and only makes the window modal, so code after it runs before the user answers.
            Open(true);
        }

        public void Close()
        {
            if (host != null)
                host.Close();
        }

        public void BringToFront()
        {
            if (host != null)
                host.Activate();
        }

        private void Open(bool modal)
        {
            if (host != null)
                return;
            IsModal = modal;
            dialogResult = null;
            host = new Window
            {
                Content = this,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode,
                WindowStartupLocation = WindowStartupLocation,
                WindowState = WindowState,
                Owner = Owner as Window,
            };
            host.SetBinding(Window.TitleProperty, new Binding("Header") { Source = this });
            if (!double.IsNaN(Left))
                host.Left = Left;
            if (!double.IsNaN(Top))
                host.Top = Top;
            host.Activated += (sender, e) => Activated?.Invoke(this, e);
            host.Loaded += (sender, e) => Opened?.Invoke(this, new RoutedEventArgs());
            host.Closing += (sender, e) => PreviewClosed?.Invoke(this, new WindowPreviewClosedEventArgs());
            host.Closed += (sender, e) =>
            {
                host.Content = null;
                host = null;
                Closed?.Invoke(this, new WindowClosedEventArgs { DialogResult = dialogResult, PromptResult = PromptResult });
            };
            if (modal)
                host.ShowDialog();
            else
                host.Show();
        }
    }

    public class WindowClosedEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
        public string PromptResult { get; set; }
    }

    /// <summary>
    /// These args have no Cancel, so a PreviewClosed handler cannot keep the window open, as
    /// Telerik's preview-closed args allow.
    /// </summary>
    public class WindowPreviewClosedEventArgs : EventArgs
    {
    }
}
