// Stand-in for the maker's SmartFrame data framework, which no registry serves: only the members that the BLL and BasePage call.
// It builds parameterised SQL and runs it on MariaDB through MySqlConnector, with the connection string "SmartFrame" of Web.config.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using MySqlConnector;

namespace SmartFrame.DAL
{
    public enum CompareType { Equal, GreaterEqual, LessEqual, FuzzyMatch }

    public class SmartDbParameter
    {
        public readonly string Name, Column;
        public readonly DbType DbType;
        public readonly object Value;
        public readonly CompareType CompareType;

        public SmartDbParameter(string name, DbType dbType, object value, CompareType compareType = CompareType.Equal)
            : this(name, name, dbType, value, compareType) { }

        public SmartDbParameter(string name, string column, DbType dbType, object value, CompareType compareType)
        {
            Name = name; Column = column; DbType = dbType; CompareType = compareType;
            Value = compareType == CompareType.FuzzyMatch ? "%" + value + "%" : value;
        }
    }

    public interface IDbCommandBuilder
    {
        string CommandText { get; }
        List<SmartDbParameter> Parameters { get; }
    }

    public static class DbCommandBuilderFactory
    {
        private class DbCommandBuilder : IDbCommandBuilder
        {
            public string CommandText { get; set; }
            public List<SmartDbParameter> Parameters { get; set; }
        }

        private static readonly string[] Operators = { "=", ">=", "<=", "LIKE" };

        public static IDbCommandBuilder GetSelectDbCommandBuilder(List<string> columns, string table, List<SmartDbParameter> conditions)
        {
            return Build("SELECT " + (columns == null ? "*" : string.Join(",", columns)) + " FROM " + table, conditions);
        }

        public static IDbCommandBuilder GetDeleteDbCommandBuilder(string table, List<SmartDbParameter> conditions)
        {
            return Build("DELETE FROM " + table, conditions);
        }

        private static IDbCommandBuilder Build(string sql, List<SmartDbParameter> conditions)
        {
            if (conditions.Count > 0)
                sql += " WHERE " + string.Join(" AND ", conditions.Select(p => p.Column + " " + Operators[(int)p.CompareType] + " @" + p.Name));
            return new DbCommandBuilder { CommandText = sql, Parameters = conditions };
        }
    }

    public class DatabaseFacade
    {
        private static MySqlConnection Connect()
        {
            return new MySqlConnection(ConfigurationManager.ConnectionStrings["SmartFrame"].ConnectionString);
        }

        private static MySqlCommand Command(IDbCommandBuilder builder, MySqlConnection connection)
        {
            MySqlCommand command = new MySqlCommand(builder.CommandText, connection);
            foreach (SmartDbParameter p in builder.Parameters)
                command.Parameters.Add(new MySqlParameter("@" + p.Name, p.Value) { DbType = p.DbType });
            return command;
        }

        public DataTable GetDataTable(IDbCommandBuilder builder, string tableName)
        {
            DataTable table = new DataTable(tableName);
            using (MySqlConnection connection = Connect())
                new MySqlDataAdapter(Command(builder, connection)).Fill(table);
            return table;
        }

        public int ExecuteNonQuery(IDbCommandBuilder builder)
        {
            using (MySqlConnection connection = Connect())
            {
                connection.Open();
                return Command(builder, connection).ExecuteNonQuery();
            }
        }

        /// <summary>Inserts the table's new rows and updates its changed ones by key in the database table of its name, then accepts the changes.</summary>
        public void Update(DataTable table)
        {
            using (MySqlConnection connection = Connect())
            {
                MySqlDataAdapter adapter = new MySqlDataAdapter("SELECT * FROM " + table.TableName, connection);
                new MySqlCommandBuilder(adapter) { ConflictOption = ConflictOption.OverwriteChanges };
                adapter.Update(table);
            }
        }
    }
}

namespace SmartFrame.Common.Log
{
    public interface ILogger
    {
        void WriteException(Exception e);
    }

    public static class LoggerFactory
    {
        private class TraceLogger : ILogger
        {
            public void WriteException(Exception e)
            {
                HttpContext.Current?.Trace.Warn("SmartFrame", e.Message, e);
            }
        }

        public static ILogger GetInstance()
        {
            return new TraceLogger();
        }
    }
}
