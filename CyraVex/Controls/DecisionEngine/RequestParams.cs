/*
 * Holds request parameters in one shared instance, created before first use with a date range
 * covering the current local day.
 */
namespace CyraVex.Controls.DecisionEngine
{
    using System;

    public class RequestParams
    {
        private static RequestParams instance;

        public static RequestParams Instance
        {
            get { return instance; }
        }

        static RequestParams()
        {
            instance = new RequestParams();
            // Example: on any day, DateFrom is 00:00:00 and DateTo is 23:59:59 of that same day.
            DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            instance.DateFrom = dt;
            instance.DateTo = dt.AddDays(1d).AddSeconds(-1);
            instance.DateIsSet = true;
        }

        public bool DateIsSet { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string RequestId { get; set; }
    }
}
