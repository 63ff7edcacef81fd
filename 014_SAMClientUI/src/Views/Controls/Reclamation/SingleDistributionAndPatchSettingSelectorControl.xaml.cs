/*
 * Lets the user pick one distribution and patch setting through a command bound to a button, and
 * shows the chosen name in a read-only text box. The command is built on first access with the
 * shared Unity container. Whenever its selected object changes, the control copies the selected id
 * and name into its two dependency properties and then raises
 * OnDistributionAndPatchSettingChanged. ValidateDistributionAndPatchSettings marks or clears a
 * required-field error on the text box.
 */
using System;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    public partial class SingleDistributionAndPatchSettingSelectorControl
    {
        /// <summary>
        /// These names are used both to register the properties and as binding paths, so they must
        /// stay equal for the text box binding to find the name.
        /// </summary>
        private const string DistributionAndPatchSettingIdPropertyName = "DistributionAndPatchSettingId";
        private const string DistributionAndPatchSettingNamePropertyName = "DistributionAndPatchSettingName";
        /// <summary>
        /// Starts at zero and, within this control, changes only when a selection is made.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DistributionAndPatchSettingIdProperty = System.Windows.DependencyProperty.Register(
            DistributionAndPatchSettingIdPropertyName,
            typeof(int),
            typeof(SingleDistributionAndPatchSettingSelectorControl),
            new System.Windows.PropertyMetadata(0));

        public static readonly System.Windows.DependencyProperty DistributionAndPatchSettingNameProperty = System.Windows.DependencyProperty.Register(
            DistributionAndPatchSettingNamePropertyName,
            typeof(string),
            typeof(SingleDistributionAndPatchSettingSelectorControl),
            new System.Windows.PropertyMetadata(null));

        public int DistributionAndPatchSettingId
        {
            get { return (int)GetValue(DistributionAndPatchSettingIdProperty); }
            set { SetValue(DistributionAndPatchSettingIdProperty, value); }
        }

        public string DistributionAndPatchSettingName
        {
            get { return (string)GetValue(DistributionAndPatchSettingNameProperty); }
            set { SetValue(DistributionAndPatchSettingNameProperty, value); }
        }

        private const string SelectDistributionAndPatchSettingCommandPropertyName = "SelectDistributionAndPatchSettingCommand";
        private SelectDistributionAndPatchSettingCommand selectDistributionAndPatchSettingCommand;
        /// <summary>
        /// Created on first read, which the button's command binding triggers. The null check
        /// ensures the change handler is attached only once, however often the property is read.
        /// </summary>
        public SelectDistributionAndPatchSettingCommand SelectDistributionAndPatchSettingCommand
        {
            get
            {
                if (selectDistributionAndPatchSettingCommand == null)
                {
                    selectDistributionAndPatchSettingCommand = new SelectDistributionAndPatchSettingCommand
                    {
                        UnityContainer = ViewModelLocator.Container
                    };
                    selectDistributionAndPatchSettingCommand.OnSelectedObjectChanged += DistributionAndPatchSettingChanged;
                }

                return selectDistributionAndPatchSettingCommand;
            }
        }

        /// <summary>
        /// A public delegate field rather than an event; it is invoked after both id and name are
        /// updated, so a handler sees the new values.
        /// </summary>
        public EventHandler OnDistributionAndPatchSettingChanged;
        private void DistributionAndPatchSettingChanged(object sender, EventArgs eventArgs)
        {
            // Reads the selection back through the property getter, which returns the
            // already-created command that raised this change.
            DistributionAndPatchSettingId = SelectDistributionAndPatchSettingCommand.SelectedObjectIdn;
            DistributionAndPatchSettingName = SelectDistributionAndPatchSettingCommand.SelectedObjectName;

            if (OnDistributionAndPatchSettingChanged != null)
            {
                OnDistributionAndPatchSettingChanged(this, new EventArgs());
            }
        }

        public SingleDistributionAndPatchSettingSelectorControl()
        {
            InitializeComponent();
            // The button binds to the command property by name, and this is the path that first
            // creates the command.
            btnDistributionAndPatchSetting.SetBinding(System.Windows.Controls.Button.CommandProperty, new System.Windows.Data.Binding { Source = this, Path = new System.Windows.PropertyPath(SelectDistributionAndPatchSettingCommandPropertyName) });
            tbDistributionAndPatchSettingReadOnly.SetBinding(System.Windows.Controls.TextBox.TextProperty, new System.Windows.Data.Binding { Source = this, Path = new System.Windows.PropertyPath(DistributionAndPatchSettingNamePropertyName) });
        }

        /// <summary>
        /// Pass true to clear the error; false sets the required-setting message on the text box
        /// and then raises it, in that order.
        /// </summary>
        public void ValidateDistributionAndPatchSettings(bool valid)
        {
            if (valid)
            {
                tbDistributionAndPatchSettingReadOnly.ClearValidationError();
            }
            else
            {
                tbDistributionAndPatchSettingReadOnly.SetValidation(StringResources.DistributionAndPatchSettingRequiredError);
                tbDistributionAndPatchSettingReadOnly.RaiseValidationError();
            }
        }
    }
}
