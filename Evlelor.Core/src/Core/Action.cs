using System;

namespace Evlelor.Core
{
	/// <summary>
	/// A promotion as ActionController reads it from the action table.
	/// </summary>
	public class Action
	{
		public Action ()
		{
		}

		/// <summary>
		/// Member names are the specialType values the feed sends.
		/// </summary>
		public enum SpecialType {first_present};

		public int IdAction {get; set;}
		public string name {get; set;}
		public string description_short {get; set;}
		public string description_full {get; set;}
		public string picture_list_url {get; set;}
		public string picture_background_url {get; set;}
		public DateTime? datetime_start {get; set;}
		public DateTime? datetime_stop {get; set;}
		public bool need_approve {get; set;}
	}
}
