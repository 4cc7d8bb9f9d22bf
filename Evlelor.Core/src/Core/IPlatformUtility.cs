namespace Evlelor.Core
{
	/// <summary>
	/// What the core needs from the platform: stored defaults, the bundled database and the
	/// device. Each platform sets Instance at start.
	/// </summary>
	public abstract class IPlatformUtility
	{
		public static IPlatformUtility Instance { get; set; }

		public abstract bool GetDefaultBool (string key);
		public abstract void SaveDefaultBool (string key, bool value);
		public abstract int GetDefaultInteger (string key);
		public abstract void SaveDefaultInteger (string key, int value);
		/// <summary>
		/// Null when the key was never saved.
		/// </summary>
		public abstract string GetDefaultString (string key);
		public abstract void SaveDefaultString (string key, string value);
		/// <summary>
		/// Kept apart from the ordinary defaults, so it outlives them.
		/// </summary>
		public abstract string GetPermanentDefaultString (string key);
		public abstract void SavePermanentDefaultString (string key, string value);

		/// <summary>
		/// The running app's version; CurrentVersion is the one the database was built for.
		/// </summary>
		public abstract int AppVersion { get; }
		public abstract int CurrentVersion { get; set; }

		/// <summary>
		/// Puts the bundled database of that name where DBManager opens it; false when there is none.
		/// </summary>
		public abstract bool RestoreDB (string name);
		public abstract void SetSkipBackupAttribute (string path);

		public abstract string Platform { get; }
		public abstract string DeviceId { get; }
	}
}
