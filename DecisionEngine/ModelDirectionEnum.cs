namespace DecisionEngine
{
    /// <summary>
    /// define model direction
    /// </summary>
    public enum ModelDirectionEnum
    {
        /// <summary>
        /// input
        /// </summary>
        In = 0,

        /// <summary>
        /// output
        /// </summary>
        Out,
    }
}
