/*
 * Reads vendors from the "vendor" table over DBManager's shared connection, optionally limited to
 * one category by joining category2vendor. Each row becomes a Vendor with Id and Name, returned as
 * a list, a single item or an id-sorted dictionary. These queries do not take DBManager.DBLocker,
 * and SqliteExceptions are logged and give an empty or null result.
 */
namespace Evlelor.Core
{
	using System;
	using System.Collections.Generic;
	using System.Json;

	using Mono.Data.Sqlite;

	public class VendorController
	{
		/// <summary>
		/// Schema text for the vendor table; of its columns, only idVendor and name are read by the
		/// methods below.
		/// </summary>
		public static string createTableQuery =
			"CREATE TABLE vendor ("
			+ "idVendor integer primary key, "
			+ "name varchar(255), "
			+ "nameIdx varchar(255));";

		public VendorController()
		{
		}

		public static List<Vendor> GetList (int idCategory)
		{
			List<Vendor> ret = new List<Vendor>();
			var query = "SELECT v.* FROM vendor v";
			// An idCategory of 0 or less skips the join and returns every vendor.
			if (idCategory > 0) {
				query += " INNER JOIN category2vendor c2v on v.idVendor = c2v.idVendor AND c2v.idCategory = " + idCategory;
			}
			Console.WriteLine (query);
			var connection = DBManager.GetConnection();
			using (var command = connection.CreateCommand())
			{
				try
				{
					command.CommandText = query;

					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							Vendor vendor = new Vendor();
							// idVendor is parsed from its string form; a parse failure is not a
							// SqliteException, so it reaches the caller.
							vendor.Id = int.Parse(reader["idVendor"].ToString());
							vendor.Name = reader["name"].ToString();
							ret.Add(vendor);
						}
					}
                }
                catch (SqliteException ex)
                {
					Console.WriteLine(ex.Message);
					Console.WriteLine(ex.StackTrace);
				}
            }
			return ret;
        }

		public static Vendor GetVendor (int idVendor)
		{
			Vendor retItem = null;
			// Null is returned when no row matches or the query fails.
			var query = "SELECT * FROM vendor WHERE idVendor=" + idVendor;
			Console.WriteLine (query);
			var connection = DBManager.GetConnection();
			using (var command = connection.CreateCommand())
			{
				try
				{
					command.CommandText = query;

					using (var reader = command.ExecuteReader())
					{
						if (reader.Read())
                        {
							retItem = new Vendor();
							retItem.Id = int.Parse(reader["idVendor"].ToString());
							retItem.Name = reader["name"].ToString();
						}
					}
                }
                catch (SqliteException ex)
                {
					Console.WriteLine(ex.Message);
					Console.WriteLine(ex.StackTrace);
				}
            }
			return retItem;
        }

		public static SortedDictionary<int, string> GetDictionary (int idCategory)
		{
            var retList = new SortedDictionary<int, string>();
			var query = "SELECT v.* FROM vendor v";
			if (idCategory > 0) {
				query += " INNER JOIN category2vendor c2v on v.idVendor = c2v.idVendor AND c2v.idCategory = " + idCategory;
			}
			Console.WriteLine (query);
			var connection = DBManager.GetConnection();
			using (var command = connection.CreateCommand())
			{
				try
				{
					command.CommandText = query;

					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							Vendor vendor = new Vendor();
							vendor.Id = int.Parse(reader["idVendor"].ToString());
							vendor.Name = reader["name"].ToString();
							// SortedDictionary.Add throws on a repeated id and this is not caught
							// here, so the join must yield each vendor once; keys come out in
							// ascending id order.
							retList.Add(vendor.Id, vendor.Name);
						}
					}
                }
                catch (SqliteException ex)
                {
					Console.WriteLine(ex.Message);
					Console.WriteLine(ex.StackTrace);
				}
            }
			return retList;
        }
	}
}
