/*
 * A five-step registration wizard laid out as one inflated strip of panels: phone, name, birthday,
 * coupon and SMS code. The strip slides left one screen width per step. animationIndex is the
 * shared step counter. HandleClick advances it and BackAnimation rewinds it, and each animation's
 * end handler sets the left margin to minus animationIndex times the scaled width, then moves the
 * keyboard to the new step's field. At the phone step the number is first checked on the server on
 * a worker thread. A known number leads into card recovery through the SMS step, and an unknown
 * one leads to the name step. Either path ends by raising AfterFinishRegistration or, with no
 * handler attached, by opening CardView.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;
using System.Json;

namespace Evlelor.App
{
	public class RegistrationView : RelativeLayout
	{
		/// <summary>
		/// Index of the visible panel; its values match the Block members, so 0 is Phone and 4 is
		/// ConfirmSMS.
		/// </summary>
		private int animationIndex;
		private TextView nameText;
		private EditText telText;
		private EditText smsText;
		/// <summary>
		/// While true, leaving the phone step goes through the server check first; CheckPhone
		/// clears it once the check has an answer, so the next HandleClick actually advances.
		/// </summary>
		private bool checkPhone = true;
		/// <summary>
		/// Last stored phone text; the text watcher compares its length against the field to tell
		/// typing from deleting, and the coupon step sends it as the client phone.
		/// </summary>
		private string phoneNumber = string.Empty;

		/// <summary>
		/// Panel order in the layout; each member's numeric value equals the animationIndex at
		/// which that panel is on screen.
		/// </summary>
		public enum Block
		{
			Phone,
			Name,
			Birthday,
			Coupon,
			ConfirmSMS
		}

		public Block CurrentBlock{
			get{ return (Block)animationIndex; }
		}

		public RegistrationView (Context context) : base (context)
		{
			Initialize ();
		}

		public RegistrationView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize ();
		}

		public RegistrationView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize ();
		}

		/// <summary>
		/// Raised with null args when registration ends on any path; with no handler attached, the
		/// view navigates to CardView itself.
		/// </summary>
		public event EventHandler<EventArgs> AfterFinishRegistration;

		private void Initialize()
		{
			checkPhone = true;
			LayoutInflater inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			// All panels come from one layout inflated once and added as the only child, so steps
			// change by moving this view rather than by swapping children.
			var view = inflater.Inflate (Resource.Layout.registration_layout_phone, null);

			var helloText1 = view.FindViewById<TextView>(Resource.Id.helloText1);
			var helloText2 = view.FindViewById<TextView>(Resource.Id.helloText2);
			nameText = view.FindViewById<EditText>(Resource.Id.nameText);
			var sentenceText = view.FindViewById<TextView>(Resource.Id.sentenceText);
			var nameNextButton = view.FindViewById<Button>(Resource.Id.nameNextButton);
			nameNextButton.Click += HandleClick;
			ScreenSizeUtility.UpdateRelativePosition(helloText1);
			ScreenSizeUtility.UpdateRelativePosition(helloText2);
			ScreenSizeUtility.UpdateRelativePosition(nameText);
			ScreenSizeUtility.UpdateRelativePosition(sentenceText);
			ScreenSizeUtility.UpdateRelativePosition(nameNextButton);

			var helloTextLine21 = view.FindViewById<TextView>(Resource.Id.helloTextLine21);
			var helloTextLine22 = view.FindViewById<TextView>(Resource.Id.helloTextLine22);
			var phoneLabel = view.FindViewById<TextView>(Resource.Id.phoneLabel);
			telText = view.FindViewById<EditText>(Resource.Id.telephoneText);
			telText.AfterTextChanged += (object sender, Android.Text.AfterTextChangedEventArgs e) => {
				Console.WriteLine("рекурсия");
				// Growing text means typing, so the whole text is reformatted and written back.
				// Writing Text fires this handler again, but then the lengths are equal and the
				// else branch just stores the text, which ends the loop. Deleting makes the text
				// shorter and keeps it unformatted, so the user can erase separators.
				if (telText.Text.Length > phoneNumber.Length){
					phoneNumber = CoreUtility.FormatPhoneNumber(telText.Text);
					telText.Text = phoneNumber;
				}
				else {
					phoneNumber = telText.Text;
				}
				// Writing Text moves the cursor, so it is put back at the end.
				telText.SetSelection(telText.Text.Length);
			};
			telText.InputType = Android.Text.InputTypes.ClassPhone;
			var phoneNextButton = view.FindViewById<Button>(Resource.Id.phoneNextButton);
			ScreenSizeUtility.UpdateRelativePosition(helloTextLine21);
			ScreenSizeUtility.UpdateRelativePosition(helloTextLine22);
			ScreenSizeUtility.UpdateRelativePosition(telText);
			ScreenSizeUtility.UpdateRelativePosition(phoneLabel);
			ScreenSizeUtility.UpdateRelativePosition(phoneNextButton);
			phoneNextButton.Click += HandleClick;

			var congratulationTextLine1 = view.FindViewById<TextView>(Resource.Id.congratulationTextLine1);
			var congratulationTextLine2 = view.FindViewById<TextView>(Resource.Id.congratulationTextLine2);
			var datePickerHolder = view.FindViewById<LinearLayout>(Resource.Id.datePickerHolder);
			var dateTime = view.FindViewById<DatePicker>(Resource.Id.dateTime);
			var dataNextButton = view.FindViewById<Button>(Resource.Id.dataNextButton);
			ScreenSizeUtility.UpdateRelativePosition(congratulationTextLine1);
			ScreenSizeUtility.UpdateRelativePosition(congratulationTextLine2);
			ScreenSizeUtility.UpdateRelativePosition(datePickerHolder);
			ScreenSizeUtility.UpdateRelativePosition(dataNextButton);
			dataNextButton.Click += HandleClick;

			var promotionTextLine1 = view.FindViewById<TextView>(Resource.Id.promotionTextLine1);
			var promotionTextLine2 = view.FindViewById<TextView>(Resource.Id.promotionTextLine2);
			var couponText = view.FindViewById<EditText>(Resource.Id.couponText);
			var couponNextButton = view.FindViewById<Button>(Resource.Id.couponNextButton);
			ScreenSizeUtility.UpdateRelativePosition(promotionTextLine1);
			ScreenSizeUtility.UpdateRelativePosition(promotionTextLine2);
			ScreenSizeUtility.UpdateRelativePosition(couponText);
			ScreenSizeUtility.UpdateRelativePosition(couponNextButton);
			couponText.InputType = Android.Text.InputTypes.ClassPhone;
			// Final step of plain registration: marks the client registered and sends each
			// collected field, using the stored phoneNumber rather than the raw field text.
			couponNextButton.Click += (object sender, EventArgs e) => {
				ClientService.ClientRegStatus = ClientRegStatus.REGISTERED;
				RemoteBusinessService.UpdateClientName(nameText.Text);
				RemoteBusinessService.UpdateClientPhone(phoneNumber);
				RemoteBusinessService.UpdateClientBirthdate(dateTime.DateTime);
				RemoteBusinessService.UpdateClientCoupon(couponText.Text);
				// Location is sent only when one is already known; coordinates are printed with
				// the invariant culture, so the decimal separator is a dot whatever the device
				// locale.
				if (MainActivity.currentLocation != null)
				{
					RemoteBusinessService.UpdateClientLocation(MainActivity.currentLocation.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture), MainActivity.currentLocation.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
				if (AfterFinishRegistration != null) {
					AfterFinishRegistration(this, null);
				} else {
					MenuView.GoTo(CardView.Instance);
				}
				HideKeyboard();
			};

			var smsTextLine1 = view.FindViewById<TextView>(Resource.Id.smsTextLine1);
			var smsTextLine2 = view.FindViewById<TextView>(Resource.Id.smsTextLine2);
			smsText = view.FindViewById<EditText>(Resource.Id.smsText);
			var smsNextButton = view.FindViewById<Button>(Resource.Id.smsNextButton);
			ScreenSizeUtility.UpdateRelativePosition(smsTextLine1);
			ScreenSizeUtility.UpdateRelativePosition(smsTextLine2);
			ScreenSizeUtility.UpdateRelativePosition(smsText);
			ScreenSizeUtility.UpdateRelativePosition(smsNextButton);
			smsText.InputType = Android.Text.InputTypes.ClassPhone;

			// The SMS step has its own handler that goes to card recovery instead of HandleClick.
			smsNextButton.Click += (object sender, EventArgs e) => {
				RecoveryCard ();
			};
			this.AddView (view);
		}

		/// <summary>
		/// Removing before adding keeps at most one FocusChange subscription, however often
		/// Invalidate runs.
		/// </summary>
		public override void Invalidate()
		{
			base.Invalidate ();
			telText.FocusChange-= HandleFocusChange;
			telText.FocusChange+= HandleFocusChange;
		}

		/// <summary>
		/// Detaches itself on the first focus change, so it runs once per subscription.
		/// </summary>
		void HandleFocusChange (object sender, View.FocusChangeEventArgs e)
		{
			telText.FocusChange -= HandleFocusChange;
		}

		private void HandleClick (object sender, EventArgs e)
		{
			// Both guards apply only on the phone step. An invalid number shows an alert and stays
			// put, and a valid one goes to the server check first while checkPhone is set.
			if (animationIndex == 0 && !CoreUtility.PhoneNumberIsValid (telText.Text)) {

				CustomDialog.ShowAlrert(this.Context, string.Empty, "Неправильный формат телефона");
				return;
			}

			if (animationIndex == 0 && checkPhone) {
				CheckPhone (sender, e);
				return;
			}

			// The index is advanced before the animation starts, so the end handler computes the
			// margin for the new step.
			animationIndex++;
			if (sender is Button)
				(sender as Button).Enabled = false;

			// Slides the whole strip left by one scaled 640-unit width; the button stays disabled
			// until the slide ends, so a second tap cannot advance twice.
			var anim = new TranslateAnimation (0, - ScreenSizeUtility.Get (640, ScreenSizeUtility.Orientatation.WIDTH), 0, 0);
			anim.Interpolator = new AccelerateInterpolator (0.8f);
			anim.Duration = 400;
			// With FillAfter off, the animated offset is dropped at the end, and the real position
			// comes from the margin set in AnimationEnd.
			anim.FillAfter = false;
			anim.AnimationStart += (animSender, animArgs) => {
				if (sender is Button)
					(sender as Button).Enabled = false;
			};

			anim.AnimationEnd += (animSender, animArgs) => {
				ClearAnimation();
				RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)LayoutParameters;
	            // Example: after moving from step 1 to step 2 the margin is minus two widths,
	            // which keeps the birthday panel in view once the animation is cleared.
	            layoutParams.LeftMargin = - animationIndex * ScreenSizeUtility.Get(640, ScreenSizeUtility.Orientatation.WIDTH);
	            LayoutParameters = layoutParams;
				if (sender is Button)
					(sender as Button).Enabled = true;
				ShowKeyboard();
			};

			StartAnimation (anim);
		}

		/// <summary>
		/// Returns true when it moved back one step, so the caller can leave back-press handling
		/// here; on the first step it returns false. The SMS step is reached straight from the phone
		/// step (card recovery), so back from it returns there.
		/// </summary>
		public bool BackAnimation()
		{
			if (animationIndex >= 1) {
				// From the SMS step, back jumps to index 0; any other step goes back by one.
				animationIndex = CurrentBlock == Block.ConfirmSMS ? (int)Block.Phone : animationIndex - 1;
				var anim = new TranslateAnimation (0,  ScreenSizeUtility.Get(640, ScreenSizeUtility.Orientatation.WIDTH), 0, 0);
				anim.Interpolator = new AccelerateInterpolator (0.8f);
				anim.Duration = 400;

				anim.AnimationStart += (animSender, animArgs) => {
	
				};

				anim.AnimationEnd += (animSender, animArgs) => {
					ClearAnimation ();
					RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)LayoutParameters;
					// The margin comes from the new index, so going back from step 4 sets it to 0
					// and shows the phone panel.
					layoutParams.LeftMargin = - animationIndex * ScreenSizeUtility.Get (640, ScreenSizeUtility.Orientatation.WIDTH);
					LayoutParameters = layoutParams;
					ShowKeyboard();
				};

				StartAnimation (anim);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Hides the soft keyboard for all three text fields first, then reopens it only on the
		/// name step (1) and the SMS step (4); every other step ends with no keyboard.
		/// </summary>
		private void ShowKeyboard()
		{
			nameText.ClearFocus ();
			InputMethodManager imm = (InputMethodManager)PlatformUtility.context.GetSystemService (Context.InputMethodService); 
			imm.HideSoftInputFromWindow (nameText.WindowToken, HideSoftInputFlags.None);

			telText.ClearFocus ();
			imm = (InputMethodManager)PlatformUtility.context.GetSystemService (Context.InputMethodService); 
			imm.HideSoftInputFromWindow (telText.WindowToken, HideSoftInputFlags.None);

			smsText.ClearFocus ();
			imm = (InputMethodManager)PlatformUtility.context.GetSystemService (Context.InputMethodService); 
			imm.HideSoftInputFromWindow (smsText.WindowToken, HideSoftInputFlags.None);

			switch (animationIndex)
			{
			case 0:
				break;
			case 1:
				nameText.RequestFocus ();
				imm = (InputMethodManager)PlatformUtility.context.GetSystemService (Context.InputMethodService); 
				imm.ShowSoftInput (nameText, ShowFlags.Implicit);
				break;
			case 4:
				smsText.RequestFocus ();
				imm = (InputMethodManager)PlatformUtility.context.GetSystemService (Context.InputMethodService); 
				imm.ShowSoftInput (smsText, ShowFlags.Implicit);
				break;
			}
		}

		private void HideKeyboard()
		{
			nameText.ClearFocus ();
			InputMethodManager imm = (InputMethodManager)PlatformUtility.context.GetSystemService (Context.InputMethodService); 
			imm.HideSoftInputFromWindow (nameText.WindowToken, HideSoftInputFlags.None);

			telText.ClearFocus ();
			imm = (InputMethodManager)PlatformUtility.context.GetSystemService (Context.InputMethodService); 
			imm.HideSoftInputFromWindow (telText.WindowToken, HideSoftInputFlags.None);

			smsText.ClearFocus ();
			imm = (InputMethodManager)PlatformUtility.context.GetSystemService (Context.InputMethodService); 
			imm.HideSoftInputFromWindow (smsText.WindowToken, HideSoftInputFlags.None);
		}

		void CheckPhone (object sender, EventArgs e)
		{
			// The server call runs on a worker thread, and every dialog and the HandleClick call
			// are posted back to the UI thread with RunOnUiThread.
			var checkPhoneThrad = new Thread(() => {

				ProgressDialog loadingView = null;
				(Context as Activity).RunOnUiThread(() => {
					loadingView = new ProgressDialog(Context);
					loadingView.SetMessage ("Проверка номера телефона");
					loadingView.Show();
				});

				RemoteBusinessService.CheckPhone(phoneNumber, (JsonObject obj) => {

					(Context as Activity).RunOnUiThread(() => {
						loadingView.Hide();
					});

					// An ok status means the number already belongs to a card, so the client
					// status becomes CARD_CONFIRMATION and recovery by SMS is offered.
					if (obj != null && (string)obj ["status"] == "ok") {
						ClientService.ClientRegStatus = ClientRegStatus.CARD_CONFIRMATION;
						(Context as Activity).RunOnUiThread (() => {
							CustomDialog.ShowDialog(Context, string.Empty, "Такой номер уже существует. Хотите восстановить карту?", false, () => {
								RemoteBusinessService.RequestRecoverySMS(phoneNumber, (JsonObject result) => {
									(PlatformUtility.context as Activity).RunOnUiThread(() => {
										if (result == null) {
											CustomDialog.ShowAlrert(Context, string.Empty, "Не удалось отправить SMS");
											return;
										}
										CustomDialog.ShowDialog(Context, string.Empty, "На указанный Вами номер отправлена SMS.", false, () => {
											checkPhone = false;
											// Setting the index to 3 makes the following
											// HandleClick raise it to 4, so the view slides to the
											// SMS panel and skips name, birthday and coupon.
											animationIndex = 3;
											HandleClick(sender, e);
										});
									});
								});
							});
						});
					}
					else {
						// Any other reply, including none, counts as a new number: with checkPhone
						// cleared, the repeated HandleClick passes both guards and advances to the
						// name step.
						checkPhone = false;
						(Context as Activity).RunOnUiThread (() => {
							HandleClick(sender, e);
						});
					}
				});
			});
			checkPhoneThrad.Start ();
		}

		void RecoveryCard ()
		{
			var smsCode = string.Empty;
			// Local variable that hides the phoneNumber field; it takes the raw text of the phone
			// box.
			var phoneNumber = string.Empty;
			var recoveryCardThread = new Thread(() => {
				
				ProgressDialog loadingView = null;
				(Context as Activity).RunOnUiThread(() => {
					loadingView = new ProgressDialog(Context);
					loadingView.SetMessage ("Проверка SMS кода");
					loadingView.Show();
				});
				
				smsCode = smsText.Text;
				phoneNumber = telText.Text;

				// An empty code ends registration without recovery; the status stays
				// CARD_CONFIRMATION so the card can be restored later.
				if (smsCode == null || smsCode.Length == 0) {
					(Context as Activity).RunOnUiThread (() => {
						loadingView.Hide();
						CustomDialog.ShowDialog(Context, string.Empty, "SMS код не был введен. В дальнейшем карту можно восстановить на экране подтверждения телефона", false, () => {
							(Context as Activity).RunOnUiThread (() => {
								if (AfterFinishRegistration != null) {
									AfterFinishRegistration(this, null);
								} else {
									MenuView.GoTo(CardView.Instance);
								}
								HideKeyboard();
								ClientService.ClientRegStatus = ClientRegStatus.CARD_CONFIRMATION;
							});
						});
					});
					return;
				}

				// Success and failure both end registration; only success sets REGISTERED and
				// stores the restored client data.
				RemoteBusinessService.ConfirmRecoverySMS(smsCode, phoneNumber, (JsonObject obj) => {
					
					(Context as Activity).RunOnUiThread(() => {
						loadingView.Hide();
					});

					if (obj != null && (string)obj ["status"] == "ok") {
						ClientService.GetClientInfoFromServer();
						(Context as Activity).RunOnUiThread (() => {
							ClientService.ClientRegStatus = ClientRegStatus.REGISTERED;
							CustomDialog.ShowDialog(Context, "Поздравляем!", "Ваша карта была успешно восстановлена!", false, () => {
								// Numeric fields may come as numbers or as text; a missing numeric
								// field keeps the old value.
								JsonValue client = obj["info"]["client"];
								var tmp = client.ContainsKey("idClient") ? client["idClient"] : null;
								if (tmp != null) {
									ClientService.ClientId = (int)tmp;
								}
								// Unlike the numeric fields, these string fields are read without
								// a ContainsKey check.
								ClientService.Signature = (string)obj["info"]["client"]["signature"];
								ClientService.ClientNumber = (string)obj["info"]["client"]["number"];
								ClientService.ClientName = (string)obj["info"]["client"]["name"];
								ClientService.ClientPhone = (string)obj["info"]["client"]["phone"];
								tmp = client.ContainsKey("balance") ? client["balance"] : null;
								if (tmp != null) {
									ClientService.ClientBalance = (int)tmp;
								}
								tmp = client.ContainsKey("status") ? client["status"] : null;
								if (tmp != null) {
									ClientService.ClientStatus = (int)tmp;
								}

								// The restored identity is stored before the database is rebuilt
								// and data is updated, and navigation happens only after both.
								DBManager.RecreateDB(true);

								DataUpdateUtil.UpdateData();
                                    
                                    // Обновление геолокации
                                    if (MainActivity.currentLocation != null)
							{
								RemoteBusinessService.UpdateClientLocation(MainActivity.currentLocation.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture), MainActivity.currentLocation.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
							}
								if (AfterFinishRegistration != null) {
									AfterFinishRegistration(this, null);
								} else {
									MenuView.GoTo(CardView.Instance);
								}
								HideKeyboard();
							});
						});
					}
					else {
						(Context as Activity).RunOnUiThread (() => {
							// As with an empty code, a wrong code leaves the card recoverable
							// later and still finishes registration.
							ClientService.ClientRegStatus = ClientRegStatus.CARD_CONFIRMATION;
							CustomDialog.ShowDialog(Context, string.Empty, "SMS код введен неверно. В дальнейшем карту можно восстановить на экране подтверждения телефона", false, () => {
								(Context as Activity).RunOnUiThread (() => {
									if (AfterFinishRegistration != null) {
										AfterFinishRegistration(this, null);
									} else {
										MenuView.GoTo(CardView.Instance);
									}
									HideKeyboard();
								});
							});
						});
					}
				});
			});
			recoveryCardThread.Start ();
		}
	}
}
