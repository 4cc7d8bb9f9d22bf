// Stand-in of the loyalty server that the app talks to (the real one can't be had here): a small
// HttpListener program on 127.0.0.1 that keeps its clients in memory and serves the data feed
// and the images from a content file. Usage: LoyaltyServer.exe PORT [CONTENT_FILE]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Json;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace LoyaltyServer
{
	public class Client
	{
		public int Id;
		public string Number, Name = "", Phone = "", Signature, IdAndroid;
		public int Status = 1, Balance;
		public bool PhoneConfirmed;
		public readonly Dictionary<string, string> Fields = new Dictionary<string, string> ();
	}

	public class Server
	{
		static readonly string[] updatable = { "name", "phone", "birthdate", "coupon", "latitude", "longitude", "deviceToken", "androidDeviceToken" };

		public readonly List<Client> Clients = new List<Client> ();
		public readonly List<string> Records = new List<string> ();
		public byte[] UploadedDB;
		public readonly Dictionary<string, string> SmsCodes = new Dictionary<string, string> ();
		readonly HashSet<string> androidIds = new HashSet<string> ();
		readonly Random random = new Random ();
		readonly string contentFile;
		readonly HttpListener listener = new HttpListener ();

		public Server (int port, string contentFile)
		{
			this.contentFile = contentFile;
			listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		}

		public static void Main (string[] args)
		{
			string content = args.Length > 1 ? args [1] : Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "content.json");
			Server server = new Server (int.Parse (args [0]), content);
			server.listener.Start ();
			Console.WriteLine ("Loyalty server on http://127.0.0.1:" + args [0] + "/ with " + content);
			while (true) {
				server.Serve (server.listener.GetContext ());
			}
		}

		public void Start ()
		{
			listener.Start ();
			new System.Threading.Thread (() => {
				while (listener.IsListening) {
					try {
						Serve (listener.GetContext ());
					} catch (HttpListenerException) {
					} catch (ObjectDisposedException) {
					}
				}
			}) { IsBackground = true }.Start ();
		}

		public void Stop ()
		{
			listener.Close ();
		}

		void Serve (HttpListenerContext context)
		{
			byte[] body;
			using (MemoryStream buffer = new MemoryStream ()) {
				context.Request.InputStream.CopyTo (buffer);
				body = buffer.ToArray ();
			}
			string path = context.Request.Url.AbsolutePath;
			NameValueCollection query = context.Request.QueryString;
			NameValueCollection fields = path == "/action/util/postdb.php" ? new NameValueCollection () : HttpUtility.ParseQueryString (Encoding.UTF8.GetString (body));
			Console.WriteLine (context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " +
				string.Join (" ", fields.AllKeys.Where (k => k != "token").Select (k => k + "=" + fields [k])));
			byte[] answer;
			string type = "application/json";
			lock (this) {
				if (path == "/image/evlelor/small.php") {
					string file = Path.Combine (Path.GetDirectoryName (Path.GetFullPath (contentFile)), "images", query ["path"] ?? "");
					if (!File.Exists (file)) {
						context.Response.StatusCode = 404;
						context.Response.Close ();
						return;
					}
					answer = File.ReadAllBytes (file);
					type = "image/png";
				} else {
					answer = Encoding.UTF8.GetBytes (Answer (path, query, fields, body).ToString ());
				}
			}
			context.Response.ContentType = type;
			context.Response.ContentLength64 = answer.Length;
			context.Response.OutputStream.Write (answer, 0, answer.Length);
			context.Response.Close ();
		}

		static JsonObject Ok (JsonObject info = null)
		{
			JsonObject result = new JsonObject { { "status", "ok" } };
			if (info != null) {
				result.Add ("info", info);
			}
			return result;
		}

		static JsonObject Error (string message)
		{
			return new JsonObject { { "status", "error" }, { "message", message } };
		}

		JsonObject Answer (string path, NameValueCollection query, NameValueCollection fields, byte[] body)
		{
			Client client = null;
			if (fields ["idClient"] != null) {
				client = Clients.FirstOrDefault (c => c.Id.ToString () == fields ["idClient"]);
				if (client != null && fields ["token"] != Sign (fields, client.Signature)) {
					return Error ("Неверная подпись запроса");
				}
			}
			string phone = fields ["phone"];
			switch (path) {
			case "/action/client/registration.php":
				client = new Client { Id = Clients.Count + 1, Signature = RandomHex (16), IdAndroid = fields ["idAndroid"] };
				client.Number = (1000000 + client.Id).ToString ();
				Clients.Add (client);
				JsonObject info = new JsonObject {
					{ "clientId", client.Id }, { "clientNumber", client.Number }, { "clientName", client.Name },
					{ "clientStatus", client.Status }, { "clientSignature", client.Signature }, { "clientPhone", client.Phone }
				};
				if (client.IdAndroid != null && !androidIds.Add (client.IdAndroid)) {
					info.Add ("noFirstPresent", true);
				}
				return Ok (info);
			case "/action/client/get.php":
				if (client == null) {
					return Error ("Клиент не найден");
				}
				return Ok (new JsonObject {
					{ "clientNumber", client.Number }, { "clientName", client.Name }, { "clientStatus", client.Status },
					{ "clientBalance", client.Balance }, { "clientPhone", client.Phone }
				});
			case "/action/client/update.php":
				if (client == null) {
					return Error ("Клиент не найден");
				}
				foreach (string key in updatable.Where (k => fields [k] != null)) {
					client.Fields [key] = fields [key];
				}
				client.Name = fields ["name"] ?? client.Name;
				client.Phone = phone ?? client.Phone;
				return Ok ();
			case "/action/client/check_phone.php":
				return Clients.Any (c => c.Phone == phone) ? Ok () : Error ("Номер не найден");
			case "/action/client/requestsms.php":
			case "/action/client/recovery_send_sms.php":
				SmsCodes [phone ?? ""] = random.Next (1000, 10000).ToString ();
				Console.WriteLine ("SMS to " + phone + ": " + SmsCodes [phone ?? ""]);
				return Ok ();
			case "/action/client/confirmsms.php":
				if (client == null || !CodeMatches (phone, fields ["smsCode"])) {
					return Error ("Неверный код");
				}
				client.PhoneConfirmed = true;
				return Ok ();
			case "/action/client/recovery.php":
				Client owner = Clients.FirstOrDefault (c => c.Phone == phone);
				if (owner == null || !CodeMatches (phone, fields ["code"])) {
					return Error ("Неверный код");
				}
				return Ok (new JsonObject { { "client", new JsonObject {
					{ "idClient", owner.Id }, { "signature", owner.Signature }, { "number", owner.Number }, { "name", owner.Name },
					{ "phone", owner.Phone }, { "balance", owner.Balance }, { "status", owner.Status } } } });
			case "/action/client/socialnetworkshare.php":
			case "/action/client/response.php":
			case "/action/poll/set_answer.php":
			case "/action/poll/end.php":
				Records.Add (path + " " + string.Join (" ", fields.AllKeys.Where (k => k != "token").Select (k => k + "=" + fields [k])));
				return Ok ();
			case "/feed/sync/changedFilteredData.php":
				return Feed (int.Parse (query ["db_version"] ?? "0"));
			case "/action/util/postdb.php":
				UploadedDB = body;
				Console.WriteLine ("Stored database of " + body.Length + " bytes");
				return Ok ();
			}
			return Error ("Unknown request " + path);
		}

		bool CodeMatches (string phone, string code)
		{
			string sent;
			return phone != null && code != null && SmsCodes.TryGetValue (phone, out sent) && sent == code;
		}

		/// <summary>
		/// Each content row carries its version; the feed holds the rows newer than the client's
		/// and the db_version constant at the highest version.
		/// </summary>
		JsonObject Feed (int version)
		{
			JsonObject content = (JsonObject)JsonValue.Parse (File.ReadAllText (contentFile));
			JsonArray tables = new JsonArray ();
			int highest = 0;
			foreach (JsonObject table in (JsonArray)content ["tables"]) {
				JsonArray rows = new JsonArray ();
				foreach (JsonObject row in (JsonArray)table ["rows"]) {
					int rowVersion = (int)row ["version"];
					highest = Math.Max (highest, rowVersion);
					if (rowVersion > version) {
						rows.Add (new JsonObject (row.Where (cell => cell.Key != "version")));
					}
				}
				tables.Add (new JsonObject { { "name", table ["name"] }, { "columns", table ["columns"] }, { "rows", rows } });
			}
			tables.Add (new JsonObject {
				{ "name", "constants" }, { "columns", new JsonObject { { "key", "varchar(255)" }, { "value", "text" } } },
				{ "rows", new JsonArray (new JsonObject { { "key", "db_version" }, { "value", highest.ToString () } }) }
			});
			return new JsonObject { { "status", "ok" }, { "tables", tables } };
		}

		/// <summary>
		/// The client's token: HMAC-SHA256 under its signature of the other fields, in order,
		/// URL-encoded, as uppercase hex.
		/// </summary>
		static string Sign (NameValueCollection fields, string signature)
		{
			string signed = string.Join ("&", fields.AllKeys.Where (k => k != "token").Select (k => k + "=" + HttpUtility.UrlEncode (fields [k])));
			using (HMACSHA256 hmac = new HMACSHA256 (Encoding.UTF8.GetBytes (signature))) {
				return string.Concat (hmac.ComputeHash (Encoding.UTF8.GetBytes (signed)).Select (b => b.ToString ("X2")));
			}
		}

		string RandomHex (int bytes)
		{
			byte[] data = new byte[bytes];
			random.NextBytes (data);
			return string.Concat (data.Select (b => b.ToString ("x2")));
		}
	}
}
