/*
 * Builds every app screen directly, without a device session, and checks that each one inflated
 * child views. The card is also checked for the client's name and number, and the menu for two
 * buttons. StartPlatform must run first, because it sets the assembly, folders, UI thread, context
 * and screen size the views are built with.
 */
using System;
using System.IO;
using Android.App;
using Android.Views;
using Android.Widget;
using Evlelor.App;
using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;
using Xunit;

namespace Evlelor.Tests
{
	public class ScreenTests
	{
		/// <summary>
		/// The platform stand-in running the app from this folder, with the test thread as its
		/// UI thread and an activity as the views' context.
		/// </summary>
		public static Activity StartPlatform ()
		{
			Platform.AppAssembly = typeof (MainActivity).Assembly;
			Platform.AppFolder = TestEnvironment.Folder;
			Platform.DataFolder = TestEnvironment.DataFolder;
			Platform.BecomeUiThread ();
			Activity activity = new BaseActivity ();
			PlatformUtility.context = activity;
			ScreenSizeUtility.Init (1136, 640, activity);
			return activity;
		}

		/// <summary>
		/// The app's internal screens, built as the app builds them.
		/// </summary>
		public static View Create (string screen, object item)
		{
			// Finds the type by name in the app assembly with throwOnError, so a wrong name fails
			// at once, then calls its constructor with item as the only argument.
			return (View)Activator.CreateInstance (typeof (MainActivity).Assembly.GetType ("Evlelor.App." + screen, true), item);
		}

		[Fact]
		public void EveryScreenInflatesItsLayout ()
		{
			Activity activity = StartPlatform ();
			// Called with no tables, Fresh only reinstalls the memory platform and drops nothing.
			TestEnvironment.Fresh ();
			ClientService.ClientNumber = "1000042";
			ClientService.ClientName = "Анна";
			Present present = new Present { IdPresent = 1, name = "Кофе", price = 100, current_type = Present.PresentType.PRESENT };
			Evlelor.Core.Action action = new Evlelor.Core.Action { IdAction = 2, name = "Купон", need_approve = true, datetime_start = DateTime.Today };
			News news = new News { Id = 3, Name = "Новость", Date = DateTime.Today };
			Shop shop = new Shop { Id = 4, Name = "Магазин", Phone = "+74951234567" };
			BarcodeView barcode = new BarcodeView (activity);
			// The barcode screen is initialised before it joins the list that is checked for
			// children.
			barcode.Initialize ();
			View[] screens = {
				new CardView (activity), new MenuView (activity), new RegistrationView (activity), ConfirmSMSView.Instance,
				PresentListView.Instance, ActionListView.Instance, NewsListView.Instance, ShopListView.Instance,
				new PresentDetailsView (present), Create ("ActionDetailsView", action), Create ("NewsDetailsView", news), Create ("ShopDetailsView", shop),
				new ShareView (activity), new InfoView (activity), new PointsView ("5", "За покупку"), barcode, new PDFView (activity), MainView.Instance
			};
			foreach (View screen in screens) {
				// The screen's type name is the failure message, so a failing assertion names the
				// empty screen.
				Assert.True (((ViewGroup)screen).ChildCount > 0, screen.GetType ().Name);
			}
			CardView card = (CardView)screens [0];
			Assert.Equal ("Anna", card.FindViewById<TextView> (Resource.Id.cardView_clientName).Text);
			Assert.Equal ("1000042", card.FindViewById<TextView> (Resource.Id.cardView_clientNumber).Text);
			Assert.NotNull (screens [1].FindViewById<Button> (2131230765));
			Assert.NotNull (screens [1].FindViewById<Button> (2131230768));
		}
	}
}
