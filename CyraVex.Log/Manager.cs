/*
 * Builds and holds a table of Logger objects from the configuration returned by
 * LoggerContext.GetConfig, and serves lookups from it. ConfigBuilder first turns each named
 * appender into a FileWriter keyed by its lowercase name, then turns each logger entry into a
 * Logger keyed by lowercase assembly name, optionally joined to a class name with CACHE_SEPARATOR,
 * and attaches the matching writer. The single static Manager runs Load when the type is first
 * used, and ReLoad closes the cached loggers and rebuilds the table. GetLogger tries the class
 * key, then the assembly key, then the "*" key.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace CyraVex.Log
{
	/// <summary>Logger 管理器。</summary>
	internal class Manager
	{
		/// <summary>
		/// Created during type initialization; its constructor runs Load, so the table is filled
		/// before any GetLogger call.
		/// </summary>
		private static Manager manager = new Manager();
		/// <summary>
		/// Maps lowercase keys to Logger objects; each Load replaces the whole table.
		/// </summary>
		private Hashtable logCache;
		/// <summary>
		/// The literal is three backslash characters; PutLoggerToCache joins keys with the same
		/// separator, so lookups match stored keys.
		/// </summary>
		internal const string CACHE_SEPARATOR = "\\\\\\";

		private Manager() 
		{ 
			Load(); 
		}

		internal void Load()
		{
			// Null only on the first load; on a reload each previously cached logger is closed
			// before the table is replaced.
			if (logCache != null)
			{
				IEnumerator enumerator = logCache.Values.GetEnumerator();
				
				while (enumerator.MoveNext())
				{
					Logger logger = (Logger)enumerator.Current; 

					if (logger != null) 
					{
						logger.Close();
					}
				}
			}

			LoggerContext.Config context = LoggerContext.GetConfig();

			if (context != null)
			{
				ConfigBuilder builder = new ConfigBuilder(context);
				logCache = builder.GetLoggerCache();
			}
			else
			{
				// With no configuration the table is empty, so every lookup returns null.
				logCache = new Hashtable();
			}
		}

		internal static void ReLoad() 
		{ 
			manager.Load(); 
		}

		/// <summary>取得Logger物件。
		/// <para>* 若找不到對應的物件則回傳預設物件, 若仍找不到則回傳 null。</para>
		/// </summary>
		/// <param name="assemblyName">Assembly 名稱。</param>
		/// <param name="className">類別名稱。</param>
		/// <returns>找到對應的Logger物件則回傳該物件, 若找不到則回傳 null。</returns>
		public static Logger GetLogger(string assemblyName, string className)
		{
			// Level 1
			Logger logger = GetLogger(assemblyName + CACHE_SEPARATOR + className);

			// Level 2
			if (logger == null)
			{
				// Example: assemblyName "App", className "Main" tries "app" + separator + "main",
				// then "app", then "*".
				logger = GetLogger(assemblyName);
			}

			// Level 3
			if (logger == null)
			{
				logger = GetLogger(DEFAULT_LOG_KEY);
			}

			return logger;
		}

		private static Logger GetLogger(string name)
		{
			// Stored keys are lowercased too, so lookups ignore case.
			name = name.ToLower();
			return (Logger)manager.logCache[name];
		}

		/// <summary>
		/// Only found if a logger entry's Assembly is "*" and its Class is null.
		/// </summary>
		private const string DEFAULT_LOG_KEY = "*";

		private const string SPECIAL_PATH_BASE = "%BASE%";
		private const string SPECIAL_PATH_USER = "%USER%";
		private const string SPECIAL_PATH_APPLICATION = "%APPLICATION%";

		private class ConfigBuilder
		{
			private Hashtable logCache = new Hashtable();
			private Hashtable fileCache = new Hashtable();

			public ConfigBuilder(LoggerContext.Config config)
			{
				// Copies option values onto static Logger members before any writer or logger is
				// created.
				Logger.Assembly = config.Options.AssemblyVersion;
				Logger.File = config.Options.FileVersion;
				Build(config);
			}

			private void Build(LoggerContext.Config config)
			{
				// Appenders are processed first so logger entries can find their writers by name;
				// a file name takes precedence over a directory, and a directory needs a prefix or
				// a suffix.
				for (int i = 0; i<config.AppenderList.Count; i++)
				{
					LoggerContext.ConfigAppender config_appender = (LoggerContext.ConfigAppender)config.AppenderList[i];

					if (config_appender.Name != null)
					{
						if (config_appender.FileName != null)
						{
							PutWriterToCache(config_appender.Name.ToLower(),
								GetSpecialPath(config_appender.FileName),
								config_appender.FileFormat, 
								config_appender.Append,
								config_appender.AutoFlush,
								config_appender.BufferSize);
						}
						else if (config_appender.DirectoryName != null)
						{
							if (config_appender.DirectoryFilePrefix != null || config_appender.DirectoryFileSuffix != null)
							{
								PutWriterToCache(config_appender.Name.ToLower(),
									GetSpecialPath(config_appender.DirectoryName),
									config_appender.DirectoryFilePrefix,
									config_appender.DirectoryFileSuffix,
									config_appender.FileFormat,
									config_appender.Append,
									config_appender.AutoFlush,
									config_appender.BufferSize);
							}
						}
					}
				}

				// Entries without an appender name or an assembly are skipped.
				for (int i = 0; i<config.LoggerList.Count; i++)
				{
					LoggerContext.ConfigLogger config_logger = (LoggerContext.ConfigLogger)config.LoggerList[i];

					if (config_logger.AppenderName != null &&
						config_logger.Assembly != null)
					{
						PutLoggerToCache(config_logger.Assembly, 
							config_logger.Class, 
							config_logger.AppenderName.ToLower(), 
							config_logger.Level, 
							config_logger.FileFormat);
					}
				}
			}

			/// <summary>
			/// Replaces every occurrence of each placeholder; null or empty paths come back
			/// unchanged. Example: "%BASE%logs" becomes the application base directory followed by
			/// "logs".
			/// </summary>
			private string GetSpecialPath(string path)
			{
				if (!string.IsNullOrEmpty(path))
				{
					if (path.IndexOf(SPECIAL_PATH_BASE) != -1)
					{
						path = path.Replace(SPECIAL_PATH_BASE, GetSpecialBasePath());
					}
				
					if (path.IndexOf(SPECIAL_PATH_USER) != -1)
					{
						path = path.Replace(SPECIAL_PATH_USER, GetSpecialUserPath());
					}

					if (path.IndexOf(SPECIAL_PATH_APPLICATION) != -1)
					{
						path = path.Replace(SPECIAL_PATH_APPLICATION, GetSpecialApplicationPath());
					}
				}

				return path;
			}

			private string GetSpecialBasePath()
			{
				return AppDomain.CurrentDomain.BaseDirectory;
			}

			private string GetSpecialUserPath()
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			}

			/// <summary>
			/// Uses the entry assembly's folder, else the process main module's folder, else an
			/// empty string.
			/// </summary>
			private string GetSpecialApplicationPath()
			{
				Assembly assembly = Assembly.GetEntryAssembly();
				if (assembly != null)
				{
					return Path.GetDirectoryName(assembly.Location);
				}

				Process current = Process.GetCurrentProcess();
				if (current != null && current.MainModule!= null)
				{
					return Path.GetDirectoryName(current.MainModule.FileName);
				}

				// none
				return string.Empty;				
			}

			private void PutWriterToCache(string name, string fileName, string fileFormat, 
				bool append, bool autoFlush, int bufferSize)
			{			
				name = name.ToLower();
				
				// The first appender with a given name wins; later duplicates are ignored. A
				// constructor exception leaves the name uncached, so loggers naming it get no
				// writer.
				if (fileCache[name] == null)
				{
					FileWriter fileWrite = null;

					try
					{
						fileWrite = new FileWriter(fileName, fileFormat, append, autoFlush, bufferSize);
					}
					catch (Exception)
					{
					}

					if (fileWrite != null)
					{						
						fileCache.Add(name, fileWrite);
					}					
				}
			}

			private void PutWriterToCache(string name, string dirName, string filePrefix, string fileSuffix, 
				string fileFormat, bool append, bool autoFlush, int bufferSize)
			{
				name = name.ToLower();

				if (fileCache[name] == null)
				{
					FileWriter fileWrite = null;

					try
					{
						fileWrite = new FileWriter(dirName, filePrefix, fileSuffix, fileFormat, append, autoFlush, bufferSize);
					}
					catch (Exception)
					{
					}

					if (fileWrite != null)
					{						
						fileCache.Add(name, fileWrite);
					}					
				}
			}

			private void PutLoggerToCache(string name, string item, string log, string value, 
				string fileFormat)
			{
				// An unknown appender name yields null and the entry is dropped.
				Writer writer = (Writer)fileCache[log];

				if (writer != null)
				{
					string key = name;
					// Example: Assembly "App", Class "Main" gives "app" + separator + "main"; with
					// no Class the key is just "app".
					if (item != null) key += CACHE_SEPARATOR + item;
					key = key.ToLower();

					// Put~	
					Logger logger = (Logger)logCache[key];

					// Several entries with the same key accumulate formats and writers on one
					// Logger.
					if (logger == null)
					{						
						logger = new Logger(key);
						logCache.Add(key, logger);
					}

					logger.AddFileFormat(fileFormat);
					logger.AddWriter(writer, Level.ToLevel(value, Level.DEBUG));
				}
			}

			public Hashtable GetLoggerCache()
			{
				// Returned to Manager.Load, which uses it as logCache.
				return logCache;
			}
		}
	}
}
