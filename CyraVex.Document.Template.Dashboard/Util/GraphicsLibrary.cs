/*
 * Static helpers that paint dashboard pieces onto a MetaGraphics surface: bordered and tiled
 * backgrounds, drop-down arrows, imitation scroll bars, status glyphs, progress bars and table
 * cells. Most methods take a target rectangle plus colors, do nothing for empty colors or
 * rectangles with no area, and dispose the pens and brushes they create. The public DrawCell
 * overloads all feed one private DrawCell. It fills and outlines the cell, clips to it, then draws
 * an image, a drop-down arrow, an optional sign box and finally text through DrawString.
 * DrawCellStatus repeats DrawStatus glyphs, and DrawCellProgress labels its bar through
 * DrawString. Methods that change the clip, smoothing mode or transform put them back before
 * returning.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using CyraVex.Document.Template.Dashboard.Item.Table;
using CyraVex.Document.Template.Dashboard.UI;
using CyraVex.Rendering;

namespace CyraVex.Document.Template.Dashboard.Util
{
    /// <summary>
    /// Holds only static methods and keeps no state, so calls may come in any order.
    /// </summary>
    public class GraphicsLibrary
    {
        /// <summary>
        /// Wraps the plain Graphics in WindowsGraphics so screen painting shares the MetaGraphics
        /// code path; the integer Rectangle converts implicitly to RectangleF.
        /// </summary>
        public static void DrawStyle(System.Drawing.Graphics g, Rectangle r, Color backColor, Image backImage, Color borderColor, Enums.Web.BorderStyle borderStyle, int borderWidth)
        {
            DrawStyle(new WindowsGraphics(g), r, backColor, backImage, borderColor, borderStyle, borderWidth);
        }

        /// <summary>
        /// Paints in three passes: border, then background fill over all of r, then tiled image.
        /// Because the fill comes after the border, a non-empty backColor paints over whatever part
        /// of a wide border pen falls inside r.
        /// </summary>
        public static void DrawStyle(CyraVex.Rendering.MetaGraphics g, RectangleF r, Color backColor, Image backImage, Color borderColor, Enums.Web.BorderStyle borderStyle, int borderWidth)
        {
            // An empty border color, a NotSet style or a zero width skips only the border; the
            // background and image are still painted.
            if (!borderColor.IsEmpty && borderStyle != Enums.Web.BorderStyle.NotSet && borderWidth != 0)
            {
                // && binds tighter than ||, so this reads Solid || (Double && width < 3). A double
                // border 1 or 2 pixels wide is too thin to split and is drawn as one solid line.
                // Styles not handled by these three branches draw no border.
                if (borderStyle == Enums.Web.BorderStyle.Solid || borderStyle == Enums.Web.BorderStyle.Double && borderWidth < 3)
                {
                    using (Pen p = new Pen(borderColor, borderWidth))
                    {
                        p.DashStyle = DashStyle.Solid;
                        // Width and height are reduced by one because DrawRectangle strokes a
                        // shape one pixel wider and taller than its size; this keeps the right and
                        // bottom edges inside r.
                        g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
                    }
                }
                else if (borderStyle == Enums.Web.BorderStyle.Dotted)
                {
                    using (Pen p = new Pen(borderColor, borderWidth))
                    {
                        p.DashStyle = DashStyle.Dot;
                        g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
                    }
                }
                else if (borderStyle == Enums.Web.BorderStyle.Double)
                {
                    // A double border splits borderWidth into a line thickness w1 and an outward
                    // offset w2 for the outer rectangle.
                    int w1 = 0;
                    int w2 = 0;

                    // The remainder decides which part gets the extra pixel. Width 7 gives m=1,
                    // w1=2, w2=3; width 8 gives m=2, w1=3, w2=2; width 9 gives w1=w2=3.
                    int m = borderWidth % 3;
                    switch (m)
                    {
                        case 0:
                            w1 = borderWidth / 3;
                            w2 = borderWidth / 3;
                            break;
                        case 1:
                            w1 = borderWidth / 3;
                            w2 = borderWidth / 3 + 1;
                            break;
                        case 2:
                            w1 = borderWidth / 3 + 1;
                            w2 = borderWidth / 3;
                            break;
                    }

                    // Math.Max keeps the pen at least one pixel wide even when w1 comes out as
                    // zero.
                    using (Pen p = new Pen(borderColor, Math.Max(1, w1)))
                    {
                        p.DashStyle = DashStyle.Solid;

                        // Traced with r=(10,10,100,50) and width 7 (w1=2, w2=3): the outer
                        // rectangle is (7,7,105,55) and the inner one at 70 is (12,12,95,45).
                        g.DrawRectangle(p, r.X - w2, r.Y - w2, r.Width + w1 + w2, r.Height + w1 + w2);

                        if (w1 != 0)
                        {
                            g.DrawRectangle(p, r.X + w1, r.Y + w1, r.Width - w1 - w2, r.Height - w1 - w2);
                        }
                    }
                }
            }

            // Unlike the border, the fill uses r unadjusted, because FillRectangle covers exactly
            // its size.
            if (!backColor.IsEmpty)
            {
                using (Brush b = new SolidBrush(backColor))
                {
                    g.FillRectangle(b, r);
                }
            }

            if (backImage != null)
            {
                // Tiling starts half the border width in from the corner. borderWidth / 2 is
                // integer division done before the float conversion, so width 5 starts at 2. Tiles
                // are whole images and nothing here clips them, so the last row and column can
                // extend past r.
                for (float x = borderWidth / 2; x < r.Width; x += backImage.Width)
                {
                    for (float y = borderWidth / 2; y < r.Height; y += backImage.Height)
                    {
                        g.DrawImage(backImage, r.X + x, r.Y + y);
                    }
                }
            }
        }

        /// <summary>
        /// Fills r with backColor; an empty color draws nothing.
        /// </summary>
        public static void DrawBack(Rendering.MetaGraphics g, Rectangle r, Color backColor)
        {
            if (!backColor.IsEmpty)
            {
                using (Brush b = new SolidBrush(backColor))
                {
                    g.FillRectangle(b, r);
                }
            }
        }

        /// <summary>
        /// Tiles the image from r's top-left corner with no border offset, unlike DrawStyle; a null
        /// image draws nothing and the last tiles may run past r.
        /// </summary>
        public static void DrawBack(Rendering.MetaGraphics g, Rectangle r, Image backImage)
        {
            if (backImage != null)
            {
                for (int x = 0; x < r.Width; x += backImage.Width)
                {
                    for (int y = 0; y < r.Height; y += backImage.Height)
                    {
                        g.DrawImage(backImage, r.X + x, r.Y + y);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the shared black pen, so nothing needs disposing; the -1 keeps the one-pixel
        /// outline inside r.
        /// </summary>
        public static void DrawBox(Rendering.MetaGraphics g, Rectangle r)
        {
            g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width - 1, r.Height - 1);
        }

        /// <summary>
        /// Draws a gray down-pointing triangle, 7 wide and 4 tall, whose centre sits 11 pixels left
        /// of r's right edge and whose tip is 2 pixels below r's middle. For r=(0,0,100,20) the
        /// points are (89,12), (85.5,8) and (92.5,8). Rectangles 11 pixels wide or less, or 4 high
        /// or less, get no arrow; the 17-pixel width cut in DrawCell and DrawString reserves room
        /// for it.
        /// </summary>
        public static void DrawDropDown(MetaGraphics g, Rectangle r)
        {
            if (r.Width > 7 + 4 && r.Height > 4)
            {
                int x = r.Right - 7 - 4;
                int y = r.Y + r.Height / 2 + 2;

                g.FillPolygon(Brushes.Gray, new PointF[]
                {
                    new PointF(x, y),
                    new PointF(x - 3.5f, y - 4),
                    new PointF(x + 3.5f, y - 4)
                });
            }
        }

        /// <summary>
        /// Paints a horizontal scroll bar: a light gradient track, a left and a right arrow, and a
        /// thumb whose position along the track is the fraction f.
        /// </summary>
        public static void DrawHorizontalScroll(MetaGraphics g, Rectangle r, float f)
        {
            if (r.Width > 0 && r.Height > 0)
            {
                using (Brush b = new LinearGradientBrush(r, Color.FromArgb(227, 227, 227), Color.FromArgb(242, 242, 242), LinearGradientMode.Vertical))
                {
                    g.FillRectangle(b, r);
                }

                // Arrows need more than 7 pixels each way; their points sit between 7 and about 11
                // pixels in from each end, vertically centred.
                if (r.Width > 7 && r.Height > 7)
                {
                    int x = r.X + 7;
                    int y = r.Y + r.Height / 2;

                    g.FillPolygon(Brushes.Gray, new PointF[]
                        {
                            new PointF(x + 0.5f, y),
                            new PointF(x + 4.5f, y - 3.5f),
                            new PointF(x + 4.5f, y + 3.5f)
                        });

                    x = r.Right - 7;

                    g.FillPolygon(Brushes.Gray, new PointF[]
                    {
                        new PointF(x, y),
                        new PointF(x - 4, y - 3.5f),
                        new PointF(x - 4, y + 3.5f)
                    });
                }

                // The thumb leaves 18 pixels at each end for the arrows, is a quarter of the
                // remaining track wide, and f moves it across the rest. With Width 200: track 164,
                // thumb 41, travel 123, so f=0.5 puts its left edge at X+18+61. Height is one less
                // than r so the outline at 186, drawn one pixel taller, ends on r's last row.
                Rectangle range = new Rectangle(
                    r.X + 18 + (int)((r.Width - 36 - (r.Width - 36) / 4) * f),
                    r.Y,
                    (r.Width - 36) / 4,
                    r.Height - 1);
                // Intersect clips the thumb to r, for example when f lies outside 0 to 1.
                range.Intersect(r);

                // The gradient is laid out over all of r rather than over the thumb, so the thumb
                // picks up the part of the gradient at its position.
                using (Brush b = new LinearGradientBrush(r, Color.FromArgb(245, 245, 245), Color.FromArgb(192, 192, 192), LinearGradientMode.Vertical))
                {
                    g.FillRectangle(b, range);
                }
                using (Pen p = new Pen(Color.FromArgb(151, 151, 151)))
                {
                    g.DrawRectangle(p, range);
                }
            }
        }

        /// <summary>
        /// Vertical twin of DrawHorizontalScroll: the same 18-pixel end margins and quarter-length
        /// thumb, laid out along the height, with up and down arrows. The track gradient runs
        /// horizontally and the thumb gradient diagonally.
        /// </summary>
        public static void DrawVerticalScroll(MetaGraphics g, Rectangle r, float f)
        {
            if (r.Width > 0 && r.Height > 0)
            {
                using (Brush b = new LinearGradientBrush(r, Color.FromArgb(227, 227, 227), Color.FromArgb(242, 242, 242), LinearGradientMode.Horizontal))
                {
                    g.FillRectangle(b, r);
                }

                if (r.Width > 7 && r.Height > 7)
                {
                    int x = r.X + r.Width / 2;
                    int y = r.Y + 7;

                    g.FillPolygon(Brushes.Gray, new PointF[]
                        {
                            new PointF(x, y + 0.5f),
                            new PointF(x - 3.5f, y + 4.5f),
                            new PointF(x + 3.5f, y + 4.5f)
                        });

                    y = r.Bottom - 7;

                    g.FillPolygon(Brushes.Gray, new PointF[]
                    {
                        new PointF(x, y),
                        new PointF(x - 3.5f, y - 4),
                        new PointF(x + 3.5f, y - 4)
                    });
                }

                Rectangle range = new Rectangle(
                    r.X,
                    r.Y + 18 + (int)((r.Height - 36 - (r.Height - 36) / 4) * f),
                    r.Width - 1,
                    (r.Height - 36) / 4);
                range.Intersect(r);

                using (Brush b = new LinearGradientBrush(r, Color.FromArgb(245, 245, 245), Color.FromArgb(192, 192, 192), LinearGradientMode.ForwardDiagonal))
                {
                    g.FillRectangle(b, range);
                }
                using (Pen p = new Pen(Color.FromArgb(151, 151, 151)))
                {
                    g.DrawRectangle(p, range);
                }
            }
        }

        /// <summary>
        /// Fills the corner square where the two scroll bars meet. Unlike them it does not check
        /// the size, and a LinearGradientBrush built on a rectangle with zero width or height
        /// throws, so callers must pass a non-empty r.
        /// </summary>
        public static void DrawScrollGap(MetaGraphics g, Rectangle r)
        {
            using (Brush b = new LinearGradientBrush(r, Color.FromArgb(227, 227, 227), Color.FromArgb(242, 242, 242), LinearGradientMode.Horizontal))
            {
                g.FillRectangle(b, r);
            }
        }

        /// <summary>
        /// Draws a vector status glyph centred in r. Shapes are defined in a small coordinate space
        /// around the origin, roughly -7 to 7, and 18 units are scaled to 70% of r's size minus
        /// one. For a 25x25 cell the scale is 24*0.7/18 ≈ 0.93, so the 12-unit circle is about 11
        /// pixels across.
        /// </summary>
        public static void DrawStatus(MetaGraphics g, Rectangle r, Enums.Item.StatusShape shape, Color color)
        {
            if (!color.IsEmpty)
            {
                // The smoothing mode is kept here and put back explicitly at the end, in addition
                // to the Save/Restore pair that brackets the translate, scale and rotate calls.
                SmoothingMode sm = g.SmoothingMode;

                g.Save();

                g.SmoothingMode = SmoothingMode.HighQuality;

                Pen p = new Pen(color, 2f);
                Brush b = new SolidBrush(color);

                // Centres the origin on r using Width-1 and Height-1, so a 21x21 cell at (0,0)
                // gets its origin at (10,10).
                float tx = r.X + (r.Width - 1) * 0.5f;
                float ty = r.Y + (r.Height - 1) * 0.5f;

                g.TranslateTransform(tx, ty);

                float sx = (r.Width - 1) * 0.7f / 18f;
                float sy = (r.Height - 1) * 0.7f / 18f;

                // A cell one pixel wide or high gives a zero factor; scaling is then skipped and
                // the shape is drawn at its unscaled design size.
                if (sx != 0 && sy != 0)
                {
                    g.ScaleTransform(sx, sy);
                }

                switch (shape)
                {
                    case Enums.Item.StatusShape.Circle:
                        g.FillEllipse(b, new Rectangle(-6, -6, 12, 12));
                        break;
                    case Enums.Item.StatusShape.ArrowUp:
                    case Enums.Item.StatusShape.ArrowDown:
                    case Enums.Item.StatusShape.ArrowLeft:
                    case Enums.Item.StatusShape.ArrowRight:
                        // Every arrow is drawn pointing up, a shaft from (0,-6) to (0,6) with two
                        // head strokes meeting at the top, after a rotation taken from
                        // GetSignShapeRotation. With y pointing down, positive angles turn
                        // clockwise, so 90 points the arrow right.
                        g.RotateTransform(GetSignShapeRotation(shape));
                        g.DrawLine(p, 0, -6, 0, 6);
                        g.DrawLine(p, 0, -6, 6, 0);
                        g.DrawLine(p, 0, -6, -6, 0);
                        break;
                    case Enums.Item.StatusShape.Rectangle:
                        g.FillRectangle(b, new Rectangle(-6, -6, 12, 12));
                        break;
                    case Enums.Item.StatusShape.Triangle:
                        {
                            // The Point values convert implicitly to PointF; the repeated first
                            // point closes the outline explicitly.
                            PointF[] points =
                            {
                                new Point(0, -6),
                                new Point(-6, 6),
                                new Point(6, 6),
                                new Point(0, -6)
                            };

                            g.FillPolygon(b, points);
                        }
                        break;
                    case Enums.Item.StatusShape.Star:
                        {
                            // Ten points alternate between outer tips and inner corners, starting
                            // from the top tip.
                            PointF[] points =
                            {
                                new PointF(0, -6.75f),
                                new PointF(1.683855f, -1.567627f),
                                new PointF(7.132924f, -1.567627f),
                                new PointF(2.724535f, 1.635255f),
                                new PointF(4.408389f, 6.817627f),
                                new PointF(0, 3.614745f),
                                new PointF(-4.408389f, 6.817627f),
                                new PointF(-2.724535f, 1.635255f),
                                new PointF(-7.132924f, -1.567627f),
                                new PointF(-1.683855f, -1.567627f)
                            };

                            g.FillPolygon(b, points);
                        }
                        break;
                }

                // A shape value that matches no case draws nothing, but the transform and
                // smoothing mode are still put back.
                g.Restore();

                p.Dispose();
                b.Dispose();

                g.SmoothingMode = sm;
            }
        }

        /// <summary>
        /// Returns the clockwise rotation in degrees that turns the upward-drawn arrow to the
        /// requested direction; ArrowUp and every non-arrow shape get 0.
        /// </summary>
        private static float GetSignShapeRotation(Enums.Item.StatusShape shape)
        {
            switch (shape)
            {
                case Enums.Item.StatusShape.ArrowUp:
                    return 0;
                case Enums.Item.StatusShape.ArrowDown:
                    return 180;
                case Enums.Item.StatusShape.ArrowLeft:
                    return -90;
                case Enums.Item.StatusShape.ArrowRight:
                    return 90;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Draws a caller-supplied image into r instead of a vector glyph; a null image draws
        /// nothing.
        /// </summary>
        public static void DrawStatus(MetaGraphics g, Rectangle r, Image image)
        {
            if (image != null)
            {
                g.DrawImage(image, r);
            }
        }

        /// <summary>
        /// Draws count status glyphs in a table cell. They go in a row when it fits, otherwise a
        /// single glyph is drawn with the count printed on it.
        /// </summary>
        public static void DrawCellStatus(MetaGraphics g, Rectangle r, Enums.Item.StatusShape shape, Color color, int count, TableAlignment alignment)
        {
            // Nothing is drawn when a clip is set and the cell falls entirely outside it; the
            // saved clip is reapplied, or cleared if none was set, at the end.
            RectangleF prevClip = g.GetClip();

            RectangleF part = new RectangleF(r.X, r.Y, r.Width, r.Height);

            if (prevClip.IsEmpty || prevClip.IntersectsWith(part))
            {
                if (!prevClip.IsEmpty) part.Intersect(prevClip);

                float x = r.X;
                float y = r.Y;
                // sw is a margin: the glyph area is the cell's shorter side minus 8. Each box
                // passed to DrawStatus grows by 4 on every side, so one glyph box spans the full
                // shorter side. A 100x24 cell gives size 16 and a box of (x-4, y-4, 24, 24).
                float sw = 8;
                float size = Math.Min(r.Width, r.Height) - sw;

                if (alignment != null)
                {
                    switch (alignment.HorizontalAlign)
                    {
                        case Enums.Web.HorizontalAlign.Center:
                            // Alignment places the size-by-size area; Math.Max stops it from
                            // starting left of or above the cell when the cell is smaller than the
                            // area. Centred in a 100-wide cell with size 16, x becomes X+42.
                            x = Math.Max(x, r.X + (r.Width - size) / 2.0f);
                            break;
                        case Enums.Web.HorizontalAlign.Right:
                            x = Math.Max(x, r.Right - size);
                            break;
                    }

                    switch (alignment.VerticalAlign)
                    {
                        case Enums.Web.VerticalAlign.Middle:
                            y = Math.Max(y, r.Y + (r.Height - size) / 2.0f);
                            break;
                        case Enums.Web.VerticalAlign.Bottom:
                            y = Math.Max(y, r.Bottom - size);
                            break;
                    }
                }

                // A single glyph is used when count is 1, when count glyphs side by side would be
                // wider than the cell, or when the cell is taller than wide. For the 100x24 cell,
                // count 5 needs 80 and goes in a row, while count 7 needs 112 and shows one glyph
                // labelled 7. Count 0 in a wide cell draws nothing.
                if (count == 1 || size * count > r.Width || r.Height > r.Width)
                {
                    DrawStatus(g, Rectangle.Truncate(new RectangleF(x - sw * 0.5f, y - sw * 0.5f, size + sw, size + sw)), shape, color);

                    if (count > 1)
                    {
                        using (Font font = new Font("Verdana", 8, FontStyle.Regular))
                        {
                            String s = count.ToString();
                            SizeF ss = g.MeasureString(s, font);

                            // Shifts x and y so the measured label is centred over the glyph area.
                            x += size * 0.5f - ss.Width * 0.5f;
                            y += size * 0.5f - ss.Height * 0.5f;

                            using (StringFormat f = new StringFormat())
                            {
                                f.Alignment = StringAlignment.Center;
                                f.LineAlignment = StringAlignment.Center;

                                // Perceived brightness with the ITU-R BT.601 luma weights. Pure
                                // red gives about 76, below 186, so the label is white; yellow
                                // gives about 226, so it is black.
                                float bs = color.R * 0.299f + color.G * 0.587f + color.B * 0.114f;

                                // The layout box pads the measured text by 2 pixels horizontally
                                // and 1 vertically on each side; centred alignment keeps the text
                                // where x and y put it.
                                g.DrawString(s, font, bs < 186 ? Brushes.White : Brushes.Black, new RectangleF(x - 2, y - 1, ss.Width + 4, ss.Height + 2), f);
                            }
                        }
                    }
                }
                else
                {
                    // In the row case x still points at the single-glyph position, so it is moved
                    // left by the extra glyphs to centre or right-align the whole row. With count
                    // 3, size 16, centred in a 100-wide cell, x goes from 42 to 26 and the row
                    // spans 26 to 74.
                    if (alignment != null)
                    {
                        switch (alignment.HorizontalAlign)
                        {
                            case Enums.Web.HorizontalAlign.Center:
                                x -= size * (count - 1) / 2.0f;
                                break;
                            case Enums.Web.HorizontalAlign.Right:
                                x -= size * (count - 1);
                                break;
                        }
                    }

                    for (int i = 0; i < count; i++)
                    {
                        DrawStatus(g, Rectangle.Truncate(new RectangleF(x + size * i - sw * 0.5f, y - sw * 0.5f, size + sw, size + sw)), shape, color);
                    }
                }
            }

            if (!prevClip.IsEmpty)
            {
                g.SetClip(prevClip);
            }
            else
            {
                g.ResetClip();
            }
        }

        /// <summary>
        /// Draws a progress bar in a cell: a background inset by one pixel, a bar inset by two
        /// pixels whose length is value clamped to 0..1, and an optional text label on top.
        /// </summary>
        public static void DrawCellProgress(MetaGraphics g, Rectangle r, Color backColor, ColorInfo foreColor, double value, String valueString, Font font, Color fontColor, TableAlignment alignment)
        {
            if (!backColor.IsEmpty)
            {
                using (Brush b = new SolidBrush(backColor))
                {
                    // The fill starts one pixel in from the left and top, leaving r's first column
                    // and row unpainted.
                    g.FillRectangle(b, new Rectangle(r.X + 1, r.Y + 1, r.Width - 1, r.Height - 1));
                }
            }

            // value is reused as the bar length in pixels, measured over Width-3. In a 103-wide
            // cell, 0.4 gives 40 pixels and 1.7 is clamped to 100; zero or negative values draw no
            // bar. The length is truncated to an int when drawn.
            value = (r.Width - 2 - 1) * (Math.Min(Math.Max(0, value), 1.0));

            if (value > 0d && foreColor != null)
            {
                // Only Solid and Gradient color types draw a bar; any other type, or a null
                // foreColor, leaves just the background.
                switch (foreColor.Type)
                {
                    case Enums.System.ColorType.Solid:
                        {
                            using (Brush b = new SolidBrush(foreColor.Color))
                            {
                                g.FillRectangle(b, new Rectangle(r.X + 1 + 1, r.Y + 1 + 1, (int)value, r.Height - 2 - 1));
                            }
                        }
                        break;
                    case Enums.System.ColorType.Gradient:
                        {
                            // The gradient spans the whole cell, not the bar, so a half-full bar
                            // shows only the first half of the colour range.
                            using (Brush b = new LinearGradientBrush(r, foreColor.Color, foreColor.GradientColor, LinearGradientMode.Horizontal))
                            {
                                g.FillRectangle(b, new Rectangle(r.X + 1 + 1, r.Y + 1 + 1, (int)value, r.Height - 2 - 1));
                            }
                        }
                        break;
                }
            }

            // The label sits inside the same two-pixel inset as the bar and never wraps; a missing
            // alignment falls back to NotSet, which DrawString treats as left and middle.
            if (!String.IsNullOrEmpty(valueString))
            {
                DrawString(g, new Rectangle(r.X + 1 + 1, r.Y + 1 + 1, r.Width - 2 - 1, r.Height - 2 - 1), valueString, font, fontColor, alignment != null ? alignment.HorizontalAlign : Enums.Web.HorizontalAlign.NotSet, alignment != null ? alignment.VerticalAlign : Enums.Web.VerticalAlign.NotSet, false);
            }
        }

        /// <summary>
        /// Draws count segments, circles or rounded vertical bars, filling the first value of them.
        /// A fractional value fills the last one partly by clipping its fill from the left.
        /// </summary>
        public static void DrawCellProgressSegments(MetaGraphics g, Rectangle r, Color backColor, Enums.Item.TableProgressShape shape, int count, double value, Color color)
        {
            SmoothingMode sm = g.SmoothingMode;

            g.SmoothingMode = SmoothingMode.HighQuality;

            if (!backColor.IsEmpty)
            {
                using (Brush b = new SolidBrush(backColor))
                {
                    g.FillRectangle(b, new Rectangle(r.X + 1, r.Y + 1, r.Width - 1, r.Height - 1));
                }
            }

            switch (shape)
            {
                case Enums.Item.TableProgressShape.Circle:
                    {
                        // Circles have a diameter of half the cell height, start a quarter height
                        // in, and step by the diameter plus 60% of it. With height 20: size 10,
                        // first circle at X+5, step 16.
                        int x = r.X + (int)(r.Height * 0.25);
                        int y = r.Y + (int)(r.Height * 0.25);
                        int size = (int)(r.Height * 0.5);

                        using (Pen p = new Pen(color, 2f))
                        {
                            using (Brush b = new SolidBrush(color))
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    if (value > i)
                                    {
                                        // Only the segment containing a fractional value is
                                        // clipped. With value 2.5 and size 10, circles 0 and 1
                                        // fill fully and circle 2 fills its left round(10*0.5)=5
                                        // pixels.
                                        bool clip = i < value && value < i + 1;

                                        RectangleF prevClip = g.GetClip();

                                        if (clip)
                                        {
                                            g.SetClip(new RectangleF(x, y, (int)Math.Round(size * (value - i), MidpointRounding.AwayFromZero), size));
                                        }

                                        g.FillEllipse(b, x, y, size, size);

                                        if (clip)
                                        {
                                            if (prevClip.IsEmpty)
                                            {
                                                g.ResetClip();
                                            }
                                            else
                                            {
                                                g.SetClip(prevClip);
                                            }
                                        }
                                    }

                                    // The outline is drawn after any fill, so empty segments still
                                    // show as rings.
                                    g.DrawEllipse(p, x, y, size, size);

                                    x += size + (int)(size * 0.6);
                                }
                            }
                        }
                    }
                    break;
                case Enums.Item.TableProgressShape.Line:
                    {
                        // Each bar is 4 pixels wide and 60% of the cell height, starting 20% in.
                        // With height 20, y=Y+4 and h=12, and bars repeat every 9 pixels.
                        int x = r.X + (int)(r.Height * 0.2);
                        int y = r.Y + (int)(r.Height * 0.2);
                        int h = (int)(r.Height * 0.6);
                        int w = 4;

                        using (Pen p = new Pen(color, 2f))
                        {
                            using (Brush b = new SolidBrush(color))
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    // The path is rebuilt for every segment: a top half-circle, a
                                    // bottom half-circle h-5 pixels lower, closed into a rounded
                                    // bar that FillPath then fills.
                                    g.GraphicsPathCreate();
                                    g.GraphicsPathAddArc(x, y, 4, 4, 180, 180);
                                    g.GraphicsPathAddArc(x, y + h - 4 - 1, 4, 4, 0, 180);
                                    g.GraphicsPathCloseFigure();

                                    // A faint, roughly 18% opaque copy of the color paints every
                                    // bar's track first, so unfilled bars remain visible.
                                    Brush bw = new SolidBrush(Color.FromArgb(45, color));
                                    g.FillPath(bw);

                                    if (value > i)
                                    {
                                        bool clip = i < value && value < i + 1;

                                        RectangleF prevClip = g.GetClip();

                                        if (clip)
                                        {
                                            // The partial clip width is rounded from the 4-pixel
                                            // bar width, so value 2.5 fills 2 pixels of bar 2.
                                            g.SetClip(new RectangleF(x, y, (int)Math.Round(w * (value - i), MidpointRounding.AwayFromZero), h));
                                        }

                                        g.FillPath(b);

                                        if (clip)
                                        {
                                            if (prevClip.IsEmpty)
                                            {
                                                g.ResetClip();
                                            }
                                            else
                                            {
                                                g.SetClip(prevClip);
                                            }
                                        }
                                    }

                                    x += w + 2 + 3; //+ border + interval
                                }
                            }
                        }
                    }
                    break;
            }

            // Puts back the smoothing mode saved on entry, after either shape or none.
            g.SmoothingMode = sm;
        }


        /// <summary>
        /// The public DrawCell overloads all forward to the private DrawCell; parameters an
        /// overload lacks become no text, no image, no drop-down arrow, index 0 and sign 0.
        /// </summary>
        public static void DrawCell(MetaGraphics g, Rectangle r, TableAlignment alignment, Color backColor, Color gridColor)
        {
            DrawCell(g, r, null, null, Color.Empty, alignment, backColor, gridColor, false, null, 0, 0);
        }

        public static void DrawCell(MetaGraphics g, Rectangle r, Image image, TableAlignment alignment, Color backColor, Color gridColor)
        {
            DrawCell(g, r, null, null, Color.Empty, alignment, backColor, gridColor, false, image, 0, 0);
        }

        public static void DrawCell(MetaGraphics g, Rectangle r, String value, Font font, Color fontColor, Image image, TableAlignment alignment, Color backColor, Color gridColor)
        {
            DrawCell(g, r, value, font, fontColor, alignment, backColor, gridColor, false, image, 0, 0);
        }

        public static void DrawCell(MetaGraphics g, Rectangle r, String value, Font font, Color fontColor, TableAlignment alignment, Color backColor, Color gridColor)
        {
            DrawCell(g, r, value, font, fontColor, alignment, backColor, gridColor, false, null, 0, 0);
        }

        public static void DrawCell(MetaGraphics g, Rectangle r, String value, Font font, Color fontColor, TableAlignment alignment, Color backColor, Color gridColor, bool drop)
        {
            DrawCell(g, r, value, font, fontColor, alignment, backColor, gridColor, drop, null, 0, 0);
        }

        /// <summary>
        /// index moves the text 20 pixels right per step, and sign picks the marker drawn in the
        /// 20-pixel slot before it (see the private DrawCell).
        /// </summary>
        public static void DrawCell(MetaGraphics g, Rectangle r, String value, Font font, Color fontColor, TableAlignment alignment, Color backColor, Color gridColor, bool drop, int index, int sign)
        {
            DrawCell(g, r, value, font, fontColor, alignment, backColor, gridColor, drop, null, index, sign);
        }

        /// <summary>
        /// Cells with no area draw nothing. Order matters: fill, grid outline, clip to the cell,
        /// image, drop-down arrow, sign box, text, then restore the previous clip.
        /// </summary>
        private static void DrawCell(MetaGraphics g, Rectangle r, String value, Font font, Color fontColor, TableAlignment alignment, Color backColor, Color gridColor, bool drop, Image image, int index, int sign)
        {
            if (r.Width > 0 && r.Height > 0)
            {
                if (!backColor.IsEmpty)
                {
                    using (Brush b = new SolidBrush(backColor))
                    {
                        g.FillRectangle(b, r.X, r.Y, r.Width, r.Height);
                    }
                }

                if (!gridColor.IsEmpty)
                {
                    using (Pen p = new Pen(gridColor))
                    {
                        // Drawn at full Width and Height, the grid outline's right and bottom
                        // lines fall one pixel outside r, where the next cell's left and top lines
                        // would be.
                        g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
                    }
                }

                RectangleF prevClip = g.GetClip();

                RectangleF part = new RectangleF(r.X, r.Y, r.Width, r.Height);

                // Content is skipped when a clip is set and the cell lies wholly outside it; the
                // clip is still put back below.
                if (prevClip.IsEmpty || prevClip.IntersectsWith(part))
                {
                    if (!prevClip.IsEmpty) part.Intersect(prevClip);

                    // Clipping to the cell, intersected with any existing clip, keeps the image
                    // and text from spilling into neighbouring cells.
                    g.SetClip(part);

                    if (image != null)
                    {
                        // The image is drawn at its own size. Without an alignment it starts one
                        // pixel in. With an alignment, left and NotSet use r.X exactly, while
                        // centre and right are held at least one pixel in by Math.Max when the
                        // image is larger than the cell.
                        int x = r.X + 1;
                        int y = r.Y + 1;

                        if (alignment != null)
                        {
                            switch (alignment.HorizontalAlign)
                            {
                                case Enums.Web.HorizontalAlign.Center:
                                    x = Math.Max(x, r.X + (r.Width - image.Width) / 2);
                                    break;
                                case Enums.Web.HorizontalAlign.Right:
                                    x = Math.Max(x, r.Right - image.Width);
                                    break;
                                default:
                                    x = r.X;
                                    break;
                            }

                            switch (alignment.VerticalAlign)
                            {
                                case Enums.Web.VerticalAlign.Middle:
                                    y = Math.Max(y, r.Y + (r.Height - image.Height) / 2);
                                    break;
                                case Enums.Web.VerticalAlign.Bottom:
                                    y = Math.Max(y, r.Bottom - image.Height);
                                    break;
                            }
                        }

                        g.DrawImage(image, x, y, image.Width, image.Height);
                    }

                    if (drop)
                    {
                        DrawDropDown(g, r);

                        // r is a local copy of the struct, so cutting 17 pixels only narrows the
                        // text area here, keeping text clear of the arrow.
                        r.Width -= 7 + 4 + 4 + 2;
                    }

                    if (!String.IsNullOrEmpty(value))
                    {
                        const int WIDTH = 20;

                        // Traced with r=(0,0,200,20), index 2, sign 4: x=40, the box is
                        // (45,5,10,10), the minus runs from (48,10) to (52,10), the plus bar from
                        // (50,8) to (50,12), x then becomes 60 and the text area is (61,1,139,19).
                        int x = r.X + index * WIDTH;
                        int y = r.Y;

                        // Sign 0 adds no slot, sign 1 reserves an empty 20-pixel slot, and any
                        // other value draws a 10-pixel box centred in the slot. Sign 3 adds a
                        // minus, sign 4 a plus, and other values leave the box empty.
                        switch (sign)
                        {
                            case 0:
                                break;
                            case 1:
                                x += WIDTH;
                                break;
                            default:
                                const int w = 10;

                                Rectangle r1 = new Rectangle(x + (WIDTH - w) / 2, y + (r.Height - w) / 2, w, w);

                                g.FillRectangle(Brushes.WhiteSmoke, r1);
                                g.DrawRectangle(Pens.Gray, r1);

                                switch (sign)
                                {
                                    case 3:
                                        g.DrawLine(Pens.Black, r1.X + 3, r1.Y + r1.Height / 2, r1.Right - 3, r1.Y + r1.Height / 2);
                                        break;
                                    case 4:
                                        g.DrawLine(Pens.Black, r1.X + 3, r1.Y + r1.Height / 2, r1.Right - 3, r1.Y + r1.Height / 2);
                                        g.DrawLine(Pens.Black, r1.X + r1.Width / 2, r1.Y + 3, r1.X + r1.Width / 2, r1.Bottom - 3);
                                        break;
                                }

                                x += WIDTH;

                                break;
                        }

                        // Text starts one pixel right of and below the slot or cell edge, and runs
                        // to the cell's right edge as cut for the arrow; DrawString insets one
                        // more pixel on the left.
                        DrawString(g, new Rectangle(x + 1, y + 1, r.Right - x - 1, r.Height - 1), value, font, fontColor, alignment != null ? alignment.HorizontalAlign : Enums.Web.HorizontalAlign.NotSet, alignment != null ? alignment.VerticalAlign : Enums.Web.VerticalAlign.NotSet, alignment != null ? alignment.Wrap : false);
                    }
                }

                if (!prevClip.IsEmpty)
                {
                    g.SetClip(prevClip);
                }
                else
                {
                    g.ResetClip();
                }
            }
        }

        /// <summary>
        /// Returns the largest size with image's aspect ratio that fits area, dividing both sides
        /// by the larger of the two ratios and truncating. 400x200 into 100x100 gives 100x50; 50x25
        /// into 100x100 is enlarged to 100x50. A zero-width or zero-height area returns Size.Empty.
        /// </summary>
        public static Size ScaleImage(Size image, Size area)
        {
            if (area.Width != 0 && area.Height != 0)
            {
                float rw = (float)image.Width / (float)area.Width;
                float rh = (float)image.Height / (float)area.Height;

                if (rw <= rh)
                {
                    return new Size((int)(image.Width / rh), (int)(image.Height / rh));
                }
                else
                {
                    return new Size((int)(image.Width / rw), (int)(image.Height / rw));
                }
            }
            else
            {
                return Size.Empty;
            }
        }

        /// <summary>
        /// Forwards with drop set to false, so no arrow is drawn and no width is reserved.
        /// </summary>
        public static void DrawString(MetaGraphics g, Rectangle r, String value, Font font, Color fontColor, Enums.Web.HorizontalAlign horizontalAlign, Enums.Web.VerticalAlign verticalAlign, bool wrap)
        {
            DrawString(g, r, value, font, fontColor, horizontalAlign, verticalAlign, wrap, false);
        }

        /// <summary>
        /// Draws value in r with the given alignment. An optional drop-down arrow takes 17 pixels
        /// from the right. A null font falls back to FontInfo.GetDefaultFont and an empty color to
        /// black. The text is inset one pixel from the left.
        /// </summary>
        public static void DrawString(MetaGraphics g, Rectangle r, String value, Font font, Color fontColor, Enums.Web.HorizontalAlign horizontalAlign, Enums.Web.VerticalAlign verticalAlign, bool wrap, bool drop)
        {
            if (drop)
            {
                DrawDropDown(g, r);

                r.Width -= 7 + 4 + 4 + 2;
            }

            if (!String.IsNullOrEmpty(value))
            {
                // The defaults are only worked out when there is text; an empty or null value
                // draws just the optional arrow.
                font = font != null ? font : FontInfo.GetDefaultFont();

                fontColor = !fontColor.IsEmpty ? fontColor : Color.Black;

                StringFormat f = new StringFormat();

                r = new Rectangle(r.X + 1, r.Y, r.Width - 1, r.Height);

                // NoFontFallback stops GDI+ from borrowing glyphs from other fonts, and Trimming
                // None draws no ellipsis on overflow.
                f.FormatFlags = StringFormatFlags.NoFontFallback;
                f.Trimming = StringTrimming.None;

                switch (horizontalAlign)
                {
                    case Enums.Web.HorizontalAlign.Center:
                        f.Alignment = StringAlignment.Center;
                        break;
                    case Enums.Web.HorizontalAlign.Right:
                        f.Alignment = StringAlignment.Far;
                        break;
                    default:
                        f.Alignment = StringAlignment.Near;
                        break;
                }

                // Vertical alignment defaults to centre, so NotSet and Middle both centre the
                // text; horizontal NotSet and Left both align near.
                switch (verticalAlign)
                {
                    case Enums.Web.VerticalAlign.Top:
                        f.LineAlignment = StringAlignment.Near;
                        break;
                    case Enums.Web.VerticalAlign.Bottom:
                        f.LineAlignment = StringAlignment.Far;
                        break;
                    default:
                        f.LineAlignment = StringAlignment.Center;
                        break;
                }

                // With wrap, NoClip lets the lines extend outside the layout box; without it,
                // NoWrap keeps the text on one line.
                if (wrap)
                {
                    f.FormatFlags |= StringFormatFlags.NoClip;
                }
                else
                {
                    f.FormatFlags |= StringFormatFlags.NoWrap;
                }

                using (SolidBrush b = new SolidBrush(fontColor))
                {
                    // After the insets and any arrow cut the box can have no width, for example a
                    // 17-pixel cell with drop, and then no text is drawn.
                    if (r.Width > 0 && r.Height > 0)
                    {
                        g.DrawString(value, font, b, r, f);
                    }
                }
            }
        }

        /// <summary>
        /// Delegates entirely to Watermark.Draw, passing the surface, area and text unchanged.
        /// </summary>
        public static void DrawWatermark(MetaGraphics g, RectangleF r, String value)
        {
            Watermark.Draw(g, r, value);
        }
    }
}
