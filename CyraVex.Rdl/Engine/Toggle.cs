/*
 * Holds an Element together with a boolean Behavior flag, both public fields that stay writable
 * after construction.
 */
using CyraVex.Rdl.Render;

namespace CyraVex.Rdl.Engine
{
    internal class Toggle
    {
        public Element Element;
        public bool Behavior;
        /// <summary>
        /// Chains to the two-argument constructor, so Behavior defaults to true.
        /// </summary>
        public Toggle(Element elmt) : this(elmt, true)
        {

        }

        public Toggle(Element elmt, bool behavior)
        {
            Behavior = behavior;
            Element = elmt;
        }
    }
}
