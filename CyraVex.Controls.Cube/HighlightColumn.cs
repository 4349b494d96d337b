/*
 * Holds one column's highlight rule: eight flag words and eight values, running statistics of the
 * column's data, and the levels and images derived from them. Callers call Reset, then SetValues
 * once per cell, then ComputeHighlite, which turns the statistics and the stored slots into
 * ComputedLevel0..2 and the Image fields according to ClassType, ClassScheme and ClassNumber. Each
 * flag word packs an icon index and two option bits. For the bar type, the first three flags
 * instead hold ARGB colors that PrepareProgress draws. Serialize and Deserialize persist the type,
 * scheme, number and all eight slots as XML.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace CyraVex.Controls.Cube
	{
	internal class HighlightColumn
		{
		/// <summary>
		/// These running statistics are filled by SetValues. Reset seeds min and max with the
		/// opposite extremes so that the first value replaces both.
		/// </summary>
		internal double minValue;
		internal double maxValue;
		internal double sumValue;
		internal double avgValue;
		internal int countValue;

		/// <summary>
		/// ComputeHighlite writes these. For the icon schemes they are thresholds; for ClassType 2
		/// they are the lower bound (ComputedLevel0) and a scale factor (ComputedLevel1).
		/// </summary>
		internal double ComputedLevel0;
		internal double ComputedLevel1;
		internal double ComputedLevel2;

		internal Image ImageTop;
		internal Image ImageMiddleUp;
		internal Image ImageMiddleDown;
		internal Image ImageBottom;

		/// <summary>
		/// The array constructors set ClassNumber to flags.Length - 2. So four flags give 2, and
		/// ComputeHighlite then reads three levels and four icons.
		/// </summary>
		internal int ClassType;
		internal int ClassScheme;
		internal int ClassNumber;

		private int[] flags;
		private double[] values;

		/// <summary>
		/// Each flag uses bits 0-7 for the icon index, 0x100 for strong inequality and 0x200 for an
		/// absolute value. With 0x200 clear the value is a percentage, so a zeroed flag means
		/// percentage, not strong, icon 0.
		/// </summary>
		private const int STRONG_INEQUALITY = 0x0100;
		private const int VALUE_IS_REAL = 0x0200;
		private const int ICON_MASK = 0x00ff;

		internal const string XML_TOKEN_HIGHLIGHT = "Highlight";
		private const string XML_TOKEN_TYPE = "Type";
		private const string XML_TOKEN_SCHEME = "Scheme";
		private const string XML_TOKEN_NUMBER = "Number";
		private const string XML_TOKEN_FLAG = "Flag";
		private const string XML_TOKEN_VALUE = "Value";

		internal HighlightColumn()
			{
			flags = new int[8];
			values = new double[8];
			}

		internal HighlightColumn(int scheme, int[] flags, double[] values) : this()
			{
			ClassScheme = scheme;
			ClassNumber = flags.Length - 2;
			flags.CopyTo(this.flags, 0);
			if(values != null)
				values.CopyTo(this.values, 0);
			}

		internal HighlightColumn(int scheme, uint[] flags, double[] values)
			: this()
			{
			ClassScheme = scheme;
			ClassNumber = flags.Length - 2;
			for(int k = 0; k < flags.Length; k++)
				this.flags[k] = (int)flags[k];
			if(values != null)
				values.CopyTo(this.values, 0);
			}

		internal bool GetPercentage(int index)
			{
			return (flags[index] & VALUE_IS_REAL) == 0;
			}

		internal void SetPercentage(int index, bool value)
			{
			if(value)
				flags[index] &= ~VALUE_IS_REAL;
			else
				flags[index] |= VALUE_IS_REAL;
			}

		internal bool GetStrongInequality(int index)
			{
			return (flags[index] & STRONG_INEQUALITY) != 0;
			}

		internal void SetStrongInequality(int index, bool value)
			{
			if(value)
				flags[index] |= STRONG_INEQUALITY;
			else
				flags[index] &= ~STRONG_INEQUALITY;
			}

		internal double GetValue(int index)
			{
			return values[index];
			}

		internal void SetValue(int index, double value)
			{
			values[index] = value;
			}

		internal int GetIcon(int index)
			{
			return flags[index] & ICON_MASK;
			}

		internal void SetIcon(int index, int value)
			{
			// Keeps the option bits and replaces only the icon byte; value must be 0-255 to leave
			// the option bits intact.
			int state = flags[index] & ~ICON_MASK;
			flags[index] = state | value;
			}

		internal void SetFlag(int index, int value)
			{
			flags[index] = value;
			}

		internal int GetFlag(int index)
			{
			return flags[index];
			}

		private double GetRealValue(int index)
			{
			// Turns a stored slot into an absolute threshold. A percentage is placed within the
			// min-max range: min 10, max 110 and value 25 give 10 + 100 * 0.25 = 35.
			double value = values[index];
			if((flags[index] & VALUE_IS_REAL) == 0)
				value = minValue + (maxValue - minValue) * 0.01 * value;
			// Without the strong flag the threshold moves up by one representable double. A cell
			// exactly equal to the computed value then lands on the other side of any comparison
			// against it.
			if((flags[index] & STRONG_INEQUALITY) == 0)
				value = NearestValue(value, 0);
			return value;
			}

		private double GetAroundValue(int index)
			{
			// Here percentages are relative to the average, not the range: average 200 and value
			// 10 give a spread of 20.
			if((flags[index] & VALUE_IS_REAL) == 0)
				return avgValue * 0.01 * values[index];
			return values[index];
			}

		private double NearestValue(double value, int direction)
			{
			// Adding 1 to the bit pattern of a positive double, or subtracting 1 from a negative
			// one, gives the next representable double above it. Zero maps to double.Epsilon.
			long nextvalue = BitConverter.DoubleToInt64Bits(value);
			return value != 0 ? BitConverter.Int64BitsToDouble(nextvalue + (value > 0 ? 1: -1)) : double.Epsilon;
			}

		internal void PrepareProgress()
			{
			// Draws the three-color sample once into a 100x14 bitmap cached in ImageTop; later
			// calls reuse it while ImageTop is set.
			if(ImageTop == null)
				{
				HighlightBar.ProgressExample sample = new HighlightBar.ProgressExample();
				ImageTop = new Bitmap(100, 14);
				Graphics gr = Graphics.FromImage(ImageTop);
				sample.SetBounds(0, 0, 100, 14);
				sample.colorStart = Color.FromArgb(flags[0]);
				sample.colorMedium = Color.FromArgb(flags[1]);
				sample.colorStop = Color.FromArgb(flags[2]);
				sample.DrawProgress(gr);
				gr.Dispose();
				}
			}

		internal void ComputeHighlite()
			{
			if(countValue > 0)
				avgValue = sumValue / countValue;
			else
				avgValue = 0;
			// For ClassType 2 (a bar scale), flags[3] and flags[4] pick each bound from min, max,
			// average or sum. Any other code takes the literal values[0] or values[1].
			if(ClassType == 2)
				{
				double levelLow;
				switch(flags[3])
					{
					case 0: levelLow = minValue;
						break;
					case 1: levelLow = maxValue;
						break;
					case 2: levelLow = avgValue;
						break;
					case 3: levelLow = sumValue;
						break;
					default: levelLow = values[0];
						break;
					}
				double levelHigh;
				switch(flags[4])
					{
					case 0: levelHigh = minValue;
						break;
					case 1: levelHigh = maxValue;
						break;
					case 2: levelHigh = avgValue;
						break;
					case 3: levelHigh = sumValue;
						break;
					default: levelHigh = values[1];
						break;
					}
				ComputedLevel0 = levelLow;
				// This scale factor makes (levelHigh - levelLow) * ComputedLevel1 equal 100;
				// bounds 20 and 70 give 2. Equal bounds use divisor 1 to avoid dividing by zero.
				ComputedLevel1 = 100 / (levelLow == levelHigh ? 1 : levelHigh - levelLow);
				}
			else
				{
				// For the icon schemes, slot 0's icon is the top image and slot ClassNumber + 1
				// gives the bottom one. HighliteImageList must hold every icon index used.
				switch(ClassScheme)
					{
					// Scheme 1 uses the stored slots as thresholds. ComputedLevel2 ends up holding
					// the last threshold in each case.
					case 1:
						ImageTop = HighlightProps.HighliteImageList[GetIcon(0)];
						switch(ClassNumber)
							{
							case 0:
								ComputedLevel0 = GetRealValue(0);
								ComputedLevel2 = ComputedLevel0;
								ImageBottom = HighlightProps.HighliteImageList[GetIcon(1)];
								break;
							case 1:
								ComputedLevel0 = GetRealValue(0);
								ComputedLevel1 = GetRealValue(1);
								ComputedLevel2 = ComputedLevel1;
								ImageMiddleUp = HighlightProps.HighliteImageList[GetIcon(1)];
								ImageBottom = HighlightProps.HighliteImageList[GetIcon(2)];
								break;
							default:
								ComputedLevel0 = GetRealValue(0);
								ComputedLevel1 = GetRealValue(1);
								ComputedLevel2 = GetRealValue(2);
								ImageMiddleUp = HighlightProps.HighliteImageList[GetIcon(1)];
								ImageMiddleDown = HighlightProps.HighliteImageList[GetIcon(2)];
								ImageBottom = HighlightProps.HighliteImageList[GetIcon(3)];
								break;
							}
						break;
					// Scheme 2 builds bands around the average. With ClassNumber 0 only the
					// average is used; with 1, avg ± the slot 1 spread (avg 100, slot 1 = 10%
					// gives 110 and 90); with 2, avg + slot 1 above and avg - slot 2 below.
					case 2:
						ImageTop = HighlightProps.HighliteImageList[GetIcon(0)];
						switch(ClassNumber)
							{
							case 0:
								ComputedLevel0 = avgValue;
								ComputedLevel2 = avgValue;
								ImageBottom = HighlightProps.HighliteImageList[GetIcon(1)];
								break;
							case 1:
								double sigma = GetAroundValue(1);
								ComputedLevel0 = avgValue + sigma;
								ComputedLevel2 = avgValue - sigma;
								ComputedLevel1 = ComputedLevel2;
								ImageMiddleUp = HighlightProps.HighliteImageList[GetIcon(1)];
								ImageBottom = HighlightProps.HighliteImageList[GetIcon(2)];
								break;
							case 2:
								ComputedLevel0 = avgValue + GetAroundValue(1);
								ComputedLevel1 = avgValue;
								ComputedLevel2 = avgValue - GetAroundValue(2);
								ImageMiddleUp = HighlightProps.HighliteImageList[GetIcon(1)];
								ImageMiddleDown = HighlightProps.HighliteImageList[GetIcon(2)];
								ImageBottom = HighlightProps.HighliteImageList[GetIcon(3)];
								break;
							}
						break;
					}
				}
			}

		internal bool Serialize(XmlWriter xml)
			{
			// Writes one Highlight element with children P0..P7. XmlConvert keeps the doubles
			// culture-invariant, so Deserialize reads them back.
			xml.WriteStartElement(XML_TOKEN_HIGHLIGHT);
			xml.WriteAttributeString(XML_TOKEN_TYPE, ClassType.ToString());
			xml.WriteAttributeString(XML_TOKEN_SCHEME, ClassScheme.ToString());
			xml.WriteAttributeString(XML_TOKEN_NUMBER, ClassNumber.ToString());
			for(int k = 0; k < flags.Length; k++)
				{
				xml.WriteStartElement("P" + k.ToString());
				xml.WriteAttributeString(XML_TOKEN_FLAG, flags[k].ToString());
				xml.WriteAttributeString(XML_TOKEN_VALUE, XmlConvert.ToString(values[k]));
				xml.WriteFullEndElement();
				}
			xml.WriteFullEndElement();
			return true;
			}

		internal bool Deserialize(XmlReader xml)
			{
			try
				{
				// The reader must be on the Highlight start element. Any exception ends in the
				// catch and returns false, and fields already set stay changed.
				string attribute = xml.GetAttribute(XML_TOKEN_TYPE);
				if(attribute.Length > 0)
					ClassType = int.Parse(attribute);
				ClassScheme = int.Parse(xml.GetAttribute(XML_TOKEN_SCHEME));
				ClassNumber = int.Parse(xml.GetAttribute(XML_TOKEN_NUMBER));
				if(xml.IsEmptyElement)
					return true;
				while(xml.Read())
					{
					if(xml.NodeType == XmlNodeType.EndElement)
						{
						if(xml.Name == XML_TOKEN_HIGHLIGHT)
							break;
						continue;
						}
					// Child names are P followed by the slot number; an index above 7 throws, so
					// the method returns false.
					int number = int.Parse(xml.Name.Substring(1));
					flags[number] = int.Parse(xml.GetAttribute(XML_TOKEN_FLAG));
					values[number] = XmlConvert.ToDouble(xml.GetAttribute(XML_TOKEN_VALUE));
					}
				return true;
				}
			catch
				{
				// Do nothing!
				}
			return false;
			}

		internal void CopyTo(HighlightColumn dest)
			{
			// Copies only the scheme, number, flags and values. ClassType, the statistics, the
			// levels and the images in dest stay as they are.
			dest.ClassScheme = ClassScheme;
			dest.ClassNumber = ClassNumber;
			flags.CopyTo(dest.flags, 0);
			values.CopyTo(dest.values, 0);
			}

		internal void Reset()
			{
			minValue = double.MaxValue;
			maxValue = double.MinValue;
			sumValue = 0;
			countValue = 0;
			}

		internal void SetValues(double value)
			{
			if(value < minValue)
				minValue = value;
			if(value > maxValue)
				maxValue = value;
			sumValue += value;
			countValue++;
			}
		}
	}
