/*
 * Calls the app's remote services against an in-process loyalty server and checks both sides: the
 * client state in ClientService and the clients, records and SMS codes the server keeps. One
 * ServerFixture serves the whole class, so server clients pile up across tests, and each test
 * takes the client it just registered as the last one. The constructor drops the content tables
 * and clears the signature and id before every test. Asynchronous calls are awaited by polling
 * with WaitUntil, or by turning a callback into a return value with Call.
 */
using System;
using System.Globalization;
using System.IO;
using System.Json;
using System.Linq;
using System.Threading;
using Evlelor.App;
using Evlelor.Core;
using LoyaltyServer;
using Xunit;

namespace Evlelor.Tests
{
	/// <summary>
	/// The loyalty server stand-in on a free loopback port, serving a copy of its content file.
	/// </summary>
	public class ServerFixture : IDisposable
	{
		public readonly Server Server;
		public readonly string ContentFile;

		public ServerFixture ()
		{
			// The content file and images are copied into the data folder, so tests rewrite the
			// copy and never the original.
			int port = TestEnvironment.FreePort ();
			ContentFile = Path.Combine (TestEnvironment.DataFolder, "content.json");
			File.Copy (Path.Combine (TestEnvironment.Folder, "content.json"), ContentFile, true);
			Directory.CreateDirectory (Path.Combine (TestEnvironment.DataFolder, "images"));
			foreach (string image in Directory.GetFiles (Path.Combine (TestEnvironment.Folder, "images"))) {
				File.Copy (image, Path.Combine (TestEnvironment.DataFolder, "images", Path.GetFileName (image)), true);
			}
			Server = new Server (port, ContentFile);
			Server.Start ();
			// The main link is set to this port before Configuration.Init, and tests that point
			// RemoteBusinessService elsewhere reset it to this value.
			Configuration.MAIN_LINK = "http://127.0.0.1:" + port;
			Configuration.Init ();
		}

		public void Dispose ()
		{
			Server.Stop ();
		}
	}

	public class ServerTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture fixture;

		public ServerTests (ServerFixture fixture)
		{
			this.fixture = fixture;
			// With these tables dropped, every test starts without synced content, so db_version
			// is absent until a sync runs.
			TestEnvironment.Fresh ("news", "present", "shop", "action", "action_usage", "poll", "poll_question", "poll_answer", "poll_client_answer", "constants");
			// Clearing signature and id keeps one test's client from carrying over into the next.
			ClientService.Signature = "";
			ClientService.ClientId = 0;
		}

		static void WaitUntil (Func<bool> condition)
		{
			// Polls up to 100 times at 50 ms (about five seconds), then asserts once more so that
			// a timeout fails the test.
			for (int i = 0; i < 100 && !condition (); i++) {
				Thread.Sleep (50);
			}
			Assert.True (condition ());
		}

		static JsonObject Call (Action<Action<JsonObject>> request)
		{
			JsonObject answer = null;
			// The callback stores the answer and signals; a missing callback fails after 5
			// seconds, and a refused request comes back as a null answer.
			ManualResetEvent done = new ManualResetEvent (false);
			request (result => { answer = result; done.Set (); });
			Assert.True (done.WaitOne (5000));
			return answer;
		}

		static void Register ()
		{
			// Registration must report success; each call makes a new client on the server, as the
			// later recovery test relies on.
			Assert.True (RemoteBusinessService.ClientRegister (null, null, 55.75, 37.61));
		}

		[Fact]
		public void RegistrationFillsTheClientAndARepeatedDeviceLosesTheFirstPresent ()
		{
			DataUpdateUtil.UpdateData ();
			Register ();
			Client client = fixture.Server.Clients.Last ();
			Assert.Equal (client.Id, ClientService.ClientId);
			Assert.Equal (client.Number, ClientService.ClientNumber);
			Assert.Equal (client.Signature, ClientService.Signature);
			Assert.Equal ("New Guest", ClientService.ClientName);
			// The server stores the platform's DeviceId, which the memory platform fixes as
			// test-device.
			Assert.Equal ("test-device", client.IdAndroid);
			Assert.False (ClientService.ShouldRegisterClient ());

			// With action 1's usage reset to 0, a second registration from the same device sets it
			// back to 1 and removes the first-present action from the allowed list.
			ActionController.SetActionUsageCount (1, 0);
			Register ();
			Assert.Equal (1, ActionController.GetActionUsageCount (1));
			Assert.DoesNotContain (ActionController.GetAllowedList (), a => a.IdAction == 1);
		}

		[Fact]
		public void RegistrationSendsPointDecimalsAndFailsOnAnAnswerThatIsNotJson ()
		{
			// ru-RU writes decimals with a comma, yet the body must show 55.75 and 37.61 with
			// points. The finally block restores the culture and link even if the call throws.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// This server answers "<html>" to every request, so registration must fail on an
			// answer that does not parse.
			using (OneAnswerServer server = new OneAnswerServer ("<html>")) {
				RemoteBusinessService.MAIN_LINK = server.Link;
				Thread.CurrentThread.CurrentCulture = new CultureInfo ("ru-RU");
				try {
					Assert.False (RemoteBusinessService.ClientRegister (null, null, 55.75, 37.61));
				} finally {
					Thread.CurrentThread.CurrentCulture = culture;
					RemoteBusinessService.MAIN_LINK = Configuration.MAIN_LINK;
				}
				Assert.Contains ("latitude=55.75&longitude=37.61&", server.LastRequest);
			}
		}

		[Fact]
		public void ClientInfoAndUpdatesGoThroughTheSignedCalls ()
		{
			Register ();
			Client client = fixture.Server.Clients.Last ();
			// The balance is changed on the server's own client object, then the info call has to
			// carry it into ClientService.
			client.Balance = 250;
			ClientService.GetClientInfoFromServer ();
			WaitUntil (() => ClientService.ClientBalance == 250);

			RemoteBusinessService.UpdateClientName ("Пётр");
			WaitUntil (() => ClientService.ClientName == "Пётр");
			RemoteBusinessService.UpdateClientPhone ("+7 (912) 345-67-89");
			WaitUntil (() => ClientService.ClientPhone == "+7 (912) 345-67-89");
			// Only the date reaches the server, as 1990-05-17; the hour is dropped.
			RemoteBusinessService.UpdateClientBirthdate (new DateTime (1990, 5, 17, 13, 0, 0));
			WaitUntil (() => client.Fields.ContainsKey ("birthdate"));
			Assert.Equal ("1990-05-17", client.Fields ["birthdate"]);
			Assert.Equal ("Пётр", client.Name);

			// The signature is replaced between the two flag writes; the phone update sent with it
			// is refused (null answer) and the stored phone stays as before.
			ClientService.OnUpdateFromPreferences = true;
			ClientService.Signature = "forged";
			ClientService.OnUpdateFromPreferences = false;
			Assert.Null (Call (done => RemoteBusinessService.UpdateClientPhone ("+7 (000) 000-00-00", done)));
			Assert.Equal ("+7 (912) 345-67-89", client.Phone);
		}

		[Fact]
		public void AnswerThatIsNotOkLeavesTheClientAsItWas ()
		{
			Register ();
			// A made-up id 999 and balance 5 are set the same way. The info call's not-OK answer
			// must change neither, and since there is no change to wait for, a fixed half-second
			// sleep is used.
			ClientService.OnUpdateFromPreferences = true;
			ClientService.ClientId = 999;
			ClientService.ClientBalance = 5;
			ClientService.OnUpdateFromPreferences = false;
			ClientService.GetClientInfoFromServer ();
			Thread.Sleep (500);
			Assert.Equal (5, ClientService.ClientBalance);
			Assert.Equal (999, ClientService.ClientId);
		}

		[Fact]
		public void PhoneCheckSmsConfirmationAndCardRecovery ()
		{
			Register ();
			Client owner = fixture.Server.Clients.Last ();
			// The client id goes into the number as two digits, so each registered client gets its
			// own phone; id 7 gives +7 (900) 111-07-00.
			string phone = "+7 (900) 111-" + owner.Id.ToString ("00") + "-00";
			Assert.NotNull (Call (done => RemoteBusinessService.UpdateClientPhone (phone, done)));
			// CheckPhone answers null for a number no client has, and answers for one that a
			// client owns.
			Assert.Null (Call (done => RemoteBusinessService.CheckPhone ("+7 (900) 999-99-99", done)));
			Assert.NotNull (Call (done => RemoteBusinessService.CheckPhone (phone, done)));

			ClientService.ClientPhone = phone;
			RemoteBusinessService.RequestSMS ();
			WaitUntil (() => fixture.Server.SmsCodes.ContainsKey (phone));
			// A wrong code leaves the phone unconfirmed; the code the server stored for that phone
			// confirms it.
			Assert.Null (Call (done => RemoteBusinessService.ConfirmSMS ("0", done)));
			Assert.False (owner.PhoneConfirmed);
			Assert.NotNull (Call (done => RemoteBusinessService.ConfirmSMS (fixture.Server.SmsCodes [phone], done)));
			Assert.True (owner.PhoneConfirmed);

			// A new registration makes a different client. The old code is removed, so the
			// recovery request must store a fresh one, and that code restores the first client's
			// id, signature, number and phone.
			Register ();
			Assert.NotEqual (owner.Id, ClientService.ClientId);
			fixture.Server.SmsCodes.Remove (phone);
			Assert.NotNull (Call (done => RemoteBusinessService.RequestRecoverySMS (phone, done)));
			Assert.Null (Call (done => RemoteBusinessService.ConfirmRecoverySMS ("0", phone, done)));
			JsonObject answer = Call (done => RemoteBusinessService.ConfirmRecoverySMS (fixture.Server.SmsCodes [phone], phone, done));
			JsonValue restored = answer ["info"] ["client"];
			Assert.Equal (owner.Id, (int)restored ["idClient"]);
			Assert.Equal (owner.Signature, (string)restored ["signature"]);
			Assert.Equal (owner.Number, (string)restored ["number"]);
			Assert.Equal (phone, (string)restored ["phone"]);
		}

		[Fact]
		public void SharesAndPollAnswersAreRecorded ()
		{
			Register ();
			// The news share carries object id 3; the application share has no object id.
			RemoteBusinessService.SocialNetworkShare (RemoteBusinessService.SocialNetworkName.VK, RemoteBusinessService.SocialNetworkShareType.News, 3);
			RemoteBusinessService.SocialNetworkShare (RemoteBusinessService.SocialNetworkName.Facebook, RemoteBusinessService.SocialNetworkShareType.Application);
			Assert.NotNull (Call (done => RemoteBusinessService.UploadAnswer (1, 2, done)));
			string id = "idClient=" + ClientService.ClientId + " ";
			// Shares take no callback, so the test waits for the Facebook record to appear before
			// asserting the other records.
			WaitUntil (() => fixture.Server.Records.Contains ("/action/client/socialnetworkshare.php " + id + "network=Facebook objectType=Application"));
			Assert.Contains ("/action/client/socialnetworkshare.php " + id + "network=VK objectType=News objectId=3", fixture.Server.Records);
			Assert.Contains ("/action/poll/set_answer.php " + id + "idQuestion=1 idAnswer=2", fixture.Server.Records);
		}

		[Fact]
		public void FeedFillsAnEmptyDatabaseThenBringsOnlyNewerRows ()
		{
			Register ();
			// There is no db_version before the first sync; afterwards it is the feed's version,
			// 2.
			Assert.Null (Constants.GetStringConstant ("db_version"));
			DataUpdateUtil.UpdateData ();
			Assert.Equal ("2", Constants.GetStringConstant ("db_version"));
			// News comes back newest first.
			Assert.Equal (new[] { 3, 2, 1 }, NewsController.GetList (0).Select (n => n.Id));
			Assert.Equal (3, PresentController.GetList ().Count);
			Assert.Equal (new[] { "Москва", "Санкт-Петербург" }, ShopController.GetCityList ().OrderBy (c => c));
			Assert.True (ActionController.GetAction (2).need_approve);
			Assert.Equal (1, ActionController.GetAction (Evlelor.Core.Action.SpecialType.first_present).IdAction);
			Assert.Equal (2, InterviewController.GetInterview ().Questions.Count);
			Assert.Equal ("+74951112233", Constants.GetStringConstant ("booking_phone_number"));

			string content = File.ReadAllText (fixture.ContentFile);
			try {
				// A rename that keeps the old version must be ignored, and only the version-3 row
				// fetched. The finally block restores the original content, so later tests get the
				// normal feed.
				File.WriteAllText (fixture.ContentFile, content.Replace ("\"Мы открылись\"", "\"Changed\"").Replace (
					"{\"version\": 2, \"idNews\": 3,", "{\"version\": 3, \"idNews\": 4, \"name\": \"Later\", \"subject\": \"s\", \"date\": \"2026-12-12 12:00:00\", \"body\": \"b\", \"pictureListURL\": \"\", \"pictureBackgroundURL\": \"\"},\n{\"version\": 2, \"idNews\": 3,"));
				DataUpdateUtil.UpdateData ();
			} finally {
				File.WriteAllText (fixture.ContentFile, content);
			}
			Assert.Equal ("3", Constants.GetStringConstant ("db_version"));
			Assert.Equal ("Later", NewsController.GetNews (4).Name);
			Assert.Equal ("Мы открылись", NewsController.GetNews (1).Name);
		}
	}
}
