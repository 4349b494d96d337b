/*
 * Declares a two-member contract: confirming changes, and returning selected values as one string.
 */
namespace CyraVex.Rdl.Viewer
{
    interface IFilterInterface
    {
        bool AcceptChanges();
        string GetSelectedValues();
    }
}
