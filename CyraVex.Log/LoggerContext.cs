/*
 * Holds the process-wide logging configuration in a single LoggerContext created when the class is
 * first used. Its constructor looks for CyraVex.Log.conf in the application base directory and
 * then beside this assembly, and ConfigReader turns the first existing file into a Config of
 * options, appenders and loggers. SetConfig replaces that Config, optionally saving it first
 * through ConfigWriter, then calls Manager.ReLoad. GetConfig returns null when no file was found
 * or the XML did not parse.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using System.Xml;

namespace CyraVex.Log
{
	public class LoggerContext
	{
		/// <summary>
		/// Element and attribute names of the config file, plus defaults for omitted Log
		/// attributes.
		/// </summary>
		private class ConfigConst
		{
			internal const string ROOT = "CyraVex.Logger";

			internal const string OPTIONS = "Options";
			internal const string OPTIONS_ASSEMBLY_VERSION = "assembly";
			internal const string OPTIONS_FILE_VERSION = "system";

			internal const string LOG = "Log";
			internal const string LOG_NAME = "name";
			internal const string LOG_DIR = "dir";
			internal const string LOG_PREFIX = "prefix";
			internal const string LOG_SUFFIX = "suffix";
			internal const string LOG_FILE = "file";
			internal const string LOG_APPEND = "append";
			internal const string LOG_FLUSH = "flush";
			internal const string LOG_BUFFER = "buffer";
			internal const string LOG_FORMAT = "format";

			internal const string TYPE = "Type";
			internal const string TYPE_NAME = "name";
			internal const string TYPE_ITEM = "item";
			internal const string TYPE_VALUE = "value";
			internal const string TYPE_LOG = "log";

			internal const string SCHEMA = "Schema";
			internal const string SCHEMA_ITEM = "item";
			internal const string SCHEMA_VALUE = "value";
			internal const string SCHEMA_LOG = "log";

			internal const bool DEFAULT_LOG_APPEND = true;
			internal const bool DEFAULT_LOG_FLUSH = false;
			internal const int DEFAULT_LOG_BUFFER = 8192;
			internal const string DEFAULT_LOG_FORMAT = "CyraVex";
		}

		/// <summary>
		/// Reads the XML config. The root must be named CyraVex.Logger, otherwise the result is an
		/// empty Config.
		/// </summary>
		private class ConfigReader
		{
			private Config config = new Config();

			public ConfigReader(string fileName)
			{
				XmlDocument doc = new XmlDocument();
				// A null resolver stops loading from fetching external resources such as DTDs.
				doc.XmlResolver = null;
				doc.Load(fileName);
				Parse(doc);
			}

			public Config GetConfig()
			{
				return this.config;
			}

			private void Parse(XmlDocument doc)
			{
				XmlElement xRoot = null;

				if (doc.DocumentElement != null)
				{
					if (ConfigConst.ROOT.Equals(doc.DocumentElement.Name))
					{
						xRoot = doc.DocumentElement;
					}
				}

				if (xRoot != null)
				{
					Parse(xRoot);
				}
			}

			private void Parse(XmlElement xe)
			{
				IEnumerator enu = null;

				// GetElementsByTagName searches all descendants, so Options, Log and Type elements
				// are found at any depth, including a Type nested in a Log; options are read
				// first, then appenders, then loggers.
				enu = xe.GetElementsByTagName(ConfigConst.OPTIONS).GetEnumerator();

				while (enu.MoveNext())
				{
					DoOptions((XmlElement)enu.Current);
				}

				enu = xe.GetElementsByTagName(ConfigConst.LOG).GetEnumerator();

				while (enu.MoveNext())
				{
					DoLog((XmlElement)enu.Current);
				}

				enu = xe.GetElementsByTagName(ConfigConst.TYPE).GetEnumerator();

				while (enu.MoveNext())
				{
					DoType((XmlElement)enu.Current);
				}
			}

			private void DoOptions(XmlElement xe)
			{
				// Attribute assembly sets AssemblyVersion and attribute system sets FileVersion;
				// with several Options elements the last one wins.
				this.config.Options.AssemblyVersion = GetBool(xe, ConfigConst.OPTIONS_ASSEMBLY_VERSION, false);
				this.config.Options.FileVersion = GetBool(xe, ConfigConst.OPTIONS_FILE_VERSION, false);
			}

			private void DoLog(XmlElement xe)
			{
				string name = GetString(xe, ConfigConst.LOG_NAME, null);

				if (name != null)
				{
					string file = GetString(xe, ConfigConst.LOG_FILE, null);
					// Because dir defaults to .\ it is never null, so without a file the directory
					// branch is always taken, and the Log is kept only if prefix or suffix is set.
					string dir = GetString(xe, ConfigConst.LOG_DIR, ".\\");
					string prefix = GetString(xe, ConfigConst.LOG_PREFIX, null);
					string suffix = GetString(xe, ConfigConst.LOG_SUFFIX, null);

					// XmlConvert accepts forms such as true, false, 1 and 0; an unparsable value,
					// including a non-integer buffer, falls back to the default.
					bool append = GetBool(xe, ConfigConst.LOG_APPEND, ConfigConst.DEFAULT_LOG_APPEND);
					bool flush = GetBool(xe, ConfigConst.LOG_FLUSH, ConfigConst.DEFAULT_LOG_FLUSH);
					int buffer = GetInt(xe, ConfigConst.LOG_BUFFER, ConfigConst.DEFAULT_LOG_BUFFER);
					string format = GetString(xe, ConfigConst.LOG_FORMAT, ConfigConst.DEFAULT_LOG_FORMAT);

					if (file != null)
					{
						this.config.AppenderList.Add(new ConfigAppender(name, format, file, append, flush, buffer));
					}
					else if (dir != null)
					{
						if (prefix != null || suffix != null)
						{
							this.config.AppenderList.Add(new ConfigAppender(name, format, dir, prefix, suffix, append, flush, buffer));
						}
					}
				}
			}

			private void DoType(XmlElement xe)
			{
				string assembly = GetString(xe, ConfigConst.TYPE_NAME, null);

				if (assembly != null)
				{
					string class_ = GetString(xe, ConfigConst.TYPE_ITEM, null);
					string level = GetString(xe, ConfigConst.TYPE_VALUE, Level.DEBUG.GetName());
					string name = GetString(xe, ConfigConst.TYPE_LOG, null);
					// The format comes from the parent element, so a Type inside a Log uses that
					// Log's format, and a Type directly under the root uses the root's format
					// attribute or CyraVex.
					string format = GetString(((XmlElement)xe.ParentNode), ConfigConst.LOG_FORMAT, ConfigConst.DEFAULT_LOG_FORMAT);

					// Without its own log attribute, a Type nested in a Log takes the Log's name;
					// elsewhere it adds no logger of its own.
					if (name == null && xe.ParentNode.Name.Equals(ConfigConst.LOG))
					{
						name = GetString((XmlElement)xe.ParentNode, ConfigConst.LOG_NAME, name);
					}

					if (name != null)
					{
						this.config.LoggerList.Add(new ConfigLogger(assembly, class_, level, name, format));
					}

					XmlElement[] array = GetXmlElementArray(xe, ConfigConst.SCHEMA);

					if (array.Length > 0)
					{
						// Each Schema child adds another logger for the same assembly; item and
						// log default to the previous values, while value resets to DEBUG.
						// Example: Type item A, value ERROR, log L, then Schema item B, then
						// Schema value INFO gives (A, ERROR, L), (B, DEBUG, L), (B, INFO, L).
						for (int i = 0; i < array.Length; i++)
						{
							class_ = GetString(array[i], ConfigConst.SCHEMA_ITEM, class_);
							level = GetString(array[i], ConfigConst.SCHEMA_VALUE, Level.DEBUG.GetName());
							name = GetString(array[i], ConfigConst.SCHEMA_LOG, name);

							if (name != null)
							{
								this.config.LoggerList.Add(new ConfigLogger(assembly, class_, level, name, format));
							}
						}
					}
				}
			}

			private string GetString(XmlElement xe, string name, string defaultValue)
			{
				// GetAttribute returns an empty string for a missing attribute, so missing and
				// empty both yield the default.
				string value = xe.GetAttribute(name);

				if (value != null && value.Length > 0)
				{
					return value;
				}
				else
				{
					return defaultValue;
				}
			}

			private int GetInt(XmlElement xe, string name, int defaultValue)
			{
				string value = xe.GetAttribute(name);

				if (value != null && value.Length > 0)
				{
					try
					{
						return XmlConvert.ToInt32(value);
					}
					catch { }
				}

				return defaultValue;
			}

			private bool GetBool(XmlElement xe, string name, bool defaultValue)
			{
				string value = xe.GetAttribute(name);

				if (value != null && value.Length > 0)
				{
					try
					{
						return XmlConvert.ToBoolean(value);
					}
					catch { }
				}

				return defaultValue;
			}

			private XmlElement[] GetXmlElementArray(XmlElement xe, string name)
			{
				// Unlike GetElementsByTagName this looks only at direct children, so Schema
				// elements must sit immediately inside their Type.
				ArrayList array = new ArrayList();

				IEnumerator enu = xe.ChildNodes.GetEnumerator();

				while (enu.MoveNext())
				{
					xe = enu.Current as XmlElement;

					if (xe != null && xe.Name.Equals(name))
					{
						array.Add(xe);
					}
				}

				return (XmlElement[])array.ToArray(typeof(XmlElement));
			}
		}

		private class ConfigWriter
		{
			private string fileName;

			public ConfigWriter(string fileName)
			{
				this.fileName = fileName;
			}

			/// <summary>
			/// Rebuilds the whole file from the Config and overwrites it; a null Config still
			/// yields the declaration and an empty root.
			/// </summary>
			public void SetConfig(Config config)
			{
				XmlDocument doc = new XmlDocument();
				doc.AppendChild(doc.CreateElement(ConfigConst.ROOT));

				if (config != null)
				{
					// Options are written only when a flag is true, since false is also the
					// reader's default.
					if (config.Options.AssemblyVersion || config.Options.FileVersion)
					{
						XmlElement xOptions = doc.CreateElement(ConfigConst.OPTIONS);
						xOptions.SetAttribute(ConfigConst.OPTIONS_ASSEMBLY_VERSION, XmlConvert.ToString(config.Options.AssemblyVersion));
						xOptions.SetAttribute(ConfigConst.OPTIONS_FILE_VERSION, XmlConvert.ToString(config.Options.FileVersion));
						doc.DocumentElement.AppendChild(xOptions);
					}

					for (int a = 0; a < config.AppenderList.Count; a++)
					{
						ConfigAppender appender = (ConfigAppender)config.AppenderList[a];

						if (appender.Name != null)
						{
							XmlElement xLog = doc.CreateElement(ConfigConst.LOG);
							xLog.SetAttribute(ConfigConst.LOG_NAME, appender.Name);

							// A file name takes precedence; a directory is written only with a
							// non-empty prefix or suffix, matching what the reader accepts.
							if (appender.FileName != null && appender.FileName.Length > 0)
							{
								xLog.SetAttribute(ConfigConst.LOG_FILE, appender.FileName);
							}
							else if (appender.DirectoryName != null && appender.DirectoryName.Length > 0)
							{
								if ((appender.DirectoryFilePrefix != null && appender.DirectoryFilePrefix.Length > 0)
									|| (appender.DirectoryFileSuffix != null && appender.DirectoryFileSuffix.Length > 0))
								{
									xLog.SetAttribute(ConfigConst.LOG_DIR, appender.DirectoryName);

									if (appender.DirectoryFilePrefix != null && appender.DirectoryFilePrefix.Length > 0)
									{
										xLog.SetAttribute(ConfigConst.LOG_PREFIX, appender.DirectoryFilePrefix);
									}

									if (appender.DirectoryFileSuffix != null && appender.DirectoryFileSuffix.Length > 0)
									{
										xLog.SetAttribute(ConfigConst.LOG_SUFFIX, appender.DirectoryFileSuffix);
									}
								}
							}

							xLog.SetAttribute(ConfigConst.LOG_APPEND, XmlConvert.ToString(appender.Append));
							xLog.SetAttribute(ConfigConst.LOG_FLUSH, XmlConvert.ToString(appender.AutoFlush));

							if (appender.FileFormat != null && appender.FileFormat.Length > 0)
							{
								xLog.SetAttribute(ConfigConst.LOG_FORMAT, appender.FileFormat);
							}

							// A negative BufferSize leaves the attribute out, so reading back
							// yields 8192.
							if (appender.BufferSize > -1)
							{
								xLog.SetAttribute(ConfigConst.LOG_BUFFER, appender.BufferSize.ToString());
							}

							doc.DocumentElement.AppendChild(xLog);
						}
					}

					for (int a = 0; a < config.LoggerList.Count; a++)
					{
						ConfigLogger logger = (ConfigLogger)config.LoggerList[a];

						if (logger.AppenderName != null)
						{
							// Builds an XPath such as CyraVex.Logger/Log[@name="main"] to find the
							// Log already written for this appender; a logger whose appender has
							// no Log is not written.
							StringBuilder path = new StringBuilder();
							path.Append(ConfigConst.ROOT);
							path.Append('/').Append(ConfigConst.LOG);
							path.Append("[@")
								.Append(ConfigConst.LOG_NAME)
								.Append("=\"")
								.Append(logger.AppenderName)
								.Append("\"]");

							if (doc.SelectSingleNode(path.ToString()) != null)
							{
								// Each logger becomes its own Type inside that Log, with no Schema
								// elements; FileFormat is not written because the reader takes it
								// from the enclosing Log.
								XmlElement xType = doc.CreateElement(ConfigConst.TYPE);
								xType.SetAttribute(ConfigConst.TYPE_NAME, logger.Assembly);

								if (logger.Class != null && logger.Class.Length > 0)
								{
									xType.SetAttribute(ConfigConst.TYPE_ITEM, logger.Class);
								}

								xType.SetAttribute(ConfigConst.TYPE_VALUE, logger.Level);
								xType.SetAttribute(ConfigConst.TYPE_LOG, logger.AppenderName);
								doc.SelectSingleNode(path.ToString()).AppendChild(xType);
							}
						}
					}
				}

				doc.InsertBefore(
					doc.CreateXmlDeclaration("1.0", "UTF-8", null),
					doc.DocumentElement);

				doc.Save(this.fileName);
			}
		}

		/// <summary>
		/// AppenderList holds ConfigAppender and LoggerList holds ConfigLogger items, which
		/// ConfigWriter casts to.
		/// </summary>
		[Serializable]
		public class Config
		{
			public ConfigOptions Options = new ConfigOptions();
			public ArrayList AppenderList = new ArrayList();
			public ArrayList LoggerList = new ArrayList();
		}

		[Serializable]
		public class ConfigOptions
		{
			public bool AssemblyVersion = false;
			public bool FileVersion = false;
		}

		[Serializable]
		public class ConfigAppender
		{
			public string Name;
			public string FileName;
			public string DirectoryName;
			public string DirectoryFilePrefix;
			public string DirectoryFileSuffix;
			public bool Append;
			public bool AutoFlush;
			public int BufferSize;
			public string FileFormat;

			public ConfigAppender(string name, string fileFormat, string fileName, bool append, bool autoFlush, int bufferSize)
			{
				this.Name = name;
				this.FileFormat = fileFormat;
				this.FileName = fileName;
				this.Append = append;
				this.AutoFlush = autoFlush;
				this.BufferSize = bufferSize;
			}

			public ConfigAppender(string name, string fileFormat, string dirName, string filePrefix, string fileSuffix, bool append, bool autoFlush, int bufferSize)
			{
				this.Name = name;
				this.FileFormat = fileFormat;
				this.DirectoryName = dirName;
				this.DirectoryFilePrefix = filePrefix;
				this.DirectoryFileSuffix = fileSuffix;
				this.Append = append;
				this.AutoFlush = autoFlush;
				this.BufferSize = bufferSize;
			}
		}

		[Serializable]
		public class ConfigLogger
		{
			public string AppenderName;
			public string Assembly;
			public string Class;
			/// <summary>
			/// Level name as written in the config, such as DEBUG, which DoType uses when the
			/// attribute is absent.
			/// </summary>
			public string Level;
			public string FileFormat;

			public ConfigLogger(string assembly, string class_, string level, string appenderName, string fileFormat)
			{
				this.Assembly = assembly;
				this.Class = class_;
				this.Level = level;
				this.AppenderName = appenderName;
				this.FileFormat = fileFormat;
			}
		}

		private const string CONFIG_FILE = "CyraVex.Log.conf";
		private const string FILE_SEPARATOR = "\\";
		/// <summary>
		/// Built by the static initializer, so the file is read once, the first time LoggerContext
		/// is touched.
		/// </summary>
		private static LoggerContext context = new LoggerContext();
		private Config config;

		private LoggerContext()
		{
			FileInfo file = GetConfigFile();

			if (file != null)
			{
				try
				{
					// Only XML parse errors are caught here, leaving config null.
					ConfigRead(file.FullName);
				}
				catch (XmlException) { }
			}
		}

		private void ConfigRead(string fileName)
		{
			ConfigReader reader = new ConfigReader(fileName);
			this.config = reader.GetConfig();
		}

		private FileInfo GetConfigFile()
		{
			return GetConfigFile(true);
		}

		/// <summary>
		/// With checkForFile true a candidate must exist; with false the first whose
		/// write-permission demand does not throw is chosen. The application base directory is
		/// tried before this assembly's directory, and null means neither qualified.
		/// </summary>
		private FileInfo GetConfigFile(bool checkForFile)
		{
			string fileName = GetConfigFileName(AppDomain.CurrentDomain.BaseDirectory);

			if (CheckConfigFile(fileName, checkForFile))
			{
				return new FileInfo(fileName);
			}

			fileName = GetConfigFileName(Path.GetDirectoryName(GetType().Assembly.Location));

			if (CheckConfigFile(fileName, checkForFile))
			{
				return new FileInfo(fileName);
			}

			return null;
		}

		private bool CheckConfigFile(string fileName, bool checkForFile)
		{
			if (checkForFile)
			{
				return System.IO.File.Exists(fileName);
			}
			else
			{
				try
				{
					new FileIOPermission(FileIOPermissionAccess.Write, fileName).Demand();
					return true;
				}
				catch { }
			}

			return false;
		}

		private string GetConfigFileName(string path)
		{
			string fileName = path;

			// "<dir>" and "<dir>\" both give "<dir>\CyraVex.Log.conf".
			if (!fileName.EndsWith(FILE_SEPARATOR))
			{
				fileName += FILE_SEPARATOR;
			}

			fileName += CONFIG_FILE;
			return fileName;
		}

		public static Config GetConfig()
		{
			return context.config;
		}

		public static void SetConfig(Config config)
		{
			// Saves to the file as well as applying.
			context.ConfigApply(config, true);
		}

		public static void SetConfig(Config config, bool apply)
		{
			context.ConfigApply(config, apply);
		}

		private void ConfigApply(Config config, bool apply)
		{
			FileInfo file = GetConfigFile(false);

			if (apply)
			{
				ConfigWrite(file.FullName, config);
			}

			// The file is written before the in-memory config is swapped, and Manager.ReLoad runs
			// last so anything it reads through GetConfig sees the new Config.
			this.config = config;
			Manager.ReLoad();
		}

		private void ConfigWrite(string fileName, Config config)
		{
			ConfigWriter writer = new ConfigWriter(fileName);
			writer.SetConfig(config);
		}
	}
}
