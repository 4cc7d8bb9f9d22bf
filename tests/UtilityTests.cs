/*
 * Unit tests for static helpers: price formatting and number parsing, email and phone checks,
 * phone formatting as digits are typed, Cyrillic-to-Latin transliteration, and how
 * Configuration.Init derives every service address from one base link. The tests change
 * process-wide state (thread culture and Configuration statics), and the last test restores the
 * configuration in a finally block so later tests see production defaults.
 */
using System.Globalization;
using System.Threading;
using Evlelor.App;
using Evlelor.Core;
using Xunit;

namespace Evlelor.Tests
{
	public class UtilityTests
	{
		[Fact]
		public void PriceAndNumberParsing ()
		{
			// Pins the culture so the expected grouping and decimal separators in the price string
			// do not depend on the machine.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			Assert.Equal ("1,234,567.50 руб.", CoreUtility.GetFormatedPrice (1234567.5));
			Assert.Equal ("0.00 руб.", CoreUtility.GetFormatedPrice (0));
			Assert.Equal (12.5, CoreUtility.GetDoubleFromString ("12,5"));
			// A string with both comma and dot is expected to yield 0, as is null.
			Assert.Equal (0, CoreUtility.GetDoubleFromString ("1,234.5"));
			Assert.Equal (0, CoreUtility.GetDoubleFromString (null));
		}

		[Fact]
		public void EmailValidation ()
		{
			Assert.True (CoreUtility.EmailIsValid ("user@example.com"));
			Assert.False (CoreUtility.EmailIsValid ("not an address"));
			Assert.False (CoreUtility.EmailIsValid (null));
		}

		[Fact]
		public void PhoneIsFormattedWhileTyping ()
		{
			// Starting from null and appending one digit at a time mimics an input field: each
			// call reformats the previous result plus the new digit.
			string typed = CoreUtility.FormatPhoneNumber (null);
			foreach (char digit in "9123456789") {
				typed = CoreUtility.FormatPhoneNumber (typed + digit);
			}
			Assert.Equal ("+7 (912) 345-67-89", typed);
			Assert.Equal ("+7 (9", CoreUtility.FormatPhoneNumber ("9"));
			// A digit past the full mask is expected to be dropped.
			Assert.Equal ("+7 (912) 345-67-89", CoreUtility.FormatPhoneNumber ("+7 (912) 345-67-890"));
			Assert.True (CoreUtility.PhoneNumberIsValid (typed));
			Assert.False (CoreUtility.PhoneNumberIsValid ("+7 (912) 345-6789"));
			Assert.False (CoreUtility.PhoneNumberIsValid (null));
		}

		[Fact]
		public void TransliterationFollowsGost ()
		{
			Assert.Equal ("Shhukin Yurij", Transliteration.Transliteration.Front ("Щукин Юрий"));
			Assert.Equal ("Cze`zar` 7 Ann", Transliteration.Transliteration.Front ("Цэзарь 7 Ann"));
		}

		[Fact]
		public void InitDerivesEveryEndpointFromMainLink ()
		{
			string mainLink = Configuration.MAIN_LINK;
			try {
				Configuration.MAIN_LINK = "http://127.0.0.1:8123";
				Configuration.CONFIGURATION_MODE = ConfigurationMode.UPLOAD_CONTENT_MODE;
				Configuration.Init ();
				Assert.Equal ("http://127.0.0.1:8123", RemoteBusinessService.MAIN_LINK);
				Assert.Equal ("http://127.0.0.1:8123/feed/sync/changedFilteredData.php?db_version=7&idClient=3", string.Format (SyncParser.FILTERED_FEED_URL, 7, 3));
				Assert.Equal ("http://127.0.0.1:8123/feed/sync/changedFilteredData.php?db_version=", SyncParser.FEED_URL);
				Assert.Equal ("http://127.0.0.1:8123/image/evlelor/small.php?targetWidth=320&path=a.jpg", string.Format (CoreImageUtility.PICTURE_URL_PATTERN, "a.jpg", 320));
				Assert.Equal ("127.0.0.1:8123", Configuration.REACHIBILITY_SERVER);
				Assert.True (Configuration.UPLOAD_DB_MODE);
			} finally {
				Configuration.MAIN_LINK = mainLink;
				Configuration.CONFIGURATION_MODE = ConfigurationMode.PRODUCTION;
				Configuration.UPLOAD_DB_MODE = false;
			}
		}
	}
}
