/*
 * Exposes an include flag and a collection of computer groups as dependency properties. The
 * control binds them to its own child controls, so changes made in the UI flow back into these
 * properties. Two radio buttons share the single flag: one is bound directly, the other through
 * BooleanInvertConverter. A group selector is bound two-way to the collection.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using SAM.Client.UI.Converters;
using SAM.Client.UI.ViewModel.DataModels;
using CyviVia.ManagementSuite.Controls;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    /// <summary>
    ///     User control to select computer groups to include/exclude
    /// </summary>
    public partial class ReclamationComputerGroupsControl : LDUserControl
    {
        /// <summary>
        /// Used both to register the dependency properties and as binding paths, which keeps the
        /// two in step.
        /// </summary>
        public const string IncludeComputerGroupsPropertyName = "IncludeComputerGroups";
        public const string ComputerGroupsPropertyName = "ComputerGroups";

        /// <summary>
        /// Defaults to false, so the include radio button starts unchecked until a value is set or
        /// bound.
        /// </summary>
        public static readonly DependencyProperty IncludeComputerGroupsProperty =
            DependencyProperty.Register(IncludeComputerGroupsPropertyName, typeof(bool),
                typeof(ReclamationComputerGroupsControl), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to null, so there is no collection until one is assigned or bound.
        /// </summary>
        public static readonly DependencyProperty ComputerGroupsProperty =
            DependencyProperty.Register(ComputerGroupsPropertyName, typeof(ObservableCollection<SAMComputerGroup>),
                typeof(ReclamationComputerGroupsControl), new PropertyMetadata(null));

        /// <summary>
        /// Whether to include or exclude the specified computer groups
        /// </summary>
        public bool IncludeComputerGroups
        {
            get { return (bool) GetValue(IncludeComputerGroupsProperty); }
            set { SetValue(IncludeComputerGroupsProperty, value); }
        }

        /// <summary>
        /// The list of computer groups to include/exclude
        /// </summary>
        public ObservableCollection<SAMComputerGroup> ComputerGroups
        {
            get { return (ObservableCollection<SAMComputerGroup>) GetValue(ComputerGroupsProperty); }
            set { SetValue(ComputerGroupsProperty, value); }
        }

        /// <summary>
        ///     Public constructor
        /// </summary>
        public ReclamationComputerGroupsControl()
        {
            InitializeComponent();
            ComputerGroupsIncludeRadioButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                new Binding(IncludeComputerGroupsPropertyName)
                {
                    Source = this,
                    Mode = BindingMode.TwoWay
                });
            // Binds the same flag as the include button, so choosing either button writes through
            // TwoWay to the one IncludeComputerGroups value.
            ComputerGroupsExcludeRadioButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                new Binding(IncludeComputerGroupsPropertyName)
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                    Converter = new BooleanInvertConverter(),
                    ConverterParameter = false
                });
            // TwoWay lets a collection set inside SelectComputerGroupsControl replace
            // ComputerGroups here.
            ComputerGroupsSelector.SetBinding(SelectComputerGroupsControl.ComputerGroupsProperty,
                new Binding(ComputerGroupsPropertyName)
                {
                    Source = this,
                    Mode = BindingMode.TwoWay
                });
        }
    }
}
