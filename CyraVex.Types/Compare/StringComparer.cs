/*
 * Orders strings by per-language character ranks. The static constructor sorts code units 0 to
 * 1023 under each available language's culture, ignoring case, into one rank table per language.
 * It keeps the current language's table in a shared field that the language-change event
 * refreshes. Instances fix their table when built, while the static Compare reads the shared field
 * on every call.
 */
using System;
using System.Collections.Generic;
using CyraVex.Resources;
using System.Globalization;

namespace CyraVex.Types.Compare {
  /// <summary>
  /// http://stackoverflow.com/questions/492799/correct-sort-with-umlaut-in-net
  /// </summary>
  public class StringComparer : IComparer<string> {
    static StringComparer() {
      // A language that GetAvailableLanguages did not list makes the dictionary indexers here
      // throw KeyNotFoundException.
      buffer = new Dictionary<Text.Languages,int[]>();
      foreach (Text.LanguagesInfo info in Text.GetAvailableLanguages()) {
        buffer[info.Language] = CreateOrder(Text.GetCulture(info.Language));
      }
      currentCharOrder = buffer[Text.CurrentLanguage];
      Text.OnCurrentLanguageChange += new Text.CurrentLanguageChange(Text_OnCurrentLanguageChange);
    }

    static void Text_OnCurrentLanguageChange() {
      currentCharOrder = buffer[Text.CurrentLanguage];
    }

    private static Dictionary<Text.Languages, int[]> buffer;
    private static int[] currentCharOrder;
    private int[] comparerCharOrder;

    public StringComparer() {
      this.comparerCharOrder = StringComparer.currentCharOrder;
    }

    public StringComparer(Text.Languages language) {
      this.comparerCharOrder = buffer[language];
    }

    int IComparer<string>.Compare(string x, string y) {
      return StringComparer.Compare(x,y,this.comparerCharOrder);
    }

    #region CreateOrder

    private static int[] CreateOrder(CultureInfo culture) {
      int[] result = new int[1024];
      string[] chars = new string[result.Length];
      for (int i = 0; i < chars.Length; i++) {
        chars[i] = ((char)i).ToString();
      }
      int[] indexes = new int[result.Length];
      for (int i = 0; i < indexes.Length; i++) {
        indexes[i] = i;
      }
      // Sorts the one-character strings and carries each code along in indexes, so afterwards
      // indexes[i] is the code of the i-th smallest character.
      Array.Sort(chars, indexes, new StringCultureComparer(culture));

      int code = 0;
      string prev = chars[0];
      for (int i = 0; i < result.Length; i++) {
        string current = chars[i];
        // Dense ranking: the rank grows only when a character sorts after its predecessor, so case
        // pairs such as 'a' and 'A', equal under IgnoreCase, share one rank.
        if (string.Compare(current, prev, culture, CompareOptions.IgnoreCase) > 0) {
          code++;
        }
        result[indexes[i]] = code;
        prev = current;
      }

      return result;
    }

    private class StringCultureComparer : IComparer<string> {
      private CultureInfo culture;

      public StringCultureComparer(CultureInfo culture) {
        this.culture = culture;
      }

      public int Compare(string x, string y) {
        return string.Compare(x, y, culture, CompareOptions.IgnoreCase);
      }
    } 
    #endregion

    public static int Compare(string x, string y) {
      return StringComparer.Compare(x, y, StringComparer.currentCharOrder);
    }
    
    private static int Compare(string x, string y, int[] charOrder) {
      if (x == null) {
        if (y != null) {
          // I assume that null comes before anything else
           return -1;
        }

        return 0;
      }

      if (y == null) {
        return 1;
      }

      // Holds the first raw difference y[i] - x[i] between equal-ranked characters; x "a" and y
      // "A" give 65 - 97 = -32, so lowercase sorts first when nothing else differs.
      int equality = 0;
      for (int i = 0; i < x.Length; i++) {
        if (i == y.Length) {
          return 1;
        }

        int xr = x[i];
        int yr = y[i];

        if (xr != yr) {
          // Code units beyond the 1024-entry table take the space character's rank.
          if (xr >= 1024) {
            xr = ' ';
          }

          if (yr >= 1024) {
            yr = ' ';
          }

          int orderDiff = charOrder[xr] - charOrder[yr];
          if (orderDiff != 0) {
            return orderDiff;
          }

          if (equality == 0) {
            equality = y[i] - x[i];
          }
        }
      }

      // A longer x already returned 1 inside the loop, so only a shorter x gets here with unequal
      // length, and that prefix sorts first even if equality was set.
      if (x.Length != y.Length) {
        return -1;
      }

      return equality;
    }
  }
}
