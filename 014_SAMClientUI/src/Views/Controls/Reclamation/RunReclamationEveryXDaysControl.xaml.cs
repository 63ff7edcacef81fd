/*
 * Shows a run-every-N-days setting whose day count lives in the DaysBetweenReclamations dependency
 * property, bound TwoWay to the numeric input, with the text around the input split from a
 * localized label.
 */
using System;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    public partial class RunReclamationEveryXDaysControl
    {
        private const string DaysBetweenReclamationsPropertyName = "DaysBetweenReclamations";
        public int DaysBetweenReclamations
        {
            get { return (int)GetValue(DaysBetweenReclamationsProperty); }
            set { SetValue(DaysBetweenReclamationsProperty, value); }
        }

        /// <summary>
        /// Defaults to zero until a consumer sets or binds it.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DaysBetweenReclamationsProperty = System.Windows.DependencyProperty.Register(
            DaysBetweenReclamationsPropertyName,
            typeof(int),
            typeof(RunReclamationEveryXDaysControl),
            new System.Windows.PropertyMetadata(0));

        public RunReclamationEveryXDaysControl()
        {
            InitializeComponent();
            SetupText();
            udReclamationDays.SetBinding(Telerik.Windows.Controls.RadRangeBase.ValueProperty,
                new System.Windows.Data.Binding { Source = this, Path = new System.Windows.PropertyPath(DaysBetweenReclamationsPropertyName), Mode = System.Windows.Data.BindingMode.TwoWay });
        }

        private void SetupText()
        {
            // Splits at the single placeholder, so "A {0} B" gives "A " and " B"; without a
            // placeholder only the prefix label is set.
            string[] parts = StringResources.RunReclamationEveryLabel.Split(new[] { "{0}" }, StringSplitOptions.None);
            tbReclamationDaysPrefix.Content = parts[0];
            if (parts.Length >= 2)
            {
                tbReclamationDaysSuffix.Content = parts[1];
            }
        }
    }
}
