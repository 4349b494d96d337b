/*
 * A layout is wired up through write-only setters for loop-back, box, active flag and property
 * grid, then creates, opens, saves or closes documents.
 */
using System.Windows.Forms;
using CyraVex.Designer.Controls.Property;
using CyraVex.Objects;

namespace CyraVex.Designer.PlugIn
{
	public interface ILayout
	{
        ILoopBack LoopBack { set; }
        IBox Box { set; }
        bool Active { set; }

		void Create(CyraVexDocument.DocumentType type);
		void Open(CyraVexDocument d);
		void Close();
		void Save(CyraVexDocument d);

		ToolStrip CustomStrip { get; }

        SimplePropertyGrid PropertyGrid { set; }

    }
}
