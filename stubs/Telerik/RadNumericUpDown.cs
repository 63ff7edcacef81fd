// Stand-in for the Telerik numeric up-down: a text box over a nullable value kept between a minimum and a maximum.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class RadRangeBase : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(RadRangeBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public event EventHandler<RadRangeBaseValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// Minimum and Maximum are plain properties. Changing them does not re-coerce a Value that
        /// is already set, which Telerik's control does.
        /// </summary>
        public double Minimum { get; set; } = double.MinValue;
        public double Maximum { get; set; } = double.MaxValue;

        /// <summary>
        /// Empty is null; a number outside the range is moved to its nearest end.
        /// </summary>
        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            RadRangeBase range = (RadRangeBase)d;
            double? number = (double?)value;
            return number.HasValue ? Math.Min(range.Maximum, Math.Max(range.Minimum, number.Value)) : number;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadRangeBase range = (RadRangeBase)d;
            range.ValueChanged?.Invoke(range, new RadRangeBaseValueChangedEventArgs((double?)e.OldValue, (double?)e.NewValue));
        }
    }

    public class RadNumericUpDown : RadRangeBase
    {
        public RadNumericUpDown()
        {
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBox));
            text.SetBinding(TextBox.TextProperty, new Binding("Value")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay,
                TargetNullValue = string.Empty,
            });
            // The template is a single text box, so there are no up and down buttons and no
            // stepping by arrow keys or mouse wheel, unlike Telerik's control.
            Template = new ControlTemplate(typeof(RadNumericUpDown)) { VisualTree = text };
        }

        /// <summary>
        /// Whole numbers only: the value is rounded.
        /// </summary>
        public bool IsInteger { get; set; }

        public int NumberDecimalDigits { get; set; } = 2;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ValueProperty && Value.HasValue)
            {
                double rounded = Math.Round(Value.Value, IsInteger ? 0 : NumberDecimalDigits);
                if (rounded != Value.Value)
                    Value = rounded;
            }
        }
    }

    public class RadRangeBaseValueChangedEventArgs : RadRoutedEventArgs
    {
        public RadRangeBaseValueChangedEventArgs(double? oldValue, double? newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double? OldValue { get; private set; }
        public double? NewValue { get; private set; }
    }
}
