/*
 * Wraps a report item's Style for the designer: most properties here read and write straight
 * through to item.Style, and the paint helpers draw the item's background, border and text onto a
 * GraphicContext. The constructor builds Padding, Border and FontType wrappers from the same item,
 * and the border and text painting read those wrappers rather than item.Style directly. Static
 * helpers copy border settings, fill settings or both from one Style to another, and the static
 * clipboard fields are shared by every instance. The color and Format setters recognize a
 * localized expression entry and open an EditExpression dialog, converting between display text
 * and stored values through ReportLayout.Document. After Dispose the item reference is null, so
 * any property that reads item.Style throws.
 */
#region Imported Types

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CyraVex.Designer.Controls;
using CyraVex.Designer.Controls.Layout;
using CyraVex.Designer.Controls.Unit;
using System.ComponentModel;
using System.Globalization;

using CyraVex.Document.Template.RDLReport;
using CyraVex.Types.Attribute;
using CyraVex.Resources;
using UnitItem=CyraVex.Designer.Controls.Unit.Unit ;
using Padding = CyraVex.Designer.RDLReport.Types.Padding;
using CyraVex.Designer.RDLReport;
using CyraVex.Designer.RDLReport.Types;
using System.Drawing.Design;
using Border = CyraVex.Designer.RDLReport.Types.Border;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;

#endregion

namespace CyraVex.Designer.RDLReport.Element
{
	/// <summary>
	/// Base element for report items that carry a style.
	/// </summary>
	[TypeConverter(typeof(CyraVex.Types.Attribute.SimpleTypeConverter))]
	public abstract class StyleElement : BaseElement
	{
		/// <summary>
		/// Static to hold style of last style selected to copy.
		/// </summary>
		public static Style Clipboard = null;
		/// <summary>
		/// Static, so one list is shared by every style element in the process; it starts empty
		/// rather than null.
		/// </summary>
		public static List<NamedStyle> StyleListClipboard = new List<NamedStyle>();
        /// <summary>
        /// Public, static and writable, so assigning it changes the value seen by every instance at
        /// once.
        /// </summary>
        public static Color DefaultBorderColor = System.Drawing.Color.LightGray;

		/// <summary>
		/// The base constructor runs first, then the item is also kept in a private field. The
		/// padding, border and font wrappers are all built from this same item, so the painting
		/// code and the properties below start from one source.
		/// </summary>
		public StyleElement(ReportItem item, BaseElement parent) : base(item, parent)
		{
			this.item = item;
			this.padding = new Padding(item);
			this.border = new Border(item);
			this.font = new FontType(item);
		}

		#region Style Editing Helpers
		/// <summary>
		/// Copy the border elements: <see cref="Style.BorderStyle"/>, <see cref="Style.BorderColor"/>
		/// and <see cref="Style.BorderWidth"/>
		/// </summary>
		/// <param name="dest">The destination <see cref="Style"/></param>
		/// <param name="source">The source <see cref="Style"/></param>
		public static void CopyBorderStyle(
			Style dest, 
			Style source)
		{
			// Each of color, style and width is copied for all four sides and for Default. Default
			// has to come along because PaintStyleBorder falls back to Default whenever a side is
			// empty or None. Both styles and their BorderColor, BorderStyle and BorderWidth
			// objects are dereferenced without checks, so none may be null.
			dest.BorderColor.Bottom = source.BorderColor.Bottom;
			dest.BorderColor.Default = source.BorderColor.Default;
			dest.BorderColor.Left = source.BorderColor.Left;
			dest.BorderColor.Right = source.BorderColor.Right;
			dest.BorderColor.Top = source.BorderColor.Top;

			dest.BorderStyle.Bottom = source.BorderStyle.Bottom;
			dest.BorderStyle.Default = source.BorderStyle.Default;
			dest.BorderStyle.Left = source.BorderStyle.Left;
			dest.BorderStyle.Right = source.BorderStyle.Right;
			dest.BorderStyle.Top = source.BorderStyle.Top;

			dest.BorderWidth.Bottom = source.BorderWidth.Bottom;
			dest.BorderWidth.Default = source.BorderWidth.Default;
			dest.BorderWidth.Left = source.BorderWidth.Left;
			dest.BorderWidth.Right = source.BorderWidth.Right;
			dest.BorderWidth.Top = source.BorderWidth.Top;
		}

		/// <summary>
		/// Copy all style elements except the border: background, font, padding and text settings.
		/// </summary>
		/// <param name="dest">The destination <see cref="Style"/></param>
		/// <param name="source">The source <see cref="Style"/></param>
		public static void CopyFillStyle(
			Style dest, 
			Style source)
		{
			// Copies every style setting except BorderColor, BorderStyle and BorderWidth. The
			// background image is copied field by field into dest's existing BackgroundImage
			// object rather than replacing it, so dest.BackgroundImage must already exist.
			dest.BackgroundColor = source.BackgroundColor;
			dest.BackgroundGradientEndColor = source.BackgroundGradientEndColor;		
			dest.BackgroundGradientType = source.BackgroundGradientType;		
			dest.BackgroundImage.BackgroundRepeat = source.BackgroundImage.BackgroundRepeat;
			dest.BackgroundImage.MIMEType = source.BackgroundImage.MIMEType;
			dest.BackgroundImage.Source = source.BackgroundImage.Source;
			dest.BackgroundImage.Value = source.BackgroundImage.Value;
			dest.Calendar = source.Calendar;
			dest.Color = source.Color;
			dest.Direction = source.Direction;
            dest.FontFamily = source.FontFamily;
			dest.FontSize = source.FontSize;
			dest.FontStyle = source.FontStyle;
			dest.FontWeight = source.FontWeight;
			dest.Format = source.Format;
			dest.Language = source.Language;
			dest.LineHeight = source.LineHeight;
			dest.NumeralLanguage = source.NumeralLanguage;
			dest.NumeralVariant = source.NumeralVariant;
			dest.PaddingBottom = source.PaddingBottom;
			dest.PaddingLeft = source.PaddingLeft;
			dest.PaddingRight = source.PaddingRight;
			dest.PaddingTop = source.PaddingTop;
			dest.TextAlign = source.TextAlign;
			dest.TextDecoration = source.TextDecoration;
			dest.UnicodeBiDi = source.UnicodeBiDi;
			dest.VerticalAlign = source.VerticalAlign;
			dest.WritingMode = source.WritingMode;
		}

		/// <summary>
		/// Copy all style elements: background, border, font, padding and text settings.
		/// </summary>
		/// <param name="dest">The destination <see cref="Style"/></param>
		/// <param name="source">The source <see cref="Style"/></param>
		public static void CopyStyle(
			Style dest, 
			Style source)
		{
			// Performs the same assignments as CopyFillStyle and CopyBorderStyle together, written
			// inline instead of calling them. A style setting added to one of those helpers must
			// also be added here, or CopyStyle will silently skip it.
			dest.BackgroundColor = source.BackgroundColor;
			dest.BackgroundGradientEndColor = source.BackgroundGradientEndColor;		
			dest.BackgroundGradientType = source.BackgroundGradientType;		
			dest.BackgroundImage.BackgroundRepeat = source.BackgroundImage.BackgroundRepeat;
			dest.BackgroundImage.MIMEType = source.BackgroundImage.MIMEType;
			dest.BackgroundImage.Source = source.BackgroundImage.Source;
			dest.BackgroundImage.Value = source.BackgroundImage.Value;
			dest.BorderColor.Bottom = source.BorderColor.Bottom;
			dest.BorderColor.Default = source.BorderColor.Default;
			dest.BorderColor.Left = source.BorderColor.Left;
			dest.BorderColor.Right = source.BorderColor.Right;
			dest.BorderColor.Top = source.BorderColor.Top;

			dest.BorderStyle.Bottom = source.BorderStyle.Bottom;
			dest.BorderStyle.Default = source.BorderStyle.Default;
			dest.BorderStyle.Left = source.BorderStyle.Left;
			dest.BorderStyle.Right = source.BorderStyle.Right;
			dest.BorderStyle.Top = source.BorderStyle.Top;

			dest.BorderWidth.Bottom = source.BorderWidth.Bottom;
			dest.BorderWidth.Default = source.BorderWidth.Default;
			dest.BorderWidth.Left = source.BorderWidth.Left;
			dest.BorderWidth.Right = source.BorderWidth.Right;
			dest.BorderWidth.Top = source.BorderWidth.Top;

			dest.Calendar = source.Calendar;
			dest.Color = source.Color;
			dest.Direction = source.Direction;
			dest.FontFamily = source.FontFamily; 
			dest.FontSize = source.FontSize;
			dest.FontStyle = source.FontStyle;
			dest.FontWeight = source.FontWeight;
			dest.Format = source.Format;
			dest.Language = source.Language;
			dest.LineHeight = source.LineHeight;
			dest.NumeralLanguage = source.NumeralLanguage;
			dest.NumeralVariant = source.NumeralVariant;
			dest.PaddingBottom = source.PaddingBottom;
			dest.PaddingLeft = source.PaddingLeft;
			dest.PaddingRight = source.PaddingRight;
			dest.PaddingTop = source.PaddingTop;
			dest.TextAlign = source.TextAlign;
			dest.TextDecoration = source.TextDecoration;
			dest.UnicodeBiDi = source.UnicodeBiDi;
			dest.VerticalAlign = source.VerticalAlign;
			dest.WritingMode = source.WritingMode;
		}
		#endregion

		#region Display Category
		/// <summary>
		/// The report item whose Style every property below reads and writes; set in the
		/// constructor and cleared in Dispose.
		/// </summary>
		private ReportItem item;
		/// <summary>
		/// Lazily built wrapper for the style's background image; see the BackgroundImage getter.
		/// </summary>
		private BackgroundImageType backgroundImage;
		/// <summary>
		/// BackgroundColor of element.
		/// </summary>
		[Editor(typeof(CyraVex.Designer.RDLReport.TypeEditors.ReportColorTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.BackgroundColor","CyraVex.Designer.RDLReport.Property.Display.BackgroundColor.Description","Property.Category.Display")]
        [Browsable(false)]
		public ReportColor BackgroundColor
		{
			get
			{
				return item.Style.BackgroundColor;
			}
			set
			{
				// The picker offers a localized expression entry. When that entry is chosen, it is
				// never stored; instead the expression dialog opens with the current stored color
				// and its result is saved. Any other color is stored as given.
				if(value.GetReportColorName() == CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.<Expression...>"))
				{
                    item.Style.BackgroundColor = EditColorExpression(item.Style.BackgroundColor);
				}
				else
				{
                    item.Style.BackgroundColor=value;
				}
			}
		}

		[TypeConverter(typeof(CyraVex.Designer.RDLReport.TypeConverters.BackgroundImageTypeConverter))]
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.BackgroundImage","CyraVex.Designer.RDLReport.Property.Display.BackgroundImage.Description","Property.Category.Display")]
        [Browsable(false)]
		public BackgroundImageType BackgroundImage
		{
			get
			{
				// The wrapper can only be built once a layout and a style exist. Until then the
				// getter returns null, which the paint helpers treat as "no image". After it is
				// built, it stays bound to the BackgroundImage object that item.Style held at
				// first access, unless the setter replaces it.
				if(backgroundImage==null && this.Layout != null && item.Style!=null)
				{
                    backgroundImage = new BackgroundImageType(item.Style.BackgroundImage, this.Layout.Document);
				}
				return backgroundImage;
			}
			set
			{
				// Only the cached wrapper is replaced; item.Style itself is not written here.
				this.backgroundImage = value;
			}
		}

        [TypeConverter(typeof(CyraVex.Designer.RDLReport.TypeConverters.CalendarValuesConverter))]
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.International.Calendar","CyraVex.Designer.RDLReport.Property.International.Calendar.Description","Property.Category.International")]
        [Browsable(false)]
		public string Calendar
		{
			get
			{
				return item.Style.Calendar;
			}
			set
			{
                item.Style.Calendar = value;
			}
		}

		/// <summary>
		/// Color of element.
		/// </summary>
		[Editor(typeof(CyraVex.Designer.RDLReport.TypeEditors.ReportColorTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.Color","CyraVex.Designer.RDLReport.Property.Display.Color.Description","Property.Category.Display")]
        [Browsable(false)]
		public ReportColor Color
		{
			get
			{
				return item.Style.Color;
			}
			set
			{
				// Same handling as BackgroundColor: the localized expression entry opens the
				// dialog on the current stored color, and any other value is stored directly.
				if(value.GetReportColorName() == CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.<Expression...>"))
				{
                    item.Style.Color = EditColorExpression(item.Style.Color);
				}
				else
				{
                    item.Style.Color=value;
				}
			}
		}


		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.International.Direction","CyraVex.Designer.RDLReport.Property.International.Direction.Description","Property.Category.International")]
        [Browsable(false)]
		public TextDirectionEnum Direction
		{
			get
			{
				return item.Style.Direction;
				
			}
			set
			{
                item.Style.Direction=value;
			}
		}



		[TypeConverter(typeof(CyraVex.Designer.RDLReport.TypeConverters.ExpressionValuesConverter))]
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.Format","CyraVex.Designer.RDLReport.Property.Display.Format.Description","Property.Category.Display")]
        [Browsable(false)]
		public string Format
		{
			get
			{
				return item.Style.Format;
			}
			set
			{
				// Choosing the localized expression entry opens the editor instead of storing that
				// text. An empty current format starts the dialog with "= ".
				if(value == CyraVex.Resources.Text.GetLocal(System.Reflection.Assembly.GetExecutingAssembly(),"CyraVex.Designer.RDLReport.Common.<Expression...>"))
				{
					EditExpression Dlg = new EditExpression();
					// The same DataSetText is used to convert the stored format into display text
					// and to convert the result back, so both directions resolve names against one
					// data set.
					Dlg.DataSetText = this.ReportLayout.Document.ConvertDataSetName2Text(this.DataSetName);
					Dlg.InitialValue = this.ReportLayout.Document.ConvertValues2Texts(Dlg.DataSetText, string.IsNullOrEmpty(item.Style.Format) ? "= " : item.Style.Format);
					Dlg.Report = this.Report;
					// No constant list is offered here, unlike the color editor, which lists the
					// named colors.
					Dlg.ConstList = null;
					if(Dlg.ShowDialog() == DialogResult.OK)
					{
						// A result that is only "=" after trimming clears Format to an empty
						// string. Cancelling the dialog leaves Format unchanged.
						if(Dlg.Value.Trim() == "=")
						{
                            item.Style.Format = "";
						}
						else
						{
                            item.Style.Format = this.ReportLayout.Document.ConvertTexts2Values(Dlg.DataSetText, Dlg.Value);
						}
					}
				}
				else
				{
                    item.Style.Format=value;
				}
			}
		}

		[TypeConverter(typeof(CyraVex.Designer.RDLReport.TypeConverters.LanguageValuesConverter))]
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.International.Language","CyraVex.Designer.RDLReport.Property.International.Language.Description","Property.Category.International")]
        [Browsable(false)]
		public string Language
		{
			get
			{
				return item.Style.Language;
			}
			set
			{
                item.Style.Language = value;
			}
		}

		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.LineHeight","CyraVex.Designer.RDLReport.Property.Display.LineHeight.Description","Property.Category.Display")]
        [Browsable(false)]
		public UnitItem LineHeight
		{
			get
			{
				return item.Style.LineHeight;
			}
			set
			{
                item.Style.LineHeight=value;
			}
		}

		[TypeConverter(typeof(CyraVex.Designer.RDLReport.TypeConverters.NumeralLanguageValuesConverter))]
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.International.NumeralLanguage","CyraVex.Designer.RDLReport.Property.International.NumeralLanguage.Description","Property.Category.International")]
        [Browsable(false)]
		public string NumeralLanguage
		{
			get
			{
				return item.Style.NumeralLanguage;
			}
			set
			{
                item.Style.NumeralLanguage = value;
			}
		}

		/// <summary>
		/// TextAlign of element.
		/// </summary>
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.TextAlign","CyraVex.Designer.RDLReport.Property.Display.TextAlign.Description","Property.Category.Display")]
        [Browsable(false)]
		public string TextAlign
		{
			get
			{
				return item.Style.TextAlign;
			}
			set
			{
                item.Style.TextAlign=value;
			}
		}
		
		/// <summary>
		/// Text decoration.
		/// </summary>
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.TextDecoration","CyraVex.Designer.RDLReport.Property.Display.TextDecoration.Description","Property.Category.Display")]
        [Browsable(false)]
		public string TextDecoration
		{
			get
			{
				return item.Style.TextDecoration;
			}
			set
			{
                item.Style.TextDecoration=value;
			}
		}

		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.International.UnicodeBiDi","CyraVex.Designer.RDLReport.Property.International.UnicodeBiDi.Description","Property.Category.International")]
        [Browsable(false)]
		public UnicodeBiDiEnum UnicodeBiDi
		{
			get
			{
				return item.Style.UnicodeBiDi;
			}
			set
			{
                item.Style.UnicodeBiDi=value;
			}
		}

		/// <summary>
		/// Vertical alignment.
		/// </summary>
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.VerticalAlign","CyraVex.Designer.RDLReport.Property.Display.VerticalAlign.Description","Property.Category.Display")]
        [Browsable(false)]
		public VerticalAlignEnum VerticalAlign
		{
			get
			{
				return item.Style.VerticalAlign;
			}
			set
			{
                item.Style.VerticalAlign=value;
			}
		}
	
		[SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.International.WritingMode","CyraVex.Designer.RDLReport.Property.International.WritingMode.Description","Property.Category.International")]
        [Browsable(false)]
		public WritingModeEnum WritingMode
		{
			get
			{
				return item.Style.WritingMode;
			}
			set
			{
                item.Style.WritingMode=value;
			}
		}

		#endregion

        /// <summary>
        /// Paints the background of the element with a design frame.
        /// </summary>
        /// <param name="context"> 上下文 </param>
        /// <param name="rectangle"> 矩形 </param>
        public void PaintStyleBackground(GraphicContext context, Rectangle rectangle)
        {
            // Without a Graphics object nothing is drawn at all.
            if (context.Graphics == null) return;

            Image image = null;
            // An embedded image takes precedence; the wrapper's own Image is used only when there
            // is no embedded image info.
            if (this.BackgroundImage != null && this.BackgroundImage.EmbeddedImageInfo != null)
            {
                image = BackgroundImage.EmbeddedImageInfo.Image;
            }
            else if (this.BackgroundImage != null)
            {
                image = this.BackgroundImage.Image;
            }

            // Draws with DarkGray as the frame color, where PaintBackgroundNoDesignFrame passes
            // Transparent. Passing rectangle.Left and rectangle.Top anchors the image at the
            // rectangle's corner. With no wrapper the repeat mode is NoRepeat.
            BaseElement.DrawBorderAndBackground(context.Graphics, Item.Style,
                    image, (this.BackgroundImage != null) ? this.BackgroundImage.Repeat : BackgroundRepeatEn.NoRepeat, true,
                    rectangle, System.Drawing.Color.DarkGray, rectangle.Left, rectangle.Top);
        }

		/// <summary>
		/// Identical to PaintStyleBackground except that the frame color is Transparent.
		/// </summary>
		public void PaintBackgroundNoDesignFrame(GraphicContext context, Rectangle rectangle)
		{
			if (context.Graphics == null) return;

			Image image = null;
            if (this.BackgroundImage != null && this.BackgroundImage.EmbeddedImageInfo != null)
            {
                image = BackgroundImage.EmbeddedImageInfo.Image;
            }
            else if (this.BackgroundImage != null && this.BackgroundImage.Image != null)
            {
                image = this.BackgroundImage.Image;
            }

			BaseElement.DrawBorderAndBackground(context.Graphics, Item.Style,
				image, (this.BackgroundImage != null) ? this.BackgroundImage.Repeat : BackgroundRepeatEn.NoRepeat, true,
				rectangle, System.Drawing.Color.Transparent, rectangle.Left, rectangle.Top);
		}      
		/// <summary>
		/// Draws the four edges clockwise from the top-left corner. For each side, width, color and
		/// style come from that side if it is set, otherwise from Default, otherwise from the
		/// built-in values of 1 pixel, Black and None. Any side whose resolved style is None is
		/// skipped.
		/// </summary>
		public void PaintStyleBorder(GraphicContext context, Rectangle b)
        {
            Graphics g = context.Graphics;
            if (g == null) return;

            // The top edge runs horizontally, so its end point reuses b.Top as its y value.
            // Example: b = (10, 20, 100, 50) gives top (10,20)-(110,20), right (110,20)-(110,70),
            // bottom (110,70)-(10,70) and left (10,70)-(10,20).
            int left = b.Left;
            int top = b.Top;
            int right = b.Left + b.Width;
            int bottom = b.Top;

            int right1 = b.Left + b.Width;
            int bottom1 = b.Top + b.Height;
            int left1 = b.Left;
            int bottom2 = b.Top + b.Height;

            // Get thickness of lines in pixel
            int topThickness = 1;
            int rightThickness = 1;
            int bottomThickness = 1;
            int leftThickness = 1;
            // An empty side width falls back to Default. For example, with Top empty and Default
            // set, topThickness becomes UnitToPixel(Default). If both are empty, the thickness
            // stays 1.
            if (!Border.BorderWidth.Top.IsEmpty)
                topThickness = ReportLayout.UnitToPixel(Border.BorderWidth.Top);
            else if (!Border.BorderWidth.Default.IsEmpty)
                topThickness = ReportLayout.UnitToPixel(Border.BorderWidth.Default);

            if (!Border.BorderWidth.Right.IsEmpty)
                rightThickness = ReportLayout.UnitToPixel(Border.BorderWidth.Right);
            else if (!Border.BorderWidth.Default.IsEmpty)
                rightThickness = ReportLayout.UnitToPixel(Border.BorderWidth.Default);

            if (!Border.BorderWidth.Bottom.IsEmpty)
                bottomThickness = ReportLayout.UnitToPixel(Border.BorderWidth.Bottom);
            else if (!Border.BorderWidth.Default.IsEmpty)
                bottomThickness = ReportLayout.UnitToPixel(Border.BorderWidth.Default);

            if (!Border.BorderWidth.Left.IsEmpty)
                leftThickness = ReportLayout.UnitToPixel(Border.BorderWidth.Left);
            else if (!Border.BorderWidth.Default.IsEmpty)
                leftThickness = ReportLayout.UnitToPixel(Border.BorderWidth.Default);

            // Get color of lines
            Color topColor = System.Drawing.Color.Black;
            Color rightColor = System.Drawing.Color.Black;
            Color bottomColor = System.Drawing.Color.Black;
            Color leftColor = System.Drawing.Color.Black;
            // Colors resolve the same way: side color, then Default, then Black.
            if (!Border.BorderColor.Top.IsEmpty)
                topColor = Border.BorderColor.Top.Color;
            else if (!Border.BorderColor.Default.IsEmpty)
                topColor = Border.BorderColor.Default.Color;

            if (!Border.BorderColor.Right.IsEmpty)
                rightColor = Border.BorderColor.Right.Color;
            else if (!Border.BorderColor.Default.IsEmpty)
                rightColor = Border.BorderColor.Default.Color;

            if (!Border.BorderColor.Bottom.IsEmpty)
                bottomColor = Border.BorderColor.Bottom.Color;
            else if (!Border.BorderColor.Default.IsEmpty)
                bottomColor = Border.BorderColor.Default.Color;

            if (!Border.BorderColor.Left.IsEmpty)
                leftColor = Border.BorderColor.Left.Color;
            else if (!Border.BorderColor.Default.IsEmpty)
                leftColor = Border.BorderColor.Default.Color;
           
            // Style
            BorderStyleEnum topStyle = BorderStyleEnum.None;
            BorderStyleEnum rightStyle = BorderStyleEnum.None;
            BorderStyleEnum bottomStyle = BorderStyleEnum.None;
            BorderStyleEnum leftStyle = BorderStyleEnum.None;
            // None on a side counts as "not set", so a side explicitly set to None is still drawn
            // whenever Default is not None.
            if (Border.BorderStyle.Top != BorderStyleEnum.None)
                topStyle = Border.BorderStyle.Top;
            else if(Border.BorderStyle.Default != BorderStyleEnum.None)
                topStyle = Border.BorderStyle.Default;

            if (Border.BorderStyle.Right != BorderStyleEnum.None)
                rightStyle = Border.BorderStyle.Right;
            else if (Border.BorderStyle.Default != BorderStyleEnum.None)
                rightStyle = Border.BorderStyle.Default;

            if (Border.BorderStyle.Bottom != BorderStyleEnum.None)
                bottomStyle = Border.BorderStyle.Bottom;
            else if (Border.BorderStyle.Default != BorderStyleEnum.None)
                bottomStyle = Border.BorderStyle.Default;

            if (Border.BorderStyle.Left != BorderStyleEnum.None)
                leftStyle = Border.BorderStyle.Left;
            else if (Border.BorderStyle.Default != BorderStyleEnum.None)
                leftStyle = Border.BorderStyle.Default;



            // Top
            Pen pen = null;
            if (topStyle != BorderStyleEnum.None)
            {
                // GetPen builds the pen from the resolved color, pixel thickness and border style.
                // The pen variable is reassigned for each side that is drawn.
                pen=GetPen(topColor, topThickness, topStyle);
                g.DrawLine(pen,
                    new Point(left, top),
                    new Point(right, bottom));
            }
            // Right  
            if (rightStyle != BorderStyleEnum.None)
            {
                pen=GetPen(rightColor, rightThickness, rightStyle);
                
                g.DrawLine(pen,
                    new Point(right, bottom),
                    new Point(right1, bottom1));
            }
            // Bottom
            if (bottomStyle != BorderStyleEnum.None)
            {
                pen=GetPen(bottomColor, bottomThickness, bottomStyle);
                
                g.DrawLine(pen,
                    new Point(right1, bottom1),
                    new Point(left1, bottom2));
            }
            // Left
            if (leftStyle != BorderStyleEnum.None)
            {
                pen=GetPen(leftColor, leftThickness, leftStyle);
                g.DrawLine(pen, 
                    new Point(left1, bottom2),
                    new Point(left, top));
            }
            if (pen != null)
                pen.Dispose();
        }


		/// <summary>
		/// A padding beginning with "=" is an expression and is not parsed; it counts as a fixed 2
		/// pixels. Any other value is parsed as a Unit and converted to pixels. The string must not
		/// be null, since StartsWith is called on it directly.
		/// </summary>
		private static int GetPaddingInt(string padding)
		{
			if(padding.StartsWith("="))
				return 2;
			else
				return Designer.RDLReport.ReportLayout.UnitToPixel(UnitItem.Parse(padding));
		}

		/// <summary>
		/// Draws text inside the element's Bounds using the padding, font, color, alignment and
		/// writing mode from this style. The offset value is added in pixels to the left inset
		/// only.
		/// </summary>
		public void PaintStyleText(GraphicContext context, string text, int offset)
		{
			Graphics g = context.Graphics;
			if (g == null) return;
			try
			{				
				Rectangle rect = this.Bounds;
                int top    = GetPaddingInt(this.padding.Top);
				int right  = GetPaddingInt(this.padding.Right);
				int bottom = GetPaddingInt(this.padding.Bottom);
				int left = GetPaddingInt(this.padding.Left) + offset;

				// Padding is removed first, then the remaining width and height are scaled to 95%.
				// Example: Bounds (0,0,200,100), each padding 2, offset 0 gives X=2 and Y=2; width
				// 196 becomes 186 (from 186.2) and height 96 becomes 91 (from 91.2).
				rect.Y+=top;
				rect.X+=left;
				rect.Width-=(left+right);
				rect.Width=System.Convert.ToInt32(0.95*rect.Width);
				rect.Height-=(top+bottom);
				rect.Height=System.Convert.ToInt32(0.95*rect.Height);
				
                // The size falls back to 10 unless FontSize is non-empty, is not an expression and
                // converts to a positive size.
                float fontsize = 10;
				if(!string.IsNullOrEmpty(this.Font.FontSize) && !this.Font.FontSize.StartsWith("=") && UnitToFontSize(UnitItem.Parse(this.Font.FontSize))>0)
				{
					fontsize = UnitToFontSize(UnitItem.Parse(this.Font.FontSize));
				}
                FontFamily family = FontFamily.GenericSansSerif;
				// Searches all installed families by exact, case-sensitive name. If several match,
				// the last one wins; if none match, GenericSansSerif is kept.
				foreach(FontFamily ff in FontFamily.Families)
				{
					if(ff.Name == this.Font.FontFamily)
					{
						family = ff;
					}
				}
				
				// Weight, style and decoration are compared as strings against the enum names.
				// Underline and strikeout are mutually exclusive here, with Underline checked
				// first.
				FontStyle style = FontStyle.Regular;
				if(this.Font.FontWeight == FontWeightEnum.Bold.ToString())
				{
					style |= FontStyle.Bold;
				}
				if(this.Font.FontStyle == FontStyleEnum.Italic.ToString())
				{
					style |= FontStyle.Italic;
				}
				if(this.TextDecoration == TextDecorationEnum.Underline.ToString())
				{
					style |= FontStyle.Underline;
				}
				else if(this.TextDecoration == TextDecorationEnum.LineThrough.ToString())
				{
					style |= FontStyle.Strikeout;
				}
				Font font = new Font(family,fontsize,style);
				Brush brush = new SolidBrush(this.Color.Color);
				StringFormat sfromat = new StringFormat();
				// Values other than the four listed, including null, leave the StringFormat's
				// default alignment, which is Near.
				switch(this.TextAlign)
				{
					case "General":
						sfromat.Alignment = StringAlignment.Near; 
						break;
					case "Left":
						sfromat.Alignment = StringAlignment.Near; 
						break;
					case "Center":
						sfromat.Alignment = StringAlignment.Center; 
						break;
					case "Right":
						sfromat.Alignment = StringAlignment.Far; 
						break;
				}
				// Any other vertical alignment also keeps the default LineAlignment, which is
				// Near.
				switch(this.VerticalAlign)
				{
					case VerticalAlignEnum.Top:					
						sfromat.LineAlignment = StringAlignment.Near;
						break;
					case VerticalAlignEnum.Middle:
						sfromat.LineAlignment = StringAlignment.Center;
						break;
					case VerticalAlignEnum.Bottom:
						sfromat.LineAlignment = StringAlignment.Far;
						break;
				}
				// save clipping
				RectangleF oldclip = g.ClipBounds;
				// this is where we want to clip
				RectangleF rr = rect;
				// compute intersection
				rr.Intersect(oldclip);
				// The clip becomes the intersection of the text rectangle and the existing clip,
				// so text stays inside both. The old clip is put back after drawing.
				g.SetClip(rr);
				// For top-to-bottom, right-to-left mode, the origin is moved to the rectangle's
				// bottom-left corner and rotated -90 degrees so text runs upward. The layout
				// rectangle therefore swaps width and height.
				if(this.WritingMode == WritingModeEnum.TbRl)
				{
					System.Drawing.Drawing2D.GraphicsState gs = g.Save();
					g.TranslateTransform(rect.Left, rect.Bottom);
					g.RotateTransform(-90);
					g.DrawString(text, font, brush, new RectangleF(0, 0, rect.Height, rect.Width),sfromat);
					// Restoring the saved state undoes only the translate and rotate; the clip is
					// reset separately below.
					g.Restore(gs);
				}
				else
				{
					g.DrawString(text, font, brush, rect,sfromat);
				}
				// restore clipping
				g.SetClip(oldclip);
				// The font and brush are created on every call and released here once drawing is
				// done.
				brush.Dispose();
				font.Dispose();
			}
			catch(Exception)
			{
			}
		}

		#region Border,Font and Padding Properties

        /// <summary>
        /// Border
        /// </summary>
        private Border border;
        /// <summary>
        /// The constructor sets this wrapper, but the setter can replace it; PaintStyleBorder reads
        /// whichever wrapper is current.
        /// </summary>
        [Browsable(false)]
		public Border Border
        {
            get
            {
                return border;
            }
            set
            {
                border = value;
            }
        }

        /// <summary>
        /// Font
        /// </summary>
        private FontType font;
        /// <summary>
        /// Replaceable wrapper that PaintStyleText reads for font family, size, weight and style.
        /// </summary>
        [Browsable(false)]
		public FontType Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
            }
        }
        /// <summary>
        /// Padding
        /// </summary>
        private Padding padding;
        /// <summary>
        /// PaintStyleText reads this wrapper's side values through GetPaddingInt.
        /// </summary>
        [TypeConverter(typeof(CyraVex.Designer.RDLReport.TypeConverters.PaddingConverter))]
        [SimpleLocalizeAttribute("CyraVex.Designer.RDLReport.Property.Display.Padding","CyraVex.Designer.RDLReport.Property.Display.Padding.Description","Property.Category.Display")]
        [Browsable(false)]
        public Padding Padding
        {
            get
            {
                return padding;
            }
            set
            {
                padding = value;
            }
        }
	#endregion
    #region Protected Methods
        /// <summary>
        /// Returns null when there is no Context. Otherwise the Context is cast to
        /// ReportTemplateElementContext, and a context of any other type throws
        /// InvalidCastException. The BackgroundImage getter needs this to build its wrapper.
        /// </summary>
        internal ReportLayout Layout
        {
            get
            {
                ReportLayout layout = null;
                if (this.Context != null)
                {
                    layout = ((ReportTemplateElementContext)this.Context).Layout;
                }
                return layout;
            }
        }
        #endregion
        #region IToolBoxItem Members

        /// <summary>
        /// Style elements supply no icon for combo lists.
        /// </summary>
        public override Image ToComboIcon()
        {
            return null;
        }

        /// <summary>
        /// The element's Name is its combo-list text.
        /// </summary>
        public override string ToComboString()
        {
            return this.Name;
        }

        #endregion

    #region Helper Methods
			
		/// <summary>
		/// Opens the expression editor for a color, offering every name in StyleNames.ColorNames as
		/// a constant. The dialog starts with the color's current name, or "= " when that name is
		/// empty. Cancelling returns the input unchanged.
		/// </summary>
		protected ReportColor EditColorExpression(ReportColor color)
		{
			System.Collections.ArrayList constList = new System.Collections.ArrayList();
			foreach(string key in StyleNames.ColorNames)
			{
				constList.Add(new ColorStringValue(key));
			}
			EditExpression Dlg = new EditExpression();
			Dlg.Report = this.Report;
			Dlg.ConstList = constList;
			Dlg.DataSetText = this.ReportLayout.Document.ConvertDataSetName2Text(this.DataSetName);
			Dlg.InitialValue = this.ReportLayout.Document.ConvertValues2Texts(Dlg.DataSetText, string.IsNullOrEmpty(color.GetReportColorName()) ? "= " : color.GetReportColorName());
			if(Dlg.ShowDialog() == DialogResult.OK)
			{
				if(Dlg.Value.Trim() == "=")
				{
					// A bare "=" result clears the color to the default ReportColor.
					color = default(ReportColor);
				}
				else
				{
					// The converted expression text is paired with Transparent as its drawing
					// color. Painting code that reads Color.Color, such as the brush in
					// PaintStyleText, therefore uses Transparent for expression colors.
					color = new ReportColor(this.ReportLayout.Document.ConvertTexts2Values(Dlg.DataSetText, Dlg.Value), System.Drawing.Color.Transparent);
				}
			}
			return color;
		}
		#endregion

	    /// <summary>
	    /// Base cleanup runs first, then the item reference is dropped. The Border, Font and
	    /// Padding wrappers are left in place.
	    /// </summary>
	    public override void Dispose()
	    {
	        base.Dispose();
	        this.item = null;
	    }
	}
}
