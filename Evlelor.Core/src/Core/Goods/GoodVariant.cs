/*
 * Models one variant of a Good with its own name and price, plus a nested Option type that
 * GoodController fills with option choices. Options compare and hash by Id alone.
 */
using System.Collections.Generic;

namespace Evlelor.Core.Goods
{
	public class GoodVariant
	{
		public GoodVariant ()
		{
		}
		
		/// <summary>
		/// Starts an unsaved variant with Id 0, an empty name, the good's price and an empty option
		/// map; the parameterless constructor leaves VariantOptions null.
		/// </summary>
		public GoodVariant(Good good) {
			Id = 0;
			this.Good = good;
			Name = string.Empty;
			Price = good.Price;
			VariantOptions = new Dictionary<string, string>();
		}

		
		public int Id {get; set;}
		public Good Good {get; set;}
		
		public string Name {get; set;}
		public double Price { get; set; }
		
		public Dictionary<string, string> VariantOptions {get; set;}
		
		private static Dictionary<string, string> optionNames;
		/// <summary>
		/// Creates one shared empty dictionary on the first call and returns that same instance
		/// after that, so callers fill it in place.
		/// </summary>
		public static Dictionary<string, string> GetOptionNames() {
			if (optionNames!=null) {
				return optionNames;				
			}
			optionNames = new Dictionary<string, string>();
			return optionNames;
			
		}
		
		public class Option
		{
			public Option ()
			{
			}
			
			public Option (string key, int id, string name)
			{
				Key = key;
				Id = id;
				Name = name;
			}

			public string Key { get; set; }			
			public int Id { get; set; }
			public string Name { get; set; }
			
			public override bool Equals(object obj) {
				if (obj == null) {
					return false;
				}							//reference
				if (object.ReferenceEquals(this, obj)) {
					return true;
				}
				if (obj.GetType() != typeof(Option)) {
					return false;
				}
				Option option = (Option)obj;
				return (Id == option.Id);
			}

            public override int GetHashCode() {
                return Id.GetHashCode();

			}
		}
	}
}
