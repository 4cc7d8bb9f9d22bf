using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Evlelor.App;
using Evlelor.Core;
using Evlelor.Core.Android;
using Evlelor.Core.Android.Service;
using Evlelor.Core.PlatformUtilities;
using Xunit;

namespace Evlelor.Tests
{
	/// <summary>
	/// Parts of the app run in this process on the platform stand-in.
	/// </summary>
	public class AppTests
	{
		/// <summary>
		/// Gives the HMAC-SHA256 of content under key, both taken as UTF-8, as 64 uppercase hex
		/// digits; the barcode test uses it to build the signature it expects.
		/// </summary>
		static string Hmac (string content, string key)
		{
			StringBuilder hex = new StringBuilder ();
			// "X2" writes each of the 32 hash bytes as two uppercase hex digits.
			foreach (byte b in new HMACSHA256 (Encoding.UTF8.GetBytes (key)).ComputeHash (Encoding.UTF8.GetBytes (content))) {
				hex.Append (b.ToString ("X2"));
			}
			return hex.ToString ();
		}

		[Fact]
		public void BarcodeQrDecodesToTheSignedClientCodeAndWaitingClientsGetTheDialog ()
		{
			Activity activity = ScreenTests.StartPlatform ();
			TestEnvironment.Fresh ();
			// Client 42, signed with the key "secret" and registered, is the client the barcode
			// view encodes.
			ClientService.ClientId = 42;
			ClientService.Signature = "secret";
			ClientService.ClientRegStatus = ClientRegStatus.REGISTERED;
			CardView card = new CardView (activity);
			BarcodeView barcode = new BarcodeView (activity);
			barcode.CurrentOperationType = BarcodeView.OperationType.SALE;
			barcode.Initialize ();
			Android.Graphics.Bitmap bitmap = barcode.FindViewById<ImageView> (Resource.Id.barcodeQR).Bitmap;
			byte[] gray = new byte[bitmap.Width * bitmap.Height];
			for (int y = 0; y < bitmap.Height; y++) {
				for (int x = 0; x < bitmap.Width; x++) {
					// Takes the low byte of each ARGB pixel, its blue channel, as the gray level,
					// stored row by row at y * width + x, the order that Gray8 expects.
					gray [y * bitmap.Width + x] = (byte)(bitmap.GetPixel (x, y) & 0xFF);
				}
			}
			ZXing.LuminanceSource source = new ZXing.RGBLuminanceSource (gray, bitmap.Width, bitmap.Height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8);
			// PureBarcode tells ZXing that the image holds only the code, so it reads it without
			// searching the picture.
			ZXing.Result result = new ZXing.BarcodeReaderGeneric { Options = { PureBarcode = true } }.Decode (source);
			// The expected text is "42;0;" followed by the hex HMAC of "42;0" under "secret", so
			// the signature covers the first two fields.
			Assert.Equal ("42;0;" + Hmac ("42;0", "secret"), result.Text);

			// While the card is still being confirmed, the show-barcode button must show a message
			// dialog instead of the code.
			ClientService.ClientRegStatus = ClientRegStatus.CARD_CONFIRMATION;
			Platform.Dialogs.Clear ();
			card.FindViewById<Button> (Resource.Id.cardView_button_ShowBarcode).PerformClick ();
			Assert.Equal ("Для получения баллов закончите процедуру восстановлени карты", Platform.Dialogs [0].Message);
			Platform.Dialogs.Clear ();
			ClientService.ClientRegStatus = ClientRegStatus.REGISTERED;
			// Releases the modal-dialog write lock, which the dialog shown above holds on this
			// thread.
			Synchronizer.ModalDialogsLock.ExitWriteLock ();
		}


		[Fact]
		public void PdfViewOpensTheMenuDocumentInTheViewer ()
		{
			Activity activity = ScreenTests.StartPlatform ();
			TestEnvironment.Fresh ("constants");
			// The viewer reads the document address from the constants table under the key
			// menu_file_name.
			DBManager.Execute ("CREATE TABLE constants (`key` varchar(255) primary key, `value` text)");
			DBManager.Execute ("INSERT INTO constants VALUES ('menu_file_name', 'http://127.0.0.1/menu.pdf')");
			PDFView pdf = new PDFView (activity);
			// The stored address is appended, unescaped, to the Google Docs viewer link, and the
			// web view keeps that link as its Url.
			Assert.Equal ("http://docs.google.com/gview?embedded=true&url=http://127.0.0.1/menu.pdf", pdf.FindViewById<WebView> (Resource.Id.infoWebView).Url);
		}

		[Fact]
		public void MainViewControlSlidesBy200OnEachTap ()
		{
			ScreenTests.StartPlatform ();
			View control = MainView.Instance.FindViewById (Resource.Id.menucontrol);
			int before = ((RelativeLayout.LayoutParams)control.LayoutParameters).LeftMargin;
			control.PerformClick ();
			// Lets the work that the tap posted run before the next tap.
			Platform.RunPending (100);
			control.PerformClick ();
			Platform.RunPending (100);
			// Two taps move the control 400 further in total, so a second tap slides it on rather
			// than back.
			Assert.Equal (before + 400, ((RelativeLayout.LayoutParams)control.LayoutParameters).LeftMargin);
		}

		[Fact]
		public void GridLaysCellsOutColumnByColumnAndReportsTheTappedIndex ()
		{
			Activity activity = ScreenTests.StartPlatform ();
			CustomHorisontalScrollGridView grid = new CustomHorisontalScrollGridView (activity);
			// The grid gets a 640 by 300 size before Initialize, which lays it out.
			grid.LayoutParameters = new ViewGroup.LayoutParams (640, 300);
			int tapped = -1;
			// Arguments: the cell layout, a tap callback that records the index, a binder that
			// puts the item in the view's Tag, and 100.
			grid.Initialize (Resource.Layout.default_main, (view, index) => tapped = index, (view, item) => view.Tag = item, 100);
			grid.SetObjectList (new List<object> { 0, 1, 2, 3, 4, 5, 6 });
			ViewGroup columns = (ViewGroup)grid.GetChildAt (0);
			Assert.Equal (3, columns.ChildCount);
			// Seven items fill three columns, 3, 3 and 1, each column filled before the next
			// starts.
			Assert.Equal (new[] { 3, 3, 1 }, new[] { ((ViewGroup)columns.GetChildAt (0)).ChildCount, ((ViewGroup)columns.GetChildAt (1)).ChildCount, ((ViewGroup)columns.GetChildAt (2)).ChildCount });
			View cell = ((ViewGroup)columns.GetChildAt (1)).GetChildAt (1);
			// Column 1, row 1 is index 1 * 3 + 1 = 4, and the binder stored item 4 there.
			Assert.Equal (4, cell.Tag);
			cell.PerformClick ();
			Assert.Equal (4, tapped);
		}
	}

	/// <summary>
	/// The faults a person meets on the screens, the lists and the pushes.
	/// </summary>
	public class AppFaultTests
	{
		[Fact]
		public void DetailsPanelsToggleOnceForATouchThatOutlastsTheSlide ()
		{
			ScreenTests.StartPlatform ();
			object[][] screens = {
				new object[] { new PresentDetailsView (new Present { name = "p", description_short = "short", description_full = "full" }), Resource.Id.presentDetails, Resource.Id.presentDescription },
				new object[] { ScreenTests.Create ("ActionDetailsView", new Evlelor.Core.Action { name = "a", description_short = "short", description_full = "full" }), Resource.Id.actionDetails, Resource.Id.actionDescription },
				new object[] { ScreenTests.Create ("NewsDetailsView", new News { Name = "n", Subject = "short", Body = "full" }), Resource.Id.nd_newsDetails, Resource.Id.nd_text }
			};
			foreach (object[] screen in screens) {
				View panel = ((View)screen [0]).FindViewById ((int)screen [1]);
				// A touch held through a 100 ms wait, then released and followed by another wait,
				// lasts longer than the panel's slide.
				panel.DispatchTouchEvent (new MotionEvent (MotionEventActions.Down));
				Platform.RunPending (100);
				panel.DispatchTouchEvent (new MotionEvent (MotionEventActions.Up));
				Platform.RunPending (100);
				// The text ends as the full description only if the panel toggled exactly once.
				Assert.Equal ("full", ((View)screen [0]).FindViewById<TextView> ((int)screen [2]).Text);
			}
		}

		[Fact]
		public void ScalingToAWiderScreenLeavesMatchParentAndZeroSizes ()
		{
			Activity activity = ScreenTests.StartPlatform ();
			// A 1280-wide screen against the 640 width given to Init scales sizes by 2: the 100
			// width becomes 200.
			Platform.ScreenWidth = 1280;
			ScreenSizeUtility.Init (1136, 640, activity);
			try {
				View relative = new View (activity) { LayoutParameters = new RelativeLayout.LayoutParams (-1, 0) };
				View linear = new View (activity) { LayoutParameters = new LinearLayout.LayoutParams (100, 0) };
				ScreenSizeUtility.UpdateRelativePosition (relative);
				ScreenSizeUtility.UpdateRelativePosition (linear);
				// -1 (match parent) and 0 must pass through unscaled.
				Assert.Equal (new[] { -1, 0, 200, 0 }, new[] { relative.LayoutParameters.Width, relative.LayoutParameters.Height, linear.LayoutParameters.Width, linear.LayoutParameters.Height });
			} finally {
				// Puts back the width of 640 and scale 1 for the other tests.
				Platform.ScreenWidth = 640;
				ScreenSizeUtility.Init (1136, 640, activity);
			}
		}

		[Fact]
		public void EachSocialNetworkKeepsItsOwnAccount ()
		{
			Activity activity = ScreenTests.StartPlatform ();
			OAuth2 vk = VKOAuth2.Instance;
			OAuth2 facebook = FacebookOAuth2.Instance;
			vk.Login (activity, signedIn => { });
			// Signs in on the login screen that Login opened, which completes the VK authenticator
			// with a token.
			Xamarin.Auth.OAuth2Authenticator.Current.Finish (true);
			Assert.True (vk.IsLogined (activity));
			// Facebook stays signed out, so the VK account must be stored apart from it.
			Assert.False (facebook.IsLogined (activity));
		}

		class PushService : EvlelorIntentetService
		{
			/// <summary>
			/// Exposes the protected OnHandleIntent so the test can hand it a push directly.
			/// </summary>
			public void Handle (Intent intent) { OnHandleIntent (intent); }
		}

		[Fact]
		public void PushWithNoActivityOnScreenStillPostsItsNotification ()
		{
			ScreenTests.StartPlatform ();
			// No activity on screen.
			PlatformUtility.context = null;
			Intent push = new Intent ("com.google.android.c2dm.intent.RECEIVE");
			push.PutExtra ("contentTitle", "Баланс");
			push.PutExtra ("balance", "250");
			new PushService ().Handle (push);
			Assert.Contains (Platform.Notifications, n => n.Title == "Баланс");
		}

		static int LocationHandlers ()
		{
			// Reads the private static OnLocationUpdated delegate by reflection and counts its
			// subscribers, 0 when none are attached.
			Delegate handlers = (Delegate)typeof (EventsHandler).GetField ("OnLocationUpdated", BindingFlags.Static | BindingFlags.NonPublic).GetValue (null);
			return handlers == null ? 0 : handlers.GetInvocationList ().Length;
		}

		[Fact]
		public void ShopRowsKeepOneLocationHandlerAndTakeANewListOnTheUiThread ()
		{
			Activity activity = ScreenTests.StartPlatform ();
			// The adapter type is looked up by name in the app assembly and built with the
			// activity.
			CustomAdapter<Shop> adapter = (CustomAdapter<Shop>)Activator.CreateInstance (typeof (MainActivity).Assembly.GetType ("Evlelor.App.ShopListAdapter", true), activity);
			Shop first = new Shop { Id = 1, Name = "A" }, second = new Shop { Id = 2, Name = "B" };
			ListView list = new ListView (activity);
			adapter.SetObjectList (new List<Shop> { first });
			list.Adapter = adapter;
			// The subscriber count with one row built.
			int handlers = LocationHandlers ();
			Thread other = new Thread (() => adapter.SetObjectList (new List<Shop> { second, first }));
			other.Start ();
			other.Join ();
			// A list set from another thread is not applied there: the adapter still has one item
			// until the UI thread runs.
			Assert.Equal (1, adapter.Count);
			Platform.RunPending (100);
			// Running the posted work applies the two-shop list, and the ListView rebuilds through
			// DataSetChanged.
			Assert.Equal (2, list.ChildCount);
			// Two rows add only one handler: the first row, handed back as convertView, must not
			// subscribe again.
			Assert.Equal (handlers + 1, LocationHandlers ());
		}

		[Fact]
		public void RecoveredCardTakesNumbersSentAsTextAndKeepsAMissingOne ()
		{
			Activity activity = ScreenTests.StartPlatform ();
			TestEnvironment.Fresh ();
			string link = Configuration.MAIN_LINK;
			// The server gives this one answer: client id and status sent as strings, and no
			// balance.
			using (OneAnswerServer server = new OneAnswerServer ("{\"status\": \"ok\", \"tables\": [], \"info\": {\"client\": " +
				"{\"idClient\": \"7\", \"signature\": \"s\", \"number\": \"1000007\", \"name\": \"Анна\", \"phone\": \"+7\", \"status\": \"2\"}}}")) {
				Configuration.MAIN_LINK = server.Link;
				Configuration.Init ();
				try {
					// A balance set beforehand must survive an answer that lacks one.
					ClientService.ClientBalance = 40;
					RegistrationView registration = new RegistrationView (activity);
					registration.AfterFinishRegistration += (sender, e) => { };
					registration.FindViewById<EditText> (Resource.Id.smsText).Text = "1234";
					registration.FindViewById<Button> (Resource.Id.smsNextButton).PerformClick ();
					AlertDialog restored = null;
					// Polls up to 100 times, 50 ms each, for the success dialog while the request
					// completes.
					for (int i = 0; i < 100 && restored == null; i++) {
						Platform.RunPending (50);
						restored = Platform.Dialogs.OfType<AlertDialog> ().FirstOrDefault (d => d.Title == "Поздравляем!");
					}
					restored.Press ("ok");
				} finally {
					// Puts the real server address back even when the test fails.
					Configuration.MAIN_LINK = link;
					Configuration.Init ();
				}
			}
			// Id 7 and status 2 are parsed from text, and the balance keeps its 40.
			Assert.Equal (new[] { 7, 40, 2 }, new[] { ClientService.ClientId, ClientService.ClientBalance, ClientService.ClientStatus });
		}
	}

	public class DownloadTests : IClassFixture<ServerFixture>
	{
		[Fact]
		public void DocumentIsDownloadedOnceIntoTheCache ()
		{
			// Any URL the fixture server answers will do; the document's bytes are news1.png.
			string url = Evlelor.App.Configuration.MAIN_LINK + "/image/evlelor/small.php?targetWidth=1&path=news1.png";
			string path = DownloadService.DownloadPDFDocument (url);
			// The saved file holds exactly the served bytes.
			Assert.Equal (File.ReadAllBytes (Path.Combine (TestEnvironment.Folder, "images", "news1.png")), File.ReadAllBytes (path));
			Assert.EndsWith (".pdf", path);
			// Documents are cached as .pdf files under the personal folder's pdf directory.
			Assert.StartsWith (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), "pdf"), path);
			File.WriteAllText (path, "cached");
			// Overwriting the file and asking again returns the same path and leaves "cached" in
			// place, so a cached document is not fetched a second time.
			Assert.Equal (path, DownloadService.DownloadPDFDocument (url));
			Assert.Equal ("cached", File.ReadAllText (path));
			// A null URL gives an empty path.
			Assert.Equal (string.Empty, DownloadService.DownloadPDFDocument (null));
			// Removes the cached file so the next run downloads again.
			File.Delete (path);
		}
	}
}
