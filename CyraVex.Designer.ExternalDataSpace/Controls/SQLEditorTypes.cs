namespace CyraVex.Designer.ExternalDataSpace.Controls
{
    /// <summary>Kind of an autocomplete entry; its value indexes the popup's icons (keyword, table, field).</summary>
    internal enum AutoCompleteTypes
    {
        KeyWord = 0,
        Tabele = 1,
        Field = 2,
    }

    /// <summary>Asks the owner to fill the editor's autocomplete list; true once it is ready.</summary>
    internal delegate bool InitializeAutocompleteDelegate(object sender);

    /// <summary>A macro's name double-clicked in the text.</summary>
    internal delegate void MacroDblClickDelegate(string macro);

    /// <summary>The hint shown for the word under the mouse; null or empty shows none.</summary>
    internal delegate string ToolTipDelegate(string hint);
}
