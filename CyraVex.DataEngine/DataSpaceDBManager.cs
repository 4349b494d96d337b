/*
 * Loads a DataSpace from a relational database and writes measure columns back to it, leaving the
 * provider-specific SQL to subclasses through the abstract reader, command and bulk members.
 * LoadFromDB runs a fixed chain: open commands, resolve versions, map group names to dimension and
 * group numbers, read variable descriptors and dictionaries, fill dimension rows, attributes and
 * hierarchies, optionally preload measure rows, then fetch value columns per date period. SaveToDB
 * reuses the metadata steps, then groups compatible columns per measure, stages them in a
 * temporary bulk table in packages, and runs delete or update followed by insert. The groupIds,
 * groupRelation, levelRedirection and dbParentChild caches, progressArgs and the preload arrays
 * are shared between steps. Finalizer runs in the finally block of both LoadFromDB and SaveToDB.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Globalization;
using CyraVex.Types.Data;
using CyraVex.Types.Time;

namespace CyraVex.DataEngine
{
	/// <summary>
	/// Abstract class for data exchange between DataSpace and external data base
	/// </summary>
	public abstract class DataSpaceDBManager : IDisposable
	{
		#region constants, fields, properties

		/// <summary>
		/// Data base provider, used while instantioning DataSpaceDBManager class
		/// </summary>
		public enum DataSpaceProviders { MSSQLServer, Oracle, Offline };
		
		/// <summary>
		/// Bits of OperationStatus parameter in OperationError, if the callback function 
		/// should pop up information about the problem
		/// </summary>
		public enum OperationStatus { DataBaseError = 0x01, ApplicationError = 0x02, ApplicationMessage = 0x04 };
		
		/// <summary>
		/// OperationError is fired when the library Managaer catches some problems with pushed data
		/// </summary>
		/// <param name="sender">Calleer object</param>
		/// <param name="status">Severe of the message as set of OperationStatus bits</param>
		/// <param name="message">Message text</param>
		/// <param name="errorObject">In special cases, this object might be an exception</param>
		public delegate void OperationErrorDelegate(Object sender, OperationStatus status, 
			string message, object errorObject);

		/// <summary>
		/// Notifies client before the measures are loaded
		/// </summary>
		/// <param name="sender">Data space being loaded</param>
		/// <param name="basePoints">Array of base dates</param>
		public delegate void ExpandMeasureSpaceDelegate(DataSpace sender, DatePoint[] basePoints);

		/// <summary>
		/// Length of scratch arrays indexed by dimension number or by row count of a variable's
		/// dimension list, so dimension numbers and per-variable dimension rows must stay below 64
		/// or the index writes throw.
		/// </summary>
		private const int DIMENSION_MAX = 64;
		/// <summary>
		/// Group ids 0 to 6 belong to the time dimension (dimension 0). SelectGroups registers them
		/// under the names "Date", "Month" and so on, and FillDimensions and FillHierarchy switch
		/// on them to build rows in code instead of reading them from the database.
		/// </summary>
		private const int RESERVED_GROUP_DATEPOINT = 0;
		private const int RESERVED_GROUP_MONTH = 1;
		private const int RESERVED_GROUP_QUARTER = 2;
		private const int RESERVED_GROUP_YEAR = 3;
		private const int RESERVED_GROUP_WEEKDAY = 4;
		private const int RESERVED_GROUP_WEEK = 5;
		private const int RESERVED_GROUP_WEEKYEAR = 6;
		/// <summary>
		/// Indexed by the language field (0 to 3). Slot 0 is empty so the default language adds no
		/// suffix to view names in SaveMeasure; the Language getter strips the leading underscore
		/// from the other slots.
		/// </summary>
		internal string[] LanguageSuffix = new string[] { "", "_pl", "_de", "_en" };

		/// <summary>
		/// Audit user column name
		/// </summary>
		internal const string AUDIT_USER_COLUMN = "UPD_AUDIT_USER";
		/// <summary>
		/// Audit data column name
		/// </summary>
		internal const string AUDIT_DATE_COLUMN = "UPD_AUDIT_DATE";
		/// <summary>
		/// Flag represents auditing of saved user
		/// </summary>
		internal const int AUDIT_USER_FLAG = 1;
		/// <summary>
		/// Flag represents auditing of save date
		/// </summary>
		internal const int AUDIT_DATE_FLAG = 2;

		/// <summary>
		/// Rows per bulk package in FulFilData. A measure with 120,000 rows is staged in packages
		/// ending at row 50,000, 100,000 and 120,000, each one bulk copied before the next is
		/// built.
		/// </summary>
		private const int BULK_PACKAGE = 50000;

		/// <summary>
		/// Operation status filter
		/// </summary>
		internal OperationStatus operationFilter = OperationStatus.ApplicationError | OperationStatus.DataBaseError;

		/// <summary>
		/// Severity of the message
		/// </summary>
		internal Int32 severity = 10;

		/// <summary>
		/// Operation status filter
		/// </summary>
		public OperationStatus OperationFilter
		{
			// Write-only; replaces the whole filter, so callers must combine the bits they want.
			set { operationFilter = value; }
		}
		private string token;

		/// <summary>
		/// Severe of the message
		/// </summary>
		public int Severity
		{
			get { return severity; }
			set { severity = value; }
		}
		
		/// <summary>
		/// Token represented by string
		/// </summary>
		/// <remarks>
		/// In a pair this 2 settings affect operationFilter as OperationStatus.DataError + OperationStatus.ApplicationError when applied.
		/// </remarks>
		public string Token
		{
			// Reading Token resets the filter to ApplicationError plus DataBaseError, dropping an
			// ApplicationMessage bit set earlier through OperationFilter.
			get 
			{ 
				operationFilter = OperationStatus.ApplicationError | OperationStatus.DataBaseError;  //for ease of exception while developing
				return token;
			}
			set { token = value; }
		}

		/// <summary>
		/// Event fired while any message from server has been reached
		/// </summary>
		public OperationErrorDelegate OperationError;

		/// <summary>
		/// Language of column values
		/// </summary>
		public string Language
		{
			// Language 0 yields an empty string; 1 to 3 yield the suffix without its underscore,
			// e.g. language 2 gives "de".
			get 
			{
				if (language == 0)
					return string.Empty;
				else
					return LanguageSuffix[language].Substring(1);
			}
			set 
			{
				// Matching is case-insensitive through ToLower; any other text, including an empty
				// string, selects language 0. A null value throws from ToLower.
				switch( value.ToLower() )
				{
					case "pl": language = 1; break;
					case "de": language = 2; break;
					case "en": language = 3; break;
					default: language = 0; break;
				}
			}
		}
		/// <summary>
		/// Local data space
		/// </summary>
		public DataSpace DataSpace { get { return dataSpace; } }

		/// <summary>
		/// The local DataSpace that every load and save step reads and fills.
		/// </summary>
		private DataSpace dataSpace;
		/// <summary>
		/// Created anew by LoadFromDB and SaveToDB. The fill methods read its Cancel flag without a
		/// null check, so they must run only after one of those has created it.
		/// </summary>
		private ProgressArgs progressArgs;

		/// <summary>
		/// Actual user id for audit operations while UPD_AUDIT_USER is mapped
		/// </summary>
		public int AuditUser
		{
			get { return auditUser; }
			set { auditUser = value; }
		}
		private int auditUser;

		/// <summary>
		/// Set from AuditDateStr at the start of each SaveToDB, so one save run works with one
		/// timestamp string.
		/// </summary>
		internal string auditDate;

		/// <summary>
		/// Parent-child relation descriptors keyed by relation name; loaded on first use by
		/// SetParentChildRelation and kept for the lifetime of the manager.
		/// </summary>
		private Dictionary<string, ParentChildDescriptor> dbParentChild;

		/// <summary>
		/// Pairs a dimension number with a group id; groupIds maps group names to these.
		/// </summary>
		private class GroupDescriptor
		{
			internal GroupDescriptor(int dimension, int groupId) { Dimension = dimension; GroupId = groupId; }
			internal int Dimension;
			internal int GroupId;
		}
		/// <summary>
		/// Group name cache. SelectGroups fills it only while it is empty; it is cleared at the end
		/// of a successful load or save and when an unknown group is met, so the next run reads
		/// group names again.
		/// </summary>
		private Dictionary<string, GroupDescriptor> groupIds = new Dictionary<string, GroupDescriptor>();
		/// <summary>
		/// Relation keys of the form "a_b" built from two group ids. Kept sorted so BinarySearch
		/// works; lookups in SetFinalSettings and CheckRelationBetweenGroups build keys in the same
		/// format and try both orders to tell direction.
		/// </summary>
		private List<string> groupRelation = new List<string>();

		/// <summary>
		/// Packed redirections: the key is dimension + (group &lt;&lt; 8) and the value is target
		/// dimension + (target group &lt;&lt; 8). Loaded lazily by GetRedirection.
		/// </summary>
		private Dictionary<int, int> levelRedirection;

		/// <summary>
		/// Creates an instance for specified database provider manager
		/// </summary>
		/// <param name="dataSpace">Local dataspace</param>
		/// <param name="provider">Database kind</param>
		/// <returns></returns>
		public static DataSpaceDBManager CreateInstance(DataSpace dataSpace, DataSpaceProviders provider)
		{
			// Only the two database providers produce a manager; Offline and any other value
			// return null, so callers must check the result.
			switch (provider)
			{
				case DataSpaceProviders.MSSQLServer: return new DataSpaceSQL(dataSpace);
				case DataSpaceProviders.Oracle: return new DataSpaceOracle(dataSpace);
				default: return null;
			}
		}
		
		/// <summary>
		/// Internal, so only subclasses in this assembly, such as the SQL Server and Oracle ones,
		/// can be constructed.
		/// </summary>
		internal DataSpaceDBManager(DataSpace dataSpace)
		{
			this.dataSpace = dataSpace;
		}

		/// <summary>
		/// 0 is the default language, 1 to 3 select the Polish, German and English suffixes.
		/// SaveMeasure also uses it as a bit position in a variable's LanguageAttrib via 1 &lt;&lt;
		/// (language - 1).
		/// </summary>
		internal int language;
		#endregion

		#region load section
		#region fill data for dimension
		/// <summary>
		/// Language 1 picks pl-PL, 2 picks de-DE, 3 falls through to en-GB, and 0 uses the current
		/// UI culture. Used for month and weekday names of generated time rows.
		/// </summary>
		private DateTimeFormatInfo GetDateFormat()
		{
			string defaultName = "en-gb";
			switch( language )
			{
				case 1 : defaultName = "pl-pl"; break;
				case 2 : defaultName = "de-de"; break;
			}
			CultureInfo ci = language == 0 ? CultureInfo.CurrentUICulture : new CultureInfo(defaultName);
			return ci.DateTimeFormat;
		}
		
		/// <summary>
		/// Three passes over the dimensions. First every dimension without a TableSource gets a
		/// default one; then each dimension is filled, the time dimension from code and the others
		/// from a GetDimension reader, with progress reported and cancellation honoured; last, Year
		/// and WeekYear rows missing for the base dates of a "Date" dimension are added. Returns
		/// false on cancel or when a Date group has no base dates.
		/// </summary>
		private bool FillDimensions()
		{
			DateTimeFormatInfo df = null;
			for (int d = 0; d < dataSpace.LoadedDimensions; d++)
			{
				DimensionSpace space = dataSpace.Dimensions[d];
				// The default source is passed verbatim to GetDimension: dimension 0 gets "Time",
				// while dimension 2 in group 7 gets "Object2 WHERE GroupId=7".
				if (space.TableSource == null || space.TableSource.Length == 0)
				{
					if (space.Dimension == 0)
						space.TableSource = "Time";
					else
						space.TableSource = "Object" + space.Dimension + " WHERE GroupId=" + space.GroupID;
				}
			}
			for (int d = 0; d < dataSpace.LoadedDimensions; d++)
			{
				DimensionSpace space = dataSpace.Dimensions[d];
				// The progress callback may set Cancel; it is checked right after, so the current
				// dimension is not filled once cancel is requested. The check also runs when no
				// callback is attached.
				if (Progress != null)
				{
					progressArgs.CurrentSpace = space;
					Progress(this, progressArgs);
					progressArgs.Update();
				}
				if (progressArgs.Cancel) return false;
				if (space.Dimension == 0)  // filling the system count in advance
				{
					switch (space.GroupID)
					{
						// Group -1 is the "(UNDEFINED)" entry registered in SelectGroups.
						case -1:  //system count
							space.ReallocateStructure();
							break;
						case RESERVED_GROUP_DATEPOINT:
							// One row per base date, keyed by its Date value with its text as
							// name. Without base dates the whole load stops with false.
							if (space.SourceBaseDates != null)
							{
								for (int i = 0; i < space.SourceBaseDates.Count; i++)
									space.AddRow(space.SourceBaseDates[i].Date, space.SourceBaseDates[i].ToString());
							}
							else return false;
							break;
						// Twelve rows keyed 1 to 12 with month names from the language culture.
						case RESERVED_GROUP_MONTH:
							if (df == null) df = GetDateFormat();
							for (int i = 1; i <= 12; i++)
								space.AddRow(i, df.GetMonthName(i));
							break;
						case RESERVED_GROUP_QUARTER:
							for (int i = 1; i <= 4; i++)
								space.AddRow(i, i.ToString()); ;
							break;
						// Keys 1 to 7 start at Monday regardless of the culture's first day of the
						// week; FillHierarchy looks these keys up through DatePoint.WeekDay.
						case RESERVED_GROUP_WEEKDAY:
							if (df == null) df = GetDateFormat();
							space.AddRow(1, df.GetDayName(DayOfWeek.Monday));
							space.AddRow(2, df.GetDayName(DayOfWeek.Tuesday));
							space.AddRow(3, df.GetDayName(DayOfWeek.Wednesday));
							space.AddRow(4, df.GetDayName(DayOfWeek.Thursday));
							space.AddRow(5, df.GetDayName(DayOfWeek.Friday));
							space.AddRow(6, df.GetDayName(DayOfWeek.Saturday));
							space.AddRow(7, df.GetDayName(DayOfWeek.Sunday));
							break;
						// Fifty-three rows with zero-padded names, so key 7 is named "07".
						case RESERVED_GROUP_WEEK:
							for (int i = 1; i <= 53; i++)
								space.AddRow(i, i.ToString("00"));
							break;
						// Year, WeekYear and any other time group start without rows; the third
						// pass adds Year and WeekYear rows derived from the base dates.
						default:  //other constant counts //year, weekyear
							space.ReallocateStructure();
							break;
					}
				}
				else
				{
					//Basic dimension needs full serialization of counts
					DbDataReader r = null;
					try
					{
						r = GetDimension(space.TableSource, space.Dimension);
						// Reader columns are read as int, string, string, byte in that order,
						// matching the four arguments of AddRow.
						if (r.HasRows)
						{
							while (r.Read())
							{
								space.AddRow(r.GetInt32(0), r.GetString(1), r.GetString(2), r.GetByte(3));
							}
						}
						else
						{
							if (space.LoadedRows == 0) //when dimension counts are empty, Measurespace must have minimum one row
								space.ReallocateStructure();
						}
					}
					finally
					{
						// Closed in finally so that an exception raised by AddRow or the reader
						// still releases it.
						if (r != null) r.Close();
					}
				}

				// The index and column sizes are rebuilt only after all rows are in, so attribute
				// and hierarchy fills can later index columns by row position.
				space.CreateIndexForIDs();
				for (int ci = 0; ci < space.LoadedColumns; ci++)//Realloc columns in loaded dimensions
					space.Columns[ci].Realloc(space.LoadedRows);

			}

			//Checking and filling missing rows for Year and Weekyear in Date dimension
			for (int d = 0; d < dataSpace.LoadedDimensions; d++)
			{
				DimensionSpace space = dataSpace.Dimensions[d];
				// Only dimensions named "Date" drive this pass; their columns that reference a
				// Year or WeekYear dimension get the years covered by the base dates.
				if (space.GroupIdStr == "Date")
				{
					for (int ci = 0; ci < space.LoadedColumns; ci++)
					{
						DimensionSpace refspace = space.Columns[ci].ReferenceSpace as DimensionSpace;
						if (refspace != null)
						{
							if (refspace.GroupID == RESERVED_GROUP_YEAR || refspace.GroupID == RESERVED_GROUP_WEEKYEAR)
							{
								for (int j = 0; j < space.SourceBaseDates.Count; j++)
								{
									int val = (refspace.GroupID == RESERVED_GROUP_YEAR) ?
											space.SourceBaseDates[j].Year : space.SourceBaseDates[j].WeekYear;
									// The search starts at slot 1, so slot 0 is never matched, and
									// a year already present is not added again. Base dates spread
									// over two calendar years add exactly two Year rows.
									if (refspace.ID == null || Array.IndexOf(refspace.ID, val, 1) < 0)
										refspace.AddRow(val, val.ToString());
								}
								// Sorting by name moves rows, so the index is rebuilt after
								// SortByName.
								refspace.CreateIndexForIDs();
								refspace.SortByName();
								refspace.CreateIndexForIDs();
							}
						}
					}
				}
			}
			return true;
		}
		#endregion

		#region group section
		/// <summary>
		/// Works only while the cache is empty. Eight built-in names for dimension 0 are registered
		/// first, then database groups read from GetGroups as dimension, group id and name; a
		/// duplicate name makes Dictionary.Add throw. Each dimension then takes its dimension
		/// number and group id from its GroupIdStr. When the cache is already filled, dimensions
		/// are not resolved again.
		/// </summary>
		private bool SelectGroups()
		{
			if (groupIds.Count == 0)
			{
				groupIds.Add("(UNDEFINED)", new GroupDescriptor(0, -1));
				groupIds.Add("Date", new GroupDescriptor(0, RESERVED_GROUP_DATEPOINT));
				groupIds.Add("Month", new GroupDescriptor(0, RESERVED_GROUP_MONTH));
				groupIds.Add("Quarter", new GroupDescriptor(0, RESERVED_GROUP_QUARTER));
				groupIds.Add("Year", new GroupDescriptor(0, RESERVED_GROUP_YEAR));
				groupIds.Add("WeekDay", new GroupDescriptor(0, RESERVED_GROUP_WEEKDAY));
				groupIds.Add("Week", new GroupDescriptor(0, RESERVED_GROUP_WEEK));
				groupIds.Add("WeekYear", new GroupDescriptor(0, RESERVED_GROUP_WEEKYEAR));

				DbDataReader r = null;
				try
				{
					r = GetGroups();
					while (r.Read())
						groupIds.Add(r.GetString(2), new GroupDescriptor(r.GetInt32(0), r.GetInt32(1)));
				}
				finally
				{
					if (r != null)
						r.Close();
				}
				GroupDescriptor gd;
				for (int d = 0; d < dataSpace.LoadedDimensions; d++)
				{
					DimensionSpace space = dataSpace.Dimensions[d];
					if (groupIds.TryGetValue(space.GroupIdStr, out gd))
					{
						space.Dimension = gd.Dimension;
						space.GroupID = gd.GroupId;
					}
					else
					{
						// A dimension with GroupID -2 keeps the Dimension and GroupID it already
						// holds. Any other unknown name clears the cache and aborts the load or
						// save.
						if (space.GroupID != -2)  //Not direct given
						{
							if (OperationError != null && (operationFilter & OperationStatus.ApplicationError) != 0)
								OperationError(this, OperationStatus.ApplicationError, "Group '" + space.GroupIdStr + "' is unknown", null);
							this.groupIds.Clear();
							return false;
						}
					}
				}
			}
			return true;
		}
		#endregion

		#region version section
		/// <summary>
		/// Replaces each version's map string by the numeric version that GetVersion returns.
		/// </summary>
		private void TakeVersions()
		{
			foreach (VersionDescriptor vs in dataSpace.Versions)
				vs.Version = GetVersion(vs.VersionMap);
		}
		#endregion

		#region parent-child hierachy
		/// <summary>
		/// For each column flagged as parent-child, reads child and parent keys from
		/// GetParentChildHierarchy and stores the parent's row position in the column's integerData
		/// at the child's row position. A tree is rebuilt afterwards only for the column the
		/// dimension is ordered by.
		/// </summary>
		private void FillParentChildHierarchy()
		{
			for (int d = 0; d < dataSpace.LoadedDimensions; d++)
			{
				DimensionSpace space = dataSpace.Dimensions[d];
				for (int j = 0; j < space.LoadedColumns; j++)
				{
					ColumnBase cb = space.Columns[j];
					if((cb.Type & ColumnBase.ColumnType.parentchildFlag) == ColumnBase.ColumnType.parentchildFlag)
					{
						DbDataReader r = null;
						try
						{
							r = GetParentChildHierarchy(space, cb.ReferenceName);
							if (!r.HasRows && OperationError != null && (operationFilter & OperationStatus.ApplicationMessage) != 0)
								OperationError(this, OperationStatus.ApplicationMessage, "Hierarchy " + cb.ReferenceName + " is incomplete", null);
							// Holds the last child key that received a parent; further reader rows
							// for the same child that follow directly are skipped, so the first
							// resolvable parent wins.
							int prevParent = -1;
							while (r.Read())
							{
								int child = r.GetInt32(0);
								if (child != prevParent)
								{
									int childBM = space.FindIdByIndex(child);
									// Positions of 0 or below are treated as not found; neither
									// the child nor the parent is then written.
									if (childBM > 0)
									{
										int parent = space.FindIdByIndex(r.GetInt32(1));
										if (parent > 0)
										{
											cb.integerData[childBM] = parent;
											prevParent = child;
										}
									}
								}
							}
						}
						finally
						{
							if (r != null)
								r.Close();
						}
						// Tree reconstruction runs only when the dimension's OrderBy names this
						// column; failure is reported as an application error.
						if (space.OrderBy == cb.Name)
						{
							if (!space.ReconstructParentChildTree(cb) && OperationError != null && (operationFilter & OperationStatus.ApplicationError) != 0)
								OperationError(this, OperationStatus.ApplicationError, "Cant reconstruct tree for hierarchy parent-child " + cb.ReferenceName , null);
						}
					}
				}
			}
		}

		#endregion

		#region default simple hierarchy
		/// <summary>
		/// For every column that references another dimension, fills integerData per row with the
		/// row position in the referenced dimension. Time dimension rows are mapped in code through
		/// DatePoint parts; other dimensions take child and parent keys from GetHierarchy.
		/// </summary>
		private void FillHierarchy()
		{
			for (int d = 0; d < dataSpace.LoadedDimensions; d++)
			{
				DimensionSpace space = dataSpace.Dimensions[d];
				for (int j = 0; j < space.LoadedColumns; j++)
				{
					ColumnBase cb = space.Columns[j];
					if ((space.Columns[j].Type & ColumnBase.ColumnType.mask_Reference) == ColumnBase.ColumnType.reference_Dimension)
					{
						DimensionSpace space2 = space.Columns[j].ReferenceSpace as DimensionSpace;
						if (space.Dimension == 0)
						{
							// One DatePoint is reused for every row by assigning its Date. Row 0
							// is skipped, so the first filled row is 1; a date in March looks up
							// key 3 in a Month dimension.
							DatePoint dp = new DatePoint();
							int sb = 0;
							for (int i = 1; i < space.LoadedRows; i++)
							{
								dp.Date = space.ID[i];
								switch (space2.GroupID)
								{
									case RESERVED_GROUP_MONTH:
										sb = space2.FindIdByIndex(dp.Month);
										break;
									case RESERVED_GROUP_QUARTER:
										sb = space2.FindIdByIndex(dp.Quarter);
										break;
									case RESERVED_GROUP_YEAR:
										sb = space2.FindIdByIndex(dp.Year);
										break;
									case RESERVED_GROUP_WEEKDAY:
										sb = space2.FindIdByIndex(dp.WeekDay);
										break;
									case RESERVED_GROUP_WEEK:
										sb = space2.FindIdByIndex(dp.WeekNumber);
										break;
									case RESERVED_GROUP_WEEKYEAR:
										sb = space2.FindIdByIndex(dp.WeekYear);
										break;
								}
								cb.integerData[i] = sb;
							}
						}
						else
						{
							DbDataReader r = null;
							try
							{
								r = GetHierarchy(space.Dimension, space.GroupID, space2.GroupID);

								if (!r.HasRows && OperationError != null && (operationFilter & OperationStatus.ApplicationError) != 0)
									OperationError(this, OperationStatus.ApplicationError, "Hierarchy between " + space.GroupIdStr + " and " + space2.GroupIdStr + " is incomplete", null);

								// Reader rows whose child key has no row position of 1 or more are
								// ignored.
								while (r.Read())
								{
									int sb = space.FindIdByIndex(r.GetInt32(0));
									if (sb > 0)
										cb.integerData[sb] = space2.FindIdByIndex(r.GetInt32(1));
								}
							}
							finally
							{
								if (r != null)
									r.Close();
							}
						}
					}
				}
			}
		}
		#endregion

		#region variable section

		/// <summary>
		/// Batches columns that can be fetched by one query. The starting column is marked sent,
		/// then each later column that is ready, has no formula, and shares variable id, version,
		/// field condition, direct-object SQL, load stage and similarity is appended and marked
		/// sent, so the outer loops skip it. The list order is the order of value columns in the
		/// reader.
		/// </summary>
		internal static List<ColumnBase> CollectColumnsForLoad(MeasureSpace measure, int columnIndex)
		{
			var result = new List<ColumnBase>();
			ColumnBase column = measure.Columns[columnIndex];
			result.Add(column);
			column.Variable.Status = VariableDescriptor.VariableDescryptorStatus.variableIsSent;
			for (int i = columnIndex + 1; i < measure.LoadedColumns; i++)
			{
				var cb = measure.Columns[i];
				var vd = cb.Variable;
				if (cb.Formula == null && (vd != null) && (vd.Status == VariableDescriptor.VariableDescryptorStatus.variableIsReady) &&
					(vd.VariableId == column.Variable.VariableId) &&
					(vd.Version == column.Variable.Version) &&
					(vd.FieldCondition == column.Variable.FieldCondition) &&
					(vd.SQLForDirectObjects == column.Variable.SQLForDirectObjects) &&
					(cb.LoadOnFirstStage == column.LoadOnFirstStage) &&
					column.Variable.VariableIsSimilar(cb.Variable)
					)
				{
 					result.Add(cb);
					cb.Variable.Status = VariableDescriptor.VariableDescryptorStatus.variableIsSent;
				}
			}
			return result;
		}

		/// <summary>
		/// Assumes the last list.Count rows of the schema table describe the batched columns in
		/// list order. With three key columns and two values the schema has five rows and reading
		/// starts at row 3. Without ColumnSize or AllowDBNull nothing is set.
		/// </summary>
		private static void FillVariableInfo(List<ColumnBase> list, DataTable schema)
		{
			if (schema == null)
				return;
			DataColumn cl1 = schema.Columns["ColumnSize"];
			DataColumn cl2 = schema.Columns["AllowDBNull"];
			if (cl1 != null && cl2 != null)
			{
				int sizeRow = cl1.Ordinal;
				int nullRow = cl2.Ordinal;
				int rowPos = schema.Rows.Count - list.Count;
				foreach (ColumnBase cb in list)
				{
					cb.Variable.VariableLength = (int)schema.Rows[rowPos][sizeRow];
					cb.Variable.AllowNull = (bool)schema.Rows[rowPos++][nullRow];
				}
			}
		}
        
		/// <summary>
		/// First-stage loading of one measure. Periods come from the base dates of the measure's
		/// first column when it is a "Date" dimension, otherwise from the default date dimension.
		/// For each period every batch of ready columns is queried, and each reader row creates a
		/// new measure row from the bookmark keys and adds its values into it.
		/// </summary>
		private void FillMeasure(MeasureSpace ms)
		{
			Type dblType = Type.GetType("System.Double");
			Type fltType = Type.GetType("System.Single");
			Type bytType = Type.GetType("System.Byte");
			Type int32Type = Type.GetType("System.Int32");
			Type int64Type = Type.GetType("System.Int64");
			Type decType = Type.GetType("System.Decimal");
			Type datType = Type.GetType("System.DateTime");

			MeasureDescriptor descryptor = new MeasureDescriptor(ms, this);

			int dmnCount = ms.DimensionCount;
			List<DatePoint> periods = null;
			if (ms.DimensionCount > 0)
			{
				DimensionSpace dtDim = ms.Columns[0].ReferenceSpace as DimensionSpace;
				if (dtDim != null && dtDim.GroupIdStr == "Date")
					periods = dtDim.SourceBaseDates;
			}
			if (periods == null)
				periods = dataSpace.DefaultDateDimension.SourceBaseDates;

			// for each date period of dimension Date
			for (int pIdx = 0; pIdx < periods.Count; pIdx++)
			{
				DatePoint dp = periods[pIdx];
				// All value columns are reset to ready for each period, so every batch is queried
				// again for each date.
				for (int cIdx = dmnCount; cIdx < ms.LoadedColumns; cIdx++)
				{ //preset columns
					ColumnBase cb = ms.Columns[cIdx];
					VariableDescriptor ss = cb.Variable;
					if (ss != null)
						ss.Status = VariableDescriptor.VariableDescryptorStatus.variableIsReady;
				}
				for (int cIdx = 0; cIdx < ms.LoadedColumns; cIdx++)
				{
					ColumnBase cb = ms.Columns[cIdx];
					if (cb.Variable != null && cb.Variable.Status == VariableDescriptor.VariableDescryptorStatus.variableIsReady &&
						cb.Formula == null && cb.Variable.VariableId > 0 && cb.LoadOnFirstStage)  //only for valid variables
					{
						List<ColumnBase> columnList = CollectColumnsForLoad(ms, cIdx);
						int counter;
						for (counter = 0; counter < dmnCount; counter++)  //cleaning bookmark
							ms.BookmarkRow[counter] = -1;
						// True only when every column of the batch ignores NULL; then a reader row
						// whose values are all NULL adds no measure row, otherwise such a row is
						// still inserted.
						bool ignoreAll = true;
						foreach (ColumnBase cb2 in columnList)
							if (cb2.columnSettings.IgnoreNULL == false)
								ignoreAll = false;

						if (Progress != null)
						{
							progressArgs.CurrentSpace = ms;
							progressArgs.CurrentDate = dp;
							progressArgs.CurrentColumnList = columnList;
							Progress(this, progressArgs);
							progressArgs.CurrentColumnList = null;
							progressArgs.Update();
						}
						if (progressArgs.Cancel)
							return;
						DbDataReader r = null;
						// Records the row count before reading so the check after the reader can
						// tell whether rows were added.
						ms.EnabledRows = ms.LoadedRows;
						try
						{
							r = GetValuesForColumns(descryptor, columnList, dp);
							int ii = 0;
							// When the first dimension is time, the reader does not return it:
							// bookmark slot 0 takes the period date and reader key columns shift
							// by one. With three dimensions, time first, reader columns 0 and 1
							// fill bookmark slots 1 and 2 and values start at column 2.
							if (dmnCount > 0 && descryptor.Dimensions[0] == 0)
							{
								ii = 1;
								ms.BookmarkRow[0] = dp.Date;
							}
							// Length and nullability are taken from the reader schema on the first
							// period only.
							if (pIdx == 0)
								FillVariableInfo(columnList, r.GetSchemaTable());
							while (r.Read())
							{
								for (int d = ii; d < dmnCount; d++)
									ms.BookmarkRow[d] = r.GetInt32(d - ii);
								int column = dmnCount - ii;
								int row = 0;
								bool addNew = true;
								foreach (ColumnBase cb2 in columnList)
								{
									if (!r.IsDBNull(column))
									{
										// A row is inserted at most once per reader row, and only
										// when a value is present or NULLs are not ignored.
										if (addNew)
										{
											row = ms.InsertRow(false);
											addNew = false;
										}
										ColumnBase.ColumnType ctype = (cb2.Type & ColumnBase.ColumnType.type_Decimal);
										if (ctype == ColumnBase.ColumnType.type_Int32)
											cb2.integerData[row] = r.GetInt32(column);
										else if (ctype == ColumnBase.ColumnType.type_String)
										{
											string sVal = r.GetString(column);
											// Text for a row already holding text is joined with
											// ", ", so "A" then "B" becomes "A, B".
											if (cb2.stringData[row].Length > 0)
												cb2.stringData[row] += ", ";
											cb2.stringData[row] += sVal;
										}  
										else
										{
											// Converts by the provider's field type. DateTime
											// values become OLE Automation dates minus 2.0, which
											// FulFilData reverses by adding 2. Types whose name
											// ends in DateTime or Decimal are handled by name; any
											// other type yields 0.0.
											Type t = r.GetFieldType(column);
											double v;
											if (t == dblType)
												v = r.GetDouble(column);
											else if (t == fltType)
												v = (float)r.GetFloat(column);
											else if (t == int32Type)
												v = r.GetInt32(column);
											else if (t == bytType)
												v = r.GetByte(column);
											else if (t == decType)
												v = (double)r.GetDecimal(column);
											else if (t == datType)
												v = r.GetDateTime(column).ToOADate() - 2.0;
											else if (t == int64Type)
												v = r.GetInt64(column);
											else if (t.Name.EndsWith("DateTime"))
												v = r.GetDateTime(column).ToOADate() - 2.0;
											else if (t.Name.EndsWith("Decimal"))
												v = (double)r.GetDecimal(column);
											else
												v = 0.0;

											// Values are added, not assigned, so repeated keys
											// within one reader sum into the same row.
											if (ctype == ColumnBase.ColumnType.type_Double)
												cb2.doubleData[row] += (doubleType)v;
											else
												cb2.decimalData[row] += v;
										}
									}
									else if (!ignoreAll)
									{ 
										if (addNew) 
										{ 
											row = ms.InsertRow(false); 
											addNew = false; 
										} 
									}
									column++;
								}
							}
						}
						finally
						{
							if (r != null)
								r.Close();
						}
						// The index is reordered only when this batch inserted rows.
						if (ms.EnabledRows < ms.LoadedRows)
							ms.OrderByDimensions(0, 0, ms.LoadedRows - 1, ms.Index);
					}
				}
			}
		}

		/// <summary>
		/// Measures left without rows get a minimal allocation of 4 rows, after which the growth
		/// step is set back to 256.
		/// </summary>
		private void FillColumns()
		{
			if (progressArgs.Cancel) return;
			for (int msIdx = 0; msIdx < dataSpace.LoadedMeasures; msIdx++)
			{
				MeasureSpace ms = dataSpace.Measures[msIdx];
				FillMeasure(ms);
				if (ms.LoadedRows <= 0) //if no data was readed at now then set allocation values
				{
					ms.AllocationSize = 4;
					ms.CheckAllocation();
					ms.AllocationSize = 256;
				}
			}
		}

		/// <summary>
		/// Second-stage loading, called once with false for constant-granularity columns and once
		/// with true for the others. Unlike FillMeasure it never inserts rows: each reader row is
		/// matched to an existing row through PrepareSetValue and FindPartialRowIndex, and values
		/// go in through SetValue; reader rows without a match are dropped.
		/// </summary>
		private void FillSerialColumns(bool skipConstantGranularity)
		{
			Type dblType = Type.GetType("System.Double");
			Type fltType = Type.GetType("System.Single");
			Type bytType = Type.GetType("System.Byte");
			Type int32Type = Type.GetType("System.Int32");
			Type int64Type = Type.GetType("System.Int64");
			Type decType = Type.GetType("System.Decimal");
			Type datType = Type.GetType("System.DateTime");

			if (progressArgs.Cancel)
				return;

			for (int msIdx = 0; msIdx < dataSpace.LoadedMeasures; msIdx++)
			{
				MeasureSpace ms = dataSpace.Measures[msIdx];
				MeasureDescriptor descryptor = new MeasureDescriptor(ms, this);

				int dmnCount = ms.DimensionCount;
				List<DatePoint> periods = null;
				if (ms.DimensionCount > 0)
				{
					DimensionSpace dtDim = ms.Columns[0].ReferenceSpace as DimensionSpace;
					if (dtDim != null && dtDim.GroupIdStr == "Date")
						periods = dtDim.SourceBaseDates;
				}
				if (periods == null)
					periods = dataSpace.DefaultDateDimension.SourceBaseDates;

				// for each date period of dimension Date
				for (int pIdx = 0; pIdx < periods.Count; pIdx++)
				{
					DatePoint dp = periods[pIdx];
					for (int cIdx = dmnCount; cIdx < ms.LoadedColumns; cIdx++)
					{ //preset columns
						ColumnBase cb = ms.Columns[cIdx];
						VariableDescriptor ss = cb.Variable;
						if (ss != null)
							ss.Status = VariableDescriptor.VariableDescryptorStatus.variableIsReady;
					}

					// Starts after the dimension columns, so dimension columns are never queried
					// here.
					for (int cIdx = dmnCount; cIdx < ms.LoadedColumns; cIdx++)
					{
						ColumnBase cb = ms.Columns[cIdx];
						if (cb.Formula == null && cb.Variable != null && cb.Variable.Status == VariableDescriptor.VariableDescryptorStatus.variableIsReady &&
							!cb.LoadOnFirstStage && (cb.Variable.Granularity == Granularity.Constant)!=skipConstantGranularity)  //only for valid variables
						{
							List<ColumnBase> columnList = CollectColumnsForLoad(ms, cIdx);
							if (Progress != null)
							{
								progressArgs.CurrentSpace = ms;
								// The constant pass reports no date, since it reads one period
								// only.
								progressArgs.CurrentDate = skipConstantGranularity? dp: null;
								progressArgs.CurrentColumnList = columnList;
								Progress(this, progressArgs);
								progressArgs.CurrentColumnList = null;
								progressArgs.Update();
							}
							if (progressArgs.Cancel)
								return;
							// True in the constant pass for a measure whose first dimension is
							// time; bookmark slot 0 is then overwritten with -1 on every reader
							// row after the keys are copied.
							bool serialConstDate = (!skipConstantGranularity) && (descryptor.Dimensions[0] == 0);
							DbDataReader r = null;
							try
							{
								r = GetValuesForColumns(descryptor, columnList, dp);
								int ii = 0;
								if (dmnCount > 0 && descryptor.Dimensions[0] == 0)
								{
									ii = 1;
									ms.BookmarkRow[0] = dp.Date;// this is valid only for basic functionality, when time column was mapped at first position of twin tree
								}

								if (pIdx == 0)
									FillVariableInfo(columnList, r.GetSchemaTable());

								bool prepare = true;
								while (r.Read())
								{
									for (int d = ii; d < dmnCount; d++)
										ms.BookmarkRow[d] = r.GetInt32(d - ii);
									if (serialConstDate)
										ms.BookmarkRow[0] = -1; // for constant condition at serial date dimension no
									// PrepareSetValue runs once per query, before the first lookup
									// and only if the reader returns rows, with the index of the
									// batch's first column.
									if (prepare)
									{
										ms.PrepareSetValue(cIdx);
										prepare = false;
									}
									int row = ms.FindPartialRowIndex();
									if (row >= 0)
									{
										int column = dmnCount - ii;
										foreach (ColumnBase cb2 in columnList)
										{
											if (!r.IsDBNull(column))
											{
												switch (cb2.Type & ColumnBase.ColumnType.type_Decimal)
												{
													case ColumnBase.ColumnType.type_Int32:
														ms.SetValue(cb2.integerData, r.GetInt32(column), row);
														break;
													case ColumnBase.ColumnType.type_String:
														ms.SetValue(cb2.stringData, r.GetString(column), row);
														break;
													default:
														{
															Type t = r.GetFieldType(column);
															double v;
															if (t == dblType)
																v = r.GetDouble(column);
															else if (t == fltType)
																v = (float)r.GetFloat(column);
															else if (t == int32Type)
																v = r.GetInt32(column);
															else if (t == bytType)
																v = r.GetByte(column);
															else if (t == decType)
																v = (double)r.GetDecimal(column);
															else if (t == datType)
																v = r.GetDateTime(column).ToOADate() - 2.0;
															else if (t == int64Type)
																v = r.GetInt64(column);
															else
																v = 0.0;

															// Decimal targets are filled from the double value,
															// so they pass through double precision.
															if ((cb2.Type & ColumnBase.ColumnType.type_Decimal) == ColumnBase.ColumnType.type_Double)
																	ms.SetValue(cb2.doubleData, v, row);
															else
																ms.SetValue(cb2.decimalData, (decimalType)v, row);

														} break;
												} //switch

											}
											column++;
										}
									}  //if (row...
								}
							}
							finally
							{
								if (r != null)
									r.Close();
							}
						}
					}
					// The constant pass stops after the first period.
					if (!skipConstantGranularity) //for constant granularity (skipConstantGranularity == false) the first period calculation is sufficient
						break; 
				}
			}
		}

		/// <summary>
		/// Puts the variable name into parameter 0 and reads the result. The first row supplies id,
		/// granularity and a packed int split into LanguageAttrib (low 16 bits) and AuditFlag (the
		/// rest): 0x00030005 gives 5 and 3. Each row, the first included, adds one dimension and
		/// group pair. Without rows the descriptor is left unchanged, so VariableId stays 0.
		/// </summary>
		private static void GetVariableFromDB(DbCommand command, VariableDescriptor variable)
		{
			byte[] dims = new byte[DIMENSION_MAX];
			int[] groups = new int[DIMENSION_MAX];
			command.Parameters[0].Value = variable.VariableStr;
			DbDataReader r = null;
			try
			{
				r = command.ExecuteReader();
				if (r.Read())
				{
					variable.VariableId = r.GetInt32(0);
					variable.Granularity = (Granularity)r.GetByte(1);
					Int32 durct = r.GetInt32(4);
					variable.LanguageAttrib = durct & 0x0ffff;
					variable.AuditFlag = durct >> 16;
					int counter = 0;
					do
					{
						dims[counter] = (byte)r.GetInt32(2);
						groups[counter++] = r.GetInt32(3);
					} while (r.Read());

					variable.Dimensions = new byte[counter];
					variable.Groups = new int[counter];
					variable.DirectGroupRelation = new VariableDescriptor.GroupRelation[counter];
					for (int j = 0; j < counter; j++)
					{
						variable.Dimensions[j] = dims[j];
						variable.Groups[j] = groups[j];
						variable.DirectGroupRelation[j] = VariableDescriptor.GroupRelation.none;
					}
				}
			}
			finally
			{
				if (r != null)
					r.Close();
			}
		}

		/// <summary>
		/// Loads group relations first, since SetFinalSettings needs them. Unresolved variables
		/// with a name are resolved either by copying the previous descriptor when the same name
		/// follows within the same space, or by a database query. Every resolved variable then gets
		/// its version; a missing version resets VariableId to 0 and reports an error.
		/// </summary>
		private void TakeDescriptionsForVariables()
		{
			VariableDescriptor previous = null;
			ColumnSpace prevMeasure = null;
			SelectRelations();
			DbCommand command = PrepareVariableQuery();
			for (int i = 0; i < dataSpace.LoadedColumns; i++)
			{
				ColumnBase column = dataSpace.Columns[i];
				VariableDescriptor variable = column.Variable;
				if (variable != null && variable.VariableId == 0 && variable.VariableStr != null && variable.VariableStr.Length > 0)
				{
					// The copy cache is reset at each change of space, so descriptors are only
					// copied between columns of one space.
					if (prevMeasure != column.Space)
					{
						prevMeasure = column.Space;
						previous = null;
					}
					if (previous != null && previous.VariableStr == variable.VariableStr)
					{
						variable.VariableId = previous.VariableId;
						variable.Granularity = previous.Granularity;
						variable.LanguageAttrib = previous.LanguageAttrib;
						variable.AuditFlag = previous.AuditFlag;
						int dimCo = previous.Dimensions.Length;
						variable.Dimensions = new byte[dimCo];
						variable.Groups = new int[dimCo];
						variable.DirectGroupRelation = new VariableDescriptor.GroupRelation[dimCo];
						for (int j = 0; j < dimCo; j++)
						{
							variable.Dimensions[j] = previous.Dimensions[j];
							variable.Groups[j] = previous.Groups[j];
							variable.DirectGroupRelation[j] = VariableDescriptor.GroupRelation.none;
						}
					}
					else
					{
						GetVariableFromDB(command, variable);
					}
					if (variable.VariableId > 0)
					{
						// Runs only for freshly resolved variables; variables resolved in an
						// earlier run keep their settings and only get the version check below.
						SetFinalSettings(dataSpace.Columns[i]);
						previous = variable;
					}
					else if( OperationError != null && (operationFilter & OperationStatus.ApplicationError) != 0)
						OperationError(this, OperationStatus.ApplicationError, "Column '" + dataSpace.Columns[i].CoreText + "' is connected to unknown variable " + variable.VariableStr, null);
				}

				if (variable != null && variable.VariableId > 0)
				{
					// A negative result from the versions lookup means the version name is
					// unknown.
					if ((variable.Version = dataSpace.Versions[variable.VersionName]) < 0)
					{
						if (OperationError != null && (operationFilter & OperationStatus.ApplicationError) != 0)
							OperationError(this, OperationStatus.ApplicationError, "Column '" + dataSpace.Columns[i].CoreText + "' is not connected to version", null);
						variable.VariableId = 0;
						previous = null;
					}
				}
			}
		}

		/// <summary>
		/// Clears every type bit outside mask_ColumnProperties, flags audit columns, then compares
		/// the variable's dimensions and groups with those of the target measure or dimension to
		/// set one DirectGroupRelation per variable dimension and the isMultiplex flag. Direct
		/// objects and parent-child links follow, and the relations finally decide IsAgregate and
		/// IsPropagate.
		/// </summary>
		private void SetFinalSettings(ColumnBase column)
		{
			VariableDescriptor variable = column.Variable;
			column.Type = column.Type & ColumnBase.ColumnType.mask_ColumnProperties;
			if (variable.FieldExpression == AUDIT_USER_COLUMN)
			{
				column.Type |= ColumnBase.ColumnType.convertToDimension;
				column.columnSettings.CorrectAuditSettings();
			}
			if (variable.FieldExpression == AUDIT_DATE_COLUMN)
				column.columnSettings.CorrectAuditSettings();

			int index;
			int[] indexInDimCo = new int[DIMENSION_MAX];
			// Maps a dimension number to its position in variable.Dimensions, or -1 when the
			// variable lacks it.
			for (int i = 0; i < DIMENSION_MAX; i++) indexInDimCo[i] = -1;
			for (int i = 0; i < variable.Dimensions.Length; i++)
				indexInDimCo[variable.Dimensions[i]] = i;

			//check dimensions
			MeasureSpace ms2 = column.Space as MeasureSpace;
			MeasureDescriptor measure = ms2!=null ? new MeasureDescriptor(ms2, this) : new MeasureDescriptor(column.Space as DimensionSpace); //target dimension(s)
			for (int i = 0; i < measure.Dimensions.Length; i++)
			{
				int dim = measure.Dimensions[i];
				// Dimension 0 (time) is never compared.
				if (dim > 0)
				{
					if ((index = indexInDimCo[dim]) >= 0)
					{
						int targetGroup = measure.Groups[i];
						// The variable then takes the target group and counts as equal.
						if (variable.Groups[index] < 0) //for directobjects (one or set)
							variable.Groups[index] = targetGroup; //variable aligned to target group
						if (targetGroup == variable.Groups[index])
							variable.DirectGroupRelation[index] = VariableDescriptor.GroupRelation.equal;
						else
						{
							// With variable group 4 and target group 9, "4_9" in the relation list
							// means below, else "9_4" means above, else the groups are unlinked
							// and the column becomes multiplex.
							string sRel = variable.Groups[index] + "_" + targetGroup;
							if (groupRelation.BinarySearch(sRel) >= 0)
								variable.DirectGroupRelation[index] = VariableDescriptor.GroupRelation.below;
							else
							{
								sRel = targetGroup + "_" + variable.Groups[index];
								if (groupRelation.BinarySearch(sRel) >= 0)
									variable.DirectGroupRelation[index] = VariableDescriptor.GroupRelation.above;
								else
								{
									variable.DirectGroupRelation[index] = VariableDescriptor.GroupRelation.unlinked;
									column.Type |= ColumnBase.ColumnType.isMultiplex;
								}
							}
						}
					}
					else
						column.Type |= ColumnBase.ColumnType.isMultiplex;
				}
			}

			//set direct objects
			SetDirectObjects(column.Variable);

			//set parent-child
			SetParentChildRelation(column.Variable);

			// Each multi-period date description, each parent-child definition, and the relations
			// none, below and unlinked mark the column aggregate; above marks it propagate, and
			// equal changes nothing. Entries for variable dimensions the target lacks stay none
			// and so mark it aggregate.
			if (!column.Variable.DateDescription.IsSinglePeriod)
				column.IsAgregate = true;

			if (column.Variable.ParentChildDefinition != null)
				column.IsAgregate = true;

			for (int grRel = 0; grRel < variable.DirectGroupRelation.Length; grRel++)
			{
				switch (variable.DirectGroupRelation[grRel])
				{
					case VariableDescriptor.GroupRelation.equal:
						break;
					case (VariableDescriptor.GroupRelation.unlinked | VariableDescriptor.GroupRelation.below):
						break;
					case VariableDescriptor.GroupRelation.none:
						column.IsAgregate = true;
						break;
					case VariableDescriptor.GroupRelation.above:
						column.IsPropagate = true;
						break;
					case VariableDescriptor.GroupRelation.below:
						column.IsAgregate = true;
						break;
					case VariableDescriptor.GroupRelation.unlinked:
						column.IsAgregate = true;
						break;
					default:
						break;
				}
			}

		}

		/// <summary>
		/// Reads ListOfDirectObjects as blocks: a group name, optionally prefixed with '~' to
		/// exclude, then object keys, then an empty entry closing the block. Each closed block with
		/// keys is resolved through GetObjects and turned into an SQL condition appended to
		/// SQLForDirectObjects. For "Region", "North", "South", "" the key list sent is
		/// "N'North',N'South',''".
		/// </summary>
		private void SetDirectObjects(VariableDescriptor variable)
		{
			bool exclude = false;
			variable.SQLForDirectObjects = null;
			variable.SingleSelectedObject = null;
			if (variable.ListOfDirectObjects != null)
			{
				GroupDescriptor gd = null;
				bool retrieveGroupId = true;
				int idCounter = 0;
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < variable.ListOfDirectObjects.Count; i++)
				{
					if (retrieveGroupId)
					{
						retrieveGroupId = false;
						idCounter = 0;
						exclude = false;
						string dimStr = variable.ListOfDirectObjects[i];
						// A '~' alone is not a prefix; it needs at least one more character.
						if (dimStr.Length > 1 && dimStr[0] == '~')
						{
							exclude = true;
							dimStr = dimStr.Remove(0, 1);
						}
						gd = groupIds.ContainsKey(dimStr) ? groupIds[dimStr] : null;
						sb.Length = 0;
						continue;
					}
					else if (gd != null)
					{
						if (string.IsNullOrEmpty(variable.ListOfDirectObjects[i]))
						{
							retrieveGroupId = true;
							if (idCounter != 0)
							{
								// The closing "''" completes the trailing comma of the last key.
								sb.Append("''");

								DbDataReader r = null;
								int anyInd = 0;
								try
								{
									r = GetObjects(gd.Dimension, gd.GroupId, sb.ToString());
									sb.Length = 0;
									while (r.Read())
									{
										if (sb.Length != 0)
											sb.Append(",");
										// anyInd ends holding the last id read; it is used only
										// when exactly one key was given.
										sb.Append(anyInd = r.GetInt32(0));
									}
								}
								finally
								{
									if (r != null)
										r.Close();
								}

								if (sb.Length == 0)
								{
									sb.Append(0); // it is impossible to seek other dimension with empty obj list
									idCounter = 0; // it is sufficient
								}

								// A negative result (group not related, dimension absent or null
								// input) adds no condition for this block.
								int groupIdx = CheckRelationBetweenGroups(variable, gd);
								if (groupIdx >= 0)
								{
									// For the variable's own group the condition reads like " AND
									// ObjectId2 in (15,17)"; for another group a subquery on
									// ObjectRelation<n> selects the variable-group objects whose
									// parents are the selected ids. Appending to a null string
									// starts the text.
									variable.SQLForDirectObjects += " AND ObjectId" + gd.Dimension + (exclude ? " NOT " : string.Empty) + " in (";
									if (variable.Groups[groupIdx] == gd.GroupId)
									{
										variable.SQLForDirectObjects += sb.ToString() + ")";
										// One included key on a dimension whose relation is still
										// none becomes a single selected object: its id is stored
										// and the relation set to equal, and FulFilData writes
										// that id into the ObjectId column on save.
										if (idCounter == 1 && !exclude && (int)variable.DirectGroupRelation[groupIdx] == (int)VariableDescriptor.GroupRelation.none)
										{ //macro for one selected object also for variables, which has already set equal relation (for multiple query)
											if (variable.SingleSelectedObject == null)
											{
												variable.SingleSelectedObject = new int[variable.DirectGroupRelation.Length];
											}
											variable.SingleSelectedObject[groupIdx] = anyInd;
											variable.DirectGroupRelation[groupIdx] = VariableDescriptor.GroupRelation.equal;
										}
									}
									else
										variable.SQLForDirectObjects += "SELECT ObjectId FROM ObjectRelation" + gd.Dimension + " WHERE GroupId=" +
											variable.Groups[groupIdx] + " AND ParentGroupId=" + gd.GroupId + " AND ParentObjectId in (" + sb.ToString() + "))";
								}
							}
						}
						else
						{
							idCounter++;
							sb.Append("N'").Append(variable.ListOfDirectObjects[i].Replace("'", "''")).Append("',");
						}
					}
				}
			}
		}
		#endregion

		#region parent child relation
		/// <summary>
		/// The default returns null, which leaves the parent-child relation map empty.
		/// </summary>
		protected virtual DbDataReader GetParentChildFromDB() { return null; }

		/// <summary>
		/// Reader columns are name, group id and dimension id; a repeated name makes Dictionary.Add
		/// throw.
		/// </summary>
		private void LoadParentChildRelation()
		{
			dbParentChild = new Dictionary<string, ParentChildDescriptor>();
			DbDataReader r = null;
			try
			{
				r = GetParentChildFromDB();
				if (r != null)
				{
					while (r.Read())
					{
						ParentChildDescriptor dsc = new ParentChildDescriptor();
						dsc.Name = r.GetString(0);
						dsc.GroupId = r.GetInt32(1);
						dsc.DimensionId = r.GetInt32(2);
						dbParentChild.Add(dsc.Name, dsc);
					}
				}
			}
			finally
			{
				if (r != null)
					r.Close();
			}
		}

		/// <summary>
		/// For each definition whose name is known, copies the database dimension and group into
		/// the definition and stores it at the variable dimension with the same number. Definitions
		/// with an unknown name or no matching dimension leave that slot null.
		/// </summary>
		private void SetParentChildRelation(VariableDescriptor variable)
		{
			if( variable.ParentChildDefinition != null )
			{
				if (dbParentChild == null)
					LoadParentChildRelation();
				int m = variable.Dimensions.Length;
				variable.ParentChildReference = new ParentChildDescriptor[m];
				for (int i = 0; i < variable.ParentChildDefinition.Count; i++)
				{
					ParentChildDescriptor pcInfo = variable.ParentChildDefinition[i];
					if (dbParentChild.ContainsKey(pcInfo.Name))
					{
						ParentChildDescriptor pcDescr = dbParentChild[pcInfo.Name];
						for (int j = 0; j < m; j++)
						{
							if (pcDescr.DimensionId == variable.Dimensions[j])
							{
								pcInfo.DimensionId = pcDescr.DimensionId;
								pcInfo.GroupId = pcDescr.GroupId;
								variable.ParentChildReference[j] = pcInfo;
								break;
							}
						}
					}
				}
			}
		}
		#endregion

		#region group relation
		/// <summary>
		/// Returns the variable dimension index when the groups match or the "variableGroup_group"
		/// relation exists, -3 when the group is related otherwise, -2 when the variable lacks the
		/// dimension and -1 for null arguments. Only the first matching dimension is examined.
		/// </summary>
		private int CheckRelationBetweenGroups(VariableDescriptor variableDescryptor, GroupDescriptor groupDescryptor)
		{
			if (variableDescryptor != null && groupDescryptor != null)
			{
				for (int i = 0; i < variableDescryptor.Dimensions.Length; i++)
				{
					if (variableDescryptor.Dimensions[i] == groupDescryptor.Dimension)
					{
						if (variableDescryptor.Groups[i] == groupDescryptor.GroupId)
							return i;  // no relation is needed
						else
						{
							string rel = variableDescryptor.Groups[i].ToString() + "_" + groupDescryptor.GroupId;
							if (groupRelation.BinarySearch(rel) >= 0)
								return i; // dimension variable to group below 
							else
								return -3; // dimension variable to group over (not concerned at now)
						}
					}
				}
				return -2;  //dimension not found
			}
			return -1; //impossible arguments
		}

		/// <summary>
		/// Reads the relation pairs once; the list then stays filled for later runs.
		/// </summary>
		private void SelectRelations()
		{
			if (groupRelation.Count == 0)
			{
				DbDataReader r = null;
				try
				{
					r = GetRelations();
					while (r.Read())
						groupRelation.Add(r.GetInt32(0).ToString() + "_" + r.GetInt32(1).ToString());
					// Sort and BinarySearch use the same default string comparer, so the order is
					// lexical and only exact "a_b" keys are found.
					groupRelation.Sort(); //used then for BinarySearch method
				}
				finally
				{
					if (r != null)
						r.Close();
				}
			}
		}

		#endregion

		#region dictionary for variables
		/// <summary>
		/// Consecutive reader rows with the same variable and field go into one MultiDictionary,
		/// keyed "variable.field", with columns 2 and 3 forming each item. The reader must group
		/// rows by variable and field, since the same pair appearing again later makes
		/// Dictionary.Add throw.
		/// </summary>
		private void TakeDictionaryForVariables()
		{
			Dictionary<string, MultiDictionary> tables = new Dictionary<string, MultiDictionary>();
			DbDataReader r = null;
			try
			{
				MultiDictionary md = null;
				r = GetDictionary();
				while (r.Read())
				{
					string tVar = r.GetString(0);
					string tFld = r.GetString(1);

					if (md == null || (md.Variable != tVar || md.Field != tFld))
						tables.Add(tVar + "." + tFld, md = new MultiDictionary(tVar, tFld));

					md.Add(new MultiDictionaryItem(r.GetString(2), r.GetString(3)));
				}
			}
			finally
			{
				if (r != null)
					r.Close();
			}

			//used as opposite on load option
			dataSpace.ConnectDictionaryToColumns(tables);
		}

		#endregion

		#region attributes
		/// <summary>
		/// Loads attribute columns of every dimension for the first base date, one column per query
		/// with no batching. Only resolved, formula-free, non-multiplex columns are fetched;
		/// afterwards every non-time dimension is sorted by its first column.
		/// </summary>
		private void FillAttributes(DatePoint basePoint)
		{
			for (int d = 0; d < dataSpace.LoadedDimensions; d++)
			{
				DimensionSpace space = dataSpace.Dimensions[d];
				int ctr = 0;
				for (int c = 0; c < space.LoadedColumns; c++)
				{ //preset conditions
					ColumnBase cb = space.Columns[c];
					if (cb.Variable != null)
					{
						cb.Variable.Status = VariableDescriptor.VariableDescryptorStatus.variableIsReady;
						ctr++;
					}
				}
				if (ctr > 0)
				{
					MeasureDescriptor msDescr = new MeasureDescriptor(space);
					for (int c = 0; c < space.LoadedColumns; c++)
					{
						ColumnBase cb = space.Columns[c];
						if (cb.Variable != null && cb.Variable.Status == VariableDescriptor.VariableDescryptorStatus.variableIsReady &&
							cb.Formula == null && cb.Variable.VariableId > 0 && cb.IsMultiplex == false)  //only for valid variables
						{
							List<ColumnBase> columnList = new List<ColumnBase>();
							cb.Variable.Status = VariableDescriptor.VariableDescryptorStatus.variableIsSent;
							columnList.Add(cb);

							DbDataReader r = null;
							try
							{
								r = GetValuesForColumns(msDescr, columnList, basePoint);
								// Slot 0 stands for the key column, so slot k matches reader
								// column k.
								ColumnBase.ColumnType[] types = new ColumnBase.ColumnType[columnList.Count + 1]; //first item is meant for dimension (not used)
								for (int tCounter = 1; tCounter < types.Length; tCounter++)
									types[tCounter] = columnList[tCounter - 1].Type & ColumnBase.ColumnType.type_Decimal;
								// A double column fed by a DateTime field is read as an OLE
								// Automation date minus 2.0.
								for (int tCounter = 1; tCounter < types.Length; tCounter++) //additional check for Double square
									if (types[tCounter] == ColumnBase.ColumnType.type_Double && r.GetFieldType(tCounter).Name == "DateTime")
										types[tCounter] = ColumnBase.ColumnType.type_Double_Dictionary;

								while (r.Read())
								{
									int sb = space.FindIdByIndex(r.GetInt32(0));
									for (int cbCounter = 1; cbCounter <= columnList.Count; cbCounter++)
									{
										if (!r.IsDBNull(cbCounter))
										{
											ColumnBase tcb = columnList[cbCounter - 1];
											switch (types[cbCounter])
											{
												case ColumnBase.ColumnType.type_Double:
													tcb.doubleData[sb] += (doubleType)Convert.ToDouble(r.GetValue(cbCounter));
													break;
												case ColumnBase.ColumnType.type_Decimal:
													tcb.decimalData[sb] += Convert.ToDouble(r.GetValue(cbCounter));
													break;
												case ColumnBase.ColumnType.type_Int32:
													// Int32 values overwrite; doubles and decimals add
													// up, and strings are appended with no separator.
													tcb.integerData[sb] = r.GetInt32(cbCounter);
													break;
												case ColumnBase.ColumnType.type_String:
													tcb.stringData[sb] += r.GetString(cbCounter);
													break;
												case ColumnBase.ColumnType.type_Double_Dictionary:
													tcb.doubleData[sb] += (doubleType)(r.GetDateTime(cbCounter).ToOADate() - 2.0);
													break;
											}
										}
									}
								}
							}
							finally
							{
								if (r != null)
									r.Close();
							}
						}
					};
				}
				if (space.Dimension != 0)
					space.SortDimension(0);
			}
		}
		#endregion

		#region organize measures
		/// <summary>
		/// Run before variable descriptors are read during a load.
		/// </summary>
		private void OrganizeMeasures()
		{
			for (int i = 0; i < dataSpace.LoadedMeasures; i++)
				dataSpace.Measures[i].OrganizeMeasure();
		}
		#endregion

		#region adding general purpose empty measure
		/// <summary>
		/// User defined measure without any dimensions
		/// It represents a column directed to user's ViewSpace
		/// Any additional columns can be added to this measure
		/// </summary>
		private void FillGeneralPurposeMeasures()
		{
			// Measures without dimensions get exactly one row, so their columns always have a cell
			// to hold values.
			for (int i = 0; i < dataSpace.LoadedMeasures; i++)
			{
				MeasureSpace ms = dataSpace.Measures[i];
				if (ms.DimensionCount == 0)
				{
					ms.AllocationSize = 1;
					ms.InsertRow(true);
				}
			}
		}
		#endregion

		#region load public functions
		/// <summary>
		/// Read all metadata for measures and dimensions
		/// </summary>
		/// <param name="connection">Opened connection to server</param>
		/// <returns>Returns bool true when all is OK else false</returns>
		public bool TakeMetaDataFromDB(DbConnection connection)
		{
			// Runs the metadata steps of LoadFromDB without OrganizeMeasures and without reading
			// any dimension or measure rows.
			CreateCommand(connection, true);
			TakeVersions();
			if (!SelectGroups())
				return false;
			TakeDescriptionsForVariables();
			TakeDictionaryForVariables();
			return true;
		}

		/// <summary>
		/// On Pre Load measures
		/// </summary>
		public ExpandMeasureSpaceDelegate OnPreLoadMeasureSpace;

		/// <summary>
		/// Load all data from data base to data space
		/// </summary>
		/// <param name="connection">Open connection</param>
		/// <param name="baseDate">Array of base dates</param>
		/// <returns>Retrun true, when all is OK</returns>
		public bool LoadFromDB(DbConnection connection, DatePoint[] baseDate)
		{
			// Date dimensions without base dates take the passed dates before anything else.
			// baseDate must hold at least one entry, since FillAttributes receives baseDate[0].
			for (int d = 0; d < dataSpace.LoadedDimensions; d++)
			{
				DimensionSpace space = dataSpace.Dimensions[d];
				if (space.GroupIdStr == "Date" && space.SourceBaseDates == null)
					space.AddDatePoints(baseDate);
			}

			try
			{
				// Order matters: groups are resolved before descriptors, because SetDirectObjects
				// reads groupIds, and progressArgs is created before FillDimensions reads its
				// Cancel flag.
				dataSpace.DataChangedByUser = false;
				CreateCommand(connection, true);
				TakeVersions();
				if (!SelectGroups())
					return false;
				OrganizeMeasures();
				TakeDescriptionsForVariables();
				TakeDictionaryForVariables();
				progressArgs = new ProgressArgs(dataSpace, true);

				if (!FillDimensions())
					return false;
				FillGeneralPurposeMeasures();
				FillAttributes(baseDate[0]);
				FillParentChildHierarchy();
				FillHierarchy();

				// A registered OnPreLoadMeasureSpace replaces the built-in preloading and the load
				// always goes on. Otherwise, when every visited measure holds only dimension
				// columns, the load ends here with true and skips value loading; the finally block
				// still runs.
				if (OnPreLoadMeasureSpace != null)
					OnPreLoadMeasureSpace(this.dataSpace, baseDate);
				else
				{
					if (PreLoadMeasures()) //Check PreLoad measures return true when all columns are dimension type.
						return true;
				}

				// First-stage columns come before the conversions and links, and both serial
				// passes run after measures are linked to measures: constant granularity first,
				// then per period.
				FillColumns();
				dataSpace.ConvertColumnsToRegularDimension();	// convert dimension fields to dimension columns to be used for additional filter
				dataSpace.CreateParentChildModel();
				dataSpace.ConnectMeasuresToMeasures();		// measure references measure (by free column)
				FillSerialColumns(false);
				FillSerialColumns(true);
				dataSpace.RoundDecimalMeasures();
				dataSpace.ConnectMeasuresToDimensions();	// measure references dimension (by free column)
				dataSpace.ApplyFilter();					// take row expression as filter
				// convert values to dictionary
				for (int i = 0; i < dataSpace.LoadedColumns; i++)
				{
					ColumnBase column = dataSpace.Columns[i];
					// Columns with any mask_DBType bit are converted into dictionary columns.
					if (((int)column.Type & (int)ColumnBase.ColumnType.mask_DBType) > 0)
						dataSpace.ConvertColumnToDictionary(column);
				}
				// Cleared only on success; an unknown group clears it inside SelectGroups, while a
				// cancelled fill leaves it filled.
				groupIds.Clear();
				return true;
			}
			finally
			{
				// Progress data is disposed and Finalizer runs on success, failure and exception
				// alike.
				if (progressArgs != null)
					progressArgs.Dispose();
				Finalizer();
			}
		}
		#endregion
		#endregion
		#region save section

		/// <summary>
		/// Like CollectColumnsForLoad but without the formula, stage and field-condition tests; the
		/// batch shares one view and one bulk table.
		/// </summary>
		private static List<ColumnBase> CollectColumnsForSave(MeasureSpace measure, int columnIndex)
		{
			var result = new List<ColumnBase>();
			var curColumn = measure.Columns[columnIndex];
			result.Add(curColumn);
			curColumn.Variable.Status = VariableDescriptor.VariableDescryptorStatus.variableIsSent;
			for (int i = columnIndex + 1; i < measure.LoadedColumns; i++)
			{
				var cb = measure.Columns[i];
				if ((cb.Variable != null) && (cb.Variable.Status == VariableDescriptor.VariableDescryptorStatus.variableIsReady) &&
					(cb.Variable.VariableId == curColumn.Variable.VariableId) &&
					(cb.Variable.Version == curColumn.Variable.Version) &&
					curColumn.Variable.VariableIsSimilar(cb.Variable) &&
					(cb.Variable.SQLForDirectObjects == curColumn.Variable.SQLForDirectObjects))
				{
					result.Add(cb);
					cb.Variable.Status = VariableDescriptor.VariableDescryptorStatus.variableIsSent;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns an array indexed by row of the measure's date dimension (or the default one). A
		/// row holds the date that ResolveDate gives for the variable's granularity and start frame
		/// only when it differs from the previous row's; all other rows and slot 0 stay 0. Thirty
		/// daily rows resolving to one month keep a date at the first row only. Null means no date
		/// dimension was found.
		/// </summary>
		private int[] CollectSingularDateRanges(ColumnBase column)
		{
			DimensionSpace ds = null;
			var ms = column.Space as MeasureSpace;
			if (ms == null)
				return null; //only MeasureSpace expected, whithin one measure there is only one date period
			ds = ms.Columns[0].ReferenceSpace as DimensionSpace;
			if (ds != null && ds.GroupIdStr != "Date")
				ds = null;
			if (ds == null)
				ds = dataSpace.DefaultDateDimension;
			if (ds == null)
				return null; //only possible and correct period can be saved
			int[] rdIndex = new int[ds.LoadedRows];
			var gra = column.Variable.Granularity;
			var saveFrame = column.Variable.DateDescription.Start;
			var DPointERP = new DatePoint();
			DPointERP.Granularity = gra;
			int prevperiod = Int32.MinValue;
			for (int i = 1; i < ds.LoadedRows; i++)
			{
				int actualValue = ds.ID[i];
				DPointERP.Date = actualValue;
				DPointERP.ResolveDate(DPointERP, saveFrame, gra);
				if (prevperiod != DPointERP.Date)
					rdIndex[i] = prevperiod = DPointERP.Date;
			}
			return rdIndex;
		}

		/// <summary>
		/// Keeps only columns marked through Caption: DataVersionId, the start time column, the
		/// ObjectId column of each measure dimension, the columns of single selected objects and
		/// the value field of each batched column. Everything else is removed, and each batched
		/// column's TagInt is set to its field ordinal in the trimmed table for FulFilData.
		/// </summary>
		private void PrepareTableColumns(MeasureSpace measure, DataTable table, List<ColumnBase> list)
		{
			foreach (DataColumn cn in table.Columns)
			{
				// Captions are cleared first so only columns marked afterwards survive.
				cn.Caption = null; //remove caption excepting explicit columns (marker later)
				cn.DefaultValue = null;
				cn.Unique = false;
			}
			DataColumn cl;
			cl = table.Columns["DataVersionId"];
			if (cl != null)
				cl.Caption = cl.ColumnName; //save only explicit columns
			cl = table.Columns[StartTimeColumn];
			if (cl != null)
				cl.Caption = cl.ColumnName;
			for (int i = 0; i < measure.DimensionCount; i++)
			{
				DimensionSpace ds = measure.Columns[i].ReferenceSpace as DimensionSpace;
				cl = table.Columns["ObjectId" + ds.Dimension];
				// A caption already set means an earlier measure dimension with the same number
				// took this column; the low byte of the redirection then names the column, so
				// 0x0503 selects "ObjectId3".
				if (cl != null && !string.IsNullOrEmpty(cl.Caption))
				{
					int reflection = GetRedirection(ds.Dimension, ds.GroupID);
					if (reflection > 0)
						cl = table.Columns["ObjectId" + (reflection & 0x0ff)];
				}
				if (cl != null)
					cl.Caption = cl.ColumnName;
			}
			VariableDescriptor v = list[0].Variable;
			if (v.SingleSelectedObject != null)
				for (int i = 0; i < v.SingleSelectedObject.Length; i++)
					if (v.SingleSelectedObject[i] > 0)
					{
						cl = table.Columns["ObjectId" + v.Dimensions[i]];
						if (cl != null)
							cl.Caption = cl.ColumnName;
					}

			foreach (ColumnBase cb in list)
			{
				cl = table.Columns[cb.Variable.FieldExpression];
				if (cl != null)
					cl.Caption = cl.ColumnName;
			}

			// The index advances only when nothing is removed, since removal shifts later columns
			// down.
			for (int i = 0; i < table.Columns.Count; )
			{
				cl = table.Columns[i];
				if (string.IsNullOrEmpty(cl.Caption))
					table.Columns.Remove(cl);
				else
					i++;
			}

			foreach (ColumnBase cb in list)
			{
				cl = table.Columns[cb.Variable.FieldExpression];
				if (cl != null)
					cb.TagInt = cl.Ordinal;
			}
		}

		/// <summary>
		/// Refills the table with at most BULK_PACKAGE measure rows starting at startPosition and
		/// returns the position to start from next, or -1 when saving is refused. The version goes
		/// into table column 0 and the date into column 1.
		/// </summary>
		private int FulFilData(MeasureSpace measure, DataTable table, List<ColumnBase> list, int startPosition)
		{
			table.Rows.Clear();
			object[] objects = new object[table.Columns.Count];
			int opType = 0;
			int[] tableOffset = new int[measure.DimensionCount];
			// Marks dimension numbers already mapped, so a repeated number is redirected to
			// another ObjectId column.
			byte[] use = new byte[256];
			int di;
			for (int i = 0; i < measure.DimensionCount; i++)
			{
				DimensionSpace ds = measure.Columns[i].ReferenceSpace as DimensionSpace;
				di = ds.Dimension;
				if (use[di] > 0)
					di = GetRedirection(di, ds.GroupID) & 0x0ff;
				use[di] = 1;
				DataColumn cl = table.Columns["ObjectId" + di];
				if (cl != null)
				{
					cl.Caption = cl.ColumnName;
					tableOffset[i] = cl.Ordinal;
				}
				else
					opType = 1;
			}

			VariableDescriptor d1 = list[0].Variable;
			if (d1.SingleSelectedObject != null)
				for (int i = 0; i < d1.SingleSelectedObject.Length; i++)
					if (d1.SingleSelectedObject[i] > 0)
					{
						DataColumn cl = table.Columns["ObjectId" + d1.Dimensions[i]];
						if (cl != null)
							objects[cl.Ordinal] = d1.SingleSelectedObject[i];
					}


			objects[0] = d1.Version;
			int[] dateRange = CollectSingularDateRanges(list[0]);
			if (dateRange == null) //impossible range (something was wrong, no action) 
				return -1;
			// With every dimension present, saving needs a selected date on the data space and
			// writes the first date range entry to every row.
			if (opType == 0 && dataSpace.SelectedDate == 0) //forbidden multiple saving
				return -1;
			objects[1] = dateRange[1];

			int[] maxLength = new int[objects.Length];
			for (int i = 0; i < table.Columns.Count; i++)
				maxLength[i] = table.Columns[i].MaxLength <= 0 ? Int32.MaxValue : table.Columns[i].MaxLength;
			bool checkValidation = list[0].IsParentChildCalculated;
			var timeCounts = measure.Columns[0].integerData;
			// Package end: from 50,000 with 120,000 rows it stops at 100,000.
			int toIdx = startPosition + BULK_PACKAGE;
			if (toIdx > measure.LoadedRows)
				toIdx = measure.LoadedRows;
			var rowSaver = new RowSaverManager(measure); 
			for (int iRow = startPosition; iRow < toIdx; iRow++)
			{
				if (opType == 1)
				{
					// A range value of 0 means this row is not the first of its save period, so it
					// is skipped.
					int ds = dateRange[timeCounts[iRow]];
					if (ds == 0)
						continue;   //skip this row
					objects[1] = ds; 
				}
				// Rows whose row-decision columns all hold null markers are not saved.
				if (rowSaver.VerifyRow(iRow) == false)
					continue;
				// When the first batched column is parent-child calculated, rows with a
				// ParentChildModel value at or above 0x10000000 are skipped.
				if ((!checkValidation) || measure.ParentChildModel[iRow] < 0x10000000)
				{  //When mixed direct parents and ancestors and CALCULATED function
					bool write = true;  //allow write into range
					for (int i = opType; i < measure.DimensionCount; i++)
					{
						ColumnBase cb = measure.Columns[i];
						int pos = cb.integerData[iRow];
						int col = tableOffset[i];
						var sp = cb.ReferenceSpace as DimensionSpace;
						if (sp != null)
						{
							// A row whose dimension item lacks bit 8 in Rights is not written at
							// all.
							if ((sp.Rights[pos] & 8) == 0)
							{
								write = false;  //when range in parent-child tree, do not save other rows
								break;
							}
							objects[col] = sp.ID[pos];
						}
					}
					if (write)
					{
						foreach (ColumnBase cb in list)
						{
							int rowpos = cb.TagInt;
							var ctype = cb.Type & ColumnBase.ColumnType.type_Decimal;
							// Types with no plain type bits use the dictionary type bits shifted
							// down by two.
							if (ctype == 0)
								ctype = (ColumnBase.ColumnType)(((int)(cb.Type & ColumnBase.ColumnType.type_Decimal_Dictionary)) >> 2);
							switch (ctype)
							{
								case ColumnBase.ColumnType.type_Double:
									double dbval = (double)cb.doubleData[iRow].Value;
									// The null marker becomes DB null; DateTime target columns get
									// FromOADate of the value plus 2, reversing the 2.0 taken off
									// at load.
									if (dbval == doubleType.NULL_DOUBLE) //-1e307 is assumed as mapped NULL
										objects[rowpos] = null;
									else if (table.Columns[rowpos].DataType != typeDateTime)
										objects[rowpos] = dbval;
									else
										objects[rowpos] = DateTime.FromOADate(dbval + 2);
									break;
								case ColumnBase.ColumnType.type_Decimal:
									decimalType decval = cb.decimalData[iRow];
									if (decval.Value == decimal.MinValue)//MinValue is assumed as mapped NULL
										objects[rowpos] = null;
									else
										objects[rowpos] = (double)decval;
									break;
								case ColumnBase.ColumnType.type_String:
									string sval = cb.stringData[iRow];
									// Empty text is saved as null; longer text is cut to the
									// column's MaxLength, which counts as unlimited when 0 or
									// below.
									if (string.IsNullOrEmpty(sval))
										sval = null; //empty string cannot be saved
									else if (sval.Length > maxLength[rowpos])
										sval = sval.Substring(0, maxLength[rowpos]);
									objects[rowpos] = sval;
									break;
							}
						}
						// The objects array is reused: slots not overwritten on this row keep the
						// previous row's values.
						table.Rows.Add(objects);
					}
				}
			}
			return toIdx;
		}

		/// <summary>
		/// For a non-time dimension without TableSource (SaveToDB clears them all), builds a
		/// temporary table ObjectRelation&lt;n&gt; holding the ID entries of rows with bit 8 in
		/// Rights. CreateTableForBulk must run before BulkCopy, and its returned name becomes the
		/// TableSource that SaveToDB later drops.
		/// </summary>
		private void PrepareDimension(DimensionSpace dimension)
		{
			if (dimension.Dimension > 0 && dimension.TableSource == null)
			{
				//For cyravex's dimensions create virtual object Relations table in SQLSever
				DataTable virtualTable = new DataTable("ObjectRelation" + dimension.Dimension);
				virtualTable.Columns.Add("ObjectId", typeof(int));
				byte[] rights = dimension.Rights;
				int[] ids = dimension.ID;
				for (int i = 1; i < dimension.LoadedRows; i++)
					if ((rights[i] & 8) != 0)
						virtualTable.Rows.Add(new object[]{ ids[i] });
				dimension.TableSource = CreateTableForBulk(virtualTable);
				BulkCopy(virtualTable);
			}
		}

		/// <summary>
		/// Returns false, running no delete, when the space is not a measure, no batched column
		/// asks for deletion, or no date range exists. Otherwise the restriction tables of all
		/// measure dimensions are uploaded and the abstract delete runs with the date ranges.
		/// </summary>
		private bool DeleteData(string factTable, DataTable table, List<ColumnBase> list)
		{
			ColumnBase cb = list[0];
			MeasureSpace ms = cb.Space as MeasureSpace;
			if (ms == null)
				return false;
			bool makeDelete = false;
			foreach (ColumnBase cbDel in list)
				if (cbDel.columnSettings.DecideToDelete) makeDelete = true;
			if (!makeDelete)
				return false;
			int[] dateRange = CollectSingularDateRanges(cb);
			if (dateRange == null) //impossible range (something was wrong, no action) 
				return false;

			for (int i = 0; i < ms.DimensionCount; i++)
			{
				DimensionSpace ds = ms.Columns[i].ReferenceSpace as DimensionSpace;
				PrepareDimension(ds);
			}

			DeleteData(factTable, cb, dateRange);
			return true;
		}

		/// <summary>
		/// Only single-period, savable columns without DateTime granularity become ready; the rest,
		/// dimension columns included, become read-only. Each batch is staged in a temporary bulk
		/// table package by package, then deleted or updated and inserted, and the temporary table
		/// is dropped.
		/// </summary>
		private void SaveMeasure(MeasureSpace measure)
		{
			for (int cIdx = 0; cIdx < measure.LoadedColumns; cIdx++)
			{ //preset columns
				ColumnBase cb = measure.Columns[cIdx];
				VariableDescriptor ss = cb.Variable;
				if (ss != null)
				{ //pre check column
					if (ss.DateDescription.IsSinglePeriod && cb.CanSave && ss.Granularity != Granularity.DateTime)
						ss.Status = VariableDescriptor.VariableDescryptorStatus.variableIsReady;
					else//elements of range can not be saved (operations Sum, Max, ...)
						ss.Status = VariableDescriptor.VariableDescryptorStatus.variableIsReadOnly;
				}
			}

			for (int cIdx = measure.DimensionCount; cIdx < measure.LoadedColumns; cIdx++)
			{
				ColumnBase cb = measure.Columns[cIdx];
				if (cb.Variable != null && cb.Variable.Status == VariableDescriptor.VariableDescryptorStatus.variableIsReady)
				{
					List<ColumnBase> columnList = CollectColumnsForSave(measure, cIdx);
					{
						if (Progress != null)
						{
							progressArgs.CurrentSpace = measure;
							progressArgs.CurrentDate = null;
							progressArgs.CurrentColumnList = columnList;
							Progress(this, progressArgs);
							progressArgs.CurrentColumnList = null;
							progressArgs.Update();
						}
						// A cancel stops the whole measure; batches already written stay written.
						if (progressArgs != null && progressArgs.Cancel)
							return;

						DataTable schemaTable = null;
						//save in package 50 000 rows
						string cb2tableName = "V_" + cb.Variable.VariableStr + ((language != 0 && (cb.Variable.LanguageAttrib & (1 << (language-1))) != 0) ? LanguageSuffix[language] : string.Empty);
						schemaTable = GetSchemeForBulk(cb2tableName); //_pl,_de,_en
						PrepareTableColumns(measure, schemaTable, columnList);
						CreateTableForBulk(schemaTable);
						bool refused = false;
						// FulFilData returns the next start position; 0 or below refuses the
						// batch. A measure with no rows skips the loop, so delete or update and
						// insert still run on an empty staging table.
						for (int startPosition = 0; startPosition < measure.LoadedRows; )
						{
							if ((startPosition = FulFilData(measure, schemaTable, columnList, startPosition)) <= 0)
							{
								refused = true;
								break;
							}
							// A garbage collection is forced after every package past the first.
							if (startPosition >= BULK_PACKAGE)
								GC.Collect();  //forced call of GC
							BulkCopy(schemaTable);
						}
						// DeleteData returns false when no column asks for deletion, and an update
						// is run instead. An insert follows unless the save was refused.
						if (!refused)
						{
							if (!DeleteData(cb2tableName, schemaTable, columnList))
								UpdateData(cb2tableName, schemaTable, columnList);  //alternative when all decisions for delete are shifted to 0
							InsertData(cb2tableName, schemaTable, columnList);
						}
						// The temporary table is dropped whether or not the batch was refused.
						DeleteTable(schemaTable.TableName);
						schemaTable.Dispose(); schemaTable = null;
					}
				}
			}
		}

		private void SaveMeasures()
		{
			for (int i = 0; i < dataSpace.LoadedMeasures; i++)
			{
				MeasureSpace ms = dataSpace.Measures[i];
				// Measures without dimensions hold one general-purpose row and are never saved.
				if (ms.DimensionCount > 0)//is not general purpose (1 row)
					SaveMeasure(ms);
			}
		}

		/// <summary>
		/// Save all data from locad datareader to remote database
		/// </summary>
		/// <param name="connection">Database connection</param>
		/// <returns>True if saving was all right</returns>
		public bool SaveToDB(DbConnection connection)
		{
			// Every dimension's TableSource is cleared so that DeleteData rebuilds restriction
			// tables; the tables created this way are dropped after the try block, which an early
			// return or an exception skips. The result is true even when batches were refused or
			// cancelled.
			auditDate = AuditDateStr;
			for (int i = 0; i < dataSpace.LoadedDimensions; i++)
				dataSpace.Dimensions[i].TableSource = null; //renovate table source while saving is running

			try
			{
				dataSpace.DataChangedByUser = false;
				CreateCommand(connection, false);
				TakeVersions();
				if (!SelectGroups())
					return false;
				TakeDescriptionsForVariables();
				progressArgs = new ProgressArgs(dataSpace, false);
				SaveMeasures();
				groupIds.Clear();
			}
			finally
			{
				Finalizer();
			}
			//Delete temorarily tables for bulk
			for (int i = 0; i < dataSpace.LoadedDimensions; i++)
				if (dataSpace.Dimensions[i].TableSource != null)
					DeleteTable(dataSpace.Dimensions[i].TableSource);
			return true;
		}
		#endregion

		#region Progress Members

		/// <summary>
		/// Occurs while Progress changes
		/// </summary>
		public ProgressDelegate Progress;

		/// <summary>
		/// Notifies client that calculation progress has been changed
		/// </summary>
		/// <param name="sender">Calleer object</param>
		/// <param name="args">Progress info</param>
		public delegate void ProgressDelegate(Object sender, ProgressArgs args);

		#endregion

		#region obsolete
		/// <summary>
		/// Subclasses return rows of dimension, group, target dimension and target group.
		/// </summary>
		protected virtual DbDataReader GetLevelRedirection() { return null; }

		/// <summary>
		/// Loads the redirection map once, then returns the packed target or 0 when none exists. A
		/// row 3, 5, 4, 5 is stored under key 3 + 5 * 256 = 1283 with value 4 + 5 * 256 = 1284;
		/// callers take dimension 4 from the low byte and group 5 from the value shifted right by
		/// 8.
		/// </summary>
		private int GetRedirection(int dimension, int level)
		{
			int retVal;
			if (levelRedirection == null)
			{
				DbDataReader r = null;
				levelRedirection = new Dictionary<int, int>();
				try
				{
					r = GetLevelRedirection();
					while (r.Read())
						levelRedirection.Add(r.GetInt32(0) + (r.GetInt32(1) << 8), r.GetInt32(2) + (r.GetInt32(3) << 8));
				}
				finally
				{
					if (r != null)
						r.Close();
				}
			}
			retVal = 0;
			levelRedirection.TryGetValue(dimension + (level << 8), out retVal);
			return retVal;   
		}
		#endregion

		#region private utilities
		/// <summary>
		/// Collects the data arrays of value columns flagged DecideToRowSave. VerifyRow accepts
		/// every row when no such column exists; otherwise it accepts a row only when at least one
		/// of those arrays holds a non-null value there, with empty text counting as null.
		/// </summary>
		private class RowSaverManager
		{ 
			private bool checkRow;
			private List<doubleType[]> doubleArrays;
			private List<decimalType[]> decimalArrays;
			private List<string[]> stringArrays;
			internal RowSaverManager( MeasureSpace measure ) 
			{
				checkRow = false;
				for (int i = measure.DimensionCount; i < measure.LoadedColumns; i++)
				{
					ColumnBase cb = measure.Columns[i];
					if (cb.columnSettings.DecideToRowSave)
					{
						checkRow = true;
						switch( cb.DataType )
						{ 
							case ColumnBase.ColumnType.type_Double :
								if (doubleArrays == null) doubleArrays = new List<doubleType[]>();
								doubleArrays.Add(cb.doubleData);
								break;
							case ColumnBase.ColumnType.type_Decimal :
								if (decimalArrays == null) decimalArrays = new List<decimalType[]>();
								decimalArrays.Add(cb.decimalData);
								break;
							case ColumnBase.ColumnType.type_String :
								if (stringArrays == null) stringArrays = new List<string[]>();
								stringArrays.Add(cb.stringData);
								break;
						}
					}
				}
			}

			internal bool VerifyRow(int index)
			{
				if (checkRow == false)
					return true;
				if (doubleArrays != null)
				{
					foreach (doubleType[] ds in doubleArrays)
						if (ds[index].Value != doubleType.NULL_DOUBLE) //-1e307 is assumed as mapped NULL
							return true;
				}
				if (decimalArrays != null)
				{ 
					foreach (decimalType[] ds in decimalArrays)
						if (ds[index].Value != decimal.MinValue) //MinValue is assumed as mapped NULL
							return true;
				}
				if (stringArrays != null)
				{
					foreach (string[] ss in stringArrays)
						if (ss[index].Length > 0)
							return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Snapshot of a measure's or dimension's keys handed to GetValuesForColumns: dimension
		/// number, group, table source and, for small dimensions, an explicit id list per key
		/// column.
		/// </summary>
		protected sealed class MeasureDescriptor
		{
			internal int DimensionCount;
			internal int[] Dimensions;
			internal int[] Groups;
			internal string[] Tables;
			internal string[] ObjectSet;
			internal ColumnSpace.ServerSortEnum Sort;

			internal MeasureDescriptor(MeasureSpace ms, DataSpaceDBManager dm)
			{
				DimensionCount = ms.DimensionCount;
				Dimensions = new int[DimensionCount];
				Groups = new int[DimensionCount];
				Tables = new string[DimensionCount];
				ObjectSet = new string[DimensionCount];
				Sort = ms.serverSort;

				//TakeMeasureDescriptor
				byte[] measureDims = new byte[DIMENSION_MAX];
				for (int j = 0; j < DimensionCount; j++)
				{
					DimensionSpace space = ms.Columns[j].ReferenceSpace as DimensionSpace;
					if (space != null)
					{
						int dim = space.Dimension;
						// A second dimension with the same number takes the redirected dimension
						// and group; without a redirection both slots stay 0.
						if (dim == 0 || measureDims[dim] == 0)
						{
							Dimensions[j] = dim;
							Groups[j] = space.GroupID;
						}
						else
						{
							int redir = dm.GetRedirection(dim, space.GroupID);
							if (redir > 0)
							{
								Dimensions[j] = redir & 0x0ff;
								Groups[j] = redir >> 8;
							}
						}
						Tables[j] = space.TableSource;
						measureDims[dim] = 1; //help ensure of non-duplicity dimensions
						
						//streching single dimension lookup for more then one
						if (space.LoadedRows > 1 && space.LoadedRows < 8)
						{
							string set = " in (";
							for (int k = 1; k < space.LoadedRows; k++)
							{ 
								if (k > 1) set += ",";
								set += space.ID[k];
							}
							ObjectSet[j] = set + ")";
						}
					}
				}
			}

			/// <summary>
			/// Single-key variant used for attribute loading and for SetFinalSettings on dimension
			/// columns; the source is wrapped as a subquery, e.g. "(SELECT Id FROM Object2 WHERE
			/// GroupId=7)".
			/// </summary>
			internal MeasureDescriptor(DimensionSpace ds)
			{
				DimensionCount = 1;
				Dimensions = new int[DimensionCount];
				Groups = new int[DimensionCount];
				Tables = new string[DimensionCount];
				ObjectSet = new string[DimensionCount];
				Dimensions[0] = ds.Dimension;
				Groups[0] = ds.GroupID;
				Tables[0] = "(SELECT Id FROM " + ds.TableSource + ")";
			}
		}
		#endregion 

		#region abstract members
		/// <summary>
		/// Create command for specifieddata command object
		/// </summary>
		/// <param name="connection">Opened connection</param>
		/// <param name="forLoad">True when the command structure returns data</param>
		protected abstract void CreateCommand(DbConnection connection, bool forLoad);
		/// <summary>
		/// Called in the finally blocks of LoadFromDB and SaveToDB.
		/// </summary>
		protected abstract void Finalizer();

		/// <summary>
		/// Callers read the readers by position: relations as two ints, groups as dimension, group
		/// id and name, dimensions as int, string, string, byte, hierarchies as child and parent
		/// keys, and dictionaries as four strings starting with variable and field.
		/// </summary>
		protected abstract DbDataReader GetRelations();
		protected abstract DbDataReader GetGroups();
		protected abstract DbDataReader GetObjects(int dimension, int groupId, string listOfIdStr);
		protected abstract DbCommand PrepareVariableQuery();
		protected abstract DbDataReader GetDimension(string tableName, int dimension);
		protected abstract DbDataReader GetHierarchy(int dimension, int slaveGroup, int masterGroup);
		protected abstract DbDataReader GetParentChildHierarchy(DimensionSpace dimension, string relationName);
		protected abstract DbDataReader GetValuesForColumns(MeasureDescriptor measure, List<ColumnBase> column, DatePoint baseDate);
		
		protected abstract DbDataReader GetDictionary();

		/// <summary>
		/// The schema table must contain DataVersionId, the start time column, ObjectId&lt;n&gt;
		/// columns and the variables' field expressions; PrepareTableColumns removes every other
		/// column.
		/// </summary>
		protected abstract DataTable GetSchemeForBulk(string factTable);
		protected abstract void BulkCopy(DataTable table);
		/// <summary>
		/// Returns the name of the created table, which PrepareDimension stores as the dimension's
		/// TableSource.
		/// </summary>
		protected abstract string CreateTableForBulk(DataTable table);
		protected abstract void UpdateData(string factTable, DataTable table, List<ColumnBase> list);
		protected abstract void InsertData(string factTable, DataTable table, List<ColumnBase> list);
		/// <summary>
		/// Receives the date range array from CollectSingularDateRanges, whose non-zero entries
		/// mark saved periods.
		/// </summary>
		protected abstract void DeleteData(string tableName, ColumnBase column, int[] dateArray);
		
		protected abstract int GetVersion(string version);
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Dispose all resources.
		/// </summary>
		public abstract void Dispose();

		#endregion

		#region new classes inserted while merging the new ERP kernel  (CyraVex.Expert) !!!

		protected virtual String StartTimeColumn { get { return "Start"; } }
		/// <summary>
		/// Local time as yyyyMMdd HH:mm:ss.fff wrapped in single quotes, ready to be placed in SQL
		/// text.
		/// </summary>
		protected virtual string AuditDateStr { get { return "'" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss.fff") + "'"; } }
		/// <summary>
		/// Compared with DataColumn.DataType to decide whether a double is saved as a DateTime.
		/// </summary>
		private static Type typeDateTime = Type.GetType("System.DateTime");
		
		protected abstract void DeleteTable(string tableName);

		#region PreLoader section

		#region Public interface
		// Maximum number of rows allowed before auto split in case dimension path preLoad
		public int PreLoadUpperLimit;

		// Maximum count of the split for dimension path preload in one measure
		// This property is used while all dimension preload is succeeded and the program will pack it down from at least then preLoadUpperLimit 
		// into the space with less then this constant count
		public int PreLoadBaseLimit = 2000000;

		/// <summary>
		/// The order of values matters: recursion stops once the state is above LoadCurrentSpace,
		/// PreLoadMeasures resets states up to BreakCurrentSpace at the next measure,
		/// BreakEachSpace skips every later measure, and Stop also sets Cancel.
		/// </summary>
		public enum PreLoadControlEnum { None, LoadCurrentSpace, BreakCurrentSpace, BreakEachSpace, Stop };
		
		/// <summary>
		/// User notifier to inform about split's size
		/// </summary>
		public delegate PreLoadControlEnum PreLoadControlDelegate(Object sender, MeasureSpace measure, Int32 estimatedRows);
		/// <summary>
		/// Asked at most once per measure, when its row count first exceeds PreLoadUpperLimit while
		/// the state is None; its answer becomes the new state.
		/// </summary>
		public PreLoadControlDelegate PreLoadControl;
		#endregion

		PreLoadControlEnum preLoadState = PreLoadControlEnum.None;

		// next is accessory to refresh begining stage info.
		int totalElements;
		/// <summary>
		/// The estimate passed to PreLoadControl is (LoadedRows / actualElement) * totalElements in
		/// integer arithmetic: 300,000 rows after 30 of 120 elements gives 10,000 * 120 =
		/// 1,200,000.
		/// </summary>
		int actualElement;

		// intermediate UI process property
		MeasureSpace[] localMeasures;
		/// <summary>
		/// Per local measure, maps its dimension position to the master measure's dimension
		/// position.
		/// </summary>
		int[][] measureMappers;
		int[] measureLinked; //Specify to member of localMeasures array the actual common dimension count with master measure

		DimensionSpace[] localDimensions;
		/// <summary>
		/// Per local dimension, the master dimension position it fills.
		/// </summary>
		int[][] dimensionMappers;    //at now it represent fancy array because it always has only one member.

		/// <summary>
		/// Builds the master measure's rows before any values are read. Each PreLoader variable
		/// gets a local measure over the master dimensions it uses, filled by FillMeasure; the
		/// master then receives one row per combination of local rows and remaining dimension
		/// items. Measures without dimensions, or with a dimension that is neither a real dimension
		/// nor "Date", are left untouched.
		/// </summary>
		private void PreLoadMeasure(MeasureSpace measure)
		{
			// The split threshold goes back to PreLoadBaseLimit for each measure.
			PreLoadUpperLimit = PreLoadBaseLimit;	// This property is used while all dimension preload is succeeded and the program will pack it up from at least up to then preLoadUpperLimit.
			if (measure.DimensionCount == 0)
				return;
			int estimatedStages;
			for (int i = 0; i < measure.DimensionCount; i++)
			{
				DimensionSpace ds = measure.Columns[i].ReferenceSpace as DimensionSpace;
				if (ds == null || (ds.Dimension <= 0 && ds.GroupIdStr != "Date"))
					return; //*!*until ReferenceSpace will be the MeasureSpace, this case is out of range
			}

			// Stages are the default date count minus this measure's date count; when the measure
			// uses the default dates the result is 0 and the progress total is not changed.
			estimatedStages = dataSpace.DefaultDateDimension == null ? 1 : dataSpace.DefaultDateDimension.SourceBaseDates.Count;
			if (measure.DimensionCount > 0)
			{
				DimensionSpace dtdim = measure.Columns[0].ReferenceSpace as DimensionSpace;
				int cd = (dtdim != null && dtdim.GroupIdStr == "Date") ? dtdim.SourceBaseDates.Count : estimatedStages;
				estimatedStages -= cd;
			}

			DbCommand command = PrepareVariableQuery();

			int vectCo = measure.PreLoader.Count;
			for (int i = 0; i < vectCo; i++)
			{
				//entry preset condition
				measure.PreLoader[i].FieldExpression = " 1"; //extra condition is not set
				GetVariableFromDB(command, measure.PreLoader[i]);
				if (measure.PreLoader[i].Granularity == Granularity.Constant && Progress != null && estimatedStages != 0)
					progressArgs.Estimator.ChangeTotalStages(estimatedStages);
			}
			command = null;

			CreatePreLoadedMeasures(measure);
			for (int i = 0; i < localMeasures.Length; i++)
				FillMeasure(localMeasures[i]);

			// When the measure is made only of dimensions, the preloaded measures are added to the
			// data space directly. They are appended after the measures already loaded.
			if (measure.DimensionCount == measure.LoadedColumns)
			{
				// A dimension-only measure keeps no rows itself; its local measures are appended
				// to the data space instead, after the measures counted so far.
				Array.Resize(ref dataSpace.Measures, dataSpace.LoadedMeasures + localMeasures.Length);
				for (int i = 0; i < localMeasures.Length; i++)
				{
					localMeasures[i].DataSpace = dataSpace;
					dataSpace.Measures[dataSpace.LoadedMeasures + i] = localMeasures[i];
				}
				dataSpace.LoadedMeasures += localMeasures.Length;
				return;
			}

			OrderPreLoadedMeasures(measure);//arrange preloaded measures regarding to master (localMeasures, localDimensions)

			if (Progress != null)
			{
				progressArgs.CurrentSpace = measure;
				progressArgs.CurrentColumnList = null;
				Progress(this, progressArgs);
			}

			actualElement = 0;
			// Row 0 is not counted, so a first local measure with 121 rows gives 120 elements.
			totalElements = (localMeasures.Length != 0 ? localMeasures[0].LoadedRows : localDimensions[0].LoadedRows) - 1;
			if (localMeasures.Length != 0)
				RecursiveMeasurePreLoad(measure, 0);
			else
				RecursiveDimensionPreLoad(measure, 0);
			// The master index is ordered once, after all rows are added.
			measure.OrderByDimensions(0, 0, measure.LoadedRows - 1, measure.Index);

			// The local arrays are released so the next measure starts from fresh state.
			for (int i = 0; i < localMeasures.Length; i++)
				localMeasures[i] = null;
			for (int i = 0; i < localDimensions.Length; i++)
				localDimensions[i] = null;
			measureLinked = null;
			measureMappers = null;
			dimensionMappers = null;
		}


		/// <summary>
		/// A master dimension is used by a local measure when it is time and the variable's
		/// granularity is not constant, or when the variable has that dimension number. The local
		/// measure then gets one column per used dimension plus one double column "Atr&lt;i&gt;"
		/// bound to the variable, whose version falls back to 0, and SetFinalSettings runs on it.
		/// </summary>
		private void CreatePreLoadedMeasures(MeasureSpace measure)
		{
			localMeasures = new MeasureSpace[measure.PreLoader.Count];
			measureMappers = new int[measure.PreLoader.Count][];
			for (int i = 0; i < localMeasures.Length; i++)
			{
				VariableDescriptor vd = measure.PreLoader[i];
				MeasureSpace ms = new MeasureSpace();
				ms.Text = measure.Text;
				int[] mapper = new int[measure.DimensionCount];
				for (int j = 0; j < measure.DimensionCount; j++)
				{
					DimensionSpace ds = measure.Columns[j].ReferenceSpace as DimensionSpace;

					bool use = false;
					if (ds.Dimension == 0)
					{	// for dimension of date 
						if (vd.Granularity != Granularity.Constant)
							use = true;
					}
					else
					{	// for another dimensions
						for (int k = 0; k < vd.Dimensions.Length; k++)
						{
							if (vd.Dimensions[k] == ds.Dimension)
							{
								use = true;
								if (vd.ListOfDirectObjects == null)
									break; //all objects
								// take empty exception - all records for the dimension
								int indx = vd.ListOfDirectObjects.IndexOf(ds.GroupIdStr);
								// A direct-object block made only of the group name and its empty
								// terminator excludes the dimension: "Region", "" leaves it
								// unused, while "Region", "North", "" keeps it.
								if (indx < 0 || indx + 1 >= vd.ListOfDirectObjects.Count || !string.IsNullOrEmpty(vd.ListOfDirectObjects[indx + 1]))
									break; //not empty list -> break as if it was dimension variable
								use = false; //exception for empty in list of direct objects list 
								break;  //Done
							}
						}
					}
					if (use)
					{  //include measure column to preloaded measure definition
						// The mapper slot is written at the current dimension count, before the
						// column is added.
						mapper[ms.DimensionCount] = j;
						ColumnBase rx = new ColumnBase((ColumnBase.ColumnType.isSingleSelected | ColumnBase.ColumnType.isMultiplex));
						rx.ReferenceSpace = ds;
						ms.AddColumn(rx);
						ms.ExtendSpace();
					}
				}
				ms.EstablishSpace();

				//include measure column and manage descryptor
				ColumnBase col = new ColumnBase(ColumnBase.ColumnType.type_Double);
				col.Name = "Atr" + i;
				if ((vd.Version = dataSpace.Versions[vd.VersionName]) < 0)
					vd.Version = 0; //Final actual is not mandatory
				col.Variable = vd;
				ms.AddColumn(col);
				SetFinalSettings(col);

				localMeasures[i] = ms;
				measureMappers[i] = mapper;
			}
		}

		/// <summary>
		/// Repeated adjacent swaps order the spaces by descending Dimension, moving the mapper
		/// entries along; entries that are not dimensions are never swapped.
		/// </summary>
		private static void SortPreLoadedSpacesByDimension(ColumnSpace[] tab, int[][] tabMapper)
		{
			for (int i = 1; i < tab.Length; i++)
				for (int j = 1; j < tab.Length; j++)
				{
					DimensionSpace a = tab[j - 1] as DimensionSpace;
					DimensionSpace b = tab[j] as DimensionSpace;
					if (a != null && b != null && a.Dimension < b.Dimension)
					{
						ColumnSpace temp = b;
						b = (DimensionSpace)(tab[j] = a);
						tab[j - 1] = temp;
						int[] ib = tabMapper[j];
						tabMapper[j] = tabMapper[j - 1];
						tabMapper[j - 1] = ib;
					}
				}
		}

		// Help method order pre-loaded measures depending on the masters dimension order
		private void OrderPreLoadedMeasures(MeasureSpace measure)
		{
			measureLinked = new int[localMeasures.Length];
			for (int i = 0; i < measure.DimensionCount; i++)
				measure.BookmarkRow[i] = -1;

			//Compare masters dimension order with pre-loaded ones
			//localMeasures is filled with DimensionSpace and MeasureSpace in order; 
			//therefore, it searches first of all the order of dimension (two measure cannot have the same dimension). Then the measure-melasures can proceed normally.
			for (int i = 0; i < localMeasures.Length; i++)
			{
				MeasureSpace ms = localMeasures[i];
				int mapOffs = 0;
				int[] map = measureMappers[i];
				for (int j = 0; j < ms.DimensionCount; j++)
				{
					if (measure.BookmarkRow[map[j]] >= 0)
						mapOffs++;
				}

				if (mapOffs > 0)
				{
					for (int j = 0; j < ms.DimensionCount; j++)
						ms.BookmarkRow[j] = measure.BookmarkRow[map[j]];
					ms.PrepareSetValue(0); // arrange ms binarytree index
				}
				measureLinked[i] = mapOffs; //measure localMeasures[i] (but except DimensionSpace) has common dimension count with measure (master)

				for (int j = 0; j < ms.DimensionCount; j++)
					measure.BookmarkRow[map[j]] = 0;
			}

			//First of all dimension index in master measure must be sorted : The order of dimension is corresponding dimension measures in the Tree of Master measure  
			int unresolvedCounter = 0;
			for (int j = 0; j < measure.DimensionCount; j++)
				if (measure.BookmarkRow[j] < 0)
					unresolvedCounter++;

			// create the list of dimensions (DimensionSpace) used in master measure
			localDimensions = new DimensionSpace[unresolvedCounter];
			dimensionMappers = new int[unresolvedCounter][];
			unresolvedCounter = 0;
			for (int j = 0; j < measure.DimensionCount; j++)
			{
				if (measure.BookmarkRow[j] < 0)
				{
					localDimensions[unresolvedCounter] = measure.Columns[j].ReferenceSpace as DimensionSpace;
					(dimensionMappers[unresolvedCounter] = new int[1])[0] = j;
					unresolvedCounter++;
				}
			}

			//sort dimension by their dimension (sorting then in the master measure) - it solve path dimensional pre-load which is also an alternative to measure pre-load
			SortPreLoadedSpacesByDimension(localDimensions, dimensionMappers);
		}

		/// <summary>
		/// Nested loops over the local dimensions, from row 1, set the master bookmark; the deepest
		/// level adds a master row per item. Dimensions of 10 and 5 items add 50 rows, and
		/// actualElement counts only the 10 outer items.
		/// </summary>
		private void RecursiveDimensionPreLoad(MeasureSpace measure, int level)
		{   //recursion only in localDimensions
			if (preLoadState > PreLoadControlEnum.LoadCurrentSpace)
				return; //break to the top-level
			DimensionSpace ds = localDimensions[level];
			int[] dimIds = ds.ID;
			int dim = dimensionMappers[level][0];
			int[] bookmark = measure.BookmarkRow;
			if (++level >= localDimensions.Length)
			{  //direct inserting (its on end of recursion)
				for (int i = 1; i < ds.LoadedRows; i++)
				{
					bookmark[dim] = dimIds[i];
					measure.AddRow();
				}
			}
			else
			{	//get from other level [recursion]
				for (int i = 1; i < ds.LoadedRows; i++)
				{
					if (level <= 1) actualElement++; //change age to only first 2 levels of breaking
					bookmark[dim] = dimIds[i];
					RecursiveDimensionPreLoad(measure, level);
				}
			}
			if (PreLoadControl != null && (preLoadState == PreLoadControlEnum.None) && measure.LoadedRows > PreLoadUpperLimit)
				preLoadState = PreLoadControl(this, measure, (measure.LoadedRows / actualElement) * totalElements);
		}

		/// <summary>
		/// Walks the rows of one local measure, through its Index, and copies their keys into the
		/// master bookmark before going deeper. Without a linked dimension all rows from 0 are
		/// walked; with one, only the contiguous index run matching the bookmark, widened through
		/// NextIndexPosition in both directions. The last local measure hands over to dimension
		/// recursion, or adds a master row when no local dimensions exist.
		/// </summary>
		private void RecursiveMeasurePreLoad(MeasureSpace measure, int level)
		{	//recursion only in localMeasures
			if (preLoadState > PreLoadControlEnum.LoadCurrentSpace)
				return; //break
			MeasureSpace ms = localMeasures[level];
			int[] mapper = measureMappers[level];
			int lowLimit = 0;
			int uppLimit = ms.LoadedRows - 1;
			int[] bookmark = measure.BookmarkRow;
			if (measureLinked[level] > 0)
			{		//there is common dimension between master measure and vector measure
				for (int j = 0; j < ms.DimensionCount; j++)
					ms.BookmarkRow[j] = bookmark[mapper[j]];
				uppLimit = lowLimit = ms.FindPartialRowIndex(); // equal 
				if (lowLimit < 0) return; //generally impossible
				while (ms.NextIndexPosition(lowLimit, -1) >= 0) lowLimit--; // up loop
				while (ms.NextIndexPosition(uppLimit, +1) >= 0) uppLimit++; // low loop
			}

			bool recursiveLevel = (++level < localMeasures.Length);  //only true when it has to go to more elements deeper levels

			int[] dimCounts = ms.Index;
			for (int i = lowLimit; i <= uppLimit; i++)
			{
				if (level <= 1) actualElement++; //change age to only first 2 levels of breaking
				for (int j = 0; j < ms.DimensionCount; j++)
					bookmark[mapper[j]] = ms.Columns[j].integerData[dimCounts[i]];
				if (recursiveLevel)		// measure to measure
					RecursiveMeasurePreLoad(measure, level);
				else if (localDimensions.Length != 0)
					RecursiveDimensionPreLoad(measure, 0);
				else
					measure.AddRow();
			}
			if (PreLoadControl != null && (preLoadState == PreLoadControlEnum.None) && measure.LoadedRows > PreLoadUpperLimit)
				preLoadState = PreLoadControl(this, measure, (measure.LoadedRows / actualElement) * totalElements);
		}

		/// <summary>
		/// True only when every visited measure consists of dimension columns alone; measures
		/// skipped after BreakEachSpace or Stop do not affect the result. The loop bound is fixed
		/// first, so measures appended during preloading are not visited.
		/// </summary>
		private bool PreLoadMeasures()
		{
			bool retVal = true; //entry suposition
			preLoadState = PreLoadControlEnum.None;
			for (int m = dataSpace.LoadedMeasures, i = 0; i < m; i++)
			{
				if (preLoadState <= PreLoadControlEnum.BreakCurrentSpace)
					preLoadState = PreLoadControlEnum.None;
				if (preLoadState == PreLoadControlEnum.Stop) //sure stop day thank user decision, otherwise components of measure was loaded fragmentary
					progressArgs.Cancel = true;
				if (preLoadState == PreLoadControlEnum.None)  //break through all spaces
				{
					MeasureSpace ms = dataSpace.Measures[i];
					if (ms.PreLoader != null)
						PreLoadMeasure(ms);
					retVal &= (ms.DimensionCount == ms.LoadedColumns);
				}
			}
			return retVal;
		}
		#endregion
		#endregion
	}

}
