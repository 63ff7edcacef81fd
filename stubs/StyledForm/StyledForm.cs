// Stand-in for the suite's styled base form: a borderless form that draws its own title bar with close,
// minimize and maximize buttons, can be moved by its title bar and resized by its edges.
using System;
using System.Drawing;
using System.Windows.Forms;
using VIBlend.Utilities;
using VIBlend.WinForms.Controls;

namespace CyviVia.ManagementSuite.StyledForm
{
    public class StyledForm : Form
    {
        /// <summary>Height of the drawn title bar.</summary>
        protected const int CaptionHeight = 30;
        private const int ResizeBorder = 6;
        private const int ButtonWidth = 30;

        protected vButton closeButton;
        protected vButton minimizeButton;
        protected vButton maximizeButton;

        /// <summary>
        /// The title bar strip, which derived designers style; the form draws its caption itself, so the strip only
        /// holds the settings it is given.
        /// </summary>
        protected Panel titleBarPanel = new Panel { Name = "titleBarPanel", Height = CaptionHeight, Dock = DockStyle.Top };

        private bool _fixedSized;
        private bool _allowMaximize = true;
        private VIBLEND_THEME _theme = VIBLEND_THEME.OFFICE2013;
        private Color _titleColor = SystemColors.ActiveCaptionText;

        private Point _dragStart;
        private Size _sizeAtDragStart;
        private Point _locationAtDragStart;
        private enum DragKind { None, Move, Right, Bottom, Corner }
        private DragKind _drag = DragKind.None;

        public StyledForm()
        {
            // The designer code of every derived form applies resources to these buttons and sets their
            // child index, so they exist and are in Controls before the derived constructor runs.
            closeButton = CreateCaptionButton("closeButton", "X");
            minimizeButton = CreateCaptionButton("minimizeButton", "_");
            maximizeButton = CreateCaptionButton("maximizeButton", "□");
            closeButton.Click += (s, e) => Close();
            minimizeButton.Click += (s, e) => WindowState = FormWindowState.Minimized;
            maximizeButton.Click += (s, e) => ToggleMaximized();

            FormBorderStyle = FormBorderStyle.None;
            Padding = new Padding(1, CaptionHeight, 1, 1);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Controls.Add(minimizeButton);
            Controls.Add(maximizeButton);
            Controls.Add(closeButton);
            LayoutCaptionButtons();
        }

        /// <summary>True when the user may not resize the form (no resizing edges, no maximize).</summary>
        public bool FixedSized
        {
            get { return _fixedSized; }
            set { _fixedSized = value; UpdateCaptionButtons(); }
        }

        /// <summary>False lets the form grow on load until all its controls fit.</summary>
        public bool NoResizeOnLoad { get; set; }

        /// <summary>Whether the maximize button is offered.</summary>
        public bool AllowMaximize
        {
            get { return _allowMaximize; }
            set { _allowMaximize = value; UpdateCaptionButtons(); }
        }

        /// <summary>The color of the title text. The suite's forms set it for their title bar; their controls
        /// keep their default text color.</summary>
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { _titleColor = value; Invalidate(); }
        }

        /// <summary>Theme of the title-bar buttons.</summary>
        public VIBLEND_THEME VIBlendTheme
        {
            get { return _theme; }
            set
            {
                _theme = value;
                closeButton.VIBlendTheme = value;
                minimizeButton.VIBlendTheme = value;
                maximizeButton.VIBlendTheme = value;
            }
        }

        private vButton CreateCaptionButton(string name, string glyph)
        {
            vButton button = new vButton();
            button.Name = name;
            button.Text = glyph;
            button.TabStop = false;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Size = new Size(ButtonWidth, CaptionHeight - 4);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            return button;
        }

        private void UpdateCaptionButtons()
        {
            minimizeButton.Visible = MinimizeBox;
            maximizeButton.Visible = MaximizeBox && _allowMaximize && !_fixedSized;
            LayoutCaptionButtons();
        }

        private void LayoutCaptionButtons()
        {
            int x = ClientSize.Width - 2;
            foreach (vButton button in new[] { closeButton, maximizeButton, minimizeButton })
            {
                if (!button.Visible && button != closeButton)
                    continue;
                x -= button.Width;
                button.Location = new Point(x, 2);
            }
        }

        private void ToggleMaximized()
        {
            if (!maximizeButton.Visible)
                return;
            WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        protected override void OnLoad(EventArgs e)
        {
            UpdateCaptionButtons();
            if (!NoResizeOnLoad)
                GrowToFitControls();
            base.OnLoad(e);
        }

        /// <summary>Enlarges the client area so that no control lies outside it, within the screen.</summary>
        private void GrowToFitControls()
        {
            int right = ClientSize.Width, bottom = ClientSize.Height;
            foreach (Control control in Controls)
            {
                // A control anchored to the right or bottom edge moves with that edge, so it cannot be
                // brought inside by growing.
                if (!control.Visible || control.Dock != DockStyle.None || control is vButton)
                    continue;
                if ((control.Anchor & AnchorStyles.Right) == 0)
                    right = Math.Max(right, control.Right + Padding.Right);
                if ((control.Anchor & AnchorStyles.Bottom) == 0)
                    bottom = Math.Max(bottom, control.Bottom + Padding.Bottom);
            }
            Rectangle screen = Screen.FromControl(this).WorkingArea;
            ClientSize = new Size(Math.Min(right, screen.Width), Math.Min(bottom, screen.Height));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutCaptionButtons();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate(new Rectangle(0, 0, ClientSize.Width, CaptionHeight));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, ClientSize.Width, CaptionHeight);
            using (Brush back = new SolidBrush(SystemColors.ActiveCaption))
                e.Graphics.FillRectangle(back, caption);
            TextRenderer.DrawText(e.Graphics, Text, SystemFonts.CaptionFont,
                new Rectangle(8, 0, closeButton.Left - 8, CaptionHeight), _titleColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ActiveBorder, ButtonBorderStyle.Solid);
        }

        private DragKind HitTest(Point p)
        {
            bool resizable = !_fixedSized && WindowState == FormWindowState.Normal;
            bool right = resizable && p.X >= ClientSize.Width - ResizeBorder;
            bool bottom = resizable && p.Y >= ClientSize.Height - ResizeBorder;
            if (right && bottom) return DragKind.Corner;
            if (right) return DragKind.Right;
            if (bottom) return DragKind.Bottom;
            if (p.Y < CaptionHeight && WindowState == FormWindowState.Normal) return DragKind.Move;
            return DragKind.None;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            _drag = HitTest(e.Location);
            _dragStart = PointToScreen(e.Location);
            _sizeAtDragStart = Size;
            _locationAtDragStart = Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_drag == DragKind.None)
            {
                switch (HitTest(e.Location))
                {
                    case DragKind.Corner: Cursor = Cursors.SizeNWSE; break;
                    case DragKind.Right: Cursor = Cursors.SizeWE; break;
                    case DragKind.Bottom: Cursor = Cursors.SizeNS; break;
                    default: Cursor = Cursors.Default; break;
                }
                return;
            }
            Point now = PointToScreen(e.Location);
            int dx = now.X - _dragStart.X, dy = now.Y - _dragStart.Y;
            if (_drag == DragKind.Move)
                Location = new Point(_locationAtDragStart.X + dx, _locationAtDragStart.Y + dy);
            else
                Size = new Size(_drag == DragKind.Bottom ? _sizeAtDragStart.Width : _sizeAtDragStart.Width + dx,
                                _drag == DragKind.Right ? _sizeAtDragStart.Height : _sizeAtDragStart.Height + dy);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _drag = DragKind.None;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Y < CaptionHeight)
                ToggleMaximized();
        }
    }
}
