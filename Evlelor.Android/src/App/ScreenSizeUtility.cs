/*
 * Scales sizes designed for one reference screen to the device screen. Init stores the reference
 * height and width and reads the real display size. Each later Get multiplies a value by a
 * container factor and by the ratio of real to reference size along the chosen axis.
 * UpdateRelativePosition applies Get to a view's margins, its fixed width and height and, for text
 * views, its text size, then writes the changed layout parameters back. Init must run before any
 * scaling, and each view must be scaled only once, because the results replace the values they
 * were computed from.
 */
using System;
using Android.App;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Evlelor.App
{
	public static class ScreenSizeUtility
	{
		/// <summary>
		/// Reference sizes passed to Init and display size read from the activity; all four start
		/// at zero until Init runs.
		/// </summary>
		private static int originalHeight;
		private static int originalWidth;
		private static int newHeight;
		private static int newWidth;

		public static int OriginalWidth
		{
			get
			{
				return originalWidth;
			}
		}

		public static int OriginalHeight
		{
			get
			{
				return originalHeight;
			}
		}

		public enum Orientatation
		{
			WIDTH = 0,
			HEIGHT = 1
		}

		public static void Init(int originalHeight, int originalWidth, Activity activity)
		{
			ScreenSizeUtility.originalHeight 					= originalHeight;
			ScreenSizeUtility.originalWidth 					= originalWidth;

			InitByScreenSize(activity);
		}

		public static int Get(int? original, Orientatation oreintation = Orientatation.WIDTH)
		{
			return Get (original, 1, oreintation);
		}
          
		/// <summary>
		/// The result is containerFactor times original times real size over reference size,
		/// truncated toward zero. For example, reference width 720, display width 1080, original 15
		/// and factor 1 give 15 × 1080 / 720 = 22.5, returned as 22. A null original makes the
		/// nullable product null, and the cast then throws InvalidOperationException.
		/// </summary>
		public static int Get(int? original, float containerFactor, Orientatation oreintation)
		{
			if (oreintation == Orientatation.WIDTH)
			{
				var    fSize							= containerFactor * newWidth * original;
				fSize								= fSize / originalWidth;
				return (int)fSize;
			}
			else
			{
				var fSize							= containerFactor * newHeight * original;
				fSize								= fSize / originalHeight;
				return (int)fSize;
			}
		}

		public static void UpdateRelativePosition(View view)
		{
			UpdateRelativePosition (view, 1, Orientatation.WIDTH);
		}

		public static void UpdateRelativePosition(View view, float containerFactor, Orientatation oreintation)
		{
			UpdateRelativePosition (view, null, null, containerFactor, oreintation)
			;}

		public static void UpdateRelativePosition(View view, int? width, int? height, float containerFactor, Orientatation oreintation)
		{
			// Only linear and relative layout parameters are handled; any other type throws before
			// anything is changed.
			if (view.LayoutParameters is LinearLayout.LayoutParams)
			{
				UpdateRelativePositionForLinearLayout				(view, width, height, containerFactor, oreintation);
			}
			else if (view.LayoutParameters is RelativeLayout.LayoutParams)
			{
				UpdateRelativePositionForRelitiveLayout 			(view, width, height, containerFactor, oreintation);
			}
			else
			{
				throw new Exception ("Not supported LayoutParams");
			}
	
			// TextSize is in pixels, so it is scaled and set back in pixel units: 30 px becomes 45
			// px at a 1.5 ratio. The container factor is applied here before truncation, and Get
			// then runs with factor 1.
			if (view is TextView)
			{
				((TextView)view).SetTextSize						(Android.Util.ComplexUnitType.Px, Get((int)(containerFactor * ((TextView)view).TextSize), oreintation));
			}
		}

		[Obsolete ("UpdateRelativePositionForLinearLayout is obosolte, use instead UpdateRelativePosition")]
		public static void UpdateRelativePositionForLinearLayout(View view, Orientatation orientation)
		{
			var layoutParams 										= (LinearLayout.LayoutParams)view.LayoutParameters;
			layoutParams.LeftMargin 								= Get(layoutParams.LeftMargin, orientation);
			layoutParams.TopMargin 									= Get(layoutParams.TopMargin, orientation);
			layoutParams.Width 										= layoutParams.Width > 0 ? Get(layoutParams.Width, orientation) : layoutParams.Width;
			layoutParams.Height 									= layoutParams.Height > 0 ? Get(layoutParams.Height, orientation) : layoutParams.Height;
			view.LayoutParameters 									= layoutParams;

			if (view is TextView)
			{
				((TextView)view).SetTextSize						(Android.Util.ComplexUnitType.Px, Get((int)(1 * ((TextView)view).TextSize), orientation));
			}
		}

		private static void UpdateRelativePositionForLinearLayout(View view, int? width, int? height, float containerFactor, Orientatation oreintation)
		{
			var layoutParams 											= (LinearLayout.LayoutParams)view.LayoutParameters;
			layoutParams.LeftMargin 									= Get(layoutParams.LeftMargin, containerFactor, oreintation);
			layoutParams.TopMargin 										= Get(layoutParams.TopMargin, containerFactor, oreintation);
			layoutParams.BottomMargin 									= Get(layoutParams.BottomMargin, containerFactor, oreintation);
			layoutParams.RightMargin 									= Get(layoutParams.RightMargin, containerFactor, oreintation);

			// With no explicit width, a positive layout width is scaled. Zero and the negative
			// constants such as -1 (match parent) are left as they are.
			if (width == null && layoutParams.Width > 0)
			{
				layoutParams.Width 										= Get(layoutParams.Width, containerFactor, oreintation);
			}
			else if (width != 0 && width != null)
			{
				layoutParams.Width 										= Get(width, containerFactor, oreintation);
			}
			if (height == null && layoutParams.Height > 0)
			{
				layoutParams.Height 									= Get(layoutParams.Height, containerFactor, oreintation);
			}
			else if (height != 0 && height != null)
			{
				layoutParams.Height 									= Get(height, containerFactor, oreintation);
			}
			// Assigning the parameters back makes the view lay itself out again with the changed
			// values.
			view.LayoutParameters 										= layoutParams;
		}

		private static void UpdateRelativePositionForRelitiveLayout(View view, int? width, int? height, float containerFactor, Orientatation oreintation)
		{
			var layoutParams 											= (RelativeLayout.LayoutParams)view.LayoutParameters;
			layoutParams.LeftMargin 									= Get(layoutParams.LeftMargin, containerFactor, oreintation);
			layoutParams.TopMargin 										= Get(layoutParams.TopMargin, containerFactor, oreintation);
			layoutParams.BottomMargin 									= Get(layoutParams.BottomMargin, containerFactor, oreintation);
			layoutParams.RightMargin 									= Get(layoutParams.RightMargin, containerFactor, oreintation);

			// Same width and height rules as for linear layouts. A zero or negative layout width
			// is left untouched, and an explicit nonzero width replaces it after scaling.
			if (width == null && layoutParams.Width > 0)
			{
				layoutParams.Width 										= Get(layoutParams.Width, containerFactor, oreintation);
			}
			else if (width != 0 && width != null)
			{
				layoutParams.Width 										= Get(width, containerFactor, oreintation);
			}
			if (height == null && layoutParams.Height > 0)
			{
				layoutParams.Height 									= Get(layoutParams.Height, containerFactor, oreintation);
			}
			else if (height != 0 && height != null)
			{
				layoutParams.Height 									= Get(height, containerFactor, oreintation);
			}
			view.LayoutParameters 										= layoutParams;
		}

		/// <summary>
		/// Reads the default display's width and height in pixels, once per Init call.
		/// </summary>
		private static void InitByScreenSize(Activity activity)
		{
			Display display			= activity.WindowManager.DefaultDisplay; 

			newWidth				= display.Width;
			newHeight				= display.Height;
		}
	}
}
