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
    HalfAnnual
  }
}
