/*
 * Holds a related document's identifier string, name and integer type as plain mutable properties.
 */
namespace CyraVex.Controls.Cube
{
    public class RelatedDocumentInfo
    {
        public string IdStr { get; set; }
        public string DocumentName { get; set; }
        public int DocumentType { get; set; }

        /// <summary>
        /// Stores the arguments as given, with no null or range checks.
        /// </summary>
        public RelatedDocumentInfo(string idStr, string name, int type)
        {
            IdStr = idStr;
            DocumentName = name;
            DocumentType = type;
        }
    }
}
