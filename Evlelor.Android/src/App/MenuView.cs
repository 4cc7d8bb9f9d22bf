/*
 * Side menu that slides in from the left and routes the app between screens. Initialize registers
 * this view as the shared Instance and hooks each menu button to GoTo with the target screen's
 * singleton. It also scales the items and mirrors the client name and balance from ClientService.
 * GoTo asks the current MainActivity to show the chosen view and then closes the menu.
 * ShowHideMenu toggles between ShowMenu and HideMenu. The isOpening flag, cleared at the end of
 * each animation, blocks new toggles while an animation runs.
 */
namespace Evlelor.App
{
	using System;
	using Android.App;
	using Android.Content;
	using Android.Util;
	using Android.Views;
	using Android.Views.Animations;
	using Android.Widget;
	using Evlelor.Core;
	using Evlelor.Core.PlatformUtilities;

	public class MenuView : RelativeLayout
	{
		/// <summary>
		/// Set in Initialize to the most recently constructed menu. It stays null until a MenuView
		/// is built, and GoTo depends on it.
		/// </summary>
		private static MenuView instance;
		/// <summary>
		/// isOpened holds the target state and flips as soon as an animation starts; isOpening is
		/// true from a toggle until that animation ends.
		/// </summary>
		public bool isOpened = false;
		public bool isOpening = false;
		private TextView clientName;
		private TextView clientBalance;
		private Button buttonShowHide;
		/// <summary>
		/// Slide distance in design units, converted to pixels by ScreenSizeUtility.Get; the hidden
		/// menu rests at minus this width.
		/// </summary>
		private int menuHiddenWidth = 440;
		
		public MenuView (Context context) : base (context)
		{
			Initialize ();
		}
		
		public MenuView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize ();
		}
		
		public MenuView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize ();
		}
		
		public static MenuView Instance {
			get {
				return instance;
			}
		}
		
		private void Initialize ()
		{
			// Each later construction replaces the stored instance, so Instance always points at
			// the newest menu.
			instance = this;
			/* Init default Content */
			LayoutInflater inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			View view = inflater.Inflate (Resource.Layout.view__menu, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			buttonShowHide = view.FindViewById<Button> (Resource.Id.button_ShowHide);
			
			buttonShowHide.Click += (sender, e) => {
				ShowHideMenu();
			};

			/* From Menu */
			view.FindViewById<Button> (Resource.Id.menu_item_present_list).Click += (sender, e) => {
				GoTo(PresentListView.Instance);
			};

			/* From Menu */
			view.FindViewById<Button> (Resource.Id.menu_item_barcode).Click += (sender, e) => {
				// Same rule as the card screen: only a REGISTERED client gets a new BarcodeView
				// set up for a sale; otherwise a dialog is shown.
				if (ClientService.ClientRegStatus == ClientRegStatus.REGISTERED){
					BarcodeView barcodeView = new BarcodeView(Context);
					barcodeView.CurrentOperationType = BarcodeView.OperationType.SALE;
					barcodeView.Info = "Для получения баллов предъявите менеджеру";
					barcodeView.Initialize();
					Console.WriteLine("ClientService.ShouldShowRegistrationForm = " + ClientService.ShouldShowRegistrationForm);
					GoTo(barcodeView);
				}
				else{
					CustomDialog.ShowDialog(Context, string.Empty, "Для получения баллов закончите процедуру восстановлени карты", false, null, null);
				}
			};
			
			/* From Menu */
			view.FindViewById<Button> (Resource.Id.menu_item_action_list).Click += (sender, e) => {
				GoTo(ActionListView.Instance);
			};

			/* From Menu */
			view.FindViewById<Button> (Resource.Id.menu_item_news_list).Click += (sender, e) => {
				GoTo(NewsListView.Instance);
			};

			/* From Menu */
			view.FindViewById<Button> (Resource.Id.menu_item_share_list).Click += (sender, e) => {
				GoTo(ShareView.Instance);
			};

			/* From Menu */
			view.FindViewById<Button> (Resource.Id.menu_item_info).Click += (sender, e) => {
				GoTo(InfoView.Instance);
			};

			/* From Menu */
			TextView menu_item_client__clientNumber = view.FindViewById<TextView> (Resource.Id.menu_item_client__clientNumber); 
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout(menu_item_client__clientNumber, ScreenSizeUtility.Orientatation.HEIGHT);			
			
			// Tapping the client number opens the shared card screen.
			menu_item_client__clientNumber.Click += (sender, e) => {
				GoTo(CardView.Instance);
			};
			
			/* From UMenu */
			view.FindViewById<Button> (Resource.Id.menu_item_callback).Click += (sender, e) => {
				// The call starts only when the booking_phone_number constant exists and is not
				// blank; ActionCall dials directly and needs call permission on the device.
				string phone = Constants.GetStringConstant("booking_phone_number");
				if (phone != null && phone.Trim() != string.Empty){
					Intent callIntent = new Intent(Intent.ActionCall, Android.Net.Uri.Parse("tel:"+ phone)); 
					Context.StartActivity(callIntent);	
				}
			};
			
			/* From Menu */
			view.FindViewById<Button> (Resource.Id.menu_item_founded_merchant_list).Click += (sender, e) => {
				GoTo(ShopListView.Instance);
			};
			
			/* From Menu */
			view.FindViewById<Button> (Resource.Id.menu_item_restore_card).Click += (sender, e) => {
				GoTo(ConfirmSMSView.Instance);
			};
			
			/* Define Content */
			clientBalance = view.FindViewById<TextView> (Resource.Id.menu_item_client_balance);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout(clientBalance, ScreenSizeUtility.Orientatation.HEIGHT);			
			
			clientName = view.FindViewById<TextView> (Resource.Id.menu_item_client_name);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout(clientName, ScreenSizeUtility.Orientatation.HEIGHT);			

			LinearLayout topLayout = view.FindViewById<LinearLayout> (Resource.Id.menu_top);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout(topLayout, ScreenSizeUtility.Orientatation.HEIGHT);			
			// Both touch handlers only write to the console.
			topLayout.Touch += (sender, e) => {
			    Console.WriteLine("topLayout.Touch");
			};
			
			LinearLayout mainLayout = view.FindViewById<LinearLayout> (Resource.Id.menu_main);
			mainLayout.Touch += (sender, e) => {
			    Console.WriteLine("mainLayout.Touch");
			};
			
			// Each listed item is rescaled along HEIGHT; items not in this list keep their layout
			// sizes.
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.menu_item_present_list), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.menu_item_barcode), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.menu_item_action_list), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.menu_item_news_list), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.menu_item_share_list), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.buttonMenu), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.menu_item_callback), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.menu_item_founded_merchant_list), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.buttonHystory), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.menu_item_info), ScreenSizeUtility.Orientatation.HEIGHT);
			ScreenSizeUtility.UpdateRelativePositionForLinearLayout (view.FindViewById<Button> (Resource.Id.menu_item_restore_card), ScreenSizeUtility.Orientatation.HEIGHT);
			
			// Initial values come from ClientService; later NAME and BALANCE changes arrive
			// through SetClientFeild, which is subscribed on every construction.
			SetClientName(ClientService.ClientName);
			SetClientBalance(ClientService.ClientBalance.ToString());
			ClientService.AfterClientFieldUpdate += SetClientFeild;
			
			AddView(view);
		}
		
		/// <summary>
		/// Only NAME and BALANCE appear in the menu, and other fields are ignored; the setters run
		/// on the UI thread of the Activity in PlatformUtility.context.
		/// </summary>
		public void SetClientFeild(ClientFields field, string value){
			if (field == ClientFields.NAME){
				((Activity)PlatformUtility.context).RunOnUiThread(() => SetClientName(value));
			}
			else if(field == ClientFields.BALANCE){
				((Activity)PlatformUtility.context).RunOnUiThread(() => SetClientBalance(value));
			}
		}
		
		public void SetClientName(string name){
			clientName.Text = name;
		}
		
		public void SetClientBalance(string balance){
			clientBalance.Text = "На вашем счету " + balance + " баллов";
		}
		
		/// <summary>
		/// Requires PlatformUtility.context to be a MainActivity; the cast throws otherwise.
		/// </summary>
		public static void RemoveRegistrationView() {
			((MainActivity)PlatformUtility.context).RemoveRegistrationView ();
		}

		/// <summary>
		/// Static entry point for navigation: the current MainActivity shows the view, then the
		/// menu closes. If the menu is already closed, HideMenu does nothing. Instance must be
		/// non-null.
		/// </summary>
		public static void GoTo(View view){
			((MainActivity)PlatformUtility.context).SetAsWorkView(view);
			Instance.HideMenu();
		}
		
		/// <summary>
		/// A tap during an animation returns at once; only the AnimationEnd handlers reset
		/// isOpening.
		/// </summary>
		public void ShowHideMenu(){
			if (isOpening == true){
				return;
			}
			isOpening = true;
			if (isOpened == false) {
				ShowMenu ();
			} else {
				HideMenu ();
			}
		}
		
		private void ShowMenu () {
			if(isOpened == false){
				// The toggle button stays disabled until the animation ends.
				buttonShowHide.Enabled = false;
				// Slides right by the menu width. At AnimationEnd it clears the animation and sets
				// LeftMargin to 0, so the view stays open once the transform is dropped. If Get
				// turns 440 into 660 pixels, the menu moves from margin -660 to 0.
				TranslateAnimation anim = new TranslateAnimation(0, ScreenSizeUtility.Get(menuHiddenWidth, ScreenSizeUtility.Orientatation.WIDTH), 0, 0);
			    anim.Interpolator = new AccelerateInterpolator(0.8f);
			    anim.Duration = 400;

				anim.AnimationStart += (sender, e) => {
					buttonShowHide.Enabled = false;
				};
				anim.AnimationEnd += (sender, e) => {
					ClearAnimation();
					RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)LayoutParameters;
					layoutParams.LeftMargin = 0;
					LayoutParameters = layoutParams;
					buttonShowHide.Enabled = true;
					isOpening = false;
				};
				
				StartAnimation(anim); 
				// Set right after starting, so the flag already reads open while the menu is still
				// moving.
				isOpened = true;
			}
		}
		private void HideMenu () {
			if (isOpened == true) {
				buttonShowHide.Enabled = false;
				// Mirror of ShowMenu: slides left by the menu width and pins LeftMargin to minus
				// that width at the end.
				TranslateAnimation anim = new TranslateAnimation(0, -ScreenSizeUtility.Get(menuHiddenWidth, ScreenSizeUtility.Orientatation.WIDTH), 0, 0);
			    anim.Interpolator = new AccelerateInterpolator(0.8f);
			    anim.Duration = 400;
			    // This assignment replaces the accelerate interpolator above, so the hide
			    // animation runs at constant speed.
			    anim.Interpolator = new LinearInterpolator();
				anim.AnimationStart += (sender, e) => {
					buttonShowHide.Enabled = false;
				};
				anim.AnimationEnd += (sender, e) => {
					ClearAnimation();
					RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)LayoutParameters;
					layoutParams.LeftMargin = -ScreenSizeUtility.Get(menuHiddenWidth, ScreenSizeUtility.Orientatation.WIDTH);
					LayoutParameters = layoutParams;
					buttonShowHide.Enabled = true;
					isOpening = false;
				};
				
				StartAnimation(anim); 
				isOpened = false;
			}
		}
	}
}
