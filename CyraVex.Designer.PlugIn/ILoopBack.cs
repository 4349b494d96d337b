/*
 * Declares StreamState, a parameterless StateChanged delegate, and ILoopBack, which exposes the
 * current document, its Changed or Saved state, box and grid visibility, four events, and ways to
 * enumerate, look up, open and close layouts.
 */
using System.Collections.Generic;
using CyraVex.Objects;

namespace CyraVex.Designer.PlugIn
{
    public enum StreamState
    {
        Changed,
        Saved
    }

    public delegate void StateChanged();


    public interface ILoopBack
    {
        CyraVexDocument Document { get; }

        StreamState State { get; set; }
        
        bool BoxVisible { get; set; }
        bool PropertyGridVisible { get; set; }

        event StateChanged OnStateChanged;
        event ConnectionStateChanged OnConnectionStateChanged;
        event LayoutBeginClosing OnLayoutBeginClosing;
        event LayoutTabClick OnLayoutTabClick;

        /// <summary>
        /// Returns a bare enumerator rather than an enumerable, so callers must loop with MoveNext
        /// and Current themselves instead of foreach.
        /// </summary>
        IEnumerator<ILayout> GetLayoutEnumerator();
        CyraVexDocument GetLayoutDocument(ILayout layout);

        void OpenLayout(CyraVexDocument document);
        bool CanOpen(CyraVexDocument.DocumentType type);
        bool CanDesign(CyraVexDocument.DocumentType type); 
        void CloseLayout(ILayout layout);
    }
}
