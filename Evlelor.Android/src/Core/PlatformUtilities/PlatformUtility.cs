using System;
using System.IO;
using Android.Content;
using Android.Locations;
using Android.Provider;

namespace Evlelor.Core.PlatformUtilities
{
	/// <summary>
	/// The core's platform on Android: defaults in shared preferences (the permanent ones under a
	/// name of their own), the bundled database from the assets.
	/// </summary>
	public class PlatformUtility : IPlatformUtility
	{
		/// <summary>
		/// The latest created activity; views and the UI thread are reached through it.
		/// </summary>
		public static Context context;

		private const string DEFAULTS = "defaults";
		private const string PERMANENT_DEFAULTS = "permanent_defaults";

		private static ISharedPreferences Defaults (string name)
		{
			return context.GetSharedPreferences (name, FileCreationMode.Private);
		}

		public override bool GetDefaultBool (string key)
		{
			return Defaults (DEFAULTS).GetBoolean (key, false);
		}

		public override void SaveDefaultBool (string key, bool value)
		{
			Defaults (DEFAULTS).Edit ().PutBoolean (key, value).Commit ();
		}

		public override int GetDefaultInteger (string key)
		{
			return Defaults (DEFAULTS).GetInt (key, 0);
		}

		public override void SaveDefaultInteger (string key, int value)
		{
			Defaults (DEFAULTS).Edit ().PutInt (key, value).Commit ();
		}

		public override string GetDefaultString (string key)
		{
			return Defaults (DEFAULTS).GetString (key, null);
		}

		public override void SaveDefaultString (string key, string value)
		{
			Defaults (DEFAULTS).Edit ().PutString (key, value).Commit ();
		}

		public override string GetPermanentDefaultString (string key)
		{
			return Defaults (PERMANENT_DEFAULTS).GetString (key, null);
		}

		public override void SavePermanentDefaultString (string key, string value)
		{
			Defaults (PERMANENT_DEFAULTS).Edit ().PutString (key, value).Commit ();
		}

		public override int AppVersion {
			get { return context.PackageManager.GetPackageInfo (context.PackageName, 0).VersionCode; }
		}

		public override int CurrentVersion {
			get { return GetDefaultInteger ("CurrentVersion"); }
			set { SaveDefaultInteger ("CurrentVersion", value); }
		}

		/// <summary>
		/// Copies the asset of that name to where DBManager opens it; false when the app bundles none.
		/// </summary>
		public override bool RestoreDB (string name)
		{
			if (Array.IndexOf (context.Assets.List (string.Empty), name) < 0) {
				return false;
			}
			string path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), name);
			using (Stream input = context.Assets.Open (name))
			using (FileStream output = File.Create (path)) {
				input.CopyTo (output);
			}
			return true;
		}

		/// <summary>
		/// Android backs up nothing of the app's files by itself, so there is nothing to mark.
		/// </summary>
		public override void SetSkipBackupAttribute (string path)
		{
		}

		public override string Platform {
			get { return "Android"; }
		}

		public override string DeviceId {
			get { return Settings.Secure.GetString (context.ContentResolver, Settings.Secure.AndroidId); }
		}

		/// <summary>
		/// Metres between the two; 99000 or more, shown as ∞, when either is unknown.
		/// </summary>
		public static double getLocationDistance (Location from, Location to)
		{
			if (from == null || to == null) {
				return 99000;
			}
			return from.DistanceTo (to);
		}
	}
}
