/*
 * Moves bundled content between the app package, local storage and the server.
 * RestoreBundleContent copies packaged images and the database out of the assets. When
 * Configuration.UPLOAD_DB_MODE is on, Init makes the local database get posted to the server after
 * each data update.
 */
namespace Evlelor.App.Experemental
{
	using System;
	using System.IO;
	using System.Net;
	using Evlelor.Core;
	using Evlelor.Core.PlatformUtilities;

	public static class ContentUtility 
	{
		public static string UPLOAD_DB_TO_SERVER = Configuration.MAIN_LINK + "/action/util/postdb.php";

		/// <summary>
		/// Each call adds another handler, so calling Init twice uploads twice per update.
		/// </summary>
		public static void Init ()
		{
			if (Configuration.UPLOAD_DB_MODE) {
				EventsHandler.OnDataUpdateFinished += (sender, e) => {
					UploadPrebuildDB();
				};
			}
		}
		
		public static void RestoreBundleContent ()
		{
			// Images are copied before the database. An exception in either is only logged, and a
			// failure while copying images skips the database restore.
			try {
				RestoreFolderContent("img", ".jpg");
				IPlatformUtility.Instance.RestoreDB("app.db3");
			} catch (Exception ex) {
				Console.WriteLine (ex);
			}
		}

		public static void UploadPrebuildDB ()
		{
			string publicPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string path = Path.Combine (publicPath, "app.db3");
			// The whole file is read before the try, so a missing database throws to the caller
			// instead of being logged.
			byte[] data = File.ReadAllBytes(path);

			try {
				using (WebClient webClient = new WebClient()) {
					Console.WriteLine ("Upload DB to " + UPLOAD_DB_TO_SERVER);
					// UploadData sends the raw bytes with POST and blocks until the server
					// replies.
					webClient.UploadData(UPLOAD_DB_TO_SERVER, data);
				}
			} catch (Exception ex) {
				Console.WriteLine(ex.Message);
				Console.WriteLine(ex.StackTrace);
			}
		}

		private static void RestoreFolderContent (String targetFolder, String extension)
		{
			string publicPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			System.IO.Directory.CreateDirectory (Path.Combine(publicPath, targetFolder));
			
			// Every asset under Content/<folder> is copied into the same-named folder in the
			// Personal directory; FileMode.Create overwrites existing files.
			foreach (String fileName in PlatformUtility.context.Assets.List("Content/" + targetFolder)) {
				using (Stream input = PlatformUtility.context.Assets.Open ("Content/" + targetFolder + "/"+ fileName)) {
					Console.WriteLine("file = " + fileName);
					
					String fileTitle = Path.GetFileName(fileName);
					
					string path = Path.Combine(publicPath,targetFolder + "/"+fileTitle);
					Console.WriteLine("restoring " + path);
					
					using (FileStream fileStream = System.IO.File.Open(path, FileMode.Create))
					{
						byte[] buffer = new byte[4096];
						int bytesRead;
						while((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
						{
							fileStream.Write(buffer, 0, bytesRead);
						}
					}
				}
			}
		}
	}
}
