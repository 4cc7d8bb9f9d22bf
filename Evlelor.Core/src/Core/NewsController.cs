/*
 * Loads news rows through DBManager with ReadNews as the row mapper, sorted by a static orderBy
 * clause. GetSortDictionary must run before SortIndex is set, because it builds the key-to-clause
 * table the setter reads. Key 1 sorts newest first and key 2 oldest first.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Evlelor.Core
{
	public class NewsController
	{
		public NewsController ()
		{
		}		
		
		private static int sortIndex = 1;
		private static string orderBy = "date DESC";
		private static SortedDictionary<int, String> SortDictionary;
		private static SortedDictionary<int, String> OrderByDictionary;

		/// <summary>
		/// A positive limit returns the first limit rows; 0 or less returns all of them.
		/// </summary>
		public static List<News> GetList(int limit)
		{
			string query = "SELECT * FROM news  ORDER BY "+orderBy;
			if (limit>0) {
				query+=" LIMIT 0, "+limit;
			}
			Console.WriteLine (query);
			return DBManager.GetOjectList(query, new DBManager.ReadObjectDelegate<News>(ReadNews));
		}

		/// <summary>
		/// start is the row offset and applies only with a positive limit, e.g. (10, 5) returns
		/// rows 11 to 15.
		/// </summary>
		public static List<News> GetSubList(int start, int limit)
		{
			string query = "SELECT * FROM news  ORDER BY "+orderBy;
			if (limit>0) {
				query+=" LIMIT "+start+", "+limit;
			}
			Console.WriteLine (query);
			return DBManager.GetOjectList(query, new DBManager.ReadObjectDelegate<News>(ReadNews));
		}

		
		public static News GetNews(int idNews)
		{
			string query = "SELECT * FROM news WHERE idNews = "+ idNews;
			Console.WriteLine (query);
			return DBManager.GetOject(query, new DBManager.ReadObjectDelegate<News>(ReadNews));
		}
		
		private static News ReadNews(DbDataReader reader)
		{
			News news = new News ();	
			news.Id = Int32.Parse (reader ["idNews"].ToString ());
			news.Name = reader ["name"].ToString ();
			news.Subject = reader ["subject"].ToString ();
			// DateTime.Parse uses the current culture, so the stored date text must be in a form
			// that culture accepts; an empty or NULL date throws.
			news.Date = DateTime.Parse (reader ["date"].ToString ());
			news.Body = reader ["body"].ToString ();
			
			news.PictureListURL = reader ["pictureListURL"].ToString ();
			news.PictureBackgroundURL = reader ["pictureBackgroundURL"].ToString ();
			
			return news;
		}
		
		public static SortedDictionary<int, String> GetSortDictionary() {
			if (SortDictionary!=null) {
				return SortDictionary;
			}
			SortDictionary = new SortedDictionary<int, string>();
			OrderByDictionary = new SortedDictionary<int, string>();
			
			SortDictionary.Add(1, "По дате");
			SortDictionary.Add(2, "По дате");
			
			OrderByDictionary.Add(1, "date DESC");
			OrderByDictionary.Add(2, "date");
			
			return SortDictionary;			
		}
		
		public static int SortIndex {
			get {
				return sortIndex;
			}
			set {
				sortIndex = value;
				orderBy = OrderByDictionary[sortIndex];
			}
		}

	}
}
