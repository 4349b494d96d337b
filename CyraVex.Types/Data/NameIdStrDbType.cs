namespace CyraVex.Types.Data
{
    /// <summary>
    /// A database field offered to the formula and selection editors: its display name, its IdStr
    /// and its type.
    /// </summary>
    public class NameIdStrDbType
    {
        public string Name { get; set; }
        public string IdStr { get; set; }
        public DbType Type { get; set; }
    }
}
