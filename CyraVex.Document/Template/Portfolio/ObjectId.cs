/*
 * Wraps a string identifier in a mutable object that prints as that string and can be built
 * implicitly from any string.
 */
using System;

namespace CyraVex.Document.Template.Portfolio
{
    public class ObjectId
    {
        [CLSCompliant(false)]
        protected string id;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public ObjectId() :
            this(string.Empty)
        { }

        public ObjectId(string id)
        {
            this.id = id;
        }

        public override string ToString()
        {
            return id;
        }

        /// <summary>
        /// A null string yields an ObjectId whose Id is null, not a null reference.
        /// </summary>
        public static implicit operator ObjectId(string txt)
        {
            return new ObjectId(txt);
        }
    }
}
