/*
 * Adds a string dependency property, ValidationToolTipMargin, to a text box so that styles or XAML
 * can set where the validation tool tip appears.
 */
using System.Windows;
using System.Windows.Controls;

namespace SAM.Client.UI.Controls
{
    public class PositionableValidationTextBox : TextBox
    {
        #region private member variables

        /// <summary>
        /// The change callback runs each time the value changes through the dependency property
        /// system.
        /// </summary>
        public static readonly DependencyProperty ValidationToolTipMarginProperty =
            DependencyProperty.Register("ValidationToolTipMargin", typeof(string),
                typeof(PositionableValidationTextBox), new UIPropertyMetadata(TextBoxMarginChangedHandler));
        #endregion private member variables

        #region public properties

        public string ValidationToolTipMargin
        {
            get { return (string)GetValue(ValidationToolTipMarginProperty); }
            set { SetValue(ValidationToolTipMarginProperty, value); }
        }

        #endregion public properties

        #region property event handlers

        /// <summary>
        /// Writes the new value back as its string form, so a non-string value given to the
        /// property is stored as text.
        /// </summary>
        public static void TextBoxMarginChangedHandler(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as PositionableValidationTextBox).ValidationToolTipMargin = e.NewValue.ToString();
        }
        #endregion property event handlers
    }
}
