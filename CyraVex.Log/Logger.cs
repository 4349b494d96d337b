/*
 * The static Fatal, Error, Warning, Info and Debug methods capture the caller's method with
 * StackFrame(1) and funnel into Log. Log asks Manager for a Logger, formats the message once per
 * file format registered on it, and passes the format-keyed Hashtable to the inherited
 * Appender.Write, where each file writer takes only its own format's entry. Failures in lookup,
 * formatting or writing are swallowed, and OnLog then fires with the raw message and level name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;

namespace CyraVex.Log
{
	public class Logger : Appender
	{
		public delegate void LogEvent(string value, string level);

		internal static bool Assembly = false;
		internal static bool File = false;

		public static event LogEvent OnLog;

		private static Hashtable assembly = new Hashtable();
		private static Hashtable file = new Hashtable();

		private string name;
		/// <summary>
		/// Stored lower-cased, so Log's Hashtable.Add never meets a duplicate format key.
		/// </summary>
		private HashSet<string> fileFormats = new HashSet<string>();
		private const string EVENTLOG_NAME = "Application";
		private static EventLog eventLog;

		internal Logger(string name)
		{
			this.name = name;
		}

		public string GetName()
		{
			return this.name;
		}

		public void AddFileFormat(string fileFormat)
		{
			this.fileFormats.Add(fileFormat.ToLower());
		}

		public string[] GetFileFormats()
		{
			return fileFormats.ToArray();
		}

		public static void Fatal(Exception value)
		{
			// The frame is built in the public overload, so StackFrame(1) is the code that called
			// Fatal, not this class.
			Fatal(value.ToString(), new StackFrame(1));
		}

		public static void Fatal(string value)
		{
			Fatal(value, new StackFrame(1));
		}

		public static void Fatal(string value, params object[] arg)
		{
			// string.Format runs outside Log's try block, so a bad format string throws to the
			// caller and nothing is logged.
			Fatal(string.Format(value, arg), new StackFrame(1));
		}

		private static void Fatal(string value, StackFrame info)
		{
			Log(value, Level.FATAL, info.GetMethod());
		}

		public static void Error(Exception value)
		{
			Error(value.ToString(), new StackFrame(1));
		}

		public static void Error(string value)
		{
			Error(value, new StackFrame(1));
		}

		public static void Error(string value, Exception e)
		{
			Error(value + e.ToString(), new StackFrame(1));
		}

		public static void Error(string value, params object[] arg)
		{
			Error(string.Format(value, arg), new StackFrame(1));
		}

		private static void Error(string value, StackFrame info)
		{
			Log(value, Level.ERROR, info.GetMethod());
		}

		public static void Warning(Exception value)
		{
			Warning(value.ToString(), new StackFrame(1));
		}

		public static void Warning(string value)
		{
			Warning(value, new StackFrame(1));
		}

		public static void Warning(string value, Exception e)
		{
			Warning(value + e.ToString(), new StackFrame(1));
		}

		public static void Warning(string value, params object[] arg)
		{
			Warning(string.Format(value, arg), new StackFrame(1));
		}

		private static void Warning(string value, StackFrame info)
		{
			Log(value, Level.WARNING, info.GetMethod());
		}

		public static void Info(string value)
		{
			Info(value, new StackFrame(1));
		}

		public static void Info(string value, params object[] arg)
		{
			Info(string.Format(value, arg), new StackFrame(1));
		}

		private static void Info(string value, StackFrame info)
		{
			Log(value, Level.INFO, info.GetMethod());
		}

		public static void Debug(string value)
		{
			Debug(value, new StackFrame(1));
		}

		public static void Debug(string value, params object[] arg)
		{
			Debug(string.Format(value, arg), new StackFrame(1));
		}

		private static void Debug(string value, StackFrame info)
		{
			Log(value, Level.DEBUG, info.GetMethod());
		}

		private static void Log(string value, Level level, MethodBase methodBase)
		{
			try
			{
				Logger logger = null;
				// With an entry assembly the logger is keyed on its manifest module name and the
				// caller's module name; otherwise on the caller's module plus its reflected type's
				// full name, or the method name when there is no type.
				System.Reflection.Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
				Type t = methodBase.ReflectedType;

				if (entry != null)
				{
					logger = Manager.GetLogger(entry.ManifestModule.Name, methodBase.Module.Name);
				}
				else if (t != null)
				{
					logger = Manager.GetLogger(methodBase.Module.Name, t.FullName);
				}
				else
				{
					logger = Manager.GetLogger(methodBase.Module.Name, methodBase.Name);
				}

				if (logger != null)
				{
					Hashtable values = new Hashtable();

					foreach (string format in logger.GetFileFormats())
					{
						StringBuilder builder = null;

						// Only the exact name "leef" picks the LEEF layout; every other format,
						// including the default, gets the tab-separated layout.
						if (format == "leef")
						{
							builder = FormatLEEF(value, level, methodBase, t);
						}
						else
						{
							builder = FormatCyraVex(value, level, methodBase, t);
						}

						values.Add(format, builder);
					}

					logger.Write(values, level);
				}
			}
			catch { }

			// Runs even when lookup or writing failed, and a throwing handler is ignored.
			if (OnLog != null)
			{
				try
				{
					OnLog(value, level.GetName());
				}
				catch { }
			}
		}

		/// <summary>
		/// Layout: timestamp, level name, module name with optional versions, type full name or
		/// method name, and method name, tab-separated on one CRLF-ended line, then the message on
		/// its own CRLF-ended line.
		/// </summary>
		private static StringBuilder FormatCyraVex(
			string value,
			Level level,
			MethodBase methodBase,
			Type t)
		{
			StringBuilder builder = new StringBuilder(value != null ? 256 + value.Length : 256);

			builder.Append(DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss:ff")).Append("\t");
			builder.Append(level.GetName()).Append("\t");
			builder.Append(methodBase.Module.Name);

			// Assembly and File are static switches; when on, the type's four-part assembly
			// version or its file's FileVersion is appended after a space, empty when there is no
			// type.
			if (Assembly)
			{
				string assemblyVersion = (string)assembly[methodBase.Module.FullyQualifiedName];

				if (assemblyVersion == null)
				{
					if (t != null)
					{
						file[methodBase.Module.Name] = assemblyVersion = t.Assembly.GetName().Version.ToString(4);
					}
					else
					{
						file[methodBase.Module.Name] = assemblyVersion = string.Empty;
					}
				}

				builder.Append(" ").Append(assemblyVersion);
			}

			if (File)
			{
				string fileVersion = (string)file[methodBase.Module.FullyQualifiedName];

				if (fileVersion == null)
				{
					if (t != null)
					{
						file[methodBase.Module.Name] = fileVersion = FileVersionInfo.GetVersionInfo(t.Assembly.Location).FileVersion;
					}
					else
					{
						file[methodBase.Module.Name] = fileVersion = string.Empty;
					}
				}

				builder.Append(" ").Append(fileVersion);
			}

			builder.Append("\t");
			builder.Append(t != null ? t.FullName : methodBase.Name).Append("\t");
			builder.Append(methodBase.Name).Append("\r\n");
			builder.Append(value).Append("\r\n");

			return builder;
		}

		private static StringBuilder FormatLEEF(
			string value,
			Level level,
			MethodBase methodBase,
			Type type)
		{
			string vendor = "DalnoVo AG";
			string product = string.Empty;
			string version = "1.0.0.1";
			// Example event id: Mod.dll:Ns.Cls:Run, joining module, declaring type and method.
			string eventId = string.Format("{0}:{1}:{2}", methodBase.Module.Name, methodBase.DeclaringType.FullName, methodBase.Name);
			// Convert.ToByte('\t') is 9 and "x2" pads it to "09", so the field reads x09, naming
			// the tab that separates the attributes after the header.
			string delimiter = string.Format("x{0}", Convert.ToByte('\t').ToString("x2"));

			StringBuilder builder = new StringBuilder(value != null ? 256 + value.Length : 256);

			// KEY: <PRI>VERSION<SP>TIMESTAMP<SP>*HOSTNAME<SP>HEADER<HT>* key=value(key2=value)<LF>

			builder.Append("<").Append(level.GetLeefPriority()).Append(">1").Append(' ');
			builder.Append(DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz")).Append(' ');
			builder.Append(Logger.GetIPAddress()).Append(' ');

			// With a type, vendor, product and version come from its assembly file's version
			// resource; otherwise the preset values stay.
			if (type != null)
			{
				vendor = FileVersionInfo.GetVersionInfo(type.Assembly.Location).CompanyName;
				product = FileVersionInfo.GetVersionInfo(type.Assembly.Location).ProductName;
				version = FileVersionInfo.GetVersionInfo(type.Assembly.Location).FileVersion;
			}

			builder.Append(string.Format("LEEF:2.0|{0}|{1}|{2}|{3}|{4}|", vendor, product, version, eventId, delimiter)).Append('\t');
			builder.Append("cat=");
			builder.Append(level.GetName()).Append('\t');
			builder.Append("msg=");
			builder.Append(value.Replace(Environment.NewLine, "\n")).Append("\n");

			return builder;
		}

		/// <summary>
		/// Creates one shared EventLog on first use and writes an Error entry under the source
		/// Application; any failure is ignored.
		/// </summary>
		public static void ToEventLog(string message)
		{
			try
			{
				if (eventLog == null)
				{
					eventLog = new EventLog();
				}

				eventLog.Source = EVENTLOG_NAME;
				eventLog.WriteEntry(message, EventLogEntryType.Error);
			}
			catch { }
		}

		/// <summary>
		/// Resolves the machine name through DNS on every call and keeps the last IPv4 address
		/// listed, falling back to the machine name when there is none.
		/// </summary>
		public static string GetIPAddress()
		{
			string hostName = string.Empty;
			string ipAddress = string.Empty;

			hostName = Environment.MachineName;

			foreach (IPAddress address in Dns.GetHostEntry(hostName).AddressList)
			{
				if (address.AddressFamily == AddressFamily.InterNetwork)
				{
					ipAddress = Convert.ToString(address);
				}
			}

			if (string.IsNullOrWhiteSpace(ipAddress))
			{
				ipAddress = hostName;
			}

			return ipAddress;
		}
	}
}
