/*
 * Saves a document created by a one-text plug-in to a temp file, closes it and opens it again. It
 * then checks that the text comes back and that the reopened site counts as saved. TextLayout
 * stores its text as UTF-8 bytes in the document content and reads them back the same way, so the
 * round trip compares equal strings.
 */
using System;
using System.IO;
using System.Text;
using CyraVex.Designer.PlugIn;
using CyraVex.Designer.Shared.Layout;
using CyraVex.Designer.Shared.Layout.Box;
using CyraVex.Objects;
using ReportingPlus.Editor;
using Xunit;

namespace ReportingPlus.Tests
{
    public class DesignerTests
    {
        [Fact]
        public void CreatedDocumentIsSavedAndOpenedAgain()
        {
            // The file takes the extension GetExtension gives for Other, the one type the plug-in
            // declares.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + CyraVexDocument.GetExtension(CyraVexDocument.DocumentType.Other));
            using (Designer designer = new Designer(new string[0]))
            {
                TextPlugIn plugIn = new TextPlugIn();
                designer.AddPlugIn(plugIn);
                TextLayout layout = (TextLayout)designer.CreateLayout(plugIn, CyraVexDocument.DocumentType.Other);
                layout.Body = "saved text";
                designer.SaveFile(designer.ActiveSite, file);
                designer.ActiveSite.CloseLayout(layout);
                // Closing the only layout leaves the designer with no active site, so the
                // ActiveSite read later must come from OpenFile.
                Assert.Null(designer.ActiveSite);

                designer.OpenFile(file);

                Assert.Equal("saved text", ((TextLayout)designer.ActiveSite.Layout).Body);
                Assert.Equal(StreamState.Saved, designer.ActiveSite.State);
            }
            File.Delete(file);
        }

        /// <summary>A plug-in whose documents are one text.</summary>
        class TextPlugIn : IPlugIn
        {
            public CyraVexDocument.DocumentType[] Type { get { return new[] { CyraVexDocument.DocumentType.Other }; } }
            public CyraVexDocument.DocumentType[] OpenType { get { return Type; } }
            public Type LayoutType { get { return typeof(TextLayout); } }
            public Type BoxType { get { return typeof(DefaultBox); } }
            public BindingType BoxBindingType { get { return BindingType.Static; } }
            public void Init(IPlugInContext context) { }
        }

        class TextLayout : LayoutBase
        {
            public string Body;
            /// <summary>
            /// Body starts as an empty string because Encoding.UTF8.GetBytes throws on a null
            /// string; this lets a new layout saved unedited still produce content.
            /// </summary>
            public override void Create(CyraVexDocument.DocumentType type) { Body = ""; }
            public override void Open(CyraVexDocument d) { Body = Encoding.UTF8.GetString(d.Content); }
            public override void Save(CyraVexDocument d) { d.Content = Encoding.UTF8.GetBytes(Body); }
            public override void Close() { Dispose(); }
        }
    }
}
