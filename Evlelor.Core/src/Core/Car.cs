/*
 * Holds a car's series id, VIN and number, and stamps each new instance with the next value of a
 * static counter. Equals and GetHashCode include that stamp, so two separately built cars with the
 * same properties compare unequal unless currentIndex is reassigned.
 */
namespace Evlelor.Core
{
	public class Car
	{
		public Car ()
		{
			index++;
			currentIndex = index;
		}
		
		public int currentIndex;
		private static int index = 0;
		
		public int CarSeriesId { get; set; }
		public string CarVIN { get; set; }
		public string Number { get; set; }
		
		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			//reference
			if (object.ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj.GetType() != typeof(Car)) {
				return false;
			}
			Car car = (Car)obj;
			return currentIndex == car.currentIndex && CarSeriesId == car.CarSeriesId
				 && CarVIN == car.CarVIN && Number == car.Number;
		}

		//don't forget about GetHashCode when define Equals method
		public override int GetHashCode() {
			return 
				currentIndex.GetHashCode()
				 ^ CarSeriesId.GetHashCode()
				 ^ (CarVIN != null ? CarVIN.GetHashCode() : 0)
				 ^ (Number != null ? Number.GetHashCode() : 0);
		}

	}
}
