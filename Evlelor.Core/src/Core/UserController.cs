/*
 * Queries the local user table through DBManager and logs each SQL string, with ReadUser mapping
 * every row to a User. GetList, GetListExceptIds and both GetUser overloads share that mapper, and
 * createTableQuery gives the table layout the mapper expects.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Evlelor.Core
{
	public class UserController
	{
        /// <summary>
        /// The column names here are the ones ReadUser reads: idUser, login, status, balance,
        /// baseLat and baseLon.
        /// </summary>
        public static string createTableQuery = "CREATE TABLE user (idUser integer primary key, login varchar(255), status integer, balance decimal(10,2), baseLat decimal(10,6), baseLon decimal(10,6)); ";
        
        public UserController()
		{
		}

		public static List<User> GetList ()
		{
			string q = "SELECT * FROM user ";
			Console.WriteLine (q);
			return DBManager.GetOjectList (q, ReadUser);
		}

        public static List<User> GetListExceptIds(int[] ids)
        {
            string q = "SELECT * FROM user ";
            if (ids != null && ids.Length > 0)
            {
                System.Text.StringBuilder idsStr = new System.Text.StringBuilder();
                for (int i = 0; i < ids.Length; i++)
                {
                    idsStr.Append(ids[i].ToString());
                    if (i != ids.Length - 1)
                    {
                        idsStr.Append(",");
                    }
                }
                // For ids {4, 9} this yields WHERE idUser not in (4,9); a null or empty array
                // returns all users.
                q += " WHERE idUser not in (" + idsStr + ")";
            }
            Console.WriteLine(q);
            return DBManager.GetOjectList(q, ReadUser);
        }

		public static User GetUser (int idUser)
		{
			string q = "SELECT * FROM user WHERE idUser = " + idUser;
			Console.WriteLine (q);
			return DBManager.GetOject (q, ReadUser);
		}

		public static User GetUser (string login)
		{
			// Single quotes in the login are doubled so the value stays inside the literal. A null
			// login concatenates as empty, so the query looks for login = ''.
			string q = "SELECT * FROM user WHERE login = '" + (login != null ? login.Replace ("'", "''") : login) + "'";
			Console.WriteLine (q);
			return DBManager.GetOject (q, ReadUser);
		}

        private static User ReadUser(DbDataReader reader)
        {
            User user = new User();
            user.IdUser = int.Parse(reader["idUser"].ToString());
            user.Login = reader["login"].ToString();
            // Status is cast from the stored integer without checking that it is 1 or 2. Other
            // values pass through, and GetUserType returns null for them.
            user.Status = (User.USER_TYPE)int.Parse(reader["status"].ToString());
            // Assigning Balance here raises User.OnBalanceChanged for each row that has a balance,
            // so loading a list notifies subscribers once per such user.
            if (reader["balance"] != null && reader["balance"].ToString() != string.Empty)
            {
                try
                {
                    user.Balance = CoreUtility.GetDoubleFromString(reader["balance"].ToString());
                }
                catch (Exception){}
            }
            // An empty or NULL coordinate column, or a value for which GetDoubleFromString throws,
            // leaves the position at 0.
            if (reader["baseLon"] != null && reader["baseLon"].ToString() != string.Empty)
            {
                try
                {
                    user.PosLon = CoreUtility.GetDoubleFromString(reader["baseLon"].ToString());
                }
                catch (Exception){}
            }
            if (reader["baseLat"] != null && reader["baseLat"].ToString() != string.Empty)
            {
                try
                {
                    user.PosLat = CoreUtility.GetDoubleFromString(reader["baseLat"].ToString());
                }
                catch (Exception){}
            }
            return user;
        }
    }
}
