/*
 * TextView that draws its text rotated a quarter turn so it reads from bottom to top. OnMeasure
 * swaps width and height so the layout reserves space for the rotated text, and OnDraw rotates the
 * canvas before drawing the text layout.
 */
namespace Evlelor.App
{
	using Android.Content;
	using Android.Graphics;
	using Android.Runtime;
	using Android.Util;
	using Android.Text;
	using Java.Lang;
	using Android.Widget;

	public class VerticalTextView : TextView
	{

		private int _height;
		private int _width;
		private Rect _bounds = new Rect();

		public VerticalTextView(Context context) : base(context)
		{
			Initialize();
		}
		
		public VerticalTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}
		
		public VerticalTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		void Initialize ()
		{
		}

		public void UpdateSize(int width, int height)
		{
		    SetMeasuredDimension(width, height);
		}
		protected override void OnDraw(Canvas canvas)
		{
		    TextPaint textPaint = Paint;
		    textPaint.SetStyle(Android.Graphics.Paint.Style.Fill);
			textPaint.Color = new Color(CurrentTextColor);
		    textPaint.SetTypeface(Typeface);
		    textPaint.DrawableState = GetDrawableState();
		    textPaint.TextSize = TextSize;
			canvas.Save ();
			// Translating, then rotating by -90, maps a layout point (x, y) to (y, Height - x):
			// text starting at x = 0 lands on the bottom edge, and x = 100 sits 100 pixels higher.
			canvas.Translate (0f, Height);
			canvas.Rotate (-90f);
		    canvas.Translate (CompoundPaddingLeft, ExtendedPaddingTop);
		    Layout.Draw (canvas);
			canvas.Restore ();
		}
		
		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
		    // Measures as if width and height were exchanged, then swaps the result back; text
		    // measured at 300 by 40 is reported as 40 wide and 300 tall.
		    base.OnMeasure (heightMeasureSpec, widthMeasureSpec);
		    SetMeasuredDimension(MeasuredHeight, MeasuredWidth);
		}
	}
}
