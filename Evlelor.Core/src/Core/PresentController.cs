/*
 * Reads gift and discount records from the local present table through DBManager. Each call builds
 * one query string, logs it to the console and passes it with ReadPresent, which maps each row to
 * a Present. Lists come from GetOjectList and single lookups from GetOject.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Evlelor.Core
{
	public class PresentController
	{
		public PresentController ()
		{
		}
		
		public static List<Present> GetList ()
		{
			string q = "SELECT * FROM present";
			Console.WriteLine (q);
			return DBManager.GetOjectList (q, ReadPresent);
		}
		
		public static List<Present> GetListExceptIds (int[] ids)
		{
			string q = "SELECT * FROM present ";
			if (ids != null && ids.Length > 0) {
				System.Text.StringBuilder idsStr = new System.Text.StringBuilder ();
				for (int i = 0; i < ids.Length; i++) {
					idsStr.Append (ids [i].ToString ());
					if (i != ids.Length - 1) {
						idsStr.Append (",");
					}
				}
				// Ids are joined by commas, so {2, 5} yields WHERE idPresent not in (2,5); a null
				// or empty array leaves the query unfiltered and returns every row.
				q += " WHERE idPresent not in (" + idsStr + ")";
			}
			Console.WriteLine (q);
			return DBManager.GetOjectList (q, ReadPresent);
		}

		public static Present GetPresent (int idPresent)
		{
			string q = "SELECT * FROM present WHERE idPresent = " + idPresent;
			Console.WriteLine (q);
			return DBManager.GetOject (q, ReadPresent);
		}

		private static Present ReadPresent (DbDataReader reader)
		{
			Present present = new Present ();
			present.IdPresent = reader.GetInt32 (reader.GetOrdinal ("IdPresent"));
			present.name = reader.GetString (reader.GetOrdinal ("name"));
			present.description_full = reader.GetString (reader.GetOrdinal ("descriptionfull"));
			present.description_short = reader.GetString (reader.GetOrdinal ("descriptionshort"));
			present.picture_list_url = reader.GetString (reader.GetOrdinal ("pictureListURL"));
			present.picture_background_url = reader.GetString (reader.GetOrdinal ("pictureBackgroundURL"));
			present.price = reader.GetInt32 (reader.GetOrdinal ("price"));
			string typeStr = reader.GetString (reader.GetOrdinal ("type"));
			// Only the exact lowercase value present gives PRESENT; any other text, including a
			// different letter case, maps to DISCOUNT.
			if (typeStr == "present") {
				present.current_type = Present.PresentType.PRESENT;
			} else {
				present.current_type = Present.PresentType.DISCOUNT;
			}
			return present;
		}
	}
}
