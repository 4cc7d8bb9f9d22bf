// Stand-in of Android.Views (views, layout params, the layout inflater, animations, input
// methods) and Android.Util: views are plain objects with their state, nothing is rendered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Util;

namespace Android.Util
{
	/// <summary>
	/// Imitates Android views as plain objects that keep their state: sizes come from layout
	/// params, the parent or the screen, events fire only when code calls the matching method,
	/// animations end on the UI queue, and the inflater builds view trees by reflection from the
	/// app's layout XML files.
	/// </summary>
	public interface IAttributeSet
	{
		string GetAttributeValue (string ns, string name);
		int AttributeCount { get; }
	}

	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3 }

	public class TypedValue
	{
		/// <summary>
		/// Every unit is multiplied by density here, while on Android px is returned unchanged, sp
		/// uses the scaled density and pt converts from points.
		/// </summary>
		public static float ApplyDimension (ComplexUnitType unit, float value, Android.Content.Res.DisplayMetrics metrics) { return value * metrics.Density; }
	}
}

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum Keycode { Back = 4, Menu = 82, Home = 3, Enter = 66 }
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent (KeyEventActions action, Keycode code) { KeyCode = code; }
		public Keycode KeyCode { get; }
	}

	public enum KeyEventActions { Down = 0, Up = 1 }

	public class MotionEvent : Java.Lang.Object
	{
		public MotionEvent (MotionEventActions action, float x = 0, float y = 0) { Action = action; RawX = x; RawY = y; }
		public MotionEventActions Action { get; }
		public float RawX { get; }
		public float RawY { get; }
	}

	public interface IMenu { }
	public interface IMenuItem { int ItemId { get; } }

	public class Display : Java.Lang.Object
	{
		public int Width { get { return Platform.ScreenWidth; } }
		public int Height { get { return Platform.ScreenHeight; } }
	}

	public interface IWindowManager { Display DefaultDisplay { get; } }

	public class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get { return new Display (); } }
	}

	public class View : Java.Lang.Object
	{
		public View (Context context) { Context = context; }
		public View (Context context, IAttributeSet attrs) : this (context) { }
		public View (Context context, IAttributeSet attrs, int defStyle) : this (context) { }
		public View (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { Context = Platform.CurrentActivity; }

		public Context Context { get; private set; }
		public int Id { get; set; } = -1;
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public ViewStates Visibility { get; set; }
		public IViewParent Parent { get; internal set; }
		public bool Enabled { get; set; } = true;
		public bool IsFocused { get; private set; }
		public object Tag { get; set; }
		public int BackgroundResource { get; private set; }
		public Android.Views.Animations.Animation Animation { get; private set; }
		public Java.Lang.Object WindowToken { get { return null; } }
		/// <summary>
		/// Unlike Android, where Width is set by layout and is zero before it, this returns the
		/// params' size, and for match_parent or wrap_content the parent's size or else the
		/// screen's.
		/// </summary>
		public virtual int Width { get { return Measure (LayoutParameters == null ? -1 : LayoutParameters.Width, true); } }
		public virtual int Height { get { return Measure (LayoutParameters == null ? -1 : LayoutParameters.Height, false); } }
		public int MeasuredWidth { get { return Width; } }
		public int MeasuredHeight { get { return Height; } }
		public Android.Content.Res.Resources Resources { get { return Platform.Resources; } }

		int Measure (int size, bool width)
		{
			if (size >= 0) {
				return size;
			}
			if (Parent is View parent) {
				return width ? parent.Width : parent.Height;
			}
			return width ? Platform.ScreenWidth : Platform.ScreenHeight;
		}

		public event EventHandler Click;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		/// <summary>
		/// A tap as the device makes it; false when the view takes no clicks.
		/// </summary>
		public virtual bool PerformClick ()
		{
			if (Click == null || !Enabled) {
				return false;
			}
			Click (this, EventArgs.Empty);
			return true;
		}

		public virtual bool DispatchTouchEvent (MotionEvent e)
		{
			if (Touch == null) {
				return false;
			}
			TouchEventArgs args = new TouchEventArgs (true, e);
			Touch (this, args);
			return args.Handled;
		}

		public T FindViewById<T> (int id) where T : View { return (T)FindViewById (id); }
		public virtual View FindViewById (int id) { return Id == id ? this : null; }

		public virtual void Invalidate () { }

		/// <summary>
		/// Called by the device once per frame for each visible view.
		/// </summary>
		public void Draw (Android.Graphics.Canvas canvas) { OnDraw (canvas); }
		protected virtual void OnDraw (Android.Graphics.Canvas canvas) { }
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec) { }
		protected void SetMeasuredDimension (int width, int height) { }

		public void SetBackgroundResource (int resid) { Platform.DrawableFile (resid); BackgroundResource = resid; }
		public void SetBackgroundColor (Android.Graphics.Color color) { }
		public bool WillNotDraw { get; private set; }
		public void SetWillNotDraw (bool willNotDraw) { WillNotDraw = willNotDraw; }
		public int[] GetDrawableState () { return new int[0]; }

		public void ClearFocus () { if (IsFocused) { IsFocused = false; FocusChange?.Invoke (this, new FocusChangeEventArgs (true, false)); } }
		/// <summary>
		/// Other views keep their focus, unlike Android, where a view taking focus takes it from
		/// the one that had it, and this always returns true.
		/// </summary>
		public bool RequestFocus () { if (!IsFocused) { IsFocused = true; FocusChange?.Invoke (this, new FocusChangeEventArgs (true, true)); } return true; }

		/// <summary>
		/// Fires the animation's start and end on the UI queue.
		/// </summary>
		public void StartAnimation (Android.Views.Animations.Animation animation)
		{
			// Duration is ignored: the end event follows the start on the next queued item, not
			// after the animation's length as on Android.
			Animation = animation;
			Platform.Post (() => {
				animation.RaiseStart ();
				Platform.Post (animation.RaiseEnd);
			});
		}

		public virtual void ClearAnimation () { Animation = null; }

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; }
			public bool Handled { get; set; }
			public bool HasFocus { get; }
		}

		public static class MeasureSpec
		{
			/// <summary>
			/// Returns the spec unchanged, unlike Android, which strips the two mode bits from the
			/// top of the value.
			/// </summary>
			public static int GetSize (int spec) { return spec; }
		}
	}

	public interface IViewParent { }

	public class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View> ();

		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ViewGroup (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		public ViewGroup (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public int ChildCount { get { return children.Count; } }
		public View GetChildAt (int index) { return index >= 0 && index < children.Count ? children [index] : null; }
		public IList<View> Children { get { return children.AsReadOnly (); } }

		/// <summary>
		/// The layout params this group gives a child that comes without its own kind.
		/// </summary>
		public virtual LayoutParams GenerateLayoutParams (LayoutParams source)
		{
			return new MarginLayoutParams (source.Width, source.Height);
		}

		public virtual void AddView (View child) { AddView (child, -1); }
		public virtual void AddView (View child, LayoutParams layoutParams) { child.LayoutParameters = layoutParams; AddView (child, -1); }

		public virtual void AddView (View child, int index)
		{
			if (child.Parent != null) {
				throw new Java.Lang.RuntimeException ("IllegalStateException: The specified child already has a parent.");
			}
			if (child.LayoutParameters == null) {
				child.LayoutParameters = GenerateLayoutParams (new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent));
			}
			child.Parent = this;
			if (index < 0 || index > children.Count) {
				children.Add (child);
			} else {
				children.Insert (index, child);
			}
		}

		public virtual void RemoveView (View view)
		{
			if (children.Remove (view)) {
				view.Parent = null;
			}
		}

		public virtual void RemoveAllViews ()
		{
			foreach (View child in children) {
				child.Parent = null;
			}
			children.Clear ();
		}


		public override View FindViewById (int id)
		{
			if (Id == id) {
				return this;
			}
			foreach (View child in children.ToList ()) {
				View found = child.FindViewById (id);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;
			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public LayoutParams (LayoutParams source) : this (source.Width, source.Height) { }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			public MarginLayoutParams (LayoutParams source) : base (source)
			{
				if (source is MarginLayoutParams m) {
					LeftMargin = m.LeftMargin; TopMargin = m.TopMargin; RightMargin = m.RightMargin; BottomMargin = m.BottomMargin;
				}
			}
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public void SetMargins (int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}
	}

	/// <summary>
	/// Builds views from the app's Resources/layout/NAME.xml, NAME found from the id through the
	/// app's Resource class.
	/// </summary>
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		readonly Context context;

		public LayoutInflater (Context context) { this.context = context; }

		public static LayoutInflater From (Context context) { return new LayoutInflater (context); }

		public View Inflate (int resource, ViewGroup root) { return Inflate (resource, root, root != null); }

		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			string name = Platform.ResourceName ("Layout", resource);
			string file = name == null ? null : Path.Combine (Platform.AppFolder, "Resources", "layout", name + ".xml");
			if (file == null || !File.Exists (file)) {
				throw new Android.Content.Res.Resources.NotFoundException ("Layout " + resource + " " + name);
			}
			XElement element = XDocument.Load (file).Root;
			View view = Build (element, root);
			if (root != null && attachToRoot) {
				root.AddView (view);
				return root;
			}
			return view;
		}

		View Build (XElement element, ViewGroup parent)
		{
			Attributes attributes = new Attributes (element);
			Type type = ViewType (element.Name.LocalName);
			ConstructorInfo constructor = type.GetConstructor (new[] { typeof (Context), typeof (IAttributeSet) });
			View view;
			try {
				view = (View)constructor.Invoke (new object[] { context, attributes });
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
			// Only id, size, margins, visibility, text, textSize, vertical orientation and a
			// drawable background are read; any other attribute or style is ignored, unlike
			// Android.
			string id = attributes.Get ("id");
			if (id != null) {
				view.Id = Platform.ResourceId ("Id", id.Substring (id.IndexOf ('/') + 1));
			}
			if (parent != null) {
				ViewGroup.LayoutParams size = new ViewGroup.MarginLayoutParams (Dimension (attributes.Get ("layout_width")), Dimension (attributes.Get ("layout_height")));
				ViewGroup.LayoutParams layout = parent.GenerateLayoutParams (size);
				if (layout is ViewGroup.MarginLayoutParams margins) {
					int all = Dimension (attributes.Get ("layout_margin") ?? "0");
					margins.SetMargins (Dimension (attributes.Get ("layout_marginLeft") ?? all.ToString ()), Dimension (attributes.Get ("layout_marginTop") ?? all.ToString ()),
						Dimension (attributes.Get ("layout_marginRight") ?? all.ToString ()), Dimension (attributes.Get ("layout_marginBottom") ?? all.ToString ()));
				}
				view.LayoutParameters = layout;
			}
			string visibility = attributes.Get ("visibility");
			if (visibility != null) {
				view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			}
			if (view is Android.Widget.TextView text) {
				if (attributes.Get ("text") != null) {
					text.Text = attributes.Get ("text");
				}
				if (attributes.Get ("textSize") != null) {
					// Dimension keeps only the number, so "18sp" is applied as 18 pixels with no
					// scaling, whereas Android scales sp units.
					text.SetTextSize (ComplexUnitType.Px, Dimension (attributes.Get ("textSize")));
				}
			}
			if (view is Android.Widget.LinearLayout linear && attributes.Get ("orientation") == "vertical") {
				linear.Orientation = Android.Widget.Orientation.Vertical;
			}
			if (attributes.Get ("background") is string background && background.StartsWith ("@drawable/")) {
				view.SetBackgroundResource (Platform.ResourceId ("Drawable", background.Substring (10)));
			}
			if (view is ViewGroup group) {
				foreach (XElement child in element.Elements ()) {
					View childView = Build (child, group);
					group.AddView (childView);
				}
			}
			return view;
		}

		static Type ViewType (string tag)
		{
			if (tag.Contains (".")) {
				Type type = Platform.AppAssembly.GetType (tag) ?? AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (tag)).FirstOrDefault (t => t != null);
				if (type == null) {
					throw new Java.Lang.RuntimeException ("InflateException: class " + tag + " not found");
				}
				return type;
			}
			Assembly platform = typeof (View).Assembly;
			Type widget = platform.GetType ("Android.Widget." + tag) ?? platform.GetType ("Android.Views." + tag) ?? platform.GetType ("Android.Webkit." + tag);
			if (widget == null) {
				throw new Java.Lang.RuntimeException ("InflateException: class " + tag + " not found");
			}
			return widget;
		}

		/// <summary>
		/// match_parent, wrap_content, or a number with dp, dip, sp or px (design pixels here).
		/// </summary>
		static int Dimension (string value)
		{
			if (value == null || value == "wrap_content") {
				return ViewGroup.LayoutParams.WrapContent;
			}
			if (value == "match_parent" || value == "fill_parent") {
				return ViewGroup.LayoutParams.MatchParent;
			}
			string number = new string (value.TakeWhile (c => char.IsDigit (c) || c == '.' || c == '-').ToArray ());
			return (int)float.Parse (number, CultureInfo.InvariantCulture);
		}

		class Attributes : IAttributeSet
		{
			readonly XElement element;
			public Attributes (XElement element) { this.element = element; }
			public string Get (string name) { return (string)element.Attribute (android + name); }
			public string GetAttributeValue (string ns, string name) { return (string)element.Attribute (XName.Get (name, ns ?? "")) ?? Get (name); }
			public int AttributeCount { get { return element.Attributes ().Count (); } }
		}
	}
}

namespace Android.Views.Animations
{
	public interface IInterpolator { }
	public class AccelerateInterpolator : Java.Lang.Object, IInterpolator { public AccelerateInterpolator () { } public AccelerateInterpolator (float factor) { } }
	public class LinearInterpolator : Java.Lang.Object, IInterpolator { }

	public class Animation : Java.Lang.Object
	{
		public IInterpolator Interpolator { get; set; }
		public long Duration { get; set; }
		public bool FillAfter { get; set; }
		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		internal void RaiseStart () { AnimationStart?.Invoke (this, new AnimationStartEventArgs (this)); }
		internal void RaiseEnd () { AnimationEnd?.Invoke (this, new AnimationEndEventArgs (this)); }

		public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs (Animation a) { Animation = a; } public Animation Animation { get; } }
		public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs (Animation a) { Animation = a; } public Animation Animation { get; } }
	}

	public class TranslateAnimation : Animation
	{
		public TranslateAnimation (float fromX, float toX, float fromY, float toY) { }
	}

}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
	public enum ShowFlags { Implicit = 1, Forced = 2 }

	public class InputMethodManager : Java.Lang.Object
	{
		/// <summary>
		/// Does nothing and reports success, since no keyboard exists here.
		/// </summary>
		public bool HideSoftInputFromWindow (Java.Lang.Object token, HideSoftInputFlags flags) { return true; }
		public bool ShowSoftInput (View view, ShowFlags flags) { return true; }
	}
}
