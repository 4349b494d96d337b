/*
 * Supplies TrueType files to PDFsharp as its IFontResolver. Register installs one instance unless
 * a resolver is already set. ResolveTypeface turns a family and style into a face key and caches
 * the file found for it, and GetFont reads that file's bytes by the same key. The file comes from
 * fc-match when it names an existing .ttf, else from a scored search of the font folders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PdfSharp.Fonts;

namespace CyraVex.PdfFileWriter
{
    /// <summary>
    /// Finds the TrueType file of a font for PDFsharp (whose netstandard build finds no system
    /// fonts by itself): fontconfig's choice where fc-match is there, else a file in the font
    /// folders whose name fits the family and style, else the first TrueType file there.
    /// </summary>
    internal class PdfFontResolver : IFontResolver
    {
        static readonly string[] folders =
        {
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
            "/usr/share/fonts", "/usr/local/share/fonts",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts")
        };
        readonly Dictionary<string, string> files = new Dictionary<string, string>();

        internal static void Register()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new PdfFontResolver();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // The key joins family, bold and italic: Arial bold gives "Arial|b", plain gives
            // "Arial|", and bold italic gives "Arial|bi". It comes back to GetFont as the face
            // name.
            string face = familyName + (bold ? "|b" : "|") + (italic ? "i" : "");
            lock (files)
            {
                // A failed lookup is cached as null too, so a missing font is searched for only
                // once. The search runs under the lock, so concurrent calls wait for it.
                if (!files.ContainsKey(face))
                    files[face] = FontConfig(familyName, bold, italic) ?? Search(familyName, bold, italic);
                return files[face] == null ? null : new FontResolverInfo(face);
            }
        }

        public byte[] GetFont(string faceName)
        {
            string file;
            lock (files)
                files.TryGetValue(faceName, out file);
            // Only the path is cached, and the whole file is read again on every call.
            return file == null ? null : File.ReadAllBytes(file);
        }

        static string FontConfig(string familyName, bool bold, bool italic)
        {
            try
            {
                // The format prints just the file path. Quotes are removed from the family so it
                // stays one argument, and the style and TrueType format are added as properties.
                ProcessStartInfo start = new ProcessStartInfo("fc-match", "-f %{file} \"" + familyName.Replace("\"", "") + (bold ? ":bold" : "") + (italic ? ":italic" : "") + ":fontformat=TrueType\"");
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                start.CreateNoWindow = true;
                using (Process process = Process.Start(start))
                {
                    string file = process.StandardOutput.ReadToEnd().Trim();
                    process.WaitForExit();
                    // Any failure, such as a missing fc-match, gives null, and ResolveTypeface
                    // then falls back to Search.
                    return File.Exists(file) && file.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase) ? file : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        static string Search(string familyName, bool bold, bool italic)
        {
            string family = familyName.Replace(" ", string.Empty);
            string best = null;
            int bestScore = -1;
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                    continue;
                foreach (string file in Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    bool isBold = name.IndexOf("bold", StringComparison.OrdinalIgnoreCase) >= 0 || name.EndsWith("bd", StringComparison.OrdinalIgnoreCase) || name.EndsWith("bi", StringComparison.OrdinalIgnoreCase);
                    bool isItalic = name.IndexOf("italic", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("oblique", StringComparison.OrdinalIgnoreCase) >= 0 || name.EndsWith("i", StringComparison.OrdinalIgnoreCase);
                    // The family prefix scores 4, a bold match 2 and an italic match 1, so the
                    // name outweighs the style. For Arial bold, "arialbd" scores 4+2+1 = 7 and
                    // beats "arial" at 4+0+1 = 5.
                    int score = (name.StartsWith(family, StringComparison.OrdinalIgnoreCase) ? 4 : 0) + (isBold == bold ? 2 : 0) + (isItalic == italic ? 1 : 0);
                    // Ties keep the file found first, and any .ttf scores at least 0. So a font is
                    // always returned when a folder holds one, even if nothing matches.
                    if (score > bestScore)
                    {
                        best = file;
                        bestScore = score;
                    }
                }
            }
            return best;
        }
    }
}
