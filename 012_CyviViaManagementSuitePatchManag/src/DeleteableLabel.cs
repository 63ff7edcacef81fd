/*
 * Shows a text label with a delete button placed to its right, and sizes the whole control to fit
 * the text. Setting Text measures the string and widens the label. The label's SizeChanged handler
 * then moves the button and resizes the control. Clicking the button asks a TagHolder parent to
 * remove this control.
 */
using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public partial class DeleteableLabel : UserControl
    {
        public DeleteableLabel()
        {
            InitializeComponent();
            // Matching the heights keeps the button aligned with the one-line label.
            buttonDelete.Height = text.Height;
        }

        public DeleteableLabel(string name, bool readOnly)
            : this()
        {
            Text = name;
            if (readOnly)
                MakeReadOnly();
        }

        void MakeReadOnly()
        {
            buttonDelete.Enabled = false;
            buttonDelete.Width = 0;
            // The handler is called directly because the label's size has not changed, so nothing
            // else would shrink the control after the button's width drops to zero.
            text_SizeChanged(null, null);
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                text.Text = value;
                if (null != value)
                {
                    using (System.Drawing.Graphics g = text.CreateGraphics())
                    {
                        // A space on each side pads the text. For example, a measured width of
                        // 57.6 converts to 58, and adding 1 gives 59 pixels.
                        System.Drawing.SizeF size = g.MeasureString(" " + value + " ", text.Font);
                        int width = Convert.ToInt32(size.Width) + 1;
                        text.Width = width;
                    }
                }
            }
        }

        private void text_SizeChanged(object sender, EventArgs e)
        {
            buttonDelete.Left = text.Left + text.Width;
            Width = text.Width + buttonDelete.Width;
            Height = text.Height;
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (null != Parent && Parent is TagHolder)
                ((TagHolder)Parent).DeleteTag(this);
        }
    }
}
