/*
 * Supplies the Oracle SQL used to select objects into temporary tables, together with the builder
 * for fact-based filter queries. Most members return String.Format templates. {0} is the target
 * temporary table and {1} is a numeric suffix on the Object, ObjectRights and ObjectRelation table
 * names. {2} is either a ready list of IdStr literals, a LIKE pattern or a source table name, and
 * values are bound by name with a colon prefix. Every insert template writes (Id, Rights) rows and
 * keeps only those whose Rights has bit 1 set, using 255 when the user has no rights row.
 * CreateFilterQuery builds an INSERT into a dimension's TableSource from a V_ fact view or table.
 * For continuous dates it first runs CreateFactTable's snapshot statement and records that table
 * in tempList.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using CyraVex.Types.Data;
using static CyraVex.Types.Data.ObjectSelection;
using FormulaDescriptor = CyraVex.Types.Data.ObjectSelection.FormulaDescriptor;
using CyraVex.Objects;
using CyraVex.DataEngine;
using CyraVex.Client;
using CyraVex.Types.Time;

#endregion

namespace CyraVex.DataSpace.Manager.DB
{
	/// <summary>
	/// Implements the base class's SQL templates with Oracle syntax: NVL for defaults, BitAnd for
	/// the rights bit test and ROWNUM for ranking limits.
	/// </summary>
	internal class OracleObjectSelectionManager : DbObjectSelectionManager
	{	
		/// <summary>
		/// Połączenie do bazy danych.
		/// </summary>
		internal OracleObjectSelectionManager(CyraVexConnection connection) : base(connection) {}
		
		/// <summary>
		/// Zwraca identyfikator wymiaru na podstawie identyfikatora grupy o podanym 
		/// unikalnym teksowym identyfikatorze.
		/// parametry:
		/// - idStr - unikalny tekstowy identyfikator grupy.
		/// </summary>
		internal override string SelectDimensionIdByGroupIdStr {
			get {
				// Reads GroupORA with the single bind :idStr; when no group has that IdStr the
				// query yields no row.
				return "SELECT DimensionId FROM GroupORA WHERE IdStr = :idStr";
			}
		}
		
		/// <summary>
		/// Szablon zapytania tworzącego tabelę tymczasową wykorzystywaną do optymalizacji
		/// operacji selekcji na poziomie obiektów.
		/// parametry:
		/// - tableName - nazwa tworzonej tabeli tymczasowej.
		/// </summary>
		internal override string CreateTemporaryTable {
			get {
				// The predicate 0 = 1 matches no row, so the table gets only the column shape Id,
				// Rights from ObjectRights0. The Insert templates select exactly these two columns
				// in this order.
				return "CREATE TABLE {0} "+
					" AS SELECT ObjectId Id, Rights Rights FROM ObjectRights0 WHERE 0 = 1";
			}
		}
		
		/// <summary>
		/// Zwraca szablon zapytania tworzącego indeks na tabeli tymczasowej.
		/// </summary>
		internal override string CreateTemporaryTableIndex {
			get {
				// The index name is the table name plus IDX, and DeleteTemporaryTableIndex
				// rebuilds the same name. Being unique on Id, it makes any insert of an Id already
				// in the table raise a unique-constraint error.
				return "CREATE UNIQUE INDEX {0}IDX ON {0} ( Id )";
			}
		}
		
		/// <summary>
		/// Zwraca szablon zapytania usuwającego indeks tabeli tymczasowej.
		/// </summary>
		internal override string DeleteTemporaryTableIndex {
			get {
				// Must be formatted with the same table name given to CreateTemporaryTableIndex so
				// that the IDX suffix names the same index.
				return "DROP INDEX {0}IDX";
			}
		}
		
		/// <summary>
		/// Zwraca identyfikatory obiektów z podanej grupy, dla których dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// </summary>
		internal override string InsertGroup {
			get {
				// The LEFT OUTER JOIN keeps objects with no rights row for :userId, and NVL turns
				// their null Rights into 255. BitAnd(255, 1) = 1, so they pass. An object with
				// Rights 6 gives BitAnd 0 and is dropped. The bind is named :groupId.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT o.Id Id, NVL(orr.Rights, 255) Rights FROM Object{1} o" +
					" LEFT OUTER JOIN ObjectRights{1} orr ON o.Id = orr.ObjectId AND orr.UserId = :userId" +
					" WHERE o.GroupId = :groupId ) q WHERE BitAnd(q.Rights ,1) <> 0";
			}
		}

		/// <summary>
		/// Zwraca identyfikatory obiektów dla podrzędnej grupy, których obiekt nadrzędny należy do określonego zbioru obiektów oraz
		/// dla których dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// - parentGroupId - identyfikator grupy obiektu nadrzędnego.
		/// - idStrs - lista unikalnych tekstowych identyfikatorów obiektów.
		/// </summary>
		internal override string InsertObjectsToUpperGroup {
			get {
				// Walks relations upward: starting from child objects whose IdStr is in {2}, it
				// inserts their parents in :parentGroupId. The rights check applies to the parent.
				// DISTINCT collapses a parent reached through several listed children into one
				// row. {2} must be a non-empty comma-separated literal list, because IN () is not
				// valid Oracle syntax.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT DISTINCT orr.ParentObjectId Id, NVL(or2.Rights, 255) Rights FROM ObjectRelation{1} orr" +
					" LEFT OUTER JOIN ObjectRights{1} or2 ON orr.ParentObjectId = or2.ObjectId AND or2.UserId = :userId" +
					" WHERE orr.GroupId = :groupId AND orr.ParentGroupId = :parentGroupId" +
					" AND orr.ObjectId IN ( SELECT Id FROM Object{1} WHERE IdStr IN ({2}) )" +
					" ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}

		/// <summary>
		/// Zwraca identyfikatory obiektów dla podrzędnej grupy, których obiekt nadrzędny nie należy do określonego zbioru obiektów
		/// oraz dla których dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// - parentGroupId - identyfikator grupy obiektu nadrzędnego.
		/// - idStrs - lista unikalnych tekstowych identyfikatorów obiektów.
		/// </summary>
		internal override string InsertObjectsNegationToUpperGroup {
			get {
				// A parent is inserted when at least one of its children in :groupId is outside
				// the {2} list, even if its other children are in it.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT DISTINCT orr.ParentObjectId Id, NVL(or2.Rights, 255) Rights FROM ObjectRelation{1} orr" +
					" LEFT OUTER JOIN ObjectRights{1} or2 ON orr.ParentObjectId = or2.ObjectId AND or2.UserId = :userId" +
					" WHERE orr.GroupId = :groupId AND orr.ParentGroupId = :parentGroupId" +
					" AND orr.ObjectId NOT IN ( SELECT Id FROM Object{1} WHERE IdStr IN ({2}) )" +
					" ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}
		/// <summary>
		/// Zwraca identyfikatory obiektów dla podrzędnej grupy, których obiekt nadrzędny spełnia określone kryterium filtrowania
		/// oraz dla którego dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// - parentGroupId - identyfikator grupy obiektu nadrzędnego.
		/// - pattern - kryterium filtrowania.
		/// </summary>
		internal override string InsertObjectsFilterToUpperGroup {
			get {
				// {2} sits inside quotes and is applied with LIKE to the child Name, so Oracle
				// wildcards % and _ work. The child lookup in Object{1} is not limited to a group;
				// only the relation row's GroupId limits it.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT DISTINCT orr.ParentObjectId Id, NVL(or2.Rights, 255) Rights FROM ObjectRelation{1} orr" +
					" LEFT OUTER JOIN ObjectRights{1} or2 ON orr.ParentObjectId = or2.ObjectId AND or2.UserId = :userId" +
					" WHERE orr.GroupId = :groupId AND orr.ParentGroupId = :parentGroupId" +
					" AND orr.ObjectId IN ( SELECT Id FROM Object{1} WHERE Name LIKE '{2}' )" +
					" ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}
		
		/// <summary>
		/// Zwraca identyfikatory obiektów dla podrzędnej grupy, których obiekt nadrzędny należy do określonego zbioru obiektów oraz
		/// dla których dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// - idStrs - lista unikalnych tekstowych identyfikatorów obiektów.
		/// </summary>
		internal override string InsertObjectsForGroup {
			get {
				// Direct membership without the relation table: objects of :groupId whose IdStr is
				// listed in {2}, with the same default-255 rights rule.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT o.Id Id, NVL(orr.Rights, 255) Rights FROM Object{1} o" +
					" LEFT OUTER JOIN ObjectRights{1} orr ON o.Id = orr.ObjectId AND orr.UserId = :userId" +
					" WHERE o.GroupId = :groupId AND o.IdStr IN ({2}) ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}

		/// <summary>
		/// Zwraca identyfikatory obiektów dla podrzędnej grupy, których obiekt nadrzędny nie należy do określonego zbioru obiektów
		/// oraz dla którego dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// - idStrs - lista unikalnych tekstowych identyfikatorów obiektów.
		/// </summary>
		internal override string InsertObjectsNegationForGroup {
			get {
				// Every object of :groupId whose IdStr is not in {2}. The list must still be
				// non-empty for the SQL to parse.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT o.Id Id, NVL(orr.Rights, 255) Rights FROM Object{1} o" +
					" LEFT OUTER JOIN ObjectRights{1} orr ON o.Id = orr.ObjectId AND orr.UserId = :userId" +
					" WHERE o.GroupId = :groupId AND o.IdStr NOT IN ({2}) ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}
		
		/// <summary>
		/// Zwraca identyfikatory obiektów dla podrzędnej grupy, których obiekt nadrzędny spełnia określone kryterium filtrowania
		/// oraz dla którego dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// - pattern - kryterium filtrowania.
		/// </summary>
		internal override string InsertObjectsFilterForGroup {
			get {
				// Matches Name against the LIKE pattern in {2} within :groupId only.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT o.Id Id, NVL(orr.Rights, 255) Rights FROM Object{1} o" +
					" LEFT OUTER JOIN ObjectRights{1} orr ON o.Id = orr.ObjectId AND orr.UserId = :userId" +
					" WHERE o.GroupId = :groupId AND o.Name LIKE '{2}' ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}
		
		/// <summary>
		/// Szablon zapytania zwracającego identyfikatory obiektów dla nadrzędnej grupy, których obiekt podrzędny należy do określonego 
		/// zbioru obiektów oraz dla którego dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - variableSuffix - sufiks nazwy zmiennej.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// - parentGroupId - identyfikator grupy obiektu nadrzędnego.
		/// - idStrs - lista unikalnych tekstowych identyfikatorów obiektów.
		/// </summary>
		internal override string InsertObjectsToLowerGroup {
			get {
				// Walks relations downward: it inserts children in :groupId whose parent IdStr is
				// in {2}. The rights check is on the child. There is no DISTINCT here, unlike the
				// upward templates.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT orr.ObjectId Id, NVL(or2.Rights, 255) Rights FROM ObjectRelation{1} orr" +
					" LEFT OUTER JOIN ObjectRights{1} or2 ON orr.ObjectId = or2.ObjectId AND or2.UserId = :userId" +
					" WHERE orr.ParentGroupId = :parentGroupId AND orr.GroupId = :groupId AND orr.ParentObjectId IN(" +
					" SELECT Id FROM Object{1} WHERE IdStr IN ({2}) ) ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}

		/// <summary>
		/// Szablon zapytania zwracającego identyfikatory obiektów dla nadrzędnej grupy, których obiekt podrzędny nie należy do określonego 
		/// zbioru obiektów oraz dla którego dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - variableSuffix - sufiks nazwy zmiennej.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// - parentGroupId - identyfikator grupy obiektu nadrzędnego.
		/// - idStrs - lista unikalnych tekstowych identyfikatorów obiektów.
		/// </summary>
		internal override string InsertObjectsNegationToLowerGroup {
			get {
				// Inserts children whose parent is not among the listed objects. Every such
				// relation row contributes its child.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT orr.ObjectId Id, NVL(or2.Rights, 255) Rights FROM ObjectRelation{1} orr" +
					" LEFT OUTER JOIN ObjectRights{1} or2 ON orr.ObjectId = or2.ObjectId AND or2.UserId = :userId" +
					" WHERE orr.ParentGroupId = :parentGroupId AND orr.GroupId = :groupId AND orr.ParentObjectId NOT IN(" +
					" SELECT Id FROM Object{1} WHERE IdStr IN ({2}) ) ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}
		
		/// <summary>
		/// Szablon zapytania zwracającego identyfikatory obiektów dla nadrzędnej grupy, których obiekt podrzędny spełnia określone 
		/// kryterium filtrowania oraz dla którego dozwolony jest dostęp dla podanego użytkownika.
		/// parametry:
		/// - tableName - nazwa tabeli tymczasowej przechowującej znalezione identyfikatory obiektów.
		/// - variableSuffix - sufiks nazwy zmiennej.
		/// - grupId - identyfikator grupy.
		/// - userId - identyfikator użytkownika.
		/// - parentGroupId - identyfikator grupy obiektu nadrzędnego.
		/// - pattern - kryterium filtrowania.
		/// </summary>
		internal override string InsertObjectsFilterToLowerGroup {
			get {
				// Here the parent lookup is also limited by GroupId = :parentGroupId, so that
				// named bind appears twice in one statement. The upward filter template has no
				// such limit.
				return "INSERT INTO {0}" +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT orr.ObjectId Id, NVL(or2.Rights, 255) Rights FROM ObjectRelation{1} orr" +
					" LEFT OUTER JOIN ObjectRights{1} or2 ON orr.ObjectId = or2.ObjectId AND or2.UserId = :userId" +
					" WHERE orr.ParentGroupId = :parentGroupId AND orr.GroupId = :groupId AND orr.ParentObjectId IN (" +
					" SELECT Id FROM Object{1} WHERE GroupId=:parentGroupId AND Name LIKE '{2}' )" +
					"  ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}
		
		/// <summary>
		/// Zapytanie wybierające identyfikatory obiektów nadrzędnej grupy względem podrzędnych obiektów 
		/// z istniejącej tablicy tymczasowej, oraz sprawdzające dla podanego użytkownika czy ma prawa wybrania obiektu 
		/// w języku ObjectScript. 
		/// Użytkownik musi mieć prawa wybrania obiektu podrzędnego oraz obiektu nadrzędnego.
		/// Parametry zapytania:
		/// - insertedTableName - nazwa tabeli tymczasowej z wynikami selekcji.
		/// - sourceTableName - nazwa tabeli z wyselekcjonowanymi obiektami.
		/// - groupId - identyfikator grupy podrzędnej.
		/// - parentGroupId - identyfikator grupy nadrzędnej.
		/// - userId - identyfikator użytkownika selekcji.
		/// </summary>
		internal override string InsertUpperObjectFromLowerTable {
			get {
				// {2} is an existing table of child Ids. Each is joined to its relation rows
				// toward :parentGroupId, and the distinct parents are inserted. Only the parent's
				// rights are tested here. The children are exactly those already in {2}, and the
				// statement binds only :parentGroupId and :userId.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT DISTINCT orr.ParentObjectId Id, NVL(or2.Rights, 255) Rights" +
					" FROM {2} t JOIN ObjectRelation{1} orr ON orr.ObjectId = t.Id and orr.ParentGroupId = :parentGroupId" +
					" LEFT OUTER JOIN ObjectRights{1} or2 ON orr.ParentObjectId = or2.ObjectId AND or2.UserId = :userId ) q" +
					" WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}

		/// <summary>
		/// Zapytanie wybierające identyfikatory obiektów podrzędnej grupy względem nadrzędnych obiektów 
		/// z istniejącej tablicy tymczasowej, oraz sprawdzające dla podanego użytkownika czy ma prawa wybrania obiektu 
		/// w języku ObjectScript. 
		/// Użytkownik musi mieć prawa wybrania obiektu podrzędnego oraz obiektu nadrzędnego.
		/// Parametry zapytania:
		/// - insertedTableName - nazwa tabeli tymczasowej z wynikami selekcji.
		/// - sourceTableName - nazwa tabeli z wyselekcjonowanymi obiektami.
		/// - groupId - identyfikator grupy podrzędnej.
		/// - parentGroupId - identyfikator grupy nadrzędnej.
		/// - userId - identyfikator użytkownika selekcji.
		/// </summary>
		internal override string InsertLowerObjectFromUpperTable {
			get {
				// The reverse of the previous template: the parents come from table {2}, and the
				// children related to them in :groupId are inserted if the child's own rights bit
				// 1 is set.
				return "INSERT INTO {0} " +
					" SELECT q.Id Id, q.Rights Rights FROM (" +
					" SELECT orr.ObjectId Id, NVL(or2.Rights, 255) Rights FROM ObjectRelation{1} orr" +
					" JOIN {2} t ON orr.ParentObjectId = t.Id LEFT OUTER JOIN ObjectRights{1} or2 ON orr.ObjectId = or2.ObjectId AND or2.UserId = :userId" +
					" WHERE orr.GroupId = :groupId AND orr.ParentGroupId = :parentGroupId ) q WHERE BitAnd(q.Rights , 1) <> 0";
			}
		}

		/// <summary>
		/// Zapytanie służące do pobrania informacji o zmiennej.
		/// Parametry zapytania:
		/// - variable - tekstowy unikalny identyfikator zmiennej
		/// </summary>
		internal override string GetVariableInfo {
			get {
				// Binds :Zmienna and returns one row per VariableGroup row of the variable,
				// ordered by DimensionId. NVL reports a missing GroupId as -1.
				return "SELECT v.Id, v.Granularity, vg.DimensionId, NVL(vg.GroupId, -1), v.AttribLang FROM Variable v, VariableGroup vg WHERE v.IdStr = :Zmienna and v.Id = vg.VariableId ORDER BY vg.DimensionId";
			}
		}

		/// <summary>
		/// For a Continuous base date it appends to query a CREATE TABLE ... AS SELECT that keeps,
		/// for each combination of ObjectId columns, the row with the latest StartORA not after
		/// baseDate.Date. It returns the new table's name. Otherwise query is left untouched and
		/// the view name is returned. Nothing is executed here; CreateFilterQuery runs the
		/// statement.
		/// </summary>
		private String CreateFactTable(FormulaDescriptor formula, DatePoint baseDate, Dictionary<int,int> variableLevels, String languageSuffix, StringBuilder query) {

			// For example, a VariableGroup that prints as 12 with languageSuffix _PL gives
			// V_12_PL.
			String factTable = "V_" + formula.VariableGroup + languageSuffix;

			if (baseDate.Granularity == Granularity.Continuous) {
				String  unionFields = String.Empty;
				// Each key of variableLevels yields a column. For example, keys 1 and 3 give
				// ObjectId1,ObjectId3, which is used as both the partition and the leading sort
				// keys. Within a partition those columns are constant, so StartORA DESC decides
				// the order.
				foreach (int level in variableLevels.Keys) {
					if (unionFields.Length > 0) {
						unionFields += ",";
					}
					unionFields += "ObjectId" + level.ToString(); 
				}
				// With a null suffix the name is only TMP plus the two hex parts.
				String tableName = CreateTemporaryTableName(null);
				query.Append("CREATE TABLE ").Append(tableName).Append(" AS SELECT * FROM ("); 
				query.Append("SELECT ").Append(factTable).Append(".* , ROW_NUMBER() OVER (PARTITION BY ")
				     .Append(unionFields)
				     .Append(" ORDER BY ")
				     .Append(unionFields)
				     .AppendLine(", StartORA DESC) As locRowCount");
				query.Append(" FROM ")
				     .AppendLine(factTable);
				// The StartORA upper bound is taken from baseDate.Date as read after this call;
				// the call's return value is not used.
				baseDate.ResolveDate(baseDate, formula.DateRange.Start, baseDate.Granularity);
				// The snapshot is always built from rows with DataVersionId 0. CreateFilterQuery
				// filters the result again by its own versionId.
				query.Append(" WHERE DataVersionId = 0 and StartORA <= ")
				     .Append(baseDate.Date);
				query.AppendLine(") res"); 
				// ROW_NUMBER restarts at 1 in each partition, so this keeps exactly one row, the
				// newest, per object combination.
				query.AppendLine(" WHERE locRowCount = 1"); 
				factTable = tableName;
			}
			return factTable;

		}	

		/// <summary>
		/// Zwraca ciąg znaków będący zapytaniem tworzącym zestaw wynikowy zawierającym identyfikatory odpowiednich obiektów.
		/// </summary>
		/// <param name="formula">Opisuje parametry selekcji zastosowane do wyboru obiektów.</param>
		/// <param name="versionId">Identyfikator wersji danych. Wartość 0 oznacza dane bieżące.</param>
		/// <param name="baseDate">Identyfikuje datę stanowiącą datę porównawczą dla selekcji wychodzącej poza datę zmiennej lub sterownika</param>
		/// <param name="variableLevels">Hierarchia poziomów a zmiennej.</param>
		/// <param name="executionLevel">Poziom, na którym selekcja powinna zostać wykonywana.</param>
		/// <param name="sourceTable">Tabela źródłowa, na którą nałożony jest filtr dat..</param>
		/// <param name="dimension">Wymiar, na którym poddajemy obiekty selekcji.</param>
		/// <param name="languageSuffix">Patrz IDimension.LanguageSuffix</param>
		/// <returns>Ciąg znaków będący zapytaniem tworzącym zestaw wynikowy zawierającym identyfikatory odpowiednich obiektów.</returns>
		internal override string CreateFilterQuery(FormulaDescriptor formula, int versionId, DatePoint baseDate, Dictionary<int,int> variableLevels, CyraVexGroup executionLevel, string sourceTable, DimensionSpace dimension, string languageSuffix) {
			// columns selects the predicate form further down: 1 gives a plain WHERE, and anything
			// above 1 gives GROUP BY with HAVING. It starts as the number of variable levels. The
			// value 100 set below serves only to exceed 1.
			int columns = variableLevels.Count;
			string dateRangeSelect = null;
			// For non-continuous dates, the date filter becomes literal StartORA values. For
			// example, a start that resolves to 500 gives " AND StartORA = 500". If the stop
			// resolves to 530, it gives " AND StartORA BETWEEN 500 AND 530".
			if (baseDate.Granularity != Types.Time.Granularity.Continuous) {
				//Bieżący dzień w ciągłej wersji danych jest w tabeli V_access dostępny jako zakres dat Start - 1.1.3004.
				//Istotą dat nieciągłych jest to, że query z argumentami ma szansę wykorzystać założony indeks.
				DatePoint tmpDatePoint = new DatePoint();
				long dateStart = tmpDatePoint.ResolveDate(baseDate, formula.DateRange.Start, baseDate.Granularity);
				dateRangeSelect = " AND StartORA = " + dateStart;
				if (!formula.DateRange.Start.Equals(formula.DateRange.Stop)) {
					dateRangeSelect = " AND StartORA BETWEEN " + dateStart + " AND " + tmpDatePoint.ResolveDate(baseDate, formula.DateRange.Stop, baseDate.Granularity);
					// A range can return several fact rows per object, so grouping is forced.
					columns = 100;
				}

			}

			StringBuilder query = new StringBuilder();

			// For Continuous dates, query now holds the CREATE TABLE text; otherwise it is empty.
			String factTable = CreateFactTable(formula, baseDate, variableLevels, languageSuffix, query);

			// dateRangeSelect is null exactly when the granularity is Continuous. The snapshot
			// table must therefore exist before the returned INSERT, which reads from it, is run.
			if (dateRangeSelect == null) { //Wersja a day - temporary table must be take by session till the end 
				DbCommon.CreateCommand(query.ToString()).ExecuteNonQuery();
			} 

			// The builder is reused for the INSERT statement.
			query.Clear();
			query.Append("INSERT INTO ").Append(dimension.TableSource).Append(" ");
			// With ranking, the ordered inner SELECT is wrapped so that the outer ROWNUM limit is
			// applied after sorting. The outer SELECT returns only Id and Rights.
			if (formula.RankValue != 0) {
				query.AppendLine("SELECT Id, Rights FROM (");
			}
			query.Append("SELECT DISTINCT a.Id, a.Rights");
			// Oracle requires ORDER BY expressions of a SELECT DISTINCT to appear in its select
			// list, so the ranking predicate is added as a column.
			if (formula.RankValue != 0 && !string.IsNullOrEmpty(formula.Predicate)) {
				query.Append(", ")
				     .AppendLine(formula.Predicate);
			}
			query.Append(" FROM (SELECT * FROM ").Append(factTable).Append(" WHERE DataVersionId=").Append(versionId);
			if (dateRangeSelect != null) {
				query.Append(dateRangeSelect);
			}
			// Each non-empty name that resolves to a dimension with Dimension > 0 restricts the
			// matching ObjectId column to Ids already stored in that dimension's TableSource.
			// Unknown names (index < 0) and empty names are skipped.
			if (formula.DirectObjects != null) {
				DataEngine.DataSpace dataSpace = dimension.DataSpace; 
				foreach (string level in formula.DirectObjects) {
						
					if (!string.IsNullOrEmpty(level)) {
						int index = dataSpace.ConvertNameToIndex(level);
						if (index >= 0) {
							DimensionSpace dim = dataSpace.Dimensions[index];

							if (dim != null && dim.Dimension > 0) {

								query.Append(" AND ObjectId")
								     .Append(dim.Dimension)
								     .Append(" in (SELECT Id FROM ")
								     .Append(dim.TableSource)
								     .Append(")");
							}
						}
					}
				}
			}
			// ObjectsOnly uses an INNER join, so only source objects that have fact rows remain.
			// Otherwise a RIGHT OUTER join keeps every source object, with null fact columns where
			// none match. {Link} is filled in after the switch decides the linking column.
			query.Append(") v ")
			     .Append(formula.SelectionType == SelectionType.ObjectsOnly ? "INNER" : "RIGHT OUTER")
			     .Append(" JOIN (SELECT o.*, {Link} as Link FROM ")
			     .Append(sourceTable)
			     .Append(" o");
			String relField = "o.Id";
			// variableLevels maps a dimension id to the variable's group in that dimension. In the
			// Above case the execution-level objects are children, and facts are stored at their
			// parent, so the link is r.ParentObjectId. In the Below case the facts are at the
			// children, so one source object links to many fact rows, and columns = 100 forces
			// aggregation. Any other case links o.Id directly.
			switch(GetHierarchy(executionLevel, variableLevels[executionLevel.DimensionId])) {
				case HierarchyEnum.Above:
					query.Append(", ObjectRelation")
					     .Append(executionLevel.DimensionId)
					     .Append(" r WHERE o.Id = r.ObjectId and r.GroupId=")
			    		 .Append(executionLevel.Id)
					     .Append(" and r.ParentGroupId=")
					     .Append(variableLevels[executionLevel.DimensionId]);
					relField = "r.ParentObjectId";
					break;
				case HierarchyEnum.Below:
					query.Append(", ObjectRelation")
					     .Append(executionLevel.DimensionId)
					     .Append(" r  WHERE o.Id = r.ParentObjectId and r.ParentGroupId=")
			    		 .Append(executionLevel.Id) 
					     .Append(" and r.GroupId=")
					     .Append(variableLevels[executionLevel.DimensionId]);
					relField = "r.ObjectId";
					columns = 100;
					break;
			}
			// Fact rows are matched on the ObjectId column of the execution dimension; DimensionId
			// 2, for example, gives "a.Link = v.ObjectId2".
			query.Append(") a ON a.Link = v.ObjectId")
			     .Append(executionLevel.DimensionId);
			// The placeholder is replaced only here, after relField has been chosen.
			query.Replace("{Link}", relField);
			
			// Only SUM(, AVG( and COUNT( are recognised as aggregates, case-insensitively. Any
			// other predicate is row-level and sets columns to 1, which overrides an earlier 100.
			// For example, "Value > 10" becomes a WHERE, while "SUM(Value) > 10" with 3 columns
			// becomes GROUP BY a.Id, a.Rights HAVING SUM(Value) > 10.
			if (!string.IsNullOrEmpty(formula.Predicate)) {
				if (formula.Predicate.IndexOf("SUM(", StringComparison.OrdinalIgnoreCase) < 0 && 
				    formula.Predicate.IndexOf("AVG(", StringComparison.OrdinalIgnoreCase) < 0 &&
				    formula.Predicate.IndexOf("COUNT(", StringComparison.OrdinalIgnoreCase) < 0) {
					
					columns = 1;
				}
				
				if (formula.RankValue == 0) {
					if (columns == 1) {
						query.Append(" WHERE ").Append(formula.Predicate);
					} else {
						query.Append(" GROUP BY a.Id, a.Rights HAVING ").Append(formula.Predicate);
					}
				} else {
					// Ranking orders by the predicate: a positive RankValue sorts DESC so the
					// largest come first, and a negative one sorts ASC.
					if (columns > 1) {
						query.Append(" GROUP BY a.Id, a.Rights ");
					}
					query.Append(" ORDER BY ")
						.Append(formula.Predicate)
						.Append(formula.RankValue > 0 ? " DESC" : " ASC");
				}
				
			}	
			if (formula.RankValue != 0) {
				// The limit is the absolute RankValue; for example, -5 gives ASC ordering with
				// RowNum <= 5.
				query.Append(") WHERE RowNum <= ").Append(formula.RankValue > 0 ? formula.RankValue : -formula.RankValue);
			}
			// Only the continuous snapshot table is recorded in tempList. The V_ view name is
			// never added.
			if (dateRangeSelect == null)	
				tempList.Add(factTable);

			return query.ToString();
		}


		/// <summary>
		/// Zwraca losową nazwę tabeli tymczasowej dozwolną dla podanego typu bazy danych.
		/// Zastosowane podejście ma rozwiać wszelkie wątpliwości czy jednak moga powstąć kolizje nazw tabel tymczasowych.
		/// W dokumentacji produktu (system requirments) podano na jakiej platformie wymagana jest wersja oracle w której mamy dużo dłuższe nazwy tabel.
		/// </summary>
		/// <param name="suffix">Przyrostek nazwy.</param>
		/// <returns>Losowa nazwa tabeli tymczasowej.</returns>
		internal override string CreateTemporaryTableName(string suffix) {
			// The name is TMP, then the first four GUID bytes as an Int32 in hex (up to 8 digits),
			// then the low 40 bits of the UTC binary time in hex (up to 10 digits). That gives at
			// most 21 characters, or 24 with the IDX index suffix.
			string tableName = string.Format("TMP{0:X}{1:X}", BitConverter.ToInt32(Guid.NewGuid().ToByteArray(), 0), DateTime.UtcNow.ToBinary() & 0xFFFFFFFFFF);
			// A null or empty suffix leaves the name unchanged.
			if (!string.IsNullOrEmpty(suffix)) {
				tableName += suffix; 
			}
			return tableName;
		}
	}
}
