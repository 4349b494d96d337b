/*
 * Describes a date relative to a base date: for each of year, month and day it keeps a value and a
 * flag saying whether the value replaces that part of the base (absolute) or is added to it
 * (relative); DatePoint.ResolveDate applies it. Each part is packed into one integer with the
 * value shifted left one bit and the flag in bit 0, and Equals, Zero and the XML attributes all
 * use this packed form. DateRangeDescriptor pairs a Start and a Stop descriptor and stores them as
 * a DateRange element holding two DateDesc children.
 */
using System;
using System.Xml;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;

using CyraVex.Types.Attribute;

namespace CyraVex.Types.Time
{
    /// <summary>
    /// Описывает двухкомпонентное дату: абсолютная и относительная
    /// части для года, месяца и дня.
    /// </summary>
    [TypeConverter(typeof(SimpleTypeConverter))]
    public class DatePointDescriptor : ICloneable
    {
        public const String TAG = "DateDesc";
        /// <summary>
        /// Example of the packing: absolute year 2024 is stored as 4049 and relative year -1 as -2.
        /// </summary>
        const Int32 absoluteMask = 0x01;
        Int32 controlYear = 0;
        Int32 controlMonth = 0;
        Int32 controlDay = 0;

        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        [SimpleLocalize(
            "CyraVex.Types.DatePointDescriptor.YearDescriptor.DisplayName", 
            "CyraVex.Types.DatePointDescriptor.YearDescriptor.Description")]
        public Int32 YearDescriptor
        {
            // The arithmetic shift keeps the sign, so -2 reads back as -1; the setter keeps bit 0,
            // so value and flag can be set in either order.
            get { return controlYear >> 1;  }
            set { controlYear = ((value << 1) | (controlYear & absoluteMask)); }
        }

        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        [SimpleLocalize(
            "CyraVex.Types.DatePointDescriptor.MonthDescriptor.DisplayName", 
            "CyraVex.Types.DatePointDescriptor.MonthDescriptor.Description")]
        public Int32 MonthDescriptor
        {
            get { return controlMonth >> 1; }
            set { controlMonth = ((value << 1) | (controlMonth & absoluteMask)); }
        }

        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        [SimpleLocalize(
            "CyraVex.Types.DatePointDescriptor.DayDescriptor.DisplayName", 
            "CyraVex.Types.DatePointDescriptor.DayDescriptor.Description")]
        public Int32 DayDescriptor
        {
            get { return controlDay >> 1; }
            set { controlDay = ((value << 1) | (controlDay & absoluteMask)); }
        }

        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [SimpleLocalize(
            "CyraVex.Types.DatePointDescriptor.YearIsAbsolute.DisplayName", 
            "CyraVex.Types.DatePointDescriptor.YearIsAbsolute.Description")]
        public Boolean YearIsAbsolute
        {
            get { return (controlYear & absoluteMask) > 0; }
            // Only bit 0 changes; the stored value is untouched.
            set { if (value) controlYear |= absoluteMask; else controlYear &= ~absoluteMask; }
        }

        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [SimpleLocalize(
            "CyraVex.Types.DatePointDescriptor.MonthIsAbsolute.DisplayName", 
            "CyraVex.Types.DatePointDescriptor.MonthIsAbsolute.Description")]
        public Boolean MonthIsAbsolute
        {
            get { return (controlMonth & absoluteMask) > 0; }
            set { if (value) controlMonth |= absoluteMask; else controlMonth &= ~absoluteMask; }
        }

        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        [SimpleLocalize(
            "CyraVex.Types.DatePointDescriptor.DayIsAbsolute.DisplayName", 
            "CyraVex.Types.DatePointDescriptor.DayIsAbsolute.Description")]
        public Boolean DayIsAbsolute
        {
            get { return (controlDay & absoluteMask) > 0; }
            set { if (value) controlDay |= absoluteMask; else controlDay &= ~absoluteMask; }
        }

        public void WriteAttributesToXml(XmlWriter xml)
        {
            // The attributes carry packed integers, not plain values; a part packed as 0 (relative
            // 0) is left out.
            if (controlYear != 0) xml.WriteAttributeString("Year", controlYear.ToString());
            if (controlMonth != 0) xml.WriteAttributeString("Month", controlMonth.ToString());
            if (controlDay != 0) xml.WriteAttributeString("Day", controlDay.ToString());
        }
        public void WriteToXml(XmlWriter xml)
        {
            // The element is written even when all parts are zero, then without attributes; having
            // no content it is closed in short form, which DateRangeDescriptor.ReadFromXml counts
            // on.
            xml.WriteStartElement(DatePointDescriptor.TAG);
            WriteAttributesToXml(xml);
            xml.WriteEndElement(); // DatePointDescriptor.TAG
        }
        public void ReadAttributesFromXml(XmlReader xml)
        {
            // A missing attribute resets the part to relative 0 instead of keeping the old value;
            // non-numeric text makes Convert.ToInt32 throw.
            String temp = xml.GetAttribute("Year");
            if (temp == null)
                controlYear = 0;
            else
                controlYear = Convert.ToInt32(temp);
            temp = xml.GetAttribute("Month");
            if (temp == null)
                controlMonth = 0;
            else
                controlMonth = Convert.ToInt32(temp);
            temp = xml.GetAttribute("Day");
            if (temp == null)
                controlDay = 0;
            else
                controlDay = Convert.ToInt32(temp);
        }
        public Boolean ReadFromXml(XmlReader xml)
        {
            // Only the name is checked and the reader is not moved.
            if (xml.Name == DatePointDescriptor.TAG)
            {
                ReadAttributesFromXml(xml);
                return true;
            }
            return false;
        }

        [Browsable(false)]
        public Boolean Zero
        {
            // True only when every part is relative with value 0, i.e. the base date unchanged; an
            // absolute 0 packs to 1 and is not zero.
            get { return controlYear == 0 && controlMonth == 0 && controlDay == 0; }
        }

        [Browsable(false)]
        public Boolean IsSet(Granularity g)
        {
            // Finer parts are ignored for coarser granularities: Yearly looks only at the year,
            // Monthly at year and month, anything else at all three.
            if (g == Granularity.Yearly)
                return controlYear != 0;
            else if (g == Granularity.Monthly)
                return controlMonth != 0 || controlYear != 0;
            else 
                return controlDay != 0 || controlMonth != 0 || controlYear != 0;
        }


        public override bool Equals(Object obj)
        {
            DatePointDescriptor other = obj as DatePointDescriptor;
            // Packed values are compared, so both value and flag must match for each part.
            return other != null
                && other.controlYear == controlYear
                && other.controlMonth == controlMonth
                && other.controlDay == controlDay;
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        public override String ToString()
        {
            // Relative values are bracketed, e.g. relative year -1, absolute month 3 and relative
            // day 0 give "Y=[-1]; M=3; D=[0]".
            if(Zero) return String.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Y=");
            if(!YearIsAbsolute)
                sb.AppendFormat("[{0}]", YearDescriptor);
            else
                sb.Append(YearDescriptor);
            sb.Append("; M=");
            if(!MonthIsAbsolute)
                sb.AppendFormat("[{0}]", MonthDescriptor);
            else
                sb.Append(MonthDescriptor);
            sb.Append("; D=");
            if(!DayIsAbsolute)
                sb.AppendFormat("[{0}]", DayDescriptor);
            else
                sb.Append(DayDescriptor);
            return sb.ToString();
        }

        #region ICloneable Members

        public Object Clone()
        {
            // The setters keep each other's bits, so the initializer's order does not matter.
            return new DatePointDescriptor
            {
                DayDescriptor = this.DayDescriptor,
                DayIsAbsolute = this.DayIsAbsolute,
                MonthDescriptor = this.MonthDescriptor,
                MonthIsAbsolute = this.MonthIsAbsolute,
                YearDescriptor = this.YearDescriptor,
                YearIsAbsolute = this.YearIsAbsolute
            };
        }

        #endregion

        public void AddPeriod(Int32 value, Granularity granularity)
        {
            switch (granularity)
            {
                case Granularity.Yearly:
                    YearDescriptor += value;
                    break;
                case Granularity.Monthly:
                    // A relative month is left unnormalized, since DatePoint.SetDate carries
                    // months past 12 later.
                    MonthDescriptor += value;
                    // give month absolute 1..12 value
                    if(MonthIsAbsolute)
                    {
                        // An absolute month is kept in 1..12 by carrying into the year value, e.g.
                        // absolute month 11 plus 3 becomes month 2 with the year value raised by
                        // 1.
                        while(MonthDescriptor > 12)
                        {
                            YearDescriptor++;
                            MonthDescriptor -= 12;
                        }
                        while(MonthDescriptor <= 0)
                        {
                            YearDescriptor--;
                            MonthDescriptor += 12;
                        }
                    }
                    break;
                case Granularity.Daily:
                    // Days are not normalized; granularities not listed leave the descriptor
                    // unchanged.
                    DayDescriptor += value;
                    break;
            }
        }
    }

    /// <summary>
    /// Describes the range of dates using descriptors
    /// </summary>
    public class DateRangeDescriptor : ICloneable
    {
        /// <summary>
        /// Public fields that callers may replace; IsSinglePeriod checks them for null.
        /// </summary>
        public DatePointDescriptor Start = new DatePointDescriptor();
        public DatePointDescriptor Stop = new DatePointDescriptor();
        public const String TAG = "DateRange";

        public void WriteToXml(XmlWriter xml)
        {
            // Nothing is written when both ends are zero, so Serialize then returns an empty
            // string.
            if (!Start.Zero || !Stop.Zero)
            {
                xml.WriteStartElement(DateRangeDescriptor.TAG);
                Start.WriteToXml(xml);
                Stop.WriteToXml(xml);
                xml.WriteEndElement(); // DateRangeDescriptor.TAG
            }
        }

        public Boolean ReadFromXml(XmlReader xml)
        {
            if (xml.Name == DateRangeDescriptor.TAG)
            {
                if (!xml.IsEmptyElement)
                {
                    // Advances at least once and stops on the next element start, which is taken
                    // as Start by position.
                    do
                    {
                    }
                    while (xml.Read() && xml.NodeType != XmlNodeType.Element);
                    // If that element is not a DateDesc, Start keeps its previous value.
                    if (xml.Name == DatePointDescriptor.TAG)
                    {
                        Start.ReadFromXml(xml);
                    }
                    do
                    {
                    }
                    while (xml.Read() && xml.NodeType != XmlNodeType.Element);
                    if (xml.Name == DatePointDescriptor.TAG)
                    {
                        Stop.ReadFromXml(xml);
                    }
                    // Stops at the first end tag, which is </DateRange> as long as the DateDesc
                    // children are empty elements, as WriteToXml writes them.
                    while (xml.NodeType != XmlNodeType.EndElement)
                    {
                        xml.Read();
                    }
                }
                // An empty <DateRange/> also returns true, leaving Start and Stop unchanged.
                return true;
            }
            return false;
        }

        [Browsable(false)]
        public Boolean IsSinglePeriod
        {
            // Packed-value equality, so Start and Stop must match in value and flag for every
            // part.
            get { return Start != null && Stop != null && Start.Equals(Stop); }
        }

        public override bool Equals(Object obj)
        {
            DateRangeDescriptor other = obj as DateRangeDescriptor;
            if (other == null) return false;
            return this.Start.Equals(other.Start) && this.Stop.Equals(other.Stop);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        public Object Clone()
        {
            return new DateRangeDescriptor
            {
                Start = (DatePointDescriptor)this.Start.Clone(),
                Stop = (DatePointDescriptor)this.Stop.Clone()
            };
        }

        public override string ToString()
        {
            // Otherwise the result looks like "(Y=[-1]; M=[0]; D=[0])-(Y=[0]; M=[0]; D=[0])"; a
            // zero end shows as "()".
            if(this.Start.Zero && this.Stop.Zero) return String.Empty;
            if(this.IsSinglePeriod)
                return Start.ToString();
            else
                return String.Format("({0})-({1})", this.Start.ToString(), this.Stop.ToString());
        }

        public string Serialize()
        {
            // produce XML --> 
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.CloseOutput = true;
            // No declaration is written, so the string holds only the DateRange element.
            xmlSettings.OmitXmlDeclaration = true;
            XmlWriter xmlStream = XmlWriter.Create(sb, xmlSettings);
            WriteToXml(xmlStream);
            xmlStream.Close();
            // <-- produce XML

            return sb.ToString();
        }

        public void Deserialize(string xml)
        {
            System.IO.StringReader sr = new System.IO.StringReader(xml);
            // restore XML
            XmlReader xmlStream = XmlReader.Create(sr);
            // Skips to the first DateRange element; if there is none, Start and Stop keep their
            // values.
            if (xmlStream.ReadToFollowing(DateRangeDescriptor.TAG))
            {
                ReadFromXml(xmlStream);
            }
            xmlStream.Close();
            sr.Close();
        }
    }
}
