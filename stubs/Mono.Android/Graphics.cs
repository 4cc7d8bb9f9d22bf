// Stand-in of Android.Graphics: bitmaps are arrays of ARGB pixels, a canvas draws nothing,
// typefaces and paths are names and numbers.
using System;
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;
		public Color (int argb) { this.argb = argb; }
		public Color (int r, int g, int b) : this (unchecked((int)0xFF000000) | (r << 16) | (g << 8) | b) { }
		public Color (int r, int g, int b, int a) : this ((a << 24) | (r << 16) | (g << 8) | b) { }
		public int ToArgb () { return argb; }
		public static Color Black { get { return new Color (0, 0, 0); } }
		public static Color White { get { return new Color (255, 255, 255); } }
		public static Color Transparent { get { return new Color (0); } }
		public static Color Gray { get { return new Color (128, 128, 128); } }
		public static Color Red { get { return new Color (255, 0, 0); } }
		public static Color ParseColor (string color)
		{
			string hex = color.TrimStart ('#');
			int value = Convert.ToInt32 (hex, 16);
			return new Color (hex.Length == 6 ? unchecked((int)0xFF000000) | value : value);
		}
		public static implicit operator int (Color color) { return color.argb; }
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2 }

	public class Typeface : Java.Lang.Object
	{
		public string Name { get; private set; }
		public static Typeface CreateFromAsset (Android.Content.Res.AssetManager assets, string path)
		{
			assets.Open (path).Dispose ();
			return new Typeface { Name = path };
		}
		public static Typeface Create (string family, TypefaceStyle style) { return new Typeface { Name = family }; }
		public static Typeface Default { get { return new Typeface { Name = "default" }; } }
		public static Typeface DefaultBold { get { return new Typeface { Name = "default-bold" }; } }
	}

	public class Bitmap : Java.Lang.Object
	{
		public enum Config { Argb8888 = 5, Rgb565 = 3 }
		public enum CompressFormat { Png = 1, Jpeg = 0 }

		readonly int[] pixels;
		Bitmap (int width, int height) { Width = width; Height = height; pixels = new int[width * height]; }
		public int Width { get; }
		public int Height { get; }
		public bool IsRecycled { get; private set; }
		public static Bitmap CreateBitmap (int width, int height, Config config) { return new Bitmap (width, height); }
		public static Bitmap CreateScaledBitmap (Bitmap source, int width, int height, bool filter)
		{
			Bitmap scaled = new Bitmap (width, height);
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					scaled.pixels [y * width + x] = source.GetPixel (x * source.Width / width, y * source.Height / height);
				}
			}
			return scaled;
		}
		public int GetPixel (int x, int y) { return pixels [y * Width + x]; }
		public void SetPixel (int x, int y, int color) { pixels [y * Width + x] = color; }
		public void SetPixels (int[] source, int offset, int stride, int x, int y, int width, int height)
		{
			for (int row = 0; row < height; row++) {
				Array.Copy (source, offset + row * stride, pixels, (y + row) * Width + x, width);
			}
		}
		public void GetPixels (int[] target, int offset, int stride, int x, int y, int width, int height)
		{
			for (int row = 0; row < height; row++) {
				Array.Copy (pixels, (y + row) * Width + x, target, offset + row * stride, width);
			}
		}
		public void Recycle () { IsRecycled = true; }
		public bool Compress (CompressFormat format, int quality, Stream stream) { return true; }
	}

	/// <summary>
	/// Reads the size of PNG files and gives a blank bitmap of that size; null for other data.
	/// </summary>
	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; } = 1;
			public Bitmap.Config InPreferredConfig { get; set; }
			public bool InPurgeable { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		public static Bitmap DecodeFile (string path) { return DecodeFile (path, null); }

		public static Bitmap DecodeFile (string path, Options options)
		{
			return File.Exists (path) ? DecodeByteArray (File.ReadAllBytes (path), 0, (int)new FileInfo (path).Length, options) : null;
		}

		public static Bitmap DecodeResource (Android.Content.Res.Resources resources, int id)
		{
			Android.App.Platform.DrawableFile (id);
			return Bitmap.CreateBitmap (1, 1, Bitmap.Config.Argb8888);
		}

		public static Bitmap DecodeStream (Stream stream)
		{
			MemoryStream memory = new MemoryStream ();
			stream.CopyTo (memory);
			return DecodeByteArray (memory.ToArray (), 0, (int)memory.Length, null);
		}

		public static Bitmap DecodeByteArray (byte[] data, int offset, int length, Options options = null)
		{
			if (length < 24 || data [offset + 1] != 'P' || data [offset + 2] != 'N' || data [offset + 3] != 'G') {
				return null;
			}
			int width = (data [offset + 16] << 24) | (data [offset + 17] << 16) | (data [offset + 18] << 8) | data [offset + 19];
			int height = (data [offset + 20] << 24) | (data [offset + 21] << 16) | (data [offset + 22] << 8) | data [offset + 23];
			if (options != null) {
				options.OutWidth = width;
				options.OutHeight = height;
				if (options.InJustDecodeBounds) {
					return null;
				}
				width = Math.Max (1, width / Math.Max (1, options.InSampleSize));
				height = Math.Max (1, height / Math.Max (1, options.InSampleSize));
			}
			return Bitmap.CreateBitmap (width, height, Bitmap.Config.Argb8888);
		}
	}

	public class Paint : Java.Lang.Object
	{
		public enum Style { Fill = 0, Stroke = 1, FillAndStroke = 2 }
		public Paint () { }
		public Paint (PaintFlags flags) { }
		public Color Color { get; set; }
		public float TextSize { get; set; }
		public Typeface Typeface { get; set; }
		public bool AntiAlias { get; set; }
		public void SetStyle (Style style) { }
		public Typeface SetTypeface (Typeface typeface) { Typeface = typeface; return typeface; }
	}

	[Flags]
	public enum PaintFlags { AntiAlias = 1 }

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
		public void MoveTo (float x, float y) { }
		public void LineTo (float x, float y) { }
		public void Close () { }
	}

	public class Matrix : Java.Lang.Object { }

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
		public void DrawBitmap (Bitmap bitmap, float left, float top, Paint paint) { Operations++; }
		public void DrawRect (RectF rect, Paint paint) { Operations++; }
		public void DrawColor (Color color) { Operations++; }
		public int Width { get { return Android.App.Platform.ScreenWidth; } }
		public int Height { get { return Android.App.Platform.ScreenHeight; } }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public Drawable () { }
		public Drawable (int resource) { Name = Android.App.Platform.DrawableFile (resource); }
		public string Name { get; protected set; }
		public override string ToString () { return "drawable " + Name; }
		public int IntrinsicWidth { get; protected set; }
		public int IntrinsicHeight { get; protected set; }
		public void SetBounds (int left, int top, int right, int bottom) { }
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable (Bitmap bitmap) { Bitmap = bitmap; Name = "bitmap"; }
		public BitmapDrawable (Android.Content.Res.Resources resources, Bitmap bitmap) : this (bitmap) { }
		public Bitmap Bitmap { get; }
		public override string ToString () { return "bitmap " + Bitmap.Width + "x" + Bitmap.Height; }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color) { Name = "color"; }
	}

	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable (Shapes.Shape shape) { Name = "shape"; }
		public Paint Paint { get; } = new Paint ();
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public class Shape : Java.Lang.Object { }
	public class RoundRectShape : Shape { public RoundRectShape (float[] outerRadii, RectF inset, float[] innerRadii) { } }
	public class RectShape : Shape { }
}
