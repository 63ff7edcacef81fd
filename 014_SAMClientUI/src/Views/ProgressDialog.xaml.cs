/*
 * A progress window that counts how many times its text has been set and closes once the same
 * number of CloseDialog calls have arrived. ShowDialog shows it, owned by the main window, only
 * while exactly one caller has set text and never in test mode. Cancel resets the count and asks
 * Globals to close the dialog.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.ServiceAccessLayer.Debugging.Attribute;
using SAM.Client.UI.Common;
using SAM.Client.UI.Messages;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.Views
{
    public partial class ProgressDialog : LDRadWindow
    {
        #region private fields

        /// <summary>
        /// Raised by each ProgressText set, lowered by CloseDialog, and reset to 0 by Cancel.
        /// </summary>
        private int count;

        #endregion

        #region Constructors
        public ProgressDialog()
            : base()
        {
            InitializeComponent();           
        }
        #endregion

        public void ShowDialog()
        {
            // Only the first caller shows the window: after a second text update the count is 2
            // and this call does nothing.
            if (!Globals.Instance.IsTest && count == 1)
            {
                Owner = System.Windows.Application.Current.MainWindow;
                Show();
            }

        }

        void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Resetting to 0 makes any later CloseDialog see a count at or below zero and close
            // the window.
            count = 0;
            DialogResult = false;
            Globals.Instance.CloseProgressDialog();
        }

        #region public Properties

        public string ProgressText
        {
            get
            {
                
                return this.progressText.Text;
            }
            set
            {
                this.progressText.Text = value;
                count++;
            }
        }

        /// <summary>
        /// Returns how many callers are still open: with a count of 2 this leaves 1 and keeps the
        /// window showing.
        /// </summary>
        public int CloseDialog()
        {
            count--;
            if(count <= 0)
            {
                this.DialogResult = false;
                Close();
            }

            return count;
        }


        #endregion
    }
}
