/*
 * Android activity locked to portrait that, when created, stores itself as
 * PlatformUtility.context, the shared context the views use to inflate layouts and reach the UI
 * thread.
 */
namespace Evlelor.App
{
	using Android.App;
	using Android.Content.PM;
	using Android.OS;
    using Android.Views;
    using Evlelor.Core;
    using Evlelor.Core.PlatformUtilities;

	[Activity (ScreenOrientation = ScreenOrientation.Portrait)]
	public class BaseActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			PlatformUtility.context = this;
    	}
		
		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			base.OnCreateOptionsMenu (menu);
			// Returning true lets the options menu be shown.
			return true;
		}
		
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			return base.OnOptionsItemSelected (item);
		}
	}

}
