/*
 * Receives GCM broadcasts for messages, registration results and retries, accepting them only from
 * senders that hold the c2dm SEND permission. It passes each intent unchanged to
 * EvlelorIntentetService.RunIntentInService and then reports Result.Ok back to the broadcast.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.OS;
using Android.Graphics;
using Evlelor.Core.Android.Service;
namespace Evlelor.Core.Android.GCM
{
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new string[] { "@PACKAGE_NAME@" })]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new string[] { "@PACKAGE_NAME@" })]
    [IntentFilter(new string[] { "com.google.android.gcm.intent.RETRY" }, Categories = new string[] { "@PACKAGE_NAME@" })]
    public class GCMBroadcastReceiver : BroadcastReceiver
    {
        private const string TAG = "PushHandlerBroadcastReceiver";

        public GCMBroadcastReceiver()
        {
        }

		public override void OnReceive(Context context, Intent intent)
		{
			EvlelorIntentetService.RunIntentInService (context, intent);
			// Sets an OK result code with no data or extras for the ordered broadcast.
			this.SetResult(Result.Ok, null, null);
        }
    }
}
