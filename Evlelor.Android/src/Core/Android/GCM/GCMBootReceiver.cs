/*
 * Passes the boot-completed broadcast to EvlelorIntentetService.RunIntentInService, which takes a
 * wake lock and starts the service, and ignores every other intent.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Evlelor.Core.Android.Service;

namespace Evlelor.Core.Android.GCM {
	[BroadcastReceiver]
	[IntentFilter (new string[] {"android.intent.action.BOOT_COMPLETED"})]
	public class GCMBootReceiver : BroadcastReceiver {
		const string TAG = "PushHandlerBroadcastReceiver";
		
		public GCMBootReceiver ()
		{
		}
		
		public override void OnReceive (Context context, Intent intent) {
			if (intent == null || intent.Action != Intent.ActionBootCompleted) {
				return;
			}
			EvlelorIntentetService.RunIntentInService (context, intent);

      SetResult (Result.Ok, null, null);
		}
	}
}
