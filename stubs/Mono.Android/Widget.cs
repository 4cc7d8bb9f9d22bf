// Stand-in of Android.Widget and Android.Webkit: widgets hold their text, images, layout params
// and events; lists build their rows through the adapter.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum ToastLength { Short = 0, Long = 1 }

	public class TextView : View
	{
		string text = "";
		public TextView (Context context) : base (context) { }
		public TextView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public TextView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public TextView (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public virtual string Text {
			get { return text; }
			set {
				text = value ?? "";
				OnTextSet ();
			}
		}
		protected virtual void OnTextSet () { }
		public Android.Text.TextPaint Paint { get; } = new Android.Text.TextPaint ();
		public Android.Text.Layout Layout { get { return new Android.Text.Layout (Text); } }
		public int CompoundPaddingLeft { get { return 0; } }
		public int ExtendedPaddingTop { get { return 0; } }
		public float TextSize { get; private set; } = 14;
		public Android.Graphics.Typeface Typeface { get; set; }
		public Android.Text.InputTypes InputType { get; set; }
		public GravityFlags Gravity { get; set; }
		public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
		public string Hint { get; set; }
		public int CurrentTextColor { get; private set; }
		public void SetTextSize (ComplexUnitType unit, float size) { TextSize = size; }
		public void SetTextColor (Android.Graphics.Color color) { CurrentTextColor = color.ToArgb (); }
		public void SetTypeface (Android.Graphics.Typeface typeface, Android.Graphics.TypefaceStyle style) { Typeface = typeface; }
		public void SetText (string value, BufferType type) { Text = value; }
		public void SetMaxLines (int lines) { }
		public void SetSingleLine (bool single) { }
		public void SetLines (int lines) { }
		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
	}

	/// <summary>
	/// Setting Text fires AfterTextChanged, as Android's text watchers do.
	/// </summary>
	public class EditText : TextView
	{
		bool changing;
		public EditText (Context context) : base (context) { }
		public EditText (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;
		public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
		public int SelectionStart { get; private set; }
		public void SetSelection (int index) { SelectionStart = index; }
		protected override void OnTextSet ()
		{
			TextChanged?.Invoke (this, new Android.Text.TextChangedEventArgs (Text));
			if (!changing && AfterTextChanged != null) {
				changing = true;
				try {
					AfterTextChanged (this, new Android.Text.AfterTextChangedEventArgs (Text));
				} finally {
					changing = false;
				}
			}
		}
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { }
		public Button (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class CheckBox : Button
	{
		public CheckBox (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public bool Checked { get; set; }
	}

	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ImageView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public ImageView (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		/// <summary>
		/// What the view shows: "drawable NAME", a bitmap's size, or null.
		/// </summary>
		public string Image { get; private set; }
		public Android.Graphics.Bitmap Bitmap { get; private set; }
		public void SetImageResource (int resId) { Image = "drawable " + Platform.DrawableFile (resId); Bitmap = null; }
		public void SetImageBitmap (Android.Graphics.Bitmap bitmap) { Bitmap = bitmap; Image = bitmap == null ? null : "bitmap " + bitmap.Width + "x" + bitmap.Height; }
		public void SetImageDrawable (Android.Graphics.Drawables.Drawable drawable) { Image = drawable == null ? null : drawable.ToString (); Bitmap = (drawable as Android.Graphics.Drawables.BitmapDrawable)?.Bitmap; }
		public void SetScaleType (ScaleType type) { }
		public void SetAdjustViewBounds (bool adjust) { }
		public enum ScaleType { Center = 5, CenterCrop = 6, CenterInside = 7, FitCenter = 3, FitXy = 1, Matrix = 0 }
	}

	public class ImageButton : ImageView
	{
		public ImageButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class ProgressBar : View
	{
		public ProgressBar (Context context) : base (context) { }
		public ProgressBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class RatingBar : View
	{
		public RatingBar (Context context) : base (context) { }
		public RatingBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public float Rating { get; set; }
		public int NumStars { get; set; } = 5;
		public float StepSize { get; set; } = 1;
	}

	public class DatePicker : FrameLayout
	{
		public DatePicker (Context context) : base (context) { }
		public DatePicker (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public DateTime DateTime { get; set; } = DateTime.Today;
		public int Year { get { return DateTime.Year; } }
		public int Month { get { return DateTime.Month - 1; } }
		public int DayOfMonth { get { return DateTime.Day; } }
		public void UpdateDate (int year, int month, int day) { DateTime = new DateTime (year, month + 1, day); }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public FrameLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public override ViewGroup.LayoutParams GenerateLayoutParams (ViewGroup.LayoutParams source) { return new LayoutParams (source); }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, GravityFlags gravity) : base (width, height) { Gravity = gravity; }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
			public GravityFlags Gravity { get; set; }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public RelativeLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public RelativeLayout (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public override ViewGroup.LayoutParams GenerateLayoutParams (ViewGroup.LayoutParams source) { return new LayoutParams (source); }

		public new class LayoutParams : MarginLayoutParams
		{
			public readonly Dictionary<LayoutRules, int> Rules = new Dictionary<LayoutRules, int> ();
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
			public void AddRule (LayoutRules verb) { Rules [verb] = -1; }
			public void AddRule (LayoutRules verb, int anchor) { Rules [verb] = anchor; }
		}
	}

	public enum LayoutRules { LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15 }

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public LinearLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public Orientation Orientation { get; set; }
		public GravityFlags Gravity { get; set; }
		public void SetGravity (GravityFlags gravity) { Gravity = gravity; }
		public override ViewGroup.LayoutParams GenerateLayoutParams (ViewGroup.LayoutParams source) { return new LayoutParams (source); }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, float weight) : base (width, height) { Weight = weight; }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; }
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context) { }
		public ScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView (Context context) : base (context) { }
		public HorizontalScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public HorizontalScrollView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public HorizontalScrollView (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (Platform.CurrentActivity) { }
		public bool HorizontalScrollBarEnabled { get; set; }
		public void SmoothScrollTo (int x, int y) { ScrollTo (x, y); }
	}

	public interface IAdapter
	{
		int Count { get; }
		View GetView (int position, View convertView, ViewGroup parent);
		long GetItemId (int position);
	}

	public interface IListAdapter : IAdapter { }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		public abstract int Count { get; }
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public abstract long GetItemId (int position);
		public virtual Java.Lang.Object GetItem (int position) { return null; }
		public event EventHandler DataSetChanged;
		public void NotifyDataSetChanged () { DataSetChanged?.Invoke (this, EventArgs.Empty); }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this [int position] { get; }
		public override Java.Lang.Object GetItem (int position) { return null; }
	}

	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly IList<T> items;
		readonly Context context;
		public ArrayAdapter (Context context, int resource, IList<T> items) { this.context = context; this.items = items; }
		public override int Count { get { return items.Count; } }
		public override T this [int position] { get { return items [position]; } }
		public override long GetItemId (int position) { return position; }
		public override View GetView (int position, View convertView, ViewGroup parent) { return new TextView (context) { Text = items [position]?.ToString () }; }
	}

	public class AdapterView : ViewGroup
	{
		public AdapterView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	/// <summary>
	/// Builds a row for each item through the adapter, handing old rows back as convertView.
	/// </summary>
	public class ListView : AdapterView
	{
		IListAdapter adapter;
		public ListView (Context context) : base (context, null) { }
		public ListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public event EventHandler<ItemClickEventArgs> ItemClick;
		public int DividerHeight { get; set; }
		public Android.Graphics.Drawables.Drawable Divider { get; set; }
		public bool ScrollingCacheEnabled { get; set; }
		public Android.Graphics.Color CacheColorHint { get; set; }

		public IListAdapter Adapter {
			get { return adapter; }
			set {
				if (adapter is BaseAdapter old) {
					old.DataSetChanged -= Rebuild;
				}
				adapter = value;
				if (adapter is BaseAdapter added) {
					added.DataSetChanged += Rebuild;
				}
				Rebuild (this, EventArgs.Empty);
			}
		}

		void Rebuild (object sender, EventArgs e)
		{
			List<View> old = new List<View> (Children);
			RemoveAllViews ();
			if (adapter == null) {
				return;
			}
			for (int i = 0; i < adapter.Count; i++) {
				View row = adapter.GetView (i, i < old.Count ? old [i] : null, this);
				if (row.Parent != null) {
					((ViewGroup)row.Parent).RemoveView (row);
				}
				int position = i;
				row.Tag = row.Tag;
				AddView (row);
			}
		}

		/// <summary>
		/// A tap on the row at position, as the device makes it.
		/// </summary>
		public bool PerformItemClick (View view, int position, long id)
		{
			if (ItemClick == null) {
				return false;
			}
			ItemClick (this, new ItemClickEventArgs (this, view, position, id));
			return true;
		}

		public int PositionOf (View row) { return new List<View> (Children).IndexOf (row); }
		public void SetSelection (int position) { }
	}

	public class Toast : Java.Lang.Object
	{
		public string Text { get; private set; }
		public static Toast MakeText (Context context, string text, ToastLength length) { return new Toast { Text = text }; }
		public void Show () { Console.WriteLine ("Toast: " + Text); }
	}
}

namespace Android.Webkit
{
	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) { return false; }
		public virtual void OnPageFinished (WebView view, string url) { }
		public virtual void OnPageStarted (WebView view, string url, Android.Graphics.Bitmap favicon) { }
	}

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool PluginsEnabled { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
		public string DefaultTextEncodingName { get; set; }
		public void SetSupportZoom (bool support) { }
	}

	/// <summary>
	/// Keeps the URL or the HTML it was given, for the device to show.
	/// </summary>
	public class WebView : Android.Widget.FrameLayout
	{
		public WebView (Context context) : base (context) { }
		public WebView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public WebSettings Settings { get; } = new WebSettings ();
		public string Url { get; private set; }
		public string Data { get; private set; }
		public WebViewClient Client { get; private set; }
		public void SetWebViewClient (WebViewClient client) { Client = client; }
		public void LoadUrl (string url) { Url = url; Data = null; Client?.OnPageFinished (this, url); }
		public void LoadData (string data, string mimeType, string encoding) { Data = data; Url = null; }
		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Data = data; Url = null; }
		public void SetBackgroundColor (int color) { }
	}
}
