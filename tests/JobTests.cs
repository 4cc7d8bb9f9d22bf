/*
 * Drives the whole app through scripted device sessions. Each test passes a list of commands to
 * DeviceSession: waits, taps, typing, back, menu, pushes, dialog and login answers, and screen
 * dumps. It then checks the dumps by index with ScreenAt, the full transcript in Screen, and the
 * server requests in ServerLog. Dumps are numbered in the order their "screen" commands appear, so
 * adding or removing one shifts every later index. Most scripts open with a 3.5 second wait and a
 * back press before navigating. Tests that need their own data folder, launch arguments or content
 * file build the session by hand, launch it, send commands and quit before asserting.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Evlelor.Tests
{
	/// <summary>
	/// The app's jobs, each as a person does it on the device against the server stand-in.
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void SideMenuOpensClosesAndLeadsToEveryScreen ()
		{
			// Menu item ids and the screen each should bring up are paired by index, so both
			// arrays must keep the same length and order; the client-number row is the one that
			// leads back to CardView.
			string[] items = { "menu_item_present_list", "menu_item_barcode", "menu_item_action_list", "menu_item_news_list", "menu_item_share_list",
				"menu_item_info", "menu_item_founded_merchant_list", "menu_item_restore_card", "menu_item_client__clientNumber" };
			string[] screens = { "PresentListView", "BarcodeView", "ActionListView", "NewsListView", "ShareView", "InfoView", "ShopListView", "ConfirmSMSView", "CardView" };
			// The script makes dumps 0 to 2 (start, menu opened, hide button tapped), then one
			// dump per item at 3+i, and a last dump after the callback item at 3+items.Length,
			// which is 12 for these nine items.
			DeviceSession session = DeviceSession.Run (new[] { "wait 3500", "back", "screen", "menu", "screen", "tap button_ShowHide", "screen" }
				.Concat (items.SelectMany (item => new[] { "menu", "tap " + item, "screen" })).Concat (new[] { "menu", "tap menu_item_callback", "screen" }).ToArray ());
			// Dump 0 shows MenuView with left=-440 and dump 1 shows it with no offset, so the
			// assertions tell a closed menu from an open one by that attribute.
			Assert.Contains ("MenuView left=-440", session.ScreenAt (0));
			Assert.Contains ("MenuView\n", session.ScreenAt (1));
			// A new guest starts with zero points and the name New Guest, and both appear in the
			// menu header.
			Assert.Contains ("#menu_item_client_balance \"На вашем счету 0 баллов\"", session.ScreenAt (1));
			Assert.Contains ("#menu_item_client_name \"New Guest\"", session.ScreenAt (1));
			Assert.Contains ("MenuView left=-440", session.ScreenAt (2));
			for (int i = 0; i < items.Length; i++) {
				// The six-space indent matches the depth of the current screen in the dump's view
				// tree, so a name elsewhere in the dump does not count; every item must also leave
				// the menu closed again.
				Assert.Contains ("      " + screens [i] + "\n", session.ScreenAt (3 + i));
				Assert.Contains ("MenuView left=-440", session.ScreenAt (3 + i));
			}
			// The callback item does not open a screen; it places a CALL intent to the booking
			// number that the server content defines.
			Assert.Contains ("started Intent android.intent.action.CALL tel:+74951112233", session.ScreenAt (3 + items.Length));
		}

		[Fact]
		public void PresentsShowWhatIsMissingOrGiveAQr ()
		{
			// Dumps: 0 the list, 1 the first present at zero balance, 2 after touching its
			// details, 3 after a push sets the balance to 120, 4 after asking to receive it while
			// unregistered, 5 after finishing registration and asking again.
			DeviceSession session = DeviceSession.Run ("wait 3500", "back", "menu", "tap menu_item_present_list", "screen", "tap presentTitle 0", "screen",
				"touch presentDetails", "wait 500", "screen", "push balance=120", "back", "tap presentTitle 0", "screen", "tap receivePresent", "screen",
				"type telephoneText 9001112233", "tap phoneNextButton", "wait 800", "type nameText Иван", "tap nameNextButton", "wait 600", "tap dataNextButton",
				"wait 600", "tap couponNextButton", "wait 800", "menu", "tap menu_item_present_list", "tap presentTitle 0", "tap receivePresent", "screen");
			Assert.Contains ("#presentTitle \"Торт\"", session.ScreenAt (0));
			// At zero points the present reports 100 missing and hides the receive button; once
			// 120 points arrive, dump 3 has the button and no shortfall note.
			Assert.Contains ("#presentInsufficientBalance \"Не хватает 100 баллов\"", session.ScreenAt (1));
			Assert.DoesNotContain ("receivePresent", session.ScreenAt (1));
			Assert.Contains ("#presentDescription \"Любой кофе\"", session.ScreenAt (1));
			// The collapsed details show only the first sentence of the description, and touching
			// them shows the whole text.
			Assert.Contains ("#presentDescription \"Любой кофе из меню бесплатно.\"", session.ScreenAt (2));
			Assert.Contains ("#receivePresent", session.ScreenAt (3));
			Assert.DoesNotContain ("presentInsufficientBalance", session.ScreenAt (3));
			Assert.Contains ("RegistrationView", session.ScreenAt (4));
			Assert.Contains ("BarcodeView", session.ScreenAt (5));
			Assert.Contains ("#barcodeQR [bitmap 250x250]", session.ScreenAt (5));
			// The QR content is searched for in the whole transcript instead of in dump 5.
			Assert.Contains ("QR Content = 1;1;1;", session.Screen);
		}

		[Fact]
		public void ActionsListDatesAndCouponsForApprovedOnes ()
		{
			// Dumps: 0 the list, 1 the first action, 2 the second action, 3 after its coupon is
			// taken.
			DeviceSession session = DeviceSession.Run ("wait 3500", "back", "menu", "tap menu_item_action_list", "screen", "tap actionTitle 0", "screen", "back",
				"tap actionTitle 1", "screen", "tap getCouponButton", "wait 300", "screen");
			// Dates render as "с start\nпо end" in dd.MM.yy; an action with no end date keeps the
			// newline with nothing after it.
			Assert.Contains ("#actionDateText \"с 01.12.26\\nпо 31.12.26\"", session.ScreenAt (0));
			Assert.Contains ("#actionDateText \"с 01.11.26\\n\"", session.ScreenAt (0));
			Assert.Contains ("#actionTitle \"Первый подарок\"", session.ScreenAt (1));
			// The first action offers no coupon button and the second one does; tapping it yields
			// a QR code built for that action.
			Assert.DoesNotContain ("getCouponButton", session.ScreenAt (1));
			Assert.Contains ("#getCouponButton", session.ScreenAt (2));
			Assert.Contains ("QR Content = 1;2;2;", session.Screen);
		}

		[Fact]
		public void NewsDetailsToggleAndSharingGoesThroughTheLoginScreen ()
		{
			// Dump 3 is the login screen that the VK share opens after its confirmation dialog;
			// answering it sends the post, and dump 4 shows the thank-you dialog. Two back presses
			// leave the news, then Facebook goes through the same steps for dump 5.
			DeviceSession session = DeviceSession.Run ("wait 3500", "back", "menu", "tap menu_item_news_list", "screen", "tap titleText 1", "screen",
				"touch nd_newsDetails", "wait 500", "screen", "tap nd_vk", "dialog ok", "screen", "login ok", "wait 800", "screen", "back", "back",
				"menu", "tap menu_item_news_list", "tap titleText 1", "tap nd_facebook", "dialog ok", "login ok", "wait 800", "screen");
			Assert.Contains ("#dayText", session.ScreenAt (0));
			Assert.Contains ("#nd_text \"Глинтвейн и пряники\"", session.ScreenAt (1));
			Assert.Contains ("#nd_text \"С декабря в меню горячие напитки.\"", session.ScreenAt (2));
			Assert.Contains ("login screen: ", session.ScreenAt (3));
			Assert.Contains ("OAuth2Request POST https://api.vk.com/method/wall.post message=Зимнее меню", session.Screen);
			Assert.Contains ("dialog \"Спасибо!\"", session.ScreenAt (4));
			Assert.Contains ("dialog \"Спасибо!\"", session.ScreenAt (5));
			// Row 1 is news 2 because the list runs newest first (3, 2, 1), so both networks
			// report objectId=2 for client 1.
			Assert.Contains ("socialnetworkshare.php idClient=1 network=VK objectType=News objectId=2", session.ServerLog);
			Assert.Contains ("socialnetworkshare.php idClient=1 network=Facebook objectType=News objectId=2", session.ServerLog);
		}

		[Fact]
		public void ShopDetailsOpenTheMap ()
		{
			// shopName 2 is the third shop in the list; its location opens a geo intent with the
			// shop's coordinates to eight decimals.
			DeviceSession session = DeviceSession.Run ("wait 3500", "back", "menu", "tap menu_item_founded_merchant_list", "tap shopName 2", "tap sd_location", "screen");
			Assert.Contains ("started Intent android.intent.action.VIEW geo:0,0?q=59.93580000,30.32560000", session.Screen);
		}

		[Fact]
		public void ShareScreenPostsTheTextWithThePromoCode ()
		{
			// The first VK tap goes through login; after leaving and returning, the second tap
			// posts directly and dump 1 shows the thank-you dialog. Facebook then repeats the
			// login path.
			DeviceSession session = DeviceSession.Run ("wait 3500", "back", "menu", "tap menu_item_share_list", "screen", "tap VKButton", "login ok", "wait 800",
				"back", "menu", "tap menu_item_share_list", "tap VKButton", "wait 300", "screen", "dialog ok", "menu", "tap menu_item_share_list", "tap FacebookButton", "login ok", "wait 800", "screen");
			Assert.Contains ("#IntroTextLabel \"Расскажите друзьям и получите баллы.\"", session.ScreenAt (0));
			Assert.Contains ("#ShareTextTextView \"Я коплю баллы в кофейне!\"", session.ScreenAt (0));
			Assert.Contains ("dialog \"Спасибо!\"", session.ScreenAt (1));
			// The posted text is the share text, a blank line, then the registration prompt with
			// the client's coupon code.
			Assert.Contains ("wall.post message=Я коплю баллы в кофейне!\n\n При регистрации введи код купона 000001", session.Screen);
			Assert.Contains ("socialnetworkshare.php idClient=1 network=VK objectType=Application", session.ServerLog);
			Assert.Contains ("socialnetworkshare.php idClient=1 network=Facebook objectType=Application", session.ServerLog);
		}

		[Fact]
		public void InfoScreenShowsTheTextAndOpensTheMadeInLink ()
		{
			DeviceSession session = DeviceSession.Run ("wait 3500", "back", "menu", "tap menu_item_info", "tap madeInButton", "screen");
			Assert.Contains ("<h1>О программе</h1><p>Копите баллы и получайте подарки.</p>", session.Screen);
			// The made-in button starts a VIEW intent on a link under the loopback host that the
			// app talks to.
			Assert.Contains ("started Intent android.intent.action.VIEW http://127.0.0.1/made-in", session.Screen);
		}

		[Fact]
		public void BackPopsTheScreensInOrderAndLeavesTheApp ()
		{
			// Each back pops one screen: from news details to the list (dump 0), then to the card
			// (dump 1). A third back from the card exits, and the transcript ends with exit.
			DeviceSession session = DeviceSession.Run ("wait 3500", "back", "menu", "tap menu_item_news_list", "tap titleText 0", "back", "screen", "back",
				"screen", "back", "wait 300");
			Assert.Contains ("      NewsListView\n", session.ScreenAt (0));
			Assert.Contains ("      CardView\n", session.ScreenAt (1));
			Assert.EndsWith ("exit\n", session.Screen);
		}

		[Fact]
		public void ImagesComeThroughTheServerIntoTheCache ()
		{
			DeviceSession session = DeviceSession.Run ("wait 3500", "back", "menu", "tap menu_item_action_list", "wait 800", "screen");
			// The list asks the server for a resized image, with targetWidth=640 and the image
			// path, and the 1x1 picture it returns is what the dump shows as the background.
			Assert.Contains ("GET /image/evlelor/small.php?targetWidth=640&path=action2.png", session.ServerLog);
			Assert.Contains ("#actionImageBackground [bitmap 1x1]", session.Screen);
		}

		[Fact]
		public void BootAndOfflineStartGiveNoErrorAndWarn ()
		{
			// A unique folder gives the two launches below a database shared only with each other.
			string data = Path.Combine (TestEnvironment.DataFolder, "offline-" + Guid.NewGuid ().ToString ("N"));
			using (DeviceSession session = new DeviceSession ()) {
				session.Launch (data);
				// The first launch runs online in that folder, so the offline launch afterwards
				// starts from the client it saved.
				session.Send ("wait 3500", "boot", "wait 300");
				session.Quit ();
				session.Launch (data, "--network off");
				// Offline start shows the warning dialog; after dismissing it and pressing back,
				// the final dump must still show the client number from the first launch.
				session.Send ("wait 1500", "screen", "dialog ok", "back", "screen");
				session.Quit ();
				Assert.DoesNotContain ("error:", session.Screen);
				Assert.Contains ("dialog \"Предупреждение\" \"Отсутствует подключение к сети Интернет. Вам будут доступны не все функции приложения\"", session.Screen);
				// Only the text after the last "> screen" echo is searched, so the number must
				// appear on the final dump and not just earlier.
				Assert.Contains ("#cardView_clientNumber \"1000001\"", session.Screen.Substring (session.Screen.LastIndexOf ("> screen")));
			}
		}

		[Fact]
		public void UploadContentModePostsTheDatabaseAfterEachUpdate ()
		{
			using (DeviceSession session = new DeviceSession ()) {
				// No data folder is passed, only the upload mode; the test's only check is that
				// WaitForServer sees a stored database in the server log.
				session.Launch (null, "--mode UPLOAD_CONTENT_MODE");
				session.Send ("wait 3500");
				session.WaitForServer ("Stored database of ");
				session.Quit ();
			}
		}

		/// <summary>
		/// Writes a copy of the test content, passed through change, under a unique name in the
		/// data folder and returns its path. This lets a session be served altered content without
		/// touching anyone else's copy.
		/// </summary>
		static string ContentWith (Func<string, string> change)
		{
			string file = Path.Combine (TestEnvironment.DataFolder, "content-" + Guid.NewGuid ().ToString ("N") + ".json");
			File.WriteAllText (file, change (File.ReadAllText (Path.Combine (TestEnvironment.Folder, "content.json"))));
			return file;
		}

		[Fact]
		public void VersionBelowTheMinimumAsksForTheUpdate ()
		{
			// Changing the single quoted value 20150101 to 20990101 is enough for start-up to show
			// the outdated-version dialog; confirming it opens the app download link.
			using (DeviceSession session = new DeviceSession (ContentWith (c => c.Replace ("\"20150101\"", "\"20990101\"")))) {
				session.Launch ();
				session.Send ("wait 3500", "screen", "dialog ok", "screen");
				session.Quit ();
				Assert.Contains ("dialog \"Версия приложения устарела\"", session.Screen);
				Assert.Contains ("started Intent android.intent.action.VIEW http://127.0.0.1/app.apk", session.Screen);
			}
		}

		[Fact]
		public void ListsRefreshWithOnlyTheNewerRowsOfALaterSync ()
		{
			// The unchanged copy gives this session its own content file that the test can rewrite
			// while the app runs.
			string content = ContentWith (c => c);
			using (DeviceSession session = new DeviceSession (content)) {
				session.Launch ();
				session.Send ("wait 3500", "back", "menu", "tap menu_item_news_list", "screen");
				// Waiting for the first list ensures the initial sync finished before the file is
				// rewritten.
				session.WaitForScreen ("#titleText \"Мы открылись\"");
				// The rewrite renames news "Мы открылись" to "Changed" without raising its
				// version, and inserts news 4 at version 3 before the version-2 row. A sync from
				// db_version=2 takes only newer rows, so the rename must not show.
				File.WriteAllText (content, File.ReadAllText (content).Replace ("\"Мы открылись\"", "\"Changed\"").Replace ("{\"version\": 2, \"idNews\": 3,",
					"{\"version\": 3, \"idNews\": 4, \"name\": \"Later\", \"subject\": \"s\", \"date\": \"2026-12-13 12:00:00\", \"body\": \"b\", \"pictureListURL\": \"\", \"pictureBackgroundURL\": \"\"},\n{\"version\": 2, \"idNews\": 3,"));
				// Pause and resume start the later sync, and back returns to the list so dump 1 is
				// taken after the refresh.
				session.Send ("pause", "resume", "wait 1500", "back", "screen");
				session.Quit ();
				Assert.Contains ("changedFilteredData.php?db_version=2&idClient=1", session.ServerLog);
				string refreshed = session.ScreenAt (1);
				Assert.Contains ("#titleText \"Later\"", refreshed);
				Assert.Contains ("#titleText \"Мы открылись\"", refreshed);
				Assert.DoesNotContain ("Changed", refreshed);
			}
		}

		[Fact]
		public void PushMessagesActOnTheAppAndPostNotifications ()
		{
			// Dumps: 0 after the balance and client-update pushes, 1 the points screen, 2 after
			// its back button, 3 the action list once action 1 is used up, 4 the rating dialog, 5
			// to 7 the action, present and news that each push opens, 8 right after tapping the
			// notification and 9 three seconds later.
			DeviceSession session = DeviceSession.Run ("wait 3500", "back",
				"push balance=250 contentTitle=Баланс", "push mact=client_update name=%D0%9F%D1%91%D1%82%D1%80 status=3", "wait 300", "screen",
				"push mact=points points=150 contentText=Начислено", "wait 300", "screen", "tap pointsView_backButton", "screen",
				"push mact=use_action id=1 count=1", "menu", "tap menu_item_action_list", "screen", "back",
				"push mact=response id=7", "wait 300", "screen", "type dialog_ratingbar 4", "tap rank_dialog_button",
				"push mact=show_action id=2", "wait 300", "screen", "push mact=show_present id=3", "wait 300", "screen", "push mact=show_news id=1", "wait 300", "screen",
				"notification", "screen", "wait 3000", "screen");
			Assert.Contains ("#cardView_clientBalance \"250 баллов\"", session.ScreenAt (0));
			Assert.Contains ("#cardView_clientName \"Pyotr\"", session.ScreenAt (0));
			// A client_update push with status=3 switches the card to the status-3 background.
			Assert.Contains ("#card background=bg__card__status__3", session.ScreenAt (0));
			Assert.Contains ("notification \"Баланс\"", session.ScreenAt (0));
			Assert.Contains ("#pointsView_pointsText \"150\"", session.ScreenAt (1));
			Assert.Contains ("      CardView\n", session.ScreenAt (2));
			// use_action for action 1 with count=1 takes "Первый подарок" off the action list.
			Assert.DoesNotContain ("Первый подарок", session.ScreenAt (3));
			Assert.Contains ("#rank_dialog_text1 \"Оцените обслуживание\"", session.ScreenAt (4));
			// The chosen rating of 4 goes to the server with the log id 7 that the response push
			// carried.
			Assert.Contains ("response.php idClient=1 idLog=7 grade=4", session.ServerLog);
			Assert.Contains ("update.php idClient=1 androidDeviceToken=gcm-", session.ServerLog);
			Assert.Contains ("#actionTitle \"Купон на десерт\"", session.ScreenAt (5));
			Assert.Contains ("#presentTitle \"Торт\"", session.ScreenAt (6));
			Assert.Contains ("#nd_title \"Мы открылись\"", session.ScreenAt (7));
			// Opening the notification starts at the splash activity; after the 3 second wait the
			// main activity shows its content view.
			Assert.Contains ("activity Evlelor.App.SplashScreen", session.ScreenAt (8));
			Assert.Contains ("activity Evlelor.App.MainActivity\n  RelativeLayout\n    RelativeLayout #ContentView", session.ScreenAt (9));
		}
	}
}
