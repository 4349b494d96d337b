/*
 * Declares two empty classes whose only content is an Editor attribute, so that a property of
 * either type opens StyleEditor or PropertiesEditor as its editor in a property grid.
 */
namespace CyraVex.Designer.RDLReport.Element
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using CyraVex.Designer.RDLReport.TypeEditors;
    using CyraVex.Designer.Shared;
    using CyraVex.DataEngine;
    using CyraVex.Document.Template.RDLReport;
    using CyraVex.Forms;
    using CyraVex.Objects;
    using CyraVex.Resources;
    using CyraVex.Document.Manager;




    [Editor(typeof(CyraVex.Designer.RDLReport.TypeEditors.StyleEditor), typeof(UITypeEditor))]
    public class StyleEditElement
    {
    }


    [Editor(typeof(PropertiesEditor), typeof(UITypeEditor))]
    public class PropertiesElement
    {
    }
}
