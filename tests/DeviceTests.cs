/*
 * Drives the app end to end. DeviceSession runs LoyaltyServer.exe and Device.exe under mono as
 * separate processes, writes text commands to the device's standard input and collects each
 * process's standard output. The test classes script registration, menus, polls, card recovery and
 * phone confirmation. They then assert on the screens the device prints and on the requests and
 * SMS codes the server logs. Output arrives on reader threads, so every buffer read takes the
 * buffer's lock, and WaitFor polls until the expected text appears.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Evlelor.Tests
{
	/// <summary>
	/// The server stand-in and the device as their own processes; the device takes commands as a
	/// person types them, and both outputs are collected.
	/// </summary>
	public class DeviceSession : IDisposable
	{
		/// <summary>
		/// Output callbacks on other threads append to these buffers, so each is read and written
		/// only under its own lock.
		/// </summary>
		readonly StringBuilder screen = new StringBuilder (), serverLog = new StringBuilder ();
		readonly Process server;
		readonly int port;
		/// <summary>
		/// Launch assigns this, and a session may launch more than once, as card recovery does,
		/// replacing the previous process.
		/// </summary>
		Process device;

		public string Screen { get { lock (screen) { return screen.ToString (); } } }
		public string ServerLog { get { lock (serverLog) { return serverLog.ToString (); } } }

		static Process Start (string program, string arguments, StringBuilder output, string locale = null)
		{
			// Output is decoded as UTF-8 because the screens hold Russian text.
			ProcessStartInfo info = new ProcessStartInfo ("mono", "\"" + Path.Combine (TestEnvironment.Folder, program) + "\" " + arguments) {
				UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
				StandardOutputEncoding = Encoding.UTF8
			};
			if (locale != null) {
				info.EnvironmentVariables ["LC_ALL"] = locale;
			}
			Process process = Process.Start (info);
			process.OutputDataReceived += (sender, e) => { if (e.Data != null) { lock (output) { output.AppendLine (e.Data); } } };
			// Standard error is read and dropped so a full error pipe cannot stall the process.
			process.ErrorDataReceived += (sender, e) => { };
			process.BeginOutputReadLine ();
			process.BeginErrorReadLine ();
			return process;
		}

		/// <summary>
		/// Starts the server on a free loopback port, with its own content or the given file.
		/// </summary>
		public DeviceSession (string contentFile = null)
		{
			port = TestEnvironment.FreePort ();
			// The constructor returns only after the server prints its start line, so a later
			// Launch finds it listening.
			server = Start ("LoyaltyServer.exe", port + (contentFile == null ? "" : " \"" + contentFile + "\""), serverLog);
			WaitFor (serverLog, "Loyalty server on");
		}

		/// <summary>
		/// Starts the app on a device with its own data folder (a new phone unless one is given).
		/// </summary>
		public void Launch (string data = null, string options = "")
		{
			// Without a folder, each launch gets a new GUID-named data folder, which makes it a
			// new phone.
			data = data ?? Path.Combine (TestEnvironment.DataFolder, "device-" + Guid.NewGuid ().ToString ("N"));
			// A Russian phone: its current culture writes decimals with a comma.
			device = Start ("Device.exe", "--server http://127.0.0.1:" + port + " --data \"" + data + "\" " + options, screen, "ru_RU.UTF-8");
		}

		public void Send (params string[] commands)
		{
			foreach (string command in commands) {
				device.StandardInput.WriteLine (command);
			}
			device.StandardInput.Flush ();
		}

		/// <summary>
		/// Waits until the output holds the text, and gives the output from there on.
		/// </summary>
		static string WaitFor (StringBuilder output, string text, int occurrence = 1)
		{
			// Polls 300 times at 50 ms, about 15 seconds, then throws with the output seen so far.
			for (int i = 0; i < 300; i++) {
				lock (output) {
					string all = output.ToString ();
					int at = -1;
					// The Nth match is found by searching again from one past the previous match,
					// and the loop stops once a search fails. For the second ab in xabyab, the
					// first search gives 1 and the next, from 2, gives 4.
					for (int n = 0; n < occurrence && (n == 0 || at >= 0); n++) {
						at = all.IndexOf (text, at + 1, StringComparison.Ordinal);
					}
					if (at >= 0) {
						return all.Substring (at);
					}
				}
				Thread.Sleep (50);
			}
			throw new TimeoutException ("no \"" + text + "\" in\n" + output);
		}

		/// <summary>
		/// What the Nth "screen" command printed, up to the next command.
		/// </summary>
		public string ScreenAt (int index)
		{
			// Splitting on the echoed screen command leaves the startup text at index 0, so screen
			// N is part N+1, cut at the next echoed command.
			string part = Screen.Split (new[] { "> screen" }, StringSplitOptions.None) [index + 1];
			int next = part.IndexOf ("\n> ", StringComparison.Ordinal);
			return next < 0 ? part : part.Substring (0, next);
		}

		public string WaitForServer (string text, int occurrence = 1) { return WaitFor (serverLog, text, occurrence); }

		/// <summary>
		/// The code of the Nth SMS that the server sent to the phone.
		/// </summary>
		public string SmsCode (string phone, int occurrence = 1)
		{
			// The code is the four characters right after the SMS prefix for that phone in the
			// server log.
			return WaitForServer ("SMS to " + phone + ": ", occurrence).Substring (("SMS to " + phone + ": ").Length, 4);
		}
		public string WaitForScreen (string text) { return WaitFor (screen, text); }

		public void Quit ()
		{
			Send ("quit");
			// The test fails unless the device quits within 60 seconds. The second, untimed wait
			// lets the redirected output finish arriving.
			Assert.True (device.WaitForExit (60000));
			device.WaitForExit ();
		}

		public void Dispose ()
		{
			if (device != null && !device.HasExited) {
				device.Kill ();
			}
			server.Kill ();
			server.WaitForExit ();
		}

		/// <summary>
		/// One new phone running the whole script.
		/// </summary>
		public static DeviceSession Run (params string[] script)
		{
			// The session is disposed, stopping the server, before it is returned, so callers only
			// read Screen and ServerLog.
			using (DeviceSession session = new DeviceSession ()) {
				session.Launch ();
				session.Send (script);
				session.Quit ();
				return session;
			}
		}
	}

	public class DeviceTests
	{
		[Fact]
		public void StartRegistersTheClientAndShowsItsCard ()
		{
			// A new phone registers on start, and back from the registration screen shows card
			// 1000001 with zero points and the status 1 background.
			DeviceSession session = DeviceSession.Run ("wait 3000", "screen", "back", "screen");
			Assert.Contains ("POST /action/client/registration.php idAndroid=", session.ServerLog);
			Assert.Contains ("RegistrationView", session.Screen);
			Assert.Contains ("#cardView_clientNumber \"1000001\"", session.Screen);
			Assert.Contains ("#cardView_clientBalance \"0 баллов\"", session.Screen);
			Assert.Contains ("#card background=bg__card__status__1", session.Screen);
		}
	}
}

namespace Evlelor.Tests
{
	public class DeviceJobTests
	{
		/// <summary>
		/// Types a short number first, which is rejected with a dialog, then the remaining digits,
		/// a name, the data step and coupon 000042. The waits give server calls time to finish.
		/// </summary>
		static readonly string[] register = {
			"wait 3500", "type telephoneText 9123", "tap phoneNextButton", "screen", "dialog ok", "type telephoneText 456789", "tap phoneNextButton", "wait 800",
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
			// The location is set before registration so the profile update carries coordinates.
			// They are logged with a dot although the device runs under a comma-decimal locale.
			DeviceSession session = DeviceSession.Run (new[] { "location 55.75 37.61" }.Concat (After ("screen")).ToArray ());
			Assert.Contains ("dialog \"\" \"Неправильный формат телефона\"", session.Screen);
			Assert.Contains ("telephoneText = +7 (912) 345-67-89", session.Screen);
			Assert.Contains ("check_phone.php phone=+7 (912) 345-67-89", session.ServerLog);
			Assert.Contains ("update.php idClient=1 name=Иван", session.ServerLog);
			Assert.Contains ("update.php idClient=1 coupon=000042", session.ServerLog);
			Assert.Contains ("update.php idClient=1 birthdate=", session.ServerLog);
			Assert.Contains ("update.php idClient=1 latitude=55.75 longitude=37.61", session.ServerLog);
			// The card shows the typed Cyrillic name in Latin letters.
			Assert.Contains ("#cardView_clientName \"Ivan\"", session.Screen);
		}

		[Fact]
		public void MenuNewsAndShopsWithDistances ()
		{
			DeviceSession session = DeviceSession.Run (After ("menu", "tap menu_item_news_list", "screen", "menu", "tap menu_item_founded_merchant_list",
				"location 55.75 37.61", "screen", "tap shopName 0", "tap sd_phone", "screen", "back", "back", "screen"));
			string news = session.Screen.Substring (session.Screen.IndexOf ("> tap menu_item_news_list"));
			// The news must appear in this order, the shop list must show distances of ∞ and 1км
			// once a location is known, and tapping the shop phone starts a call intent.
			Assert.True (news.IndexOf ("Двойные баллы") < news.IndexOf ("Зимнее меню") && news.IndexOf ("Зимнее меню") < news.IndexOf ("Мы открылись"));
			Assert.Contains ("#newsDateText \"10.12.26\"", session.Screen);
			Assert.Contains ("#shopDistance \"∞\"", session.Screen);
			Assert.Contains ("#shopDistance \"1км\"", session.Screen);
			Assert.Contains ("started Intent android.intent.action.CALL tel:+74951234567", session.Screen);
			// After two back presses, the last screen is the news list again.
			string last = session.Screen.Substring (session.Screen.LastIndexOf ("> screen"));
			Assert.Contains ("NewsListView", last);
		}

		[Fact]
		public void PollIsAskedAfterDataLoadsAndAnswersReachTheServer ()
		{
			// Screen 0 belongs to the registration script. Screens 1 and 2, before and after the
			// first ok, both show the coffee question. After two answers and the poll's end,
			// screen 3, after another pause and resume, shows no dialog.
			DeviceSession session = DeviceSession.Run (After ("pause", "resume", "wait 1500", "screen", "dialog ok", "screen", "dialog choose 0", "dialog ok", "wait 500",
				"dialog choose 1", "dialog ok", "wait 800", "pause", "resume", "wait 1500", "screen"));
			Assert.Contains ("dialog \"Понравился ли вам кофе?\"", session.ScreenAt (1));
			Assert.Contains ("dialog \"Понравился ли вам кофе?\"", session.ScreenAt (2));
			Assert.DoesNotContain ("dialog \"", session.ScreenAt (3));
			Assert.Contains ("set_answer.php idClient=1 idQuestion=1 idAnswer=1", session.ServerLog);
			Assert.Contains ("set_answer.php idClient=1 idQuestion=2 idAnswer=4", session.ServerLog);
			Assert.Contains ("poll/end.php idClient=1 idPoll=1", session.ServerLog);
		}
	}
}

namespace Evlelor.Tests
{
	public class CardRecoveryTests
	{
		const string phone = "+7 (912) 345-67-89";

		/// <summary>
		/// A first phone registers the number with a name; a second phone then types that number.
		/// </summary>
		static DeviceSession SecondPhoneAsksForTheCard ()
		{
			// The first launch registers the number with a name. The second launch uses a new data
			// folder, types the same number, accepts both dialogs and returns once the server has
			// sent the SMS.
			DeviceSession session = new DeviceSession ();
			session.Launch ();
			session.Send ("wait 3500", "type telephoneText 9123456789", "tap phoneNextButton", "wait 800", "type nameText Иван", "tap nameNextButton",
				"wait 600", "tap dataNextButton", "wait 600", "tap couponNextButton", "wait 1000");
			session.Quit ();
			session.Launch ();
			session.Send ("location 55.75 37.61", "wait 3500", "type telephoneText 9123456789", "tap phoneNextButton", "wait 800", "screen", "dialog ok", "wait 800", "screen", "dialog ok", "wait 800");
			session.WaitForServer ("SMS to " + phone + ": ");
			return session;
		}

		[Fact]
		public void RightCodeRestoresTheCardAndReloadsTheData ()
		{
			using (DeviceSession session = SecondPhoneAsksForTheCard ()) {
				// The right code restores card 1000001 with its name, and after recovery.php the
				// device fetches changed data for client 1.
				string code = session.SmsCode (phone);
				session.Send ("type smsText " + code, "tap smsNextButton", "wait 1000", "screen", "dialog ok", "wait 1500", "screen");
				session.Quit ();
				Assert.Contains ("\"Такой номер уже существует. Хотите восстановить карту?\"", session.Screen);
				Assert.Contains ("\"На указанный Вами номер отправлена SMS.\"", session.Screen);
				Assert.Contains ("dialog \"Поздравляем!\" \"Ваша карта была успешно восстановлена!\"", session.Screen);
				string card = session.Screen.Substring (session.Screen.LastIndexOf ("> screen"));
				Assert.Contains ("#cardView_clientNumber \"1000001\"", card);
				Assert.Contains ("#cardView_clientName \"Ivan\"", card);
				Assert.Contains ("changedFilteredData.php?db_version=0&idClient=1", session.ServerLog.Substring (session.ServerLog.IndexOf ("recovery.php")));
				Assert.Contains ("update.php idClient=1 latitude=55.75 longitude=37.61", session.ServerLog);
			}
		}

		[Fact]
		public void WrongOrEmptyCodeSaysSoAndLeavesRecoveryWaiting ()
		{
			using (DeviceSession session = SecondPhoneAsksForTheCard ()) {
				// A wrong code leaves the second phone on its own card, 1000002, and the barcode
				// button then asks to finish the recovery.
				session.Send ("type smsText 0", "tap smsNextButton", "wait 1000", "screen", "dialog ok", "wait 500", "screen", "tap cardView_button_ShowBarcode", "screen");
				session.Quit ();
				Assert.Contains ("\"SMS код введен неверно. В дальнейшем карту можно восстановить на экране подтверждения телефона\"", session.Screen);
				Assert.Contains ("#cardView_clientNumber \"1000002\"", session.Screen);
				Assert.Contains ("\"Для получения баллов закончите процедуру восстановлени карты\"", session.Screen);
			}
		}

		[Fact]
		public void ConfirmScreenRestoresTheCardOfAClientLeftWaiting ()
		{
			using (DeviceSession session = SecondPhoneAsksForTheCard ()) {
				// Tapping next with no code skips recovery. The restore screen in the menu then
				// triggers a second SMS, and its code reaches recovery.php for client 2.
				session.Send ("tap smsNextButton", "wait 500", "screen", "dialog ok", "wait 300", "menu", "tap menu_item_restore_card", "screen",
					"type confirm_sms_tel_text 9123456789", "tap confirm_sms_tel_button", "wait 800", "dialog ok");
				string code = session.SmsCode (phone, 2);
				session.Send ("type confirm_sms_sms_text " + code, "tap confirm_sms_sms_button", "wait 1500", "screen");
				session.Quit ();
				Assert.Contains ("\"SMS код не был введен. В дальнейшем карту можно восстановить на экране подтверждения телефона\"", session.Screen);
				Assert.Contains ("\"Введите свой номер телефона, чтобы восстановить свою бонусную карту!\"", session.Screen);
				Assert.Contains ("recovery.php idClient=2 phone=" + phone + " code=" + code, session.ServerLog);
				Assert.Contains ("#menu_item_client_name \"Иван\"", session.Screen.Substring (session.Screen.LastIndexOf ("> screen")));
			}
		}
	}

	public class ConfirmPhoneTests
	{
		[Fact]
		public void ValidPhoneGetsAnSmsWhoseCodeConfirmsIt ()
		{
			using (DeviceSession session = new DeviceSession ()) {
				session.Launch ();
				// Three digits alone are rejected as a bad format. The rest typed into the same
				// field completes the number, and a wrong code 0000 is tried before the real one.
				// The sent notice must appear exactly once.
				session.Send ("wait 3500", "back", "menu", "tap menu_item_restore_card", "type confirm_sms_tel_text 912", "tap confirm_sms_tel_button", "screen",
					"back", "type confirm_sms_tel_text 3456789", "tap confirm_sms_tel_button", "wait 800", "dialog ok");
				string code = session.SmsCode ("+7 (912) 345-67-89");
				session.Send ("type confirm_sms_sms_text 0000", "tap confirm_sms_sms_button", "wait 500", "screen", "clear confirm_sms_sms_text", "type confirm_sms_sms_text " + code, "tap confirm_sms_sms_button", "wait 800", "screen");
				session.Quit ();
				Assert.Contains ("dialog \"\" \"Неправильный формат телефона\"", session.Screen);
				Assert.Contains ("update.php idClient=1 phone=+7 (912) 345-67-89", session.ServerLog);
				Assert.Contains ("confirmsms.php idClient=1 phone=+7 (912) 345-67-89 smsCode=" + code, session.ServerLog);
				Assert.Single (System.Text.RegularExpressions.Regex.Matches (session.Screen, "Код отправлен. Дождитесь сообщения о подтверждении."));
			}
		}
	}
}
