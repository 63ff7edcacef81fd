/*
 * Property-sheet dialog that hosts an embedded sheet control, passes panel loading and selection
 * to it, and turns its OK and Cancel answers into the window's dialog result. The heading shows a
 * title plus an optional subtitle. Anything can push a new subtitle through a
 * "SheetSubtitleTextChanged" string message, which the dialog registers for when built and
 * unregisters for when closed. Callers can replace the title and footer controls and set a title
 * image.
 */
using CyviVia.ManagementSuite.Controls.Constants;
using CyviVia.ManagementSuite.Controls.Resources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Messaging;

namespace CyviVia.ManagementSuite.Controls
{
    public partial class LDPropertySheetDialog : LDRadWindow
    {
        /// <summary>
        /// Set while btnOK_Click runs the sheet's OK processing, so a second click during that work
        /// returns at once.
        /// </summary>
        private bool _bSaveInProcess = false;
        protected bool SaveInProcess { get { return _bSaveInProcess; } set { _bSaveInProcess = value; } }
        public PanelManager PanelManager
        {
            // Reads and writes go straight to the embedded control's panel manager; the dialog
            // keeps no copy of its own.
            get { return (ldPropertySheetCtrl.panelManager); }
            set { ldPropertySheetCtrl.panelManager = value; }
        }

        public LDPropertySheetDialog()
        {
            InitializeComponent();

            // Gives the sheet control the dialog's own help element, so both use one instance;
            // this must follow InitializeComponent, which creates both.
            ldPropertySheetCtrl.LdHelp = LdHelp;

            this.ModalBackground = ColorConstants.DialogBackgroundBrush;
            this.RegisterMessengerEvents();
        }

        private void RegisterMessengerEvents()
        {
            // Only messages sent with this exact token reach the handler; the registration lasts
            // until OnClosed removes it.
            Messenger.Default.Register<string>(this, "SheetSubtitleTextChanged", SheetSubtitleTextChanged);
        }

        private void UnregisterMessengerEvents()
        {
            // Removes this dialog's string-message registrations for this handler, whatever token
            // they used.
            Messenger.Default.Unregister<string>(this, SheetSubtitleTextChanged);
        }

        private void SheetSubtitleTextChanged(string newSubtitleText)
        {
            this.SheetSubtitle = newSubtitleText;
        }

        public void LoadPanels(RadTreeViewItem parent, List<PanelObject> panelList)
        {
            ldPropertySheetCtrl.LoadPanels(parent, panelList);
        }

        public void SelectPanel(PanelObject panel)
        {
            ldPropertySheetCtrl.SelectPanel(panel);
        }

        public void SelectPanelByName(string name)
        {
            ldPropertySheetCtrl.SelectPanelByName(name);
        }

        public void CloseDialog()
        {
        }

        private string _sheetTitle;
        public string SheetTitle
        {
            get
            {
                return _sheetTitle;
            }

            set
            {
                // Unchanged values are skipped, so the heading text is rebuilt only on a real
                // change.
                if (value != _sheetTitle)
                {
                    _sheetTitle = value;
                    this.UpdateSheetTitleAndSubtitle();
                }
            }
        }

        private string _sheetSubtitle;
        public string SheetSubtitle
        {
            get
            {
                return _sheetSubtitle;
            }

            set
            {
                if (value != _sheetSubtitle)
                {
                    _sheetSubtitle = value;
                    this.UpdateSheetTitleAndSubtitle();
                }
            }
        }

        private void UpdateSheetTitleAndSubtitle()
        {
            // A null, empty or whitespace subtitle shows the title alone; otherwise, for example,
            // title "Settings" and subtitle "Agent" show "Settings: Agent".
            if (string.IsNullOrWhiteSpace(this.SheetSubtitle))
            {
                this.txtBlkSheetTitle.Text = this.SheetTitle;
            }
            else
            {
                string blockText = string.Format("{0}: {1}", SheetTitle, SheetSubtitle);
                this.txtBlkSheetTitle.Text = blockText;
            }
        }

        public string DialogTitle
        {
            // The cast assumes Header holds a string or null; other header content would throw on
            // read.
            get { return (string)this.Header; }
            set { this.Header = value; }
        }

        public bool OkButtonEnable
        {
            get { return btnOK.IsEnabled; }
            set { btnOK.IsEnabled = value; }
        }

        public Help LdHelp
        {
            get { return ldHelp; }
        }

        public Button OKButton
        {
            get { return btnOK; }
        }

        public Button CancelButton
        {
            get { return btnCancel; }
        }

        public bool SetSheetTitleImage(string imageUri)
        {
            // Any exception from building the URI or the image returns false and leaves the
            // previous image source in place.
            try
            {
                this.imgSheetTitle.Source = new BitmapImage(new Uri(imageUri, UriKind.RelativeOrAbsolute));
                return true;
            }
            catch (Exception)
            {
                return false;   // Needed to catch this exception when the optional control panel image source doesn't exist.
            }
        }

        public void SetSheetTitleControl(UserControl control)
        {
            // Clearing first keeps at most one custom control in the panel, so each call replaces
            // the last one.
            titlePanel.Children.Clear();
            titlePanel.Children.Add(control);

            // Force correct tab sequence by ordering titlePanel that contains possible ftLog control first in tab order.
            control.TabIndex = 0;   // Set titlePanel control to 0
            control.Focus();        // Force focus to first control in titlePanel
        }

        public void SetSheetFooterControl(UserControl control)
        {
            footerPanel.Children.Clear();
            footerPanel.Children.Add(control);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Ignores a click that arrives while an earlier OK is still being processed.
            if (this.SaveInProcess)
            {
                return;
            }
            this.SaveInProcess = true;

            // Process dialog when the Ok button is clicked 
            if (ldPropertySheetCtrl.onOk())
            {
                // Only a true result from the sheet control closes the dialog with true. On false
                // the dialog stays open and the flag below resets, so OK can be tried again.
                this.DialogResult = true;
            }

            this.SaveInProcess = false;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The sheet control's cancel handling runs first; the assignment after this branch
            // then closes the dialog with false either way.
            if (ldPropertySheetCtrl.onCancel())
            {
                this.DialogResult = false;
            }
            else
            {
                this.DialogResult = null;   // nothing to do
            }
            this.DialogResult = false;
        }

        private void OnClosed(object sender, WindowClosedEventArgs e)
        {
            // The sheet control's close handling runs before the messenger registration is
            // removed, which stops subtitle messages from reaching a closed dialog.
            ldPropertySheetCtrl.onClosed();
            this.UnregisterMessengerEvents();
        }
    }
}
