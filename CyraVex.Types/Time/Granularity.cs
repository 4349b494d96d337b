#region Using

using System.ComponentModel;
using CyraVex.Types.Attribute;
using CyraVex.Types.Attribute.Specialized;

#endregion

namespace CyraVex.Types.Time {
  /// <summary>
  /// Localised through resource keys. Quarterly and HalfAnnual follow Continuous, so the integer
  /// values are not in period-length order; reordering changes stored values.
  /// </summary>
  [TypeConverter(typeof(SimpleEnumLocalizeConverter))]
  public enum Granularity {
    [SimpleEnumLocalize("Granularity.Daily")]
    Daily,
    [SimpleEnumLocalize("Granularity.Weekly")]
    Weekly,
    [SimpleEnumLocalize("Granularity.Monthly")]
    Monthly,
    [SimpleEnumLocalize("Granularity.Yearly")]
    Yearly,
    [SimpleEnumLocalize("Granularity.Constant")]
    Constant,
    [SimpleEnumLocalize("Granularity.Continuous")]
    Continuous,
    [SimpleEnumLocalize("Granularity.Quarterly")]
    Quarterly,
    [SimpleEnumLocalize("Granularity.HalfAnnual")]
    HalfAnnual,
    // Appended (values 8..12): no granularity, the undated values of an anonymous variable, raw
    // date-time values (not saved back), interval data and a granularity taken from the variable.
    [SimpleEnumLocalize("Granularity.None")]
    None,
    [SimpleEnumLocalize("Granularity.Anonymous")]
    Anonymous,
    [SimpleEnumLocalize("Granularity.DateTime")]
    DateTime,
    [SimpleEnumLocalize("Granularity.Interval")]
    Interval,
    [SimpleEnumLocalize("Granularity.Dynamic")]
    DYNAMIC,
    // Other names the callers use for the same values. Each carries its value's text, since a
    // value's name (ToString) may come out as any of its names, and is left out of pick lists.
    [SimpleEnumLocalize("Granularity.Daily"), Browsable(false)]
    Day = Daily,
    [SimpleEnumLocalize("Granularity.Daily"), Browsable(false)]
    DAY = Daily,
    [SimpleEnumLocalize("Granularity.Monthly"), Browsable(false)]
    Month = Monthly,
    [SimpleEnumLocalize("Granularity.Yearly"), Browsable(false)]
    Year = Yearly,
    [SimpleEnumLocalize("Granularity.None"), Browsable(false)]
    GranularityNone = None,
    [SimpleEnumLocalize("Granularity.Anonymous"), Browsable(false)]
    unlimited = Anonymous,
    [SimpleEnumLocalize("Granularity.DateTime"), Browsable(false)]
    GranularityString = DateTime
  }
}
