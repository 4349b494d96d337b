/*
 * Holds the descriptive data of one report column: its name, display text, level, group index,
 * data-engine column and external types, aggregation and dictionary flag. The constructor fixes
 * everything except the name, aggregation and dictionary flag, which keep setters.
 * ColumnObjectComparer orders these objects by group index, then level, then display text.
 */
namespace CyraVex.Designer.RDLReport
{
    /// <summary>
    /// Summary description for ColumnObject.
    /// </summary>
    public class ColumnObject
    {
        private string columnName;
        private string columnText;
        private int level;
        private int groupIndex;
        private CyraVex.DataEngine.ColumnBase.ColumnType columnType;
        private CyraVex.DataEngine.ColumnBase.ExternalTypeEnum externalType;
        /// <summary>
        /// Starts as AggregationType.Value; the constructor takes no aggregation, so only the
        /// Aggregation setter changes it.
        /// </summary>
        private AggregationType aggregation = AggregationType.Value;
        private bool hasDictionary;

        public ColumnObject(string columnName, string columnText, int level, int groupIndex, CyraVex.DataEngine.ColumnBase.ColumnType columnType, CyraVex.DataEngine.ColumnBase.ExternalTypeEnum externalType, bool hasDictionary)
        {
            this.columnName = columnName;
            this.columnText = columnText;
            this.level = level;
            this.groupIndex = groupIndex;
            this.columnType = columnType;
            this.externalType = externalType;
            this.hasDictionary = hasDictionary;
        }

        public string ColumnName
        {
            get { return this.columnName; }
            set { this.columnName = value; }
        }

        public string ColumnText
        {
            // Read-only after construction; it is also what ToString returns and the last key
            // ColumnObjectComparer sorts on.
            get { return this.columnText; }
        }

        public int Level
        {
            get { return this.level; }
        }

        public int GroupIndex
        {
            get { return this.groupIndex; }
        }

        public CyraVex.DataEngine.ColumnBase.ColumnType ColumnType
        {
            get { return this.columnType; }
        }

        public CyraVex.DataEngine.ColumnBase.ExternalTypeEnum ExternalType
        {
            get { return this.externalType; }
        }

        public AggregationType Aggregation
        {
            get { return this.aggregation; }
            set { this.aggregation = value; }
        }

        public bool HasDictionary
        {
            get { return this.hasDictionary; }
            set { this.hasDictionary = value; }
        }

        public override string ToString()
        {
            // Returns the display text rather than the column name, so renaming through ColumnName
            // does not change how the object prints.
            return this.columnText;
        }
    }
}
