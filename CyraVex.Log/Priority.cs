/*
 * Wraps an integer log priority in steps of 1000 from DEBUG up to OFF and compares priorities by
 * that value.
 */
namespace CyraVex.Log
{
	internal class Priority
	{
		private int priority;

		public const int PRIORITY_OFF      = 6000;
		public const int PRIORITY_FATAL    = 5000;
		public const int PRIORITY_ERROR    = 4000;
		public const int PRIORITY_WARNING  = 3000;
		public const int PRIORITY_INFO     = 2000;
		public const int PRIORITY_DEBUG    = 1000;

		protected Priority(int priority)
		{
			this.priority = priority; 
		}

		public int GetPriority()
		{
			return priority; 
		}

		public int GetLeefPriority()
		{
			// Example: FATAL 5000 gives 6 - 5 = 1, DEBUG 1000 gives 5, OFF 6000 gives 0.
			return 6 - priority / PRIORITY_DEBUG;
		}

		public bool IsGreaterOrEqual(Priority p)
		{
			return priority >= p.priority;
		}
	}
}
