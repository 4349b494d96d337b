using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ReportingPlus.Tests")]
