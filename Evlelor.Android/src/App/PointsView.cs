/*
 * Shows a points value and a caption on a full-screen layout whose children are rescaled to the
 * screen, and any tap on the layout or its back button returns to the previous view.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Evlelor.Core.PlatformUtilities;
using Evlelor.App;

namespace Evlelor.App
{
	/// <summary>
	/// Screen that shows a loyalty-points value in the OCR font together with a caption. A tap
	/// anywhere on it goes back.
	/// </summary>
	public class PointsView : RelativeLayout
	{
		GestureDetector gestureDetector;
		/// <summary>
		/// Both texts start empty, so the context constructors show blank text views instead of
		/// passing null.
		/// </summary>
		string pointsData = string.Empty;
		string message = string.Empty;
		bool isShowedFullDetails;
		bool isShowingFullDetails;

		/// <summary>
		/// The only constructor that fills the texts. The others leave both as empty strings.
		/// </summary>
		public PointsView(string points, string message) : base (PlatformUtility.context)
		{
			// The fields are set before Initialize, which copies them into the text views once, so
			// later changes to these fields would not reach the screen.
			pointsData = points;
			this.message = message;
			Initialize();
		}

		public PointsView (Context context) : base (context)
		{
			Initialize ();
		}

		public PointsView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Initialize ();
		}

		public PointsView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Initialize ();
		}

		void Initialize ()
		{
			var inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			var view = inflater.Inflate (Resource.Layout.PointsView, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			var backgroundView = view.FindViewById<RelativeLayout> (Resource.Id.pointsView_mainViewGroup);
			ScreenSizeUtility.UpdateRelativePosition (backgroundView);
			var pointsTextView = view.FindViewById<TextView> (Resource.Id.pointsView_pointsText);
			ScreenSizeUtility.UpdateRelativePosition (pointsTextView);
			var titleTextView = view.FindViewById<TextView> (Resource.Id.pointsView_textView);
			ScreenSizeUtility.UpdateRelativePosition (titleTextView);

			var backButton = view.FindViewById<Button> (Resource.Id.pointsView_backButton);
			ScreenSizeUtility.UpdateRelativePosition (backButton);

			pointsTextView.Text = pointsData;
			pointsTextView.Typeface = MainActivity.OCRFont;
			titleTextView.Text = message;

			// The cast assumes the view lives in a MainActivity context. Any other context makes
			// the cast throw when the view is tapped.
			view.Click += (sender, e) => {
				((MainActivity)Context).BackToPreviousView();
			};
			// The back button does the same as a tap on the layout.
			backButton.Click += (sender, e) => ((MainActivity)Context).BackToPreviousView();
			this.AddView (view);
		}
	}

}
