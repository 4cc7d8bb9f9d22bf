/*
 * Shows a full-screen splash image, waits about one second on a background thread, then switches
 * to MainActivity with a fade. OnCreate builds the view and starts the timer thread. The thread
 * hands control back to the UI thread, which calls startPage only if the splash is still open.
 */
using System;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Evlelor.Core.PlatformUtilities;

namespace Evlelor.App
{
	/// <summary>
	/// NoHistory keeps this activity out of the back stack, so pressing Back in MainActivity does
	/// not return here.
	/// </summary>
	[Activity (NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashScreen : Activity
	{
		public SplashScreen ()
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
            
			Console.WriteLine ("SplashScreen.OnCreate");
			PlatformUtility.context = this;
			Console.WriteLine ("SplashScreen.OnCreate 2");

			ImageView splashImage = new ImageView (this);
			splashImage.SetScaleType (ImageView.ScaleType.CenterCrop);
            splashImage.SetImageDrawable(ImageUtility.FormatARGB8888(Resource.Drawable.splash));

			FrameLayout splashContainer = new FrameLayout (this);
			splashContainer.AddView (splashImage);
			AddContentView (splashContainer, new FrameLayout.LayoutParams (FrameLayout.LayoutParams.FillParent, FrameLayout.LayoutParams.FillParent));

			splashScreenTread ();

		}

		void splashScreenTread ()
		{
			Thread splashScreenThread = new Thread (new ThreadStart (delegate() {
				try {
					// Ten sleeps of 100 ms each (i = 0, 100, ..., 900) give roughly one second of
					// splash.
					for (int i = 0; i < 1000; i += 100) {
						Thread.Sleep (100);
					}
				} catch (Exception excp) {
				} finally {
				}            
				//to invoke operations on Main Thread:
				RunOnUiThread (delegate() {
					// Back may have closed the splash meanwhile; then the app stays closed.
					if (!IsFinishing) {
						startPage ();
					}
				});
			}));
			splashScreenThread.Start ();
		}

		void startPage ()
		{
			Finish ();
			Intent intent = new Intent (this, typeof(MainActivity));
			StartActivity (intent);
			// Swaps the default switch animation for the platform fade-out and fade-in.
			OverridePendingTransition (Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
		}
	}
}
