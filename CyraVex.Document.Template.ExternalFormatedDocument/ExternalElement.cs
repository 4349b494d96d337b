namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    /// <summary>
    /// Базовый класс для обьектов экспорта/импорта
    /// </summary>
    public class ExternalElement
    {
        /// <summary>
        /// Уникальный идентификатор обьекта
        /// </summary>
        int id;
        /// <summary>
        /// Id 0 means not yet assigned; ExternalFieldCollection.SetSequencer gives such elements
        /// new ids.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Произвольное название обьекта
        /// </summary>
        public string Name { get; set; }

        public ExternalElement()
        {
        }        
    }
}
