/*
 * Wraps a mutable string identifier; the implicit conversion lets a plain string be used wherever
 * an ObjectId is expected.
 */
using CyraVex.Objects;

namespace CyraVex.Document.Template.DataSpace
{
    public sealed class ObjectId
    {
        private string id;

        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Parameterless instances start with an empty id, not null.
        /// </summary>
        public ObjectId()
            : this(string.Empty)
        {
        }

        public ObjectId(string id)
        {
            this.id = id;
        }

        public override string ToString()
        {
            return this.id;
        }

        public static implicit operator ObjectId(string txt)
        {
            return new ObjectId(txt);
        }
    }
}
