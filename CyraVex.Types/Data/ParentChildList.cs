using System;
using System.Collections.Generic;
using System.Xml;
using CyraVex.Types.Util;

namespace CyraVex.Types.Data
{
    /// <summary>
    /// One parent-child relation a variable is calculated over (a "Calculation" element): the
    /// relation's Name (its table is PC_Name) and which levels count (Type, see LevelType).
    /// GroupId and DimensionId are filled in from the database when data is loaded.
    /// </summary>
    public class ParentChildDescriptor
    {
        /// <summary>
        /// Values of Type: 0 takes every level, any all but the object itself, up the object and
        /// its direct children, down the direct children only.
        /// </summary>
        public static class LevelType
        {
            public const int any = 1;
            public const int up = 2;
            public const int down = 3;
        }

        public string Name;
        public string Text;
        public int Type;
        public string RefDimId;
        public string RefDimText;
        public int GroupId;
        public int DimensionId;
    }

    /// <summary>
    /// The parent-child relations of a variable, read from and written to its "CalculationModel"
    /// element.
    /// </summary>
    public class ParentChildList : List<ParentChildDescriptor>
    {
        public const string XML_TAG = "CalculationModel";

        public ParentChildList()
        {
        }

        public ParentChildList(XmlReader reader)
        {
            XmlUtil.ReadTo(reader, XML_TAG);
            if (reader.IsEmptyElement)
                return;
            while (XmlUtil.Read(reader))
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Calculation")
                {
                    ParentChildDescriptor pc = new ParentChildDescriptor();
                    pc.Name = reader.GetAttribute("Name");
                    pc.Text = reader.GetAttribute("Text");
                    pc.Type = XmlUtil.ToInt32(reader.GetAttribute("Type"), 0);
                    pc.RefDimId = reader.GetAttribute("RefDimId");
                    pc.RefDimText = reader.GetAttribute("RefDimText");
                    Add(pc);
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_TAG)
                    break;
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(XML_TAG);
            foreach (ParentChildDescriptor pc in this)
            {
                writer.WriteStartElement("Calculation");
                writer.WriteAttributeString("Name", pc.Name);
                if (pc.Text != null) writer.WriteAttributeString("Text", pc.Text);
                writer.WriteAttributeString("Type", XmlUtil.ToString(pc.Type));
                if (pc.RefDimId != null) writer.WriteAttributeString("RefDimId", pc.RefDimId);
                if (pc.RefDimText != null) writer.WriteAttributeString("RefDimText", pc.RefDimText);
                writer.WriteEndElement();
            }
            writer.WriteFullEndElement();
        }
    }
}
