// Stand-in of an Android device: reads the app's manifest, creates its Application, starts the
// launcher activity and runs the UI thread, taking a person's commands from standard input and
// printing what the screen shows. Usage:
//   Device.exe --server http://127.0.0.1:PORT --data FOLDER [--mode DEVELOPMENT|PRODUCTION|UPLOAD_CONTENT_MODE] [--network off]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Device
{
	public static class Program
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		static bool running = true;

		public static int Main (string[] args)
		{
			Dictionary<string, string> options = new Dictionary<string, string> ();
			for (int i = 0; i + 1 < args.Length; i += 2) {
				options [args [i].TrimStart ('-')] = args [i + 1];
			}
			if (!options.ContainsKey ("server") || !options.ContainsKey ("data")) {
				Console.Error.WriteLine ("usage: Device.exe --server http://127.0.0.1:PORT --data FOLDER [--mode MODE]");
				return 2;
			}
			string data = Path.GetFullPath (options ["data"]);
			Directory.CreateDirectory (data);
			if (Environment.GetFolderPath (Environment.SpecialFolder.Personal) != data) {
				// Mono reads the home folder once at start, so the app's process starts with it.
				System.Diagnostics.ProcessStartInfo phone = new System.Diagnostics.ProcessStartInfo (
					System.Diagnostics.Process.GetCurrentProcess ().MainModule.FileName,
					"\"" + Assembly.GetEntryAssembly ().Location + "\" " + string.Join (" ", args.Select (a => "\"" + a + "\""))) { UseShellExecute = false };
				phone.EnvironmentVariables ["HOME"] = data;
				phone.EnvironmentVariables ["XDG_DATA_HOME"] = data;
				System.Diagnostics.Process process = System.Diagnostics.Process.Start (phone);
				process.WaitForExit ();
				return process.ExitCode;
			}
			Console.OutputEncoding = Encoding.UTF8;
			Console.InputEncoding = Encoding.UTF8;

			Platform.AppFolder = AppDomain.CurrentDomain.BaseDirectory;
			Platform.DataFolder = data;
			Platform.AppAssembly = Assembly.LoadFrom (Path.Combine (Platform.AppFolder, "Evlelor.Android.dll"));
			Platform.AndroidId = DeviceId (data);
			XElement manifest = XDocument.Load (Path.Combine (Platform.AppFolder, "Properties", "AndroidManifest.xml")).Root;
			Platform.PackageName = (string)manifest.Attribute ("package");
			Platform.VersionCode = (int)manifest.Attribute (android + "versionCode");
			Platform.VersionName = (string)manifest.Attribute (android + "versionName");
			Platform.Receivers.AddRange (Platform.AppAssembly.GetTypes ().Where (t => t.GetCustomAttribute<BroadcastReceiverAttribute> () != null));
			Platform.ExternalService = ExternalService;

			Platform.NetworkConnected = !options.ContainsKey ("network") || options ["network"] == "on";
			Evlelor.App.Configuration.MAIN_LINK = options ["server"];
			if (options.ContainsKey ("mode")) {
				Evlelor.App.Configuration.CONFIGURATION_MODE = (Evlelor.App.ConfigurationMode)Enum.Parse (typeof (Evlelor.App.ConfigurationMode), options ["mode"]);
			}

			Platform.BecomeUiThread ();
			string applicationName = (string)manifest.Element ("application").Attribute (android + "name");
			Application application = (Application)Activator.CreateInstance (Platform.AppAssembly.GetType (applicationName, true), true);
			application.OnCreate ();
			Type launcher = Platform.AppAssembly.GetTypes ().First (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
			Platform.Launch (launcher, new Intent (Intent.ActionMain));

			new Thread (() => {
				string line;
				while ((line = Console.In.ReadLine ()) != null) {
					string command = line;
					ManualResetEvent done = new ManualResetEvent (false);
					Platform.Post (() => { Run (command); done.Set (); });
					done.WaitOne ();
				}
				Platform.Post (() => running = false);
			}) { IsBackground = true }.Start ();

			// The run ends when quit arrives, when input closes, or when no activity is current;
			// on Android the app's process can keep running after its last activity finishes.
			while (running && Platform.CurrentActivity != null) {
				Platform.RunPending (50);
			}
			Console.WriteLine ("exit");
			Console.Out.Flush ();
			Environment.Exit (0);
			return 0;
		}

		/// <summary>
		/// The Android id of this device: made once and kept in the data folder.
		/// </summary>
		static string DeviceId (string data)
		{
			string file = Path.Combine (data, "android_id");
			if (!File.Exists (file)) {
				File.WriteAllText (file, Guid.NewGuid ().ToString ("N").Substring (0, 16));
			}
			return File.ReadAllText (file).Trim ();
		}

		/// <summary>
		/// Google's services: a GCM REGISTER gets a REGISTRATION broadcast with a new id.
		/// </summary>
		static void ExternalService (Intent intent)
		{
			// In this stub a REGISTER is answered at once with a made-up id and no server is
			// asked; with Google's services, the registration id comes back later from their
			// servers and can instead come back as an error.
			if (intent.Package == "com.google.android.gsf" && intent.Action == "com.google.android.c2dm.intent.REGISTER") {
				Intent registration = new Intent ("com.google.android.c2dm.intent.REGISTRATION");
				registration.PutExtra ("registration_id", "gcm-" + Guid.NewGuid ().ToString ("N"));
				Platform.SendBroadcast (Application.Current, registration);
			} else {
				// Any other intent for an outside app starts nothing here; it is only recorded and
				// then printed by the next screen command.
				lock (Platform.ExternalIntents) {
					Platform.ExternalIntents.Add (intent);
				}
			}
		}

		/// <summary>
		/// Lets the app's queued and background work run for a while.
		/// </summary>
		static void Settle (int milliseconds)
		{
			DateTime until = DateTime.Now.AddMilliseconds (milliseconds);
			while (DateTime.Now < until) {
				Platform.RunPending (Math.Max (1, (int)(until - DateTime.Now).TotalMilliseconds));
			}
		}

		static void Run (string line)
		{
			string[] words = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				return;
			}
			Console.WriteLine ("> " + line.Trim ());
			try {
				Execute (words, line.Trim ());
			} catch (Exception e) {
				Console.WriteLine ("error: " + e);
			}
			Settle (200);
			Draw ();
			Console.Out.Flush ();
		}

		static void Execute (string[] words, string line)
		{
			Activity activity = Platform.CurrentActivity;
			switch (words [0]) {
			case "screen":
				Screen ();
				break;
			case "tap":
				Tap (words [1], words.Length > 2 ? int.Parse (words [2]) : 0);
				break;
			case "touch":
				View touched = Find (words [1], 0);
				touched.DispatchTouchEvent (new MotionEvent (MotionEventActions.Down));
				touched.DispatchTouchEvent (new MotionEvent (MotionEventActions.Up));
				break;
			case "type":
				if (Find (words [1], 0) is RatingBar rating) {
					rating.Rating = float.Parse (words [2], System.Globalization.CultureInfo.InvariantCulture);
					break;
				}
				EditText edit = (EditText)Find (words [1], 0);
				foreach (char c in line.Substring (line.IndexOf (words [1], 5) + words [1].Length + 1)) {
					edit.Text = edit.Text + c;
				}
				Console.WriteLine (words [1] + " = " + edit.Text);
				break;
			case "clear":
				((EditText)Find (words [1], 0)).Text = "";
				break;
			case "back":
				Dialog open;
				lock (Platform.Dialogs) {
					open = Platform.Dialogs.LastOrDefault ();
				}
				if (open != null) {
					if (open.Cancelable) {
						open.Cancel ();
					}
				} else if (activity != null && !activity.OnKeyDown (Keycode.Back, new KeyEvent (KeyEventActions.Down, Keycode.Back))) {
					activity.OnBackPressed ();
				}
				break;
			case "menu":
				activity.OnKeyDown (Keycode.Menu, new KeyEvent (KeyEventActions.Down, Keycode.Menu));
				break;
			case "dialog":
				AlertDialog dialog;
				lock (Platform.Dialogs) {
					dialog = Platform.Dialogs.OfType<AlertDialog> ().LastOrDefault (d => !(d is ProgressDialog));
				}
				if (dialog == null) {
					Console.WriteLine ("no dialog");
				} else if (words [1] == "choose") {
					dialog.Choose (int.Parse (words [2]));
				} else {
					dialog.Press (words [1]);
				}
				break;
			case "login":
				if (Xamarin.Auth.OAuth2Authenticator.Current == null) {
					Console.WriteLine ("no login screen");
				} else {
					Xamarin.Auth.OAuth2Authenticator.Current.Finish (words [1] == "ok");
				}
				break;
			case "push":
				Intent push = new Intent ("com.google.android.c2dm.intent.RECEIVE");
				foreach (string pair in words.Skip (1)) {
					int eq = pair.IndexOf ('=');
					push.PutExtra (pair.Substring (0, eq), Uri.UnescapeDataString (pair.Substring (eq + 1)));
				}
				Platform.SendBroadcast (Application.Current, push);
				break;
			case "boot":
				Platform.SendBroadcast (Application.Current, new Intent (Intent.ActionBootCompleted));
				break;
			case "location":
				Platform.Location.SetLocation (double.Parse (words [1], System.Globalization.CultureInfo.InvariantCulture), double.Parse (words [2], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "network":
				Platform.NetworkConnected = words [1] == "on";
				break;
			case "notification":
				Notification last;
				// A tapped notification is always removed here; Android removes a notification on
				// tap only when it was built to cancel itself.
				lock (Platform.Notifications) {
					last = Platform.Notifications.LastOrDefault ();
					Platform.Notifications.Remove (last);
				}
				if (last == null) {
					Console.WriteLine ("no notification");
				} else {
					last.ContentIntent.Send ();
				}
				break;
			case "pause":
				Platform.Pause ();
				break;
			case "resume":
				Platform.Resume ();
				break;
			case "wait":
				Settle (int.Parse (words [1]));
				break;
			case "quit":
				running = false;
				break;
			default:
				Console.WriteLine ("unknown command " + words [0]);
				break;
			}
		}

		static IEnumerable<View> Tree (View view)
		{
			yield return view;
			if (view is ViewGroup group) {
				foreach (View child in group.Children.ToList ()) {
					foreach (View v in Tree (child)) {
						yield return v;
					}
				}
			}
		}

		static IEnumerable<View> Roots ()
		{
			List<View> roots = new List<View> ();
			lock (Platform.Dialogs) {
				roots.AddRange (Platform.Dialogs.Select (d => d.ContentView).Where (v => v != null).Reverse ());
			}
			if (Platform.CurrentActivity?.ContentView != null) {
				roots.Add (Platform.CurrentActivity.ContentView);
			}
			return roots;
		}

		/// <summary>
		/// An open dialog is modal: only its own views can be reached.
		/// </summary>
		static View Find (string id, int index)
		{
			int value = Platform.ResourceId ("Id", id);
			IEnumerable<View> roots = Roots ();
			bool dialogOpen;
			lock (Platform.Dialogs) {
				dialogOpen = Platform.Dialogs.Count > 0;
			}
			if (dialogOpen) {
				roots = roots.Take (roots.Count () - (Platform.CurrentActivity?.ContentView != null ? 1 : 0));
			}
			View view = roots.SelectMany (Tree).Where (v => v.Id == value && Visible (v)).Skip (index).FirstOrDefault ();
			if (view == null) {
				throw new ArgumentException ("no view " + id + (index > 0 ? " " + index : "") + (dialogOpen ? " (a dialog is open)" : ""));
			}
			return view;
		}

		static bool Visible (View view)
		{
			for (View v = view; v != null; v = v.Parent as View) {
				if (v.Visibility != ViewStates.Visible) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Clicks the view, or its nearest ancestor that takes clicks; a row of a list is tapped as an item.
		/// A button takes the tap even with no handler, as on Android.
		/// </summary>
		static void Tap (string id, int index)
		{
			View view = Find (id, index);
			for (View v = view; v != null; v = v.Parent as View) {
				if (v.PerformClick () || v is Button) {
					return;
				}
				if (v.Parent is ListView list) {
					list.PerformItemClick (v, list.PositionOf (v), 0);
					return;
				}
			}
			Console.WriteLine ("nothing takes the tap");
		}

		static void Draw ()
		{
			Android.Graphics.Canvas canvas = new Android.Graphics.Canvas ();
			foreach (View view in Roots ().SelectMany (Tree).Where (Visible).ToList ()) {
				view.Draw (canvas);
			}
		}

		static void Screen ()
		{
			Activity activity = Platform.CurrentActivity;
			Console.WriteLine ("activity " + activity?.GetType ().FullName);
			if (activity is Xamarin.Auth.LoginActivity login) {
				Console.WriteLine ("  login screen: " + login.Title);
			}
			if (activity?.ContentView != null) {
				Print (activity.ContentView, 1);
			}
			lock (Platform.Dialogs) {
				foreach (Dialog dialog in Platform.Dialogs) {
					Console.WriteLine ((dialog is ProgressDialog ? "progress " : "dialog ") + Quote (dialog.Title) + " " + Quote (dialog.Message));
					if (dialog is AlertDialog alert) {
						foreach (string which in new[] { "ok", "cancel", "neutral" }) {
							if (alert.ButtonText (which) != null) {
								Console.WriteLine ("  [" + which + "] " + alert.ButtonText (which));
							}
						}
						for (int i = 0; alert.Items != null && i < alert.Items.Length; i++) {
							Console.WriteLine ("  (" + i + ")" + (i == alert.CheckedItem ? "* " : " ") + alert.Items [i]);
						}
					}
					if (dialog.ContentView != null) {
						Print (dialog.ContentView, 1);
					}
				}
			}
			lock (Platform.Notifications) {
				foreach (Notification n in Platform.Notifications) {
					Console.WriteLine ("notification " + Quote (n.Title) + " " + Quote (n.Text));
				}
			}
			lock (Platform.ExternalIntents) {
				foreach (Intent intent in Platform.ExternalIntents) {
					Console.WriteLine ("started " + intent);
				}
				Platform.ExternalIntents.Clear ();
			}
		}

		static string Quote (string text)
		{
			return text == null ? "" : "\"" + text.Replace ("\n", "\\n") + "\"";
		}

		static void Print (View view, int depth)
		{
			if (!Visible (view)) {
				return;
			}
			StringBuilder line = new StringBuilder (new string (' ', depth * 2) + view.GetType ().Name);
			string id = view.Id > 0 ? Platform.ResourceName ("Id", view.Id) : null;
			if (id != null) {
				line.Append (" #" + id);
			}
			if (view is TextView text && text.Text != "") {
				line.Append (" " + Quote (text.Text));
			}
			if (view is ImageView image && image.Image != null) {
				line.Append (" [" + image.Image + "]");
			}
			if (view is Android.Webkit.WebView web) {
				line.Append (web.Url != null ? " url=" + web.Url : " html=" + Quote (web.Data));
			}
			if (view.LayoutParameters is ViewGroup.MarginLayoutParams margins && margins.LeftMargin != 0) {
				line.Append (" left=" + margins.LeftMargin);
			}
			if (view.BackgroundResource != 0) {
				line.Append (" background=" + Platform.ResourceName ("Drawable", view.BackgroundResource));
			}
			if (!view.Enabled) {
				line.Append (" disabled");
			}
			Console.WriteLine (line);
			if (view is ViewGroup group) {
				foreach (View child in group.Children.ToList ()) {
					Print (child, depth + 1);
				}
			}
		}
	}
}
