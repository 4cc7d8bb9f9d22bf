/*
 * Holds one news item with its date, texts and two picture URLs. Equality and hashing use Id
 * alone, and an object of any other runtime type, subclasses included, never equals it.
 */
using System;

using Mono.Data.Sqlite;
using System.Json;
using System.Data.Common;

namespace Evlelor.Core
{
	public class News
	{
		public News ()
		{
		}		
		
		public Int32 Id { get; set; }		
		public DateTime Date {get; set;}		
		public string Name { get; set; }
		public string Subject { get; set; }
		public string Body { get; set; }
		
		public string PictureListURL { get; set; }
		public string PictureBackgroundURL { get; set; }
		
		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			//reference
			if (object.ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj.GetType() != typeof(News)) {
				return false;
			}
			News news = (News)obj;
			return (Id == news.Id);
		}

		//don't forget about GetHashCode when define Equals method
		public override int GetHashCode() {
			return Id.GetHashCode();
		}
	}
}
