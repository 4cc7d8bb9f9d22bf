// Stand-in of the Xamarin.Auth sign-in library (no registry here serves it): the login screen is
// an activity on the device that a person completes or cancels, accounts are kept in files in the
// data folder, and requests are printed, not sent, with an empty JSON body as the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Xamarin.Auth
{
	public class Account
	{
		public Account () : this ("", new Dictionary<string, string> ()) { }
		public Account (string username, IDictionary<string, string> properties)
		{
			Username = username;
			Properties = new Dictionary<string, string> (properties);
		}
		public string Username { get; set; }
		public Dictionary<string, string> Properties { get; private set; }

		public string Serialize ()
		{
			return Uri.EscapeDataString (Username) + "\t" + string.Join ("&", Properties.Select (p => Uri.EscapeDataString (p.Key) + "=" + Uri.EscapeDataString (p.Value)));
		}

		public static Account Deserialize (string line)
		{
			string[] parts = line.Split ('\t');
			return new Account (Uri.UnescapeDataString (parts [0]), parts [1].Split (new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
				.Select (p => p.Split ('=')).ToDictionary (p => Uri.UnescapeDataString (p [0]), p => Uri.UnescapeDataString (p [1])));
		}
	}

	public class AuthenticatorCompletedEventArgs : EventArgs
	{
		public AuthenticatorCompletedEventArgs (Account account) { Account = account; }
		public Account Account { get; }
		public bool IsAuthenticated { get { return Account != null; } }
	}

	public class OAuth2Authenticator
	{
		/// <summary>
		/// The authenticator whose login screen is open on the device.
		/// </summary>
		public static OAuth2Authenticator Current { get; private set; }

		public OAuth2Authenticator (string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
		{
			ClientId = clientId;
			Scope = scope;
			AuthorizeUrl = authorizeUrl;
		}

		public string ClientId { get; }
		public string Scope { get; }
		public Uri AuthorizeUrl { get; }
		public string Title { get; set; }
		public bool AllowCancel { get; set; }
		public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

		public Intent GetUI (Context context)
		{
			Current = this;
			return new Intent (context, typeof (LoginActivity));
		}

		/// <summary>
		/// The person signs in (an account with a token) or cancels; the login screen closes.
		/// </summary>
		public void Finish (bool signedIn)
		{
			Current = null;
			Platform.CurrentActivity?.Finish ();
			Account account = signedIn ? new Account ("user", new Dictionary<string, string> { { "access_token", Guid.NewGuid ().ToString ("N") } }) : null;
			Completed?.Invoke (this, new AuthenticatorCompletedEventArgs (account));
		}
	}

	/// <summary>
	/// The login screen: it shows the authenticator's title and waits for the person.
	/// </summary>
	public class LoginActivity : Activity
	{
		public string Title { get { return OAuth2Authenticator.Current?.Title; } }
	}

	public class AccountStore
	{
		readonly string folder = Path.Combine (Platform.DataFolder, "accounts");

		public static AccountStore Create (Context context) { return new AccountStore (); }

		string File (string serviceId) { return Path.Combine (folder, Uri.EscapeDataString (serviceId ?? "") + ".txt"); }

		public IEnumerable<Account> FindAccountsForService (string serviceId)
		{
			string file = File (serviceId);
			return System.IO.File.Exists (file) ? System.IO.File.ReadAllLines (file).Select (Account.Deserialize).ToList () : new List<Account> ();
		}

		public void Save (Account account, string serviceId)
		{
			Directory.CreateDirectory (folder);
			List<string> lines = FindAccountsForService (serviceId).Where (a => a.Username != account.Username).Select (a => a.Serialize ()).ToList ();
			lines.Add (account.Serialize ());
			System.IO.File.WriteAllLines (File (serviceId), lines);
		}

		public void Delete (Account account, string serviceId)
		{
			List<string> lines = FindAccountsForService (serviceId).Where (a => a.Username != account.Username).Select (a => a.Serialize ()).ToList ();
			if (System.IO.File.Exists (File (serviceId))) {
				System.IO.File.WriteAllLines (File (serviceId), lines);
			}
		}
	}

	public class Response
	{
		readonly string text;
		public Response (string text) { this.text = text; }
		public string GetResponseText () { return text; }
	}

	public class OAuth2Request
	{
		readonly string method;
		readonly Uri url;
		readonly IDictionary<string, string> parameters;

		public OAuth2Request (string method, Uri url, IDictionary<string, string> parameters, Account account)
		{
			this.method = method;
			this.url = url;
			this.parameters = parameters;
		}

		public Task<Response> GetResponseAsync ()
		{
			Console.WriteLine ("OAuth2Request " + method + " " + url + " " + string.Join (" ", parameters.Select (p => p.Key + "=" + p.Value)));
			return Task.FromResult (new Response ("{}"));
		}
	}
}
