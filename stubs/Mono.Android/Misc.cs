// Stand-in of Android.OS, Android.Text, Android.Locations, Android.Net, Android.Provider,
// Android.Support.V4.App and of Xamarin's ZXing build (BarcodeWriter rendering to an
// Android.Graphics.Bitmap); plain objects, with background work on threads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;

namespace Android.OS
{
	/// <summary>
	/// Imitates assorted Android services as plain objects: a bundle is a locked dictionary,
	/// AsyncTask runs its background step on a new thread between UI-thread callbacks, location,
	/// network and device id come from Platform, and the ZXing writer paints its bit matrix pixel
	/// by pixel.
	/// </summary>
	public interface IBinder { }

	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public void Put (string key, object value) { lock (values) { values [key] = value; } }
		public object Get (string key) { lock (values) { object v; return values.TryGetValue (key, out v) ? v : null; } }
		public void PutString (string key, string value) { Put (key, value); }
		public string GetString (string key) { return Get (key)?.ToString (); }
		public bool ContainsKey (string key) { lock (values) { return values.ContainsKey (key); } }
		public ICollection<string> KeySet () { lock (values) { return values.Keys.ToList (); } }
		public void PutAll (Bundle other) { foreach (string key in other.KeySet ()) { Put (key, other.Get (key)); } }
	}

	/// <summary>
	/// OnPreExecute and OnPostExecute on the UI thread, DoInBackground on another thread.
	/// </summary>
	public abstract class AsyncTask : Java.Lang.Object
	{
		protected virtual void OnPreExecute () { }
		protected abstract Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params);
		protected virtual void OnPostExecute (Java.Lang.Object result) { }

		public AsyncTask Execute (params Java.Lang.Object[] @params)
		{
			Platform.RunOnUi (() => {
				OnPreExecute ();
				new Thread (() => {
					Java.Lang.Object result = DoInBackground (@params);
					Platform.Post (() => OnPostExecute (result));
				}) { IsBackground = true }.Start ();
			});
			return this;
		}
	}

	public enum WakeLockFlags { Partial = 1, Full = 26 }

	public class PowerManager : Java.Lang.Object
	{
		public static PowerManager FromContext (Context context) { return new PowerManager (); }
		/// <summary>
		/// The lock does nothing here, while on Android an acquired wake lock keeps the device from
		/// sleeping.
		/// </summary>
		public WakeLock NewWakeLock (WakeLockFlags flags, string tag) { return new WakeLock (); }

		public class WakeLock : Java.Lang.Object
		{
			public void Acquire () { }
			public void Release () { }
		}
	}

}

namespace Android.Text
{
	[Flags]
	public enum InputTypes { ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, TextVariationPassword = 128 }

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs (string text) { Editable = text; }
		public string Editable { get; }
	}

	public class TextPaint : Android.Graphics.Paint
	{
		public int[] DrawableState { get; set; }
	}

	public class Layout : Java.Lang.Object
	{
		readonly string text;
		public Layout (string text) { this.text = text; }
		public void Draw (Android.Graphics.Canvas canvas) { canvas.DrawText (text, 0, 0, null); }
	}

}

namespace Android.Text.Method
{
	public interface IMovementMethod { }
	public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod { }
}

namespace Android.Text.Format
{
	public static class DateUtils { }
}

namespace Android.Locations
{
	public enum Accuracy { Fine = 1, Coarse = 2 }
	public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

	public class Criteria : Java.Lang.Object
	{
		public Accuracy Accuracy { get; set; }
	}

	public class Location : Java.Lang.Object
	{
		public Location (string provider) { Provider = provider; }
		public string Provider { get; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }

		/// <summary>
		/// Great-circle distance in metres on a sphere of the Earth's mean radius.
		/// </summary>
		public float DistanceTo (Location other)
		{
			double rad = Math.PI / 180, dLat = (other.Latitude - Latitude) * rad, dLon = (other.Longitude - Longitude) * rad;
			double a = Math.Sin (dLat / 2) * Math.Sin (dLat / 2) + Math.Cos (Latitude * rad) * Math.Cos (other.Latitude * rad) * Math.Sin (dLon / 2) * Math.Sin (dLon / 2);
			return (float)(6371000 * 2 * Math.Atan2 (Math.Sqrt (a), Math.Sqrt (1 - a)));
		}
	}

	public interface ILocationListener
	{
		void OnLocationChanged (Location location);
		void OnProviderDisabled (string provider);
		void OnProviderEnabled (string provider);
		void OnStatusChanged (string provider, Availability status, Android.OS.Bundle extras);
	}

	/// <summary>
	/// One provider, "network"; the device sets the position and the listeners hear of it on the UI thread.
	/// </summary>
	public class LocationManager : Java.Lang.Object
	{
		public const string NetworkProvider = "network";
		readonly List<ILocationListener> listeners = new List<ILocationListener> ();

		/// <summary>
		/// Always offers only the network provider, whatever the criteria or enabledOnly ask.
		/// </summary>
		public IList<string> GetProviders (Criteria criteria, bool enabledOnly) { return new List<string> { NetworkProvider }; }
		public void RequestLocationUpdates (string provider, long minTime, float minDistance, ILocationListener listener) { lock (listeners) { if (!listeners.Contains (listener)) { listeners.Add (listener); } } }
		public void RemoveUpdates (ILocationListener listener) { lock (listeners) { listeners.Remove (listener); } }

		public void SetLocation (double latitude, double longitude)
		{
			Location last = new Location (NetworkProvider) { Latitude = latitude, Longitude = longitude };
			List<ILocationListener> now;
			lock (listeners) { now = listeners.ToList (); }
			foreach (ILocationListener listener in now) {
				Platform.RunOnUi (() => listener.OnLocationChanged (last));
			}
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string value;
		Uri (string value) { this.value = value; }
		public static Uri Parse (string value) { return new Uri (value); }
		public override string ToString () { return value; }
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get; set; }
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo { get { return Platform.NetworkConnected ? new NetworkInfo { IsConnected = true } : null; } }
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public static class Secure
		{
			public const string AndroidId = "android_id";
			public static string GetString (ContentResolver resolver, string name) { return name == AndroidId ? Platform.AndroidId : null; }
		}
	}
}

namespace Java.Lang
{
	public class Class : Object
	{
		/// <summary>
		/// The type is ignored, and every call gives a new, empty class object.
		/// </summary>
		public static Class FromType (Type type) { return new Class (); }
	}
}

namespace Android.Support.V4.App
{
	public class TaskStackBuilder : Java.Lang.Object
	{
		readonly List<Intent> intents = new List<Intent> ();
		public static TaskStackBuilder Create (Context context) { return new TaskStackBuilder (); }
		public TaskStackBuilder AddParentStack (Java.Lang.Class type) { return this; }
		public TaskStackBuilder AddNextIntent (Intent intent) { intents.Add (intent); return this; }
		/// <summary>
		/// Only the last added intent is used, and AddParentStack adds nothing, unlike Android,
		/// which opens the whole stack of intents.
		/// </summary>
		public PendingIntent GetPendingIntent (int requestCode, int flags) { return PendingIntent.GetActivity (null, requestCode, intents.Last (), (PendingIntentFlags)flags); }
	}

	public class NotificationCompat
	{
		public class Builder : Java.Lang.Object
		{
			readonly Notification notification = new Notification ();
			public Builder (Context context) { }
			public Builder SetSmallIcon (int icon) { Platform.DrawableFile (icon); return this; }
			public Builder SetAutoCancel (bool autoCancel) { notification.Flags |= autoCancel ? NotificationFlags.AutoCancel : 0; return this; }
			public Builder SetContentTitle (string title) { notification.Title = title; return this; }
			public Builder SetContentText (string text) { notification.Text = text; return this; }
			public Builder SetContentIntent (PendingIntent intent) { notification.ContentIntent = intent; return this; }
			public Builder SetDefaults (int defaults) { notification.Defaults = (NotificationDefaults)defaults; return this; }
			public Notification Build () { return notification; }
		}
	}
}

namespace ZXing
{
	/// <summary>
	/// Renders ZXing.Net's bit matrix into a bitmap of black and white pixels.
	/// </summary>
	public class BarcodeWriter : BarcodeWriterGeneric
	{
		public new Android.Graphics.Bitmap Write (string contents)
		{
			ZXing.Common.BitMatrix matrix = Encode (contents);
			Android.Graphics.Bitmap bitmap = Android.Graphics.Bitmap.CreateBitmap (matrix.Width, matrix.Height, Android.Graphics.Bitmap.Config.Argb8888);
			for (int y = 0; y < matrix.Height; y++) {
				for (int x = 0; x < matrix.Width; x++) {
					bitmap.SetPixel (x, y, matrix [x, y] ? unchecked((int)0xFF000000) : -1);
				}
			}
			return bitmap;
		}
	}
}

namespace Android.Views
{
	public class GestureDetector : Java.Lang.Object { }
}

namespace Android.Media
{
	public class AudioManager : Java.Lang.Object { }
}

namespace Android.Hardware
{
	public class SensorManager : Java.Lang.Object { }
}

namespace Android
{
	/// <summary>
	/// The platform's own resources that the app names.
	/// </summary>
	public static class Resource
	{
		public static class Animation
		{
			public const int FadeIn = 17432576;
			public const int FadeOut = 17432577;
		}
	}
}
