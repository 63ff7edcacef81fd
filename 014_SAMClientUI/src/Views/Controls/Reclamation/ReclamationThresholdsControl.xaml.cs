/*
 * Lets the user choose between reclaiming from all computers and limiting reclamation by license
 * counts, and exposes that choice and two thresholds as dependency properties. The constructor
 * binds every child control to those properties in code. LimitReclamation drives both radio
 * buttons, the label colors and whether the two numeric inputs are enabled. The sentence around
 * the inputs comes from one localized string split at its placeholders, so the numeric inputs sit
 * where the placeholders were.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using SAM.Client.UI.Converters;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    public partial class ReclamationThresholdsControl
    {
        /// <summary>
        /// These names are the binding paths used in the constructor, so each must stay equal to
        /// the name its DependencyProperty registers.
        /// </summary>
        public const string LimitReclamationPropertyName = "LimitReclamation";
        public const string AvailableLicensesPropertyName = "AvailableLicenses";
        public const string MaxAvailableLicensesPropertyName = "MaxAvailableLicenses";

        public bool LimitReclamation
        {
            get { return (bool)GetValue(LimitReclamationProperty); }
            set { SetValue(LimitReclamationProperty, value); }
        }

        public int AvailableLicenses
        {
            get { return (int)GetValue(AvailableLicensesProperty); }
            set { SetValue(AvailableLicensesProperty, value); }
        }

        public int MaxAvailableLicenses
        {
            get { return (int)GetValue(MaxAvailableLicensesProperty); }
            set { SetValue(MaxAvailableLicensesProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so a new control starts with the reclaim-from-all option checked and
        /// both threshold inputs disabled.
        /// </summary>
        public static readonly DependencyProperty LimitReclamationProperty = DependencyProperty.Register(
            LimitReclamationPropertyName,
            typeof(bool),
            typeof(ReclamationThresholdsControl),
            new PropertyMetadata(false));

        /// <summary>
        /// The changed callback converts the new value with Convert.ToInt32 and writes it through
        /// the CLR setter of the control that raised the change.
        /// </summary>
        public static readonly DependencyProperty AvailableLicensesProperty = DependencyProperty.Register(
            AvailableLicensesPropertyName,
            typeof(int),
            typeof(ReclamationThresholdsControl),
            new PropertyMetadata(delegate(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
            {
                if (dependencyObject is ReclamationThresholdsControl)
                {
                    (dependencyObject as ReclamationThresholdsControl).AvailableLicenses = Convert.ToInt32(args.NewValue);
                }
            }));

        public static readonly DependencyProperty MaxAvailableLicensesProperty = DependencyProperty.Register(
            MaxAvailableLicensesPropertyName,
            typeof(int),
            typeof(ReclamationThresholdsControl),
            new PropertyMetadata(delegate(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
            {
                if (dependencyObject is ReclamationThresholdsControl)
                {
                    (dependencyObject as ReclamationThresholdsControl).MaxAvailableLicenses = Convert.ToInt32(args.NewValue);
                }
            }));

        public ReclamationThresholdsControl()
        {
            InitializeComponent();

            // Both radio buttons read the same flag, one through BooleanInvertConverter. When
            // LimitReclamation is true, rbLimitReclamation is checked and rbReclaimFromAll is not,
            // and checking either button writes back through its TwoWay binding.
            rbReclaimFromAll.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(LimitReclamationPropertyName) { Source = this, Mode = BindingMode.TwoWay, Converter = new BooleanInvertConverter() });
            rbLimitReclamation.SetBinding(ToggleButton.IsCheckedProperty,
                new Binding(LimitReclamationPropertyName) { Source = this, Mode = BindingMode.TwoWay });
            // The prefix, middle and suffix labels take their foreground from the flag via
            // BoolToFontColorConverter, and each numeric input is enabled only while the flag is
            // true.
            lblAvailableLicensesPrefix.SetBinding(ForegroundProperty,
                new Binding(LimitReclamationPropertyName) { Source = this, Mode = BindingMode.OneWay, Converter = new BoolToFontColorConverter() });
            udAvailableLicensesLessThan.SetBinding(IsEnabledProperty,
                new Binding(LimitReclamationPropertyName) { Source = this, Mode = BindingMode.OneWay });
            // TwoWay, so a value typed into the input updates AvailableLicenses and a value set
            // from outside shows in the input; the same holds for MaxAvailableLicenses below.
            udAvailableLicensesLessThan.SetBinding(Telerik.Windows.Controls.RadRangeBase.ValueProperty,
                new Binding(AvailableLicensesPropertyName) { Source = this, Mode = BindingMode.TwoWay });
            lblAvailableLicensesMiddle.SetBinding(ForegroundProperty,
                new Binding(LimitReclamationPropertyName) { Source = this, Mode = BindingMode.OneWay, Converter = new BoolToFontColorConverter() });
            udReclaimUntilLicensesAvailable.SetBinding(IsEnabledProperty,
                new Binding(LimitReclamationPropertyName) { Source = this, Mode = BindingMode.OneWay });
            udReclaimUntilLicensesAvailable.SetBinding(Telerik.Windows.Controls.RadRangeBase.ValueProperty,
                new Binding(MaxAvailableLicensesPropertyName) { Source = this, Mode = BindingMode.TwoWay });
            lblAvailableLicensesSuffix.SetBinding(ForegroundProperty,
                new Binding(LimitReclamationPropertyName) { Source = this, Mode = BindingMode.OneWay, Converter = new BoolToFontColorConverter() });

            // Splitting at both placeholders yields up to three pieces; a label shaped like "A {0}
            // B {1} C" gives "A ", " B " and " C".
            string[] s = { "{0}", "{1}" };
            string[] parts = StringResources.OnlyRunWhenAvailableLicensesLessThanLabel.Split(s, StringSplitOptions.None);
            lblAvailableLicensesPrefix.Content = parts[0];
            // With fewer than three pieces only the prefix label is set, and the other two keep
            // whatever content the markup gives them.
            if (parts.Length >= 3)
            {
                lblAvailableLicensesMiddle.Content = parts[1];
                lblAvailableLicensesSuffix.Content = parts[2];
            }
        }

        private void RadioButton_Checked_DoNothingOverride(object sender, RoutedEventArgs e)
        {
        }
    }
}
