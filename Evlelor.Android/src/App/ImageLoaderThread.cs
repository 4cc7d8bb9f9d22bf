using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Android.App;

namespace Evlelor.App
{
	/// <summary>
	/// Downloads the pictures that views ask for, one at a time, into Personal/img under the URL's
	/// file name, and has the view that asked show it.
	/// </summary>
	public class ImageLoaderThread
	{
		public static ImageLoaderThread Instance;

		private readonly Queue<KeyValuePair<string, CustomImageView>> queue = new Queue<KeyValuePair<string, CustomImageView>> ();

		public void AddImage (string url, CustomImageView view)
		{
			lock (queue) {
				queue.Enqueue (new KeyValuePair<string, CustomImageView> (url, view));
				Monitor.Pulse (queue);
			}
		}

		public void Start ()
		{
			string folder = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), "img");
			while (true) {
				KeyValuePair<string, CustomImageView> item;
				lock (queue) {
					while (queue.Count == 0) {
						Monitor.Wait (queue);
					}
					item = queue.Dequeue ();
				}
				string file = Path.Combine (folder, Path.GetFileName (item.Key));
				try {
					if (!File.Exists (file)) {
						Directory.CreateDirectory (folder);
						using (WebClient client = new WebClient ()) {
							client.DownloadFile (item.Key, file + ".part");
						}
						File.Move (file + ".part", file);
					}
					CustomImageView view = item.Value;
					((Activity)view.Context).RunOnUiThread (() => {
						// The view looks for its file again on the next draw.
						view.ImageURL = view.ImageURL;
						view.Invalidate ();
					});
				} catch (Exception ex) {
					Console.WriteLine ("image " + item.Key + ": " + ex.Message);
				}
			}
		}
	}
}
