/*
 * Form POST helpers. When ClientService.Signature is set, the name/value pairs get an extra
 * "token" holding an uppercase hex HMAC-SHA256 of their query string, keyed with the signature.
 * PostAsync sends on a new thread and passes the response bytes to a callback, while Post blocks
 * and returns the bytes or null. In development mode every pair is logged first.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Threading;
using System.Text;
using System.Web;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace Evlelor.Core
{
	public class HttpUtil
	{
		private static readonly Encoding encoding = Encoding.UTF8;

		public HttpUtil ()
		{
		}

		public static void PostAsync(string uri, NameValueCollection pairs, Action<byte[]> callBack)
		{
			string key = ClientService.Signature;
			// The signed collection is the caller's own instance, so it carries "token" after this
			// call.
			if (key != null) {
			    // REST-запрос
			    pairs = SignValues(pairs, key);
			}
            if (Evlelor.App.Configuration.CONFIGURATION_MODE == Evlelor.App.ConfigurationMode.DEVELOPMENT) {
				foreach (string pair in pairs.AllKeys) {
					Console.WriteLine(pair + " = " + pairs.Get(pair));
                }
            }

			try
			{
				// The request runs on a new thread. callBack is invoked on that thread and only
				// when UploadValues succeeds, so a failed request produces no callback.
				new Thread(new ThreadStart(delegate
				{
					try {
						using (WebClient client = new WebClient()) 
						{
							client.Encoding = encoding;
							Console.WriteLine("async url=" + uri + "; pair=" + pairs + "; " + pairs.Count);
							try {
                                // UploadValues sends the pairs as an
                                // application/x-www-form-urlencoded body.
                                byte[] response = client.UploadValues(new Uri(uri), "POST", pairs);
								callBack(response);
                            } catch (Exception) {
                                Console.WriteLine("нет интета");
                            }
                        }
                    } catch (Exception ex) {
						Console.WriteLine(ex.Message);
						Console.WriteLine(ex.StackTrace);
                    }
                })).Start();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				Console.WriteLine(ex.StackTrace);
			}
		}

		public static byte[] Post(string uri, NameValueCollection pairs)
		{
            string key = ClientService.Signature;
            if (key != null) {
                // REST-запрос
                pairs = SignValues(pairs, key);
            }
			if (Evlelor.App.Configuration.CONFIGURATION_MODE == Evlelor.App.ConfigurationMode.DEVELOPMENT) {
                foreach (string pair in pairs.AllKeys) {
                    Console.WriteLine(pair + " = " + pairs.Get(pair));
                }
            }
            try
            {
                using (WebClient client = new WebClient()) 
                {
                    client.Encoding = encoding;
                    Console.WriteLine("async url=" + uri + "; pair=" + pairs + "; " + pairs.Count);
                    try {
                        byte[] response = client.UploadValues(new Uri(uri), "POST", pairs);
                        return response;
                    } catch (Exception) {
                        Console.WriteLine("нет интета");
                    }
                }
            } catch (Exception ex) {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }
            // Null means the request failed, either during the upload or while creating the
            // client.
            return null;
		}

		/// <summary>
		/// Adds "token" to pairs and returns the same collection; signing it a second time would
		/// include the earlier token in the hashed string.
		/// </summary>
		public static NameValueCollection SignValues (NameValueCollection pairs, string key)
		{
			byte[] keyByte = encoding.GetBytes (key);
			using (var hmacsha256 = new HMACSHA256 (keyByte)) {
				hmacsha256.ComputeHash (encoding.GetBytes (ConstructQueryString (pairs)));
				pairs.Add ("token", ByteToString (hmacsha256.Hash));
			}
			return pairs;
		}

		private static string ByteToString (byte [] buff)
		{
			string sbinary = string.Empty;

			for (int i = 0; i < buff.Length; i++) {
				// Two uppercase hex digits per byte, so the 32-byte hash becomes 64 characters.
				sbinary += buff [i].ToString ("X2"); /* hex format */
			}
			return (sbinary);
		}

		private static string ConstructQueryString (NameValueCollection parameters)
		{
			List<string> items = new List<string> ();

			// Keys keep insertion order and are not encoded, while values are URL-encoded; e.g.
			// a="1 2" and b="x" give "a=1+2&b=x". A key with several values yields them
			// comma-joined.
			foreach (string name in parameters)
				items.Add (name + "=" + HttpUtility.UrlEncode (parameters [name]));

			return String.Join ("&", items.ToArray ());
		}
	}
}
