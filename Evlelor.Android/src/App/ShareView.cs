/*
 * Share screen: an editable text prefilled from "share_text_default", an intro label from
 * "intro_share_text", and VK and Facebook buttons. Each button click appends a freshly generated
 * promo code to the current text and posts it with the "share_link" constant through that
 * network's OAuth2 singleton, logging in first when no account is known, then reports the share to
 * RemoteBusinessService. Only the VK path shows the thank-you alert, which holds
 * Synchronizer.ModalDialogsLock while open. A shared instance is created lazily on
 * PlatformUtility.context.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Views.Animations;

using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;

using Evlelor.Core.Android;

namespace Evlelor.App
{
	/// <summary>
	/// Вьюха для "поделиться".
	/// </summary>
	public class ShareView : RelativeLayout
	{
		/// <summary>
		/// Set only by the Instance getter; a view built through a constructor is separate from it.
		/// </summary>
		private static ShareView instance;

		/// <summary>
		/// Read at click time, so edits the user makes are what get posted.
		/// </summary>
		private EditText      ShareTextTextView; /// Текст, который будет опубликован.
		private TextView      IntroTextLabel; /// Текст с рекламой.

		private Button        VKButton; /// Кнопка для пушблишь в вк.
		private Button        FacebookButton; /// Кнопка для пушблишь в фейсбук.

		public ShareView (Context context) : base (context)
		{
			Initialize ();
		}
		
		public ShareView (Context context, IAttributeSet attrs): base (context, attrs)
		{
			Initialize ();
		}
		
		public ShareView (Context context, IAttributeSet attrs, int defStyle): base (context, attrs, defStyle)
		{
			Initialize ();
		}

		public static ShareView Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ShareView (PlatformUtility.context);
				}
				
				return instance;
			}
		}

		private void Initialize()
		{
			// UI
			var inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			var view = inflater.Inflate (Resource.Layout.ShareView, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
			ShareTextTextView = view.FindViewById<EditText>(Resource.Id.ShareTextTextView);
			IntroTextLabel = view.FindViewById<TextView>(Resource.Id.IntroTextLabel);
			
			var ShareContainer  = view.FindViewById<RelativeLayout>(Resource.Id.ShareContainer);
			VKButton            = view.FindViewById<Button>(Resource.Id.VKButton);
			FacebookButton      = view.FindViewById<Button>(Resource.Id.FacebookButton);
			var Logo            = view.FindViewById<TextView>(Resource.Id.Logo);
			
			// подогнать
			ScreenSizeUtility.UpdateRelativePosition(ShareContainer);
			ScreenSizeUtility.UpdateRelativePosition(ShareTextTextView);
			ScreenSizeUtility.UpdateRelativePosition(IntroTextLabel);
			ScreenSizeUtility.UpdateRelativePosition(VKButton);
			ScreenSizeUtility.UpdateRelativePosition(FacebookButton);
			ScreenSizeUtility.UpdateRelativePosition(Logo);
			
			// The setup methods attach click handlers to VKButton and FacebookButton, so they run
			// after FindViewById has set those fields.
			SetupVK();
			SetupFacebook();
			
			var text = Constants.GetStringConstant("share_text_default");
			// The default text is set once per construction; later edits stay while the same view
			// is reused.
			ShareTextTextView.Text = text;
			
			SetupIntroTextLabel();
			
			// добавить на вьюху
			AddView(view);
		}

		/// <summary>
		/// Setups the intro text label.
		/// </summary>
		protected void SetupIntroTextLabel()
		{
			var intro_text = Constants.GetStringConstant("intro_share_text");
			IntroTextLabel.Text = intro_text;
		}
		
		/// <summary>
		/// Инициализация для вк.
		/// </summary>
		protected void SetupVK()
		{
			// The link and promo code are fetched anew on every click, so each post gets its own
			// code.
			VKButton.Click += (object sender, EventArgs e) => {
				string appLink = Constants.GetStringConstant("share_link");
				string addText = ClientService.GeneratePromoCode(); /// Необходимо для бонусов за публикации для друзей.
				
				if (VKOAuth2.Instance.IsLogined(Context))
				{
					// PostOnWall starts an asynchronous request and returns at once, so the server
					// report and the alert follow without waiting for the post's result.
					VKOAuth2.Instance.PostOnWall(ShareTextTextView.Text + addText, string.Empty, string.Empty, string.Empty, appLink, Context);
					
					// отправить данные на сервер о публикации
					RemoteBusinessService.SocialNetworkName socNetName = RemoteBusinessService.SocialNetworkName.VK;
					RemoteBusinessService.SocialNetworkShareType shareType = RemoteBusinessService.SocialNetworkShareType.Application;
					
					RemoteBusinessService.SocialNetworkShare(socNetName, shareType);
					okAlert("ВКонтакте");
				}
				else
				{
					// The callback's flag is not read; IsLogined is checked again instead, and
					// without an account nothing is posted or reported.
					VKOAuth2.Instance.Login(Context, (bool s) => {
						if (VKOAuth2.Instance.IsLogined(Context))
						{
							VKOAuth2.Instance.PostOnWall(ShareTextTextView.Text + addText, string.Empty, string.Empty, string.Empty, appLink, Context);
							
							// отправить данные на сервер о публикации
							RemoteBusinessService.SocialNetworkName socNetName = RemoteBusinessService.SocialNetworkName.VK;
							RemoteBusinessService.SocialNetworkShareType shareType = RemoteBusinessService.SocialNetworkShareType.Application;
							
							RemoteBusinessService.SocialNetworkShare(socNetName, shareType);
							okAlert("ВКонтакте");
						}
					});
				}
			};
		}
		/// <summary>
		/// Builds and shows the thank-you alert; the message text does not use the network name
		/// passed in.
		/// </summary>
		private void okAlert(string socNetName) {

			var alert = new AlertDialog.Builder(Context);
			alert.SetTitle("Спасибо!");
			alert.SetMessage("Спасибо, что поделились информацией с друзьями! Ваш Norvale");
			alert.SetPositiveButton ("OK", delegate(object s, DialogClickEventArgs e) {
				// The builder is disposed and the lock released from the OK button's handler.
				alert.Dispose();
				if (Synchronizer.ModalDialogsLock.IsWriteLockHeld)
					Synchronizer.ModalDialogsLock.ExitWriteLock();
			});
			// The lock is taken before Show, with no time limit, and released in the OK handler, or when back
			// or a tap outside cancels the dialog, and only if it is held.
			Synchronizer.ModalDialogsLock.TryEnterWriteLock(Timeout.Infinite);
			alert.Show().CancelEvent += delegate {
				if (Synchronizer.ModalDialogsLock.IsWriteLockHeld)
					Synchronizer.ModalDialogsLock.ExitWriteLock();
			};
		}

		/// <summary>
		/// Инициализация для фейсбук.
		/// </summary>
		protected void SetupFacebook()
		{
			// Same flow as VK: post, then report the share; no alert is shown on this path.
			FacebookButton.Click += (object sender, EventArgs e) => {
				string appLink = Constants.GetStringConstant("share_link");
				string addText = ClientService.GeneratePromoCode(); /// Необходимо для бонусов за публикации для друзей.
				
				if (FacebookOAuth2.Instance.IsLogined(Context))
				{
					FacebookOAuth2.Instance.PostOnWall(ShareTextTextView.Text + addText, string.Empty, string.Empty, string.Empty, appLink, Context);
					
					// отправить данные на сервер о публикации
					RemoteBusinessService.SocialNetworkName socNetName = RemoteBusinessService.SocialNetworkName.Facebook;
					RemoteBusinessService.SocialNetworkShareType shareType = RemoteBusinessService.SocialNetworkShareType.Application;
					
					RemoteBusinessService.SocialNetworkShare(socNetName, shareType);
				}
				else
				{
					// As with VK, the login callback's flag is ignored and IsLogined decides
					// whether to post.
					FacebookOAuth2.Instance.Login(Context, (bool s) => {
						if (FacebookOAuth2.Instance.IsLogined(Context))
						{
							FacebookOAuth2.Instance.PostOnWall(ShareTextTextView.Text + addText, string.Empty, string.Empty, string.Empty, appLink, Context);
							
							// отправить данные на сервер о публикации
							RemoteBusinessService.SocialNetworkName socNetName = RemoteBusinessService.SocialNetworkName.Facebook;
							RemoteBusinessService.SocialNetworkShareType shareType = RemoteBusinessService.SocialNetworkShareType.Application;
							
							RemoteBusinessService.SocialNetworkShare(socNetName, shareType);
						}
					});
				}
			};
		}
	}
}
