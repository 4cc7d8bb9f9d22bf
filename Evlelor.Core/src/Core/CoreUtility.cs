/*
 * Helpers for user-facing values: a price string with a fixed currency suffix, lenient number
 * parsing, an email check, and a phone mask with its validator. FormatPhoneNumber builds the "+7
 * (XXX) XXX-XX-XX" shape step by step as the text grows, and PhoneNumberIsValid accepts exactly
 * that finished 18-character shape.
 */
using System;

using System.Json;

using System.Globalization;
using System.Net.Mail;

namespace Evlelor.Core
{
	public class CoreUtility
	{
		public CoreUtility() {}

		public static string GetFormatedPrice(double price)
		{
			// Group separators come from the current culture. For example, 1234567.5 gives
			// "1,234,567.50" under an English culture and 0 gives "0.00", each followed by the
			// suffix.
			return string.Format("{0:#,###,###,##0.00} руб.", price);
		}

		public static double GetDoubleFromString(string stringDouble) {
			double result = 0;
			if (stringDouble == null) {
				return result;
			}
            try {
				// Commas become dots before an invariant parse, so "3,5" yields 3.5; a null or
				// unparsable string yields 0, and a parse failure is logged first.
				result = double.Parse(stringDouble.Replace(",", "."), CultureInfo.InvariantCulture);
			} catch (Exception ex) {
				Console.WriteLine(ex.Message);
				Console.WriteLine(ex.StackTrace);
			}
			return result;
        }
		public static bool EmailIsValid(string emailaddress)
		{
			try
			{
				// The MailAddress constructor throws for null, empty or malformed input, and any
				// exception maps to false.
				MailAddress email = new MailAddress(emailaddress);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

        public static string FormatPhoneNumber (string number )
		{
			// Only the branch for the current length runs on each call. Trace: "9" becomes "+9",
			// then "+79", "+7 9" and "+7 (9"; "+7 (912" gets ") " appended; "+7 (912) 345" gets
			// "-"; anything past 18 characters is cut off.
			if (number == null || number == string.Empty) {
				number = "+7 (";
			} else if (number.Length < 7) {
				if (number.ToCharArray()[0] != '+') {
					number = "+" + number;
				}
				if (number.Length > 1 && number.ToCharArray()[1] != '7') {
					number = number.Substring(0, 1) + "7" + number.Substring(1, number.Length - 1);
				}
				if (number.Length > 2 && number.ToCharArray()[2] != ' ') {
					number = number.Substring(0, 2) + " " + number.Substring(2, number.Length - 2);
				}
				if (number.Length > 3 && number.ToCharArray()[3] != '(') {
					number = number.Substring(0, 3) + "(" + number.Substring(3, number.Length - 3);
				}
			} else if (number.Length == 7) {
				number += ") ";
			} else if (number.Length < 12) {
				if (number.Length > 7 && number.ToCharArray()[7] != ')') {
					number = number.Substring(0, 7) + ")" + number.Substring(7, number.Length - 7);
				}
				if (number.Length > 8 && number.ToCharArray()[8] != ' ') {
					number = number.Substring(0, 8) + " " + number.Substring(8, number.Length - 8);
				}
			} else if (number.Length == 12) {
				number += "-";
			} else if (number.Length < 15) {
				if (number.Length > 12 && number.ToCharArray()[12] != '-') {
					number = number.Substring(0, 12) + "-" + number.Substring(12, number.Length - 12);
				}
			} else if (number.Length == 15) {
				number += "-";
			} else if (number.Length <= 18 && number.Length > 15) {
				if (number.ToCharArray()[15] != '-') {
					number = number.Substring(0, 15) + "-" + number.Substring(15, number.Length - 15);
				}
			}
			if (number.Length > 18) {
				number = number.Substring(0, 18);
			}
			Console.WriteLine(number);
			return number;
		}


		public static bool PhoneNumberIsValid(string number )
		{
			if (number == null) {
                return false;
            }
			var match = System.Text.RegularExpressions.Regex.Match(number, "^\\+?\\d{1} \\(\\d{3}\\) \\d{3}-\\d{2}-\\d{2}$");
            if (match.Success) {
                return true;
            }
            return false;
		}
	}
}
