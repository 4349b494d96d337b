/*
 * Builds a UTF-8 XML "CubeLayout" document as a byte array from the measure spaces of a formatted
 * document. Generate walks each space and writes one CubeColumn per ordered field, with its
 * caption, width, format, aggregate and colors. It then writes a CubeSpace that lists the
 * horizontal and vertical level columns and the measure columns. Colors come from one of two
 * sources. When CubeColors is non-negative, ApplyColors seeds a per-space gradient that
 * GenerateColors advances field by field. Otherwise a fixed palette is cycled by field index. The
 * gradient lives in shared instance fields, so ApplyColors must run for a space before that
 * space's fields are written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CyraVex.DataEngine;
using System.Xml;
using System.IO;
using System.Drawing;
using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    internal class ViewGenerator
    {
        /// <summary>
        /// Fixed palette used when ColorSchema is negative; these three 8-entry arrays are indexed
        /// in parallel, giving Color1, Color2 and the text color for the same slot.
        /// </summary>
        private Color[] colorListFirst = new Color[] { Color.FromArgb(173, 26, 41), Color.LightSkyBlue, Color.FromArgb(94, 102, 24), Color.FromArgb(239, 129, 26), Color.FromArgb(65, 58, 144), Color.FromArgb(141, 21, 81), Color.FromArgb(78, 86, 90), Color.FromArgb(120, 62, 15) };
        private Color[] colorListSecond = new Color[] { Color.FromArgb(219, 52, 77), Color.SteelBlue, Color.FromArgb(147, 163, 65), Color.FromArgb(242, 159, 87), Color.FromArgb(123, 109, 186), Color.FromArgb(194, 77, 120), Color.FromArgb(90, 168, 180), Color.FromArgb(171, 116, 72) };
        private Color[] colorListText = new Color[] { Color.White, Color.Black, Color.White, Color.Black, Color.White, Color.White, Color.White, Color.White };
        /// <summary>
        /// Copied from the document in Generate; its sign selects gradient mode (zero or more) or
        /// palette mode.
        /// </summary>
        private int ColorSchema;
        /// <summary>
        /// Per-field increments for the three gradient tables: index 0 for placement-0 levels, 1
        /// for levels with any other placement, 2 for everything else.
        /// </summary>
        private float[] StepR = new float[3];
        private float[] StepG = new float[3];
        private float[] StepB = new float[3];
        /// <summary>
        /// Running color components for each table; GenerateColors reads them and then adds the
        /// matching step.
        /// </summary>
        private float[] SchemaR = new float[3];
        private float[] SchemaG = new float[3];
        private float[] SchemaB = new float[3];
        private const int COLOR_TABLE = 3;

        /// <summary>
        /// Start colors, three per schema (bracketed header/footer blocks, separate header/footer
        /// blocks, rest of table), so 18 entries cover six schemas.
        /// </summary>
        private Color[] SchemaStartColor = new Color[COLOR_TABLE * 6] {
                // Стандартная
                ColorTranslator.FromHtml("#314288"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#314288"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#eeeeee"), // Остальная таблица
                // Синя
                ColorTranslator.FromHtml("#65a8ff"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#65a8ff"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#dcdcdc"), // Остальная таблица
                // Пустая
                Color.White, // Скобка (блоки в заголовке/подвале)
                Color.White, // Разделенные блоки в заголовке/подвале
                Color.White, // Остальная таблица
                // Зеленая
                ColorTranslator.FromHtml("#1acd4d"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#1acd4d"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#eeeeee"), // Остальная таблица
                ColorTranslator.FromHtml("#87d389"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#87d389"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#cbcbcb"), // Остальная таблица
                ColorTranslator.FromHtml("#ffca86"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#ffca86"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#eeeeee") // Остальная таблица
            };

        /// <summary>
        /// End colors in the same layout as SchemaStartColor; each table fades from its start entry
        /// toward this one.
        /// </summary>
        private Color[] SchemaFinalColor = new Color[COLOR_TABLE * 6] {
                // Стандартная
                ColorTranslator.FromHtml("#e0e0e0"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#e0e0e0"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#eeeeee"), // Остальная таблица
                // Синя
                ColorTranslator.FromHtml("#cdd3fd"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#cdd3fd"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#dcdcdc"), // Остальная таблица
                // Пустая
                Color.White, // Скобка (блоки в заголовке/подвале)
                Color.White, // Разделенные блоки в заголовке/подвале
                Color.White, // Остальная таблица
                ColorTranslator.FromHtml("#e0e0e0"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#e0e0e0"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#eeeeee"), // Остальная таблица
                ColorTranslator.FromHtml("#c7edd4"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#c7edd4"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#cbcbcb"), // Остальная таблица
                ColorTranslator.FromHtml("#fffbdf"), // Скобка (блоки в заголовке/подвале)
                ColorTranslator.FromHtml("#fffbdf"), // Разделенные блоки в заголовке/подвале
                ColorTranslator.FromHtml("#e4e4e4") // Остальная таблица
            };

        /// <summary>
        /// Larger schema numbers fall back to the last schema, and the number becomes an offset
        /// (schema 1 uses entries 3 to 5). Levels are counted per table so the steps spread
        /// start-to-final over that many fields. Example: three placement-0 levels in schema 0 give
        /// step 2, so red goes 49, 136.5, 224.
        /// </summary>
        private void ApplyColors(ExternalMeasureSpace space, int schemaNumber)
        {
            if (schemaNumber > 5) schemaNumber = 5;
            schemaNumber *= COLOR_TABLE;

            int[] cnt = new int[3];

            foreach (ExternalLevel level in space.Levels)
            {
                // Placement 0 counts toward table 0 and any other placement toward table 1; table
                // 2 stays at zero, so its step is zero and its color stays constant.
                cnt[level.Placement == 0 ? 0 : 1]++;
            }

            for (int i = 0; i < 3; i++)
            {
                int step = cnt[i] - 1;

                Color color1 = SchemaStartColor[schemaNumber + i];
                Color color2 = SchemaFinalColor[schemaNumber + i];

                SchemaR[i] = color1.R;
                SchemaG[i] = color1.G;
                SchemaB[i] = color1.B;

                // With zero or one entry the step is zero, which avoids dividing by zero and
                // leaves a lone level at its start color.
                StepR[i] = step > 0 ? (float)(color2.R - color1.R) / step : 0;
                StepG[i] = step > 0 ? (float)(color2.G - color1.G) / step : 0;
                StepB[i] = step > 0 ? (float)(color2.B - color1.B) / step : 0;
            }
        }

        private void GenerateColors(XmlTextWriter xml, ExternalField field, int fieldIndex, ExternalMeasureSpace space)
        {
            // Gradient mode: the field's table picks the current shade, which is then advanced.
            if (ColorSchema >= 0)
            {
                // Fields not matched to a level below use table 2.
                int level_type = 2;

                // Only fields at an index up to GroupingCount are searched among the levels, and
                // the first level whose Field matches decides the placement.
                if (fieldIndex <= space.GroupingCount)
                {
                    foreach (ExternalLevel level in space.Levels)
                    {
                        if (level.Field == field)
                        {
                            level_type = level.Placement;
                            break;
                        }
                    }
                }

                // The float components are truncated to whole byte values.
                Color clrBase = Color.FromArgb(
                    (int)SchemaR[level_type],
                    (int)SchemaG[level_type],
                    (int)SchemaB[level_type]
                    );

                xml.WriteAttributeString("Color1", ColorTranslator.ToHtml(clrBase));
                xml.WriteAttributeString("Color2", ColorTranslator.ToHtml(clrBase));

                // Weighted brightness picks a readable text color. For #314288, 49*0.29 + 66*0.587
                // + 136*0.114 ≈ 68, which is not above 128, so the text is white.
                int brithness = (int)(clrBase.R * 0.29 + clrBase.G * 0.587 + clrBase.B * 0.114);

                xml.WriteAttributeString("ColorF", ColorTranslator.ToHtml( brithness > 128 ? Color.Black : Color.White));

                // Advancing after writing means the next field in the same table gets the next
                // shade.
                SchemaR[level_type] += StepR[level_type];
                SchemaG[level_type] += StepG[level_type];
                SchemaB[level_type] += StepB[level_type];
            }
            else
            {
                // Palette mode: a negative grouping count is treated as zero.
                int groupingCount = space.GroupingCount > 0 ?
                    space.GroupingCount : 0;

                // Grouping fields and fields with a non-negative ConvertToDimension take the
                // palette slot index mod 8; index 9 gets slot 1. All other fields are Gainsboro
                // with black text.
                int color_id =
                    fieldIndex < groupingCount || field.ConvertToDimension >= 0 ?
                    fieldIndex % colorListFirst.Length : -1;

                xml.WriteAttributeString("Color1", ColorTranslator.ToHtml(color_id >= 0 ? colorListFirst[color_id] : Color.Gainsboro));
                xml.WriteAttributeString("Color2", ColorTranslator.ToHtml(color_id >= 0 ? colorListSecond[color_id] : Color.Gainsboro));
                xml.WriteAttributeString("ColorF", ColorTranslator.ToHtml(color_id >= 0 ? colorListText[color_id] : Color.Black));
            }
        }

        private void WriteField(XmlTextWriter xml, ExternalField field, int fieldIndex, ExternalMeasureSpace space)
        {
            // Fields with a non-positive Id or Width produce no column. The "C"+Id value is what
            // WriteLevels and the Measure element refer to.
            if (field.Id > 0 && field.Width > 0)
            {
                xml.WriteStartElement("CubeColumn");
                xml.WriteAttributeString("Id", "C" + field.Id.ToString());

                string cpt = field.Name;
                if (!string.IsNullOrEmpty(cpt))
                {
                    // CRLF is replaced before the bare LF so each line break becomes one space
                    // rather than two.
                    if (cpt.IndexOf("\r\n") >= 0)
                    {
                        cpt = cpt.Replace("\r\n", " ");
                    }
                    if (cpt.IndexOf("\n") >= 0)
                    {
                        cpt = cpt.Replace("\n", " ");
                    }
                    xml.WriteAttributeString("Caption", cpt);
                }

                // Width is scaled by 1.33 and truncated, so 100 becomes 133.
                xml.WriteAttributeString("Width", ((int)(field.Width * 1.33)).ToString());

                if (field.Type == ColumnBase.ExternalTypeEnum.DateTime && !string.IsNullOrEmpty(field.Format))
                {
                    xml.WriteAttributeString("Format", field.Format);
                }

                // An empty aggregation defaults to Sum. None, Avg and CountDistinct are renamed as
                // below, and any other value passes through unchanged.
                string aggregation = string.IsNullOrEmpty(field.Aggregation) ? "Sum" : field.Aggregation;

                if (aggregation == "None")
                {
                    aggregation = "SingleValue";
                }
                if (aggregation == "Avg")
                {
                    aggregation = "Average";
                }
                if (aggregation == "CountDistinct")
                {
                    aggregation = "Count";
                }
                xml.WriteAttributeString("Aggregate", aggregation);
                
                // Colors are attributes, so they must be written before the element is closed.
                GenerateColors(xml, field, fieldIndex, space);
                
                xml.WriteFullEndElement();
            }
        }

        /// <summary>
        /// Writes a Horizontal element for placement 0, or a Vertical element for any other value.
        /// Matching levels that have a field become attributes C0, C1, and so on, numbered in the
        /// order they occur, each pointing at a column id.
        /// </summary>
        private void WriteLevels(ExternalLevelCollection levels, XmlTextWriter xml, int levelType)
        {
            int levelCount = 0;
            xml.WriteStartElement(levelType == 0 ? "Horizontal" : "Vertical");
            foreach (ExternalLevel level in levels)
            {
                if (level.Placement == levelType && level.Field != null)
                {
                    xml.WriteAttributeString("C" + levelCount++, "C" + level.Field.Id.ToString());
                }
            }
            xml.WriteEndElement();
        }

        /// <summary>
        /// Returns the complete layout as bytes; all columns of a space are written before that
        /// space's CubeSpace element.
        /// </summary>
        internal byte[] Generate(ExternalFormatedDocument doc)
        {
            MemoryStream oStream = new MemoryStream();
            XmlTextWriter xml = new XmlTextWriter(oStream, Encoding.UTF8);

            xml.WriteStartElement("CubeLayout");
            xml.WriteAttributeString("Version", "1");

            // Set before the loop because GenerateColors reads it for every field.
            ColorSchema = doc.CubeColors;

            foreach (ExternalMeasureSpace space in doc.Spaces)
            {
                // Later code treats the first GroupingCount entries of this list as grouping
                // fields and the rest as measures.
                List<ExternalField> fields = space.OrderFields(false);
                if (fields.Count > 0)
                {
                    if (ColorSchema >= 0)
                    {
                        // Re-seeds the gradient per space, so shades restart for each space.
                        ApplyColors(space, ColorSchema);
                    }

                    // The position t drives both the palette slot and the level lookup.
                    for (int t = 0; t < fields.Count; t++)
                    {
                        WriteField(xml, fields[t], t, space);
                    }

                    // Columns are still written for spaces whose Id is not positive, but no
                    // CubeSpace element is produced for them.
                    if (space.Id > 0)
                    {
                        xml.WriteStartElement("CubeSpace");
                        xml.WriteAttributeString("Version", "1");
                        xml.WriteAttributeString("Name", "M" + space.Id.ToString());
                        xml.WriteAttributeString("Summary", space.Summary == "1" ? "1073741824" : "0");
                        xml.WriteAttributeString("MeasureInColumns", "1");
                        xml.WriteAttributeString("View", "0");

                        if (space.GroupingCount > 0)
                        {
                            WriteLevels(space.Levels, xml, 0);
                            WriteLevels(space.Levels, xml, 1);
                        }

                        // Measures are the fields after the grouping ones. With 5 fields and a
                        // grouping count of 2, C0 to C2 refer to fields 2, 3 and 4.
                        int msc = fields.Count - space.GroupingCount;

                        if (msc > 0)
                        {
                            xml.WriteStartElement("Measure");
                            for (int k = 0; k < msc; k++)
                            {
                                xml.WriteAttributeString("C" + k.ToString(), "C" + fields[k + space.GroupingCount].Id.ToString());
                            }
                            xml.WriteEndElement();
                        }
                        xml.WriteFullEndElement();
                    }
                }
            }
            xml.WriteFullEndElement();
            // Flushing first ensures all buffered XML reaches the stream before it is copied; the
            // writer is closed only after the copy.
            xml.Flush();
            byte[] result = oStream.ToArray();
            xml.Close();
            return result;
        }
    }
}
