/*
 * Shows the details of one present and, when the user asks to receive it, a QR code for a manager
 * to scan. PresentDetailsView fills its layout from the Present it is given and toggles between
 * the short and full description on tap. It hides or explains the receive button based on the
 * present type and the client's balance. For a registered client, a tap on receive builds a
 * BarcodeView, sets its operation type, object id and info text, then calls Initialize, possibly
 * routing through a RegistrationView first. BarcodeView encodes client id, operation code and
 * object id, signed with HMAC-SHA256 keyed by ClientService.Signature, into a QR bitmap.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZXing;
using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;
using System.Security.Cryptography;
using System.Text;

namespace Evlelor.App
{
	public class PresentDetailsView : RelativeLayout
	{
		/// <summary>
		/// Set by the constructor that takes a Present, before Initialize reads its fields.
		/// </summary>
		private	Present		present;

		private GestureDetector gestureDetector;

		/// <summary>
		/// isShowedFullDetails is true while the full description is shown; isShowingFullDetails is
		/// true while the slide animation runs.
		/// </summary>
		private bool		isShowedFullDetails		= false;
		private bool		isShowingFullDetails	= false;

		public PresentDetailsView(Present present):base(PlatformUtility.context)
		{
			this.present	= present;

			Initialize();
		}

		public PresentDetailsView(Context context):base(context)
		{
			Initialize();
		}

		public PresentDetailsView(Context context, IAttributeSet attrs):base(context, attrs)
		{
			Initialize();
		}

		public PresentDetailsView(Context context, IAttributeSet attrs, int defStyle):base(context, attrs, defStyle)
		{
			Initialize();
		}

		/// <summary>
		/// Every view scaled here must sit in a RelativeLayout or LinearLayout, since
		/// UpdateRelativePosition throws for any other layout parameters.
		/// </summary>
		private void Initialize()
		{
			LayoutInflater	layoutInflater						= (LayoutInflater) Context.GetSystemService
				(Context.LayoutInflaterService);
			View			layout								= layoutInflater.Inflate (Resource.Layout.item_present, null);
			layout.LayoutParameters								= new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			
			TextView presentName								= layout.FindViewById<TextView> (Resource.Id.presentTitle);
			ScreenSizeUtility.UpdateRelativePosition			(presentName);

			TextView presentDescription							= layout.FindViewById<TextView> (Resource.Id.presentDescription);
			ScreenSizeUtility.UpdateRelativePosition			(presentDescription);

			CustomImageView presentImageBackground				= layout.FindViewById<CustomImageView> (Resource.Id.presentImageBackground);

			TextView presentBalance								= layout.FindViewById<TextView> (Resource.Id.presentBalance);
			ScreenSizeUtility.UpdateRelativePosition			(presentBalance);

			TextView presentDate								= layout.FindViewById<TextView> (Resource.Id.presentDate);
			ScreenSizeUtility.UpdateRelativePosition			(presentDate);

			Button backButton									= layout.FindViewById<Button> (Resource.Id.presentBackButton);
			ScreenSizeUtility.UpdateRelativePosition			(backButton);

			Button presentReceiveButton							= layout.FindViewById<Button> (Resource.Id.receivePresent);
			ScreenSizeUtility.UpdateRelativePosition			(presentReceiveButton);

			TextView presentInsufficientBalance					= layout.FindViewById<TextView> (Resource.Id.presentInsufficientBalance);
			ScreenSizeUtility.UpdateRelativePosition			(presentInsufficientBalance);

			RelativeLayout backgroundtLayout					= layout.FindViewById<RelativeLayout> (Resource.Id.presentBackgroundLayout);
			ScreenSizeUtility.UpdateRelativePosition			(backgroundtLayout);


			presentName.Text									= present.name;
			presentDescription.Text 							= present.description_short;
			presentImageBackground.ImageURL						= present.picture_background_url;
			presentBalance.Text									= present.price.ToString ();
			
			RelativeLayout presentDetails						= layout.FindViewById<RelativeLayout> (Resource.Id.presentDetails);
			ScreenSizeUtility.UpdateRelativePosition			(presentDetails);

			// Each touch toggles between short and full description by sliding the panel 300 base
			// units, once, when the finger lifts. The isShowingFullDetails flag drops touches while
			// an animation is running.
			presentDetails.Touch								+= (sender, e) =>
			{
				if (isShowingFullDetails || e.Event.Action != MotionEventActions.Up)
				{
					return;
				}
				isShowingFullDetails				= true;
				// From the short text the panel slides up by the scaled 300 units (offset -300);
				// from the full text it slides back down by the same amount.
				var offSet							= isShowedFullDetails?300:-300;
				var animation 						= new global::Android.Views.Animations.TranslateAnimation(0.0f,0.0f,0.0f,ScreenSizeUtility.Get(offSet, ScreenSizeUtility.Orientatation.WIDTH)) ;
				animation.Duration 					= 200;
				animation.Interpolator				= new global::Android.Views.Animations.AccelerateInterpolator (0.8f);
				animation.AnimationStart			+= (sender1 , e1) =>
				{
				};
				animation.AnimationEnd				+= (sender2 , e2) => 
				{
	               	// The animation only moves the drawing, so at its end it is cleared and the
	               	// move is made real through the bottom margin. The flag still holds the old
	               	// state here: leaving the full text gives a margin of minus 300 scaled units
	               	// and the short text, and the reverse gives margin 0 and the full text.
	               	presentDetails.ClearAnimation();
	               	var layoutParams 					= (RelativeLayout.LayoutParams)presentDetails.LayoutParameters;
	               	layoutParams.BottomMargin			= isShowedFullDetails?ScreenSizeUtility.Get(-300, ScreenSizeUtility.Orientatation.WIDTH):0;
	               	presentDetails.LayoutParameters		= layoutParams;
	               	presentDescription.Text				= isShowedFullDetails?present.description_short:present.description_full;
	               	isShowedFullDetails					= !isShowedFullDetails;
	               	isShowingFullDetails				= false;
				};
				presentDetails.StartAnimation			(animation); 
			};

			backButton.Click										+= (object sender, EventArgs e) =>
			{
				((MainActivity)this.Context).BackToPreviousView ();
			};

			// Invisible keeps the button's space in the layout. The balance check below can still
			// turn it Gone.
			if (present.current_type == Present.PresentType.BLACKLIST)
			{
				presentReceiveButton.Visibility						= ViewStates.Invisible;
			}

			presentReceiveButton.Click								+= (object sender, EventArgs e) =>
			{
				// Only a registered client gets a code; otherwise a dialog is shown and nothing
				// else happens.
				if (ClientService.ClientRegStatus == ClientRegStatus.REGISTERED)
				{
                    // The Context-only constructor inflates nothing, so the properties are set
                    // first and Initialize is called last. Once Initialize has run, the QR content
                    // is fixed.
                    var barcodeController							= new BarcodeView (Context);
					barcodeController.CurrentOperationType			= BarcodeView.OperationType.PRESENT;
					barcodeController.ObjectId						= present.IdPresent.ToString();
					barcodeController.Info							= "Для получения подарка предъявите менеджеру";
					barcodeController.Initialize					();

					System.Console.WriteLine						("ClientService.ShouldShowRegistrationForm = " + ClientService.ShouldShowRegistrationForm);
	                // When both flags are set, the registration form opens first. When it
	                // finishes, the form is left with BackToPreviousView and the already built
	                // barcode view is opened.
	                if (ClientService.ShouldShowRegistrationForm && ClientService.ShowRegistrationOnPresent)
	                {
						var registrationForm						= new RegistrationView (Context);
						registrationForm.AfterFinishRegistration	+= (regSender, regArgs) =>
						{
							((MainActivity)PlatformUtility.context).BackToPreviousView();
							MenuView.GoTo(barcodeController);
						};

						MenuView.GoTo(registrationForm);
	                }
	                else
	                {
						MenuView.GoTo(barcodeController);
	                }
				}
				else
				{
					CustomDialog.ShowDialog							(Context, string.Empty, "Для получения подарков закончите процедуру восстановлени карты", false, null, null);
				}
			};

			// For example, a price of 500 with a balance of 320 hides the button and shows a
			// shortfall of 180. An equal price and balance keeps the button and hides the message.
			if (present.price > ClientService.ClientBalance)
			{
				presentReceiveButton.Visibility						= ViewStates.Gone;
				presentInsufficientBalance.Text						= "Не хватает " + (present.price - ClientService.ClientBalance) + " баллов";
			}
			else
			{
				presentInsufficientBalance.Visibility				= ViewStates.Gone;
			}

			AddView													(layout);
		}
	}

	public class BarcodeView : RelativeLayout
	{
		public enum OperationType
		{
			SALE = 0,
			PRESENT = 1,
			ACTION = 2
		}

		public string Info
		{
			get;
			set;
		}

		public OperationType CurrentOperationType
		{
			get;
			set;
		}

		public string ObjectId
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike the other constructors this one does not call Initialize, so callers set Info,
		/// CurrentOperationType and ObjectId first and then call Initialize themselves.
		/// </summary>
		public BarcodeView(Context context) : base(context)
		{

		}

		public BarcodeView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public BarcodeView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		public void Initialize()
		{
			LayoutInflater	layoutInflater			= (LayoutInflater) Context.GetSystemService
				(Context.LayoutInflaterService);
			View			layout					= layoutInflater.Inflate (Resource.Layout.item_barcode, null);
			layout.LayoutParameters					= new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			ImageView		barcodeQR				= layout.FindViewById<ImageView>(Resource.Id.barcodeQR);
			ScreenSizeUtility.UpdateRelativePosition(barcodeQR);

			TextView		barcodeText				= layout.FindViewById<TextView> (Resource.Id.barcodeText);
			ScreenSizeUtility.UpdateRelativePosition(barcodeText);

			Button barcodeBackButton 				= layout.FindViewById<Button> (Resource.Id.barcodeBackButton);
			ScreenSizeUtility.UpdateRelativePosition(barcodeBackButton);

			// Payload fields are the client id, the operation code matching the enum value, and,
			// for present and action, the object id. For example, client 42 with present 7 gives
			// "42;1;7". Any other operation value leaves the content empty before signing.
			string content							= string.Empty;

			if (CurrentOperationType == OperationType.SALE)
			{
				content								= ClientService.ClientId.ToString() + ";0";
			}
			else if (CurrentOperationType == OperationType.PRESENT)
			{
				content								= ClientService.ClientId.ToString () + ";1;" + ObjectId;
			}
			else if (CurrentOperationType == OperationType.ACTION)
			{
				content								= ClientService.ClientId.ToString () + ";2;" + ObjectId;
			}

			// The signature is appended as the last field and covers exactly the text before it,
			// so "42;1;7" becomes "42;1;7;" followed by 64 hex characters.
			content									= content + ";" + SignContent (content, ClientService.Signature);

			barcodeText.Text						= Info;

			var writer 								= new BarcodeWriter();
			writer.Format 							= BarcodeFormat.QR_CODE;
			writer.Options 							= new ZXing.QrCode.QrCodeEncodingOptions{
															Width  = 250,
															Height = 250,
															Margin = 0
														};

			Console.WriteLine("QR Content = " + content);

			barcodeQR.SetImageBitmap				(writer.Write(content));

			// Back always leads to CardView.Instance, not to whichever screen opened this view.
			barcodeBackButton.Click					+= (object sender, EventArgs e) =>
			{
				MenuView.GoTo						(CardView.Instance);
			};

			AddView									(layout);
		}

		/// <summary>
		/// Computes HMAC-SHA256 over the UTF-8 bytes of the content, keyed with the UTF-8 bytes of
		/// key, and returns the 32-byte hash as hex.
		/// </summary>
		protected string SignContent(string content, string key)
		{
			string		result;
			byte[] 		keyByte 						= encoding.GetBytes(key);
			using (var hmacsha256 = new HMACSHA256(keyByte)) 
			{
				hmacsha256.ComputeHash					(encoding.GetBytes(content));
				result									= ByteToString(hmacsha256.Hash);
			}
			return result;
		}

		private static readonly Encoding 	encoding 		= Encoding.UTF8;

		/// <summary>
		/// Each byte becomes two uppercase hex digits, so 0x0A gives "0A" and a 32-byte hash yields
		/// 64 characters.
		/// </summary>
		private string ByteToString(byte[] buff)
		{
			string sbinary 								= "";
			for (int i = 0; i < buff.Length; i++)
			{
				sbinary 								+= buff[i].ToString ("X2"); /* hex format */
			}
			return (sbinary);
		}
	}
}
