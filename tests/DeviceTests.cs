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

namespace Evlelor.Tests
{
	public class DeviceJobTests
	{
		static readonly string[] register = {
			"wait 2500", "type telephoneText 9123", "tap phoneNextButton", "screen", "dialog ok", "type telephoneText 456789", "tap phoneNextButton", "wait 800",
			"type nameText Иван", "tap nameNextButton", "wait 600", "tap dataNextButton", "wait 600", "type couponText 000042", "tap couponNextButton", "wait 1000"
		};

		static string[] After (params string[] more)
		{
			string[] script = new string[register.Length + more.Length];
			register.CopyTo (script, 0);
			more.CopyTo (script, register.Length);
			return script;
		}

		[Fact]
		public void RegistrationChecksFormatsAndSendsTheProfile ()
		{
			DeviceSession session = DeviceSession.Run (After ("screen"));
			Assert.Contains ("dialog \"\" \"Неправильный формат телефона\"", session.Screen);
			Assert.Contains ("telephoneText = +7 (912) 345-67-89", session.Screen);
			Assert.Contains ("check_phone.php phone=+7 (912) 345-67-89", session.ServerLog);
			Assert.Contains ("update.php idClient=1 name=Иван", session.ServerLog);
			Assert.Contains ("update.php idClient=1 coupon=000042", session.ServerLog);
			Assert.Contains ("update.php idClient=1 birthdate=", session.ServerLog);
			Assert.Contains ("#cardView_clientName \"Ivan\"", session.Screen);
		}

		[Fact]
		public void MenuNewsAndShopsWithDistances ()
		{
			DeviceSession session = DeviceSession.Run (After ("menu", "tap menu_item_news_list", "screen", "menu", "tap menu_item_founded_merchant_list",
				"location 55.75 37.61", "screen", "tap shopName 0", "tap sd_phone", "screen", "back", "back", "screen"));
			string news = session.Screen.Substring (session.Screen.IndexOf ("> tap menu_item_news_list"));
			Assert.True (news.IndexOf ("Двойные баллы") < news.IndexOf ("Зимнее меню") && news.IndexOf ("Зимнее меню") < news.IndexOf ("Мы открылись"));
			Assert.Contains ("#newsDateText \"10.12.26\"", session.Screen);
			Assert.Contains ("#shopDistance \"∞\"", session.Screen);
			Assert.Contains ("#shopDistance \"1км\"", session.Screen);
			Assert.Contains ("started Intent android.intent.action.CALL tel:+74951234567", session.Screen);
			string last = session.Screen.Substring (session.Screen.LastIndexOf ("> screen"));
			Assert.Contains ("NewsListView", last);
		}

		[Fact]
		public void PollIsAskedAfterDataLoadsAndAnswersReachTheServer ()
		{
			DeviceSession session = DeviceSession.Run (After ("pause", "resume", "wait 1500", "screen", "dialog ok", "dialog choose 0", "dialog ok", "wait 500",
				"dialog choose 1", "dialog ok", "wait 800", "screen"));
			Assert.Contains ("dialog \"Понравился ли вам кофе?\"", session.Screen);
			Assert.Contains ("set_answer.php idClient=1 idQuestion=1 idAnswer=1", session.ServerLog);
			Assert.Contains ("set_answer.php idClient=1 idQuestion=2 idAnswer=4", session.ServerLog);
			Assert.Contains ("poll/end.php idClient=1 idPoll=1", session.ServerLog);
		}

		[Fact]
		public void PushPointsOpensThePointsScreenAndPostsANotification ()
		{
			DeviceSession session = DeviceSession.Run ("wait 2500", "back", "push mact=points points=150 contentTitle=Баллы contentText=Начислено", "wait 500", "screen");
			Assert.Contains ("#pointsView_pointsText \"150\"", session.Screen);
			Assert.Contains ("#pointsView_textView \"Начислено\"", session.Screen);
			Assert.Contains ("notification \"Баллы\" \"Начислено\"", session.Screen);
			Assert.Contains ("update.php idClient=1 androidDeviceToken=gcm-", session.ServerLog);
		}
	}
}
