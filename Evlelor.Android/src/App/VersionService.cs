/*
 * Forces an update when the installed build is older than the minimum allowed. It reads the
 * minimum and the download link from Constants. If Configuration.Version is lower and a context is
 * set, it shows a dialog on the UI thread whose OK button opens the link with an ActionView
 * intent. The EventHandler signature lets it be attached directly to an event.
 */
using System;
using Android.Content;
using Android.App;
using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;
using Android.Net;

namespace Evlelor.App
{
	public static class VersionService
	{
		public static void CheckForUpdateVersion(object sender, EventArgs args)
		{
            string android_version_min = Constants.GetStringConstant("adroid_version_min_allowed");
            var actualVersionLink = Constants.GetStringConstant("android_version_link");
            Console.WriteLine("actualVersionLink = " + actualVersionLink);
			int version = 0;
            // A missing or non-numeric minimum leaves version at 0, so no prompt appears unless
            // Configuration.Version is negative.
            int.TryParse(android_version_min, out version);
            if (Configuration.Version < version && PlatformUtility.context != null)
			{
				((Activity)PlatformUtility.context).RunOnUiThread(() =>
				{
					AlertDialog.Builder alertDialog = new AlertDialog.Builder(PlatformUtility.context);
    				alertDialog.SetTitle("Версия приложения устарела");
    				alertDialog.SetMessage("Уважаемый клиент, чтобы продолжить пользоваться программой лояльности, нажмите ОК для обновления");
    				alertDialog.SetPositiveButton("OK", (s, e) => {
							using (var intent = new Intent(Android.Content.Intent.ActionView, 
							        Android.Net.Uri.Parse(actualVersionLink)))
								PlatformUtility.context.StartActivity(intent);
    				});

    				alertDialog.Show();
				});
		    }
			
		}
	}
}
