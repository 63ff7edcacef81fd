/*
 * A form control that lets the user pick a reboot setting through a selection command and shows
 * the chosen name in a read-only text box. The command is created lazily by its property getter
 * and reports changes back through RebootSettingChanged. That method copies the chosen ID and name
 * into two dependency properties and then raises OnRebootSettingChanged. The constructor binds the
 * button and text box to this control by property name, and ValidateRebootSetting lets a host flag
 * the field as required.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

using Microsoft.Practices.Unity;

using CyviVia.ManagementSuite.Controls.Extensions;

using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Charts;
using SAM.Client.UI.ViewModel.Support;
using SAM.Client.UI.ViewModel.Services;
using SAM.Client.UI.ViewModel.Services.LDCS;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Views.Controls;
using SAM.Client.UI.Views.Filters;
using SAM.Client.UI.Views.Actions;
using Telerik.Windows.Controls.Data.DragDrop;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    /// <summary>
    /// Interaction logic for SingleRebootSettingSelectorControl.xaml
    /// </summary>
    public partial class SingleRebootSettingSelectorControl : CyviVia.ManagementSuite.Controls.LDUserControl
    {
        /// <summary>
        /// The defaults are 0 for the ID and null for the name, which is what a host sees before
        /// any selection.
        /// </summary>
        public static readonly DependencyProperty RebootSettingIdProperty = DependencyProperty.Register("RebootSettingId", typeof(int), typeof(SingleRebootSettingSelectorControl), new PropertyMetadata(0));
        public static readonly DependencyProperty RebootSettingNameProperty = DependencyProperty.Register("RebootSettingName", typeof(string), typeof(SingleRebootSettingSelectorControl), new PropertyMetadata(null));
        public EventHandler OnRebootSettingChanged;
        public int RebootSettingId { get { return (int)GetValue(RebootSettingIdProperty); } set { SetValue(RebootSettingIdProperty, value); } }
        public string RebootSettingName { get { return (string)GetValue(RebootSettingNameProperty); } set { SetValue(RebootSettingNameProperty, value); } }
        /// <summary>
        /// These strings are binding paths and must match the property names exactly. A mismatch
        /// leaves the button or text box unbound without any compile error.
        /// </summary>
        const string RebootSettingIdPropertyName = "RebootSettingId";
        const string RebootSettingNamePropertyName = "RebootSettingName";
        const string SelectRebootSettingCommandPropertyName = "SelectRebootSettingCommand";
        private SelectRebootSettingCommand selectRebootSettingCommand;
        public SelectRebootSettingCommand SelectRebootSettingCommand
        {
            get
            {
                // The command is created on first read, which the button's Command binding
                // triggers, so the change handler is subscribed once per control.
                if (selectRebootSettingCommand == null)
                {
                    selectRebootSettingCommand = new SelectRebootSettingCommand { UnityContainer = ViewModelLocator.Container };
                    selectRebootSettingCommand.OnSelectedObjectChanged += RebootSettingChanged;
                }

                return selectRebootSettingCommand;
            }
        }

        private void RebootSettingChanged(object sender, EventArgs eventArgs)
        {
            // Reading SelectRebootSettingCommand here returns the cached instance that raised the
            // event. Setting RebootSettingName updates the text box through its binding before
            // host listeners run.
            RebootSettingId = SelectRebootSettingCommand.SelectedObjectIdn;
            RebootSettingName = SelectRebootSettingCommand.SelectedObjectName;
            if (OnRebootSettingChanged != null)
                OnRebootSettingChanged(this, new EventArgs());
        }

        #region Constructors
        public SingleRebootSettingSelectorControl()
        {
            InitializeComponent();

            this.btnRebootSetting.SetBinding(Button.CommandProperty, new Binding(SelectRebootSettingCommandPropertyName) { Source = this });
            this.tbRebootSettingReadOnly.SetBinding(TextBox.TextProperty, new Binding(RebootSettingNamePropertyName) { Source = this });
        }
        #endregion
        public void ValidateRebootSetting(bool valid)
        {
            if (valid)
            {
                this.tbRebootSettingReadOnly.ClearValidationError();
            }
            else
            {
                this.tbRebootSettingReadOnly.SetValidation(StringResources.RebootSettingRequiredError);
                this.tbRebootSettingReadOnly.RaiseValidationError();
            }
        }
    }
}
