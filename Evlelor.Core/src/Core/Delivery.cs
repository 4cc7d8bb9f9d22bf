namespace Evlelor.Core
{
	/// <summary>
	/// A delivery option; its name decides which payments PaymentController offers.
	/// </summary>
	public class Delivery
	{
		public Delivery ()
		{
		}

		public string Name {get; set;}
	}
}
