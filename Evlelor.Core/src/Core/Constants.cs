using System.Collections.Generic;

namespace Evlelor.Core
{
	/// <summary>
	/// Reads the key/value rows of the constants table that the sync fills.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Null when the key or the table is absent.
		/// </summary>
		public static string GetStringConstant (string key)
		{
			Dictionary<string, object> @params = new Dictionary<string, object> ();
			@params.Add ("@key", key);
			List<string> values = DBManager.GetOjectList ("SELECT `value` FROM constants WHERE `key` = @key", @params, reader => reader [0].ToString ());
			return values.Count > 0 ? values [0] : null;
		}
	}
}
