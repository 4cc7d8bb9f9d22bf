/*
 * Holds one shop's details and map coordinates. Two shops are equal when both are exactly of type
 * Shop and share an Id, and the hash uses Id alone so that it matches.
 */
using System.Json;

namespace Evlelor.Core
{
	public class Shop
	{
		public Shop ()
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

		public string City {
			get;
			set;
		}

		public string Address {
			get;
			set;
		}

		public string Description {
			get;
			set;
		}

		public string Phone {
			get;
			set;
		}

		public string WorkHours {
			get;
			set;
		}

		public string PictureListUrl {
			get;
			set;
		}

		public string PictureBackgroundUrl {
			get;
			set;
		}

		public double LocationLatitude {
			get;
			set;
		}

		public double LocationLongitude {
			get;
			set;
		}

		/// <summary>
		/// readShop does not fill this from the row, so it stays 0 until other code sets it.
		/// </summary>
		public double DistanceFromCurrentLocation {
			get;
			set;
		}

		public override bool Equals (object obj)
		{
			if (obj == null) {
				return false;
			}
			if (object.ReferenceEquals (this, obj)) {
				return true;
			}
			if (obj.GetType () != typeof(Shop)) {
				return false;
			}
			Shop other = (Shop)obj;
			return Id == other.Id;
		}

		public override int GetHashCode ()
		{
			return Id.GetHashCode ();
		}
	}
}
