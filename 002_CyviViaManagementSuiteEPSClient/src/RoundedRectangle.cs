/*
 * Builds a closed GraphicsPath for a rectangle whose chosen corners are rounded and whose other
 * corners are square. The main Create walks the outline clockwise from the top-left, adding either
 * a quarter-circle arc or two straight segments at each corner, with straight edges between the
 * corners. The other overloads only fill in defaults: All corners and a radius of 5.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public abstract class RoundedRectangle
    {
        #region Rounded Corners Flags

        /// <summary>
        /// Flag values are powers of two, so corners combine with bitwise OR; All is 15.
        /// </summary>
        public enum RectangleCorners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = 1 + 2 + 4 + 8
        }

        #endregion

        #region Methods

        public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
        {
            // With x=0, y=0, width=100, height=50 and radius=5, the values are: diameter 10, left
            // (the right edge) 100, bottom 50, xArc2 90, yArc2 40, x2 95, y2 45, x1 5, yArc 5.
            int diameter = radius * 2;
            int left = x + width;
            int bottom = y + height;
            int xArc2 = left - diameter;
            int yArc2 = bottom - diameter;
            int x2 = left - radius;
            int y2 = bottom - radius;
            int x1 = x + radius;
            int yArc = y + radius;
            GraphicsPath gp = new GraphicsPath();
            gp.StartFigure();
            // A corner is rounded only when its own bit is set, so TopLeft | BottomRight rounds
            // those two corners and leaves the others square.
            if (((int) corners & (int) RectangleCorners.TopLeft) == (int) RectangleCorners.TopLeft)
                gp.AddArc(x, y, diameter, diameter, 180, 90);
            else
            {
                // A square corner is traced as two segments that meet at the exact corner point
                // and end where the arc would have ended, so the next edge connects the same way
                // in both cases.
                gp.AddLine(x, yArc, x, y);
                gp.AddLine(x, y, x1, y);
            }
            // In the example, this top edge runs from (5,0) to (95,0), right after a top-left arc
            // whose bounding box is (0,0,10,10) and which starts at 180 degrees.
            gp.AddLine(x1, y, x2, y);
            if (((int) corners & (int) RectangleCorners.TopRight) == (int) RectangleCorners.TopRight)
                gp.AddArc(xArc2, y, diameter, diameter, 270, 90);
            else
            {
                gp.AddLine(x2, y, left, y);
                gp.AddLine(left, y, left, yArc);
            }
            gp.AddLine(left, yArc, left, y2);
            if (((int) corners & (int) RectangleCorners.BottomRight) == (int) RectangleCorners.BottomRight)
                gp.AddArc(xArc2, yArc2, diameter, diameter, 0, 90);
            else
            {
                gp.AddLine(left, y2, left, bottom);
                gp.AddLine(left, bottom, x2, bottom);
            }
            gp.AddLine(x2, bottom, x1, bottom);
            if (((int) corners & (int) RectangleCorners.BottomLeft) == (int) RectangleCorners.BottomLeft)
                gp.AddArc(x, yArc2, diameter, diameter, 90, 90);
            else
            {
                gp.AddLine(x1, bottom, x, bottom);
                gp.AddLine(x, bottom, x, y2);
            }
            gp.AddLine(x, y2, x, yArc);
            // CloseFigure joins the last left-edge segment back to the starting point.
            gp.CloseFigure();
            return gp;
        }

        public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c);
        }

        public static GraphicsPath Create(int x, int y, int width, int height, int radius)
        {
            return Create(x, y, width, height, radius, RectangleCorners.All);
        }

        public static GraphicsPath Create(Rectangle rect, int radius)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        public static GraphicsPath Create(int x, int y, int width, int height)
        {
            return Create(x, y, width, height, 5);
        }

        public static GraphicsPath Create(Rectangle rect)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height);
        }

        #endregion
    }
}
