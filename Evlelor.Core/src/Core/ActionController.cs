/*
 * Turns rows of the synced action table into Action objects, and keeps a per-client usage count
 * for each action in a separate action_usage table keyed by idAction. Every list and lookup goes
 * through DBManager.GetOjectList, with ReadAction mapping each row, and the single-action lookups
 * take the first match through GetFirst. The three methods that touch action_usage each run its
 * CREATE TABLE IF NOT EXISTS first, so no setup call is needed before them.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace Evlelor.Core
{
	/// <summary>
	/// Reads actions from the action table. How often the client used each action is local data,
	/// kept in action_usage, since a sync replaces action rows whole.
	/// </summary>
	public class ActionController
	{
		private const string usageTableQuery = "CREATE TABLE IF NOT EXISTS action_usage (idAction integer primary key, usageCount integer)";

		public static List<Action> GetList ()
		{
			return DBManager.GetOjectList ("SELECT * FROM action", ReadAction);
		}

		/// <summary>
		/// The actions the client has not used yet.
		/// </summary>
		public static List<Action> GetAllowedList ()
		{
			DBManager.Execute (usageTableQuery);
			// The LEFT JOIN keeps actions that have no usage row, and IFNULL counts those as 0. An
			// action drops out once a nonzero count is stored for it, and it comes back if its
			// count is set to 0 again.
			return DBManager.GetOjectList ("SELECT a.* FROM action a LEFT JOIN action_usage u ON u.idAction = a.idAction WHERE IFNULL(u.usageCount, 0) = 0", ReadAction);
		}

		public static Action GetAction (int idAction)
		{
			return GetFirst ("SELECT * FROM action WHERE idAction = @value", idAction);
		}

		public static Action GetAction (Action.SpecialType type)
		{
			// Compared as text: SpecialType.first_present matches rows whose specialType is
			// 'first_present'.
			return GetFirst ("SELECT * FROM action WHERE specialType = @value", type.ToString ());
		}

		public static int GetActionUsageCount (int idAction)
		{
			DBManager.Execute (usageTableQuery);
			Dictionary<string, object> @params = new Dictionary<string, object> ();
			@params.Add ("@idAction", idAction);
			List<int> counts = DBManager.GetOjectList ("SELECT usageCount FROM action_usage WHERE idAction = @idAction", @params,
				reader => int.Parse (reader [0].ToString ()));
			// An action with no row yet reads as 0, which matches the IFNULL in GetAllowedList.
			return counts.Count > 0 ? counts [0] : 0;
		}

		public static void SetActionUsageCount (int idAction, int count)
		{
			DBManager.Execute (usageTableQuery);
			Dictionary<string, object> @params = new Dictionary<string, object> ();
			@params.Add ("@idAction", idAction);
			@params.Add ("@usageCount", count);
			// INSERT OR REPLACE on the idAction key overwrites any earlier count, so each action
			// keeps a single row.
			DBManager.Execute ("INSERT OR REPLACE INTO action_usage (idAction, usageCount) VALUES (@idAction, @usageCount)", @params, false);
		}

		private static Action GetFirst (string query, object value)
		{
			Dictionary<string, object> @params = new Dictionary<string, object> ();
			@params.Add ("@value", value);
			List<Action> actions = DBManager.GetOjectList (query, @params, ReadAction);
			// Only the first row is used, and with no match the caller gets null.
			return actions.Count > 0 ? actions [0] : null;
		}

		private static Action ReadAction (DbDataReader reader)
		{
			Action action = new Action ();
			action.IdAction = int.Parse (reader ["idAction"].ToString ());
			// A NULL text column becomes an empty string here rather than null, because
			// DBNull.ToString() returns an empty string; for the same reason a NULL needApprove
			// reads as false.
			action.name = reader ["name"].ToString ();
			action.description_short = reader ["descriptionshort"].ToString ();
			action.description_full = reader ["descriptionfull"].ToString ();
			action.picture_list_url = reader ["pictureListURL"].ToString ();
			action.picture_background_url = reader ["pictureBackgroundURL"].ToString ();
			action.datetime_start = ReadDate (reader, "datetimeStart");
			action.datetime_stop = ReadDate (reader, "datetimeStop");
			action.need_approve = reader ["needApprove"].ToString () == "1";
			return action;
		}

		/// <summary>
		/// Null for a missing or empty date.
		/// </summary>
		private static DateTime? ReadDate (DbDataReader reader, string column)
		{
			int ordinal = reader.GetOrdinal (column);
			if (reader.IsDBNull (ordinal)) {
				return null;
			}
			// Depending on how the column is stored, the value comes back either as a DateTime or
			// as text. Text is parsed with the invariant culture, and text that does not parse
			// gives null instead of throwing.
			object value = reader.GetValue (ordinal);
			if (value is DateTime) {
				return (DateTime)value;
			}
			DateTime date;
			if (DateTime.TryParse (value.ToString (), CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) {
				return date;
			}
			return null;
		}
	}
}
