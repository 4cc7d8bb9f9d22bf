/*
 * Schema helpers on top of DBManager: existence checks by query, plus additive changes built as
 * SQL text. IsColumnExists probes by selecting the column and treats any failure as absence, while
 * IsTableExists counts matching rows in sqlite_master. AddColumn uses both checks to choose
 * between CREATE TABLE and ALTER TABLE ADD COLUMN.
 */
namespace Evlelor.Core
{
    using System;


    using Mono.Data.Sqlite;

    public class DBMetaManager
    {
        public DBMetaManager ()
        {
        }

        public static bool IsColumnExists(String table, string column)
        {
            // Uses the silent Execute overload, so a missing table or column returns false without
            // logging.
            return DBManager.Execute("SELECT " + column + " FROM " + table + " LIMIT 1", true);
        }

        public static bool IsTableExists(String table)
        {
        	string safeTable = table == null ? table : table.Replace("'", "''");
        	string sql = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='" + safeTable + "'";
        	string count = DBManager.GetScalar(sql);
            // GetScalar returns null on a query error, which is not "0", so that case reports the
            // table as present.
            if (count == "0") {
                return false;
            }
            return true;
        }

        /// <summary>
        /// If the table is missing, it is created with this single column; otherwise the column is
        /// added if missing. A key column is autoincremented when autoIncrement asks for it.
        /// </summary>
        public static void AddColumn(string table, string column, string type, bool key = false, bool autoIncrement = false, string defaultValue = null)
        {
        	string primaryKey = key ? "primary key" : string.Empty;
        	string autoincr = (key && autoIncrement) ? "autoincrement" : string.Empty;
        	string defaultVal = string.Empty;

            if (defaultValue != null && defaultValue.Length > 0 && type != "integer")
            {
                defaultVal = "default " + defaultValue;           
            } else if (defaultValue != null && defaultValue.Length > 0) {
            	defaultVal = "default '" + defaultValue.Replace("'", "''") + "'";           
            }

			// Only "int" is mapped, to "INTEGER"; any other type string passes through unchanged.
			type = ConvertTypeToSQLite(type);

            if (!IsTableExists(table))
            {
            	// Unused parts leave extra spaces, which SQLite tolerates. For example,
            	// AddColumn("item", "id", "int", true, true) gives CREATE TABLE item ("id" INTEGER
            	// primary key autoincrement ).
            	string sql = "CREATE TABLE " + table + " (\""+column+"\" " + type + " " + primaryKey + " " + autoincr + " " + defaultVal + ")";
            	DBManager.Execute(sql);
            } else if (!IsColumnExists(table, column)) {
            	string sql = "ALTER TABLE "+table+" ADD COLUMN \""+column+"\" " + type + " " + primaryKey + " " + autoincr + " " + defaultVal;
            	DBManager.Execute(sql);
            }
        }

        public static void DeleteColumn (string table, string column)
        {
            // Clears the column in every row; the column stays in the schema, and errors are not
            // logged.
            String sql = "UPDATE " + table + " SET " + column + " = NULL";
            DBManager.Execute(sql, true);              
        }

		private static string ConvertTypeToSQLite(string type)
		{
            if (type == "int") {
                return "INTEGER";
            }
			return type;
		}
    }
}
