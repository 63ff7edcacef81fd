// Stand-in for the Telerik masked numeric input: a WPF TextBox whose text is read as a number.
using System.Globalization;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.Primitives
{
    public class RadMaskedNumericInput : TextBox
    {
        /// <summary>
        /// The number typed in the current culture, or null when the text is not a number.
        /// </summary>
        public double? Value
        {
            get
            {
                double value;
                return double.TryParse(Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value) ? value : (double?)null;
            }
            set { Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty; }
        }
    }
}
