namespace CyraVex.Objects
{
    /// <summary>
    /// A data version (a row of DataVersion), read by DbDataVersion.
    /// </summary>
    public class CyraVexDataVersion
    {
        public int Id { get; set; }

        public string IdStr { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string UserName { get; set; }
    }
}
