/*
 * Draws the border of one box onto a GDI+ surface from a BoxStyle's per-side width, style and
 * colour. A uniform border is drawn as one rectangle using the left side's settings. Otherwise
 * each side with a positive width and a style other than None is drawn as a line, in the order
 * left, top, right, bottom. Widths are scaled by xMult, and the pen is kept for the next side
 * while colour and width stay the same.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace CyraVex.Rdl.Render
{
    using Engine;
    using Runtime;

    public class Drawing
    {
        public static void DrawBorder(Graphics g, System.Drawing.Rectangle rect, BoxStyle style, double xMult, double yMult)
        {
            BorderWidth width = style.BorderWidth;
            BorderStyle borStyle = style.BorderStyle;
            BorderColor color = style.BorderColor;
            // oldColor and oldWidth track the current pen's colour and width. Any drawn side has a
            // width above 0, so the first drawn side always differs from the initial 0 and creates
            // a pen. Pen is therefore never null when it is reused.
            Color oldColor = Color.Transparent;
            int oldWidth = 0;
            Pen pen = null;

            if (width.Left > 0 && borStyle.Left != Engine.BorderStyle.BorderStyleEnum.None)
            {
                // Uniformity is only checked when the left side is drawable. If the left side has
                // zero width or style None, the sides are drawn one by one even for a uniform
                // style.
                if (style.BorderIsUniform)
                {
                    pen = new Pen(color.Left, (float)(width.Left * xMult));
                    // The border style's integer value is parsed back as a DashStyle, so this
                    // relies on BorderStyleEnum numbering lining up with DashStyle values.
                    pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), ((int)borStyle.Left).ToString());
                    g.DrawRectangle(pen
                            , rect.Left
                            , rect.Top
                            , rect.Width
                            , rect.Height);
                    pen.Dispose();
                    // Returning here skips the four per-side lines below.
                    return;
                }
                else
                {
                    if (color.Left != oldColor || width.Left != oldWidth)
                    {
                        // The assignments inside the call record the new colour and width for
                        // comparison with the later sides.
                        pen = new Pen(oldColor = color.Left, (float)((oldWidth = width.Left) * xMult));
                    }
                    pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), ((int)borStyle.Left).ToString());
                    g.DrawLine(pen
                            , new System.Drawing.Point(rect.Left
                            , rect.Top)
                            , new System.Drawing.Point(rect.Left
                                , rect.Top + rect.Height));
                }
            }


            if (width.Top > 0 && borStyle.Top != Engine.BorderStyle.BorderStyleEnum.None)
            {
                // When the top side matches the previous side in colour and width, that pen is
                // reused and only its dash style changes.
                if (color.Top != oldColor || width.Top != oldWidth)
                {
                    pen = new Pen(oldColor = color.Top, (float)((oldWidth = width.Top) * xMult));
                }
                pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), ((int)borStyle.Top).ToString());
                g.DrawLine(pen
                            , new System.Drawing.Point(rect.Left
                            , rect.Top)
                            , new System.Drawing.Point(rect.Left + rect.Width
                                , rect.Top));
            }


            if (width.Right > 0 && borStyle.Right != Engine.BorderStyle.BorderStyleEnum.None)
            {
                if (color.Right != oldColor || width.Right != oldWidth)
                {
                    pen = new Pen(oldColor = color.Right, (float)((oldWidth = width.Right) * xMult));
                }
                pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), ((int)borStyle.Right).ToString());
                g.DrawLine(pen
                        , new System.Drawing.Point(rect.Left + rect.Width
                        , rect.Top)
                        , new System.Drawing.Point(rect.Left + rect.Width
                            , rect.Top + rect.Height));
            }


            if (width.Bottom > 0 && borStyle.Bottom != Engine.BorderStyle.BorderStyleEnum.None)
            {
                if (color.Bottom != oldColor || width.Bottom != oldWidth)
                {
                    pen = new Pen(oldColor = color.Bottom, (float)((oldWidth = width.Bottom) * xMult));
                }
                pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), ((int)borStyle.Bottom).ToString());
                g.DrawLine(pen
                        , new System.Drawing.Point(rect.Left
                        , rect.Top + rect.Height)
                        , new System.Drawing.Point(rect.Left + rect.Width
                            , rect.Top + rect.Height));
            }
            // Pen is null here only when no side qualified for drawing.
            if (pen != null)
                pen.Dispose();
        }
    }
}
