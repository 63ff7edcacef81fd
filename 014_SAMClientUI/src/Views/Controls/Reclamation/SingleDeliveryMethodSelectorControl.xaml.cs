/*
 * Lets the user pick one delivery method through a command bound to a button, and shows the chosen
 * name in a read-only text box. The command is created lazily. When its selected object changes,
 * the control copies the selected id and name into its dependency properties and then raises
 * OnDeliverMethodChanged. ValidateDeliveryMethod marks or clears a required-field error on the
 * text box.
 */
using System;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Commands;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    public partial class SingleDeliveryMethodSelectorControl
    {
        private const string DeliveryMethodNamePropertyName = "DeliveryMethodName";
        /// <summary>
        /// Starts at zero; within this control only DeliveryMethodChanged updates it.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DeliveryMethodIdProperty = System.Windows.DependencyProperty.Register(
            "DeliveryMethodId",
            typeof(int),
            typeof(SingleDeliveryMethodSelectorControl),
            new System.Windows.PropertyMetadata(0));

        public static readonly System.Windows.DependencyProperty DeliveryMethodNameProperty = System.Windows.DependencyProperty.Register(
            DeliveryMethodNamePropertyName,
            typeof(string),
            typeof(SingleDeliveryMethodSelectorControl),
            new System.Windows.PropertyMetadata(null));

        public int DeliveryMethodId
        {
            get { return (int)GetValue(DeliveryMethodIdProperty); }
            set { SetValue(DeliveryMethodIdProperty, value); }
        }

        public string DeliveryMethodName
        {
            get { return (string)GetValue(DeliveryMethodNameProperty); }
            set { SetValue(DeliveryMethodNameProperty, value); }
        }

        private const string SelectDeliveryMethodCommandPropertyName = "SelectDeliveryMethodCommand";
        private SelectDeliveryMethodCommand selectDeliveryMethodCommand;
        /// <summary>
        /// Created on first read, which the button's command binding triggers. Because the field is
        /// checked before creating it, the handler is subscribed to OnSelectedObjectChanged only
        /// once.
        /// </summary>
        public SelectDeliveryMethodCommand SelectDeliveryMethodCommand
        {
            get
            {
                if (selectDeliveryMethodCommand == null)
                {
                    selectDeliveryMethodCommand = new SelectDeliveryMethodCommand
                    {
                        UnityContainer = ViewModelLocator.Container
                    };
                    selectDeliveryMethodCommand.OnSelectedObjectChanged += DeliveryMethodChanged;
                }

                return selectDeliveryMethodCommand;
            }
        }

        /// <summary>
        /// A public delegate field rather than an event; it fires after both properties have been
        /// updated, so handlers can read the new id and name.
        /// </summary>
        public EventHandler OnDeliverMethodChanged;
        private void DeliveryMethodChanged(object sender, EventArgs eventArgs)
        {
            DeliveryMethodId = SelectDeliveryMethodCommand.SelectedObjectIdn;
            DeliveryMethodName = SelectDeliveryMethodCommand.SelectedObjectName;

            if (OnDeliverMethodChanged != null)
            {
                OnDeliverMethodChanged(this, new EventArgs());
            }
        }

        public SingleDeliveryMethodSelectorControl()
        {
            InitializeComponent();
            btnDeliveryMethod.SetBinding(System.Windows.Controls.Button.CommandProperty, new System.Windows.Data.Binding { Source = this, Path = new System.Windows.PropertyPath(SelectDeliveryMethodCommandPropertyName) });
            // The text box shows DeliveryMethodName and updates as soon as a selection sets it.
            tbDeliveryMethodReadOnly.SetBinding(System.Windows.Controls.TextBox.TextProperty, new System.Windows.Data.Binding { Source = this, Path = new System.Windows.PropertyPath(DeliveryMethodNamePropertyName) });
        }

        /// <summary>
        /// Pass true to clear the error; false sets the required-method message on the text box and
        /// then raises it, in that order.
        /// </summary>
        public void ValidateDeliveryMethod(bool valid)
        {
            if (valid)
            {
                tbDeliveryMethodReadOnly.ClearValidationError();
            }
            else
            {
                tbDeliveryMethodReadOnly.SetValidation(StringResources.DeliveryMethodRequiredError);
                tbDeliveryMethodReadOnly.RaiseValidationError();
            }
        }
    }
}
