using Telerik.Windows.Controls;

namespace SAM.Client.UI.EventHandlers
{
    /// <summary>
    /// Provides event handlers for numeric up down events.
    /// </summary>
    public static class RadNumericUpDownEventHandlers
    {
        /// <summary>
        /// Handles the ValueChanged event of the RadNumericUpDown control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs"/> instance containing the event data.</param>
        public static void RadNumericUpDown_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            // Other senders are ignored.
            if (sender is RadNumericUpDown)
            {
                RadNumericUpDown numericUpDown = sender as RadNumericUpDown;
                // Clearing the box sets the value back to the minimum, so bound code never
                // receives a null value.
                if (!numericUpDown.Value.HasValue)
                {
                    numericUpDown.Value = numericUpDown.Minimum;
                }
            }
        }
    }

    /// <summary>
    /// Defines arguments to an event that is passed a string.
    /// </summary>
    public class StringEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StringEventArgs"/> class.
        /// </summary>
        /// <param name="text">The <see cref="System.String"/>.</param>
        public StringEventArgs(string text)
        {
            // The text is stored as given and may be null or empty.
            TheString = text;
        }

        /// <summary>
        /// Gets or sets the string itself.
        /// </summary>
        /// <value>The string.</value>
        public string TheString { get; set; }
    }
}
