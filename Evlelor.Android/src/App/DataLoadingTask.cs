using System;
using Android.OS;
using Evlelor.Core;

namespace Evlelor.App
{
	/// <summary>
	/// Syncs the data in the background and calls back on the UI thread when it is done.
	/// </summary>
	public class DataLoadingTask : AsyncTask
	{
		private readonly System.Action callback;

		public DataLoadingTask (System.Action callback)
		{
			this.callback = callback;
		}

		protected override void OnPreExecute ()
		{
			EventsHandler.ReachedOnDataUpdateStarted (this);
		}

		protected override Java.Lang.Object DoInBackground (params Java.Lang.Object[] @params)
		{
			DataUpdateUtil.UpdateData ();
			return null;
		}

		protected override void OnPostExecute (Java.Lang.Object result)
		{
			EventsHandler.ReachedOnDataUpdateFinished (this);
			callback ();
		}
	}
}
