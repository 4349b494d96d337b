namespace CyraVex.DataEngine
{
    /// <summary>
    /// Aggregation of a measure column over a range of rows. Codes below 16 aggregate the rows;
    /// code + 16 aggregates the per-group results of a grouping column (the "OfComponents"
    /// functions, LowOrderMask gives back the base code). Several spellings name one function.
    /// </summary>
    public enum AggregateFunction
    {
        /// <summary>Computed outside the engine (dynamic calculation, the column's own code)</summary>
        External = -1, ExternalAggregation = External, UNDEFINED = External, Nothing = External,
        Sum = 0, afSum = Sum, Default = Sum,
        Average = 1, Avg = Average, afAverage = Average,
        Count = 2, afCount = Count,
        /// <summary>Counts the values that are not empty</summary>
        CountNotNull = 3, CountDistinct = CountNotNull, DistinctCount = CountNotNull, UniqueCount = CountNotNull, afCountDistinct = CountNotNull,
        Min = 4, Minimum = Min,
        Max = 5, Maximum = Max,
        /// <summary>Average of the non-empty values, weighted by a reference column where one is given</summary>
        ExpectedValue = 6, Mean = ExpectedValue, afAverageWeighted = ExpectedValue,
        StandardDeviation = 7, MeanSquared = StandardDeviation,
        /// <summary>The value when the range holds one value, else "several values"</summary>
        SingleValue = 8, First = SingleValue, afFirst = SingleValue,
        Range = 9,
        Concatenate = 10,
        LowOrderMask = 15,
        SumOfComponents = 16,
        AverageOfComponents = 17,
        CountOfComponents = 18,
        CountNotNullOfComponents = 19,
        MinOfComponents = 20,
        MaxOfComponents = 21,
        ExpectedValueOfComponents = 22,
        StandardDeviationOfComponents = 23,
        /// <summary>Use the measure column's own aggregation</summary>
        Inherit = 30
    }
}
