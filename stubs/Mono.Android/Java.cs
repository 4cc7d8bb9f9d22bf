// Stand-in of Xamarin.Android's Java bindings (Java.Lang, Java.IO, Java.Net) and Android.Runtime:
// plain .NET objects, no Java VM behind them.
using System;

namespace Android.Runtime
{
	/// <summary>
	/// Imitates the Java binding types as plain .NET classes: Java exceptions derive from
	/// System.Exception, files and streams wrap System.IO, and objects carry no Java handle.
	/// </summary>
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	/// <summary>
	/// Names the app's generated Resource class, so the platform finds ids by name.
	/// </summary>
	[AttributeUsage (AttributeTargets.Assembly)]
	public class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute (string fullName) { FullName = fullName; }
		public string FullName { get; }
		public bool IsApplication { get; set; }
	}

}

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public Object () { }
		public Object (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
		public IntPtr Handle { get { return IntPtr.Zero; } }
		public void Dispose () { Dispose (true); }
		protected virtual void Dispose (bool disposing) { }
	}

	public class Throwable : System.Exception
	{
		public Throwable () { }
		public Throwable (string message) : base (message) { }
	}

	public class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException () { }
		public RuntimeException (string message) : base (message) { }
	}

	public class UnsupportedOperationException : RuntimeException { }

}

namespace Java.IO
{
	public class IOException : Java.Lang.Exception
	{
		public IOException () { }
		public IOException (string message) : base (message) { }
	}

	public class File : Java.Lang.Object
	{
		public File (string path) { AbsolutePath = path; }
		public string AbsolutePath { get; }
		public bool Exists () { return System.IO.File.Exists (AbsolutePath) || System.IO.Directory.Exists (AbsolutePath); }
		public bool CreateNewFile ()
		{
			if (Exists ()) {
				return false;
			}
			System.IO.File.WriteAllBytes (AbsolutePath, new byte[0]);
			return true;
		}
	}

	public class FileOutputStream : Java.Lang.Object
	{
		readonly System.IO.FileStream stream;
		public FileOutputStream (File file) { stream = System.IO.File.Create (file.AbsolutePath); }
		public void Write (byte[] data) { stream.Write (data, 0, data.Length); }
		public void Close () { stream.Dispose (); }
	}
}

namespace Java.Net
{
	public class URLEncoder
	{
		/// <summary>
		/// The charset argument is ignored, and UTF-8 escaping is used for every call.
		/// </summary>
		public static string Encode (string value, string charset) { return Uri.EscapeDataString (value ?? "").Replace ("%20", "+"); }
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		/// <summary>
		/// Library resources would be renumbered here; the app has none.
		/// </summary>
		public static void UpdateIdValues () { }
	}
}
