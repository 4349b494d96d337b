/*
 * Compiles Visual Basic source in memory with Roslyn and returns the outcome as CodeDom
 * CompilerResults. Each source string becomes a syntax tree, and the CodeDom compiler switches are
 * mapped onto Roslyn compilation options. References gathers metadata references from framework
 * assemblies, the engine's assembly and its references, and the requested files. The emitted image
 * is loaded straight from memory, so no file is written, and diagnostics become CompilerError
 * entries for the caller.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.VisualBasic;

namespace CyraVex.Rdl.Engine
{
    /// <summary>
    /// Compiles the report's expression class as Visual Basic with Roslyn's VB compiler (the
    /// framework's VBCodeProvider runs vbc, which Mono does not have). Same calls as
    /// Microsoft.VisualBasic.VBCodeProvider, which Report.Compile uses.
    /// </summary>
    internal class VBCodeProvider
    {
        public VBCodeProvider(IDictionary<string, string> providerOptions)
        {
        }

        public CompilerResults CompileAssemblyFromSource(CompilerParameters options, params string[] sources)
        {
            List<SyntaxTree> trees = new List<SyntaxTree>();
            foreach (string source in sources)
                trees.Add(VisualBasicSyntaxTree.ParseText(source));
            // Only three switches are recognised, by substring: "/optimize+" selects Release,
            // "/optionexplicit-" turns Option Explicit off and "/removeintchecks+" turns overflow
            // checks off; Option Strict is always Off.
            string compilerOptions = options.CompilerOptions ?? string.Empty;
            VisualBasicCompilationOptions compilationOptions = new VisualBasicCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                optimizationLevel: compilerOptions.Contains("/optimize+") ? OptimizationLevel.Release : OptimizationLevel.Debug,
                optionExplicit: !compilerOptions.Contains("/optionexplicit-"),
                optionStrict: OptionStrict.Off,
                checkOverflow: !compilerOptions.Contains("/removeintchecks+"));
            // A fresh GUID suffix gives every compilation its own assembly name, so repeated
            // compiles can all be loaded into the same process.
            VisualBasicCompilation compilation = VisualBasicCompilation.Create("RdlExpressions" + Guid.NewGuid().ToString("N"),
                trees, References(options), compilationOptions);
            CompilerResults results = new CompilerResults(options.TempFiles);
            using (MemoryStream image = new MemoryStream())
            {
                Microsoft.CodeAnalysis.Emit.EmitResult emit = compilation.Emit(image);
                foreach (Diagnostic diagnostic in emit.Diagnostics)
                {
                    // Only errors are reported, plus warnings when TreatWarningsAsErrors is set;
                    // all other diagnostics are dropped.
                    if (diagnostic.Severity != DiagnosticSeverity.Error && !(options.TreatWarningsAsErrors && diagnostic.Severity == DiagnosticSeverity.Warning))
                        continue;
                    FileLinePositionSpan span = diagnostic.Location.GetLineSpan();
                    results.Errors.Add(new CompilerError(string.Empty, span.StartLinePosition.Line + 1, span.StartLinePosition.Character + 1, diagnostic.Id, diagnostic.GetMessage()));
                }
                // On failure CompiledAssembly stays unset and Errors carries the causes.
                if (emit.Success)
                    results.CompiledAssembly = Assembly.Load(image.ToArray());
            }
            return results;
        }

        /// <summary>
        /// The framework assemblies the expressions use, this program's assembly (the engine and
        /// data engine live in it) with its references, and the referenced files that exist.
        /// </summary>
        static List<MetadataReference> References(CompilerParameters options)
        {
            // Keyed by simple assembly name, ignoring case, so the first path found for a name
            // wins and later duplicates are ignored.
            Dictionary<string, string> paths = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Action<Assembly> add = assembly =>
            {
                // Dynamic assemblies and those loaded without a file have no path to create a
                // reference from.
                if (!assembly.IsDynamic && !string.IsNullOrEmpty(assembly.Location) && !paths.ContainsKey(assembly.GetName().Name))
                    paths.Add(assembly.GetName().Name, assembly.Location);
            };
            add(typeof(object).Assembly);
            add(typeof(Uri).Assembly);
            add(typeof(System.Linq.Enumerable).Assembly);
            add(typeof(Microsoft.VisualBasic.Constants).Assembly);
            add(typeof(System.Xml.XmlNode).Assembly);
            Assembly engine = typeof(Report).Assembly;
            add(engine);
            foreach (AssemblyName name in engine.GetReferencedAssemblies())
            {
                // A referenced assembly that cannot be loaded is left out rather than failing the
                // compile.
                try { add(Assembly.Load(name)); }
                catch (Exception) { }
            }
            string runtimeDirectory = Path.GetDirectoryName(typeof(object).Assembly.Location);
            foreach (string module in options.ReferencedAssemblies)
            {
                // A name that is not an existing file is looked up by file name in the runtime
                // directory, so "System.Data.dll" becomes that directory's System.Data.dll; if
                // neither exists it is skipped.
                string path = File.Exists(module) ? module : Path.Combine(runtimeDirectory, Path.GetFileName(module));
                string name = Path.GetFileNameWithoutExtension(path);
                if (File.Exists(path) && !paths.ContainsKey(name))
                    paths.Add(name, path);
            }
            List<MetadataReference> references = new List<MetadataReference>();
            foreach (string path in paths.Values)
                references.Add(MetadataReference.CreateFromFile(path));
            return references;
        }
    }
}
