using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Evlelor.App;
using Evlelor.Core;
using Xunit;

namespace Evlelor.Tests
{
	/// <summary>
	/// Parts of the app run in this process on the platform stand-in.
	/// </summary>
	public class AppTests
	{
		static string Hmac (string content, string key)
		{
			StringBuilder hex = new StringBuilder ();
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
					gray [y * bitmap.Width + x] = (byte)(bitmap.GetPixel (x, y) & 0xFF);
				}
			}
			ZXing.LuminanceSource source = new ZXing.RGBLuminanceSource (gray, bitmap.Width, bitmap.Height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8);
			ZXing.Result result = new ZXing.BarcodeReaderGeneric { Options = { PureBarcode = true } }.Decode (source);
			Assert.Equal ("42;0;" + Hmac ("42;0", "secret"), result.Text);

			ClientService.ClientRegStatus = ClientRegStatus.CARD_CONFIRMATION;
			Platform.Dialogs.Clear ();
			card.FindViewById<Button> (Resource.Id.cardView_button_ShowBarcode).PerformClick ();
			Assert.Equal ("Для получения баллов закончите процедуру восстановлени карты", Platform.Dialogs [0].Message);
			Platform.Dialogs.Clear ();
			ClientService.ClientRegStatus = ClientRegStatus.REGISTERED;
			Synchronizer.ModalDialogsLock.ExitWriteLock ();
		}


		[Fact]
		public void PdfViewOpensTheMenuDocumentInTheViewer ()
		{
			Activity activity = ScreenTests.StartPlatform ();
			TestEnvironment.Fresh ("constants");
			DBManager.Execute ("CREATE TABLE constants (`key` varchar(255) primary key, `value` text)");
			DBManager.Execute ("INSERT INTO constants VALUES ('menu_file_name', 'http://127.0.0.1/menu.pdf')");
			PDFView pdf = new PDFView (activity);
			Assert.Equal ("http://docs.google.com/gview?embedded=true&url=http://127.0.0.1/menu.pdf", pdf.FindViewById<WebView> (Resource.Id.infoWebView).Url);
		}

		[Fact]
		public void MainViewControlSlidesBy200OnEachTap ()
		{
			ScreenTests.StartPlatform ();
			View control = MainView.Instance.FindViewById (Resource.Id.menucontrol);
			int before = ((RelativeLayout.LayoutParams)control.LayoutParameters).LeftMargin;
			control.PerformClick ();
			Platform.RunPending (100);
			control.PerformClick ();
			Platform.RunPending (100);
			Assert.Equal (before + 400, ((RelativeLayout.LayoutParams)control.LayoutParameters).LeftMargin);
		}

		[Fact]
		public void GridLaysCellsOutColumnByColumnAndReportsTheTappedIndex ()
		{
			Activity activity = ScreenTests.StartPlatform ();
			CustomHorisontalScrollGridView grid = new CustomHorisontalScrollGridView (activity);
			grid.LayoutParameters = new ViewGroup.LayoutParams (640, 300);
			int tapped = -1;
			grid.Initialize (Resource.Layout.default_main, (view, index) => tapped = index, (view, item) => view.Tag = item, 100);
			grid.SetObjectList (new List<object> { 0, 1, 2, 3, 4, 5, 6 });
			ViewGroup columns = (ViewGroup)grid.GetChildAt (0);
			Assert.Equal (3, columns.ChildCount);
			Assert.Equal (new[] { 3, 3, 1 }, new[] { ((ViewGroup)columns.GetChildAt (0)).ChildCount, ((ViewGroup)columns.GetChildAt (1)).ChildCount, ((ViewGroup)columns.GetChildAt (2)).ChildCount });
			View cell = ((ViewGroup)columns.GetChildAt (1)).GetChildAt (1);
			Assert.Equal (4, cell.Tag);
			cell.PerformClick ();
			Assert.Equal (4, tapped);
		}
	}

	public class DownloadTests : IClassFixture<ServerFixture>
	{
		[Fact]
		public void DocumentIsDownloadedOnceIntoTheCache ()
		{
			string url = Evlelor.App.Configuration.MAIN_LINK + "/image/evlelor/small.php?targetWidth=1&path=news1.png";
			string path = DownloadService.DownloadPDFDocument (url);
			Assert.Equal (File.ReadAllBytes (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "images", "news1.png")), File.ReadAllBytes (path));
			Assert.EndsWith (".pdf", path);
			Assert.StartsWith (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), "pdf"), path);
			File.WriteAllText (path, "cached");
			Assert.Equal (path, DownloadService.DownloadPDFDocument (url));
			Assert.Equal ("cached", File.ReadAllText (path));
			Assert.Equal (string.Empty, DownloadService.DownloadPDFDocument (null));
			File.Delete (path);
		}
	}
}
