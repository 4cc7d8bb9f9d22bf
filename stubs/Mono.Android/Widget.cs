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
		public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
		public int CurrentTextColor { get; private set; }
		/// <summary>
		/// The unit is ignored and the size is kept as given, unlike Android, which converts it by
		/// the unit into pixels before TextSize reports it.
		/// </summary>
		public void SetTextSize (ComplexUnitType unit, float size) { TextSize = size; }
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
		/// <summary>
		/// Does nothing in this stub, while Android moves the cursor to the index.
		/// </summary>
		public void SetSelection (int index) { }
		protected override void OnTextSet ()
		{
			// The flag drops nested calls, unlike Android, which calls watchers again when a
			// watcher sets the text; this stub raises only the after-change event, not the
			// before-change and on-change callbacks.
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
		public enum ScaleType { Center = 5, CenterCrop = 6, CenterInside = 7, FitCenter = 3, FitXy = 1, Matrix = 0 }
	}

	public class RatingBar : View
	{
		public RatingBar (Context context) : base (context) { }
		public RatingBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public float Rating { get; set; }
	}

	public class DatePicker : FrameLayout
	{
		public DatePicker (Context context) : base (context) { }
		public DatePicker (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public DateTime DateTime { get; set; } = DateTime.Today;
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
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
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
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public LinearLayout (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public Orientation Orientation { get; set; }
		public override ViewGroup.LayoutParams GenerateLayoutParams (ViewGroup.LayoutParams source) { return new LayoutParams (source); }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (ViewGroup.LayoutParams source) : base (source) { }
		}
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView (Context context) : base (context) { }
		public HorizontalScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public HorizontalScrollView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		/// <summary>
		/// The handle is ignored and a new view is built on the current activity, where Android
		/// wraps the given Java object.
		/// </summary>
		public HorizontalScrollView (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (Platform.CurrentActivity) { }
	}

	public interface IListAdapter
	{
		int Count { get; }
		View GetView (int position, View convertView, ViewGroup parent);
	}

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
			// Every row is built at once, and each is offered the old row at its own position,
			// while Android's ListView builds only the rows on screen during layout and recycles
			// rows from any position.
			for (int i = 0; i < adapter.Count; i++) {
				View row = adapter.GetView (i, i < old.Count ? old [i] : null, this);
				if (row.Parent != null) {
					((ViewGroup)row.Parent).RemoveView (row);
				}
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
	}

}

namespace Android.Webkit
{
	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) { return false; }
		public virtual void OnPageFinished (WebView view, string url) { }
	}

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool PluginsEnabled { get; set; }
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
		/// <summary>
		/// OnPageFinished runs at once with nothing fetched, while Android loads the page in the
		/// background and reports it later.
		/// </summary>
		public void LoadUrl (string url) { Url = url; Data = null; Client?.OnPageFinished (this, url); }
		/// <summary>
		/// No OnPageFinished is raised here, though Android raises it for loaded data as well.
		/// </summary>
		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Data = data; Url = null; }
		public void SetBackgroundColor (int color) { }
	}
}
