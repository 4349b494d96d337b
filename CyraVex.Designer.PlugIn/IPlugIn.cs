/*
 * A plug-in lists the document types it designs and opens, names its layout and box classes as
 * Type values, and receives a context in Init.
 */
using System;
using CyraVex.Objects;

namespace CyraVex.Designer.PlugIn
{
	public interface IPlugIn
	{
        CyraVexDocument.DocumentType[] Type { get; }
        CyraVexDocument.DocumentType[] OpenType { get; }

        Type LayoutType { get; }
        Type BoxType { get; }
        BindingType BoxBindingType { get; }

		void Init(IPlugInContext context);
	}

    public enum BindingType
    {
        Static,
        Instance
    }
}
