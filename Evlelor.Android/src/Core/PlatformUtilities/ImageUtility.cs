using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Evlelor.Core.PlatformUtilities
{
	/// <summary>
	/// Pictures: drawables in full colour, server URLs sized for a view, cached files.
	/// </summary>
	public static class ImageUtility
	{
		public static Drawable FormatARGB8888 (int drawable)
		{
			BitmapFactory.Options options = new BitmapFactory.Options ();
			options.InPreferredConfig = Bitmap.Config.Argb8888;
			return new BitmapDrawable (PlatformUtility.context.Resources, BitmapFactory.DecodeResource (PlatformUtility.context.Resources, drawable, options));
		}

		/// <summary>
		/// The server's address of the picture at path, scaled to the view's width.
		/// </summary>
		public static string PictureURLForView (string path, View view)
		{
			return string.Format (CoreImageUtility.PICTURE_URL_PATTERN, Uri.EscapeDataString (path), view.Width);
		}

		/// <summary>
		/// Null when the file is missing or is no picture.
		/// </summary>
		public static Bitmap DecodeImageFile (string file, View view)
		{
			if (!System.IO.File.Exists (file)) {
				return null;
			}
			return BitmapFactory.DecodeFile (file);
		}
	}
}
