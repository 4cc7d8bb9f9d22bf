/*
 * Builds the card screen. It inflates the card layout, sizes the card and its three rotated text
 * fields to fit the display, and fills them from ClientService. It also wires two buttons that
 * navigate through MenuView.GoTo. After setup the view subscribes to
 * ClientService.AfterClientFieldUpdate, so later field changes reach the matching setter on the UI
 * thread through SetClientFeild. The Instance getter creates one shared view on first use from
 * PlatformUtility.context, which must already hold an Activity.
 */
namespace Evlelor.App
{
	using System;
	using Android.App;
	using Android.Content;
	using Android.Graphics;
	using Android.Net;
	using Android.OS;
	using Android.Text;
	using Android.Util;
	using Android.Views;
	using Android.Util;
	using Android.Content.PM;
	using Android.Content.Res;
	using Android.Graphics.Drawables;
	using Android.Runtime;
	using Android.Widget;
	using Android.Graphics.Drawables.Shapes;
	using Evlelor.Core;
	using Evlelor.Core.PlatformUtilities;
	using Transliteration;
	using Android.Views.Animations;
	using Android.Runtime;

    using Android.Util;
    using Console = System.Console;
    using Thread = System.Threading.Thread;

	public class CardView : RelativeLayout
	{
		/// <summary>
		/// Shared instance, created lazily by Instance; calling a constructor directly makes a
		/// separate view that is not stored here.
		/// </summary>
		private static CardView instance;
		private RelativeLayout card;
		private VerticalTextView clientBalance;
		private VerticalTextView clientName;
		private VerticalTextView clientNumber;

		#region CardView
		public CardView(Context context) : base(context)
		{
			Initialize();
		}
		
		public CardView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}
		
		public CardView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		public static CardView Instance {
			get {
				if (instance == null){
					instance = new CardView(PlatformUtility.context);
				}
				return instance;
			}
		}
		
		void Initialize ()
		{
			/* Init default Content */
			LayoutInflater inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			View view = inflater.Inflate (Resource.Layout.view__card, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			/* Load vars */
			card = view.FindViewById<RelativeLayout> (Resource.Id.card);
			// The display height in pixels is the limit the card must fit within; the cast
			// requires Context to be an Activity.
			int maxHeight = ((Activity)Context).WindowManager.DefaultDisplay.Height;
			int cardHeight = ScreenSizeUtility.Get (897, 1f, ScreenSizeUtility.Orientatation.WIDTH);
			// Scale stays 1 unless the full-size card is taller than the display; for example,
			// cardHeight 1600 and maxHeight 1280 give 0.9*1280/1600 = 0.72.
			float scale = 1f;
			if (cardHeight > maxHeight){
				scale = 0.9f*maxHeight/cardHeight;
			}

			/* Update Properties */
			RelativeLayout.LayoutParams cardParams = (RelativeLayout.LayoutParams)card.LayoutParameters;
			// Width and height both use the WIDTH orientation and the same scale, so they shrink
			// together; the height reuses the 897 from the fit check above.
			cardParams.Width = ScreenSizeUtility.Get (566, scale, ScreenSizeUtility.Orientatation.WIDTH);
			cardParams.Height = ScreenSizeUtility.Get (897, scale, ScreenSizeUtility.Orientatation.WIDTH);
			card.LayoutParameters = cardParams;

			clientBalance = view.FindViewById<VerticalTextView>(Resource.Id.cardView_clientBalance);
			// Each text field is placed with the same scale as the card, so it moves with the
			// resized card.
			ScreenSizeUtility.UpdateRelativePosition(clientBalance, 46, 200, scale, ScreenSizeUtility.Orientatation.WIDTH);

			clientName = view.FindViewById<VerticalTextView>(Resource.Id.cardView_clientName);
			// Name and number use MainActivity.OCRFont, which must already be loaded when this
			// view is built.
			clientName.Typeface = MainActivity.OCRFont;
			ScreenSizeUtility.UpdateRelativePosition(clientName, 55, 800, scale, ScreenSizeUtility.Orientatation.WIDTH);

			clientNumber = view.FindViewById<VerticalTextView>(Resource.Id.cardView_clientNumber);
			clientNumber.Typeface = MainActivity.OCRFont;
			ScreenSizeUtility.UpdateRelativePosition(clientNumber, 63, 800, scale, ScreenSizeUtility.Orientatation.WIDTH);

			Button button_ShowPresentList = view.FindViewById<Button>(Resource.Id.cardView_button_ShowPresentList);
			button_ShowPresentList.Click += (sender, e) => {
				MenuView.GoTo(PresentListView.Instance);;
			};
			ScreenSizeUtility.UpdateRelativePosition(button_ShowPresentList, scale, ScreenSizeUtility.Orientatation.WIDTH);
			
			Button button_ShowBarcode = view.FindViewById<Button>(Resource.Id.cardView_button_ShowBarcode);
			// Only a REGISTERED client gets a fresh BarcodeView on each click, set up for a sale
			// before Initialize; any other status shows a dialog and stays on this screen.
			button_ShowBarcode.Click += (sender, e) => {
				if (ClientService.ClientRegStatus == ClientRegStatus.REGISTERED){
					BarcodeView barcodeView = new BarcodeView(Context);
					barcodeView.CurrentOperationType = BarcodeView.OperationType.SALE;
					barcodeView.Info = "Для получения баллов предъявите менеджеру";
					barcodeView.Initialize();
					Console.WriteLine("ClientService.ShouldShowRegistrationForm = " + ClientService.ShouldShowRegistrationForm);
					MenuView.GoTo(barcodeView);
				}
				else{
					CustomDialog.ShowDialog(Context, string.Empty, "Для получения баллов закончите процедуру восстановлени карты", false, null, null);
				}
			};
			ScreenSizeUtility.UpdateRelativePosition(button_ShowBarcode, scale, ScreenSizeUtility.Orientatation.WIDTH);
			
			// An empty number leaves the layout's own text in place; later NUMBER updates arrive
			// through SetClientFeild.
			if (ClientService.ClientNumber != string.Empty){
				clientNumber.Text = ClientService.ClientNumber;
			}

			// Status and balance are converted to strings here because the setters take the same
			// string form the update event delivers.
			SetClientName (ClientService.ClientName);
			SetClientStatus (ClientService.ClientStatus.ToString ());
			SetClientBalance (ClientService.ClientBalance.ToString ());
			
			// Subscribed on every construction and never removed, so each CardView instance keeps
			// receiving updates.
			ClientService.AfterClientFieldUpdate += SetClientFeild;
			AddView (view);
		}
		
		/// <summary>
		/// Routes each field to its setter through RunOnUiThread on the Activity in
		/// PlatformUtility.context, so the text changes on the UI thread; fields other than these
		/// four are ignored.
		/// </summary>
		public void SetClientFeild (ClientFields field, string value)
		{
			if (field == ClientFields.NUMBER) {
				((Activity)PlatformUtility.context).RunOnUiThread (() => SetClientNumber(value)); 
			} else if (field == ClientFields.NAME) {
				((Activity)PlatformUtility.context).RunOnUiThread (() => SetClientName(value));
			} else if (field == ClientFields.STATUS) {
				((Activity)PlatformUtility.context).RunOnUiThread (() => SetClientStatus(value));
			} else if (field == ClientFields.BALANCE) {
				((Activity)PlatformUtility.context).RunOnUiThread (() => SetClientBalance(value));
			}
		}
		
		public void SetClientName(string name){
			// The name goes through Transliteration.Front before display, while MenuView shows it
			// unchanged.
			clientName.Text = Transliteration.Front (name);
		}
		
		public void SetClientNumber(string number){
			clientNumber.Text = number;
		}
		
		public void SetClientBalance(string balance){
			clientBalance.Text = balance + " баллов";
		}
		
		public void SetClientStatus(string status){
			// Null and "0" are treated as status 1. Then "3" and "2" pick their own backgrounds,
			// and every other value, such as "5", falls back to the status 1 background.
			if (status == null || status == "0") {
				status = "1";
			}
			
			if (status == "3") {
				card.SetBackgroundResource (Resource.Drawable.bg__card__status__3);
			} else if (status == "2") {
				card.SetBackgroundResource (Resource.Drawable.bg__card__status__2);
			} else {
				card.SetBackgroundResource (Resource.Drawable.bg__card__status__1);
			}
		}
		#endregion
	}
}
