namespace Evlelor.Core.Goods
{
	/// <summary>
	/// A good as GoodController reads it from the good table.
	/// </summary>
	public class Good
	{
		public Good ()
		{
		}

		public int Id {get; set;}
		public string Name {get; set;}
		public double Price {get; set;}
		public string Description {get; set;}
		public string PictureUrl {get; set;}
	}
}
