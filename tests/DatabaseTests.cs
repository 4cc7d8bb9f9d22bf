/*
 * Exercises DBManager and DBMetaManager directly on an item table that the constructor resets
 * before every fact. The facts cover execution with and without parameters, scalar and list reads,
 * and a statement run while a reader is open. They also cover adding and dropping columns and a
 * full database rebuild.
 */
using System.Collections.Generic;
using System.IO;
using Evlelor.Core;
using Xunit;

namespace Evlelor.Tests
{
	public class DatabaseTests
	{
		public DatabaseTests ()
		{
			TestEnvironment.Fresh ("item");
		}

		[Fact]
		public void ExecuteScalarAndLists ()
		{
			DBManager.Execute ("CREATE TABLE item (idItem integer primary key, name text)");
			Dictionary<string, object> @params = new Dictionary<string, object> { { "@name", "it's" } };
			// The @name parameter carries an apostrophe without escaping in the SQL text. The
			// failing insert on a missing table below returns false instead of throwing.
			Assert.True (DBManager.Execute ("INSERT INTO item (idItem, name) VALUES (1, @name)", @params, false));
			DBManager.Execute ("INSERT INTO item (idItem, name) VALUES (2, NULL)");
			Assert.Equal ("it's", DBManager.GetScalar ("SELECT name FROM item WHERE idItem = 1"));
			// GetScalar gives an empty string for a NULL column, and null for no row or for a
			// query on a missing table.
			Assert.Equal ("", DBManager.GetScalar ("SELECT name FROM item WHERE idItem = 2"));
			Assert.Null (DBManager.GetScalar ("SELECT name FROM item WHERE idItem = 3"));
			Assert.Null (DBManager.GetScalar ("SELECT name FROM missing"));
			Assert.False (DBManager.Execute ("INSERT INTO missing VALUES (1)", true));
			Assert.Equal (new List<string> { "1", "2" }, DBManager.GetStringList ("SELECT idItem FROM item ORDER BY idItem"));
			Assert.Equal (new List<int> { 2, 1 }, DBManager.GetOjectList ("SELECT idItem FROM item ORDER BY idItem DESC", r => r.GetInt32 (0)));
			Assert.Equal ("it's", DBManager.GetOject ("SELECT * FROM item ORDER BY idItem", r => r ["name"].ToString ()));
			Assert.Null (DBManager.GetOject ("SELECT * FROM item WHERE idItem = 9", r => r ["name"].ToString ()));
		}

		[Fact]
		public void ParameterisedStatementLeavesTheSharedConnectionOpenForAReaderInUse ()
		{
			DBManager.Execute ("CREATE TABLE item (idItem integer primary key, name text)");
			DBManager.Execute ("INSERT INTO item VALUES (1, 'a')");
			DBManager.Execute ("INSERT INTO item VALUES (2, 'b')");
			List<string> read = new List<string> ();
			// A parameterised write runs inside the reader callback, and the reader must still
			// deliver both rows, so that write cannot close the shared connection.
			DBManager.ProcessResult ("SELECT name FROM item ORDER BY idItem", reader => {
				read.Add (reader [0].ToString ());
				DBManager.Execute ("UPDATE item SET name = @name WHERE idItem = 9", new Dictionary<string, object> { { "@name", "x" } }, false);
			});
			Assert.Equal (new List<string> { "a", "b" }, read);
		}

		[Fact]
		public void AddColumnCreatesThenExtendsATable ()
		{
			Assert.False (DBMetaManager.IsTableExists ("item"));
			// AddColumn creates the table when it is missing, and adding price a second time is
			// expected to leave its default of 5 in place. The NULL id inserted below comes back
			// as 1.
			DBMetaManager.AddColumn ("item", "idItem", "integer", true);
			Assert.True (DBMetaManager.IsTableExists ("item"));
			Assert.False (DBMetaManager.IsColumnExists ("item", "price"));
			DBMetaManager.AddColumn ("item", "price", "int", false, false, "5");
			DBMetaManager.AddColumn ("item", "price", "int");
			DBManager.Execute ("INSERT INTO item (idItem) VALUES (NULL)");
			Assert.Equal ("1", DBManager.GetScalar ("SELECT idItem FROM item"));
			Assert.Equal ("5", DBManager.GetScalar ("SELECT price FROM item"));
			DBMetaManager.DeleteColumn ("item", "price");
			Assert.Equal ("", DBManager.GetScalar ("SELECT price FROM item"));
		}

		[Fact]
		public void RecreateDBStartsAnEmptyFileAndClearsTheFlag ()
		{
			DBManager.Execute ("CREATE TABLE item (idItem integer)");
			int restores = 0;
			System.EventHandler<DBRestoreStartedEvent> started = (s, e) => restores++;
			EventsHandler.OnDBRestoreStarted += started;
			// RecreateDB raises OnDBRestoreStarted once, drops the old tables, clears
			// DBCreateInProcess, records the app version as current and leaves app.db3 in the data
			// folder. The handler is removed so later tests are not counted.
			Assert.True (DBManager.RecreateDB (true));
			EventsHandler.OnDBRestoreStarted -= started;
			Assert.Equal (1, restores);
			Assert.False (DBMetaManager.IsTableExists ("item"));
			Assert.False (TestEnvironment.Platform.GetDefaultBool ("DBCreateInProcess"));
			Assert.Equal (TestEnvironment.Platform.AppVersion, TestEnvironment.Platform.CurrentVersion);
			Assert.True (File.Exists (Path.Combine (TestEnvironment.DataFolder, "app.db3")));
		}
	}
}
