/*
 * Holds the chosen policy task's id and name as dependency properties. A command, created on first
 * access, carries out the selection and reports back through its OnPolicyTaskChanged event.
 * PolicyTaskChanged then copies the id and name into this control and raises OnPolicyIdnChanged.
 * The clear button resets both values and raises the same event. The constructor binds a read-only
 * text box to the name and the select button's Command to the command property, which creates the
 * command when that binding reads it.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Microsoft.Practices.Unity;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.Commands;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    /// <summary>
    ///     User control to select Policy Task
    /// </summary>
    public partial class PolicyTaskControl : LDUserControl
    {
        /// <summary>
        /// Raised when the Policy Task is selected/cleared
        /// </summary>
        public EventHandler OnPolicyIdnChanged;
        /// <summary>
        /// Defaults to 0, the same value the clear button writes when no task is chosen.
        /// </summary>
        public static readonly DependencyProperty PolicyTaskIdnProperty =
            DependencyProperty.Register("PolicyTaskIdn", typeof(int), typeof(PolicyTaskControl),
                new PropertyMetadata(0));

        public static readonly DependencyProperty PolicyTaskNameProperty =
            DependencyProperty.Register("PolicyTaskName", typeof(string), typeof(PolicyTaskControl),
                new PropertyMetadata(null));

        /// <summary>
        /// These strings are binding paths, so each must match its registered or CLR property name
        /// exactly.
        /// </summary>
        private const string PolicyTaskIdnPropertyName = "PolicyTaskIdn";
        private const string PolicyTaskNamePropertyName = "PolicyTaskName";
        private const string SelectPolicyTaskCommandPropertyName = "SelectPolicyTaskCommand";
        private SelectPolicyTaskCommand selectPolicyTaskCommand;

        /// <summary>
        /// The index of the selected Policy Task
        /// </summary>
        public int PolicyTaskIdn
        {
            get { return (int)GetValue(PolicyTaskIdnProperty); }
            set { SetValue(PolicyTaskIdnProperty, value); }
        }

        /// <summary>
        /// The name of the selected Policy Task
        /// </summary>
        public string PolicyTaskName
        {
            get { return (string)GetValue(PolicyTaskNameProperty); }
            set { SetValue(PolicyTaskNameProperty, value); }
        }

        /// <summary>
        /// The command to select the Policy Task
        /// </summary>
        public SelectPolicyTaskCommand SelectPolicyTaskCommand
        {
            get
            {
                // Lazy creation means the handler is attached once, only when the command is first
                // built. Later reads return the same instance.
                if (selectPolicyTaskCommand == null)
                {
                    selectPolicyTaskCommand = new SelectPolicyTaskCommand 
                    { 
                        UnityContainer = ViewModelLocator.Container
                    };
                    selectPolicyTaskCommand.OnPolicyTaskChanged += PolicyTaskChanged;
                }
                return selectPolicyTaskCommand;
            }
        }
        private void PolicyTaskChanged(object sender, EventArgs eventArgs)
        {
            // Reading through the property gets the cached command whose event just fired.
            PolicyTaskIdn = SelectPolicyTaskCommand.PolicyTaskIdn;
            PolicyTaskName = SelectPolicyTaskCommand.PolicyTaskName;
            // Both properties are set before listeners are told, so handlers see a consistent id
            // and name. The null-conditional call allows no subscribers.
            OnPolicyIdnChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        ///     Public constructor
        /// </summary>
        public PolicyTaskControl()
        {
            InitializeComponent();
            // Source is this control, so the text tracks PolicyTaskName regardless of DataContext.
            tbPolicyTaskReadOnly.SetBinding(System.Windows.Controls.TextBox.TextProperty,
                new Binding(PolicyTaskNamePropertyName) { Source = this }
            );
            btnPolicyTask.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty,
                new Binding(SelectPolicyTaskCommandPropertyName) { Source = this }
            );
        }

        private void BtnClearPolicyTask_OnClick(object sender, RoutedEventArgs e)
        {
            // Mirrors PolicyTaskChanged with the empty values 0 and null, so listeners handle a
            // clear through the same event.
            PolicyTaskIdn = 0;
            PolicyTaskName = null;
            OnPolicyIdnChanged?.Invoke(this, new EventArgs());
        }
    }
}
