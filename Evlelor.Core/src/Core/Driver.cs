/*
 * Holds a driver id and name, set through the two-argument constructor or the properties.
 */
namespace Evlelor.Core
{
	public class Driver
	{
		public Driver ()
		{
		}
		
		public Driver (int id, string name)
		{
			Id = id;
			Name = name;
		}

		public int Id {get; set;}
		public string Name {get; set;}
	}
}
