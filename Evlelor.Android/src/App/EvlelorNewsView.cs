/*
 * Builds the news screens: NewsListView, one shared list filled by a NewsListAdapter from
 * NewsController.GetList(100), and NewsDetailsView, built for a single News item. The details view
 * fills title, subject, date and weekday fields. Each tap on its text panel slides the panel and
 * swaps the text between the subject and the full body. Its ВКонтакте and Facebook buttons open a
 * share dialog. After a successful post it reports the share through RemoteBusinessService and
 * shows a thank-you alert, which holds ModalDialogsLock's write lock until the alert is closed.
 */
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;
using static Evlelor.Core.Synchronizer;
using Evlelor.Core.Android;

namespace Evlelor.App
{
	public class NewsListView : FrameLayout
	{
		/// <summary>
		/// Created on the first read of Instance and kept in a static field, so the list and its
		/// data-update subscription are built only once.
		/// </summary>
		static NewsListView instance;

		ListView listView;
		System.Collections.Generic.List<News> itemList;

		public NewsListView(Context context) : base(context)
		{
			Initialize();
		}

		public NewsListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public NewsListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		/// <summary>
		/// The first read builds the view on PlatformUtility.context, and every later read returns
		/// that same object.
		/// </summary>
		public static NewsListView Instance {
			get {
				if (instance == null) {
					instance = new NewsListView (PlatformUtility.context);
				}
				return instance;
			}
		}

		void Initialize()
		{
			var inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			var view = inflater.Inflate(Resource.Layout.EvlelorNewsView, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			listView=view.FindViewById<ListView>(Resource.Id.itemsListView);
			var adapter = new NewsListAdapter(Context);
			itemList = NewsController.GetList (100);
			adapter.SetObjectList(itemList);
			listView.Adapter=adapter;
			// This anonymous handler is never unsubscribed, so every data update refetches the
			// list. Reassigning Adapter makes the ListView rebuild its rows from the new list.
			EventsHandler.OnDataUpdateFinished += delegate {
				itemList = NewsController.GetList (100);
				adapter.SetObjectList (itemList);
				listView.Adapter = adapter;
			};
			this.AddView(view);
		}
	}

	class NewsDetailsView : RelativeLayout
	{
		News news;

		GestureDetector gestureDetector;
		/// <summary>
		/// True while the panel is expanded and showing news.Body. It flips only when a slide
		/// animation ends.
		/// </summary>
		bool isShowedFullDetails;
		/// <summary>
		/// Set for the duration of a slide, so touches that arrive mid-animation are ignored.
		/// </summary>
		bool isShowingFullDetails;
		CustomImageView newsImage;

		/// <summary>
		/// This is the constructor that sets news, and it must do so before Initialize, which reads
		/// news for every field and for the image URL.
		/// </summary>
		public NewsDetailsView(News news) : base(Evlelor.Core.PlatformUtilities.PlatformUtility.context)
		{
			this.news = news;
			Initialize();
		}

		public NewsDetailsView(Context context) : base(context)
		{
			Initialize();
		}

		public NewsDetailsView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public NewsDetailsView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		void Initialize()
		{
			var inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			var view = inflater.Inflate(Resource.Layout.NewsDetailsView, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			var titleTextView = view.FindViewById<TextView> (Resource.Id.nd_title);
			ScreenSizeUtility.UpdateRelativePosition (titleTextView);
			var newsText = view.FindViewById<TextView> (Resource.Id.nd_text);
			ScreenSizeUtility.UpdateRelativePosition (newsText);
			var dateTextView=view.FindViewById<TextView> (Resource.Id.nd_date);
			ScreenSizeUtility.UpdateRelativePosition (dateTextView);
			var dayOfWeekTextView=view.FindViewById<TextView> (Resource.Id.nd_dayOfWeek);
			ScreenSizeUtility.UpdateRelativePosition (dayOfWeekTextView);
			var backButton=view.FindViewById<Button> (Resource.Id.nd_back);
			ScreenSizeUtility.UpdateRelativePosition (backButton);
			var vkButton=view.FindViewById<Button> (Resource.Id.nd_vk);
			ScreenSizeUtility.UpdateRelativePosition (vkButton);
			var facebookButton=view.FindViewById<Button> (Resource.Id.nd_facebook);
			ScreenSizeUtility.UpdateRelativePosition (facebookButton);
			var newsDetails=view.FindViewById<RelativeLayout> (Resource.Id.nd_newsDetails);
			ScreenSizeUtility.UpdateRelativePosition (newsDetails);
				
			// The date and the weekday both come from news.Date, each formatted with its own
			// Configuration pattern.
			dateTextView.Text = news.Date.ToString (Configuration.DateFormat);
			dayOfWeekTextView.Text = news.Date.ToString (Configuration.DayFormat);

			titleTextView.Text=news.Name;
			newsText.Text=news.Subject;

			// The name passed here also chooses the dialog title and the OAuth branch inside
			// ShareInSocNet.
			vkButton.Click+=(sender, e) => {
				ShareInSocNet("ВКонтакте");
			};
			facebookButton.Click+=(sender, e) => {
				ShareInSocNet("Facebook");
			};
			// isShowingFullDetails blocks new touches while a slide is running, and only the lift
			// of a touch starts one, so a touch toggles the panel once.
			newsDetails.Touch += (sender, e) => {
				if(isShowingFullDetails || e.Event.Action != MotionEventActions.Up) return;
				isShowingFullDetails=true;
				// Collapsed (flag false) gives -300, a slide upward. Expanded gives 300, a slide
				// back down. The offset is scaled through ScreenSizeUtility.Get with the WIDTH
				// option.
				var size=isShowedFullDetails ? 300 : -300;
				var animation=new Android.Views.Animations.TranslateAnimation(0, 0, 0, ScreenSizeUtility.Get(size, ScreenSizeUtility.Orientatation.WIDTH));
				animation.AnimationStart+=(sender1, e1) => {

				};
				animation.AnimationEnd+=(sender2, e2) => {
					// A TranslateAnimation moves only the drawing, not the layout. Clearing it
					// before changing the margin keeps the panel from being offset twice.
					newsDetails.ClearAnimation();
					var layoutParams = (RelativeLayout.LayoutParams)newsDetails.LayoutParameters;
					// The new margin is read from the old flag. Expanding sets BottomMargin to 0,
					// and collapsing sets it back to the scaled -300, so the slid-to position
					// becomes the real layout position.
					layoutParams.BottomMargin = isShowedFullDetails ? ScreenSizeUtility.Get (-300, ScreenSizeUtility.Orientatation.WIDTH) : 0;
					newsDetails.LayoutParameters = layoutParams;
					// This also uses the old flag: expanding shows Body and collapsing shows
					// Subject. Only after that is the flag flipped and the busy guard cleared.
					newsText.Text=isShowedFullDetails?news.Subject:news.Body;
					isShowedFullDetails = !isShowedFullDetails;
					isShowingFullDetails=false;
				};
				animation.Duration=200;
				animation.Interpolator = new Android.Views.Animations.AccelerateInterpolator (0.8f);
				newsDetails.StartAnimation (animation);
			};
			// Assumes the view's Context is the MainActivity. With any other context, the cast
			// throws.
			backButton.Click+=(sender, e) => {
				((MainActivity)Context).BackToPreviousView();
			};
			newsImage = view.FindViewById<CustomImageView> (Resource.Id.nd_image);
			newsImage.ImageURL = this.news.PictureBackgroundURL;
			this.AddView(view);
		}

		/// <summary>
		/// Each time this layout draws, the image is switched to draw itself and invalidated, so it
		/// redraws along with the layout.
		/// </summary>
		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			newsImage.SetWillNotDraw (false);
			newsImage.Invalidate ();
		}


		/// <summary>
		/// Builds a dialog showing the news name, body and list picture. Any socNet other than
		/// "ВКонтакте" takes the Facebook branch.
		/// </summary>
		void ShareInSocNet(string socNet)
		{
			var appLink = Evlelor.Core.Constants.GetStringConstant("share_link");
            var dialogBuilder=new Android.App.AlertDialog.Builder(Context);
			// Declared before the button handlers so they can capture it. It is assigned by Create
			// before Show, and the handlers run only after Show, so it is set by the time they
			// call Cancel.
			Android.App.AlertDialog shareDialog=null;

			var inflater=Android.Views.LayoutInflater.From(Context);
			var dialogLayout=inflater.Inflate(Resource.Layout.ShareDialogTemplate, null);
            dialogBuilder.SetView(dialogLayout);

            var dialogTitle=dialogLayout.FindViewById<TextView>(Resource.Id.sdt_title);
			dialogTitle.Text=news.Name;
			var dialogText=dialogLayout.FindViewById<TextView>(Resource.Id.sdt_text);
			dialogText.Text=news.Body;
			var dialogImage=dialogLayout.FindViewById<CustomImageView>(Resource.Id.imageView1);
			dialogImage.ImageURL=news.PictureListURL;

			// Set dialog message
			if(socNet=="ВКонтакте")
			{
				dialogBuilder.SetTitle ("Поделиться "+socNet);
				dialogBuilder
					.SetPositiveButton ("Поделиться", delegate {
						// If already logged in, the post, the RemoteBusinessService share report
						// and the thank-you alert happen at once. Otherwise Login runs first.
						if(VKOAuth2.Instance.IsLogined(Context))
						{
							VKOAuth2.Instance.PostOnWall(news.Name, string.Empty, news.PictureListURL, news.Body, appLink, Context);
							RemoteBusinessService.SocialNetworkShare(RemoteBusinessService.SocialNetworkName.VK, RemoteBusinessService.SocialNetworkShareType.News, news.Id);
							okAlert(socNet);
						}
						else
						{
							// The callback repeats the post, report and alert only if the login
							// actually succeeded. On a failed login nothing is posted.
							VKOAuth2.Instance.Login (Context, s => {
								if (VKOAuth2.Instance.IsLogined (Context)) 
								{
									VKOAuth2.Instance.PostOnWall (news.Name, string.Empty, news.PictureListURL, news.Body, appLink, Context);
									RemoteBusinessService.SocialNetworkShare (RemoteBusinessService.SocialNetworkName.VK, RemoteBusinessService.SocialNetworkShareType.News, news.Id);
									okAlert(socNet);
								}
							});
						}
						// The share dialog is cancelled as soon as the post or the Login call
						// returns, whichever path was taken.
						shareDialog.Cancel ();
					})
					.SetNegativeButton ("Отмена", delegate {
						// Cancel the alert dialog
						shareDialog.Cancel ();
					});
			}
			else
			{
				// Same flow as the ВКонтакте branch, but through FacebookOAuth2 with the Facebook
				// network name, and with "в" added to the title.
				dialogBuilder.SetTitle ("Поделиться в "+socNet);
				dialogBuilder
					.SetPositiveButton ("Поделиться", delegate {
						if (FacebookOAuth2.Instance.IsLogined (Context)) {
							FacebookOAuth2.Instance.PostOnWall (news.Name, string.Empty, news.PictureListURL, news.Body, appLink, Context);
							RemoteBusinessService.SocialNetworkShare (RemoteBusinessService.SocialNetworkName.Facebook, RemoteBusinessService.SocialNetworkShareType.News, news.Id);
							okAlert (socNet);
						} else {
							FacebookOAuth2.Instance.Login (Context, s => {
								if (FacebookOAuth2.Instance.IsLogined (Context)) {
									FacebookOAuth2.Instance.PostOnWall (news.Name, string.Empty, news.PictureListURL, news.Body, appLink, Context);
									RemoteBusinessService.SocialNetworkShare (RemoteBusinessService.SocialNetworkName.Facebook, RemoteBusinessService.SocialNetworkShareType.News, news.Id);
									okAlert (socNet);
								}
							});
						}
						shareDialog.Cancel ();
					})
					.SetNegativeButton ("Отмена", delegate {
						// Cancel the alert dialog
						shareDialog.Cancel ();
					});
			}

			// Create alert dialog
			shareDialog = dialogBuilder.Create ();
			shareDialog.Show();
		}

		/// <summary>
		/// Thank-you alert. It takes the modal-dialogs write lock with an unlimited wait, and
		/// releases it when OK is pressed or the alert is cancelled.
		/// </summary>
		void okAlert(string socNetName)
		{
			// Create an alert builder
			var alert = new Android.App.AlertDialog.Builder(Context);
			alert.SetTitle("Спасибо!");
			alert.SetMessage("Спасибо, что поделились информацией с друзьями! Ваш Velmora");

			// handle the yes tick
			alert.SetPositiveButton("OK", (s, e) => {
				// Exits only when this thread holds the write lock, because ExitWriteLock throws
				// if it is not held.
				alert.Dispose();
				if(ModalDialogsLock.IsWriteLockHeld)
					ModalDialogsLock.ExitWriteLock();
			});

			// Timeout.Infinite waits indefinitely. If this thread already holds the lock, the call
			// may throw instead of waiting, depending on the lock's recursion policy.
			ModalDialogsLock.TryEnterWriteLock(Timeout.Infinite);
			// Show the alert
			alert.Show().CancelEvent += (s, e) => {
				if(ModalDialogsLock.IsWriteLockHeld)
					ModalDialogsLock.ExitWriteLock();
			};
		}
	}
}
