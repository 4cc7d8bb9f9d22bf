/*
 * Static SQLite access for the app: one cached connection to a file under local application data,
 * shared by every helper. GetConnection opens it lazily and first rebuilds the database through
 * RecreateDB when the file is missing, the stored version differs from the app version, or the
 * "DBCreateInProcess" flag shows that an earlier rebuild did not finish. RecreateDB asks the
 * platform to restore a bundled copy via RestoreDB. If that fails, it creates an empty file and
 * runs createCommands. The query helpers hold DBLocker, run one statement, log SqliteExceptions to
 * the console and return false, null, default or an empty or partial list instead of throwing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.Common;

namespace Evlelor.Core
{
	using Mono.Data.Sqlite;

	public class DBManager
	{
		#region Public Static Methods
		/// <summary>
		/// Maps the current row of an open reader to a T; GetOject and GetOjectList call it once
		/// per row read, inside DBLocker.
		/// </summary>
		public delegate T ReadObjectDelegate<T>(DbDataReader reader);
		public delegate void ProcessResultDelegate(DbDataReader reader);


		/// <summary>
		/// A monitor lock, so it is reentrant: Execute holds it and then calls GetConnection, which
		/// locks it again on the same thread without blocking.
		/// </summary>
		public static Object DBLocker = new Object();
		static bool forceDeleteDB = false;

		/// <summary>
		/// Static field initializers, including keys declared further down, run before this body,
		/// so keys already exists here.
		/// </summary>
		static DBManager ()
		{
			keys.Add("constants" , "key");

			string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			dbPath = Path.Combine(folder, DB_NAME);
            // When set, the file is deleted before any connection exists, so the next
            // GetConnection finds it missing and rebuilds.
            if (forceDeleteDB) {
				File.Delete(dbPath);
            }
        }

        public DBManager ()
		{
		}

		public static void init()
		{
			// Prints every row of People to standard error as "(Row (col 'value') ...)", without
			// taking DBLocker around the read.
			SqliteConnection _connection = GetConnection();
			using (var command = _connection.CreateCommand())
			{
				command.CommandText = "SELECT * FROM People";
				using  (var reader = command.ExecuteReader())
				{
					while (reader.Read() )
					{
	
						Console.Error.Write("(Row ");
						Write(reader, 0);
						for (var i = 1; i < reader.FieldCount; i++)
						{
							Console.Error.Write(" ");
							Write(reader, i);
						}
						Console.Error.WriteLine(")");
                    }
                }               
            }      
        }

        /// <summary>
        /// Returns the cached connection, reopening it if closed. It takes DBLocker, so two first
        /// calls at once open one connection.
        /// </summary>
        public static SqliteConnection GetConnection()
        {
            lock (DBLocker)
            {
                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Closed)
                    {
                        connection.Open();
                    }
                    return connection;
                }
				// A missing file means a full build; this value is passed on, but RecreateDB
				// replaces it with RestoreDB's result.
				bool initFill = !File.Exists(dbPath);
				Console.WriteLine("DBCreateInProcess = " + IPlatformUtility.Instance.GetDefaultBool("DBCreateInProcess"));
				// Данные устарели или при загрузке было прервано создание БД
				if (initFill || IPlatformUtility.Instance.AppVersion != IPlatformUtility.Instance.CurrentVersion || IPlatformUtility.Instance.GetDefaultBool("DBCreateInProcess"))
                {
					RecreateDB(initFill);
                }

                // после перезагрузки
                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Closed)
                    {
                        connection.Open();
                    }
                    return connection;
                }
				// Reached when no rebuild ran or RestoreDB supplied the file, because RecreateDB
				// assigns connection only when it creates the file itself; the new connection is
				// cached for all later calls.
				SqliteConnection _connection = new SqliteConnection("Data Source=" + dbPath);
				_connection.Open ();

				return connection = _connection;
            }
        }

        /// <summary>
        /// A call with only sql binds to this overload, not to the one with an optional flag;
        /// failures are logged and swallowed with no result.
        /// </summary>
        public static void Execute(string sql)
        {
            lock (DBLocker)
            {
                using (var command = GetConnection().CreateCommand())
                {
                    command.CommandText = sql;
                    command.CommandType = System.Data.CommandType.Text;
                    try
                    {
                        command.ExecuteNonQuery();
					}
                    catch (SqliteException ex)
                    {
						Console.WriteLine("Sql command with error is " + sql);
						Console.WriteLine(ex);
                    }
                }
            }
        }

		/// <summary>
		/// Same as the one-argument form but reports failure: it returns false after any
		/// SqliteException, and logging is skipped when suppressException is true. DBMetaManager
		/// uses the silent form to probe the schema.
		/// </summary>
		public static bool Execute(string sql, bool suppressException = false)
		{
			bool success = true;
			lock (DBLocker)
			{
				using (var command = GetConnection().CreateCommand())
				{
					command.CommandText = sql;
					command.CommandType = System.Data.CommandType.Text;
					try
					{
						command.ExecuteNonQuery();
					}
					catch (SqliteException ex)
					{
						if (!suppressException) {
							Console.WriteLine("Sql command with error is " + sql);
							Console.WriteLine(ex);
						}
                        success = false;
					}
				}
			}
            return success;
		}

		public static bool Execute(string sql, Dictionary<string, object> paramsDict, bool suppressException = false)
		{
			bool success = true;
			lock (DBLocker)
			{
				using (var command = GetConnection().CreateCommand())
				{
					command.CommandText = sql;
					command.CommandType = System.Data.CommandType.Text;

					// Each key must match a parameter name in sql, e.g. "@id" for "WHERE id=@id".
					// The dictionary must be non-null because it is enumerated before the try.
					foreach (var val in paramsDict) {
						command.Parameters.AddWithValue(val.Key, val.Value);
                    }

					try
					{
						command.ExecuteNonQuery();
					}
					catch (SqliteException ex)
					{
						if (!suppressException) {
							Console.WriteLine("Sql command with error is " + sql);
							Console.WriteLine(ex);
						}
                        success = false;
					}

					command.Dispose();
				}
			}
            return success;
		}

		/// <summary>
		/// Only GetConnection takes DBLocker, and only briefly; the statement itself runs outside
		/// the lock.
		/// </summary>
		public static void ExecuteWithoutLock(string sql)
		{
            using (var command = GetConnection().CreateCommand())
            {
                command.CommandText = sql;
                command.CommandType = System.Data.CommandType.Text;
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    Console.WriteLine("Sql command with error is " + sql);
                    Console.WriteLine(ex);
                }
            }
		}

		public static string GetScalar(string sql)
        {
			lock (DBLocker)
			{
				using (var command = GetConnection().CreateCommand())
				{
					try
					{
						command.CommandText = sql;
						using (var reader = command.ExecuteReader())
						{
							if (reader.Read())
							{
								// A SQL NULL in the first column reads as DBNull, whose ToString
								// gives an empty string, so a null result means only that there
								// was no row or an error.
								return reader[0].ToString();
							}
							return null;
						}
					}
					catch (SqliteException ex)
					{
						Console.WriteLine(ex.Message);
						Console.WriteLine(ex.StackTrace);
						return null;
					}
				}
			}
        }

		public static List<string> GetStringList(string sql)
        {
			List<string> retList = new List<string>(0);
			lock (DBLocker)
			{
				using (var command = GetConnection().CreateCommand())
				{
					try
					{
						command.CommandText = sql;
						using (var reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								// Takes the first column of each row; if a SqliteException occurs
								// mid-read, the rows gathered so far are returned.
								retList.Add(reader[0].ToString());
							}
						}
					}
					catch (SqliteException ex)
					{
						Console.WriteLine(ex.Message);
						Console.WriteLine(ex.StackTrace);
					}
				}
			}
			return retList;
        }
		#endregion

		public static void Write(Mono.Data.Sqlite.SqliteDataReader reader, int index)
		{
			// Writes one column as "(name 'value')" to standard error.
			Console.Error.Write("({0} '{1}')", reader.GetName(index), reader[index]);
		}

		public static bool CheckDBIntegrity()
        {
			try {
			} catch (Exception ex) {
				Console.WriteLine(ex.StackTrace);
			}
			return true;
        }

        public static bool RecreateDB(bool exists)
        {
            lock (DBLocker)
            {
                try
                {
                    // Идет процесс обновления БД
                    IPlatformUtility.Instance.SaveDefaultBool("DBCreateInProcess", true);
                    
                    // The exists argument is overwritten here: it becomes true only when the
                    // platform restored the bundled file.
                    exists = RestoreDB();

                    // The version is stamped before building, so only DBCreateInProcess tells a
                    // later GetConnection that this run did not complete.
                    IPlatformUtility.Instance.CurrentVersion = IPlatformUtility.Instance.AppVersion;
                    if (!exists)
                    {
                     	Console.WriteLine("Create DB");
						// Creates an empty database file, then has the platform mark it to be
						// skipped from backups.
						SqliteConnection.CreateFile(dbPath);
						IPlatformUtility.Instance.SetSkipBackupAttribute(dbPath);
						var connectionNew = new SqliteConnection("Data Source=" + dbPath);
						connectionNew.Open();
						Console.Out.WriteLine("DBManager.GetConnection() connection open");
                        if (!exists)
                        {
                            // Statements run in array order on the new connection. Any failure
                            // jumps to the catch and returns false with the in-process flag still
                            // set, so the next GetConnection rebuilds again.
                            foreach (String command in createCommands)
                            {
                                using (SqliteCommand cmd = connectionNew.CreateCommand())
                                {
                                    cmd.CommandText = command;
                                    cmd.CommandType = System.Data.CommandType.Text;
                                    cmd.ExecuteNonQuery();
                                }
                            }
						}
						// Becomes the cached connection that GetConnection returns after this
						// call.
						connection = connectionNew;
					}

					// Обновление завершено
					IPlatformUtility.Instance.SaveDefaultBool("DBCreateInProcess", false);
					return true;
				}
				catch (Exception ex)
                {
					Console.WriteLine(ex.Message);
					Console.WriteLine(ex.StackTrace);
					return false;
                }
            }    
        }

		/// <summary>
		/// Filled in the static constructor with a single "constants" → "key" pair.
		/// </summary>
		public static Dictionary<string, string> keys = new Dictionary<string, string>();

		private static SqliteConnection connection = null;
		public static Dictionary<string, string> createCommandsMap = new Dictionary<string, string>();
		/// <summary>
		/// Used both for the local path and as the name the platform restores from its bundle.
		/// </summary>
		const string DB_NAME = "app.db3";
		private static string[] createCommands = new string[0];
		private static string dbPath;


		public static bool RestoreDB()
        {
            bool isSuccessful = false;
            Console.WriteLine("Restore DB from bundle");
			// The finished event is raised in finally, so listeners see it after success, failure
			// or an exception. During a rebuild both events fire while DBLocker is held.
			EventsHandler.ReachedOnDBRestoreStarted(null);
			try
            {
				isSuccessful = IPlatformUtility.Instance.RestoreDB(DB_NAME);
				return isSuccessful;
            }
            catch (Exception ex)
            {
				Console.WriteLine(ex.Message);
				Console.WriteLine(ex.StackTrace);
				return false;
			}
            finally
            {
				EventsHandler.ReachedOnDBRestoreFinished(null);
			}
        }

        public static T GetOject<T>(string sql, ReadObjectDelegate<T> readObject)
        {
            T retItem = default(T);
            // GetConnection is called before taking DBLocker because it locks on its own; the
            // shared connection is then used under the lock.
            var connection = GetConnection();

            lock (DBLocker)
            {
                using (var command = connection.CreateCommand())
                {
                    try
                    {
                        command.CommandText = sql;

                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // Only the first row is read. With no row or a SqliteException the
                                // result is default(T), e.g. null for classes, and exceptions of
                                // other types thrown by readObject propagate.
                                retItem = readObject(reader);
                            }
                        }
                    }
                    catch (SqliteException ex)
                    {
                        Console.WriteLine(ex.Message);
                        Console.WriteLine(ex.StackTrace);
                    }
                }
            }
            return retItem;
        }

        public static List<T> GetOjectList<T>(string sql, ReadObjectDelegate<T> readObject)
        {
            // An empty dictionary binds no parameters, so sql must contain none.
            return GetOjectList(sql, new Dictionary<string, object>(), readObject);
        }

        public static List<T> GetOjectList<T>(string sql, Dictionary<string, object> paramsDict, ReadObjectDelegate<T> readObject)
        {
            List<T> retList = new List<T>(0);
            var connection = GetConnection();

            lock (DBLocker)
            {
                using (var command = connection.CreateCommand())
                {
                    try
                    {
                        command.CommandText = sql;
                        foreach (var val in paramsDict) {
                            command.Parameters.AddWithValue(val.Key, val.Value);
                        }

                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // readObject is called once per row in result order; a
                                // SqliteException stops reading and returns the rows so far.
                                retList.Add(readObject(reader));
                            }
                        }
                    }
					catch (SqliteException ex)
					{
						Console.WriteLine(ex.Message);
						Console.WriteLine(ex.StackTrace);
					}
				}
			}
			return retList;
        }
        public static void ProcessResult(string sql, ProcessResultDelegate readObject)
        {
			var connection = GetConnection();

            lock (DBLocker)
            {
                using (var command = connection.CreateCommand())
                {
                    try
                    {
						command.CommandText = sql;
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The callback runs for each row while DBLocker is held, so other
                                // threads wait on the lock until it returns.
                                readObject(reader);
                            }
                        }
                    }
					catch (SqliteException ex)
					{
						Console.WriteLine(ex.Message);
						Console.WriteLine(ex.StackTrace);
					}
				}
			}
		}
	}
}
