/*
 * Derives the application class from EvlelorApplication without adding any behaviour.
 */
using Android.App;
using Android.Runtime;

namespace com.evlelor.android.cyvalor
{
	internal class CustomApplication : Evlelor.App.EvlelorApplication
	{
		public CustomApplication ()
		{
		}
	}
}
