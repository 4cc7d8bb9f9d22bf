/*
 * Holds a payment method's id and name. Equals and GetHashCode use Id alone, so two instances with
 * the same id but different names are equal.
 */
using Mono.Data.Sqlite;
using System.Json;
using System.Data.Common;

namespace Evlelor.Core
{
	public class Payment
	{
		public Payment ()
		{
		}
		
		public Payment (int id, string name)
		{
			Id = id;
			Name = name;
		}

		public int Id {get; set;}
		public string Name {get; set;}
		
		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			//reference
			if (object.ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj.GetType() != typeof(Payment)) {
				return false;
			}
			Payment payment = (Payment)obj;
			return (Id == payment.Id);
		}

		//don't forget about GetHashCode when define Equals method
		public override int GetHashCode() {
			return Id.GetHashCode();
		}

	}
}
