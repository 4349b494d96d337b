/*
 * Describes a data variable by its id, field expression, condition, aggregation, data set version,
 * date range, object context and calculation model, and reads and writes these as a "Variable" XML
 * element. Public members outside the XML, such as status, ids, dimensions and groups, take no
 * part in equality or hashing. Several properties are second names for the same protected fields,
 * so setting one changes the others. VariableIsSimilar checks whether two variables can share a
 * query.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using CyraVex.Types.Attribute;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using CyraVex.Types.Attribute.Specialized;
using CyraVex.Resources;
using CyraVex.Types.Util;
using CyraVex.Types.Time;

#endregion

namespace CyraVex.Types.Data {
  [TypeConverter(typeof(SimpleTypeConverter))]
  public class VariableDescriptor : IComparable, ICloneable, IXmlSerializable {

    #region Public Enums

    [TypeConverter(typeof(SimpleEnumLocalizeConverter))]
    public enum VariableAggregation {
      [SimpleEnumLocalize("Aggregation.Sum")]
      Sum,
      [SimpleEnumLocalize("Aggregation.Average")]
      Average,
      [SimpleEnumLocalize("Aggregation.Count")]
      Count,
      [SimpleEnumLocalize("Aggregation.DistinctCount")]
      DistinctCount,
      [SimpleEnumLocalize("Aggregation.Minimum")]
      Minimum,
      [SimpleEnumLocalize("Aggregation.Maximum")]
      Maximum,
      [SimpleEnumLocalize("Aggregation.StandardDeviation")]
      StandardDeviation,
      [SimpleEnumLocalize("Aggregation.StandardDeviationPopulation")]
      StandardDeviationPopulation,
      [SimpleEnumLocalize("Aggregation.Variance")]
      Variance,
      [SimpleEnumLocalize("Aggregation.VariancePopulation")]
      VariancePopulation
    }

    /// <summary>
    /// How a dimension of the variable's values relates to the group the data space shows it in;
    /// flags, so unlinked can be combined with below.
    /// </summary>
    [Flags]
    public enum GroupRelation {
      /// <summary>
      /// Values are distinct bits so they can be OR-ed; none (0) is the empty combination.
      /// </summary>
      none = 0,
      equal = 1,
      above = 2,
      below = 4,
      unlinked = 8
    }

    /// <summary>
    /// Load state of the column the variable belongs to.
    /// </summary>
    public enum VariableDescryptorStatus {
      variableIsReady,
      variableIsSent,
      variableIsReadOnly
    }

    #endregion

    #region Database Members

    // Set by the data engine from the database when the variable is loaded; not part of the XML.
    public VariableDescryptorStatus Status;
    public int VariableId;
    public int Version;
    public Granularity Granularity;
    /// <summary>Language flags (bit n: values in language n+1).</summary>
    public int LanguageAttrib;
    public int AuditFlag;
    public byte[] Dimensions;
    public int[] Groups;
    public GroupRelation[] DirectGroupRelation;
    public string SQLForDirectObjects;
    public int[] SingleSelectedObject;
    public ParentChildDescriptor[] ParentChildReference;
    /// <summary>Size and nullability of the variable's value column in the fact table (its schema).</summary>
    public int VariableLength;
    public bool AllowNull;

    /// <summary>Makes the variable load again (the portfolio resets its columns after a new version map).</summary>
    public void Reset() {
      // Only the status changes; ids, dimensions, groups and the other database members keep their
      // values.
      Status = VariableDescryptorStatus.variableIsReady;
    }

    #endregion

    #region Names of the XML values used by callers

    /// <summary>The variable (group) IdStr: the "Id" attribute; its values are in V_IdStr.</summary>
    public string VariableStr {
      // VariableStr and VariableGroup read and write the same field, as do FieldExpression and
      // Expression, FieldCondition and Condition, VersionName and DataSetName, and Aggregate and
      // Aggregation.
      get { return id; }
      set { id = value; }
    }

    public string VariableGroup {
      get { return id; }
      set { id = value; }
    }

    public string FieldExpression {
      get { return Expression; }
      set { Expression = value; }
    }

    public string FieldCondition {
      get { return Condition; }
      set { Condition = value; }
    }

    /// <summary>The data set (version) name: the "Version" attribute.</summary>
    public string VersionName {
      get { return versionId; }
      set { versionId = value; }
    }

    public string DataSetName {
      get { return versionId; }
      set { versionId = value; }
    }

    public VariableAggregation Aggregate {
      get { return Aggregation; }
      set { Aggregation = value; }
    }

    /// <summary>The object context as a flat list (see ReadObjContext).</summary>
    public List<string> DirectObjects {
      // Returns and replaces the live list, not a copy, so edits through it change what
      // WriteObjContext writes; it is null until it is set or an ObjContext element is read.
      get { return objComponents; }
      set { objComponents = value; }
    }

    public List<string> ListOfDirectObjects {
      // This property cannot replace the list, but the list it returns can still be changed.
      get { return objComponents; }
    }

    public ParentChildList ParentChildDefinition {
      // Only ReadXml here assigns it, so it stays null until a CalculationModel element is read.
      get { return ParentChilds; }
    }

    #endregion

    #region Protected Members

    protected string versionId;
    protected string id;
    protected string Expression;
    protected string Condition;
    protected VariableAggregation Aggregation;
    protected List<string> objComponents;
    /// <summary>
    /// Created with the object so that Equals, VariableIsSimilar and WriteXml can call into it
    /// without null checks.
    /// </summary>
    public DateRangeDescriptor DateDescription = new DateRangeDescriptor();
    protected ParentChildList ParentChilds;

    #endregion
    #region XML Strings

    public const string XML_VARIABLE_DESCRIPTOR = "Variable";

    private const string VARIABLE_ID = "Id";
    private const string VARIABLE_FIELD = "Field";
    private const string VARIABLE_CONDITION = "Condition";
    private const string VARIABLE_AGGREGATION = "Aggregate";
    private const string VARIABLE_VERSION = "Version";

    private const string OBJECT_CONTEXT = "ObjContext";
    private const string OBJECT_ID = "Id";
    private const string OBJECT_GROUP = "Group";
    private const string OBJECT_DIMENSION = "Dimension";
    private const string OBJECT_NEGATIVE = "NegativeSelection";

    #endregion

    #region Default Constructor

    /// <summary>
    /// Passes null so no XML is read: the strings and the object context stay null, and Aggregation
    /// is Sum, its zero value.
    /// </summary>
    public VariableDescriptor()
      : this(null) {
    }

    #endregion
    #region XML Constructor

    /// <summary>
    /// A null reader gives an empty descriptor; otherwise ReadXml fills it, and may leave it empty
    /// when no Variable element follows.
    /// </summary>
    public VariableDescriptor(XmlReader xml) {
      if (xml != null) {
        ReadXml(xml);
      }
    }

    #endregion
    #region Read/Write object context
    
    protected virtual void ReadObjContext(XmlReader xml) {
      // Each call starts a new list, discarding any earlier context.
      objComponents = new List<string>();
      while (xml.Read()) {
        // Exit read-cycle at end of object context
        if (xml.Name == OBJECT_CONTEXT && xml.NodeType == XmlNodeType.EndElement) {
          break;
        }
        // ReCommender-Format: each dimension closed with empty object element
        else 
        switch (xml.Name) {
          // The flat list gets one entry per Dimension start (its Group, prefixed "~" when
          // NegativeSelection is "true" in any letter case), one per Id and an empty string per
          // Dimension end; a negative dimension G holding ids a and b reads as ["~G", "a", "b",
          // ""].
          case OBJECT_DIMENSION:
            if (xml.NodeType == XmlNodeType.Element) {
              string negative = xml.GetAttribute(OBJECT_NEGATIVE);
              string prefix = "true".Equals(negative, StringComparison.OrdinalIgnoreCase) ? "~" : string.Empty;
              objComponents.Add(prefix + xml.GetAttribute(OBJECT_GROUP));
            }
            else {
              objComponents.Add(string.Empty);
            }
            break;
          case OBJECT_ID: {
              // The element check skips the Id end tags, so each Id adds exactly one entry.
              if (xml.NodeType == XmlNodeType.Element) {
                objComponents.Add(xml.ReadString());
              }
              break;
            }
          default:
            continue;
        }
      }
    }

    protected virtual void WriteObjContext(XmlWriter xml) {
      // A null list writes no ObjContext at all, while an empty list writes an empty ObjContext
      // element.
      if (objComponents != null) {
        xml.WriteStartElement(OBJECT_CONTEXT);
        // True while the next entry starts a dimension: it is the first entry or follows an
        // empty-string separator.
        bool startOfContext=true;
        for (int i = 0; i < objComponents.Count; i++) {
          if (startOfContext) {
            xml.WriteStartElement(OBJECT_DIMENSION);

            string group=this.objComponents[i];
            bool negative=false;
            // Strips one leading "~" as the negative mark; a group that is just "~" has Length 1
            // and is written unchanged.
            if (group.Length>1 && group[0]=='~') {
              negative=true;
              group=group.Remove(0,1);
            }
            xml.WriteAttributeString(OBJECT_GROUP,group);
            if (negative) {
              xml.WriteAttributeString(OBJECT_NEGATIVE,"true");
            }
            startOfContext=false;
          }
          else {
            // An empty string closes the dimension and makes the next entry a new group, the
            // inverse of ReadObjContext; ["~G", "a", ""] writes a Dimension with Group "G",
            // NegativeSelection "true" and one Id "a".
            if (objComponents[i] == string.Empty) {
              xml.WriteFullEndElement();
              startOfContext=true;
            }
            else {
              xml.WriteStartElement(OBJECT_ID);
              xml.WriteString(objComponents[i]);
              xml.WriteFullEndElement();
            }
          }
        }

        // Closes a dimension left open when the list does not end with an empty string.
        if (!startOfContext) {
          xml.WriteFullEndElement();
        }
        xml.WriteFullEndElement();
      }
    }

    #endregion
    #region Read from XML (VariableDialog managed XML)

    public virtual void ReadXml(XmlReader xml) {
      // When the reader is not on a Variable element it moves forward to the next one; if none
      // follows, the method returns with every field unchanged.
      if (xml.Name != XML_VARIABLE_DESCRIPTOR) {
        if (!xml.ReadToFollowing(XML_VARIABLE_DESCRIPTOR)) {
          return;
        }
      }

      this.id = xml.GetAttribute(VARIABLE_ID);
      this.Expression = xml.GetAttribute(VARIABLE_FIELD);
      this.Condition = xml.GetAttribute(VARIABLE_CONDITION);
      // A missing Aggregate attribute gives null, which Convert.ToInt32 turns into 0 (Sum),
      // matching WriteXml, which leaves the attribute out for Sum; a non-numeric value throws
      // FormatException.
      this.Aggregation = (VariableAggregation)Convert.ToInt32(xml.GetAttribute(VARIABLE_AGGREGATION));
      this.versionId = xml.GetAttribute(VARIABLE_VERSION);

      // A self-closing Variable has no children to read, and the reader stays on it.
      if (!xml.IsEmptyElement)
        while (xml.Read()) {
          // The loop stops at the first end tag it meets, so each child reader must advance at
          // least to its own element's end tag, as ReadObjContext does, for later children to be
          // read.
          if (xml.NodeType == XmlNodeType.EndElement)
            break;

          // Children with other names are passed over node by node.
          switch (xml.Name) {
            case "DateRange":
            DateDescription.ReadFromXml(xml);
            break;

            case OBJECT_CONTEXT:
            ReadObjContext(xml);
            break;

            case "CalculationModel":
            ParentChilds = new ParentChildList(xml);
            break;
          }
        }
    }

    #endregion
    #region Write XML (VariableDialog managed XML)

    public virtual void WriteXml(XmlWriter xml) {
      xml.WriteStartElement(XML_VARIABLE_DESCRIPTOR);

      // Id and Field are always written, while Condition and Version are left out when null, so
      // reading them back yields null again.
      xml.WriteAttributeString(VARIABLE_ID, this.id);
      xml.WriteAttributeString(VARIABLE_FIELD, this.Expression);
      
      if (Condition != null) {
        xml.WriteAttributeString(VARIABLE_CONDITION, this.Condition);
      }

      if (Aggregation != VariableAggregation.Sum) {
        xml.WriteAttributeString(VARIABLE_AGGREGATION, ((int)this.Aggregation).ToString());
      }

      if (versionId != null) {
        xml.WriteAttributeString(VARIABLE_VERSION, this.versionId);
      }
      
      // Children follow in the order date range, object context, calculation model; the last two
      // are written only when set.
      DateDescription.WriteToXml(xml);

      WriteObjContext(xml);

      if (ParentChilds != null) {
        ParentChilds.WriteXml(xml);
      }

      // Always writes a full Variable end tag, never a self-closing element.
      xml.WriteFullEndElement();
    }

    #endregion

    #region IXmlSerializable Members

    public XmlSchema GetSchema() {
      return null;
    }

    #endregion

    #region Equals

    public override bool Equals(object obj) {
      VariableDescriptor variable = obj as VariableDescriptor;

      if (variable != null) {
        // String fields compare by value, and two nulls count as equal.
        if (id != variable.id) {
          return false;
        }

        if (Expression != variable.Expression) {
          return false;
        }

        if (Condition != variable.Condition) {
          return false;
        }

        if (Aggregation != variable.Aggregation) {
          return false;
        }

        // Compares the date range through its own Equals; the object context, calculation model
        // and database members take no part.
        if (!DateDescription.Equals(variable.DateDescription)) {
          return false;
        }
        if (versionId != variable.versionId) {
          return false;
        }
        return true;
      }
      return false;
    }

    #endregion
    #region GetHashCode

    /// <summary>
    /// Combines the id, expression, condition, aggregation and version, so equal descriptors share
    /// a hash code.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        // Leaves out the date range; descriptors that differ only there share a hash code, and
        // equal ones still hash alike.
        int hash = 17;
        hash = hash * 31 + (id != null ? id.GetHashCode() : 0);
        hash = hash * 31 + (Expression != null ? Expression.GetHashCode() : 0);
        hash = hash * 31 + (Condition != null ? Condition.GetHashCode() : 0);
        hash = hash * 31 + (int)Aggregation;
        hash = hash * 31 + (versionId != null ? versionId.GetHashCode() : 0);
        return hash;
      }
    }

    #endregion

    #region Implements IComparable

    /// <summary>
    /// For unequal objects this orders by hash code; null sorts before any descriptor.
    /// </summary>
    int IComparable.CompareTo(object obj) {
      if (Equals(obj)) {
        return 0;
      }

      if (obj == null) {
        return 1;
      }

      // Unequal descriptors, or objects of other types, are ordered by comparing hash codes, so
      // two unequal ones whose hashes match compare as 0.
      return GetHashCode().CompareTo(obj.GetHashCode());
    } 
    
    #endregion

    #region VariableIsSimilar

    /// <summary>
    /// True when the other variable's values can be read in the same query as this one's: the
    /// same date range, dimension relations and parent-child relations.
    /// </summary>
    public bool VariableIsSimilar(VariableDescriptor other) {
      // other must not be null, since its DateDescription is read directly.
      if (!DateDescription.Equals(other.DateDescription)) {
        return false;
      }
      return SameItems(DirectGroupRelation, other.DirectGroupRelation)
        && SameItems(ParentChildReference, other.ParentChildReference);
    }

    /// <summary>
    /// Two nulls count as the same and one null as different; otherwise items must match one by one
    /// in order through each item's Equals, so [equal, below] and [below, equal] differ.
    /// </summary>
    private static bool SameItems<T>(T[] a, T[] b) {
      if (a == null || b == null) {
        return a == b;
      }
      if (a.Length != b.Length) {
        return false;
      }
      for (int i = 0; i < a.Length; i++) {
        if (!Equals(a[i], b[i])) {
          return false;
        }
      }
      return true;
    }

    #endregion

    #region IsValid

    public virtual bool IsValid {
      // Only the id is checked; the expression, condition and version may be null or empty.
      get { return !string.IsNullOrEmpty(id); }
    }

    #endregion

    #region Deep Copy

    public object Clone() {
      return CyraVex.Types.Util.XmlUtil.Copy(this);
    }

    #endregion
  }
}
