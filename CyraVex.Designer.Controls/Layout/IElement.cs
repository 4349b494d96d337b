/*
 * Describes an element placed on a layout surface: painting, property-change notification, bounds
 * with size limits, the edits it permits, and naming, grouping and selection state. The enums give
 * the allowed transforms, docking sides for links, and content kinds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace CyraVex.Designer.Controls.Layout
{
    public interface IElement
    {
        void OnPaint(GraphicContext context);

        void OnPropertyChange(PropertyChangeArgs e);

        IElementContext Context { get; set; }

        Rectangle Bounds { get; set; }

        TransformType Transform { get; set; }
        
        Rectangle Clip { get; }

        Size DefaultSize { get; }

        Size MaximumSize { get; }

        Size MinimumSize { get; }

        string Name { get; set; }

        bool Active { get; set; }

        string Group { get; set; }

        bool Selected { get; set; }

        ContentType Type { get; }
    }

    /// <summary>
    /// Flags combine; for example, Move | Left (1 + 8 = 9) allows moving and resizing from the left
    /// edge only.
    /// </summary>
    [Flags]
    public enum TransformType
    {
        None = 0,
        Move = 1,
        Top = 2,
        Bottom = 4,
        Left = 8,
        Right = 16,
        /// <summary>
        /// Resize is Top | Bottom | Left | Right, 2 + 4 + 8 + 16 = 30.
        /// </summary>
        Resize = 30,
        /// <summary>
        /// All adds Move to Resize: 30 + 1 = 31.
        /// </summary>
        All = 31
    }

    public enum DockType
    {
        Auto,
        Top,
        Bottom,
        Left,
        Right
    }

    public enum ContentType
    {
        Control,
        Data,
        /// <summary>
        /// Dropped below the surface (CoreLayout.OnDragDrop).
        /// </summary>
        Main
    }
}
