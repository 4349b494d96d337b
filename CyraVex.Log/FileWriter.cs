/*
 * Writes log text to one file: either a fixed path, or a dated path built from directory, prefix
 * and suffix that is rebuilt when the day of the month changes. Write(Hashtable) takes the entry
 * for this writer's lower-cased format and passes it to Write(string), which opens the stream
 * lazily through Open, OpenStream and ChangeAbsolutePathForWebParent and flushes after each write.
 * The synch lock guards rollover, opening and writing; Close drops the stream, so the next write
 * reopens it.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace CyraVex.Log
{
	internal class FileWriter : Writer
	{
		internal const string FILE_SEPARATOR = "\\";
		internal const string FILE_DATE_FORMAT = "yyyy-MM-dd";

		private string fileFormat;
		private string fileName;
		private string dir;
		private string prefix;
		private string suffix;
		private bool append;
		private bool autoFlush;
		private int bufferSize;
		private int day = -1;
		private string path;
		private StreamWriter logWriter;
		private int err = -1;
		private Object synch = new Object();

		public FileWriter(
			string fileName,
			string fileFormat,
			bool append,
			bool autoFlush,
			int bufferSize)
		{
			this.fileName = fileName;
			this.fileFormat = fileFormat.ToLower();
			this.append = append;
			this.autoFlush = autoFlush;
			this.bufferSize = bufferSize;
			Init();
		}

		public FileWriter(
			string dir,
			string prefix,
			string suffix,
			string fileFormat,
			bool append,
			bool autoFlush,
			int bufferSize)
		{
			this.dir = dir;
			this.suffix = suffix;
			this.prefix = prefix;
			this.fileFormat = fileFormat.ToLower();
			this.append = append;
			this.autoFlush = autoFlush;
			this.bufferSize = bufferSize;
			Init();
		}

		/// <summary>
		/// Example: dir "logs", prefix "app_", suffix ".log" gives logs\app_yyyy-MM-dd.log with
		/// today's date; a null prefix or suffix adds nothing.
		/// </summary>
		private void Init()
		{
			StringBuilder value = new StringBuilder();

			if (this.dir != null)
			{
				DateTime now = DateTime.Now;

				value.Append(this.dir);

				if (!this.dir.EndsWith(FILE_SEPARATOR))
				{
					value.Append(FILE_SEPARATOR);
				}

				value.Append(this.prefix != null ? this.prefix : string.Empty);
				value.Append(now.ToString(FILE_DATE_FORMAT));
				value.Append(this.suffix != null ? this.suffix : string.Empty);

				this.day = now.Day;
			}
			else
			{
				value.Append(this.fileName);
			}

			this.path = value.ToString();
		}

		private void Open()
		{
			StreamWriter stream = null;

			try
			{
				// Traced: err starts at -1 and opens at once; a failure writes one event-log entry
				// and leaves 0; the next write retries (0 % 100 == 0) and a second failure gives
				// 1; writes seeing 1 to 99 only count up, and the one seeing 100 retries. Success
				// resets err to -1.
				if (err == -1 || err % 100 == 0)
				{
					stream = OpenStream(ChangeAbsolutePathForWebParent(this.path));

					// A null result from OpenStream becomes an IOException so it takes the same
					// failure path.
					if (stream == null)
					{
						throw new IOException("Log file could not be opened: " + this.path);
					}

					if (stream != null)
					{
						stream.AutoFlush = this.autoFlush;
					}

					logWriter = stream;
					err = -1;
				}
				else
				{
					err++;
				}
			}
			catch (Exception e)
			{
				if (err == -1)
				{
					Logger.ToEventLog(
						string.Format(
							"FileWriter\nLog write failure.\n\n{0}",
							e));
				}

				err++;
			}
		}

		private StreamWriter OpenStream(string fileName)
		{
			StreamWriter stream;

			// Tries the name, then after each failure the name with _A, _B and so on, so the 24
			// attempts run from the plain name through _W. A name whose second-to-last character
			// is an underscore loses its last two characters before the letter is added, and names
			// of two characters or fewer are retried unchanged.
			for (int a = 0; a < 24; a++)
			{
				stream = null;

				try
				{
					stream = new StreamWriter(
						fileName,
						this.append,
						Encoding.UTF8,
						this.bufferSize);

					return stream;
				}
				catch
				{
					if (stream != null)
					{
						stream.Dispose();
					}

					if (fileName.Length > 2)
					{
						if (fileName[fileName.Length - 2] == '_')
						{
							fileName = fileName.Substring(0, fileName.Length - 2);
						}

						fileName += ("_" + ((char)(65 + a)).ToString());
					}
				}
			}

			return null;
		}

		private string ChangeAbsolutePathForWebParent(string path)
		{
			// Only in a process named w3wp, a path starting with "." is rebased: with the assembly
			// in <bin>, ".\logs\a.log" becomes <bin>\..\logs\a.log and "..\logs" becomes
			// <bin>\..\..\logs.
			if (Process.GetCurrentProcess().ProcessName == "w3wp" && path.Substring(0, 1) == ".")
			{
				string prefix = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) + "\\..";

				if (path.Substring(0, 2) == "..")
				{
					return string.Format("{0}\\{1}", prefix, path);
				}
				else
				{
					return string.Format("{0}{1}", prefix, path.Substring(1, path.Length - 1));
				}
			}
			else
			{
				return path;
			}
		}

		public void Write(string value)
		{
			if (this.day != -1 && this.day != DateTime.Now.Day)
			{
				lock (this.synch)
				{
					Close();
					Init();
				}
			}

			lock (this.synch)
			{
				if (logWriter == null)
				{
					Open();
				}

				if (logWriter != null)
				{
					logWriter.Write(value);
					logWriter.Flush();
				}
			}
		}

		public void Write(Hashtable values)
		{
			if (values != null)
			{
				if (values.ContainsKey(this.fileFormat))
				{
					Write(values[this.fileFormat].ToString());
				}
			}
		}

		public void Close()
		{
			if (logWriter != null)
			{
				logWriter.Flush();
				logWriter.Close();
				logWriter = null;
			}
		}
	}
}
