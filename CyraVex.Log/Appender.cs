/*
 * Fans one message out to an ordered set of writers, each registered with its own level. AddWriter
 * builds the set, the two Write overloads pass a string or a per-format Hashtable to each writer
 * whose IsGreaterOrEqual check against its stored level passes, and Close closes them all. Until
 * the first AddWriter the set is null and every call does nothing.
 */
using System;
using System.Collections;

namespace CyraVex.Log
{
	public class Appender
	{
		class AppenderLog
		{
			private Writer writer;
			private Level level;

			public Writer LogWriter
			{
				get
				{
					return this.writer;
				}
			}

			public Level LogLevel
			{
				get
				{
					return this.level;
				}
			}

			public AppenderLog(Writer writer, Level level)
			{
				this.writer = writer;
				this.level = level;
			}
		}

		private AppenderLog[] logArray;

		internal Appender()
		{

		}

		/// <summary>
		/// Each call copies the array into one a slot longer, so writers are called in registration
		/// order; a writer added twice can receive each message twice.
		/// </summary>
		internal void AddWriter(Writer writer, Level level)
		{
			AppenderLog log = new AppenderLog(writer, level);

			if (this.logArray == null)
			{
				this.logArray = new AppenderLog[] { log };
			}
			else
			{
				AppenderLog[] logs = new AppenderLog[this.logArray.Length + 1];
				this.logArray.CopyTo(logs, 0);
				logs[logs.Length - 1] = log;
				this.logArray = logs;
			}
		}

		internal void Write(string value, Level level)
		{
			if (this.logArray != null)
			{
				for (int i = 0; i < this.logArray.Length; i++)
				{
					if (level.IsGreaterOrEqual(this.logArray[i].LogLevel))
					{
						this.logArray[i].LogWriter.Write(value);
					}
				}
			}
		}

		internal void Write(Hashtable values, Level level)
		{
			if (this.logArray != null)
			{
				for (int i = 0; i < this.logArray.Length; i++)
				{
					if (level.IsGreaterOrEqual(this.logArray[i].LogLevel))
					{
						this.logArray[i].LogWriter.Write(values);
					}
				}
			}
		}

		internal void Close()
		{
			if (this.logArray != null)
			{
				for (int i = 0; i < this.logArray.Length; i++)
				{
					this.logArray[i].LogWriter.Close();
				}
			}
		}
	}
}
