/*
 * Keeps a ring of 32 XML snapshots of an ExternalDataSpace for undo and redo. Add serializes the
 * document after each change, and Undo and Redo move the position back or forward and rebuild a
 * new ExternalDataSpace from the stored bytes, which the caller must adopt. undoBottom marks the
 * slot Undo may not step onto, so the first snapshot is the base state and at most 31 states can
 * be reached.
 */
using System.Xml;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using CyraVex.Document.Template.ExternalDataSpace;


namespace CyraVex.Designer.ExternalDataSpace
{
    class UndoManager
    {
        const int UNDO_SIZE = 32;
        byte[][] undoBuffer;
        int undoPosition;
        int undoMaxPosition;
        int undoBottom;

        internal UndoManager()
        {
            // Starting at 32, the first Add wraps undoPosition to 0 while bottom stays 31, so Undo
            // from slot 0 is refused.
            undoBottom = (UNDO_SIZE - 1);
            undoPosition = undoMaxPosition = UNDO_SIZE;
            undoBuffer = new byte[UNDO_SIZE][];
        }

        internal void Add(CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace document)
        {
            if (++undoPosition >= UNDO_SIZE)
                undoPosition = 0;

            // A new snapshot drops every state that Redo could have reached.
            undoMaxPosition = undoPosition;

            // When the ring fills, bottom moves ahead; for example, the 32nd Add lands in slot 31,
            // bottom becomes 0 and slots 1 to 31 stay reachable.
            if (undoPosition == undoBottom)
                if (++undoBottom >= UNDO_SIZE)
                    undoBottom = 0;

            MemoryStream msBuffer = new MemoryStream();
            
            XmlTextWriter xmlwriter = new XmlTextWriter(msBuffer, Encoding.UTF8);
            document.WriteToXml(xmlwriter);
            // Close flushes the writer before ToArray copies the bytes.
            xmlwriter.Close();

            undoBuffer[undoPosition] = msBuffer.ToArray();
        }

        internal CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace Undo()
        {
            int lU = undoPosition - 1;
            if (lU < 0)
                lU = UNDO_SIZE - 1;

            // Stepping onto bottom would load a slot that is empty or about to be overwritten.
            if (undoBottom == lU)
                return null;

            CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace template = new CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace(undoBuffer[(undoPosition = lU)]);
            template.Update();

            return template;
        }

        internal CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace Redo()
        {
            // Redo is possible only after an Undo with no Add since.
            if (undoMaxPosition == undoPosition)
                return null;

            int lU = undoPosition + 1;
            if (lU >= UNDO_SIZE)
                lU = 0;

            CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace template = new CyraVex.Document.Template.ExternalDataSpace.ExternalDataSpace(undoBuffer[(undoPosition = lU)]);
            template.Update();
            
            return template;
        }

        internal bool UndoEnabled
        {
            // Matches the check in Undo: Undo is enabled unless the slot before the current one is
            // bottom.
            get { return !(((undoBottom + 1) % UNDO_SIZE) == undoPosition); }
        }

        internal bool RedoEnabled
        {
            get { return !(undoMaxPosition == undoPosition); }
        }
    }
}
