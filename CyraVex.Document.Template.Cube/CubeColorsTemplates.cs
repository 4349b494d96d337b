/*
 * Holds color settings for a cube and converts them to an XML string and back. CubeColorsTemplates
 * keeps per-dimension and per-group GroupColors entries in two lists, plus up to four named
 * entries in Other. SaveToString and LoadFromString wrap its private WriteXml and LoadXml. Each
 * GroupColors carries three colors and a link to either a dimension or a group; on load, that link
 * is a new object holding only the ids read from attributes. The loader routes every GroupColors
 * element by the section element opened last before it, so the nesting that WriteXml produces is
 * what puts entries back in the right list.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Drawing.Design;

using CyraVex.Objects;
using CyraVex.DataEngine;
using CyraVex.Types;
using CyraVex.Resources;
using CyraVex.Types.Attribute;
using System.ComponentModel.Design;
using CyraVex.Types.Data;
using CyraVex.Document.Template.Cube.TypeEditors;
using CyraVex.Types.Util;
using System.ComponentModel.Design.Serialization;

namespace CyraVex.Document.Template.Cube
{
	public class CubeColorsTemplates
	{
        #region Definition

        /// <summary>
        /// Entries are written only when Group is non-null, and loaded only from the GroupsColors
        /// section when the entry's GroupIdStr produced a Group.
        /// </summary>
        public List<GroupColors> Groups = new List<GroupColors>();
        /// <summary>
        /// Entries are written only when Dimension is non-null, and loaded only from the
        /// DimensionsColors section when the entry had no GroupIdStr and so got a Dimension.
        /// </summary>
        public List<GroupColors> Dimensions = new List<GroupColors>();
        /// <summary>
        /// Keyed by the four ColorName constants; WriteXml and LoadXml handle only those four keys,
        /// so any other key is neither written nor restored.
        /// </summary>
        public Dictionary<string, GroupColors> Other = new Dictionary<string, GroupColors>();

        #endregion

        #region Constants

        public static string TAG_CubeColors = "CubeColors";

        public static string TAG_DimensionsColors = "DimensionsColors";
        public static string TAG_GroupsColors = "GroupsColors";

        public static string TAG_MeasureColor = "MeasureColor";
        public static string TAG_CaluclationColor = "CalculationColor";
        public static string TAG_EnabledColor = "EnabledColor";
        public static string TAG_DisabledColor = "DisabledColor";

        /// <summary>
        /// Dictionary keys for Other. They share text with the matching TAG_ element names, but
        /// WriteXml and LoadXml map key to tag explicitly, so the two can differ.
        /// </summary>
        public static string ColorNameMeasure = "MeasureColor";
        public static string ColorNameCalculation = "CalculationColor";
        public static string ColorNameEnabled = "EnabledColor";
        public static string ColorNameDisabled = "DisabledColor";

        #endregion

        #region Serialization and Deserialization

        public static CubeColorsTemplates LoadFromString(string settings)
        {
            CubeColorsTemplates cct = new CubeColorsTemplates();

            // Null or empty input gives an instance with all three collections empty rather than
            // an error.
            if (!string.IsNullOrEmpty(settings))
            {
                XmlTextReader xml = new XmlTextReader(new StringReader(settings));

                // If the root element is not CubeColors, LoadXml reads nothing and the collections
                // stay empty.
                cct.LoadXml(xml);
            }

            return cct;
        }

        public static string SaveToString(CubeColorsTemplates cct)
        {
            // A null template saves as an empty string, which LoadFromString turns back into an
            // empty template.
            if (cct == null) return string.Empty;

            StringBuilder builder = new StringBuilder();

            StringWriter swriter = new StringWriter(builder);

            // No XML declaration is written, so the string starts directly with the CubeColors
            // element.
            XmlTextWriter xml = new XmlTextWriter(swriter);

            cct.WriteXml(xml);

            // The XmlTextWriter buffers its output; flushing it first pushes the markup into the
            // StringWriter, and so into builder, before builder is read.
            xml.Flush();
            swriter.Flush();

            return builder.ToString();
        }

        private void WriteXml(XmlTextWriter xml)
        {
            xml.WriteStartElement(TAG_CubeColors);

            xml.WriteStartElement(TAG_DimensionsColors);

            foreach (GroupColors gc in Dimensions)
            {
                // Entries without a Dimension are skipped, matching LoadXml, which accepts only
                // entries with a Dimension in this section.
                if (gc.Dimension != null)
                gc.WriteXml(xml);
            }

            xml.WriteEndElement();

            xml.WriteStartElement(TAG_GroupsColors);

            foreach (GroupColors gc in Groups)
            {
                if (gc.Group != null)
                    gc.WriteXml(xml);
            }

            xml.WriteEndElement();

            // Each named color is wrapped in its own element holding one GroupColors child;
            // LoadXml uses the wrapper name to choose the dictionary key.
            if(Other.ContainsKey(ColorNameMeasure))
            {
                xml.WriteStartElement(TAG_MeasureColor);
                Other[ColorNameMeasure].WriteXml(xml);
                xml.WriteEndElement();
            }

            if (Other.ContainsKey(ColorNameCalculation))
            {
                xml.WriteStartElement(TAG_CaluclationColor);
                Other[ColorNameCalculation].WriteXml(xml);
                xml.WriteEndElement();
            }

            if (Other.ContainsKey(ColorNameEnabled))
            {
                xml.WriteStartElement(TAG_EnabledColor);
                Other[ColorNameEnabled].WriteXml(xml);
                xml.WriteEndElement();
            }

            if (Other.ContainsKey(ColorNameDisabled))
            {
                xml.WriteStartElement(TAG_DisabledColor);
                Other[ColorNameDisabled].WriteXml(xml);
                xml.WriteEndElement();
            }

            xml.WriteEndElement();
        }

        private void LoadXml(XmlTextReader xml)
        {
            // All three collections are cleared first, so loading replaces rather than merges,
            // even when the input has no CubeColors element.
            Groups.Clear();

            Dimensions.Clear();

            Other.Clear();

            // name remembers the most recent section or named-color element. It is not reset at
            // end tags, so a GroupColors is routed by the last wrapper opened before it.
            string name = string.Empty;

            // IsStartElement moves past the declaration and whitespace to the first content node
            // before the name is compared.
            if (xml.IsStartElement() && xml.Name == TAG_CubeColors)
            {
                while (xml.Read())
                {
                    // Stops at the closing CubeColors tag; anything after it is ignored.
                    if (xml.NodeType == XmlNodeType.EndElement && xml.Name == TAG_CubeColors)
                        break;

                    if (xml.NodeType == XmlNodeType.Element)
                    {
                        if (xml.Name == TAG_DimensionsColors || xml.Name == TAG_GroupsColors ||
                            xml.Name == TAG_MeasureColor || xml.Name == TAG_CaluclationColor ||
                            xml.Name == TAG_EnabledColor || xml.Name == TAG_DisabledColor)
                        {
                            name = xml.Name;
                        }
                        else if (xml.Name == GroupColors.TAG_GroupColors) 
                        {
                            // The constructor only reads attributes and does not move the reader,
                            // so the next Read continues with the node after this self-closing
                            // element.
                            GroupColors gc = new GroupColors(xml);

                            // An entry under DimensionsColors that carries a GroupIdStr loads with
                            // only Group set and is dropped here; likewise, a group entry without
                            // GroupIdStr is dropped by the next branch.
                            if (name == TAG_DimensionsColors && gc.Dimension != null)
                            {
                                Dimensions.Add(gc);
                            }
                            else if (name == TAG_GroupsColors && gc.Group != null)
                            {
                                Groups.Add(gc);
                            }
                            else if (name == TAG_MeasureColor)
                            {
                                // Dictionary.Add throws ArgumentException if the same named-color
                                // element appears twice, which aborts the load.
                                this.Other.Add(ColorNameMeasure, gc); 
                            }
                            else if (name == TAG_CaluclationColor)
                            {
                                this.Other.Add(ColorNameCalculation, gc);
                            }
                            else if (name == TAG_EnabledColor)
                            {
                                this.Other.Add(ColorNameEnabled, gc);
                            }
                            else if (name == TAG_DisabledColor)
                            {
                                this.Other.Add(ColorNameDisabled, gc);
                            }

                        }

                    }
                }
            }

        }

        #endregion
    }

    /// <summary>
    /// Holds three colors for one dimension or group entry; Dimension or Group says which entry the
    /// colors belong to, and WriteXml stores only their ids.
    /// </summary>
    public class GroupColors : ICloneable
    {
        public static string TAG_GroupColors = "GroupColors";
        public static string TAG_TopLeftColor = "TopLeftColor";
        public static string TAG_BottomRightColor = "BottomRightColor";

        public static string TAG_TextColor = "TextColor";

        public static string TAG_DimensionId = "DimensionId";
        public static string TAG_GroupIdStr = "GroupIdStr";

        /// <summary>
        /// Color attributes that are missing on load leave these at default(Color), which is
        /// Color.Empty.
        /// </summary>
        public Color TopLeftColor;

        public Color BottomRightColor;

        public Color TextColor;

        public CyraVexDimension Dimension;

        public CyraVexGroup Group;

        public GroupColors(Color topLeftColor, Color bottomRightColor, Color textColor, CyraVexDimension dimension, CyraVexGroup group)
        {
            this.TopLeftColor = topLeftColor;
            this.BottomRightColor = bottomRightColor;
            this.TextColor = textColor;
            this.Dimension = dimension;
            this.Group = group;
        }

        /// <summary>
        /// Fields not found in the element keep their defaults; if the reader is not on a
        /// GroupColors start element, nothing is read and both Dimension and Group stay null.
        /// </summary>
        public GroupColors(XmlTextReader xml)
        {
            ReadXml(xml);
        }

        public override string ToString()
        {
            // A non-empty dimension name takes precedence over the group name; if neither name is
            // set, the result is an empty string.
            if(Dimension != null && Dimension.Name != null && Dimension.Name != "")
                return Dimension.Name;
            if (Group != null && Group.Name != null && Group.Name != "")
                return Group.Name;

            return "";
        }

        /// <summary>
        /// Shallow copy: the new entry shares the same Dimension and Group objects, and only the
        /// Color values are copied.
        /// </summary>
        public object Clone()
        {
            return new GroupColors(TopLeftColor, BottomRightColor, TextColor, Dimension, Group);
        }

        public void ReadXml(XmlTextReader xml)
        {
            if (xml.IsStartElement() && xml.Name == TAG_GroupColors)
            {
                string attr = xml.GetAttribute(TAG_TopLeftColor);
                if (!string.IsNullOrEmpty(attr))
                {
                    // Colors are stored as signed ARGB integers; for example, opaque red is
                    // -65536. A non-numeric attribute makes Convert.ToInt32 throw FormatException.
                    TopLeftColor = Color.FromArgb(Convert.ToInt32(attr));
                }

                attr = xml.GetAttribute(TAG_BottomRightColor);
                if (!string.IsNullOrEmpty(attr))
                {
                    BottomRightColor = Color.FromArgb(Convert.ToInt32(attr));
                }

                attr = xml.GetAttribute(TAG_TextColor);
                if (!string.IsNullOrEmpty(attr))
                {
                    TextColor = Color.FromArgb(Convert.ToInt32(attr));
                }

                // DimensionId defaults to 0 when absent, and is used for either kind of link.
                int did = 0;

                attr = xml.GetAttribute(TAG_DimensionId);
                if (!string.IsNullOrEmpty(attr))
                {
                    did = Convert.ToInt32(attr);
                }

                attr = xml.GetAttribute(TAG_GroupIdStr);
                // A non-empty GroupIdStr decides the link kind: with it only Group is created, and
                // without it only Dimension. For example, DimensionId="7" alone gives Dimension.Id
                // 7; adding GroupIdStr="g1" gives a Group with IdStr g1 and DimensionId 7.
                if (string.IsNullOrEmpty(attr))
                {
                    Dimension = new CyraVexDimension();
                    Dimension.Id = did;
                }
                else
                {
                    Group = new CyraVexGroup();
                    Group.IdStr = attr;
                    Group.DimensionId = did;
                }
            }
        }
        public void WriteXml(XmlTextWriter xml)
        {
            xml.WriteStartElement(TAG_GroupColors);
            xml.WriteAttributeString(TAG_TopLeftColor, TopLeftColor.ToArgb().ToString());
            xml.WriteAttributeString(TAG_BottomRightColor, BottomRightColor.ToArgb().ToString());
            xml.WriteAttributeString(TAG_TextColor, TextColor.ToArgb().ToString());

            if (Dimension != null || Group != null)
            {
                // When both links are set, the dimension's Id is written along with GroupIdStr, so
                // a reload yields only a Group carrying that dimension id.
                xml.WriteAttributeString(TAG_DimensionId, Dimension != null ? Dimension.Id.ToString() : Group.DimensionId.ToString());
            }

            if (Group != null)
            {
                xml.WriteAttributeString(TAG_GroupIdStr, Group.IdStr);
            }

            // Nothing was written inside the element, so XmlTextWriter closes it as a self-closing
            // tag.
            xml.WriteEndElement();
        }
    }
}
