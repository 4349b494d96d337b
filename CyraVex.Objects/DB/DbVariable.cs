/*
 * Loads all variables together with their group assignments, their resolved types and the fields
 * of each type. LoadVariable runs four queries in a fixed order on one open connection. Variables
 * come first, then groups are attached to them by VariableId, then types replace each variable's
 * Type by Id, and last, type fields are attached to those types. Two dictionaries link the passes,
 * one keyed by variable Id and one by type Id. CreateInstance picks the Oracle or default SQL
 * loader, returning null for WinCC, and Load wraps the work in an open and a close.
 */
using System;
using System.Collections.Generic;
using CyraVex.Client;
using CyraVex.DB.Common;
using CyraVex.Types.Data;
using CyraVex.Types.Time;
using System.Data.Common;
using CyraVex.Log;

namespace CyraVex.Objects.DB
{
    class SqlVariable : DbVariable
    {
        internal SqlVariable(CyraVexConnection connection)
            : base(connection)
        {
        }
    }

    abstract class DbVariable : DbVariableQuery
    {
        protected CyraVexConnection connection;

        internal static DbVariable CreateInstance(CyraVexConnection connection)
        {
            switch (connection.ConfigurationInfo.Database.Type)
            {
                case ConfigurationInfo.DatabaseType.Oracle:
                    return new OracleVariable(connection);
                case ConfigurationInfo.DatabaseType.WinCC:
                    return null;
                default:
                    return new SqlVariable(connection);
            }
        }

        protected DbVariable(CyraVexConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Returns 0 on success or the nonzero code from LoadVariable. The connection is closed in
        /// either case.
        /// </summary>
        internal virtual int Load(List<CyraVexVariable> variables)
        {
            DbCommon dbCommon = DbFactory.GetInstance(connection);
            try
            {
                dbCommon.Open();
                int error = LoadVariable(dbCommon, variables);
                if (error != 0) return error;
            }
            finally
            {
                dbCommon.Close();
            }
            return 0;
        }

        protected virtual int LoadVariable(DbCommon dbCommon, List<CyraVexVariable> variables)
        {
            DbDataReader reader = null;
            try
            {
                // Maps each variable Id to its loaded object so group rows can be attached without
                // scanning the list. If an Id repeats, the map keeps the last row while both rows
                // stay in the list.
                Dictionary<int, CyraVexVariable> variablesMap = new Dictionary<int, CyraVexVariable>();

                reader = dbCommon.CreateCommand(SelectVariables).ExecuteReader();
                while (reader.Read())
                {
                    CyraVexVariable variable = new CyraVexVariable();
                    variable.Id = reader.GetInt32(0);
                    variable.IdStr = reader.GetString(1);
                    variable.ParentId = reader.GetInt32(2);
                    variable.Name = reader.GetString(3);
                    variable.RTFDescription = !reader.IsDBNull(4) ? reader.GetString(4) : null;
                    // Only the type Id is known at this point. The full type is swapped in after
                    // the VariableType rows are read.
                    variable.Type.Id = reader.GetInt32(5);
                    // Granularity is stored as a single byte and cast straight to the enum.
                    variable.Granularity = (Granularity)reader.GetByte(6);
                    variable.Language = (CyraVexVariable.AttribLang)reader.GetInt32(7);
                    variablesMap[variable.Id] = variable;
                    variables.Add(variable);
                }
                // Each reader is closed before the next command runs on the same connection.
                reader.Close();

                reader = dbCommon.CreateCommand(SelectVariableGroups).ExecuteReader();
                while (reader.Read())
                {
                    CyraVexVariable.VariableGroup variableGroup = new CyraVexVariable.VariableGroup();
                    variableGroup.VariableId = reader.GetInt32(0);
                    variableGroup.DimensionId = reader.GetInt32(1);
                    // A NULL GroupId becomes -1. Because of the outer join, a group with no
                    // matching row leaves GroupIdStr null.
                    variableGroup.GroupId = !reader.IsDBNull(2) ? reader.GetInt32(2) : -1;
                    variableGroup.GroupIdStr = !reader.IsDBNull(3) ? reader.GetString(3) : null;

                    CyraVexVariable variable;
                    // Group rows whose VariableId was not loaded above are dropped.
                    if (variablesMap.TryGetValue(variableGroup.VariableId, out variable))
                    {
                        variable.Groups.Add(variableGroup);
                    }
                }
                reader.Close();

                Dictionary<int, CyraVexVariable.VariableType> variableTypesMap = new Dictionary<int, CyraVexVariable.VariableType>();
                
                reader = dbCommon.CreateCommand(SelectVariableTypes).ExecuteReader();
                while (reader.Read())
                {
                    CyraVexVariable.VariableType variableType = new CyraVexVariable.VariableType();
                    variableType.Id = reader.GetInt32(0);
                    variableType.IdStr = reader.GetString(1);
                    variableType.Name = reader.GetString(2);
                    variableTypesMap[variableType.Id] = variableType;
                }
                reader.Close();

                // A variable whose type Id has no VariableType row keeps the Type that holds only
                // that Id.
                for (int i = 0; i < variables.Count; i++)
                {
                    CyraVexVariable.VariableType variableType;
                    if (variableTypesMap.TryGetValue(variables[i].Type.Id, out variableType))
                    {
                        variables[i].Type = variableType;
                    }
                }

                reader = dbCommon.CreateCommand(SelectVariableTypeFields).ExecuteReader();
                while (reader.Read())
                {
                    CyraVexVariable.VariableTypeField variableTypeField = new CyraVexVariable.VariableTypeField();
                    variableTypeField.Id = reader.GetInt32(0);
                    variableTypeField.IdStr = reader.GetString(1);
                    variableTypeField.VariableTypeId = reader.GetInt32(2);
                    variableTypeField.Name = reader.GetString(3);
                    // The stored byte is cast directly to DbType.
                    variableTypeField.Type = (DbType)reader.GetByte(4);
                    // A NULL Length or Prec becomes -1.
                    variableTypeField.Length = !reader.IsDBNull(5) ? reader.GetInt32(5) : -1;
                    variableTypeField.Prec = !reader.IsDBNull(6) ? reader.GetInt32(6) : -1;
                    variableTypeField.Nullable = GetBoolValue(reader.GetValue(7));
                    variableTypeField.Description = !reader.IsDBNull(8) ? reader.GetString(8) : null;
                    variableTypeField.OutputFormat = !reader.IsDBNull(9) ? reader.GetString(9) : null;

                    CyraVexVariable.VariableType variableType;
                    // Fields whose VariableTypeId is not in the map are skipped.
                    if (variableTypesMap.TryGetValue(variableTypeField.VariableTypeId, out variableType))
                    {
                        variableType.Fields.Add(variableTypeField);
                    }
                }
            }
            catch (DbException exception)
            {
                Logger.Error(exception);
                return -exception.ErrorCode;
            }
            finally
            {
                // Closes whichever reader was open last, including when an exception stops a pass
                // partway through.
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return 0;
        }

        /// <summary>
        /// Some providers return Nullable as a decimal rather than a bool. A decimal converts to
        /// true when it is nonzero, so 1m gives true and 0m gives false. Any other value must
        /// already be a bool, or the cast throws.
        /// </summary>
        private static bool GetBoolValue(object value)
        {
            if (value is decimal) return Convert.ToBoolean(value);
            return ((bool)value);
        }
    }

    abstract class DbVariableQuery
    {
        internal virtual string SelectVariables
        {
            get
            {
                return "SELECT Id, IdStr, ParentId, Name, RTFDescription, VariableTypeId, Granularity, AttribLang FROM Variable";
            }
        }

        internal virtual string SelectVariableGroups
        {
            get
            {
                // The outer join keeps VariableGroup rows whose GroupId has no matching Group row.
                return "SELECT vg.VariableId, vg.DimensionId, vg.GroupId, g.IdStr FROM VariableGroup vg LEFT OUTER JOIN [Group] g ON vg.GroupId = g.Id";
            }
        }

        internal virtual string SelectVariableTypes
        {
            get
            {
                return "SELECT Id, IdStr, Name FROM VariableType";
            }
        }

        internal virtual string SelectVariableTypeFields
        {
            get
            {
                return "SELECT Id, IdStr, VariableTypeId, Name, Type, Length, Prec, Nullable, Description, OutputFormat FROM VariableTypeField";
            }
        }
    }
}
