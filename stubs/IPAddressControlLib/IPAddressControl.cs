// Stand-in for the suite's IP-address edit control: four number fields of 0-255 between dots. Its Text is
// the four fields joined by dots, so an empty control reads "...".
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.WinForms.Control.IPAddressControlLib
{
    /// <summary>
    /// Imitates an IP-address box of four three-digit fields: keys other than digits and control
    /// keys are dropped, a dot after digits or a third digit in the focused field moves to the next
    /// field, a value over 255 becomes 255, and each field change raises the control's TextChanged.
    /// </summary>
    public class IPAddressControl : UserControl
    {
        private readonly TextBox[] _fields = new TextBox[4];
        private bool _readOnly;

        public IPAddressControl()
        {
            Size = new Size(130, 22);
            FlowLayoutPanel row = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Margin = Padding.Empty, Padding = new Padding(1) };
            for (int i = 0; i < _fields.Length; i++)
            {
                if (i > 0)
                    row.Controls.Add(new Label { Text = ".", AutoSize = true, Margin = Padding.Empty });
                TextBox field = new TextBox { BorderStyle = BorderStyle.None, MaxLength = 3, Width = 26, TextAlign = HorizontalAlignment.Center, Margin = Padding.Empty };
                int index = i;
                field.KeyPress += (s, e) => OnFieldKeyPress(index, e);
                field.TextChanged += (s, e) => OnFieldTextChanged(index);
                _fields[i] = field;
                row.Controls.Add(field);
            }
            Controls.Add(row);
            BackColor = SystemColors.Window;
        }

        /// <summary>The address as the four fields joined by dots.</summary>
        public override string Text
        {
            get { return string.Join(".", Array.ConvertAll(_fields, f => f.Text)); }
            set
            {
                string[] parts = (value ?? string.Empty).Split('.');
                for (int i = 0; i < _fields.Length; i++)
                    _fields[i].Text = i < parts.Length ? parts[i].Trim() : string.Empty;
            }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                foreach (TextBox box in _fields)
                    box.ReadOnly = value;
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            foreach (TextBox box in _fields)
                box.BackColor = BackColor;
        }

        private void OnFieldKeyPress(int index, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                // A dot moves on to the next field.
                e.Handled = true;
                if (index < _fields.Length - 1 && _fields[index].Text.Length > 0)
                    _fields[index + 1].Focus();
                return;
            }
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        private void OnFieldTextChanged(int index)
        {
            TextBox field = _fields[index];
            int value;
            if (int.TryParse(field.Text, out value) && value > 255)
                field.Text = "255";
            else if (field.Text.Length == field.MaxLength && field.Focused && index < _fields.Length - 1)
                _fields[index + 1].Focus();
            OnTextChanged(EventArgs.Empty);
        }
    }
}
