// Stand-in of Android.Graphics: bitmaps are arrays of ARGB pixels, a canvas draws nothing,
// typefaces and paths are names and numbers.
using System;
using System.IO;

namespace Android.Graphics
{
	/// <summary>
	/// Imitates Android graphics types in managed code: a bitmap holds an int per pixel, decoding
	/// reads only a PNG header's size and leaves the pixels blank, and canvas and path calls are
	/// only counted or dropped.
	/// </summary>
	public struct Color
	{
		readonly int argb;
		public Color (int argb) { this.argb = argb; }
		public static Color Transparent { get { return new Color (0); } }
		public static implicit operator int (Color color) { return color.argb; }
	}

	public class Typeface : Java.Lang.Object
	{
		public string Name { get; private set; }
		public static Typeface CreateFromAsset (Android.Content.Res.AssetManager assets, string path)
		{
			assets.Open (path).Dispose ();
			return new Typeface { Name = path };
		}
	}

	public class Bitmap : Java.Lang.Object
	{
		public enum Config { Argb8888 = 5 }

		readonly int[] pixels;
		Bitmap (int width, int height) { Width = width; Height = height; pixels = new int[width * height]; }
		public int Width { get; }
		public int Height { get; }
		public static Bitmap CreateBitmap (int width, int height, Config config) { return new Bitmap (width, height); }
		public int GetPixel (int x, int y) { return pixels [y * Width + x]; }
		public void SetPixel (int x, int y, int color) { pixels [y * Width + x] = color; }
	}

	/// <summary>
	/// Reads the size of PNG files and gives a blank bitmap of that size; null for other data.
	/// </summary>
	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public Bitmap.Config InPreferredConfig { get; set; }
		}


		public static Bitmap DecodeFile (string path)
		{
			return File.Exists (path) ? DecodeByteArray (File.ReadAllBytes (path), 0, (int)new FileInfo (path).Length) : null;
		}

		public static Bitmap DecodeResource (Android.Content.Res.Resources resources, int id, Options options)
		{
			// Whatever the resource, a 1x1 bitmap comes back, unlike Android, which decodes the
			// drawable's image.
			Android.App.Platform.DrawableFile (id);
			return Bitmap.CreateBitmap (1, 1, Bitmap.Config.Argb8888);
		}

		public static Bitmap DecodeByteArray (byte[] data, int offset, int length)
		{
			// Unlike Android, which decodes PNG, JPEG and other formats, anything not marked PNG
			// gives null, and only the header's width and height are read.
			if (length < 24 || data [offset + 1] != 'P' || data [offset + 2] != 'N' || data [offset + 3] != 'G') {
				return null;
			}
			int width = (data [offset + 16] << 24) | (data [offset + 17] << 16) | (data [offset + 18] << 8) | data [offset + 19];
			int height = (data [offset + 20] << 24) | (data [offset + 21] << 16) | (data [offset + 22] << 8) | data [offset + 23];
			return Bitmap.CreateBitmap (width, height, Bitmap.Config.Argb8888);
		}
	}

	public class Paint : Java.Lang.Object
	{
		public enum Style { Fill = 0, Stroke = 1 }
		public Paint () { }
		public Color Color { get; set; }
		public float TextSize { get; set; }
		public Typeface Typeface { get; set; }
		public void SetStyle (Style style) { }
		public Typeface SetTypeface (Typeface typeface) { Typeface = typeface; return typeface; }
	}

	public class RectF : Java.Lang.Object
	{
		public RectF (float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public float Left, Top, Right, Bottom;
	}

	public class Rect : Java.Lang.Object
	{
		public Rect () { }
		public Rect (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left, Top, Right, Bottom;
		public int Width () { return Right - Left; }
		public int Height () { return Bottom - Top; }
	}

	public class Path : Java.Lang.Object
	{
		public enum Direction { Cw = 0, Ccw = 1 }
		public void AddRoundRect (RectF rect, float rx, float ry, Direction dir) { }
	}

	/// <summary>
	/// Draws nothing; it counts what it was asked to draw.
	/// </summary>
	public class Canvas : Java.Lang.Object
	{
		public Canvas () { }
		public Canvas (Bitmap bitmap) { }
		public int Operations { get; private set; }
		public bool ClipPath (Path path) { Operations++; return true; }
		public void Save () { }
		public void Restore () { }
		public void Translate (float dx, float dy) { Operations++; }
		public void Rotate (float degrees) { Operations++; }
		public void DrawText (string text, float x, float y, Paint paint) { Operations++; }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public Drawable () { }
		public string Name { get; protected set; }
		public override string ToString () { return "drawable " + Name; }
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable (Bitmap bitmap) { Bitmap = bitmap; Name = "bitmap"; }
		public BitmapDrawable (Android.Content.Res.Resources resources, Bitmap bitmap) : this (bitmap) { }
		public Bitmap Bitmap { get; }
		public override string ToString () { return "bitmap " + Bitmap.Width + "x" + Bitmap.Height; }
	}

}

namespace Android.Graphics.Drawables.Shapes
{
	public class Shape : Java.Lang.Object { }
}
