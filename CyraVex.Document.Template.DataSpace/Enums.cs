/*
 * Declares the enumerations and one interface that describe data-space template settings: time
 * dimension kinds, calculation and aggregation models, column settings and flags, editor and
 * column data types, object kinds, ordering, sorting and column match quality. Most enums name
 * CM.SimpleEnumLocalizeConverter through TypeConverter, so TypeDescriptor-based conversion of
 * their values goes through that converter. Their members carry key strings in
 * CM.SimpleEnumLocalizeAttribute. Several enums assign explicit, non-contiguous numbers, so a
 * member's integer value does not follow its position.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CM = CyraVex.Types.Attribute.Specialized;

namespace CyraVex.Document.Template.DataSpace
{
  /// <summary>
  /// Only the first two members have explicit values and the rest count on from 1, so
  /// MonthTimeDimension is 2, QuarterTimeDimension 3 and so on up to WeekYearTimeDimension at 7.
  /// Inserting a member before the last one shifts every later number.
  /// </summary>
  public enum TimeDimensionTypeEnum
  {
    /// <summary>
    /// Basic indeterminate time dimension. 
    /// </summary>
    AnyTimeDimension = 0,
    /// <summary>
    /// Basic determinate time dimension - discret date.
    /// </summary>
    DateTimeDimension = 1,
    /// <summary>
    /// Determinate calendar time dimension - month.
    /// </summary>
    MonthTimeDimension,
    /// <summary>
    /// Determinate calendar time dimension - quarter.
    /// </summary>
    QuarterTimeDimension,
    /// <summary>
    /// Determinate calendar time dimension - year.
    /// </summary>
    YearTimeDimension,
    /// <summary>
    /// Determinate calendar time dimension - week.
    /// </summary>
    WeekTimeDimension,
    /// <summary>
    /// Determinate calendar time dimension - week day.
    /// </summary>
    WeekDayTimeDimension,
    /// <summary>
    /// Determinate calendar time dimension - calendar year of given week.
    /// </summary>
    WeekYearTimeDimension
  }

  /// <summary>
  /// Not marked Flags, so the four values 0 to 3 are separate codes. DirectChildrenOnly (3) is its
  /// own choice, not ChildrenOnly combined with DirectChildren.
  /// </summary>
  [TypeConverter(typeof(CM.SimpleEnumLocalizeConverter))]
  public enum CalculationModelTypeEnum
  {
    [CM.SimpleEnumLocalizeAttribute("CalculationModelTypeEnum.PC_All")]
    All = 0,
    [CM.SimpleEnumLocalizeAttribute("CalculationModelTypeEnum.PC_ChildrenOnly")]
    ChildrenOnly = 1,
    [CM.SimpleEnumLocalizeAttribute("CalculationModelTypeEnum.PC_DirectChildren")]
    DirectChildren = 2,
    [CM.SimpleEnumLocalizeAttribute("CalculationModelTypeEnum.PC_DirectChildrenOnly")]
    DirectChildrenOnly = 3
  }

  /// <summary>
  /// Members take implicit values from Sum at 0 to VariancePopulation at 9, so reordering them
  /// changes their numbers.
  /// </summary>
  public enum VariableAggregation
  {
    [CM.SimpleEnumLocalizeAttribute("Aggregation.Sum")]
    Sum,
    [CM.SimpleEnumLocalizeAttribute("Aggregation.Average")]
    Average,
    [CM.SimpleEnumLocalizeAttribute("Aggregation.Count")]
    Count,
    [CM.SimpleEnumLocalizeAttribute("Aggregation.DistinctCount")]
    DistinctCount,
    [CM.SimpleEnumLocalizeAttribute("Aggregation.Minimum")]
    Minimum,
    [CM.SimpleEnumLocalizeAttribute("Aggregation.Maximum")]
    Maximum,
    [CM.SimpleEnumLocalizeAttribute("Aggregation.StandardDeviation")]
    StandardDeviation,
    [CM.SimpleEnumLocalizeAttribute("Aggregation.StandardDeviationPopulation")]
    StandardDeviationPopulation,
    [CM.SimpleEnumLocalizeAttribute("Aggregation.Variance")]
    Variance,
    [CM.SimpleEnumLocalizeAttribute("Aggregation.VariancePopulation")]
    VariancePopulation
  }

  /// <summary>
  /// Each member is one bit, so values can be combined: No | Inherit is 5. No member is 0, so a
  /// field of this type left at its default holds 0, which matches no name.
  /// </summary>
  [Flags]
  [TypeConverter(typeof(CM.SimpleEnumLocalizeConverter))]
  public enum ColumnSettingsValueEnum
  {
    [CM.SimpleEnumLocalizeAttribute("Enums_ColumnSettings_No")]
    No = 1,

    [CM.SimpleEnumLocalizeAttribute("Enums_ColumnSettings_Yes")]
    Yes = 2,

    [CM.SimpleEnumLocalizeAttribute("Enums_ColumnSettings_Inherit")]
    Inherit = 4
  }

  /// <summary>
  /// Values are 0, 5, 7 and 8, so casting any other integer, such as 6, yields a value with no
  /// named member.
  /// </summary>
  [TypeConverter(typeof(CM.SimpleEnumLocalizeConverter))]
  public enum ColumnEditorTypeEnum
  {
    [CM.SimpleEnumLocalizeAttribute("Enums_ColumnEditorType_String")]
    String = 0,

    [CM.SimpleEnumLocalizeAttribute("Enums_ColumnEditorType_Decimal")]
    Decimal = 5,

    [CM.SimpleEnumLocalizeAttribute("Enums_ColumnEditorType_Double")]
    Double = 7,

    [CM.SimpleEnumLocalizeAttribute("Enums_ColumnEditorType_Date")]
    Date = 8
  }


  /// <summary>
  /// Each of the three settings holds a ColumnSettingsValueEnum, so it can be No, Yes, Inherit or a
  /// bit combination of them; the names match the AdditiveModel bits of ColumnSettingsFlagEnum.
  /// </summary>
  public interface IAdditiveModel
  {
    ColumnSettingsValueEnum AdditiveModel { get; set; }
    ColumnSettingsValueEnum AdditiveModelFirst { get; set; }
    ColumnSettingsValueEnum AdditiveModelRange { get; set; }
  }

  /// <summary>
  /// Not marked Flags. Inherit sits at 128, well apart from the contiguous values 0 to 4.
  /// </summary>
  [TypeConverter(typeof(CM.SimpleEnumLocalizeConverter))]
  public enum AdditiveModelEnum
  {
    [CM.SimpleEnumLocalizeAttribute("Enums_AdditiveModel_On")]
    None = 0,

    [CM.SimpleEnumLocalizeAttribute("Enums_AdditiveModel_First")]
    First = 1,

    [CM.SimpleEnumLocalizeAttribute("Enums_AdditiveModel_Last")]
    Last = 2,

    [CM.SimpleEnumLocalizeAttribute("Enums_AdditiveModel_FirstRange")]
    FirstRange = 3,

    [CM.SimpleEnumLocalizeAttribute("Enums_AdditiveModel_LastRange")]
    LastRange = 4,

    [CM.SimpleEnumLocalizeAttribute("Enums_AdditiveModel_Inherit")]
    Inherit = 128,
  }


  /// <summary>
  /// Unknown is 0, so it is what an uninitialized field of this type holds.
  /// </summary>
  [TypeConverter(typeof(CM.SimpleEnumLocalizeConverter))]
  public enum DataSpaceObjectTypeEnum
  {
    [CM.SimpleEnumLocalizeAttribute("Enums_DataSpaceObjectType_Unknown")]
    Unknown = 0,

    [CM.SimpleEnumLocalizeAttribute("Enums_DataSpaceObjectType_DimensionSpace")]
    DimensionSpace = 1,

    [CM.SimpleEnumLocalizeAttribute("Enums_DataSpaceObjectType_MeasureSpace")]
    MeasureSpace = 2
  }

  [TypeConverter(typeof(CM.SimpleEnumLocalizeConverter))]
  public enum MeasureSpaceOrderEnum
  {
    [CM.SimpleEnumLocalizeAttribute("Enums_MeasureSpaceOrder_None")]
    orderNone = 0,

    [CM.SimpleEnumLocalizeAttribute("Enums_MeasureSpaceOrder_ByDensity")]
    orderByDensity = 1,

    [CM.SimpleEnumLocalizeAttribute("Enums_MeasureSpaceOrder_ByDimension")]
    orderByDimension = 2,
  }


  [TypeConverter(typeof(CM.SimpleEnumLocalizeConverter))]
  public enum SpaceSortEnum
  {
    [CM.SimpleEnumLocalizeAttribute("Enums_MeasureSpaceSort_None")]
    sortNone = 0,

    [CM.SimpleEnumLocalizeAttribute("Enums_MeasureSpaceSort_OnServer")]
    sortOnServer = 1
  }


  /// <summary>
  /// The numbers differ from ColumnEditorTypeEnum (String is 2 here but 0 there), so an integer
  /// cast between the two does not keep the meaning. No member is 0.
  /// </summary>
  [TypeConverter(typeof(CM.SimpleEnumLocalizeConverter))]
  public enum DataColumnTypeEnum
  {
    [CM.SimpleEnumLocalizeAttribute("Enums_DataColumnType_Double")]
    Double = 1,

    [CM.SimpleEnumLocalizeAttribute("Enums_DataColumnType_String")]
    String = 2,

    [CM.SimpleEnumLocalizeAttribute("Enums_DataColumnType_Decimal")]
    Decimal = 3
  }

  public enum DataColumnMatchPower
  {
    None = 0,
    Excellent = 1,
    Good = 2,
    Poor = 3,
    Disconnected = 4,
    Disabled = 5
  }

  /// <summary>
  /// Yes and No use the low bits while Inherit (256) and ReadOnly (512) use higher ones, so they
  /// combine: Yes | ReadOnly is 513. Blank is 0, so HasFlag(Blank) is true for every value.
  /// </summary>
  [Flags]
  [DefaultValue(ColumnEffectiveSettingEnum.Blank)]
  [TypeConverter(typeof(CM.SimpleEnumLocalizeConverter))]
  public enum ColumnEffectiveSettingEnum
  {
    [CM.SimpleEnumLocalizeAttribute("ColumnEffectiveSettingEnum.Blank")]
    Blank = 0,

    [CM.SimpleEnumLocalizeAttribute("ColumnEffectiveSettingEnum.Yes")]
    Yes = 1,

    [CM.SimpleEnumLocalizeAttribute("ColumnEffectiveSettingEnum.No")]
    No = 2,

    [CM.SimpleEnumLocalizeAttribute("ColumnEffectiveSettingEnum.Inherit")]
    Inherit = 256,

    [CM.SimpleEnumLocalizeAttribute("ColumnEffectiveSettingEnum.ReadOnly")]
    ReadOnly = 512
  }

  /// <summary>
  /// Eleven single-bit flags run from 1 to 1024. All of them together give 2047, and ReadOnly |
  /// IgnoreNulls gives 17.
  /// </summary>
  [Flags]
  public enum ColumnSettingsFlagEnum
  {
    ReadOnly = 1,
    AllowDataSave = 2,
    ExpandSpace = 4,
    UseForCartesianProduct = 8,
    IgnoreNulls = 16,
    SaveOnlyNotNulls = 32,
    DeleteBeforeSave = 64,
    ParentChildModel = 128,
    AdditiveModel = 256,
    AdditiveModelFirst = 512,
    AdditiveModelRange = 1024
  }
}
