/*
 * A flat combo box that paints a rounded border over its native drawing after each paint message.
 * A two-pixel rectangle in the parent's back colour covers the square edge, and a rounded path in
 * BorderColor is drawn on top of it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CyviVia.ManagementSuite.EPS.Client.Controls
{
  internal class RoundedComboBox : ComboBox 
  {
    const int WM_PAINT = 15;
    Color borderColor = Color.Black;

    public RoundedComboBox()
    {
      base.FlatStyle = FlatStyle.Flat;
    }

    /// <summary>
    /// Hides the base FlatStyle behind its own auto property, so writes never reach the base
    /// control, which stays Flat from the constructor.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new FlatStyle FlatStyle { get; set; }

    [Description("BorderColor")]
    [Category("Appearance")]
    public Color BorderColor
    {
      get { return this.borderColor; }
      // Invalidate leads to a new paint message, so the border is redrawn in the new colour.
      set { this.borderColor = value; Invalidate(); }
    }

    protected override void WndProc(ref Message m)
    {
      // The native paint runs first so the custom border is drawn over it instead of being painted
      // over.
      base.WndProc(ref m);
      if (m.Msg == WM_PAINT)
      {
        using (Graphics g0 = CreateGraphics())
        using (Pen backPen = new Pen(Parent.BackColor, 2))
        using (Pen borderPen = new Pen(BorderColor))
        {
          g0.SmoothingMode = SmoothingMode.AntiAlias;
          g0.DrawRectangle(backPen, 0, 0, Width - 1, Height - 1);
          // draw your own borders
          using (GraphicsPath gp = RoundedRectangle.Create(0, 0, Width - 1, Height - 1))
          {
            g0.DrawPath(borderPen, gp);
          }
        }
      }
    }
  }
}
