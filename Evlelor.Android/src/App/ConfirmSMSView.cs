/*
 * Shows a two-step phone screen: the upper block sends a phone number to the server, and the lower
 * block sends the SMS code received for it. ClientService.ClientRegStatus decides which server
 * calls run: CARD_CONFIRMATION uses the card-recovery calls, and every other status uses the
 * phone-confirmation calls. Callers reach the view through the lazily created Instance, whose
 * getter raises InstanceRequested, so ShowMyView refreshes the labels and phone field for the
 * current status on each access. Server callbacks update ClientService and post view changes and
 * alerts through the current activity's UI thread.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Text;
using System.Json;

using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;

namespace Evlelor.App
{
	public class ConfirmSMSView : RelativeLayout
	{
		TextView telBlockFirstLabel;
		TextView smsBlockLabel;				
		/// <summary>
		/// Static, so all instances share one phone field, and each Initialize call replaces it
		/// with the field it just inflated.
		/// </summary>
		static EditText telText;
		EditText smsText;
		Button confirmSMS;
		Button confirmPhone;
		/// <summary>
		/// The last text the watcher accepted. The watcher compares its length with the field's to
		/// tell typing from deleting, and recovery requests send this value rather than the raw
		/// field.
		/// </summary>
		String phoneNumber = String.Empty;
		public ConfirmSMSView (Context context) :
			base (context)
		{
			Initialize ();
		}

		public ConfirmSMSView (Context context, IAttributeSet attrs) :
			base (context, attrs)
		{
			Initialize ();
		}

		public ConfirmSMSView (Context context, IAttributeSet attrs, int defStyle) :
			base (context, attrs, defStyle)
		{
			Initialize ();
		}

		//Singelton
		static ConfirmSMSView instance = null;
		
		public static event EventHandler<EventArgs> InstanceRequested;
		
		/// <summary>
		/// Creates the view only on first access, from PlatformUtility.context, so that context
		/// must be set by then. Every access raises InstanceRequested.
		/// </summary>
		public static ConfirmSMSView Instance
		{
			get 
			{				
				if (instance == null)	{			
					instance = new ConfirmSMSView (PlatformUtility.context);
				}
				if (InstanceRequested != null) {
					InstanceRequested(null, null);
				}
				return instance;
			}
		}
		
		void Initialize ()
		{	
			// Subscribed first, so every constructed view runs ShowMyView on each Instance access.
			InstanceRequested += new EventHandler<EventArgs> (ShowMyView);
			LayoutInflater inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			View view = inflater.Inflate (Resource.Layout.ConfirmSMS, null);
			// Inflating with a null parent leaves the root without layout parameters, so
			// fill-parent ones are set here before the AddView at the end.
			view.LayoutParameters = new RelativeLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.MatchParent);			
			telText = view.FindViewById<EditText> (Resource.Id.confirm_sms_tel_text);
			Evlelor.Core.Preferences.Load ();
			
			if ( Evlelor.Core.ClientService.ClientPhone != null && telText != null ) {
				telText.Text = Evlelor.Core.ClientService.ClientPhone;
			}
			smsText = view.FindViewById<EditText> (Resource.Id.confirm_sms_sms_text);
			confirmPhone = view.FindViewById<Button> (Resource.Id.confirm_sms_tel_button);			
			confirmSMS = view.FindViewById<Button> (Resource.Id.confirm_sms_sms_button);
			telBlockFirstLabel = view.FindViewById<TextView> (Resource.Id.confirm_sms_tel_block_first_label);
			ScreenSizeUtility.UpdateRelativePosition ( telBlockFirstLabel );
			ScreenSizeUtility.UpdateRelativePosition ( view.FindViewById<TextView> (Resource.Id.confirm_sms_tel_block_second_label) );
			ScreenSizeUtility.UpdateRelativePosition ( telText );
			ScreenSizeUtility.UpdateRelativePosition ( confirmPhone );			
			smsBlockLabel = view.FindViewById<TextView> (Resource.Id.confirm_sms_sms_block_label);
			ScreenSizeUtility.UpdateRelativePosition ( smsBlockLabel );
			ScreenSizeUtility.UpdateRelativePosition ( smsText );
			ScreenSizeUtility.UpdateRelativePosition ( confirmSMS );
						
			telText.InputType = Android.Text.InputTypes.ClassPhone;
			smsText.InputType = Android.Text.InputTypes.ClassPhone;
			// Assigning Text below fires this handler again. On that pass the length equals
			// phoneNumber's, so the else branch runs and the loop stops. Deletions are kept
			// unformatted.
			telText.AfterTextChanged += delegate {				
					Console.WriteLine("рекурсия");
					if ( telText.Text.Length > phoneNumber.Length ) {
						phoneNumber = CoreUtility.FormatPhoneNumber(telText.Text);
						telText.Text = phoneNumber;
					} else {
						phoneNumber = telText.Text;
					}										
					telText.SetSelection(telText.Text.Length);				
			};
											
			// Recovery sends the code with the formatted phone, while plain confirmation sends
			// only the code, and its failure shows nothing.
			confirmSMS.Click += delegate {
				if ( ClientService.ClientRegStatus == ClientRegStatus.CARD_CONFIRMATION ) {
					RemoteBusinessService.ConfirmRecoverySMS(smsText.Text, phoneNumber,
					delegate(JsonObject result) {
						if(result != null && (string)result["status"] == "ok") {
							// The status becomes REGISTERED before the client fields are copied,
							// and the labels switch to the confirmation wording.
							ClientService.ClientRegStatus = ClientRegStatus.REGISTERED;
							(PlatformUtility.context as Android.App.Activity).RunOnUiThread( () => {
								CustomDialog.ShowAlrert ( Context,  "Поздравляем!", "Ваша карта была успешно восстановлена!");
								telBlockFirstLabel.Text = "Подтвердите свой номер телефона, чтобы легко управлять бонусной картой и получите дополнительные баллы!";
								smsBlockLabel.Text = "Для подтверждения номера телефона введите код из SMS";
							});
							// idClient, balance and status are read only when present, but
							// signature, number, name and phone are read without a check.
							JsonValue client = result["info"]["client"];
							JsonValue res = client.ContainsKey("idClient") ? client["idClient"] : null;
            	if ( res != null) {
              	ClientService.ClientId = (int)res;
           	  }
            	ClientService.Signature = (string)result["info"]["client"]["signature"];
							ClientService.ClientNumber = (string)result["info"]["client"]["number"];
							ClientService.ClientName = (string)result["info"]["client"]["name"];
							ClientService.ClientPhone = (string)result["info"]["client"]["phone"];
							res = client.ContainsKey("balance") ? client["balance"] : null;
							if ( res != null) {
              	ClientService.ClientBalance = (int)res;
           	  }
           	  res = client.ContainsKey("status") ? client["status"] : null;
							if ( res != null) {
              	ClientService.ClientStatus = (int)res;
           	  }
            	// Runs after the fields are stored: a server client-info request, then a database
            	// rebuild, then a data refresh.
            	ClientService.GetClientInfoFromServer();
							DBManager.RecreateDB(true);
              DataUpdateUtil.UpdateData ();
						} else {
							(PlatformUtility.context as Android.App.Activity).RunOnUiThread( () => {
								CustomDialog.ShowAlrert ( Context, string.Empty, "SMS код введен неверно");
							});
						}
					});
				} else {
				RemoteBusinessService.ConfirmSMS(smsText.Text,
					delegate(JsonObject result) {
						if(result != null && (string)result["status"] == "ok") {
							(PlatformUtility.context as Android.App.Activity).RunOnUiThread( () => {
								CustomDialog.ShowAlrert ( Context,  "Подтверждение телефона", "Код отправлен. Дождитесь сообщения о подтверждении.");
							});
						} else {
							
						}
					});
				}
			};
			confirmPhone.Click += delegate {
				// Validation uses the raw field text, but the recovery request sends the formatted
				// phoneNumber, while the phone update sends the raw text.
				if ( CoreUtility.PhoneNumberIsValid( telText.Text ) ) {
					if ( ClientService.ClientRegStatus == ClientRegStatus.CARD_CONFIRMATION ) {
						RemoteBusinessService.RequestRecoverySMS (phoneNumber,
						delegate(JsonObject result) {
							if(result != null && (string)result["status"] == "ok") {
								(PlatformUtility.context as Android.App.Activity).RunOnUiThread( () => {
									CustomDialog.ShowAlrert ( Context,  "Восстановление карты", "Дождитесь SMS с кодом подтверждения. Если Вы ранее получали код, используйте его.");
									// ClientPhone is stored only after the server accepts the
									// request.
									ClientService.ClientPhone = telText.Text;
								});
								
							} else {
								
							}
						});
					} else {
					RemoteBusinessService.UpdateClientPhone (telText.Text,
						delegate(JsonObject result) {
							if(result != null && (string)result["status"] == "ok") {
								(PlatformUtility.context as Android.App.Activity).RunOnUiThread( () => {
									CustomDialog.ShowAlrert ( Context,  "Подтверждение телефона", "Дождитесь SMS с кодом подтверждения. Если Вы ранее получали код, используйте его.");
									ClientService.ClientPhone = telText.Text;
									RemoteBusinessService.RequestSMS();
								});
							}
						});
					}
				} else {
					CustomDialog.ShowAlrert ( Context, "", "Неправильный формат телефона");
				}
			};
			this.AddView (view);
		}
		
		/// <summary>
		/// Picks recovery or confirmation wording by ClientRegStatus and refills the phone field
		/// from ClientService.
		/// </summary>
		private void ShowMyView(object sender, EventArgs e)
		{
			if (ClientService.ClientRegStatus == ClientRegStatus.CARD_CONFIRMATION) {
				telBlockFirstLabel.Text = "Введите свой номер телефона, чтобы восстановить свою бонусную карту!";
				smsBlockLabel.Text = "Для восстановления карты введите код из SMS";
			} else {
				telBlockFirstLabel.Text = "Подтвердите свой номер телефона, чтобы легко управлять бонусной картой и получите дополнительные баллы!";
				smsBlockLabel.Text = "Для подтверждения номера телефона введите код из SMS";
			}
			if ( Evlelor.Core.ClientService.ClientPhone != null && telText != null ) {
				telText.Text = Evlelor.Core.ClientService.ClientPhone;
			}
		}
	}
}
