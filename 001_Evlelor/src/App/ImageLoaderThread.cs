using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace Evlelor.App
{
	/// <summary>
	/// Downloads the pictures that views ask for, one at a time, into Personal/img under the URL's
	/// file name, and redraws the view that asked.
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
					item.Value.Invalidate ();
				} catch (Exception ex) {
					Console.WriteLine ("image " + item.Key + ": " + ex.Message);
				}
			}
		}
	}
}
