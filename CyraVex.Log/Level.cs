/*
 * Defines six named levels on the Priority base, with priorities from 1000 for DEBUG up to 6000
 * for OFF, and maps a configuration name back to one of them.
 */
using System;

namespace CyraVex.Log
{
	internal class Level : Priority
	{
		public static Level OFF = new Level("OFF", 6000);
		public static Level FATAL = new Level("FATAL", 5000);
		public static Level ERROR = new Level("ERROR", 4000);
		public static Level WARNING = new Level("WARNING", 3000);
		public static Level INFO = new Level("INFO", 2000);
		public static Level DEBUG = new Level("DEBUG", 1000);

		private string name;

		private Level(string name, int priority)
			: base(priority)
		{
			this.name = name;
		}

		public string GetName()
		{
			return this.name;
		}

		/// <summary>
		/// Matching is case-insensitive through ToUpper, and an unknown name returns defaultLevel;
		/// level must not be null.
		/// </summary>
		public static Level ToLevel(string level, Level defaultLevel)
		{
			level = level.ToUpper();

			if (level.Equals("OFF"))
			{
				return OFF;
			}
			else if (level.Equals("FATAL"))
			{
				return FATAL;
			}
			else if (level.Equals("ERROR"))
			{
				return ERROR;
			}
			else if (level.Equals("WARNING"))
			{
				return WARNING;
			}
			else if (level.Equals("INFO"))
			{
				return INFO;
			}
			else if (level.Equals("DEBUG"))
			{
				return DEBUG;
			}

			return defaultLevel;
		}
	}
}
