/*
 * Builds SQL queries over the local shop table, logs each one and runs it through DBManager, with
 * readShop mapping rows to Shop objects. GetCityList returns the distinct city names that GetList
 * can filter by.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Evlelor.Core
{
	public class ShopController
	{
		public ShopController ()
		{

		}

		public static List<Shop> GetList ()
		{
			return GetList (null);
		}

		public static List<Shop> GetList (string city)
		{
			string q = "SELECT * FROM shop";
			// A null or empty city returns every shop. Otherwise single quotes are doubled so the
			// value stays one SQL literal; for example, a'b becomes city='a''b'.
			if (city != null && city != string.Empty) {
				q += " WHERE city='" + city.Replace ("'", "''") + "'";
			}
			Console.WriteLine (q);
			return DBManager.GetOjectList (q, readShop);
		}

		public static List<Shop> GetListExceptIds (int[] ids)
		{
			string q = "SELECT * FROM shop";
			if (ids != null && ids.Length > 0) {
				System.Text.StringBuilder idsStr = new System.Text.StringBuilder ();
				for (int i = 0; i < ids.Length; i++) {
					idsStr.Append (ids [i].ToString ());
					if (i != ids.Length - 1) {
						idsStr.Append (",");
					}
				}
				// For ids {3, 7} the clause is WHERE idShop not in(3,7); a null or empty array
				// leaves the query unfiltered.
				q += " WHERE idShop not in(" + idsStr + 	")";
			}
			Console.WriteLine (q);
			return DBManager.GetOjectList (q, readShop);
		}

		public static Shop GetShop (int idShop)
		{
			string q = "SELECT * FROM shop WHERE idShop=" + idShop;
			System.Console.WriteLine (q);
			return DBManager.GetOject (q, readShop);
		}

		private static Shop readShop (DbDataReader reader)
		{
			Shop shop = new Shop ();
			// Columns are read by name and converted with ToString, so a NULL text column becomes
			// an empty string.
			shop.Id = int.Parse (reader ["idShop"].ToString ());
			shop.Name = reader ["name"].ToString ();
			shop.City = reader ["city"].ToString ();
			shop.Address = reader ["address"].ToString ();
			shop.Description = reader ["description"].ToString ();
			shop.Phone = reader ["phone"].ToString ();
			shop.PictureListUrl = reader ["pictureListUrl"].ToString ();
			shop.PictureBackgroundUrl = reader ["pictureBackgroundUrl"].ToString ();
			shop.WorkHours = reader ["workHours"].ToString ();

            // Coordinates stay 0 when the column is empty or NULL. Any exception from
            // CoreUtility.GetDoubleFromString is swallowed with the same result.
            if (reader["latitude"] != null && reader["latitude"].ToString() != string.Empty)
            {
                try
                {
                    shop.LocationLatitude = CoreUtility.GetDoubleFromString(reader["latitude"].ToString());
                }
                catch (Exception) { }
            }
            if (reader["longitude"] != null && reader["longitude"].ToString() != string.Empty)
            {
                try
                {
                    shop.LocationLongitude = CoreUtility.GetDoubleFromString(reader["longitude"].ToString());
                }
                catch (Exception) { }
            }

			return shop;
		}

		public static List<string> GetCityList ()
		{
			string q = "SELECT distinct city FROM shop";
			Console.WriteLine (q);
			return DBManager.GetStringList (q);
		}
    }
}
