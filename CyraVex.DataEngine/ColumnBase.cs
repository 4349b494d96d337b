/*
 * ColumnBase holds one column of a data space in a typed array picked by the storage bits of its
 * ColumnType: integer codes, double, decimal or string. It reads and writes its scheme as a Column
 * XML element and its values as a binary stream, and sorts a shared row index by its own values.
 * It also computes aggregates over half-open ranges of that index. Aggregate sends plain ranges to
 * AggregateDouble or AggregateDecimal, or first reduces rows through a semi-additive comparer;
 * AggregateByReference follows integer codes into another space and counts each referenced row
 * once per call through byte stamps. Results for ranges wider than CACHE_LIMIT are memoized until
 * Reset or ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;
using CyraVex.Types;
using CyraVex.Types.Data;
using CyraVex.Types.Compare;
using StringComparer = CyraVex.Types.Compare.StringComparer;

namespace CyraVex.DataEngine
{
    /// <summary>
    /// Describes a single column
    /// </summary>
    /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/doc/*'/>
    public class ColumnBase
    {
        /// <summary>
        /// Column type
        /// </summary>
        /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/doc/*'/>
        [Flags]
        public enum ColumnType
        {
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="type_Int32"]/doc/*'/>
            type_Int32          = 0x00,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="type_Double"]/doc/*'/>
            type_Double         = 0x01,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="type_String"]/doc/*'/>
            type_String         = 0x02,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="type_Decimal"]/doc/*'/>
            type_Decimal        = 0x03,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="mask_Type"]/doc/*'/>
            mask_Type           = 0x03,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="double_Dictionary"]/doc/*'/>
            type_Double_Dictionary = 0x04,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="string_Dictionary"]/doc/*'/>
            type_String_Dictionary = 0x08,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="decimal_Dictionary"]/doc/*'/>
            type_Decimal_Dictionary=0x0C,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="mask_Dictionary"]/doc/*'/>
            mask_DBType         = 0x0C,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="ref_m"]/doc/*'/>
            reference_Measure   = 0x10,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="ref_d"]/doc/*'/>
            reference_Dimension = 0x20,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="mask_Referential"]/doc/*'/>
            mask_Reference      = 0x30,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="regular"]/doc/*'/>
            dimensionFlag       = 0x40,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="parentChild"]/doc/*'/>
            parentchildFlag     = 0x80,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="convert"]/doc/*'/>
            convertToDimension  = 0x100,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="vital"]/doc/*'/>
            serializationFlag   = 0x1CF,

            //Masks
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="properties"]/doc/*'/>
            mask_ColumnProperties = 0xFFFFFF,

            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="multiple"]/doc/*'/>
            isPropagated        = 0x1000000,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="aggregate"]/doc/*'/>
            isAgregate          = 0x2000000,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="ismultiplex"]/doc/*'/>
            isMultiplex         = 0x4000000,
            /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="ColumnType"]/field[@name="isconverted"]/doc/*'/>
            isConvertedToRegularDimension = 0x8000000,
            /// <summary>Key column of a preloaded measure whose variable has one object selected</summary>
            isSingleSelected = 0x10000000,
        }
           
        /// <summary>
        /// The value type as the outside world sees it, kept apart from the ColumnType storage
        /// bits. The constructors derive typeString for string columns and typeDouble otherwise,
        /// and SaveScheme writes it only when it differs from typeDouble, so typeDouble is what a
        /// missing ExtType attribute means.
        /// </summary>
        public enum ExternalTypeEnum
        {
            /// <summary>
            /// These five values are the canonical codes; each alias below shares one of them, so a
            /// number read from the ExtType attribute maps back to the same member whatever name
            /// was used.
            /// </summary>
            typeString       = 0x0000,
            typeDecimal      = 0x0005,
            typeDouble       = 0x0007,
            typeDate         = 0x0008,
            typeBinaryData   = 0x0010,
            // Other names callers use for the same types.
            String = typeString, STRING = typeString, TEXT = typeString, Text = typeString,
            /// <summary>
            /// Because aliases share values, Enum.ToString on such a value may return any of the
            /// names that carry it, so code should compare values rather than names.
            /// </summary>
            Decimal = typeDecimal, MONEY = typeDecimal,
            Double = typeDouble, NUMBER = typeDouble, Number = typeDouble, FLOAT = typeDouble,
            Date = typeDate, DATE = typeDate, DateTime = typeDate, etDate = typeDate,
            Blob = typeBinaryData, Image = typeBinaryData,
            // Kinds the external data space and its contracts know beside the engine's: no type yet, a
            // yes/no value, a value of several dictionary items, a field computed outside.
            NONE = -1, Boolean = 0x0001, MultiDictionary = 0x0003, External = 0x0020
        }

        /// <summary>
        /// Used in range mode when the first entry is wanted: it keeps the smallest value of
        /// dimension 0 and counts how many rows carry it. GetHashCode is used by
        /// ComputeSemiAdditive as a stateful scan step, not as a hash, and Equals comes from the
        /// base class.
        /// </summary>
        private class RowSemiAdditiveMinimalComparer :
            RowSemiAdditiveBaseComparer,
            System.Collections.Generic.IEqualityComparer<RowSemiAdditiveHashItem>
        {
            internal RowSemiAdditiveMinimalComparer(MeasureSpace measure) : base(measure)
            {
            }

            #region IEqualityComparer<RowSemiAdditiveHashItem> Members

            /// <summary>
            /// Trace: after Reset on a row with value 5, a row with 7 gives -2 and changes nothing,
            /// a row with 3 gives 2 and moves the edge to 3 with Counter 1, and a second 3 gives 0
            /// and raises Counter to 2.
            /// </summary>
            public int GetHashCode(RowSemiAdditiveHashItem x)
            {
                // Dimension 0 is the one read by value here; the other dimensions play no part in
                // this scan.
                int newValue = dimensions[0][x.Row];
                // A positive result means the row lies below the current edge, zero means it sits
                // on the edge, negative means it lies above and is ignored.
                int result = EdgeValue - newValue;
                // Only rows on or below the edge touch the state, so once the scan ends EdgeValue
                // is the minimum and Counter its multiplicity.
                if (result >= 0)
                {
                    if (result == 0)
                    {
                        Counter++;
                    }
                    else
                    {
                        EdgeValue = newValue;
                        Counter = 1;
                    }
                }
                // ComputeSemiAdditive's second pass collects exactly the rows for which this
                // returns 0.
                return result;
            }

            #endregion
        }

        /// <summary>
        /// The mirror of the minimal comparer for range mode when the first entry is not wanted: it
        /// tracks the largest dimension 0 value and its count.
        /// </summary>
        private class RowSemiAdditiveMaximalComparer :
            RowSemiAdditiveBaseComparer,
            System.Collections.Generic.IEqualityComparer<RowSemiAdditiveHashItem>
        {
            internal RowSemiAdditiveMaximalComparer(MeasureSpace measure) : base(measure)
            {
            }

            #region IEqualityComparer<RowSemiAdditiveHashItem> Members

            /// <summary>
            /// Trace: after Reset on value 3, values 5, 5 and 1 give 2 (edge 5, Counter 1), 0
            /// (Counter 2) and -4 (ignored).
            /// </summary>
            public int GetHashCode(RowSemiAdditiveHashItem x)
            {
                int newValue = dimensions[0][x.Row];
                // The operands are swapped against the minimal comparer, so rows above the edge
                // produce a positive result and move it.
                int result = newValue - EdgeValue;
                if (result >= 0)
                {
                    if (result == 0)
                    {
                        Counter++;
                    }
                    else
                    {
                        EdgeValue = newValue;
                        Counter = 1;
                    }
                }
                return result;
            }

            #endregion
        }

        /// <summary>
        /// Used outside range mode when the first entry is wanted: it groups rows exactly like the
        /// base comparer and reuses its hash, but keeps the row with the smaller dimension 0 value
        /// instead of the larger.
        /// </summary>
        private class RowSemiAdditiveFirstComparer :
            RowSemiAdditiveBaseComparer,
            System.Collections.Generic.IEqualityComparer<RowSemiAdditiveHashItem>
        {
            internal RowSemiAdditiveFirstComparer(MeasureSpace measure) : base(measure)
            {
            }

            #region IEqualityComparer<RowSemiAdditiveHashItem> Members

            /// <summary>
            /// Two items match when every dimension from index 1 upward has the same code, so each
            /// group is one combination of those other dimensions.
            /// </summary>
            public bool Equals(RowSemiAdditiveHashItem x, RowSemiAdditiveHashItem y)
            {
                for (int i = 1; i < dimensions.Length; i++)
                {
                    if (dimensions[i][x.Row] != dimensions[i][y.Row])
                    {
                        return false;
                    }
                }
                // On a match x takes y's row when y has the smaller dimension 0 value; this
                // mutation is how a HashSet built on this comparer ends up holding one chosen row
                // per group.
                if (dimensions[0][x.Row] > dimensions[0][y.Row])
                {
                    x.Row = y.Row;
                }
                return true;
            }

            #endregion
        }
        
        /// <summary>
        /// Default semi-additive comparer, used outside range mode when the first entry is not
        /// wanted. It groups rows by dimensions 1 and up and keeps the row with the largest
        /// dimension 0 value; it also holds the state the range comparers update.
        /// </summary>
        private class RowSemiAdditiveBaseComparer :
            System.Collections.Generic.IEqualityComparer<RowSemiAdditiveHashItem>
        {
            /// <summary>
            /// Extreme dimension 0 value seen so far in a range scan; only the range comparers move
            /// it.
            /// </summary>
            internal int EdgeValue;
            /// <summary>
            /// How many scanned rows carry EdgeValue; ComputeSemiAdditive sizes its result array
            /// from it.
            /// </summary>
            internal int Counter;
            /// <summary>
            /// One integer code array per dimension column, in the measure's column order, so
            /// position 0 is the dimension read by value.
            /// </summary>
            protected int[][] dimensions;

            internal RowSemiAdditiveBaseComparer(MeasureSpace measure)
            {
                // The comparer keeps the arrays present at construction; if a dimension column
                // later gets a new integerData array, this comparer keeps reading the old one
                // until SetSemiAdditive builds a new comparer.
                dimensions = new int[measure.DimensionCount][];
                for (int i = 0; i < measure.DimensionCount; i++)
                {
                    // Assumes the first DimensionCount columns of the measure are integer coded; a
                    // null array here would only fail once a row is compared.
                    dimensions[i] = measure.Columns[i].integerData;
                }
            }

            /// <summary>
            /// Takes a row number, not an index position; ComputeSemiAdditive passes
            /// index[startIndex], and the scan then starts with that row counted once.
            /// </summary>
            internal void Reset(int start)
            {
                EdgeValue = dimensions[0][start];
                Counter = 1;
            }

            #region IEqualityComparer<RowSemiAdditiveHashItem> Members

            /// <summary>
            /// Equality ignores dimension 0 so that rows differing only there land in the same
            /// group.
            /// </summary>
            public bool Equals(RowSemiAdditiveHashItem x, RowSemiAdditiveHashItem y)
            {
                for (int i = 1; i < dimensions.Length; i++)
                {
                    if (dimensions[i][x.Row] != dimensions[i][y.Row])
                    {
                        return false;
                    }
                }
                // Keeps the row with the larger dimension 0 value in x; on a tie x keeps its own
                // row.
                if (dimensions[0][x.Row] < dimensions[0][y.Row])
                {
                    x.Row = y.Row;
                }
                return true;
            }

            /// <summary>
            /// Hashes only dimensions 1 and up, so rows differing only in dimension 0 hash alike
            /// and reach Equals, which chooses between them.
            /// </summary>
            public int GetHashCode(RowSemiAdditiveHashItem obj)
            {
                // The seed and multiplier are the FNV-1 offset basis and prime; each code is XORed
                // in and then multiplied.
                int hash = unchecked((int)2166136261);
                for (int i = 1; i < dimensions.Length; i++)
                {
                    hash = (hash ^ dimensions[i][obj.Row]) * 16777619;
                }
                // The shift-and-add steps that follow mix high and low bits so that codes
                // differing in few bits still spread over the buckets.
                hash += (hash << 13);
                hash ^= (hash >> 7);
                hash += (hash << 3);
                hash ^= (hash >> 17);
                hash += (hash << 5);
                return hash;
            }
            #endregion
        }

        /// <summary>
        /// A class rather than a struct, so that a comparer's Equals can rewrite Row on the
        /// instance itself; a struct would be copied into the call and the change lost.
        /// </summary>
        private class RowSemiAdditiveHashItem
        {
            /// <summary>
            /// Row is a row number in the measure, already taken through the index.
            /// </summary>
            internal int Row;
            
            public RowSemiAdditiveHashItem(int row)
            {
                this.Row = row;
            }
        }

        /// <summary>
        /// Size of cache
        /// </summary>
        private const int CACHE_SIZE = 1536;

        /// <summary>
        /// Minimal elements for caching 
        /// </summary>
        private const int CACHE_LIMIT = 3000;
	    /// <summary>
	    /// Integer sorts over spans of at least this many entries use the mean of the values as
	    /// pivot instead of the middle element.
	    /// </summary>
	    private const int SORT_PARTITION_SIZE = 4000;
         
        /// <summary>
        /// Memo key for one aggregate result: a range plus a function code, which the callers build
        /// so that different kinds of aggregate do not share keys. Value carries the result, and it
        /// is filled into a probe by Equals on a hit.
        /// </summary>
        private class CacheElement : IEquatable<CacheElement>
        {
            private int Start;
            private int Stop;
            private int Function;
            internal double Value;

            internal CacheElement(int start,int stop,int function)
            {
                this.Start = start;
                this.Stop = stop;
                this.Function = function;
            }
            
            /// <summary>
            /// Function is left out of the hash, so the same range under different functions lands
            /// in one bucket and Equals tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                // The shift binds tighter than the XOR: Start 2, Stop 5 gives 512 ^ 5 = 517.
                return Start << 8 ^ Stop;
            }

            /// <summary>
            /// On a match the value is copied from this element into other; Aggregate and its
            /// siblings read c.Value right after cache.Contains(c), relying on this copy from the
            /// stored element into the probe.
            /// </summary>
            public bool Equals(CacheElement other)
            {
                // All three fields must match; Start and Stop alone would let different functions
                // over one range return each other's results.
                if (this.Stop == other.Stop && this.Start == other.Start && this.Function == other.Function)
                    other.Value = this.Value;
                else return false;
                return true;
            }
        }

        /// <summary>
        /// XML item identificator 
        /// </summary>
        internal const string COLUMN_ITEM = "Column";
        /// <summary>
        /// Name attribute
        /// </summary>
        private const string COLUMN_NAME = "Name";
        /// <summary>
        /// Text attribute
        /// </summary>
        private const string COLUMN_TEXT = "Text";
        /// <summary>
        /// Type attribute
        /// </summary>
        private const string COLUMN_TYPE = "Type";
        /// <summary>
        /// Written by SaveScheme only when ExternalType is not typeDouble; when the reader finds it
        /// missing, the type is derived from the storage bits.
        /// </summary>
        private const string COLUMN_EXT_TYPE = "ExtType";
        /// <summary>
        /// Column loading settings
        /// </summary>
        private const string COLUMN_SETTINGS = "Settings";
        /// <summary>
        /// Reference attribute
        /// </summary>
        private const string COLUMN_REFERENCE = "Ref";
        /// <summary>
        /// Tag of Variable
        /// </summary>
        internal const string COLUMN_VARIABLE = "Variable";
        /// <summary>
        /// Tag of Formula
        /// </summary>
        private const string COLUMN_FORMULA = "Formula";
        /// <summary>
        /// Path of column
        /// </summary>
        private const string COLUMN_PATH = "Path";

        // Cache of data
        private HashSet<CacheElement> cache;

        /// <summary>
        /// Default only; every constructor overwrites it from the type bits or from the ExtType
        /// attribute.
        /// </summary>
        public ExternalTypeEnum ExternalType = ExternalTypeEnum.typeDouble;

        /// <summary>
        /// Column's type
        /// </summary>
        public ColumnType Type;
        /// <summary>
        /// Column name
        /// </summary>
        public string Name;
        /// <summary>
        /// Prefix that the Text getter puts before coreText when no application text is set;
        /// SaveScheme writes it only when it is not empty.
        /// </summary>
        public string Path;

        /// <summary>
        /// Text from the scheme; the XML constructor falls back to Name when the attribute is
        /// missing, and SaveScheme writes this value, never the application text.
        /// </summary>
        private string coreText;
        /// <summary>
        /// Override set at run time; kept as null rather than empty, so that a null test alone
        /// decides whether it wins.
        /// </summary>
        private string applicationText;
        /// <summary>
        /// The getter prefers applicationText, then Path joined to coreText, then coreText. Path
        /// "Sales/" with coreText "Amount" reads "Sales/Amount". Setting Text only sets the
        /// override, and a null or empty value removes it.
        /// </summary>
        public string Text
        {
            get {
                // An override hides both Path and coreText completely.
                if (applicationText != null) return applicationText;
                // Plain concatenation, no separator is added, so Path must carry its own.
                if (Path != null) return Path + coreText;
                return coreText;
            }
            set {
                // Empty strings are normalized to null so that assigning an empty text brings back
                // the scheme text.
                applicationText = String.IsNullOrEmpty(value) ? null : value;
            }
        }
        public string ApplicationText
        {
            get { return applicationText; }
            set { applicationText = String.IsNullOrEmpty(value)?null:value;}
        }

        /// <summary>
        /// Unlike the two other text properties, this one stores the value as given, empty or null
        /// included.
        /// </summary>
        public string CoreText
        {
            get { return coreText; }
            set {
                coreText = value;
            }
        }

        /// <summary>
        /// Name of reference object
        /// </summary>
        public string ReferenceName;
        /// <summary>
        /// Column load settings
        /// </summary>
        internal ColumnSettings columnSettings;
                   
        /// <summary>
        /// Parent data space
        /// </summary>
        public ColumnSpace Space;

        /// <summary>
        /// For reference column
        /// </summary>
        public ColumnSpace ReferenceSpace;
        /// <summary>
        /// Integer data array
        /// </summary>
        public int[] integerData;
        /// <summary>
        /// Double data array
        /// </summary>
        public doubleType[] doubleData;
        /// <summary>
        /// Dedacimal data array
        /// </summary>
        public decimalType[] decimalData;
        /// <summary>
        /// String data array
        /// </summary>
        public string[] stringData;
        /// <summary>
        /// Dictionary for columns
        /// </summary>
        public MultiDictionary Dictionary = null;
        /// <summary>
        /// Reference to Variable object
        /// </summary>
        public VariableDescriptor Variable = null;
        /// <summary>
        /// Reference to Formula object
        /// </summary>
        public FormulaDescriptor Formula = null;
        /// <summary>
        /// Stamp for multiple function
        /// </summary>
        private byte distinctSequencer = 0xFF;
        /// <summary>
        /// Helper array
        /// </summary>
        private byte[] distinctArray = null;
        /// <summary>
        /// For sorting by counting sort
        /// </summary>
        internal bool ascendingOrder = true;

        /// <summary>
        /// Null unless the column settings mark the column semi-additive; a non-null comparer makes
        /// Aggregate reduce the rows through ComputeSemiAdditive first.
        /// </summary>
        private IEqualityComparer<RowSemiAdditiveHashItem> SemiAdditiveComparer;

        /// <summary>
        /// Integer value for convenient storage of information
        /// </summary>
        public int TagInt;

        /// <summary>
        /// Create column
        /// </summary>
        /// <param name="type">Type of column</param>
        public ColumnBase (ColumnType type)
        {
            this.Type = type;
            // Only the two low storage bits are tested, so a string dictionary column (0x08, low
            // bits 0) gets typeDouble here.
            ExternalType = (Type & ColumnType.type_Decimal) == ColumnType.type_String ? ExternalTypeEnum.typeString : ExternalTypeEnum.typeDouble;
		}

        /// <summary>
        /// Create column
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="allocMem">Reserved size</param>
        public ColumnBase(ColumnType type, int allocMem)
        {
            this.Type = type;
            ExternalType = (Type & ColumnType.type_Decimal) == ColumnType.type_String ? ExternalTypeEnum.typeString : ExternalTypeEnum.typeDouble;
            // Realloc also builds the semi-additive comparer, so Type, Space and the settings must
            // already suit it when this constructor runs.
            Realloc(allocMem);
        }

        /// <summary>
        /// Create instance on stored scheme 
        /// </summary>
        /// <param name="xml">XML reader</param>
        public ColumnBase(XmlReader xml)
        {
            //Reading of attributes
            Name = xml.GetAttribute(COLUMN_NAME);
            coreText = xml.GetAttribute(COLUMN_TEXT);
            // Text falls back to Name, so a saved column always has some text.
            if (coreText == null) coreText = Name;
            Path = xml.GetAttribute(COLUMN_PATH);
            
            // Convert.ToInt32 returns 0 for a null string, so a missing Type attribute yields
            // type_Int32 with no flags.
            Type = (ColumnType)Convert.ToInt32(xml.GetAttribute(COLUMN_TYPE));
            // 0x1CF keeps the type and dictionary bits (0x0F), dimensionFlag, parentchildFlag and
            // convertToDimension, and drops the reference bits 0x10 and 0x20 and every run-time
            // flag above them.
            Type &= ColumnType.serializationFlag; //Mask only for saved properties
            string extType = xml.GetAttribute(COLUMN_EXT_TYPE);
            // An ExtType attribute that is not a number makes Convert.ToInt32 throw, so a bad
            // scheme fails here.
            if (extType != null)
            {
                ExternalType = (ExternalTypeEnum)Convert.ToInt32(extType);
            }
            else
            {
                ExternalType = (Type & ColumnType.type_Decimal) == ColumnType.type_String ? ExternalTypeEnum.typeString : ExternalTypeEnum.typeDouble;
            }
            extType = xml.GetAttribute(COLUMN_SETTINGS);
            // The settings word is the MinimalFlag value that SaveScheme writes, and only when it
            // was not zero.
            if (extType != null) columnSettings.Flag = Convert.ToInt32(extType);
            ReferenceName = xml.GetAttribute(COLUMN_REFERENCE);

            // An empty element has no children, and reading on would consume sibling nodes that
            // belong to the caller.
            if (xml.IsEmptyElement) return;
            //Browsing
            while (xml.Read())
            {
                // Only the closing Column tag ends the loop; closing tags of nested elements are
                // passed over.
                if (xml.NodeType == XmlNodeType.EndElement)
                {
                    if (xml.Name == COLUMN_ITEM) return;
                }
                else
                    switch (xml.Name)
                    {
                        // VariableDescriptor and FormulaDescriptor each read their own element
                        // from the shared reader; elements with other names are ignored.
                        case COLUMN_VARIABLE:
                            Variable = new VariableDescriptor(xml);
                            break;
                        case COLUMN_FORMULA:
                            Formula = new FormulaDescriptor(xml);
                            break;
                    }
            }
        }

        /// <summary>
        /// Resizes every storage array for the column's type to newSize, keeping the common prefix
        /// and filling new slots with the null markers: 0, NULL_DOUBLE, decimal.MinValue or
        /// String.Empty. A dictionary column keeps codes in integerData and values in a second
        /// array. Shrinking cuts entries off the end.
        /// </summary>
        internal void Realloc(int newSize)
        {
            int size = 0;
            //New size
            ColumnBase.ColumnType mask = Type & ColumnBase.ColumnType.type_Decimal;
            // Low storage bits of 0 mean integer codes; this branch covers both plain integer
            // columns and dictionary columns.
            if (mask == 0)
            {
                int[] newData = new int[newSize];
                if (integerData != null)
                {
                    size = integerData.Length;
                    if (size > newSize) size = newSize;
                    Array.Copy(integerData, 0, newData, 0, size);
                }
                // Growing keeps the old entries; the new tail is set to code 0.
                for (int i = size; i < newSize; i++) newData[i] = 0;
                integerData = (int[])newData;
                //Check for dictionary
                mask = (ColumnBase.ColumnType)((int)(Type & ColumnType.type_Decimal_Dictionary) >> 2);
            }
            // For a dictionary column the value type is the dictionary bits shifted right by 2:
            // type_String_Dictionary 0x08 gives 2, type_String, so the column gets stringData
            // beside integerData. A plain integer column gives 0, which no case handles.
            switch (mask)
            {
                case ColumnBase.ColumnType.type_Double:
                    doubleType[] newDoubleData = new doubleType[newSize];
                    if (doubleData != null)
                    {
                        size = doubleData.Length;
                        if (size > newSize) size = newSize;
                        Array.Copy(doubleData, 0, newDoubleData, 0, size);
                    }
                    // NULL_DOUBLE marks an empty double cell; the aggregate functions skip cells
                    // that hold it.
                    for (int i = size; i < newSize; i++) newDoubleData[i].Value = doubleType.NULL_DOUBLE;
                    doubleData = (doubleType[])newDoubleData;
                    break;
                case ColumnBase.ColumnType.type_Decimal:
                    decimalType[] newDecimalData = new decimalType[newSize];
                    if (decimalData != null)
                    {
                        size = decimalData.Length;
                        if (size > newSize) size = newSize;
                        Array.Copy(decimalData, 0, newDecimalData, 0, size);
                    }
                    // decimal.MinValue is the null marker for decimal cells, used the same way by
                    // the decimal aggregates.
                    for (int i = size; i < newSize; i++) newDecimalData[i].Value = decimal.MinValue;
                    decimalData = (decimalType[])newDecimalData;
                    break;
                case ColumnBase.ColumnType.type_String:
                    string[] newStringData = new string[newSize];
                    if (stringData != null)
                    {
                        size = stringData.Length;
                        if (size > newSize) size = newSize;
                        Array.Copy(stringData, 0, newStringData, 0, size);
                    }
                    // Empty string is the null marker for strings; the string aggregates test
                    // Length, so a null entry would throw there.
                    for (int i = size; i < newSize; i++) newStringData[i] = String.Empty;
                    stringData = (string[])newStringData;
                    break;
            }
            // Rebuilds the semi-additive comparer; it reads the integerData of the measure's
            // dimension columns at this moment, so those columns should already be allocated.
            SetSemiAdditive();
        }

        /// <summary>
        /// Get size of block of identical values in the column
        /// </summary>
        /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="GetSequence"]/doc/*'/>
        public int GetSequence(int start, int end, int[] index)
        {
            // Returns the first position after the run of values equal to the one at start,
            // searching no further than end, which is inclusive; when the run reaches end the
            // result is end + 1. The index must be sorted by this column so that equal values are
            // contiguous. A dictionary column is compared by its integer codes.
            switch (Type & ColumnType.type_Decimal)
            {
                case ColumnType.type_Int32:
                    // The integer path probes 16 positions at a time, which is only valid because
                    // sorting makes every position between two equal probes equal as well.
                    int i = (integerData[index[start]]);
                    while ((start += 16) <= end && i == integerData[index[start]]) ;
                    // Steps back to the last probe known to match and walks forward one by one.
                    // Run of 20 equal values from 0, end 99: probe 16 matches, 32 does not, back
                    // to 16, walk 17 to 19, stop at 20.
                    start -= 16;
                    // Ends on the first differing position or on end + 1.
                    while (++start <= end) { if (i != integerData[index[start]]) break; }
                    break;
                case ColumnType.type_Double:
                    // Doubles are compared with !=, so only identical stored values form a run.
                    double d = (doubleData[index[start]].Value);
                    while (++start <= end) { if (d != doubleData[index[start]].Value) break; }
                    break;
                case ColumnType.type_Decimal:
                    decimal m = (decimalData[index[start]].Value);
                    while (++start <= end) { if (m != decimalData[index[start]].Value) break; }
                    break;
                case ColumnType.type_String:
                    // String runs use == (ordinal equality), not the StringComparer that sorting
                    // uses.
                    string s = (stringData[index[start]]);
                    while ((++start) <= end && s == stringData[index[start]]) ;
                    break;
            }
            // The result is exclusive, so SuperAggregate passes it straight on as the upper bound
            // to Aggregate.
            return start;
        }

        /// <summary>
        /// Sort the part of a array with index
        /// </summary>
        /// <param name="lIndex">Low level of index</param>
        /// <param name="uIndex">Upper level of index</param>
        /// <param name="index">Index to sort</param>
        internal void Sort(int lIndex, int uIndex, int[] index)
        {
            // Dispatches on the storage bits and on ascendingOrder. When ascendingOrder is true,
            // integer columns use counting sort if ReferenceSpace has fewer than 5094 loaded rows;
            // the other types, and larger integer reference spaces, use the Descent routines,
            // which leave values increasing from lIndex to uIndex. Both bounds are inclusive.
            switch (Type & ColumnType.type_Decimal)
            {
                case ColumnType.type_Int32:
                    if (ascendingOrder)
                    {
                        // Integer values are row numbers in ReferenceSpace, so its loaded row
                        // count is the number of buckets counting sort needs; ReferenceSpace must
                        // be set for an integer column.
                        int s = ReferenceSpace.LoadedRows;
                        // Here counting sort is chosen on the reference size alone, without the
                        // span test SortDescent applies.
                        if (s < 5094)
                        {
                            SortByCount(lIndex, uIndex, index, s);
                        }
                        else
                            SortIntegerDescent(lIndex, uIndex, index);
                    }
                    else
                        SortIntegerAscend(lIndex, uIndex, index);
                    break;
                case ColumnType.type_Double:
                    if (ascendingOrder)
                        SortDoubleDescent(lIndex, uIndex, index);
                    else
                        SortDoubleAscend(lIndex, uIndex, index);
                    break;
                case ColumnType.type_Decimal:
                    if (ascendingOrder)
                        SortDecimalDescent(lIndex, uIndex, index);
                    else
                        SortDecimalAscend(lIndex, uIndex, index);
                    break;
                case ColumnType.type_String:
                    if (ascendingOrder)
                        SortStringDescent(lIndex, uIndex, index);
                    else
                        SortStringAscend(lIndex, uIndex, index);
                    break;
            }
        }

        /// <summary>
        /// Sorting routine for reference column
        /// </summary>
        /// <param name="lIndex">Low level of index</param>
        /// <param name="uIndex">Upper level of index</param>
        /// <param name="index">Index to sort</param>
        internal void SortDescent(int lIndex, int uIndex, int[] index)
        {
            // Sorts index[lIndex..uIndex] so values increase. Integer columns use counting sort
            // only when the bucket count is below both seven times the span and 5094, which keeps
            // the bucket work small next to the rows moved.
            switch (Type & ColumnType.type_Decimal)
            {
                case ColumnType.type_Int32:
                    int s = ReferenceSpace.LoadedRows;
                    // Example: uIndex - lIndex = 99 and 500 loaded reference rows gives 500 < 693,
                    // so counting sort; 800 loaded rows gives quicksort.
                    if (s < (uIndex - lIndex) * 7 && s < 5094)
                    {
                        SortByCount(lIndex, uIndex, index, s);
                    }
                    else
                        SortIntegerDescent(lIndex, uIndex, index as int[]);
                    break;
                case ColumnType.type_Double:
                    SortDoubleDescent(lIndex, uIndex, index as int[]);
                    break;
                case ColumnType.type_Decimal:
                    SortDecimalDescent(lIndex, uIndex, index as int[]);
                    break;
                case ColumnType.type_String:
                    SortStringDescent(lIndex, uIndex, index as int[]);
                    break;
            }
        }

        /// <summary>
        /// Counting sort
        /// </summary>
        internal void SortAscent(int lIndex, int uIndex, int[] index)
        {
            // Sorts index[lIndex..uIndex] so values decrease; the Ascend routines compare the
            // other way round from the Descent ones.
            switch (Type & ColumnType.type_Decimal)
            {
                case ColumnType.type_Int32:
                    int s = ReferenceSpace.LoadedRows; 
                    if (s < (uIndex - lIndex) * 7 && s < 5094) {
                        SortByCount(lIndex, uIndex, index, s);
                        // Counting sort leaves values increasing; reversing the whole inclusive
                        // range, uIndex - lIndex + 1 entries, turns that into decreasing order.
                        Array.Reverse(index, lIndex, uIndex - lIndex + 1);
                    } else
                        SortIntegerAscend(lIndex, uIndex, index as int[]);
                    break;
                case ColumnType.type_Double:
                    SortDoubleAscend(lIndex, uIndex, index);
                    break;
                case ColumnType.type_Decimal:
                    SortDecimalAscend(lIndex, uIndex, index);
                    break;
                case ColumnType.type_String:
                    SortStringAscend(lIndex, uIndex, index);
                    break;
            }
        }

        /// <summary>
        /// Counting sort of index[lIndex..uIndex] by integerData, which must hold codes in
        /// 0..classSize-1. The scratch copy and the bucket counters belong to the DataSpace, so two
        /// sorts on one data space must not overlap, and sortClassCounter must hold at least
        /// classSize entries. Equal values come out in reverse input order.
        /// </summary>
        private void SortByCount(int lIndex, int uIndex, int[] index, int classSize) {
            DataSpace ds = Space.DataSpace;
			// The buffer is grown only, never shrunk, and it is shared with other columns of the
			// same data space.
			int[] destination = ds.sortTable;
            int[] dclass = ds.sortClassCounter;
			int length = uIndex - lIndex + 1;
			// Only the span length matters, since the copy is written from position 0.
			if (destination.Length < length) {
				destination = ds.sortTable = new int[length];
			}
            // Only the first classSize counters are cleared, which is all the histogram below
            // uses.
            for (int j = 0; j < classSize; j++) dclass[j] = 0;
			for (int j = lIndex; j <= uIndex; j++) {
				int val = index[j];
				destination[j - lIndex] = val;
                // After this loop dclass[k] is the number of entries in the range with code k.
                dclass[integerData[val]]++;
			}
            // Offsetting the first counter turns the prefix sums into absolute positions in index
            // rather than positions relative to the range.
            dclass[0] += lIndex;
            // After the prefix sums dclass[k] is one past the last slot for code k. Example:
            // lIndex 10, codes 2, 0, 2 give counts 1, 0, 2, then 11, 11, 13.
            for (int j = 1; j < classSize; j++) {
                dclass[j] += dclass[j - 1];
			}
			// From here uIndex counts entries in the scratch copy, which starts at 0.
			uIndex -= lIndex;
			for (int i = 0; i <= uIndex; i++) {
				int val = destination[i];
				int k = integerData[val];
                // Each bucket is filled from its end: in the example the first code-2 row goes to
                // slot 12, the code-0 row to 10 and the second code-2 row to 11.
                index[--dclass[k]] = val;
			}
        }

        /// <summary>
        /// Pivot element in equal size partition
        /// </summary>
        private int BalancedPartition(int lIndex, int uIndex, int[] index)
        {
            // The sum is kept in a long so that thousands of large codes cannot overflow before
            // the division.
            long sum = 0;
            for (int i = lIndex; i <= uIndex; i++)
            {
                sum += integerData[index[i]];
            }
            // The mean need not be any entry's value, but it lies between the minimum and the
            // maximum, which is enough for the partition scans to stop. Codes 1, 2 and 9 give 12 /
            // 3 = 4.
            return (int)(sum / (uIndex - lIndex + 1));
        }

        /// <summary>
        /// Quick sort
        /// </summary>
        /// <include file='Doc.xml' path='TypeDoc/Columns/class[@name="ColumnBase"]/member[@name="SortIntegerDescent"]/doc/*'/>
        internal void SortIntegerDescent(int lIndex, int uIndex, int[] index)
        {
            // Quicksort over index[lIndex..uIndex] with Hoare-style partitioning, comparing
            // integerData through the index; values end up increasing from lIndex to uIndex. Both
            // sides of each partition are sorted recursively.
            int i = lIndex;
            int j = uIndex;
			// Spans under SORT_PARTITION_SIZE take the middle entry as pivot; larger ones take the
			// mean, which gives more even halves when codes cluster.
			int pivot = (uIndex - lIndex < SORT_PARTITION_SIZE) ? integerData[index[(i + j) >> 1]] : BalancedPartition(lIndex, uIndex, index);
			do
            {
				while (pivot > integerData[index[i]])
					i++;
				while (pivot < integerData[index[j]])
					j--;
                // Entries equal to the pivot are swapped too, which keeps i and j moving when many
                // equal codes meet.
                if (i <= j)
                {
                    int tempo = index[i];
                    index[i++] = index[j];
                    index[j--] = tempo;
                }
            } while (i < j);
            // When the scans cross, j ends left of i and the two recursive calls cover disjoint
            // parts of the range.
            if (lIndex < j) SortIntegerDescent(lIndex, j, index as int[]);
            if (i < uIndex) SortIntegerDescent(i, uIndex, index as int[]);
        }
        /// <summary>
        /// Same partitioning as SortIntegerDescent with the comparisons reversed, so values
        /// decrease from lIndex to uIndex.
        /// </summary>
        private void SortIntegerAscend(int lIndex, int uIndex, int[] index)
        {
            int i = lIndex;
            int j = uIndex;
			int pivot = (uIndex - lIndex < SORT_PARTITION_SIZE) ? integerData[index[(i + j) >> 1]] : BalancedPartition(lIndex, uIndex, index);
			do
            {
				while (pivot < integerData[index[i]])
					i++;
				while (pivot > integerData[index[j]])
					j--;
                if (i <= j)
                {
                    int tempo = index[i];
                    index[i++] = index[j];
                    index[j--] = tempo;
                }
            } while (i < j);
            if (lIndex < j) SortIntegerAscend(lIndex, j, index as int[]);
            if (i < uIndex) SortIntegerAscend(i, uIndex, index as int[]);
        }

        /// <summary>
        /// Quicksort on doubleData through the index with a middle-element pivot; values increase
        /// from lIndex to uIndex. No mean pivot is used for doubles.
        /// </summary>
        private void SortDoubleDescent(int lIndex, int uIndex, int[] index)
        {
            int i = lIndex;
            int j = uIndex;
            // The pivot value is copied out first, so swapping index entries cannot change it
            // during the partition.
            double pivot = doubleData[index[(i + j) >> 1]].Value;
            do
            {
                while (pivot > doubleData[index[i]].Value) i++;
                while (pivot < doubleData[index[j]].Value) j--;
                if (i <= j)
                {
                    int tempo = index[i];
                    index[i++] = index[j];
                    index[j--] = tempo;
                }
            } while (i < j);
            if (lIndex < j) SortDoubleDescent(lIndex, j, index);
            if (i < uIndex) SortDoubleDescent(i, uIndex, index);
        }
        /// <summary>
        /// Mirror of SortDoubleDescent: values decrease from lIndex to uIndex.
        /// </summary>
        private void SortDoubleAscend(int lIndex, int uIndex, int[] index)
        {
            int i = lIndex;
            int j = uIndex;
            double pivot = doubleData[index[(i + j) >> 1]].Value;
            do
            {
                while (pivot < doubleData[index[i]].Value) i++;
                while (pivot > doubleData[index[j]].Value) j--;
                if (i <= j)
                {
                    int tempo = index[i];
                    index[i++] = index[j];
                    index[j--] = tempo;
                }
            } while (i < j);
            if (lIndex < j) SortDoubleAscend(lIndex, j, index);
            if (i < uIndex) SortDoubleAscend(i, uIndex, index);
        }

        /// <summary>
        /// Quicksort on decimalData with a middle-element pivot; values increase from lIndex to
        /// uIndex.
        /// </summary>
        private void SortDecimalDescent(int lIndex, int uIndex, int[] index)
        {
            int i = lIndex;
            int j = uIndex;
            decimal pivot = decimalData[index[(i + j) >> 1]].Value;
            do
            {
                while (pivot > decimalData[index[i]].Value) i++;
                while (pivot < decimalData[index[j]].Value) j--;
                if (i <= j)
                {
                    int tempo = index[i];
                    index[i++] = index[j];
                    index[j--] = tempo;
                }
            } while (i < j);
            if (lIndex < j) SortDecimalDescent(lIndex, j, index as int[]);
            if (i < uIndex) SortDecimalDescent(i, uIndex, index as int[]);
        }
        /// <summary>
        /// Mirror of SortDecimalDescent: values decrease from lIndex to uIndex.
        /// </summary>
        private void SortDecimalAscend(int lIndex, int uIndex, int[] index)
        {
            int i = lIndex;
            int j = uIndex;
            decimal pivot = decimalData[index[(i + j) >> 1]].Value;
            do
            {
                while (pivot < decimalData[index[i]].Value) i++;
                while (pivot > decimalData[index[j]].Value) j--;
                if (i <= j)
                {
                    int tempo = index[i];
                    index[i++] = index[j];
                    index[j--] = tempo;
                }

            } while (i < j);
            if (lIndex < j) SortDecimalAscend(lIndex, j, index);
            if (i < uIndex) SortDecimalAscend(i, uIndex, index);
        }

        /// <summary>
        /// Quicksort on stringData in the order of the CyraVex StringComparer, with values
        /// increasing from lIndex to uIndex. An empty pivot is handled apart: every empty string is
        /// gathered at the front and only the rest is sorted again.
        /// </summary>
        private void SortStringDescent(int lIndex, int uIndex, int[] index)
        {
            int i = lIndex;
            int j = uIndex;
            String pivot = stringData[index[(i + j) >> 1]];
            // Empty strings are moved as a block here rather than through comparisons, so they end
            // up before every non-empty string in this order.
            if (pivot.Length == 0) {
                // Move empty line up
                for (int m = lIndex; m <= uIndex; m++) {
                    if (stringData[index[m]].Length == 0) {
                        // j is reused as the swap variable; the recursion below bounds itself with
                        // uIndex and does not read j.
                        j = index[m];
                        index[m] = index[i];
                        index[i++] = j;
                    }
                }
                // i now points just past the gathered empty strings, so only the non-empty
                // remainder is sorted again.
                if (i < uIndex) SortStringDescent(i, uIndex, index);
                return;
            }
            do
            {
                while (StringComparer.Compare(pivot, stringData[index[i]]) > 0) i++;
                while (StringComparer.Compare(pivot, stringData[index[j]]) < 0) j--;
                if (i <= j)
                {
                    int tempo = index[i];
                    index[i++] = index[j];
                    index[j--] = tempo;
                }

            } while (i < j);
            if (lIndex < j) SortStringDescent(lIndex, j, index);
            if (i < uIndex) SortStringDescent(i, uIndex, index);
        }
        /// <summary>
        /// Mirror of SortStringDescent: values decrease, and empty strings are gathered at the far
        /// end instead of the front.
        /// </summary>
        private void SortStringAscend(int lIndex, int uIndex, int[] index)
        {
            int i = lIndex;
            int j = uIndex;
            String pivot = stringData[index[(i + j) >> 1]];
            // Walking down from uIndex, each empty string is swapped to position j, which then
            // moves down.
            if (pivot.Length == 0) {
                // Move empty line down
                for (int m = uIndex; m >= lIndex; m--) {
                    if (stringData[index[m]].Length == 0) {
                        int tempo = index[m];
                        index[m] = index[j];
                        index[j--] = tempo;
                    }
                }
                // After gathering, i..j holds the non-empty strings and is the only part sorted
                // again.
                if (i < j) SortStringAscend(i, j, index);
                return;
            }
            do
            {
                while (StringComparer.Compare(pivot, stringData[index[i]]) < 0) i++;
                while (StringComparer.Compare(pivot, stringData[index[j]]) > 0) j--;
                if (i <= j)
                {
                    int tempo = index[i];
                    index[i++] = index[j];
                    index[j--] = tempo;
                }

            } while (i < j);
            if (lIndex < j) SortStringAscend(lIndex, j, index);
            if (i < uIndex) SortStringAscend(i, uIndex, index);
        }

        /// <summary>
        /// Save structure of column
        /// </summary>
        /// <param name="xml">XML stream</param>
        internal void SaveScheme(XmlWriter xml)
        {
            // Writes one Column element with the attributes the XML constructor reads and, as
            // children, the Variable and Formula descriptors.
            xml.WriteStartElement(COLUMN_ITEM);
            xml.WriteAttributeString(COLUMN_NAME, Name);
            // The scheme text is written, not the text an application set at run time.
            xml.WriteAttributeString(COLUMN_TEXT, coreText);
            if (!String.IsNullOrEmpty(Path)) 
                xml.WriteAttributeString(COLUMN_PATH, Path);
            //Convert dictionary type to real type
            ColumnType rtype = Type & ColumnType.serializationFlag;
            // Dictionary columns are written with the value type in the storage bits as well.
            // String dictionary 0x08 is saved as 0x0A, double dictionary 0x04 as 0x05 and decimal
            // dictionary 0x0C as 0x0F, so after loading Realloc allocates only the value array,
            // which matches Serialize writing values rather than codes.
            int mask = (int)rtype & (int)ColumnType.mask_DBType;
            // The double dictionary test masks both dictionary bits, so a decimal dictionary
            // (0x0C) does not match here.
            if ((rtype & ColumnType.type_Decimal_Dictionary) == ColumnType.type_Double_Dictionary)
                rtype |= ColumnType.type_Double;
            if (mask == (int)ColumnType.type_Decimal_Dictionary) rtype |= ColumnType.type_Decimal;
            if (mask == (int)ColumnType.type_String_Dictionary) rtype |= ColumnType.type_String;
            xml.WriteAttributeString(COLUMN_TYPE, ((int)rtype).ToString());
            if (ReferenceName != null) xml.WriteAttributeString(COLUMN_REFERENCE, ReferenceName);
            // typeDouble is left out because the reader treats a missing ExtType as a derived
            // default.
            if (ExternalType != ExternalTypeEnum.typeDouble)
                xml.WriteAttributeString(COLUMN_EXT_TYPE, ((int)ExternalType).ToString());
            // Only settings that differ from zero are written; the reader leaves the settings as
            // they are when the attribute is missing.
            int flags = columnSettings.MinimalFlag();
            if (flags != 0) xml.WriteAttributeString(COLUMN_SETTINGS, flags.ToString());
            //Writing of variable
            if (Variable != null) Variable.WriteXml(xml);
            //Writing of formula
            if (Formula != null) Formula.SaveDescriptor(xml);
            // WriteFullEndElement always writes a separate closing tag, so on reading the element
            // is never empty and the reader's loop runs until the closing Column tag.
            xml.WriteFullEndElement();
        }

        /// <summary>
        /// Serializing
        /// </summary>
        internal void Serialize(BinaryWriter stream, int size)
        {
            // Formula columns write nothing; Deserialize skips reading for them too, so both sides
            // must see the same Formula state, which comes from the scheme read before any stream.
            if (Formula != null) return; //Formula column don't save to stream
            ColumnType mask = Type & ColumnType.type_Decimal;
            // The dictionary bits decide the type written, so a dictionary column writes its
            // values, not its integer codes, which matches the value type SaveScheme records for
            // it.
            int dt = (int)Type & (int)ColumnType.mask_DBType;
            if (dt == (int)ColumnType.type_Double_Dictionary) mask = ColumnType.type_Double;
            if (dt == (int)ColumnType.type_Decimal_Dictionary) mask = ColumnType.type_Decimal;
            if (dt == (int)ColumnType.type_String_Dictionary) mask = ColumnType.type_String;
            switch (mask)
            {
                case ColumnType.type_Double:
                    for (int i = 0; i < size; i++)
                        stream.Write(doubleData[i].Value);
                    break;
                case ColumnType.type_Decimal:
                    for (int i = 0; i < size; i++)
                        stream.Write(decimalData[i].Value);
                    break;
                case ColumnType.type_Int32:
                    for (int i = 0; i < size; i++)
                        stream.Write(integerData[i]);
                    break;
                case ColumnType.type_String:
                    // Strings go out length-prefixed through BinaryWriter.Write(string); a null
                    // entry is written as empty so the reader gets one string per row.
                    for (int i = 0; i < size; i++)
                        stream.Write(stringData[i] != null ? stringData[i] : string.Empty);
                    break;
            }
        }

        /// <summary>
        /// Deserializing
        /// </summary>
        internal void Deserialize(BinaryReader stream, int size) {
            // Arrays are sized before the formula test, so formula columns are allocated but not
            // filled.
            Realloc(size);
            // Exactly size values per column must follow in the stream, in the same order
            // Serialize wrote them; a mismatch shifts every later column.
            if (this.Formula != null) return;   //Formula column don't load of stream
            // The dispatch is on the low storage bits only; a column loaded from a saved scheme
            // has them set even when it was a dictionary column, through the conversion in
            // SaveScheme.
            ColumnType mask = Type & ColumnType.type_Decimal;
            switch (mask) {
                case ColumnType.type_Double:
                    for (int i = 0; i < size; i++) {
                        doubleData[i].Value = stream.ReadDouble();
                    }
                    break;
                case ColumnType.type_Decimal:
                    for (int i = 0; i < size; i++) {
                        decimalData[i].Value = stream.ReadDecimal();
                    }
                    break;
                case ColumnType.type_Int32:
                    for (int i = 0; i < size; i++)
                        integerData[i] = stream.ReadInt32();
                    break;
                case ColumnType.type_String:
                    for (int i = 0; i < size; i++)
                        stringData[i] = stream.ReadString();
                    break;
            }
        }

        /// <summary>
        /// Column loading settigns. Use columnSettings class for service.
        /// </summary>
        /// <seealso cref="ColumnSettings"/>
        public int Flags
        {
            // Raw settings word, as kept by columnSettings and written by SaveScheme through
            // MinimalFlag.
            get { return columnSettings.Flag; }
        }

        /// <summary>
        /// isAgregate, like isMultiplex and isPropagated, lies above mask_ColumnProperties and
        /// outside serializationFlag, so it never reaches the saved scheme and is lost on reload.
        /// </summary>
        public bool IsAgregate
        {
            // The flag bits are positive in an int, so a test for > 0 equals a test for != 0.
            get { return ((int)Type & (int)ColumnType.isAgregate) > 0; }
            set {
                if (value)
                    Type |= ColumnType.isAgregate;
                else
                    Type &= ~ColumnBase.ColumnType.isAgregate;
            }
        }
        public bool IsMultiplex
        {
            get { return ((int)Type & (int)ColumnType.isMultiplex) > 0; }
            set {
                if (value)
                    Type |= ColumnType.isMultiplex;
                else
                    Type &= ~ColumnBase.ColumnType.isMultiplex;
            }
        }
        /// <summary>
        /// A multiplex column is not loaded in the first stage even when its settings mark it as a
        /// space expander.
        /// </summary>
        internal bool LoadOnFirstStage
        {
            get{return columnSettings.IsSpaceExpander && !IsMultiplex;}
        }
        public bool IsPropagate
        {
            get { return ((int)Type & (int)ColumnType.isPropagated) > 0; }
            set
            {
                if (value)
                    Type |= ColumnType.isPropagated;
                else
                    Type &= ~ColumnBase.ColumnType.isPropagated;
            }
        }
        public bool IsDimension { get { return ((int)Type & (int)ColumnType.dimensionFlag) > 0; } }
        /// <summary>
        /// Read-only when any one holds: a formula, one of the aggregate, multiplex or propagated
        /// flags, read-only settings, or a variable with a parent-child reference.
        /// </summary>
        public bool IsReadOnly { get { 
                return (Formula != null || (Type &
                    (ColumnType.isAgregate | ColumnType.isMultiplex | ColumnType.isPropagated)) != 0 ||
                    columnSettings.IsReadOnly ||
                    (Variable != null && Variable.ParentChildReference != null));
            } }
        /// <summary>
        /// Saving needs a variable with a non-zero id and settings that allow it, and is refused
        /// for aggregate, multiplex and parent-child columns.
        /// </summary>
        public bool CanSave { get { return Variable != null && Variable.VariableId != 0 && columnSettings.AllowToSave &&
                    !IsAgregate && !IsMultiplex && Variable.ParentChildReference == null; } }
        internal bool IsCalculated { get { return Formula != null || columnSettings.IsParentChildCalculated; } }
        public bool IsParentChildCalculated { get { return columnSettings.IsParentChildCalculated; } }
        public ColumnType DataType { get { return Type & ColumnType.type_Decimal; } }
        /// <summary>
        /// Like DataType, but a dictionary column reports the type of its values: string dictionary
        /// 0x08 gives 0, so the dictionary bits shifted right by 2 give 2, type_String.
        /// </summary>
        public ColumnType BasicDataType { get { ColumnType basicDBType = Type & ColumnType.type_Decimal;
                // A plain integer column has no dictionary bits and stays at 0, type_Int32.
                if (basicDBType == 0) basicDBType = (ColumnType)((int)(Type & ColumnType.type_Decimal_Dictionary) >> 2);
                return basicDBType;
            } }
        /// <summary>
        /// Super aggregate function
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="lIndex">Lower index level</param>
        /// <param name="uIndex">Upper index level</param>
        /// <param name="function">This measure function</param>
        /// <param name="superColumn">Detalized layer (e.g. month for year)</param>
        /// <param name="aggregatorFunction">Aggregator function</param>
        public double SuperAggregate(int[] index, int lIndex, int uIndex, AggregateFunction function, 
            ColumnBase superColumn, AggregateFunction aggregatorFunction, int level)
        {
            // Bit 0x10000 and the level shifted up 8 bits go into the function code, so these keys
            // differ from those of plain Aggregate as long as its function values stay below 256.
            CacheElement c = new CacheElement(lIndex, uIndex, (int)aggregatorFunction | (level << 8) | 0x10000);
            // A hit returns the value Equals copied into c.
            if (cache != null && cache.Contains(c)) return c.Value;

            double result = doubleType.NULL_DOUBLE;
            double square = 0;
            int counter = 0;
            // The caller passes an exclusive upper bound; GetSequence wants an inclusive end, so
            // it is lowered by one.
            uIndex--;
            // The range must be sorted by superColumn; each pass takes one run of equal
            // superColumn values as a component.
            while (lIndex <= uIndex)
            {
                int i = lIndex;
                // Example: superColumn values 1, 1, 2, 2, 2, 3 over positions 0 to 5 give the
                // components [0,2), [2,5) and [5,6).
                lIndex = superColumn.GetSequence(i, uIndex, index);
                // Each component is aggregated with this measure's own function, through the cache
                // and the semi-additive path of Aggregate.
                double val = Aggregate(index, i, lIndex, function);
                switch (aggregatorFunction)
                {
                    case AggregateFunction.SumOfComponents:
                        result += val;
                        break;
                    case AggregateFunction.CountOfComponents:
                        counter++;
                        break;
                    case AggregateFunction.CountNotNullOfComponents:
                        if (!double.IsNaN(val)) counter++;
                        break;
                    case AggregateFunction.AverageOfComponents:
                        result += val;
                        counter++;
                        break;
                    // NaN components (empty ones) are skipped, and the first real one seeds the
                    // minimum.
                    case AggregateFunction.MinOfComponents:
                        if (double.IsNaN(val)) break;
                        if (result == doubleType.NULL_DOUBLE) result = val; else if (val < result) result = val;
                        break;
                    case AggregateFunction.MaxOfComponents:
                        if (val > result) result = val;
                        break;
                    case AggregateFunction.ExpectedValueOfComponents:
                        if (!double.IsNaN(val))
                        {
                            result += val;
                            counter++;
                        }
                        break;
                    // Collects the sum and the sum of squares of non-NaN components for a
                    // population standard deviation.
                    case AggregateFunction.StandardDeviationOfComponents:
                        if (!double.IsNaN(val))
                        {
                            result += val;
                            square += val * val;
                            counter++;
                        }
                        break;
                }
            }
            switch (aggregatorFunction)
            {
                case AggregateFunction.CountOfComponents:
                    result = counter; break;
                case AggregateFunction.CountNotNullOfComponents:
                    result = counter; break;
                case AggregateFunction.AverageOfComponents:
                    // With a single component the sum is returned as it is; division happens only
                    // from two components up.
                    if (counter > 1)
                    {
                        if (result != doubleType.NULL_DOUBLE) result /= counter;
                    }
                    break;
                case AggregateFunction.ExpectedValueOfComponents:
                    if (counter > 1)
                    {
                        if (result != doubleType.NULL_DOUBLE) result /= counter;
                    }
                    break;
                // With no valid component result keeps its initial value.
                case AggregateFunction.StandardDeviationOfComponents:
                    if (counter > 0)
                    {
                        result /= counter;
                        square /= counter;
                        // Population formula sqrt(mean of squares minus square of mean):
                        // components 2 and 4 give sqrt(10 - 9) = 1.
                        result = Math.Sqrt(square - result * result);
                    }
                    break;
            }
            // The NULL_DOUBLE marker is turned into NaN so that callers only need to test NaN.
            c.Value = (result == doubleType.NULL_DOUBLE) ? double.NaN : result;
            if ((uIndex - lIndex) > CACHE_LIMIT)
            {
                if (cache == null) cache = new HashSet<CacheElement>();
                cache.Add(c);
            }
            return c.Value;
        }

        /// <summary>
        /// Aggregates every enabled row of the owning measure; Space must be a MeasureSpace, and
        /// the measure's Index order is used as it is.
        /// </summary>
        public double Aggregate(AggregateFunction function)
        {
            MeasureSpace measure = Space as MeasureSpace;
            // The enabled rows are positions 0 to EnabledRows-1 of the index, passed as a
            // half-open range.
            return Aggregate(measure.Index, 0, measure.EnabledRows, function);
        }

        /// <summary>
        /// Computes function over doubleData for index positions lIndex up to but not including
        /// uIndex, skipping NULL_DOUBLE cells in most functions. A result still equal to the marker
        /// is returned as NaN.
        /// </summary>
        private double AggregateDouble (int[] index, int lIndex, int uIndex, AggregateFunction function) 
        {
            int counter = 0;
            double result = doubleType.NULL_DOUBLE;
            switch (function) {
				// Sum seeds from the first non-null cell and adds the remaining non-null cells:
				// values null, 3, null, 4 give 3 + 4 = 7. An all-null range stays at the marker
				// and ends as NaN.
				case AggregateFunction.Sum:
					for (;lIndex < uIndex; lIndex++) {
						// The seed cell is stepped over here because break leaves the for loop
						// before its increment runs.
						if ( (result = doubleData[index[lIndex]].Value) != doubleType.NULL_DOUBLE) { lIndex++; break; }
					}
                    // The second loop starts right after the seed, so no cell is counted twice.
                    for (;lIndex < uIndex; lIndex++) {
						double val;
                        if ((val = doubleData[index[lIndex]].Value) != doubleType.NULL_DOUBLE)
                            result += val;
                    }
                    break;
                case AggregateFunction.CountNotNull:
                    for (;lIndex < uIndex; lIndex++)
                        if (doubleData[index[lIndex]].Value != doubleType.NULL_DOUBLE) counter++;
                    result = counter;
                    break;
                // Count is the width of the range, null cells included; an inverted range counts
                // as 0.
                case AggregateFunction.Count:
                    counter = uIndex - lIndex;
                    result = (double)(counter < 0 ? 0 : counter);
                    break;
                // Average divides the sum of non-null cells by the whole range width, nulls
                // included: 3, null, 5 gives 8 / 3.
                case AggregateFunction.Average:
                    counter = uIndex - lIndex;
                    for (;lIndex < uIndex; lIndex++) {
						if ( (result = doubleData[index[lIndex]].Value) != doubleType.NULL_DOUBLE) { lIndex++; break; }
					}
                    for (;lIndex < uIndex; lIndex++) {
						double val;
                        if ((val = doubleData[index[lIndex]].Value) != doubleType.NULL_DOUBLE)
                            result += val;
					}
                    // counter was taken before the loops moved lIndex, so it still holds the full
                    // range width.
                    if (result != doubleType.NULL_DOUBLE) result /= counter;
                    break;
                case AggregateFunction.Max:
                    for (;lIndex < uIndex; lIndex++) {
						double val = doubleData[index[lIndex]].Value;
                        if (val > result)
                            result = val;
					}
                    break;
                // Min seeds from the first non-null cell, then takes any smaller non-null cell.
                case AggregateFunction.Min:
                    for (;lIndex < uIndex; lIndex++) {
						if ( (result = doubleData[index[lIndex]].Value) != doubleType.NULL_DOUBLE) { lIndex++; break; }
					}
                    for (;lIndex < uIndex; lIndex++) {
						double val = doubleData[index[lIndex]].Value;
                        if (val != doubleType.NULL_DOUBLE && val < result)
                            result = val;
					}
                    break;
                // ExpectedValue divides by the count of non-null cells only: 3, null, 5 gives 8 /
                // 2 = 4, unlike Average.
                case AggregateFunction.ExpectedValue:
                    result = 0;
                    for (;lIndex < uIndex; lIndex++) {
						double val;
                        if ((val = doubleData[index[lIndex]].Value) != doubleType.NULL_DOUBLE)
                        {
                            result += val;
                            counter++;
                        }
					}
                    result = (counter == 0) ? doubleType.NULL_DOUBLE : result / counter;
                    break;
                // Population standard deviation over non-null cells, the same sqrt(mean of squares
                // minus square of mean) as in SuperAggregate.
                case AggregateFunction.StandardDeviation:
                    double square = result = 0;
                    for (;lIndex < uIndex; lIndex++) {
						double val;
                        if ((val = doubleData[index[lIndex]].Value) != doubleType.NULL_DOUBLE)
                        {
                            result += val;
                            square += val * val;
                            counter++;
						}
                    }
                    if (counter > 0)
                    {
                        result /= counter;
                        square /= counter;
                        result = Math.Sqrt(square - result * result);
                    }
                    break;
                // Returns the first cell's value; the infinity marker below replaces it once the
                // range has more than one row and at least one non-null cell.
                case AggregateFunction.SingleValue:
					result = doubleData[index[lIndex]].Value;
                    for (int i = lIndex; i < uIndex; i++)
                        if (doubleData[index[i]].Value != doubleType.NULL_DOUBLE)
                            counter++;
                    //If measueRange got a several values, the result is [...]
                    if (uIndex - lIndex > 1 && counter > 0) result = double.PositiveInfinity;
                    break;
            }
            // Every branch ends here, so a result still equal to the marker always comes back as
            // NaN.
            return (result != doubleType.NULL_DOUBLE) ? result : double.NaN;
        }

        /// <summary>
        /// Decimal counterpart of AggregateDouble for the same half-open range, with
        /// decimal.MinValue as the null marker; arithmetic goes through decimalType's operators and
        /// the result is returned as a double.
        /// </summary>
        private double AggregateDecimal(int[] index, int lIndex, int uIndex, AggregateFunction function) {
            // A column with neither double nor decimal data gets here from Aggregate and returns
            // NaN.
            if (decimalData == null) return double.NaN;
            int count = 0;
            decimal val;
            // The result starts at the null marker, so a range with no usable cell keeps that
            // marker in the Max and Min cases.
            decimalType result = (decimalType)decimal.MinValue;
            switch (function) {
                 case AggregateFunction.Sum:
                    for (; lIndex < uIndex; lIndex++) {
                        result += decimalData[index[lIndex]];
					}
                    break;
                case AggregateFunction.CountNotNull:
                    for (; lIndex < uIndex; lIndex++)
                        if (decimalData[index[lIndex]].Value != decimal.MinValue) count++;
                    result = count;
                    break;
                // Count is the range width, null cells included, with an inverted range counting
                // as 0.
                case AggregateFunction.Count:
                    count = uIndex - lIndex;
                    result = (count < 0) ? 0 : count;
                    break;
                // Average divides by the full range width, null cells included, as AggregateDouble
                // does.
                case AggregateFunction.Average:
                    for (int i = lIndex; i < uIndex; i++) {
						result += decimalData[index[i]];
					}
                    count = uIndex - lIndex;
                    if (result.Value != decimal.MinValue) result.Value /= count;
                    break;
                case AggregateFunction.Max:
                    for (; lIndex < uIndex; lIndex++) {
						val = decimalData[index[lIndex]].Value;
                        if (val != decimal.MinValue && val > result.Value)
                            result.Value = val;
					}
                    break;
                // Min takes the first non-null cell, then any smaller one, testing the marker so
                // the initial MinValue never wins.
                case AggregateFunction.Min:
                    for (; lIndex < uIndex; lIndex++) {
						val = decimalData[index[lIndex]].Value;
                        if (val != decimal.MinValue)
                            if (result.Value == decimal.MinValue || result.Value > val)
                                result.Value = val;
					}
                    break;
                // ExpectedValue sums non-null cells and divides in double by their count; with
                // none it returns NaN.
                case AggregateFunction.ExpectedValue:
                    result.Value = 0;
                    for (; lIndex < uIndex; lIndex++) {
						val = decimalData[index[lIndex]].Value;
                        if (val != decimal.MinValue) {
                            result.Value += val;
                            count++;
                        }
					}
                    result = (count == 0) ? double.NaN : (double)result / count;
                    break;
                // The first cell is returned unless the range has more than one row with a
                // non-null cell, in which case positive infinity marks several values.
                case AggregateFunction.SingleValue:
                    result = decimalData[index[lIndex]];
                    for (int i = lIndex; i < uIndex; i++)
                        if (decimalData[index[i]].Value != decimal.MinValue)
                            count++;
                    //If measueRange got a several values, the result is [...]
                    if (uIndex - lIndex > 1 && count > 0) return double.PositiveInfinity;
                    break;
            }
            return (double)result;
        }
        
        /// <summary>
        /// Aggragate function
        /// </summary>
		public double Aggregate (int[] index, int lIndex, int uIndex, AggregateFunction function) {
            // Front door for range aggregation: the cache is probed with the range and the
            // function, a miss is computed on the double, decimal or semi-additive path, and the
            // result is stored when the range is wide. Callers must call ClearCache or Reset after
            // changing data, since the cache keys do not track contents.
            CacheElement c = new CacheElement(lIndex, uIndex, (int)function);
            // A hit returns the value copied into c by CacheElement.Equals.
            if (cache != null && cache.Contains(c)) return c.Value;
            // A semi-additive column first reduces the range to one kept row per group, then
            // aggregates those rows.
            if (SemiAdditiveComparer == null)
                c.Value = doubleData != null ? AggregateDouble(index, lIndex, uIndex, function) 
                    : AggregateDecimal(index, lIndex, uIndex, function);
            else
                c.Value = ComputeSemiAdditive(index, lIndex, uIndex, function);
            // Only ranges wider than CACHE_LIMIT are kept: lIndex 0 and uIndex 5000 is stored, a
            // 2000-wide range is not.
            if ((uIndex - lIndex) > CACHE_LIMIT)
            {
                if (cache == null) cache = new HashSet<CacheElement>();
                cache.Add(c);
            }
            return c.Value;
        }

        /// <summary>
        /// Aggregating via dereferencing
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="lIndex">Lower index level</param>
        /// <param name="uIndex">Upper index level</param>
        /// <param name="aggColumn">Aggregated column</param>
        /// <param name="function">Aggregate function</param>
        public double AggregateByReference(int[] index, int lIndex, int uIndex, ColumnBase aggColumn, AggregateFunction function)
        {
            // This column holds row numbers in ReferenceSpace, and aggColumn must belong to that
            // space, otherwise the result is NaN. Each referenced row counts once per call however
            // many index entries point to it, apart from Max, which does not test for repeats.
            if (aggColumn.Space != this.ReferenceSpace) return double.NaN;
            // The hash of aggColumn's name, shifted left 7 bits, is XORed into the function code
            // so that aggregating different columns over one range gives different keys.
            CacheElement c = new CacheElement(lIndex, uIndex, (int)function ^ aggColumn.Name.GetHashCode() << 7);
            if (cache != null && cache.Contains(c)) return c.Value;

            // A null double array sends the call to the decimal path below.
            doubleType[] refdata = aggColumn.doubleData;
            // distinctArray marks visited reference rows with the current byte stamp; raising the
            // stamp each call makes old marks stale without a clear. The array is cleared only
            // when the stamp reaches 0xFF, so after each clear stamps 1 to 255 serve 255 calls,
            // and 0 always means unvisited.
            if (distinctSequencer == 0xFF)
            {
                // The array grows to the reference space's loaded row count; Reset sets the stamp
                // back to 0xFF so the next call rebuilds it.
                if ((distinctArray == null) || distinctArray.Length < ReferenceSpace.LoadedRows) 
                    distinctArray = new byte[ReferenceSpace.LoadedRows];
                for (int i = 0; i < ReferenceSpace.LoadedRows; i++) distinctArray[i] = 0;
                distinctSequencer = 0;
            }
            // The stamp is raised before either path runs, so the decimal helper uses the same
            // stamp.
            distinctSequencer++;
            double result;
            int customCount;
            // The decimal helper reads distinctArray and distinctSequencer as they were just
            // prepared.
            if (refdata == null)
                result = AggregateDecimalForReferential(index, lIndex, uIndex, aggColumn, function);
            else
            {
                // The start is saved so that lIndex can be restored after the loops move it.
                int beginSteam = lIndex;
                result = doubleType.NULL_DOUBLE;
                int sum = 0;
                double temp;
                int val;

                switch (function)
                {
                    // Sum seeds from the first distinct non-null referenced value, then adds the
                    // other distinct non-null values; repeated references to one row add nothing.
                    case AggregateFunction.Sum:
                    for (; lIndex < uIndex; lIndex++)
                    {
                        val = integerData[index[lIndex]];
                        // A row already marked with this call's stamp has been seen, so its value
                        // is skipped.
                        if (distinctArray[val] != distinctSequencer) {	//computing of unique
                            distinctArray[val] = distinctSequencer;
                            if ((result = refdata[val].Value) != doubleType.NULL_DOUBLE) {
                                lIndex++;
                                break;
                            }
                        }
                    }
                    for (;lIndex < uIndex; lIndex++)
                    {
                        int s = integerData[index[lIndex]];
						if (distinctArray[s] != distinctSequencer)
						{
                            distinctArray[s] = distinctSequencer;
							double val1;
							if ((val1 = refdata[s].Value) != doubleType.NULL_DOUBLE)
							{
								result += val1;
							}
						}
					}
                    break;
                // sum counts distinct referenced rows, customCount only those whose value is not
                // null; Count returns the first, CountNotNull the second.
                case AggregateFunction.Count:
                case AggregateFunction.CountNotNull:
                    customCount = 0;
                    for (;lIndex < uIndex; lIndex++)
                    {
                        val = integerData[index[lIndex]];
                        if (distinctArray[val] != distinctSequencer)
                        {
                            sum++;
                            distinctArray[val] = distinctSequencer;
                            //Only non-empty values in results
                            if (refdata[val].Value != doubleType.NULL_DOUBLE)
                                customCount++;
                        }
                    }
                    // Both numbers come from the same pass, so the two functions share one loop.
                    result = (function == AggregateFunction.CountNotNull) ? customCount : sum;
					break;
                // Average divides the sum by all distinct referenced rows (cnt), ExpectedValue
                // only by the non-null ones (sum): distinct values 4, null and 8 give 12 / 3 = 4
                // and 12 / 2 = 6.
                case AggregateFunction.Average:
                case AggregateFunction.ExpectedValue:
                    result = 0;
                    int cnt = 0;
                    for (;lIndex < uIndex; lIndex++)
                    {
                        int s = integerData[index[lIndex]];
                        if (distinctArray[s] != distinctSequencer)
                        {
                            distinctArray[s] = distinctSequencer;
							double val1;
                            if ((val1 = refdata[s].Value) != doubleType.NULL_DOUBLE)
                            {
                                result += val1;
                                sum++;
                            }
                            cnt++;
                        }
                    }
                    // With no non-null value the marker is kept and later turned into NaN.
                    result = (sum == 0) ? doubleType.NULL_DOUBLE :
                        result / ((function == AggregateFunction.Average) ? cnt : sum);
                    break;
                // Max needs no distinct test, since repeating a value cannot change a maximum.
                case AggregateFunction.Max:
                    for (; lIndex < uIndex; lIndex++)
                    {
                        temp = refdata[integerData[index[lIndex]]].Value;
                        if (temp > result) result = temp;
                    }
                    break;
                // Min seeds from the first distinct non-null value and then keeps any smaller
                // distinct non-null value.
                case AggregateFunction.Min:
                    for (; lIndex < uIndex; lIndex++)
                    {
                        val = integerData[index[lIndex]];
                        if (distinctArray[val] != distinctSequencer)
                        {
                            distinctArray[val] = distinctSequencer;
                            if ((result = refdata[val].Value) != doubleType.NULL_DOUBLE) {
                                lIndex++;
                                break;
                            }
                        }
                    }
                    for (; lIndex < uIndex; lIndex++)
                    {
                        val = integerData[index[lIndex]];
                        if (distinctArray[val] != distinctSequencer)
                        {
                            distinctArray[val] = distinctSequencer;
                            temp = refdata[val].Value;
                            if (temp != doubleType.NULL_DOUBLE && temp < result) result = temp;
                        }
                    }
                    break;
                // Population standard deviation over distinct non-null referenced values.
                case AggregateFunction.StandardDeviation:
                    result = 0;
					double square = 0;
                    for (; lIndex < uIndex; lIndex++)
                    {
                        int s = integerData[index[lIndex]];
                        if (distinctArray[s] != distinctSequencer)
                        {
                            distinctArray[s] = distinctSequencer;
                            temp = refdata[s].Value;
                            if (temp != doubleType.NULL_DOUBLE)
                            {
                                result += temp;
                                square += temp * temp;
                                sum++;
                            }
						}
                    }
                    if (sum > 0)
                    {
                        result /= sum;
                        square /= sum;
                        result = Math.Sqrt(square - result * result);
                    }
                    break;
                }
                // lIndex is restored so the cache test below measures the real range width.
                lIndex = beginSteam;
            }
            // The NULL_DOUBLE marker becomes NaN, as in the other aggregate paths.
            c.Value = (result == doubleType.NULL_DOUBLE) ? double.NaN : result;
            if ((uIndex - lIndex) > CACHE_LIMIT)
            {
                if (cache == null) cache = new HashSet<CacheElement>();
                cache.Add(c);
            }
            return c.Value;
        }
        
        /// <summary>
        /// Aggregate for string using aggregate function
        /// </summary>
        /// <param name="index">General index</param>
        /// <param name="lIndex">Start index level</param>
        /// <param name="uIndex">Stop index level</param>
        /// <param name="aggColumn">Aggregatind column</param>
        /// <param name="function">Aggregating function</param>
        /// <returns></returns>
        public string AggregateByReferenceForString(int[] index, int lIndex, int uIndex, ColumnBase aggColumn, AggregateFunction function)
        {
            // Builds a temporary index of referenced rows and lets aggColumn aggregate it as
            // strings; repeated references stay in the list, so Count counts them again.
            if (aggColumn.Space != this.ReferenceSpace) return string.Empty;
            // Empty or inverted ranges are not handled here; a negative length makes the array
            // allocation throw.
            int[] refIndex = new int[uIndex - lIndex];
            for (int i = 0; i < refIndex.Length; i++) refIndex[i] = integerData[index[lIndex + i]];
            // The new index already holds row numbers of aggColumn's space, so it is read over
            // positions 0 up to its length.
            return aggColumn.AggregateForString(refIndex, 0, refIndex.Length, function);
        }
        /// <summary>
        /// Decimal form of AggregateByReference; it must run after that method has raised
        /// distinctSequencer, because it reads the same stamp to count each referenced row once.
        /// decimal.MinValue is the null marker.
        /// </summary>
        private double AggregateDecimalForReferential(int[] index, int lIndex, int uIndex, ColumnBase aggColumn, AggregateFunction function) {
            decimalType[] refdata = aggColumn.decimalData;
            // A reference column without decimal data gives 0 here, not NaN.
            if (refdata == null) return 0;
            decimalType result = (decimalType)decimal.MinValue;
            int sum = 0;
            switch (function) {
                // Sum seeds from the first distinct non-null value and adds the rest; with none
                // the marker remains.
                case AggregateFunction.Sum:
                    for (; lIndex < uIndex; lIndex++) {
                        int s = integerData[index[lIndex]];
                        if (distinctArray[s] != distinctSequencer) {
                            distinctArray[s] = distinctSequencer;
                            decimal val;
                            if ((val = refdata[s].Value) != decimal.MinValue) {
                                if (result.Value == decimal.MinValue)
                                    result.Value = val;
                                else
                                result.Value += val;
                            }
                        }
                    }
                    break;
                // Returns straight away, so the conversion at the end of the method does not
                // apply; Count counts distinct rows, CountNotNull distinct non-null rows.
                case AggregateFunction.Count:
                case AggregateFunction.CountNotNull:
                    int customCount = 0;
                    for (; lIndex < uIndex; lIndex++) {
                        int s = integerData[index[lIndex]];
                        if (distinctArray[s] != distinctSequencer) {
                            distinctArray[s] = distinctSequencer;
                            if (refdata[s].Value != decimal.MinValue) customCount++;
                            sum++;
                        }
                    }
                    return (function == AggregateFunction.CountNotNull) ? customCount : sum;

                // Average divides by all distinct referenced rows, ExpectedValue by the distinct
                // non-null ones, matching the double path.
                case AggregateFunction.Average:
                case AggregateFunction.ExpectedValue: {

                        int count = 0;												
                        for (; lIndex < uIndex; lIndex++) {
                            int s = integerData[index[lIndex]];
                            if (distinctArray[s] == distinctSequencer) continue;
                            distinctArray[s] = distinctSequencer;													
                            decimalType val;
                            if ((val = refdata[s]).Value != decimal.MinValue)
                            {
                                if (result.Value == decimal.MinValue)
                                    result = val;
                                else
                                    result += val;									
                                sum++;
                            }
                            count++;
                        }
                        if (sum > 0)
                            return (double)result.Value / ((function == AggregateFunction.Average)?count:sum);
                        break;
					}
				// Max needs no distinct test, since repeated references cannot change the largest
				// value.
				case AggregateFunction.Max:
                    for (; lIndex < uIndex; lIndex++) {
                        int s = integerData[index[lIndex]];
                        if (refdata[s].Value > result.Value)
                            result = refdata[s];
                    }
					break;
				// Min seeds from the first non-null value and then keeps smaller ones; it does not
				// mark rows as visited.
				case AggregateFunction.Min:
					for (;lIndex < uIndex; lIndex++) {
						int s = integerData[index[lIndex]];
						decimalType val = refdata[s];
						if (val.Value != decimal.MinValue) {
							result = val;
							break;
						}
					}
					for (;lIndex < uIndex; lIndex++) {
						int s =  integerData[index[lIndex]];
						decimalType val = refdata[s];
						if (val.Value != decimal.MinValue && val.Value < result.Value)
							result = val;
					}
					break;
				// Population standard deviation over distinct non-null values, with the mean and
				// the mean of squares worked out in decimal.
				case AggregateFunction.StandardDeviation:{
					decimal square = new decimal();
					decimalType val;
					for (; lIndex < uIndex; lIndex++)
					{
						int s = integerData[index[lIndex]];
						if (distinctArray[s] != distinctSequencer) {
							distinctArray[s] = distinctSequencer;
							val = refdata[s];
						
						if (val.Value != decimal.MinValue)
						{
							result += val;
							square += val.Value * val.Value;
							sum++;
						}
						}
					}
					if (sum > 0)
					{
						// The variance square - resp * resp is formed in decimal and converted to
						// double only for the square root.
						decimal resp = result.Value/sum;
						square /= sum;
                        return Math.Sqrt((double)(square - resp*resp));
					}
					break;
				}
            }
            return (double)result;
		}

        /// <summary>
        /// String aggregates over stringData for the half-open index range; columns that do not
        /// store strings return an empty string. Empty strings count as null.
        /// </summary>
        public string AggregateForString(int[] index, int lIndex, int uIndex, AggregateFunction function)
        {
            //Aggregation for not string measures
            if ((Type & ColumnType.type_Decimal) != ColumnType.type_String) return string.Empty;

            string result = String.Empty;
            //Faster then function parameter checking
            int i = lIndex;
            switch (function)
            {
                // Sum finds the first non-empty value and returns it while every other non-empty
                // value equals it, or the marker "{...}" as soon as a different one appears: "",
                // "A", "A" gives "A"; "A", "B" gives "{...}".
                case AggregateFunction.Sum:
                    for (; i < uIndex; i++)
                    {
                        result = stringData[index[i]];
                        if (result.Length > 0) break;
                    }
                    for (; i < uIndex; i++)
                    {
                        string val = stringData[index[i]];
                        // The comparison uses string inequality, not StringComparer.
                        if (val.Length > 0 && val != result)
						{
							result = "{...}";
							break;
						}
					}
					break;
				// Min seeds from the first non-empty value, then takes any non-empty value that
				// sorts before it in the StringComparer order.
				case AggregateFunction.Min:
					for (;i < uIndex; i++) {
						result = stringData[index[i]];
						if (result.Length > 0) break;
					}
					for (;i < uIndex; i++) {
						string val = stringData[index[i]];
                        if (val.Length > 0 && StringComparer.Compare(val, result) < 0)
							result = val;
					}
					break;
				// Max seeds from the first non-empty value, then takes any value that sorts after
				// it.
				case AggregateFunction.Max:
					for (;i < uIndex; i++) {
						result = stringData[index[i]];
						if (result.Length > 0) break;
					}
					for (;i < uIndex; i++) {
						string val = stringData[index[i]];
						if (StringComparer.Compare(val, result) > 0)
							result = val;
					}
					break;
				// Count gives the range width as text, empty strings included.
				case AggregateFunction.Count:
                    int count = uIndex - lIndex;
                    result = count.ToString();
					break;
                // CountNotNull counts only non-empty strings.
                case AggregateFunction.CountNotNull:
                    count = 0;
                    for (;i < uIndex;i++)
                        if (stringData[index[i]].Length > 0) count++;
                    result = count.ToString();
                    break;
                // Returns the first row's string; the marker below replaces it when the range has
                // more than one row and at least one non-empty string.
                case AggregateFunction.SingleValue:
                    result = stringData[index[i]];
                    count = 0;
                    for (; i < uIndex; i++)
                        if (stringData[index[i]].Length > 0) count++;
                    //If measueRange got a several values, the result is [...]
                    if (uIndex - lIndex > 1 && count > 0) result = "[...]";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Aggregation for dimension
        /// </summary>
        public string AggregateForDimension(int[] index, int lIndex, int uIndex, AggregateFunction function)
        {
            //Aggregation only for integer columns
            if ((Type & ColumnType.type_Decimal) == ColumnType.type_Int32)
            {
                // Only integer columns whose ReferenceSpace is a DimensionSpace give a caption;
                // any other column returns an empty string. The range must not be empty, since the
                // first code is read without a test.
                DimensionSpace space = ReferenceSpace as DimensionSpace;
                if (space != null)
                {
                    // The first row's code serves as the answer for every function except
                    // SingleValue.
                    int result = integerData[index[lIndex]];
                    // SingleValue checks that all rows share one code; a second code becomes -1,
                    // which turns into the "{...}" marker.
                    if (function == AggregateFunction.SingleValue)
                    {
                        for (int i = lIndex + 1; i < uIndex; i++)
                            if (result != integerData[index[i]])
                            {
                                result = -1;
                                break;
                            }
                    }
                    // A valid code is used directly as the position in the dimension's Caption
                    // list.
                    return result < 0 ? "{...}" : space.Caption[result];
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Clear all cached data
        /// </summary>
        public void ClearCache()
        {
            // Only stored results go; distinctArray and its stamp stay as they are.
            if (cache != null) cache.Clear();
        }

        /// <summary>
        /// Reset array
        /// </summary>
        /// <param name="dataLength">Result length</param>
        public void Reset(int dataLength)
        {
            //Dictionary column aggregate data in column memory
            //For multiple dictionaries owner will replacing integerData by himself
            if (((int)Type & (int)ColumnType.convertToDimension) > 0 && (Type & ColumnType.type_Decimal) == 0)
            {
                // A dictionary column flagged for conversion to a dimension becomes a plain value
                // column here: the value type is the dictionary bits shifted right by 2. Type
                // 0x108 (convert plus string dictionary) gives 2, so Type becomes 0x102. This
                // happens only once, since afterwards the low storage bits are not zero.
                int s = ((int)Type & (int)ColumnType.mask_DBType) >> 2;
                //Set temporary column as column of proper type
                Type &= ~(ColumnType.type_Decimal_Dictionary);
                // Clearing the dictionary bits before setting the value bits leaves a single
                // storage type behind.
                Type |= (ColumnType)s; // Set datatype of dictionary value

                // The value array is created with the length of the code array when it is missing,
                // so the converted column keeps its row count.
                if (integerData != null) switch ((ColumnType)s)
                {
                    case ColumnType.type_Double:
                        if (doubleData == null) doubleData = new doubleType[integerData.Length];
                        break;
                    case ColumnType.type_Decimal:
                        if (decimalData == null) decimalData = new decimalType[integerData.Length];
                        break;
                    case ColumnType.type_String:
                        if (stringData == null) stringData = new string[integerData.Length];
                        break;
                }
                // Dropping the codes makes the column a plain value column for Realloc, Serialize
                // and the aggregates.
                integerData = null;
            }
            // Only the first dataLength entries of each array are reset to the null marker; with
            // arrays of 100 and dataLength 40, entries 40 to 99 keep their values.
            if (integerData != null)
            {
                int length = dataLength <= integerData.Length ? dataLength : integerData.Length;
                for (int i = 0; i < length; i++) integerData[i] = 0;
            }
            if (stringData != null)
            {
                int length = dataLength <= stringData.Length ? dataLength : stringData.Length;
                for (int i = 0; i < length; i++) stringData[i] = String.Empty;
            }
            if (doubleData != null)
            {
                int length = dataLength <= doubleData.Length ? dataLength : doubleData.Length;
                for (int i = 0; i < length; i++) doubleData[i].Value = doubleType.NULL_DOUBLE;
            }
            if (decimalData != null)
            {
                int length = dataLength <= decimalData.Length ? dataLength : decimalData.Length;
                for (int i = 0; i < length; i++) decimalData[i].Value = decimal.MinValue;
            }
            // Cached results describe the old data, so the whole cache goes.
            cache = null;
            // Setting the stamp to 0xFF makes the next AggregateByReference clear and rebuild
            // distinctArray.
            distinctSequencer = 0xFF; //For new dereferential
            distinctArray = null;
        }

        /// <summary>
        /// To String
        /// </summary>
        public override string ToString()
        {
            return ((int)Type & (int)(ColumnType.reference_Dimension & ColumnType.reference_Measure)) == 0 ?
                this.Text : this.ReferenceSpace.Text;
        }

        /// <summary>
        /// Getting or setting value
        /// </summary>
        public doubleType this[int row]
        {
            // Rows outside 0 to LoadedRows-1 read as the null marker, and writes to them are
            // dropped; the bound is the space's loaded rows, not the array length.
            get
            {
                // The double marker converts to doubleType on return.
                if (row < 0 || row >= Space.LoadedRows) return doubleType.NULL_DOUBLE;
                return doubleData[row];
            }
            set
            {
                if (row >= 0 && row < Space.LoadedRows) 
                doubleData[row] = value;
            }
        }

        /// <summary>
        /// Getting or setting value
        /// </summary>
        public string this[int valueType, int row]
        {
            // Same bounds rule as the double indexer, for stringData: outside rows read as an
            // empty string and writes to them are dropped.
            get
            {
                if (row < 0 || row >= Space.LoadedRows) return string.Empty;
                return stringData[row];
            }
            set {
                if (row >= 0 && row < Space.LoadedRows) 
                stringData[row] = value;
                }
        }

        /// <summary>
        /// Computing of calculation model
        /// </summary>
        public void CalculateParentChildModel() {
            // Rolls leaf values up a parent-child tree kept in the measure's ParentChildModel, one
            // entry per row. Rows whose entry is 0x10000000 or more are cleared first, then each
            // row below that value with a non-null value adds it to every ancestor in its chain.
            MeasureSpace space = this.Space as MeasureSpace;
            uint[] model = space.ParentChildModel;
            // A measure without a model has nothing to roll up.
            if (model == null) return;
            // Clearing first means running the roll-up again does not add the leaf values twice.
            for (int i = 0; i < space.LoadedRows; i++) {
                if (model[i] >= 0x10000000) { // i - is element
                    if (doubleData != null) doubleData[i].Value = doubleType.NULL_DOUBLE;
                    else decimalData[i].Value = decimal.MinValue;
                }
            }
            // Example: row 5 holds 2 and value 10, row 2 holds 0x10000001, row 1 holds 0x10000001;
            // 10 is added to row 2, then to row 1, where the masked entry points to itself and the
            // walk stops.
            for (int i = 0; i < space.LoadedRows; i++) {
                uint branch = model[i];
                if (branch < 0x10000000) { // element has parent
                    uint current = (uint)i;
                    // Decimal cells are converted to doubleType, so the same loop serves both
                    // storage kinds.
                    doubleType val = (doubleData != null) ? doubleData[current] : (doubleType)decimalData[current];
                    // A null leaf adds nothing to its ancestors.
                    if (val.Value == doubleType.NULL_DOUBLE) continue;
                    // Each step masks the entry to get the parent's row; a row whose masked entry
                    // is its own number ends the chain, so every chain must end in such a root.
                    while ((branch = model[current] & 0x07ffffff) != current) {
                        if (doubleData != null) doubleData[branch] += val;
                        else decimalData[branch] += val;
                        current = branch;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the comparer from the settings: range mode uses the minimal comparer when the
        /// first entry is wanted and the maximal one otherwise; outside range mode it uses the
        /// first comparer or the base one. Space must be a MeasureSpace.
        /// </summary>
        private void SetSemiAdditive() {
            if (columnSettings.IsSemiAdditiveModel) {
                bool acceptFirst = columnSettings.IsSemiAdditiveFirst;
                MeasureSpace measure = this.Space as MeasureSpace;
                // In range mode the kept rows are all those at the extreme dimension 0 value, ties
                // included.
                if (columnSettings.IsSemiAdditiveRange) {
                    SemiAdditiveComparer = acceptFirst ? new RowSemiAdditiveMinimalComparer(measure) : 
                        (IEqualityComparer<RowSemiAdditiveHashItem>)(new RowSemiAdditiveMaximalComparer(measure));
                } else {
                    // Outside range mode one row is kept per combination of the other dimensions.
                    SemiAdditiveComparer = acceptFirst ? new RowSemiAdditiveFirstComparer(measure) :
                         new RowSemiAdditiveBaseComparer(measure);
                }
            }
        }

        /// <summary>
        /// Reduces the half-open range to the rows the semi-additive comparer keeps, then applies
        /// function to those rows alone. The reduced list holds row numbers, so it serves directly
        /// as an index over 0 to its length.
        /// </summary>
        private double ComputeSemiAdditive(int[] index, int startIndex, int stopIndex, AggregateFunction function) {
            int[] rows;
            if (columnSettings.IsSemiAdditiveRange) {
                // The range comparers derive from the base comparer, so its EdgeValue and Counter
                // can be read through this cast.
                RowSemiAdditiveBaseComparer comparer =  (RowSemiAdditiveBaseComparer)SemiAdditiveComparer;
                RowSemiAdditiveHashItem item = new RowSemiAdditiveHashItem(0);
                // The first pass seeds the edge from the first row and scans the rest, leaving the
                // extreme value and the number of rows that carry it.
                comparer.Reset(index[startIndex]);
                for (int i = startIndex + 1; i < stopIndex; i++) {
                    item.Row = index[i];
                    SemiAdditiveComparer.GetHashCode(item);
                }
                // Sized from the first pass, which counts the same rows as those the second pass
                // will return 0 for.
                rows = new int[comparer.Counter];
                int j = 0;
                // The second pass runs over the whole range with the edge already at the extreme.
                // Maximal example with values 3, 5, 5, 1: only the two rows with 5 give 0 and are
                // collected.
                for (int i = startIndex; i < stopIndex; i++) {
                    item.Row = index[i];
                    if (SemiAdditiveComparer.GetHashCode(item) == 0) rows[j++] = item.Row;
                }
            } else {
                // The set groups rows with the comparer's Equals and hash over dimensions 1 and
                // up.
                HashSet<RowSemiAdditiveHashItem> dimensision = new HashSet<RowSemiAdditiveHashItem>(SemiAdditiveComparer);
                for (int i = startIndex; i < stopIndex; i++) {
                    RowSemiAdditiveHashItem item = new RowSemiAdditiveHashItem(index[i]);
                    // Contains lets the comparer's Equals move the kept row of an existing group
                    // before any add.
                    if (!dimensision.Contains(item)) dimensision.Add(item);
                }
                rows = new int[dimensision.Count];
                int j = 0;
                foreach (RowSemiAdditiveHashItem item in dimensision) rows[j++] = item.Row;
            }
            // The double path is taken whenever doubleData exists; otherwise the decimal path is
            // used, as in Aggregate.
            return (doubleData == null) ? AggregateDecimal(rows, 0, rows.Length, function) : AggregateDouble(rows, 0, rows.Length, function);
        }

        /// <summary>
        /// Builds a new column for measure ms with the same type, names, external type, dictionary,
        /// formula and reference name, and copies each existing data array into a new one of
        /// ms.AllocatedRows entries. Dictionary and Formula are shared, not copied; Variable, Path,
        /// the application text, the settings and both spaces are left unset.
        /// </summary>
        internal ColumnBase CloneInstance(MeasureSpace ms)
        {
            // The constructor without a size allocates nothing and builds no semi-additive
            // comparer, since columnSettings is not copied.
            ColumnBase r = new ColumnBase(Type);
            r.Name = Name;
            r.CoreText = CoreText;
            r.Dictionary = Dictionary;
            r.ExternalType = ExternalType;
            r.Formula = Formula;
            r.ReferenceName = ReferenceName;
            // The clone is sized to the target measure, so the copy is cut short or padded as
            // needed.
            int length = ms.AllocatedRows;
            bool noAlloc = false;
            if (integerData != null)
            {
                if (noAlloc) r.integerData = integerData; else
                {
                    r.integerData = new int[length];
                    int len = integerData.Length;
                    // Slots past the source length get the null marker: sources of 6 copied into
                    // 10 fill slots 6 to 9 with 0, empty strings, NULL_DOUBLE or decimal.MinValue.
                    for (int l = 0; l < length; l++) r.integerData[l] = l < len ? integerData[l] : 0;

                }
            }
            if (stringData != null)
            {
                if (noAlloc) r.stringData = stringData; else
                {
                    r.stringData = new string[length];
                    int len = stringData.Length;
                    for (int l = 0; l < length; l++) r.stringData[l] = l < len ? stringData[l] : string.Empty;
                }
            }
            if (doubleData != null)
            {
                if (noAlloc) r.doubleData = doubleData; else
                {
                    r.doubleData = new doubleType[length];
                    int len = doubleData.Length;
                    for (int l = 0; l < length; l++) r.doubleData[l].Value = l < len ? doubleData[l].Value : doubleType.NULL_DOUBLE;
                }
            }
            if (decimalData != null)
            {
                if (noAlloc) r.decimalData = decimalData; else
                {
                    r.decimalData = new decimalType[length];
                    int len = decimalData.Length;
                    for (int l = 0; l < length; l++) r.decimalData[l].Value = l < len ? decimalData[l].Value : decimal.MinValue;
                }
            }
            // Space is not set on the clone; the caller has to attach it before the indexers or
            // Aggregate(function) are used.
            return r;
        }

    }
}
