/*
 * Models a locally stored user with an id, login, status, balance and base position, and raises a
 * static event whenever Balance is assigned. Equality compares all six values, and the hash XORs
 * the same six so that equal users hash alike.
 */
using System;
using System.Data.Common;

namespace Evlelor.Core
{
	public class User
	{
        public enum USER_TYPE
        {
            ACTIVE = 1,
            BANKRUPT = 2
        }

        /// <summary>
        /// Returns the display name for ACTIVE or BANKRUPT, and null for any other value, such as
        /// the integer 3 cast to USER_TYPE.
        /// </summary>
        public static string GetUserType(USER_TYPE type) {
            string name = null;
            switch (type) {
                case USER_TYPE.ACTIVE:
                    name = "Активен";
                    break;
                case USER_TYPE.BANKRUPT:
                    name = "Банкрот";
                    break;
            }
            return name;
        }

		public int IdUser {
			get;
			set;
		}

		public string Login {
			get;
			set;
		}

		public USER_TYPE Status {
			get;
			set;
		}

        private double balance;
		public double Balance { 
			get{ 
				return balance;
			}
			// The static OnBalanceChanged fires on every assignment, even when the value is
			// unchanged, with this user as sender. Subscribers therefore see changes from all User
			// instances.
			set {
				balance = value;
				if (OnBalanceChanged != null) {
					OnBalanceChanged (this, EventArgs.Empty);
				}
			}
		}

		public double PosLat {
			get;
			set;
		}

		public double PosLon {
			get;
			set;
		}

		public static event EventHandler<EventArgs> OnBalanceChanged;

		public override bool Equals (object obj)
		{
			if (obj == null) {
				return false;
			}
			if (object.ReferenceEquals (this, obj)) {
				return true;
			}
			if (obj.GetType () != typeof(User)) {
				return false;
			}
			User other = (User)obj;
			return IdUser == other.IdUser && Login == other.Login && Status == other.Status && Balance == other.Balance && PosLat == other.PosLat
				&& PosLon == other.PosLon;
		}

		public override int GetHashCode ()
		{
			return IdUser.GetHashCode () ^ (Login != null ? Login.GetHashCode () : 0) ^ Status.GetHashCode () ^ Balance.GetHashCode () ^ PosLat.GetHashCode () ^ PosLon.GetHashCode ();
		}
	}
}
