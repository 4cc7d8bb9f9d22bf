/*
 * Plain data holder for a present, discount or blacklist entry, told apart by current_type, with a
 * price, texts and two picture URLs.
 */
using Mono.Data.Sqlite;
using System.Json;

namespace Evlelor.Core
{
	public class Present
	{
		public Present ()
		{
		}
		
		public enum PresentType {PRESENT, DISCOUNT, BLACKLIST};
		
		public int IdPresent {get; set;}
		public string name {get; set;}		
		public string description_short {get; set;}
		public string description_full {get; set;}
		public int price {get; set;}
		
		public string picture_list_url {get; set;}
		public string picture_background_url {get; set;}

		public PresentType current_type {get; set;}
	}
}
