/*
 * Reads goods, their variants and their pictures from the SQLite tables whose CREATE statements it
 * holds. It builds SQL text and either passes it to DBManager helpers with ReadObject as the row
 * mapper, or reads it in an inline loop on DBManager.GetConnection while holding
 * DBManager.DBLocker. List and search queries share one static sort state. GetGoodsSortDictionary
 * must run before SortIndex is set, and the setter swaps the orderBy clause that later queries
 * append after FIRST_ORDER_BY. Category filters join the category table up to three levels deep,
 * so goods can match a parent category.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;

using Mono.Data.Sqlite;
using System.Globalization;
using System.Json;

namespace Evlelor.Core.Goods
{
	public class GoodController
	{		
		/// <summary>
		/// SearchGoods matches against the *Idx columns, while ReadObject returns the plain name
		/// and description.
		/// </summary>
		public static string createTableQuery = "CREATE TABLE good (idGood integer primary key, available tinyint(1),"+
			" url varchar(255), " +
			"price decimal(10,2), currency varchar(45), idCategory integer, " +
			"pictureUrl varchar(255), pictureSmallUrl varchar(255)," +
 			" name text, description text, " + 
			"deliveryCost decimal(10,2), vendorName varchar(255), idVendor integer," +
				" picture blob, pictureSmall blob, nameIdx text, descriptionIdx text, vendorNameIdx varchar(255), specOffer tinyint(1) DEFAULT 0);";
		
		/// <summary>
		/// Variant rows point to their good through idGood; a price of 0 or NULL here makes
		/// GetGoodVariant fall back to the good's own price.
		/// </summary>
		public static string createVariantsTableQuery = "CREATE TABLE goodVariant (idGoodVariant integer primary key, idGood integer, name text, nameIdx text, price decimal(10,2) );";
		
		/// <summary>
		/// A good may have several picture rows; GetPictureUrls returns their URLs in idPicture
		/// order.
		/// </summary>
		public static string createPicturesTableQuery = "CREATE TABLE `picture` (idPicture integer primary key, idGood integer, pictureUrl varchar(255))";
		
		
		/// <summary>
		/// The start values match entry 1 of the order-by table, so lists sort by name ascending
		/// until a sort is chosen.
		/// </summary>
		private static int sortIndex = 1;
		private static string orderBy = "name";
		/// <summary>
		/// GetGoodsSortDictionary builds both tables together, and only it does; keys 1 to 4 link a
		/// display label to the ORDER BY text stored under the same key.
		/// </summary>
		private static SortedDictionary<int, String> GoodsSortDictionary;
		private static SortedDictionary<int, String> GoodsOrderByDictionary;
		
		/// <summary>
		/// Goes right before orderBy in every ORDER BY clause, so it must be empty or end with a
		/// comma (for example "specOffer DESC,") for the joined clause to stay valid SQL.
		/// </summary>
		public static string FIRST_ORDER_BY = string.Empty;
		
		/// <summary>
		/// Filters on category, vendor or both, and returns an empty list without querying when
		/// neither id is positive. Example: (5, 7) gives the condition " idCategory = 5 AND
		/// idVendor= 7".
		/// </summary>
		public static List<Good> GetList(int idCategory, int idVendor) {
			string condition = string.Empty;
			if (idCategory>0) {
				condition += " idCategory = "+idCategory;
			}
			if (idVendor>0) {
				if (condition!=string.Empty) {
					condition+=" AND ";
				}
				condition += " idVendor= "+idVendor;
			}
			if (condition==string.Empty) {
				return new List<Good>(0);
			}
			string query = "SELECT * FROM good WHERE "+condition+" ORDER BY "+FIRST_ORDER_BY+" "+orderBy;
			Console.WriteLine (query);
			return DBManager.GetOjectList (query, ReadObject);
		}

		/// <summary>
		/// Sets only Id, Name, Price, Description and PictureUrl on the new Good and reads no other
		/// columns.
		/// </summary>
		private static Good ReadObject(DbDataReader reader)
		{
			Good good = new Good ();	
			good.Id = int.Parse (reader ["idGood"].ToString ());
			good.Name = reader ["name"].ToString ();			
			// A SQL NULL comes back as DBNull, whose ToString is empty, so Price keeps its default
			// for NULL or blank prices.
			if (reader ["price"] != null && reader ["price"].ToString () != string.Empty) {
				good.Price = CoreUtility.GetDoubleFromString (reader["price"].ToString());
			}
			good.Description = reader ["description"].ToString ();
			good.PictureUrl = reader ["pictureUrl"].ToString ();
			
			return good;
		}

		/// <summary>
		/// categoryLevel chooses which joined alias the id must match: 1 is the good's own
		/// category, 2 its parent, 3 its grandparent, and a direct idCategory match is accepted
		/// too. It must be 1, 2 or 3, because only cat1 to cat3 are joined. Example: (10, 0, 2)
		/// returns goods whose category is 10 or whose category's parent is 10.
		/// </summary>
		public static List<Good> GetList(int idCategory, int idVendor, int categoryLevel) {
			string condition = string.Empty;
			if (idCategory>0) {
				condition +=" (cat"+categoryLevel+".idCategory = "+idCategory + " or good.idCategory ="+idCategory+") ";
			}
			if (idVendor>0) {
				if (condition!=string.Empty) {
					condition+=" AND ";
				}
				condition += " idVendor= "+idVendor;
			}
			if (condition==string.Empty) {
				return new List<Good>(0);
			}
			
			// The inner join drops goods whose idCategory has no category row; the left joins keep
			// goods whose category chain is shorter than categoryLevel.
			string query = "SELECT good.* FROM good inner join category cat1 on good.idCategory=cat1.idCategory ";
			if (categoryLevel>1) {
				query +=" left outer join category cat2 on cat2.idCategory=cat1.idCategoryParent ";
			}
			if (categoryLevel>2) {
				query +=" left outer join category cat3 on cat3.idCategory=cat2.idCategoryParent ";
			}
			query += " WHERE "+condition+" ORDER BY "+FIRST_ORDER_BY+" "+orderBy;
			Console.WriteLine (query);
			return DBManager.GetOjectList (query, ReadObject);
		}

		//for pager
		public static List<Good> GetList(int idCategory, int categoryLevel, int start, int length) {			
			// Uses the same category filter and joins as the three-argument overload, without the
			// vendor filter, plus a LIMIT that cuts out one page. An id of 0 or less yields an
			// empty list.
			string condition = string.Empty;
			if (idCategory>0) {
				condition +=" (cat"+categoryLevel+".idCategory = "+idCategory + " or good.idCategory ="+idCategory+") ";
			}

			if (condition==string.Empty) {
				return new List<Good>(0);
			}
			
			string query = "SELECT good.* FROM good inner join category cat1 on good.idCategory=cat1.idCategory ";
			if (categoryLevel>1) {
				query +=" left outer join category cat2 on cat2.idCategory=cat1.idCategoryParent ";
			}
			if (categoryLevel>2) {
				query +=" left outer join category cat3 on cat3.idCategory=cat2.idCategoryParent ";
			}
			query += " WHERE "+condition+" ORDER BY "+FIRST_ORDER_BY+" "+orderBy;
			// SQLite reads "LIMIT start, length" as offset then count, so start 20 and length 10
			// return rows 21 to 30.
			query += " LIMIT "+start+", "+length;			
			
						
			Console.WriteLine (query);
			return DBManager.GetOjectList (query, ReadObject);
		}

		/// <summary>
		/// Counts the rows the paged overload returns across all pages, using the same condition
		/// and joins with no ORDER BY or LIMIT, so page totals agree with it.
		/// </summary>
		public static int GetListCount(int idCategory, int categoryLevel) {
			string condition = string.Empty;
			if (idCategory>0) {
				condition +=" (cat"+categoryLevel+".idCategory = "+idCategory + " or good.idCategory ="+idCategory+") ";
			}

			if (condition==string.Empty) {
				return 0;
			}
			
			string query = "SELECT good.* FROM good inner join category cat1 on good.idCategory=cat1.idCategory ";
			if (categoryLevel>1) {
				query +=" left outer join category cat2 on cat2.idCategory=cat1.idCategoryParent ";
			}
			if (categoryLevel>2) {
				query +=" left outer join category cat3 on cat3.idCategory=cat2.idCategoryParent ";
			}
			query += " WHERE "+condition;
			
			// Wrapping the join as a subquery lets count(*) count its result rows.
			string val = DBManager.GetScalar("SELECT count(*) FROM ("+query+") as R");	

			// Any parse failure, such as a null or non-numeric scalar, is logged and reported as
			// 0.
			try
			{				
				return int.Parse(val);
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
				Console.WriteLine(ex.StackTrace);
				return 0;
			}
		}
				
		public static Good GetGood(int idGood) {
			string query = "SELECT * FROM good WHERE idGood = "+idGood;
			Console.WriteLine (query);
			return DBManager.GetOject (query, ReadObject);
		}
		
		/// <summary>
		/// Reads the variant row while holding DBManager.DBLocker, then attaches its parent good.
		/// The result is null when no row matches or when the read fails with a SqliteException,
		/// which is only logged. The name "goodvariant" finds the goodVariant table because SQLite
		/// table names ignore case.
		/// </summary>
		public static GoodVariant GetGoodVariant(int idGoodVariant) {
			string query = "SELECT * FROM goodvariant WHERE idGoodVariant = "+idGoodVariant;
			GoodVariant ret = null;
			int idGood = 0;
			Console.WriteLine (query);
			SqliteConnection conn = DBManager.GetConnection ();
			lock (DBManager.DBLocker)
			 {
				using (SqliteCommand cmd = conn.CreateCommand ()) {
					try {
						cmd.CommandText = query;
						using (SqliteDataReader reader = cmd.ExecuteReader()) {
							if(reader.Read())
							{
								ret = new GoodVariant ();								
								ret.Id = int.Parse (reader ["idGoodVariant"].ToString ());
								ret.Name = reader ["name"].ToString ();			
				
								if (reader ["price"] != null && reader ["price"].ToString () != string.Empty) {
									// Unlike ReadObject, this parses with the invariant culture,
									// so a stored "12.50" reads the same under any locale.
									ret.Price = double.Parse (reader["price"].ToString(), CultureInfo.InvariantCulture);
								}
								
								idGood =int.Parse (reader ["idGood"].ToString ());
							}
						}
					} 
					catch (SqliteException ex) {
						Console.WriteLine (ex.Message);
						Console.WriteLine (ex.StackTrace);
					} finally {

					}
				}
			
			}
			// idGood is set only after a row was read, so ret is non-null here; GetGood runs after
			// the reader and the lock are released.
			if (idGood>0) {
				ret.Good = GetGood(idGood);				
				if (ret.Price==0) { //стоимость вариата не заполнена - берем общую
					ret.Price = ret.Good.Price;
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Lists the choices for one option column, optionKey, among a good's variants, narrowed by
		/// choices already made. optionValues maps another option column to the id of the variant
		/// chosen there. Each choice's Id is the smallest variant id with that value, and a
		/// placeholder with Id 0 always comes first. optionKey and the keys of optionValues go into
		/// the SQL as column names.
		/// </summary>
		public static List<GoodVariant.Option> GetVariantsOptionDomain(int idGood, 
			string optionKey, Dictionary<string, int> optionValues, bool isFirst) {
				List<GoodVariant.Option> options = new List<GoodVariant.Option>();
				string condition = "idGood = "+idGood;				
				if (optionValues.Count>0) {
					foreach (KeyValuePair<string, int> pair in optionValues) {						
						// Keeps only variants that share the chosen variant's value in that
						// column. Example: idGood 3 and {"color": 12} give "idGood = 3 AND color
						// IN (SELECT color FROM goodvariant WHERE idGoodVariant=12)".
						condition += " AND "+pair.Key+" IN (SELECT "+pair.Key+" FROM  goodvariant WHERE  idGoodVariant="+pair.Value+") ";
					}					
				}				
				
				// The placeholder gets optionOrder -100000 so that ORDER BY optionOrder puts it
				// before every real value.
				string query = "SELECT * FROM (SELECT 0 as idGoodVariant, 'Выбрать' as "+optionKey+", -100000 as optionOrder ";
				// Without isFirst and with no choices made, only the placeholder is queried, so
				// the list holds that single entry.
				if (isFirst || optionValues.Count>0) {
					// GROUP BY gives one row per distinct non-empty value. Sorting uses the raw
					// column, so numeric columns order by number, while the cast text is what gets
					// displayed.
					query += " UNION SELECT min(idGoodVariant) as idGoodVariant, cast("+optionKey+" as varchar(255)) as "+optionKey+", "+optionKey+" as optionOrder  FROM goodvariant WHERE "+condition+
					" and "+optionKey+" is not null and "+optionKey+" !='' GROUP BY " +optionKey;
				}				
				query += ") as R ORDER BY optionOrder";
				Console.WriteLine (query);
				SqliteConnection conn = DBManager.GetConnection ();
				lock (DBManager.DBLocker)
			 {
					using (SqliteCommand cmd = conn.CreateCommand ()) {
						try {
							cmd.CommandText = query;
							using (SqliteDataReader reader = cmd.ExecuteReader()) {
								while(reader.Read())
								{
									// Both UNION parts alias the value as optionKey, so one column
									// name reads the placeholder and the real rows alike.
									options.Add(new GoodVariant.Option(optionKey, int.Parse (reader ["idGoodVariant"].ToString ()), reader [optionKey].ToString ()));
								}
							}
						} 
						catch (SqliteException ex) {
							Console.WriteLine (ex.Message);
							Console.WriteLine (ex.StackTrace);
						} finally {

						}
					}
				}
				
				return options;
			}
		
		/// <summary>
		/// Quotes are doubled before the text goes into the LIKE patterns. Null or empty criteria
		/// give an empty list; a positive idCategory keeps only the goods of that category.
		/// </summary>
		public static List<Good> SearchGoods(string searchCriteria, int idCategory)
		{
			if (searchCriteria == null || searchCriteria == string.Empty)
			{
				return new List<Good> (0);
			}
			
			string criteria = EscapeSql(searchCriteria);
			// Matches the text anywhere inside nameIdx or descriptionIdx, not the name and
			// description columns that ReadObject returns. Results sort by the current
			// FIRST_ORDER_BY and orderBy.
			string query = "SELECT * FROM good WHERE (nameIdx  LIKE '%"+criteria+"%' OR descriptionIdx  LIKE '%"+criteria+"%') " +
				(idCategory>0 ? "AND idCategory = "+idCategory+" " : string.Empty) +
				"ORDER BY "+FIRST_ORDER_BY+" "+orderBy;
			
			Console.WriteLine (query);
			return DBManager.GetOjectList (query, ReadObject);
		}
		
		/// <summary>
		/// Maps each variant id of the good to its name, ordered by id. A good with no variants
		/// gives an empty dictionary, and a SqliteException is logged, keeping the rows read before
		/// it.
		/// </summary>
		public static SortedDictionary<int, string> GetVariantsDictionary(int idGood) {
			SortedDictionary<int, string> dictionary = new SortedDictionary<int, string>();
			string query = "SELECT * FROM goodvariant where idGood="+idGood;
			Console.WriteLine (query);
			SqliteConnection conn = DBManager.GetConnection ();
			lock (DBManager.DBLocker)
			 {
				using (SqliteCommand cmd = conn.CreateCommand ()) {
					try {
						cmd.CommandText = query;
						using (SqliteDataReader reader = cmd.ExecuteReader()) {
							while(reader.Read())
							{
								Console.WriteLine(reader ["idGoodVariant"].ToString () + " " + reader ["name"].ToString ());
								dictionary.Add(int.Parse (reader ["idGoodVariant"].ToString ()), reader ["name"].ToString ());
							}
						}
					} 
					catch (SqliteException ex) {
						Console.WriteLine (ex.Message);
						Console.WriteLine (ex.StackTrace);
					} finally {

					}
				}
			
			}
			
			return dictionary;
		}
	
		
		/// <summary>
		/// Builds both sort tables on the first call and returns the cached label table after that.
		/// Each odd key sorts a column ascending and the next even key sorts the same column
		/// descending, which is why the labels repeat in pairs.
		/// </summary>
		public static SortedDictionary<int, string> GetGoodsSortDictionary() {
			if (GoodsSortDictionary!=null) {
				return GoodsSortDictionary;
			}
			
			GoodsSortDictionary = new SortedDictionary<int, string>();
			GoodsOrderByDictionary = new SortedDictionary<int, string>();			
		
			GoodsSortDictionary.Add(1, "По названию");
			GoodsSortDictionary.Add(2, "По названию");
			GoodsSortDictionary.Add(3, "По цене");
			GoodsSortDictionary.Add(4, "По цене");
			
			GoodsOrderByDictionary.Add(1, "name");
			GoodsOrderByDictionary.Add(2, "name DESC");
			GoodsOrderByDictionary.Add(3, "price");
			GoodsOrderByDictionary.Add(4, "price DESC");
			
			return GoodsSortDictionary;
		}
		
		/// <summary>
		/// The setter looks the key up in GoodsOrderByDictionary, which exists only after
		/// GetGoodsSortDictionary has run; a key outside 1 to 4 throws KeyNotFoundException.
		/// Example: setting 4 makes later list and search queries end with "price DESC".
		/// </summary>
		public static int SortIndex {
			get {
				return sortIndex;
			}
			set {
				sortIndex = value;
				orderBy = GoodsOrderByDictionary[sortIndex];
			}
		}
		
		/// <summary>
		/// Returns each distinct picture URL of the good in idPicture order, or an empty list for a
		/// good with no picture rows.
		/// </summary>
		public static List<string> GetPictureUrls(int idGood) {
			List<string> ret = new List<string>();
			
			string query = "SELECT distinct pictureUrl FROM `picture` WHERE idGood="+idGood+" ORDER BY idPicture";
			Console.WriteLine (query);
			
			SqliteConnection conn = DBManager.GetConnection ();
			lock (DBManager.DBLocker)
			 {
				using (SqliteCommand cmd = conn.CreateCommand ()) {
					try {
						cmd.CommandText = query;
						using (SqliteDataReader reader = cmd.ExecuteReader()) {
							while(reader.Read())
							{																							
								ret.Add(reader ["pictureUrl"].ToString ());
							}
						}
					} 
					catch (SqliteException ex) {
						Console.WriteLine (ex.Message);
						Console.WriteLine (ex.StackTrace);
					} finally {

					}
				}
			
			}			
			return ret;
		}
		
		public static void InsertGoodVariant(GoodVariant goodVariant) {
			// Writes the caller's Id, and goodVariant.Good must be set, since its Id becomes
			// idGood. The price format has no group separators, so any comma is a decimal comma:
			// 1234.5 formats as "1234,50" under such a culture and is written as 1234.50. A null
			// Name becomes '' because concatenating null adds nothing.
			string query = "INSERT INTO goodVariant (idGoodVariant, idGood, name, price) VALUES (" + goodVariant.Id 
				+","+goodVariant.Good.Id+",'"+EscapeSql(goodVariant.Name)+"', "+String.Format("{0:#########0.00}", goodVariant.Price).Replace(",", ".")+")";
			Console.WriteLine (query);
			DBManager.Execute(query);
		}
		
		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null is returned unchanged.
		/// </summary>
		private static string EscapeSql(string value) {
			if (value == null) {
				return value;
			}
			return value.Replace("'", "''");
		}
	}
}
