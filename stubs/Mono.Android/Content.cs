// Stand-in of Android.Content, Android.Content.PM and Android.Content.Res: contexts, intents,
// broadcast receivers, shared preferences kept as files in the data folder, assets read from
// the app's Assets folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768 }

	public class Context : Java.Lang.Object
	{
		public const string LayoutInflaterService = "layout_inflater";
		public const string LocationService = "location";
		public const string ConnectivityService = "connectivity";
		public const string NotificationService = "notification";
		public const string InputMethodService = "input_method";

		public virtual object GetSystemService (string name) { return Android.App.Platform.GetService (this, name); }
		public virtual Android.Content.Res.AssetManager Assets { get { return Android.App.Platform.Assets; } }
		public virtual Android.Content.Res.Resources Resources { get { return Android.App.Platform.Resources; } }
		public virtual Context ApplicationContext { get { return Android.App.Application.Current ?? this; } }
		public virtual Context BaseContext { get { return this; } }
		public virtual string PackageName { get { return Android.App.Platform.PackageName; } }
		public virtual Android.Content.PM.PackageManager PackageManager { get { return new Android.Content.PM.PackageManager (); } }
		public virtual ContentResolver ContentResolver { get { return new ContentResolver (); } }
		public virtual void StartActivity (Intent intent) { Android.App.Platform.StartActivity (this, intent); }
		public virtual void StartService (Intent intent) { Android.App.Platform.StartService (this, intent); }
		public virtual void SendBroadcast (Intent intent) { Android.App.Platform.SendBroadcast (this, intent); }
		public virtual ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode) { return SharedPreferences.Get (name); }
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper () { }
		/// <summary>
		/// The base context is dropped here, and BaseContext returns the wrapper itself, unlike
		/// Android, which returns the wrapped context.
		/// </summary>
		public ContextWrapper (Context baseContext) { }
	}

	public class ContentResolver { }

	public interface IDialogInterface { void Dismiss (); void Cancel (); }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionCall = "android.intent.action.CALL";
		public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
		public const string ActionMain = "android.intent.action.MAIN";

		public Intent () { Extras = new Android.OS.Bundle (); }
		public Intent (string action) : this () { Action = action; }
		public Intent (string action, Android.Net.Uri uri) : this (action) { Data = uri; }
		public Intent (Context context, Type type) : this () { Component = type; }

		public string Action { get; set; }
		public Type Component { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Package { get; private set; }
		public Android.OS.Bundle Extras { get; private set; }

		public Intent SetPackage (string package) { Package = package; return this; }
		public Intent SetClass (Context context, Type type) { Component = type; return this; }
		public Intent PutExtra (string key, string value) { Extras.PutString (key, value); return this; }
		public Intent PutExtra (string key, Java.Lang.Object value) { Extras.Put (key, value); return this; }

		public override string ToString ()
		{
			return "Intent " + (Action ?? Component?.FullName) + (Data != null ? " " + Data : "") +
				string.Concat (Extras.KeySet ().Select (k => " " + k + "=" + Extras.Get (k)));
		}
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive (Context context, Intent intent);
		public Android.App.Result ResultCode { get; private set; }
		/// <summary>
		/// data and extras are dropped here; Android keeps them as the broadcast's result.
		/// </summary>
		public void SetResult (Android.App.Result code, string data, Android.OS.Bundle extras) { ResultCode = code; }
	}

	public interface ISharedPreferences
	{
		bool GetBoolean (string key, bool defValue);
		int GetInt (string key, int defValue);
		string GetString (string key, string defValue);
		bool Contains (string key);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		ISharedPreferencesEditor PutInt (string key, int value);
		ISharedPreferencesEditor PutString (string key, string value);
		ISharedPreferencesEditor Remove (string key);
		bool Commit ();
	}

	/// <summary>
	/// One file of "key\ttype\tvalue" lines under the data folder's shared_prefs, per name.
	/// </summary>
	class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
	{
		static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences> ();
		readonly string file;
		readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		SharedPreferences (string name)
		{
			file = Path.Combine (Android.App.Platform.DataFolder, "shared_prefs", name + ".txt");
			if (System.IO.File.Exists (file)) {
				foreach (string line in System.IO.File.ReadAllLines (file)) {
					int tab = line.IndexOf ('\t');
					values [Unescape (line.Substring (0, tab))] = Unescape (line.Substring (tab + 1));
				}
			}
		}

		public static SharedPreferences Get (string name)
		{
			lock (open) {
				string key = Path.Combine (Android.App.Platform.DataFolder, name);
				if (!open.ContainsKey (key)) {
					open [key] = new SharedPreferences (name);
				}
				return open [key];
			}
		}

		static string Escape (string s) { return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n"); }
		static string Unescape (string s) { return s.Replace ("\\n", "\n").Replace ("\\t", "\t").Replace ("\\\\", "\\"); }

		string Read (string key) { lock (values) { string v; return values.TryGetValue (key, out v) ? v : null; } }
		/// <summary>
		/// Any stored value other than "True" reads as false here, where Android throws
		/// ClassCastException for a key stored with another type.
		/// </summary>
		public bool GetBoolean (string key, bool defValue) { string v = Read (key); return v == null ? defValue : v == "True"; }
		public int GetInt (string key, int defValue) { string v = Read (key); return v == null ? defValue : int.Parse (v); }
		public string GetString (string key, string defValue) { return Read (key) ?? defValue; }
		public bool Contains (string key) { return Read (key) != null; }
		/// <summary>
		/// Edit returns the preferences themselves, so puts and removes are visible to readers
		/// before Commit. Android's editor holds changes until commit or apply.
		/// </summary>
		public ISharedPreferencesEditor Edit () { return this; }
		ISharedPreferencesEditor Put (string key, string value) { lock (values) { values [key] = value; } return this; }
		public ISharedPreferencesEditor PutBoolean (string key, bool value) { return Put (key, value.ToString ()); }
		public ISharedPreferencesEditor PutInt (string key, int value) { return Put (key, value.ToString ()); }
		public ISharedPreferencesEditor PutString (string key, string value) { return value == null ? Remove (key) : Put (key, value); }
		public ISharedPreferencesEditor Remove (string key) { lock (values) { values.Remove (key); } return this; }
		public bool Commit ()
		{
			lock (values) {
				Directory.CreateDirectory (Path.GetDirectoryName (file));
				System.IO.File.WriteAllLines (file, values.Select (p => Escape (p.Key) + "\t" + Escape (p.Value)));
			}
			return true;
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

	public class PackageInfo : Java.Lang.Object
	{
		public int VersionCode { get; set; }
		public string VersionName { get; set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		public PackageInfo GetPackageInfo (string packageName, int flags)
		{
			// The package name is ignored, so an unknown package gives no NameNotFoundException,
			// unlike Android.
			return new PackageInfo { VersionCode = Android.App.Platform.VersionCode, VersionName = Android.App.Platform.VersionName };
		}
	}
}

namespace Android.Content.Res
{
	public class AssetManager : Java.Lang.Object
	{
		readonly string root;
		public AssetManager (string root) { this.root = root; }
		public string[] List (string path)
		{
			string dir = Path.Combine (root, path);
			return Directory.Exists (dir) ? Directory.GetFileSystemEntries (dir).Select (Path.GetFileName).OrderBy (n => n).ToArray () : new string[0];
		}
		public Stream Open (string fileName)
		{
			string file = Path.Combine (root, fileName);
			if (!System.IO.File.Exists (file)) {
				throw new Java.IO.IOException (fileName);
			}
			return System.IO.File.OpenRead (file);
		}
		public string RootFolder { get { return root; } }
	}

	public class DisplayMetrics
	{
		/// <summary>
		/// Density is fixed at 1 here; Android reports the screen's density.
		/// </summary>
		public float Density { get; set; } = 1f;
	}

	public partial class Resources : Java.Lang.Object
	{
		public DisplayMetrics DisplayMetrics { get { return new DisplayMetrics (); } }
	}
}
