/*
 * Backs the Globals, User and Parameters collections of report expressions with the report's
 * values. The Globals and User indexers match names ignoring case. All three return null for a
 * name they don't know, so a misspelled member evaluates to null rather than failing.
 */
using System;
using System.Collections.Generic;
using CyraVex.Rdl.Engine;

namespace CyraVex.Rdl.Runtime
{
    /// <summary>Globals!Name in expressions: page numbers, execution time, report name.</summary>
    public class Globals
    {
        readonly Report report;
        public int PageNumber = 1;
        public int TotalPages = 1;
        /// <summary>
        /// Taken when the object is created, so every read from this object gives the same time.
        /// </summary>
        public DateTime ExecutionTime = DateTime.Now;

        public Globals(Report report)
        {
            this.report = report;
        }

        public string ReportName
        {
            get { return report.Title; }
        }

        public object this[string name]
        {
            get
            {
                switch (name.ToLowerInvariant())
                {
                    case "pagenumber": return PageNumber;
                    case "totalpages": return TotalPages;
                    case "executiontime": return ExecutionTime;
                    case "reportname": return ReportName;
                    default: return null;
                }
            }
        }
    }

    /// <summary>User!UserID and User!Language in expressions.</summary>
    public class User
    {
        readonly Report report;

        public User(Report report)
        {
            this.report = report;
        }

        public object this[string name]
        {
            get
            {
                switch (name.ToLowerInvariant())
                {
                    case "userid": return report.UserId;
                    // Without a report language, the current thread's culture name is used, such
                    // as "en-US".
                    case "language": return report.Language ?? System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                    default: return null;
                }
            }
        }
    }

    /// <summary>Parameters!Name in expressions: the report's parameter of that name.</summary>
    public class Parameters
    {
        readonly Report report;

        public Parameters(Report report)
        {
            this.report = report;
        }

        public ReportParameter this[string name]
        {
            get
            {
                ReportParameter parameter;
                // TryGetValue leaves parameter null when no parameter has that name.
                report.ReportParameters.TryGetValue(name, out parameter);
                return parameter;
            }
        }
    }
}
