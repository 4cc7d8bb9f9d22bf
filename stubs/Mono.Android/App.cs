// Stand-in of Android.App and of the platform's runtime: the UI thread's queue, the activity
// stack, dialogs, notifications, services and broadcasts, all as plain objects in this process.
// The device program (stubs/Device) drives it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
	/// <summary>
	/// What the platform holds for the one running app.
	/// </summary>
	public static class Platform
	{
		public static string DataFolder = Path.GetTempPath ();
		public static string AppFolder = AppDomain.CurrentDomain.BaseDirectory;
		public static string PackageName = "app";
		public static int VersionCode = 1;
		public static string VersionName = "1.0";
		public static int ScreenWidth = 640;
		public static int ScreenHeight = 1136;
		public static string AndroidId = "0000000000000000";
		public static bool NetworkConnected = true;
		public static Assembly AppAssembly;

		public static readonly List<Activity> Activities = new List<Activity> ();
		public static readonly List<Dialog> Dialogs = new List<Dialog> ();
		public static readonly List<Notification> Notifications = new List<Notification> ();
		public static readonly List<Intent> ExternalIntents = new List<Intent> ();
		public static readonly List<Type> Receivers = new List<Type> ();
		/// <summary>
		/// Called for a started service that the app does not hold (e.g. GCM's registration).
		/// </summary>
		public static Action<Intent> ExternalService;

		static readonly BlockingCollection<System.Action> queue = new BlockingCollection<System.Action> ();
		static Thread uiThread;

		public static Activity CurrentActivity { get { lock (Activities) { return Activities.LastOrDefault (); } } }
		public static Android.Content.Res.AssetManager Assets { get { return new Android.Content.Res.AssetManager (Path.Combine (AppFolder, "Assets")); } }
		public static readonly Android.Content.Res.Resources Resources = new Android.Content.Res.Resources ();
		public static readonly Android.Locations.LocationManager Location = new Android.Locations.LocationManager ();

		/// <summary>
		/// Makes the calling thread the UI thread, with a SynchronizationContext that posts to it.
		/// </summary>
		public static void BecomeUiThread ()
		{
			uiThread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext (new UiContext ());
		}

		public static bool IsUiThread { get { return Thread.CurrentThread == uiThread; } }

		public static void Post (System.Action action) { queue.Add (action); }

		public static void RunOnUi (System.Action action)
		{
			if (IsUiThread) {
				action ();
			} else {
				Post (action);
			}
		}

		/// <summary>
		/// Runs what is queued for the UI thread, waiting up to timeout for the first item; false
		/// when nothing came.
		/// </summary>
		public static bool RunPending (int timeoutMilliseconds)
		{
			System.Action action;
			if (!queue.TryTake (out action, timeoutMilliseconds)) {
				return false;
			}
			action ();
			while (queue.TryTake (out action)) {
				action ();
			}
			return true;
		}

		class UiContext : SynchronizationContext
		{
			public override void Post (SendOrPostCallback d, object state) { Platform.Post (() => d (state)); }
			public override void Send (SendOrPostCallback d, object state) { RunOnUi (() => d (state)); }
		}

		public static object GetService (Context context, string name)
		{
			switch (name) {
			case Context.LayoutInflaterService: return new LayoutInflater (context);
			case Context.LocationService: return Location;
			case Context.ConnectivityService: return new Android.Net.ConnectivityManager ();
			case Context.NotificationService: return new NotificationManager ();
			case Context.InputMethodService: return new Android.Views.InputMethods.InputMethodManager ();
			}
			return null;
		}

		public static void StartActivity (Context context, Intent intent)
		{
			if (intent.Component != null && typeof (Activity).IsAssignableFrom (intent.Component)) {
				RunOnUi (() => Launch (intent.Component, intent));
			} else {
				lock (ExternalIntents) {
					ExternalIntents.Add (intent);
				}
			}
		}

		/// <summary>
		/// Creates the activity and takes it through OnCreate and OnResume, pausing the one before.
		/// </summary>
		public static Activity Launch (Type type, Intent intent)
		{
			Activity previous = CurrentActivity;
			Activity activity = (Activity)Activator.CreateInstance (type);
			activity.Intent = intent ?? new Intent ();
			if (previous != null) {
				previous.PerformPause ();
			}
			lock (Activities) {
				Activities.Add (activity);
			}
			// OnCreate always gets a null bundle here, and there is no OnStart step, whereas
			// Android calls OnStart between OnCreate and OnResume.
			activity.PerformCreate (null);
			if (!activity.IsFinishing) {
				activity.PerformResume ();
			}
			return activity;
		}

		public static void Pause () { CurrentActivity?.PerformPause (); }
		public static void Resume () { CurrentActivity?.PerformResume (); }

		/// <summary>
		/// The finishing activity gets no OnPause, OnStop or OnDestroy here; it is only dropped
		/// from the stack before the next one resumes. Android takes a finishing activity through
		/// all three.
		/// </summary>
		internal static void Finished (Activity activity)
		{
			bool wasCurrent = activity == CurrentActivity;
			lock (Activities) {
				Activities.Remove (activity);
			}
			Activity next = CurrentActivity;
			if (wasCurrent && next != null) {
				next.PerformResume ();
			}
		}

		public static void StartService (Context context, Intent intent)
		{
			if (intent.Component != null && typeof (Service).IsAssignableFrom (intent.Component)) {
				Service service = (Service)Activator.CreateInstance (intent.Component);
				// Each start builds a new service instance and runs it on a background thread.
				// Android reuses a running service, calls OnCreate only once, and calls OnCreate
				// and OnStartCommand on the main thread.
				new Thread (() => service.PerformStart (intent)) { IsBackground = true }.Start ();
			} else if (ExternalService != null) {
				ExternalService (intent);
			} else {
				lock (ExternalIntents) {
					ExternalIntents.Add (intent);
				}
			}
		}

		/// <summary>
		/// Delivers to each receiver whose IntentFilter attribute names the action, on the UI thread.
		/// </summary>
		public static void SendBroadcast (Context context, Intent intent)
		{
			foreach (Type type in Receivers) {
				if (type.GetCustomAttributes<IntentFilterAttribute> ().Any (f => f.Actions.Contains (intent.Action))) {
					BroadcastReceiver receiver = (BroadcastReceiver)Activator.CreateInstance (type);
					// RunOnUi calls the receiver at once when the sender is already on the UI
					// thread, so SendBroadcast can return after OnReceive has run. Android's
					// sendBroadcast always delivers later.
					RunOnUi (() => receiver.OnReceive (Application.Current ?? context, intent));
				}
			}
		}

		static Type resourceClass;

		/// <summary>
		/// The app's Resource class, named by its ResourceDesignerAttribute.
		/// </summary>
		public static Type ResourceClass {
			get {
				if (resourceClass == null) {
					var designer = AppAssembly.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute> ();
					resourceClass = AppAssembly.GetType (designer.FullName, true);
				}
				return resourceClass;
			}
		}

		/// <summary>
		/// The name of a resource id within one kind (Layout, Id, Drawable, String ...), or null.
		/// </summary>
		public static string ResourceName (string kind, int id)
		{
			Type nested = ResourceClass.GetNestedType (kind);
			FieldInfo field = nested == null ? null : nested.GetFields ().FirstOrDefault (f => f.IsLiteral && (int)f.GetRawConstantValue () == id);
			return field == null ? null : field.Name;
		}

		public static int ResourceId (string kind, string name)
		{
			Type nested = ResourceClass.GetNestedType (kind);
			FieldInfo field = nested == null ? null : nested.GetField (name);
			if (field == null) {
				throw new Android.Content.Res.Resources.NotFoundException (kind + " " + name);
			}
			return (int)field.GetRawConstantValue ();
		}

		/// <summary>
		/// Checks that the drawable exists in the app's Resources/drawable folder, as Android would.
		/// </summary>
		public static string DrawableFile (int id)
		{
			string name = ResourceName ("Drawable", id);
			string folder = Path.Combine (AppFolder, "Resources", "drawable");
			string file = name == null ? null : Directory.GetFiles (folder, name + ".*").FirstOrDefault ();
			if (file == null) {
				throw new Android.Content.Res.Resources.NotFoundException ("Drawable " + id);
			}
			return Path.GetFileName (file);
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public bool HardwareAccelerated { get; set; }
		public bool NoHistory { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class ServiceAttribute : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public class BroadcastReceiverAttribute : Attribute
	{
		public string Permission { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
	}

	public class Application : ContextWrapper
	{
		public static Application Current { get; private set; }
		public Application () { Current = this; }
		public virtual void OnCreate () { }
	}

	public class Activity : ContextWrapper
	{
		View content;
		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }
		public IWindowManager WindowManager { get { return new WindowManager (); } }
		public LayoutInflater LayoutInflater { get { return new LayoutInflater (this); } }
		public View ContentView { get { return content; } }

		internal void PerformCreate (Bundle bundle) { OnCreate (bundle); }
		internal void PerformResume () { OnResume (); }
		internal void PerformPause () { OnPause (); }

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		public virtual bool OnCreateOptionsMenu (IMenu menu) { return true; }
		public virtual bool OnOptionsItemSelected (IMenuItem item) { return false; }

		public virtual void OnBackPressed () { Finish (); }

		public virtual bool OnKeyDown (Keycode keyCode, KeyEvent e)
		{
			if (keyCode == Keycode.Back) {
				OnBackPressed ();
				return true;
			}
			return false;
		}

		public virtual void SetContentView (View view)
		{
			content = view;
			if (view.LayoutParameters == null) {
				view.LayoutParameters = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			}
		}

		public virtual void SetContentView (int layoutResId) { SetContentView (LayoutInflater.Inflate (layoutResId, null)); }

		public T FindViewById<T> (int id) where T : View { return content == null ? null : content.FindViewById<T> (id); }
		public View FindViewById (int id) { return content == null ? null : content.FindViewById (id); }

		public void RunOnUiThread (System.Action action) { Platform.RunOnUi (action); }

		public virtual void Finish ()
		{
			if (IsFinishing) {
				return;
			}
			IsFinishing = true;
			Platform.Finished (this);
		}

		public void AddContentView (View view, ViewGroup.LayoutParams layoutParams)
		{
			if (content is ViewGroup group) {
				group.AddView (view, layoutParams);
			} else {
				FrameLayoutRoot root = new FrameLayoutRoot (this);
				if (content != null) {
					root.AddView (content);
				}
				root.AddView (view, layoutParams);
				SetContentView (root);
			}
		}

		class FrameLayoutRoot : Android.Widget.FrameLayout { public FrameLayoutRoot (Context context) : base (context) { } }

		/// <summary>
		/// Empty here: no transition animation is applied, unlike Android.
		/// </summary>
		public void OverridePendingTransition (int enterAnim, int exitAnim) { }

	}

	public enum Result { Canceled = 0, Ok = -1 }

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		public Dialog () { }
		public Dialog (Context context) { }
		public string Title { get; protected set; }
		public string Message { get; protected set; }

		public virtual void Show ()
		{
			Platform.RunOnUi (() => {
				lock (Platform.Dialogs) {
					Platform.Dialogs.Remove (this);
					Platform.Dialogs.Add (this);
				}
			});
		}

		public virtual void Hide () { Dismiss (); }

		public virtual void Dismiss ()
		{
			lock (Platform.Dialogs) {
				Platform.Dialogs.Remove (this);
			}
		}

		/// <summary>
		/// What back or a tap outside does to a cancelable dialog: CancelEvent, then it closes.
		/// </summary>
		public void Cancel () { CancelEvent?.Invoke (this, EventArgs.Empty); Dismiss (); }
		public event EventHandler CancelEvent;
		public bool Cancelable { get; private set; } = true;
		public void SetTitle (string title) { Title = title; }
		public View ContentView { get; internal set; }
		public void SetContentView (int layoutResId) { ContentView = new LayoutInflater (Platform.CurrentActivity).Inflate (layoutResId, null); }
		public void SetContentView (View view) { ContentView = view; }
		public View FindViewById (int id) { return ContentView == null ? null : ContentView.FindViewById (id); }
		public T FindViewById<T> (int id) where T : View { return (T)FindViewById (id); }
		public void SetCancelable (bool cancelable) { Cancelable = cancelable; }
	}

	public class AlertDialog : Dialog
	{
		public string[] Items { get; private set; }
		public int CheckedItem { get; private set; }
		readonly Dictionary<string, EventHandler<DialogClickEventArgs>> buttons = new Dictionary<string, EventHandler<DialogClickEventArgs>> ();
		readonly Dictionary<string, string> buttonTexts = new Dictionary<string, string> ();
		EventHandler<DialogClickEventArgs> itemClicked;

		public AlertDialog (Context context) : base (context) { }

		public void SetMessage (string message) { Message = message; }
		public string ButtonText (string which) { string text; return buttonTexts.TryGetValue (which, out text) ? text : null; }

		/// <summary>
		/// Presses "ok" (positive), "cancel" (negative) or "neutral"; the dialog closes first.
		/// </summary>
		public void Press (string which)
		{
			EventHandler<DialogClickEventArgs> handler;
			Dismiss ();
			if (buttons.TryGetValue (which, out handler) && handler != null) {
				handler (this, new DialogClickEventArgs (which == "ok" ? -1 : which == "cancel" ? -2 : -3));
			}
		}

		public void Choose (int index)
		{
			CheckedItem = index;
			if (itemClicked != null) {
				itemClicked (this, new DialogClickEventArgs (index));
			}
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;
			public Builder (Context context) { dialog = new AlertDialog (context); }
			public Builder SetTitle (string title) { dialog.Title = title; return this; }
			public Builder SetMessage (string message) { dialog.Message = message; return this; }
			Builder Button (string which, string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.buttons [which] = handler;
				dialog.buttonTexts [which] = text;
				return this;
			}
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { return Button ("ok", text, handler); }
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) { return Button ("cancel", text, handler); }
			public Builder SetSingleChoiceItems (string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Items = items;
				dialog.CheckedItem = checkedItem;
				dialog.itemClicked = handler;
				return this;
			}
			public AlertDialog Create () { return dialog; }
			public AlertDialog Show () { dialog.Show (); return dialog; }
			public Builder SetView (View view) { dialog.ContentView = view; return this; }
		}
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog (Context context) : base (context) { }
	}

	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 134217728, OneShot = 1073741824, CancelCurrent = 268435456 }

	public class PendingIntent : Java.Lang.Object
	{
		public Intent Intent { get; private set; }
		/// <summary>
		/// requestCode and flags are ignored here, and each call gives a new object. In Android
		/// they decide whether an existing pending intent is matched, updated or replaced.
		/// </summary>
		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return new PendingIntent { Intent = intent }; }
		/// <summary>
		/// Send still starts the intent from GetBroadcast as an activity, where Android would
		/// broadcast it.
		/// </summary>
		public static PendingIntent GetBroadcast (Context context, int requestCode, Intent intent, PendingIntentFlags flags) { return new PendingIntent { Intent = intent }; }
		/// <summary>
		/// Sends what it wraps: starts the activity for an activity intent.
		/// </summary>
		public void Send () { Platform.StartActivity (Application.Current, Intent); }
	}

	[Flags]
	public enum NotificationFlags { AutoCancel = 16 }
	[Flags]
	public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }

	public class Notification : Java.Lang.Object
	{

		public PendingIntent ContentIntent { get; set; }
		public NotificationFlags Flags { get; set; }
		public NotificationDefaults Defaults { get; set; }
		public string Title, Text;
		public int Id;
	}

	public class NotificationManager : Java.Lang.Object
	{
		public void Notify (int id, Notification notification)
		{
			// Each call adds an entry, so a repeated id leaves both entries in the list. Android
			// replaces the notification already shown under the same id.
			notification.Id = id;
			lock (Platform.Notifications) {
				Platform.Notifications.Add (notification);
			}
		}
	}

	public abstract class Service : ContextWrapper
	{
		public virtual void OnCreate () { }
		public virtual void OnDestroy () { }
		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) { return StartCommandResult.NotSticky; }
		public abstract IBinder OnBind (Intent intent);
		internal virtual void PerformStart (Intent intent)
		{
			OnCreate ();
			// startId is always 1 here, while Android gives each start of a service a new number.
			OnStartCommand (intent, 0, 1);
		}
	}

	public abstract class IntentService : Service
	{
		public IntentService () { }
		public IntentService (string name) { }
		protected abstract void OnHandleIntent (Intent intent);
		public override IBinder OnBind (Intent intent) { return null; }
		internal override void PerformStart (Intent intent)
		{
			OnCreate ();
			OnStartCommand (intent, 0, 1);
			OnHandleIntent (intent);
			OnDestroy ();
		}
	}

	public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }
	[Flags]
	public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
}

namespace Android.Content.Res
{
	public partial class Resources
	{
		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException (string message) : base (message) { }
		}
	}
}
