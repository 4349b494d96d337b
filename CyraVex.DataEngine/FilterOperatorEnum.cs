namespace CyraVex.DataEngine
{
    /// <summary>Comparison of an ExternalFilterClass predicate; several spellings name one operator</summary>
    public enum FilterOperatorEnum
    {
        Equal, EqualTo = Equal,
        NotEqual, NotEqualTo = NotEqual,
        Above, Greater = Above,
        Below, Less = Below,
        AboveOrEqual, GreaterOrEqual = AboveOrEqual,
        BelowOrEqual, LessOrEqual = BelowOrEqual,
        Contain, Contains = Contain,
        NotContain,
        StartsWith,
        EndsWith
    }

    /// <summary>How a predicate joins the one before it; And, the default, is left out of the XML</summary>
    public enum FilterLogicalOperatorEnum { And, Or, AndNot, OrNot }

    /// <summary>Database rights of a dimension member (DimensionSpace.GetRights)</summary>
    [System.Flags]
    public enum RightsEnum { none = 0, Read = 1, Write = 2, All = Read | Write, DefaultRights = All }
}
