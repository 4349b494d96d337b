/*
 * Abstract set of output fragments that a concrete formatter supplies. There are paired start and
 * end strings for a document, a space, a row, an object, a field, an array and its items, with a
 * separate typed pair for array items. Four methods turn a position, a string, a number or a date
 * into output text. Nothing here joins the fragments together, so each subclass decides the syntax
 * of every piece.
 */
namespace CyraVex.Controls.DecisionEngine
{
    internal abstract class BaseFormatter
    {
        internal abstract string DocumentStartElement
        {
            get;
        }

        internal abstract string DocumentEndElement
        {
            get;
        }

        internal abstract string SpaceStartElement
        {
            get;
        }

        internal abstract string SpaceEndElement
        {
            get;
        }

        internal abstract string RowStartElement
        {
            get;
        }

        internal abstract string RowEndElement
        {
            get;
        }

        internal abstract string ObjectStartElement
        {
            get;
        }

        internal abstract string ObjectEndElement
        {
            get;
        }

        internal abstract string FieldStartElement
        {
            get;
        }

        internal abstract string FieldEndElement
        {
            get;
        }

        internal abstract string ArrayStartElement
        {
            get;
        }

        internal abstract string ArrayEndElement
        {
            get;
        }

        internal abstract string ArrayItemStartElement
        {
            get;
        }

        internal abstract string ArrayItemEndElement
        {
            get;
        }

        /// <summary>
        /// Kept apart from the plain item pair so an item that carries a type can be wrapped
        /// differently from an untyped one.
        /// </summary>
        internal abstract string ArrayItemStartTypedElement
        {
            get;
        }

        internal abstract string ArrayItemEndTypedElement
        {
            get;
        }

        /// <summary>
        /// Returns whatever text a subclass emits for the given position.
        /// </summary>
        internal abstract string NextBlock(int position);

        internal abstract string String(string value);

        internal abstract string Number(double value);

        /// <summary>
        /// The date arrives as a double rather than a DateTime, so each implementation chooses how
        /// to read and render that number.
        /// </summary>
        internal abstract string Date(double value);
    }
}
