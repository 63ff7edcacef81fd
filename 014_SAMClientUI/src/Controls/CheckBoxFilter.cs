/*
 * Check box filters are built either from a plain label or from a property found by reflection.
 * Both Checked and Unchecked raise FilterChanged, and a filter counts as changed whenever it is
 * not checked.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using SAM.Client.UI.Attributes;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Controls
{
    /// <summary>
    /// A check box filter, checked by default. Made from a [CheckBoxFilterControl] property it is
    /// labelled with the attribute's resource text and bound two-way to that property.
    /// </summary>
    public class CheckBoxFilter : FilterControlBase
    {
        private readonly CheckBox checkBox;

        public CheckBoxFilter(string label)
        {
            checkBox = new CheckBox { Content = label, IsChecked = true };
            ToolTipService.SetToolTip(checkBox, label);
            checkBox.Checked += CheckBoxChanged;
            checkBox.Unchecked += CheckBoxChanged;
        }

        /// <summary>
        /// With a target, the TwoWay binding replaces the default true with the property's value
        /// and writes user clicks back. Without a target the box stays unbound.
        /// </summary>
        public CheckBoxFilter(PropertyInfo mappedProperty, object parentTarget)
            : this(GetLabel(mappedProperty))
        {
            if (parentTarget != null)
            {
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(mappedProperty.Name) { Source = parentTarget, Mode = BindingMode.TwoWay });
            }
        }

        private static string GetLabel(PropertyInfo mappedProperty)
        {
            var attribute = (SAMFilterControlAttribute)Attribute.GetCustomAttribute(mappedProperty, typeof(SAMFilterControlAttribute));
            // The key is the attribute's ResourceKey, or the property name when the attribute or
            // key is missing. A key with no resource string is shown as it is, so a property
            // ShowAll with neither attribute nor resource is labelled "ShowAll".
            var key = attribute == null || string.IsNullOrEmpty(attribute.ResourceKey) ? mappedProperty.Name : attribute.ResourceKey;
            return StringResources.ResourceManager.GetString(key) ?? key;
        }

        public bool? IsChecked
        {
            get { return checkBox.IsChecked; }
            set { checkBox.IsChecked = value; }
        }

        private void CheckBoxChanged(object sender, RoutedEventArgs e)
        {
            FireFilterChanged(EventArgs.Empty);
        }

        public override bool FilterIsChanged
        {
            // Both unchecked and indeterminate (null) count as changed.
            get { return checkBox.IsChecked != true; }
        }

        public override UIElement MainUIElement
        {
            get { return checkBox; }
        }

        /// <summary>
        /// Clearing means returning to checked.
        /// </summary>
        public override void ClearFilters()
        {
            SetDefaults();
        }

        public override void SetDefaults()
        {
            checkBox.IsChecked = true;
        }
    }

    /// <summary>
    /// A check box standing for one value (an item's id) of a list filter.
    /// </summary>
    public class CheckBoxValueFilter : CheckBoxFilter
    {
        public CheckBoxValueFilter(string displayName, int idn)
            : base(displayName)
        {
            DisplayName = displayName;
            ParameterValue = idn;
        }

        public string DisplayName { get; private set; }

        /// <summary>
        /// Holds the id given at construction; the label is kept as DisplayName.
        /// </summary>
        public int ParameterValue { get; private set; }
    }
}
