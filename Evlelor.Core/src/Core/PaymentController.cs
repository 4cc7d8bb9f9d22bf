/*
 * Reads payment methods from the payment table through DBManager.GetConnection, mapping idPayment
 * and name; the price column in the CREATE statement is not read here. On a SqliteException each
 * method logs it and returns what it has so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mono.Data.Sqlite;
using System.Json;
using System.Data.Common;

namespace Evlelor.Core
{
	public class PaymentController
	{
		public PaymentController ()
		{
		}
    	public static string createTableQuery = "CREATE TABLE `payment` (`idPayment` integer primary key,`name` varchar(512),`price` decimal(10,2));";
    
		/// <summary>
		/// A null delivery lists every payment. A delivery whose Name lacks the case-sensitive
		/// substring "Москв" also drops payments whose name contains "наличными".
		/// </summary>
		public static List<Payment> GetPaymentList(Delivery delivery) {
			List<Payment> list = new List<Payment>();
			
			string query = "SELECT * FROM `payment`";
			if (delivery!=null && !delivery.Name.Contains("Москв")) {
				query += " WHERE name not like '%наличными%' ";
			}
			Console.WriteLine (query);
			SqliteConnection conn = DBManager.GetConnection ();
			using (SqliteCommand cmd = conn.CreateCommand ()) {
				
				try {
					cmd.CommandText = query;
					using (SqliteDataReader reader = cmd.ExecuteReader()) {
						while(reader.Read())
						{
							Payment payment = new Payment();
							payment.Id = int.Parse(reader["idPayment"].ToString());
							payment.Name = reader["name"].ToString();
				
							list.Add(payment);				
						}
					}
				} 
				catch (SqliteException ex) {
					Console.WriteLine (ex.Message);
					Console.WriteLine (ex.StackTrace);
				} finally {

				}
			}			
			return list;
		}
		
		/// <summary>
		/// Returns null when no row matches; since idPayment is the primary key, the loop sees at
		/// most one row.
		/// </summary>
		public static Payment GetPayment(int idPayment) {
			Payment payment = null;
			
			string query = "SELECT * FROM `payment` where idPayment="+idPayment;
			Console.WriteLine (query);
			SqliteConnection conn = DBManager.GetConnection ();
			using (SqliteCommand cmd = conn.CreateCommand ()) {
				
				try {
					cmd.CommandText = query;
					using (SqliteDataReader reader = cmd.ExecuteReader()) {
						while(reader.Read())
						{
							payment = new Payment();
							payment.Id = int.Parse(reader["idPayment"].ToString());
							payment.Name = reader["name"].ToString();							
						}
					}
				} 
				catch (SqliteException ex) {
					Console.WriteLine (ex.Message);
					Console.WriteLine (ex.StackTrace);
				} finally {

				}
			}			
			return payment;
		}
		
	}

}
