using System.Reflection;
using System.Xml;
using CyraVex.Resources;
using CyraVex.Types.Util;

namespace CyraVex.Document.Template.Dashboard.Item.Responsive
{
    /// <summary>
    /// How an item sits in a responsive dashboard's grid: the share of the screen width it takes
    /// and its height in pixels (-1: as high as its content needs, shown as "Auto").
    /// </summary>
    public class ResponsiveItemProperties
    {
        public enum SizeOnScreen
        {
            Full = 0,
            Half = 1,
            Third = 2,
            Quarter = 3
        }

        public static string AutoHeightText
        {
            get { return Text.GetLocal(Assembly.GetExecutingAssembly(), "RespItem.Height.Auto"); }
        }

        public SizeOnScreen ScreenSize { get; set; }

        public int Height { get; set; }

        public ResponsiveItemProperties()
        {
            ScreenSize = SizeOnScreen.Full;
            Height = -1;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, "ResponsiveProperties");
            ScreenSize = (SizeOnScreen)reader.GetAttribute("ScreenSize").ToInt32((int)SizeOnScreen.Full);
            Height = reader.GetAttribute("Height").ToInt32(-1);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ResponsiveProperties");
            writer.WriteAttributeString("ScreenSize", XmlUtil.ToString((int)ScreenSize));
            writer.WriteAttributeString("Height", XmlUtil.ToString(Height));
            writer.WriteEndElement();
        }
    }
}
