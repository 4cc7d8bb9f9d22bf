/*
 * Full-screen view that inflates the default main layout and slides its menu control 200 pixels to
 * the right each time it is tapped. The shared instance is built lazily from
 * PlatformUtility.context on first access to Instance.
 */
namespace Evlelor.App
{
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Runtime;
    using Android.Util;
    using Android.Widget;
    using Android.Views;
    using Android.Views.Animations;
    using Evlelor.Core.PlatformUtilities;

	public class MainView : RelativeLayout
	{
		public MainView(Context context) : base(context)
		{
			Initialize();
		}
		
		public MainView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}
		
		public MainView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}
		private static MainView instance = null;
		public static MainView Instance {
			get {
				if (instance == null){
					instance = new MainView(PlatformUtility.context);
				}
				return instance;
			}
		}

		void Initialize ()
		{
			LayoutInflater inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			View view = inflater.Inflate (Resource.Layout.default_main, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			View menu = view.FindViewById (Resource.Id.menucontrol);

			menu.Click += (sender, e) => {
				moveView(menu);
			};

			AddView (view);
		}

    	private void moveView(View view){
		    // The animation moves the view only visually for 1000 ms; AnimationEnd then adds the
		    // same 200 to LeftMargin so the layout position matches. Repeated taps keep adding:
		    // three taps leave LeftMargin 600 above its start.
		    TranslateAnimation anim = new TranslateAnimation(0, 200, 0, 0);
		    anim.Duration = 1000;
		    anim.AnimationEnd += (sender, e) => {
				RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)view.LayoutParameters;
				layoutParams.LeftMargin = layoutParams.LeftMargin + 200;
				view.LayoutParameters = layoutParams;
		    };
		    view.StartAnimation(anim);
    	}
	}
}
