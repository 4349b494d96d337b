/*
 * Renders one report page at a time as an SVG string, scaling every coordinate by about four
 * thirds through the inherited Scale. Render writes the plus and minus navigator icons into a defs
 * block before drawing the page, because RenderNavigator refers to them by id for every toggle
 * text element. A missing image is written as an SVG image element that points to its picture
 * name, so the viewer loads the file itself.
 */
using System.Drawing;
using System.Xml;
using CyraVex.Rendering;

namespace CyraVex.Rdl.Render
{
	public class RenderToSvg:RenderToMetaghaphics
	{
		public RenderToSvg()
		{
            RenderNavigators = true;
            // A page 600 units wide therefore yields an SVG about 800 wide; RenderElement and
            // RenderBorder apply the same factor to every element.
            Scale = 1.33333333333333333d;
		}

		protected override Rectangle RenderNavigator(MetaGraphics canvas, Element element, Rectangle rect)
		{
			SVGGraphics svg = canvas as SVGGraphics;
			if (svg == null)
				return rect;

			XmlTextWriter writer = svg.GetXmlWriter();
			writer.WriteStartElement("use");
			writer.WriteAttributeString("x",rect.X.ToString());
			writer.WriteAttributeString("y",rect.Y.ToString());
			// A closed element shows the plus icon and an open one the minus icon; both ids are
			// defined by WriteNavigators.
			writer.WriteAttributeString("xlink:href", (element.IsClose? "#naviPlus" : "#naviMinus"));
			writer.WriteEndElement();

			// The text starts 10 units to the right, just past the 9-wide icon.
			return new Rectangle(rect.X + 10, rect.Y, rect.Width - 10, rect.Height);
		}

		/// <summary>
		/// The plus icon is a 9 by 9 white box with a horizontal and a vertical stroke, and the
		/// minus icon has only the horizontal stroke.
		/// </summary>
		private void WriteNavigators(SVGGraphics svg)
		{
			XmlTextWriter writer = svg.GetXmlWriter();
			writer.WriteStartElement("defs");
			
			writer.WriteStartElement("g");
			
			writer.WriteAttributeString( "id","naviPlus");				// plus navigator
			writer.WriteStartElement("rect");
			writer.WriteAttributeString("x","0");
			writer.WriteAttributeString("y", "0");
			writer.WriteAttributeString("width", "9");
			writer.WriteAttributeString("height", "9");
			writer.WriteAttributeString("fill","#ffffff");
			writer.WriteAttributeString("stroke","#000000");
			writer.WriteEndElement(); // rect
			writer.WriteStartElement("line");
			writer.WriteAttributeString("x1","1.5");
			writer.WriteAttributeString("y1","4.5");
			writer.WriteAttributeString("x2","8");
			writer.WriteAttributeString("y2","4.5");
			writer.WriteAttributeString("stroke","#000000");
			writer.WriteEndElement(); // line
			writer.WriteStartElement("line");
			writer.WriteAttributeString("x1","4.5");
			writer.WriteAttributeString("y1","1.5");
			writer.WriteAttributeString("x2","4.5");
			writer.WriteAttributeString("y2","8");
			writer.WriteAttributeString("stroke","#000000");
			writer.WriteEndElement(); // line
			writer.WriteFullEndElement(); // g

			writer.WriteStartElement("g");
			writer.WriteAttributeString( "id","naviMinus");		// minus navigator
			writer.WriteStartElement("rect");
			writer.WriteAttributeString("x","0");
			writer.WriteAttributeString("y","0");
			writer.WriteAttributeString("width","9");
			writer.WriteAttributeString("height","9");
			writer.WriteAttributeString("fill","#ffffff");
			writer.WriteAttributeString("stroke","#000000");
			writer.WriteEndElement(); // rect
			writer.WriteStartElement("line");
			writer.WriteAttributeString("x1","1.5");
			writer.WriteAttributeString("y1","4.5");
			writer.WriteAttributeString("x2","8");
			writer.WriteAttributeString("y2","4.5");
			writer.WriteAttributeString("stroke","#000000");
			writer.WriteEndElement(); // line
			writer.WriteFullEndElement(); // g
			writer.WriteFullEndElement(); // defs
		}


		public string Render(PageSpliter pageRender, int pageNumber)
		{
			SinglePage page = pageRender.Pages[pageNumber];
			Size pageSize = pageRender.PageSize(page);

			// The canvas size is scaled and then cut to whole units, so it agrees with the scaled
			// element coordinates.
			SVGGraphics w = new SVGGraphics((float)(int)(pageSize.Width * Scale), (float)(int)(pageSize.Height * Scale));

			WriteNavigators(w);
			RenderPage(pageRender, pageNumber, w);

			string result = w.SaveToString();
			w.Dispose();
			return result;
		}

		protected override void RenderImage(MetaGraphics canvas, ImageElement element, Rectangle rect)
		{
			Image image = element.GetImage(new Rectangle(0, 0, (int)(rect.Width / Scale), (int)(rect.Height / Scale)), 1);
			
			if (image != null)
			{
				canvas.DrawImage(image, element.CalculateRectangle(image, rect, 1, 1));
			}
			else
			{
				SVGGraphics gg = canvas as SVGGraphics;
				if (gg == null)
					return;

				XmlTextWriter w = gg.GetXmlWriter();
				w.WriteStartElement("image");
				w.WriteAttributeString("x",rect.X.ToString());
				w.WriteAttributeString("y",rect.Y.ToString());
				w.WriteAttributeString("width",rect.Width.ToString());
				w.WriteAttributeString("height",rect.Height.ToString());
                // The href attribute is only written when a picture name exists; otherwise the
                // image element is left without a source.
                if (!string.IsNullOrEmpty(element.PictureName))
				    w.WriteAttributeString("href",element.PictureName);
				w.WriteEndElement();
			}
		}
 
    }
}
