/*
 * Builds the detail screen for one promotion: it inflates a cell layout, rescales its children
 * with ScreenSizeUtility, fills the title, short description, background image and date range from
 * the action, and wires three interactions. Tapping the details panel slides it and swaps the
 * short and full descriptions, with two flags shared by the touch and animation-end handlers
 * keeping one animation at a time. The back button returns to the previous view. The coupon button
 * opens a barcode view, sometimes after a registration form, or shows a dialog when the client is
 * not registered.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Webkit;
using Java.IO;

using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;
using Evlelor.Core.Android;

using Android.Media;

namespace Evlelor.App
{
	/// <summary>
	/// Вьюха для информации об акции.
	/// </summary>
	internal class ActionDetailsView : RelativeLayout
	{
		/// <summary>
		/// Initialize reads it for every text, date and image field, so the action-taking
		/// constructor assigns it before calling Initialize.
		/// </summary>
		private Evlelor.Core.Action action; /// Акция.
		/// <summary>
		/// Takes its Android context from PlatformUtility.context rather than from a parameter.
		/// </summary>
		public ActionDetailsView(Evlelor.Core.Action action) : base (PlatformUtility.context)
		{
			this.action = action;
			Initialize ();
		}

		public ActionDetailsView (Context context) : base (context)
		{
			Initialize ();
		}
		
		public ActionDetailsView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize ();
		}
		
		public ActionDetailsView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize ();
		}

		private GestureDetector gestureDetector; /// Детектор касаний.
		/// <summary>
		/// True while the full description is shown; it flips only at the end of an animation, so
		/// during the slide it still holds the old state.
		/// </summary>
		private bool isShowedFullDetails; /// Подробности уже показаны.
		/// <summary>
		/// True from the accepted tap until AnimationEnd, so taps during a slide are dropped and
		/// two animations never overlap.
		/// </summary>
		private bool isShowingFullDetails; /// Показываются подробности.

		/// <summary>
		/// Инициализация.
		/// </summary>
		private void Initialize()
		{
			// UI
			var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
			// Inflated with no root, so the match-parent layout params set next are what size it
			// when AddView adds it at the end.
			var view = inflater.Inflate(Resource.Layout.CellActionDetails, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
			var actionTitle = view.FindViewById<TextView>(Resource.Id.actionTitle);
			ScreenSizeUtility.UpdateRelativePosition(actionTitle);
			var actionDescription = view.FindViewById<TextView>(Resource.Id.actionDescription);
			ScreenSizeUtility.UpdateRelativePosition(actionDescription);
			var actionImage = view.FindViewById<CustomImageView>(Resource.Id.actionImage);
			var actionDateText = view.FindViewById<TextView>(Resource.Id.actionDateText);
			ScreenSizeUtility.UpdateRelativePosition(actionDateText);
			var backButton = view.FindViewById<Button>(Resource.Id.backButton);
			ScreenSizeUtility.UpdateRelativePosition(backButton);
			var getCouponButton = view.FindViewById<Button>(Resource.Id.getCouponButton);
			ScreenSizeUtility.UpdateRelativePosition(getCouponButton);

			// инфа
			actionTitle.Text = action.name;
			actionDescription.Text = action.description_short;

			// детали акции
			var actionDetails = view.FindViewById<RelativeLayout>(Resource.Id.actionDetails);
			ScreenSizeUtility.UpdateRelativePosition(actionDetails);
			// Every touch toggles the panel between the short and the full description, once, when
			// the finger lifts.
			actionDetails.Touch += (object sender, View.TouchEventArgs e) => {
				// Only the Up event of a gesture is accepted, and only when no slide is running.
				if (isShowingFullDetails || e.Event.Action != MotionEventActions.Up) return;
				isShowingFullDetails = true;

				// Collapsed (flag false) slides by minus the scaled 300, i.e. upward; expanded
				// slides by plus the same amount, back down.
				var animation = new TranslateAnimation(0, 0, 0, ScreenSizeUtility.Get(isShowedFullDetails ? 300 : -300, ScreenSizeUtility.Orientatation.WIDTH));
				animation.Duration = 200;
				animation.Interpolator = new AccelerateInterpolator(0.8f);
				
				animation.AnimationStart += (object sender1, Animation.AnimationStartEventArgs e1) => {
					
				};
				
				animation.AnimationEnd += (object sender2, Animation.AnimationEndEventArgs e2) => {
					
					// A TranslateAnimation moves only the drawing, so the animation is cleared and
					// the real bottom margin is set to the new resting place.
					actionDetails.ClearAnimation();
					var costomParams = (RelativeLayout.LayoutParams)actionDetails.LayoutParameters;
					// Reads the flag before it flips: leaving the expanded state sets the margin
					// to minus the scaled 300, leaving the collapsed state sets it to 0. First
					// tap: slide up, margin 0, full text, flag true; second tap: slide down,
					// margin −300 scaled, short text, flag false.
					costomParams.BottomMargin = isShowedFullDetails ? ScreenSizeUtility.Get(-300, ScreenSizeUtility.Orientatation.WIDTH) : 0;
					actionDetails.LayoutParameters = costomParams;
					
					actionDescription.Text = isShowedFullDetails ? action.description_short : action.description_full;
					isShowedFullDetails = !isShowedFullDetails;
					// Cleared last, after the text and margin change, so the next tap sees the
					// finished state.
					isShowingFullDetails = false;
				};
				
				actionDetails.StartAnimation(animation);
			};

			actionImage.ImageURL = action.picture_background_url;

			// Starts empty so the two optional lines can append: with both dates the text is "с
			// <start>" then a newline and "по <stop>"; with neither it stays empty.
			actionDateText.Text = string.Empty;
			backButton.Click += (object sender, EventArgs e) => {
				((MainActivity)Context).BackToPreviousView();
			};

			if (action.datetime_start != null)
				actionDateText.Text += "с " + action.datetime_start.Value.ToString(Configuration.DateFormat) + "\n";
			if (action.datetime_stop != null)
				actionDateText.Text += "по " + action.datetime_stop.Value.ToString(Configuration.DateFormat);

			// With need_approve false the button is hidden; its click handler is still attached
			// below.
			if (!action.need_approve)
				getCouponButton.Visibility = ViewStates.Gone;

			getCouponButton.Click += (object sender, EventArgs e) => {
				// The barcode opens only once registration status is REGISTERED; every other status
				// gets the dialog.
				if (ClientService.ClientRegStatus == ClientRegStatus.REGISTERED)
				{
					// инициализируем баркод вьюху
					var barcodeController = new BarcodeView(Context);
					// Type, object id (the action id as a string) and info text are set before
					// Initialize is called on the barcode view.
					barcodeController.CurrentOperationType = BarcodeView.OperationType.ACTION;
					barcodeController.ObjectId = action.IdAction + "";
					barcodeController.Info = "Чтобы воспользоваться акцией предъявите " + Evlelor.App.Localization.str_официанту;
					barcodeController.Initialize();
					
					// The barcode view is created before the route is chosen, so every route can
					// end at it.
					System.Console.WriteLine("ClientService.ShouldShowRegistrationForm = " + ClientService.ShouldShowRegistrationForm);
					// если нужны
					if (ClientService.ShouldShowRegistrationForm)
					{
						// и нужно сразу
						if (ClientService.ShouldShowRegistrationForm && ClientService.ShowRegistrationOnAction)
						{
							// покажем заполнение полей
							var regView = new RegistrationView(Context);
							// After registration finishes, the registration view is left and the
							// already prepared barcode view is pushed.
							regView.AfterFinishRegistration += (object regSender, EventArgs regArgs) => {
								((MainActivity)PlatformUtility.context).BackToPreviousView();
								MenuView.GoTo(barcodeController);
							};
							MenuView.GoTo(regView);
						}
						else {
							// Reached when ShouldShowRegistrationForm is true but
							// ShowRegistrationOnAction is false; registration is shown first only
							// when both are true.
							MenuView.GoTo(barcodeController); // покажем штрих-код
						}
					} else {
						MenuView.GoTo(barcodeController); // покажем штрих-код
					}
				}
				else
				{
					CustomDialog.ShowDialog(Context, string.Empty, "Для получения баллов закончите процедуру восстановлени карты", false);
				}
			};

			// Adds the whole inflated layout, with its handlers already attached, as this view's
			// only child.
			AddView(view);
		}
	}
}
