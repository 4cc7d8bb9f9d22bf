/*
 * Handles push intents. RunIntentInService takes a shared partial wake lock and restarts the
 * intent in this service. OnHandleIntent then sends registration intents to the device-token
 * update and message intents to HandleMessage, and releases the wake lock afterwards. A message
 * updates client data or opens a screen according to its mact extra, notifies OnNotification
 * subscribers, and posts a system notification that opens SplashScreen.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;
using System.Collections.Specialized;
using Android.Util;
using Android.Widget;
using Android.Support.V4.App;
using Evlelor.Core;
using Evlelor.App;
using Action = System.Action;
using Evlelor.Core.PlatformUtilities;
namespace Evlelor.Core.Android.Service
{
	[Service] // Must use the service tag
	public class EvlelorIntentetService : IntentService
	{
		/// <summary>
		/// Created once under LOCK and shared by every start. Each Acquire in RunIntentInService is
		/// paired with the Release in OnHandleIntent.
		/// </summary>
		static PowerManager.WakeLock sWakeLock;
		static object LOCK = new object();		

		public EvlelorIntentetService() { }
		
		public static event EventHandler<NotificationEventArgs> OnNotification;
		
		public static void RunIntentInService (Context context, Intent intent) {
			lock (LOCK) {
				if (sWakeLock == null) {
					// This is called from BroadcastReceiver, there is no init.
					var pm = PowerManager.FromContext (context);
					sWakeLock = pm.NewWakeLock (WakeLockFlags.Partial, "My WakeLock Tag");
				}
			}
			// Android wake locks are reference-counted by default, so each queued intent keeps the
			// device awake until its own handling ends.
			sWakeLock.Acquire ();

			// Redirects the received intent to this service and keeps its action and extras, which
			// OnHandleIntent reads.
			intent.SetClass (context, typeof(EvlelorIntentetService));
			context.StartService (intent);
		}

		/// <summary>
		/// A boot intent matches neither action, so it only releases the wake lock. The finally
		/// block also releases it when handling throws.
		/// </summary>
		protected override void OnHandleIntent (Intent intent)
		{
			try {
				string action = intent.Action;
				
				if (action.Equals ("com.google.android.c2dm.intent.REGISTRATION")) {
					HandleRegistration (intent);
				} else if (action.Equals ("com.google.android.c2dm.intent.RECEIVE")) {
					HandleMessage (intent);
				}
			} finally {
				lock (LOCK) {
					if (sWakeLock != null) {
						sWakeLock.Release ();
					}
				}
			}		
		}
		
		private void HandleMessage (Intent intent)
		{	
			// With no activity (the app is not on screen) only the notification is posted.
			(PlatformUtility.context as Activity)?.RunOnUiThread( () => {
				HandleAdditionalData (intent);
			});
			
			// Subscribers get the same title and text that the notification shows.
			if(OnNotification != null) {
			  NotificationEventArgs e = new NotificationEventArgs();
			  e.ContentTitle = intent.Extras.GetString("contentTitle");
			  e.ContentText = intent.Extras.GetString("contentText");
			  OnNotification(this , e);
			}
			
			Intent notificationIntent = new Intent(this, typeof(SplashScreen));
      global::Android.Support.V4.App.TaskStackBuilder stackBuilder = global::Android.Support.V4.App.TaskStackBuilder.Create(this);
      stackBuilder.AddParentStack(Java.Lang.Class.FromType(typeof(SplashScreen)));
      stackBuilder.AddNextIntent(notificationIntent);
      // Request code 0 with UpdateCurrent makes every notification reuse one pending intent.
      PendingIntent resultPendingIntent = stackBuilder.GetPendingIntent(0, (int)PendingIntentFlags.UpdateCurrent);
      NotificationCompat.Builder builder = new NotificationCompat.Builder(this)
      	.SetSmallIcon(Evlelor.App.Resource.Drawable.GCM_icon)
        .SetAutoCancel(true)
        .SetContentTitle(intent.Extras.GetString("contentTitle"))
        .SetContentText(intent.Extras.GetString("contentText"))
        .SetContentIntent(resultPendingIntent)
        .SetDefaults((int) NotificationDefaults.All);

      NotificationManager notificationManager = (NotificationManager) GetSystemService(Context.NotificationService);
      // The constant id means each new message replaces the previous notification instead of
      // adding another.
      notificationManager.Notify(123533, builder.Build());
			foreach (var key in intent.Extras.KeySet ()) {
				Console.WriteLine (key);
				Console.WriteLine (intent.Extras.GetString (key));
			}
		}
		
		private void HandleRegistration (Intent intent)
		{
			RemoteBusinessService.UpdateAndroidDeviceToken ( intent.Extras.GetString ("registration_id") );
		}
		
		/// <summary>
		/// Opens a rating dialog over the current context. The button sends the rating truncated to
		/// an integer (3.5 becomes 3) with idObject and then closes the dialog, while Back closes
		/// it without sending.
		/// </summary>
		void showGradeDialog(int idObject) {
			global::Android.App.Dialog rankDialog = new global::Android.App.Dialog(PlatformUtility.context);
      rankDialog.SetContentView(Evlelor.App.Resource.Layout.RankingDialog);
      rankDialog.SetCancelable(true);        
                
      RatingBar ratingBar = (RatingBar)rankDialog.FindViewById(Evlelor.App.Resource.Id.dialog_ratingbar);
      
      TextView text = (TextView)rankDialog.FindViewById(Evlelor.App.Resource.Id.rank_dialog_text1);
      text.Text = "Оцените обслуживание";
      
      Button updateButton = (Button)rankDialog.FindViewById(Evlelor.App.Resource.Id.rank_dialog_button);
      updateButton.Click += delegate
      {      	
      	int rating = (int)ratingBar.Rating;
      	RemoteBusinessService.ClientResponse(idObject, rating);
      	rankDialog.Dismiss();      		
      };
      rankDialog.Show(); 
			
		}
		
		/// <summary>
		/// Applies the message's extras: first the balance if it parses, then one action chosen by
		/// mact. id and count stay 0 when missing or unparsable, and the use_action, response and
		/// show_ branches do nothing when id is 0.
		/// </summary>
		private void HandleAdditionalData ( Intent intent )
		{
			if ( intent.Extras.ContainsKey ("balance") ) {
				string balance = (intent.Extras.GetString ("balance") ).ToString ();
				int parsedBalance = 0;
				if ( int.TryParse (balance, out parsedBalance) ) {
						ClientService.ClientBalance = parsedBalance;
				}
			}
			string points = GetStringFromAPS (intent, "points");			
			string message = GetStringFromAPS (intent, "contentText");
      int id = 0;
      int count = 0;
      if ( intent.Extras.ContainsKey ("id") ) {        
        string dataFromIntent = intent.Extras.GetString ("id");
        int.TryParse (dataFromIntent, out id);
      }
			if ( intent.Extras.ContainsKey ("count") ) {        
        string dataFromIntent = intent.Extras.GetString ("count");
        int.TryParse (dataFromIntent, out count);
      }
			if ( intent.Extras.ContainsKey ("mact") ) {
				// An unrecognised mact value does nothing.
				string mact = GetStringFromAPS (intent, "mact");				
				if ( mact == "points") {
					MainActivity mactivity = PlatformUtility.context as MainActivity;          
					mactivity.SetAsWorkView ( new PointsView (points, message) );
				} else if ( mact == "use_action" ) {
					if ( id != 0 ) {
						ActionController.SetActionUsageCount (id, count);
					}
				} else if ( mact == "response" ) {
					if ( id != 0) {
						showGradeDialog(id);
					}					
				}
				
				else if ( mact == "client_update" ) {
					// Each client field is overwritten only when its extra is present, and id,
					// balance and status are also skipped when they are not integers.
					string number = GetStringFromAPS(intent, "number");
					if (number != null) {
						ClientService.ClientNumber = number;	
					}
					
					int? nullableId = GetIntegerFromAPS(intent, "id");
					if (nullableId.HasValue) {
						ClientService.ClientId = nullableId.Value;
					}
					
					string name = GetStringFromAPS(intent, "name");					
					if (name != null) {
						ClientService.ClientName = name;
					}										
					
					int? nullableBalance = GetIntegerFromAPS(intent, "balance");
					if (nullableBalance.HasValue) {
						ClientService.ClientBalance = nullableBalance.Value;
					}
					
					int? nullableStatus = GetIntegerFromAPS(intent, "status");
					if (nullableStatus.HasValue) {
						ClientService.ClientStatus = nullableStatus.Value;
					}
					
					string signature = GetStringFromAPS(intent, "signature");
					if (signature != null) {
						ClientService.Signature = signature;
					}					
				}
				else if ( mact == "show_action" ) {
           if ( id != 0 ) {
            Evlelor.Core.Action action = ActionController.GetAction (id);
            if ( action != null ) {
              ActionDetailsView view = new ActionDetailsView ( action );
							MainActivity mactivity = PlatformUtility.context as MainActivity;
							mactivity.SetAsWorkView (view);
            }
           }
        } 
				else if ( mact == "show_present" ) {
           if ( id != 0 ) {
            Evlelor.Core.Present present = PresentController.GetPresent (id);
            if ( present != null ) {
              PresentDetailsView view = new PresentDetailsView ( present );
              MainActivity mactivity = PlatformUtility.context as MainActivity;
							mactivity.SetAsWorkView (view);
            }
           }
        }
				else if ( mact == "show_news" ) {
					 if ( id != 0 ) {
						Evlelor.Core.News news = Evlelor.Core.NewsController.GetNews (id);
						if ( news != null ) {
							NewsDetailsView view = new NewsDetailsView (news);
							MainActivity mactivity = PlatformUtility.context as MainActivity;
							mactivity.SetAsWorkView (view);
						}
					 }
				}
			}			
		}
		
		/// <summary>
		/// Returns null when the key is absent, so callers can tell an absent key from an empty
		/// value.
		/// </summary>
		protected static string GetStringFromAPS (Intent intent, string key)
		{
			string result = null;
			if ( intent.Extras.ContainsKey (key) ) {			
				result = intent.Extras.GetString(key);
			}
			return result;
		}

		/// <summary>
		/// Returns null when the key is absent or the value is not an int. For example, "42" gives
		/// 42, while "4x" is logged and gives null.
		/// </summary>
		protected static int? GetIntegerFromAPS (Intent intent, string key)
		{
			int? result = null;
			string tmpResult = GetStringFromAPS ( intent, key );
			if ( tmpResult != null ) {
				try {
					result = int.Parse ( tmpResult );
				} catch (System.Exception e) {
					Console.WriteLine (e);
				}
			}
			return result;
		}
	}
	
	/// <summary>
	/// Carries the contentTitle and contentText extras to OnNotification subscribers.
	/// </summary>
	public class NotificationEventArgs : EventArgs {
		public string ContentTitle { get; set; }
		public string ContentText { get; set; }
	}
}
