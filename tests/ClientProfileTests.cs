/*
 * Exercises the client profile held in ClientService. Each property write is persisted to the
 * platform's permanent store, and Preferences.Load reads it back. The registration checks, the
 * promo code and request signing are checked against fixed inputs. The constructor resets the
 * environment before every fact, so no profile carries over between tests.
 */
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;
using Evlelor.Core;
using Xunit;

namespace Evlelor.Tests
{
	public class ClientProfileTests
	{
		public ClientProfileTests ()
		{
			TestEnvironment.Fresh ();
		}

		[Fact]
		public void ProfileIsSavedOnEachChangeAndReloaded ()
		{
			ClientService.ClientId = 42;
			ClientService.Signature = "sig";
			ClientService.ClientName = "Иван";
			ClientService.ClientNumber = "1000042";
			ClientService.ClientBalance = 150;
			ClientService.ClientStatus = 0;
			ClientService.ClientPhone = "+7 (912) 345-67-89";
			ClientService.ClientRegStatus = ClientRegStatus.CARD_CONFIRMATION;
			// The ID is in the permanent store right after its setter runs, with no explicit save
			// call.
			Assert.Equal ("42", TestEnvironment.Platform.Permanent ["ID"]);

			// The fields are overwritten while OnUpdateFromPreferences is true, and then Load
			// runs. The asserts below expect the earlier values, so these overwrites must not
			// reach storage.
			ClientService.OnUpdateFromPreferences = true;
			ClientService.ClientId = 0;
			ClientService.Signature = null;
			ClientService.ClientName = null;
			ClientService.ClientBalance = 0;
			ClientService.ClientRegStatus = ClientRegStatus.REGISTERED;
			ClientService.OnUpdateFromPreferences = false;
			Preferences.Load ();

			Assert.Equal (42, ClientService.ClientId);
			Assert.Equal ("sig", ClientService.Signature);
			Assert.Equal ("Иван", ClientService.ClientName);
			Assert.Equal ("1000042", ClientService.ClientNumber);
			Assert.Equal (150, ClientService.ClientBalance);
			// Status was written as 0, but the reload is expected to give 1.
			Assert.Equal (1, ClientService.ClientStatus);
			Assert.Equal ("+7 (912) 345-67-89", ClientService.ClientPhone);
			Assert.Equal (ClientRegStatus.CARD_CONFIRMATION, ClientService.ClientRegStatus);
			Assert.False (ClientService.OnUpdateFromPreferences);
		}

		[Fact]
		public void RegistrationRules ()
		{
			ClientService.ClientId = 7;
			ClientService.Signature = "";
			Assert.True (ClientService.ShouldRegisterClient ());
			ClientService.Signature = "sig";
			Assert.False (ClientService.ShouldRegisterClient ());
			ClientService.ClientId = 0;
			Assert.True (ClientService.ShouldRegisterClient ());

			ClientService.ClientRegStatus = ClientRegStatus.REGISTERED;
			ClientService.ClientName = "  ";
			Assert.True (ClientService.ShouldShowRegistrationForm);
			ClientService.ClientName = "";
			// An empty name reads back as the default guest name, and that default still counts as
			// needing the form.
			Assert.Equal ("New Guest", ClientService.ClientName);
			Assert.True (ClientService.ShouldShowRegistrationForm);
			ClientService.ClientName = "Анна";
			Assert.False (ClientService.ShouldShowRegistrationForm);
			ClientService.ClientRegStatus = ClientRegStatus.CARD_CONFIRMATION;
			Assert.True (ClientService.ShouldShowRegistrationForm);
			ClientService.ClientRegStatus = ClientRegStatus.REGISTERED;
		}

		[Fact]
		public void PromoCodeIsTheIdPaddedToSixDigits ()
		{
			ClientService.ClientId = 42;
			// The ID is zero-padded to six digits and set between spaces: 42 gives 000042, while a
			// seven-digit ID keeps all seven.
			Assert.Contains (" 000042 ", ClientService.GeneratePromoCode ());
			ClientService.ClientId = 1234567;
			Assert.Contains (" 1234567 ", ClientService.GeneratePromoCode ());
		}

		[Fact]
		public void SignValuesAddsTheHmacOfTheEncodedFields ()
		{
			NameValueCollection pairs = new NameValueCollection ();
			pairs.Add ("a", "1");
			pairs.Add ("b", "x y");
			HttpUtil.SignValues (pairs, "key");
			// The expected token is HMAC-SHA256 over the form-encoded pairs in insertion order,
			// keyed with the UTF-8 key. The space in x y becomes +, and the hash is written as
			// upper-case hex.
			byte[] hash = new HMACSHA256 (Encoding.UTF8.GetBytes ("key")).ComputeHash (Encoding.UTF8.GetBytes ("a=1&b=x+y"));
			StringBuilder hex = new StringBuilder ();
			foreach (byte b in hash) {
				hex.Append (b.ToString ("X2"));
			}
			Assert.Equal (hex.ToString (), pairs ["token"]);
			// Signing adds exactly one pair, token, to the two given.
			Assert.Equal (3, pairs.Count);
		}
	}
}
