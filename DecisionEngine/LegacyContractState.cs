namespace DecisionEngine
{
    /// <summary>
    /// Values of DecisionLibrary.LegacyContract: 0 the JSON contract; above 0 the old XML style,
    /// where 1 names the Compute parameter "data".
    /// </summary>
    internal static class LegacyContractState
    {
        public const int Disable = 0;
        public const int Create = 1;
    }
}
