using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Evlelor.Tests
{
	/// <summary>
	/// The server stand-in and the device as their own processes, the device taking a script of
	/// commands as a person types them.
	/// </summary>
	public class DeviceSession
	{
		public string Screen, ServerLog;

		static Process Start (string program, string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo ("mono", "\"" + Path.Combine (AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments) {
				UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
				StandardOutputEncoding = System.Text.Encoding.UTF8
			};
			return Process.Start (info);
		}

		public static DeviceSession Run (params string[] script)
		{
			TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			string data = Path.Combine (TestEnvironment.DataFolder, "device-" + Guid.NewGuid ().ToString ("N"));
			Process server = Start ("LoyaltyServer.exe", port.ToString ());
			try {
				server.StandardOutput.ReadLine ();
				Process device = Start ("Device.exe", "--server http://127.0.0.1:" + port + " --data \"" + data + "\"");
				System.Threading.Tasks.Task<string> error = device.StandardError.ReadToEndAsync ();
				device.StandardInput.Write (string.Join ("\n", script) + "\nquit\n");
				device.StandardInput.Close ();
				string screen = device.StandardOutput.ReadToEnd ();
				Assert.True (device.WaitForExit (60000));
				return new DeviceSession { Screen = screen, ServerLog = StopAndRead (server) };
			} finally {
				if (!server.HasExited) {
					server.Kill ();
				}
			}
		}

		static string StopAndRead (Process server)
		{
			server.Kill ();
			return server.StandardOutput.ReadToEnd ();
		}
	}

	public class DeviceTests
	{
		[Fact]
		public void StartRegistersTheClientAndShowsItsCard ()
		{
			DeviceSession session = DeviceSession.Run ("wait 3000", "screen", "back", "screen");
			Assert.Contains ("POST /action/client/registration.php idAndroid=", session.ServerLog);
			Assert.Contains ("RegistrationView", session.Screen);
			Assert.Contains ("#cardView_clientNumber \"1000001\"", session.Screen);
			Assert.Contains ("#cardView_clientBalance \"0 баллов\"", session.Screen);
		}
	}
}
