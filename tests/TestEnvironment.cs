using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Evlelor.Core;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Evlelor.Tests
{
	/// <summary>
	/// The platform the core runs on in these tests: defaults kept in memory, no bundled database.
	/// </summary>
	public class MemoryPlatform : IPlatformUtility
	{
		public readonly Dictionary<string, object> Defaults = new Dictionary<string, object> ();
		public readonly Dictionary<string, string> Permanent = new Dictionary<string, string> ();

		T Get<T> (string key) { object value; return Defaults.TryGetValue (key, out value) ? (T)value : default (T); }
		public override bool GetDefaultBool (string key) { return Get<bool> (key); }
		public override void SaveDefaultBool (string key, bool value) { Defaults [key] = value; }
		public override int GetDefaultInteger (string key) { return Get<int> (key); }
		public override void SaveDefaultInteger (string key, int value) { Defaults [key] = value; }
		public override string GetDefaultString (string key) { return Get<string> (key); }
		public override void SaveDefaultString (string key, string value) { Defaults [key] = value; }
		public override string GetPermanentDefaultString (string key) { string value; return Permanent.TryGetValue (key, out value) ? value : null; }
		public override void SavePermanentDefaultString (string key, string value) { Permanent [key] = value; }
		public override int AppVersion { get { return 1; } }
		public override int CurrentVersion { get; set; }
		public override bool RestoreDB (string name) { return false; }
		public override void SetSkipBackupAttribute (string path) { }
		public override string Platform { get { return "Android"; } }
		public override string DeviceId { get { return "test-device"; } }
	}

	/// <summary>
	/// One data folder for the whole run (the core keeps its database under LocalApplicationData).
	/// </summary>
	public static class TestEnvironment
	{
		public static readonly string DataFolder;
		/// <summary>
		/// Where the tests and what they run are built (the runner's own domain has another base).
		/// </summary>
		public static readonly string Folder = Path.GetDirectoryName (typeof (TestEnvironment).Assembly.Location);
		public static readonly MemoryPlatform Platform = new MemoryPlatform ();

		static TestEnvironment ()
		{
			DataFolder = Path.Combine (Path.GetTempPath (), "evlelor-tests-" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (DataFolder);
			Environment.SetEnvironmentVariable ("XDG_DATA_HOME", DataFolder);
			Environment.SetEnvironmentVariable ("HOME", DataFolder);
			IPlatformUtility.Instance = Platform;
		}

		public static int FreePort ()
		{
			TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			return port;
		}

		/// <summary>
		/// Drops the tables a test fills, so it starts from none of them.
		/// </summary>
		public static void Fresh (params string[] tables)
		{
			IPlatformUtility.Instance = Platform;
			foreach (string table in tables) {
				DBManager.Execute ("DROP TABLE IF EXISTS \"" + table + "\"");
			}
		}
	}

	/// <summary>
	/// A server on loopback that gives every request the same answer and keeps the last body it got.
	/// </summary>
	public class OneAnswerServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener ();
		public readonly string Link = "http://127.0.0.1:" + TestEnvironment.FreePort ();
		public string LastRequest;

		public OneAnswerServer (string answer)
		{
			listener.Prefixes.Add (Link + "/");
			listener.Start ();
			new Thread (() => {
				try {
					while (true) {
						HttpListenerContext context = listener.GetContext ();
						LastRequest = new StreamReader (context.Request.InputStream).ReadToEnd ();
						byte[] body = Encoding.UTF8.GetBytes (answer);
						context.Response.OutputStream.Write (body, 0, body.Length);
						context.Response.Close ();
					}
				} catch (HttpListenerException) {
				} catch (ObjectDisposedException) {
				}
			}) { IsBackground = true }.Start ();
		}

		public void Dispose ()
		{
			listener.Close ();
		}
	}
}
