/*
 * Provides a text-box filter whose empty state is shown by italic style. Focus clears italic text,
 * losing focus with no text restores italic, and SetDefaults empties the box in italic. Each text
 * change raises FilterChanged, and each key press pushes the text to an optional two-way binding
 * on a parent property. Return raises SearchRequested.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using SAM.Client.UI.ViewModel.interfaces;

namespace SAM.Client.UI.Controls
{
    public class TextBoxFilter : FilterControlBase
    {
        public TextBoxFilter() : this(null, null) { }

        public TextBoxFilter(PropertyInfo propertyInfo, object parentTarget)
        {
            textBox = new TextBox();
            textBox.GotFocus += TextBoxGotFocus;
            textBox.LostFocus += TextBoxLostFocus;
            textBox.TextChanged += TextBoxTextChanged;
            textBox.KeyDown += TextBoxKeyDown;

            // A binding is made only when both a property and a target are given; the
            // parameterless constructor leaves the box unbound.
            if (propertyInfo != null && parentTarget != null)
            {
                var binding = new Binding("Text")
                    {
                        Source = parentTarget,
                        Mode = BindingMode.TwoWay,
                        Path = new PropertyPath(propertyInfo.Name)
                    };

                textBox.SetBinding(TextBox.TextProperty, binding);
            }

            // Starts in the empty italic default state.
            SetDefaults();
        }

        private TextBox textBox;

        #region Private event handlers

        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            // Italic marks the default state, so the first focus switches to normal style and
            // empties the box; once typing has made the style normal, later focus keeps the text.
            if (textBox.FontStyle == FontStyles.Italic)
            {
                textBox.FontStyle = FontStyles.Normal;
                textBox.Text = string.Empty;
            }
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            if (textBox.Text == string.Empty)
            {
                textBox.FontStyle = FontStyles.Italic;
            }
        }

        public void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Non-empty text restores normal style, but emptying the text does not set italic;
            // only losing focus or SetDefaults does that.
            if (!string.IsNullOrEmpty(textBox.Text))
            {
                textBox.FontStyle = FontStyles.Normal;
            }
            // FilterChanged fires on every text change, including the clears done on focus and by
            // SetDefaults.
            FireFilterChanged(new EventArgs());
        }

        public void TextBoxKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // We have to update the BindingSource explicitly here, which automatically happens when you leave focus on the control.
            // F.e., you use the control as a filter for a [pretty absurd] period of time and don't move off the control itself and then
            // try and click 'Export to Excel'.
            var expr = textBox.GetBindingExpression(TextBox.TextProperty);
            if (expr != null)
            {
                expr.UpdateSource();
            }

            // KeyDown fires before a typed character is applied, so the value pushed above is the
            // text before this key; only Return starts a search.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                FireSearchRequested(new EventArgs());
            }
        }


        #endregion

        #region FilterControlBase Inheritance

        public override void ClearFilters()
        {
            SetDefaults();
        }

        public override bool FilterIsChanged
        {
            // Any non-empty text, even whitespace, counts as an active filter.
            get { return !(string.IsNullOrEmpty(textBox.Text)); }
        }

        public override void SetDefaults()
        {
            textBox.FontStyle = FontStyles.Italic;
            // Clearing raises TextChanged, and so FilterChanged, only when the box held text.
            textBox.Text = string.Empty;
        }

        #endregion

        public override UIElement MainUIElement
        {
            get { return textBox; }
        }

        public string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }
    }
}
