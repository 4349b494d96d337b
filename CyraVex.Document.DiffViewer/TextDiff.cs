namespace CyraVex.Document.DiffViewer {
  /// <summary>
  /// Response for creating a 'hash', stored from each text document.
  /// Due to this hash it is easy and fast to see wich line of a text is identical and which is different.
  /// </summary>
  internal class TextDiff {
    private const int HASH_PRIME = 57;
    private const char LINE_BREAK = '\n';
    private const char LINE_RETURN = '\r';

    internal int[] Codes;
    internal string[] Lines;

    internal TextDiff(string text) {
      if (text == null)
        text = string.Empty;

      // One line per '\n' plus one, so empty text still yields a single empty line.
      int lines = 1;
      for (int i = 0; i < text.Length; i++) {
        if (text[i] == LINE_BREAK)
          lines++;
      }
      Codes = new int[lines];
      Lines = new string[lines];

      char oldChr = char.MinValue;
      int hash = 0, hashLine = 0, startLine = -1;

      for (int i = 0; i < text.Length; i++) {
        char chr = text[i];

        if (chr == LINE_BREAK) {
          Codes[hashLine] = hash;
          // A trailing '\r' is cut off, so "ab\r\n" stores "ab".
          Lines[hashLine] = text.Substring(startLine + 1, i - startLine - (oldChr == LINE_RETURN ? 2 : 1));
          
          hashLine++;
          startLine = i;
          hash = 0;
        } else
          hash += chr > LINE_RETURN ? (i - startLine) * chr * HASH_PRIME : 0;

        oldChr = chr;
      }
      Codes[hashLine] = hash;
      Lines[hashLine] = text.Substring(startLine + 1, text.Length - (startLine + 1));

    }

    internal string GetLine (int lineNr) {
      if (lineNr >= Lines.Length)
        return null;

      return Lines[lineNr];
    }

    /// <summary>
    /// Both the code and the text must match, since different lines can share a code.
    /// </summary>
    internal int FindExactLine (string txt, int code, int start) {
      
      for (; start < Codes.Length; start++)
        if (Codes[start] == code && Lines[start] == txt)
          return start;

      return -1;
    }

    internal double FindBestFit(string txt, int start) {
      string find = Lines[start];

      int length = find.Length > txt.Length ? txt.Length : find.Length;
      int identical = 0;
      int i;

      for (i = 0; i < length; i++)
        if (find[i] != txt[i])
          break;
        else
          identical++;

      // The suffix scan stops where the prefix scan ended, so no character is counted twice.
      for (int j = 1; j <= length - i; j++)
        if (find[find.Length - j] != txt[txt.Length - j])
          break;
        else
          identical++;

      // Score in relation to both lengths: 1 for equal lines, 0 when the ends differ.
      return identical * 2d / (find.Length + txt.Length);
    }
  }
}
