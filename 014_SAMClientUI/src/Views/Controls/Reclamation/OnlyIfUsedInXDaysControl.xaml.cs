/*
 * Stores a day count in a dependency property and binds it two-way to a numeric range control. It
 * also splits a resource label around its "{0}" placeholder, so the number appears between a
 * prefix and a suffix text.
 */
using System.Windows;
using System.Windows.Data;
using CyviVia.ManagementSuite.Controls;
using Telerik.Windows.Controls;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Views.Controls.Reclamation
{
    /// <summary>
    ///     User control to configure the number of days within which a product must have been used
    /// </summary>
    public partial class OnlyIfUsedInXDaysControl : LDUserControl
    {
        public static readonly DependencyProperty NumberOfDaysSinceUsedProperty =
            DependencyProperty.Register("NumberOfDaysSinceUsed", typeof (int), typeof (OnlyIfUsedInXDaysControl),
                new PropertyMetadata(0));

        /// <summary>
        /// Must match the name registered above, because the binding in the constructor resolves
        /// its path by this string.
        /// </summary>
        private const string NumberOfDaysSinceUsedPropertyName = "NumberOfDaysSinceUsed";

        public int NumberOfDaysSinceUsed
        {
            get { return (int) GetValue(NumberOfDaysSinceUsedProperty); }
            set { SetValue(NumberOfDaysSinceUsedProperty, value); }
        }
        
        /// <summary>
        ///     Public constructor
        /// </summary>
        public OnlyIfUsedInXDaysControl()
        {
            InitializeComponent();
            SetupText();
            // Setting Source to this ties the up-down control to the control's own property,
            // whatever the DataContext is. TwoWay lets user edits update NumberOfDaysSinceUsed.
            udDaysSinceUsed.SetBinding(RadRangeBase.ValueProperty,
                new Binding
                {
                    Source = this,
                    Path = new PropertyPath(NumberOfDaysSinceUsedPropertyName),
                    Mode = BindingMode.TwoWay
                });

        }

        private void SetupText()
        {
            // A label of the form "A {0} B" splits into "A " and " B". A label without "{0}"
            // yields a single part.
            var labelParts = StringResources.OnlyReclaimIfProductNotUsedInLabel.Split(new []{ "{0}" }, System.StringSplitOptions.None);

            tbReclaimNotUsedInPrefix.Content = labelParts[0];

            // Without a placeholder, only the prefix is set and the suffix keeps whatever the
            // markup gave it.
            if (labelParts.Length >= 2)
            {
                tbReclaimNotUsedInSuffix.Content = labelParts[1];
            }
        }
    }
}
