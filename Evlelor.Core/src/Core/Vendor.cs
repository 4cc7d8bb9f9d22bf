/*
 * Holds a vendor's id and name; GetHashCode returns the id itself.
 */
namespace Evlelor.Core
{
	public class Vendor
	{
		public Vendor (int id, string name)
		{
			Id = id;
			Name = name;
		}
		
		public Vendor ()
		{
			
		}
		
		public int Id { 
			get;
			set;
		}
		
		public string Name { 
			get;
			set;
		}
		
		public override int GetHashCode ()
		{
			return Id;
		}	
    }
}
