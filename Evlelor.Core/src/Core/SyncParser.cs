using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Json;
using System.Text;

namespace Evlelor.Core
{
	/// <summary>
	/// Brings the local database up to the server's: asks the feed for what changed after the
	/// local db_version and writes it in, creating tables and columns as the feed names them.
	/// </summary>
	public class SyncParser
	{
		/// <summary>
		/// FEED_URL ends where the version goes; FILTERED_FEED_URL takes {0} the version and
		/// {1} the client id. Configuration.Init sets both.
		/// </summary>
		public static string FEED_URL;
		public static string FILTERED_FEED_URL;

		public SyncParser ()
		{
		}

		/// <summary>
		/// A client id of 0 asks for the unfiltered feed. Nothing changes when the server does not
		/// answer "ok".
		/// </summary>
		public void Import (int clientId)
		{
			string version = Constants.GetStringConstant ("db_version") ?? "0";
			string url = clientId == 0 ? FEED_URL + version : string.Format (FILTERED_FEED_URL, version, clientId);
			byte[] response = HttpUtil.Post (url, new NameValueCollection ());
			if (response == null) {
				return;
			}
			JsonObject feed = (JsonObject)JsonValue.Parse (Encoding.UTF8.GetString (response));
			if ((string)feed ["status"] != "ok") {
				return;
			}
			foreach (JsonValue table in (JsonArray)feed ["tables"]) {
				ImportTable ((JsonObject)table);
			}
		}

		/// <summary>
		/// The key column comes first, as the table's primary key; rows are replaced whole by key.
		/// </summary>
		private static void ImportTable (JsonObject table)
		{
			string name = (string)table ["name"];
			JsonObject columns = (JsonObject)table ["columns"];
			string key = KeyColumn (name);
			DBMetaManager.AddColumn (name, key, (string)columns [key], true);
			foreach (KeyValuePair<string, JsonValue> column in columns) {
				if (column.Key != key) {
					DBMetaManager.AddColumn (name, column.Key, (string)column.Value);
				}
			}
			if (!table.ContainsKey ("rows")) {
				return;
			}
			foreach (JsonValue row in (JsonArray)table ["rows"]) {
				List<string> names = new List<string> ();
				List<string> placeholders = new List<string> ();
				Dictionary<string, object> @params = new Dictionary<string, object> ();
				foreach (KeyValuePair<string, JsonValue> cell in (JsonObject)row) {
					string placeholder = "@p" + placeholders.Count;
					names.Add ("\"" + cell.Key + "\"");
					placeholders.Add (placeholder);
					@params.Add (placeholder, ToDbValue (cell.Value));
				}
				DBManager.Execute ("INSERT OR REPLACE INTO \"" + name + "\" (" + string.Join (", ", names) + ") VALUES (" +
					string.Join (", ", placeholders) + ")", @params, false);
			}
		}

		/// <summary>
		/// The registered key (constants: key), else "id" and the table name in PascalCase, e.g.
		/// poll_question gives idPollQuestion.
		/// </summary>
		private static string KeyColumn (string table)
		{
			if (DBManager.keys.ContainsKey (table)) {
				return DBManager.keys [table];
			}
			StringBuilder key = new StringBuilder ("id");
			foreach (string part in table.Split ('_')) {
				if (part.Length > 0) {
					key.Append (char.ToUpperInvariant (part [0])).Append (part.Substring (1));
				}
			}
			return key.ToString ();
		}

		private static object ToDbValue (JsonValue value)
		{
			if (value == null) {
				return DBNull.Value;
			}
			switch (value.JsonType) {
			case JsonType.Boolean:
				return (bool)value ? 1 : 0;
			case JsonType.Number:
				string number = value.ToString ();
				long whole;
				if (long.TryParse (number, out whole)) {
					return whole;
				}
				return (double)value;
			case JsonType.String:
				return (string)value;
			default:
				return value.ToString ();
			}
		}
	}
}
