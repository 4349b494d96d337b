/*
 * Defines the common base for external data readers. CreateDbLayer picks a concrete layer from an
 * ExternalSource's type and binds the source to it. Callers then obtain a DbDataReader through
 * GetData and release it with Close. Errors go through SendMessage, which notifies the owning
 * space hierarchy and also raises the ErrorMessage event. TokenizeValues turns a macro's evaluated
 * value into a comma-separated text that layers can embed in query text, and TokenizeValue formats
 * each item.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text;
using System.Data.Common;
using System.Data.Odbc;
using System.Collections;

namespace CyraVex.Document.Template.ExternalDataSpace
{
	public abstract class ExternalAbstractDBLayer
	{
		public delegate void ErrorMessageDelegate(object sender, object source, String reason, String description);
		public event ErrorMessageDelegate ErrorMessage;

		/// <summary>
		/// Assigned by CreateDbLayer after construction, so it is still null inside a layer's
		/// constructor.
		/// </summary>
		protected ExternalSource source;

		public abstract DbDataReader GetData(CommandBehavior state);

		#region Error handler

		/// <summary>
		/// Reports to the source's grandparent only when both parent levels exist, and records the
		/// description as the source's error. It then raises ErrorMessage. With no source, only the
		/// event fires.
		/// </summary>
		protected void SendMessage(String reason, String description)
		{
			if (source != null)
			{
				ExternalSpace parent = source.Parent;
				if (parent != null && parent.Parent != null)
					parent.Parent.SendMessage(-4, source.Id, 0, parent.Name, reason, description);
				source.SourceError = description;
			}
			if (ErrorMessage != null)
				ErrorMessage(this, source, reason, description);
		}

		#endregion Error handler

		#region Static API

		/// <summary>
		/// Returns null for an unrecognised type or when the class looked up by reflection is
		/// absent. A DataBase source whose connection string starts with "Data" (ordinal,
		/// case-sensitive) gets the Oracle layer; any other DataBase source gets the SQL layer.
		/// </summary>
		public static ExternalAbstractDBLayer CreateDbLayer(ExternalSource source)
		{
			ExternalAbstractDBLayer shell = null;
			try
			{
				switch (source.Type)
				{
					case ExternalSource.SourceType.Path:
						shell = new ExternalFileLayer();
						break;
					case ExternalSource.SourceType.DataBase:
						if (!String.IsNullOrEmpty(source.SourceConnection) && source.SourceConnection.StartsWith("Data", StringComparison.Ordinal))
							shell = new ExternalOracleLayer();
						else
							shell = new ExternalSQLLayer();
						break;
					case ExternalSource.SourceType.ODBC:
						shell = new ExternalODBCLayer();
						break;
					case ExternalSource.SourceType.OLEDB:
						shell = new ExternalOLEDBLayer();
						break;
					case ExternalSource.SourceType.Internal:
						shell = new ExternalInnerLayer();
						break;
					default:
						if (source.Type == ExternalSource.SourceType.Excel || source.Type == ExternalSource.SourceType.WebService || source.Type == ExternalSource.SourceType.SAP)
						{
							Assembly assembly = Assembly.GetExecutingAssembly() /* CyraVex.External.DB is built into this assembly */;
							if (assembly != null)
							{
								string className = "CyraVex.External.DB.Excel";
								if (source.Type == ExternalSource.SourceType.WebService)
									className = "CyraVex.External.DB.WebService";
								if (source.Type == ExternalSource.SourceType.SAP)
									className = "CyraVex.External.DB.SAPReader";
								Type type = assembly.GetType(className);
								if (type != null)
									shell = Activator.CreateInstance(type) as ExternalAbstractDBLayer;
							}
						}
						break;
				}
			}
			catch (Exception e)
			{
				// If a constructor threw, shell is still null here, so that exception is dropped
				// without a message.
				if (shell != null)
					shell.SendMessage(e.Source, e.Message);
			}
			if (shell != null)
				shell.source = source;
			return shell;
		}


		#endregion Static API


		public virtual bool Close() { return false; }

		/// <summary>
		/// Evaluates the macro only when it has no evaluated value yet. For example, a list holding
		/// 1, 2.5 and "x" yields "1,2.5,x". An empty enumerable falls through to the last line,
		/// which returns Value when ReferenceColumn is positive and an empty string otherwise.
		/// </summary>
		public virtual String TokenizeValues(ExternalMacro macro)
		{
			if (macro.EvaluatedValue == null)
				macro.Evaluate(null);
			if (macro.EvaluatedValue is String)
				return (String)macro.EvaluatedValue;

			IEnumerable enumerable = macro.EvaluatedValue as IEnumerable;
			if (enumerable != null)
			{
				StringBuilder sb = new StringBuilder();
				Int32 counter = 0;
				foreach (Object obj in (IEnumerable)macro.EvaluatedValue)
				{
					if (counter++ > 0)
						sb.Append(',');
					TokenizeValue(sb, obj);
				}
				if (counter > 0)
					return sb.ToString();
			}
			return macro.ReferenceColumn <= 0 ? String.Empty : macro.Value;
		}

		public virtual void TokenizeValue(StringBuilder sb, Object value)
		{
			if (value is String)
				sb.Append(value);
			else if (value is DateTime)
			{
				DateTime date = (DateTime)value;
				sb.Append(date.ToString("yyyy-MM-dd HH:mm:ss.fff"));
			}
			else
				sb.Append(Convert.ToDouble(value).ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
		}
	}
}
