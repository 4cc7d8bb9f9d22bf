using System;
using System.Net;
using System.Text;
using System.IO;

namespace Evlelor.App
{
	/// <summary>
	/// Сервис по закачке файлоав.
	/// </summary>
	public static class DownloadService
	{
		/// <summary>
		/// Downloads the PD.
		/// </summary>
		/// <returns>The PD.</returns>
		/// <param name="documentURL">Document URL.</param>
		public static string DownloadPDFDocument(string documentURL)
		{
			if (documentURL == null)
				return string.Empty;
			
			// "%20" is turned back into a space before escaping, so names that are already encoded
			// are not encoded twice: "a%20b.pdf" stays "a%20b.pdf", not "a%2520b.pdf".
			documentURL = Uri.EscapeUriString(documentURL.Replace("%20", " "));
			// The cache file is named by the hash of the file name only. URLs that end in the same
			// name share one file.
			var localFileName = Path.GetFileName (documentURL).GetHashCode() + ".pdf";
			var folder = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			
			Directory.CreateDirectory(folder + "/" + "pdf");
			
			var localFilePath = folder + "/" + "pdf" + "/" + localFileName;
			
			// An existing file is returned without downloading, so a cached copy is never
			// refreshed.
			if (File.Exists(localFilePath))
			{
				return localFilePath;
			}

			WebClient webClient = new WebClient();
			webClient.Encoding = Encoding.UTF8;
			
			try
			{
				Console.WriteLine("download " + documentURL);
				var data = webClient.DownloadData(documentURL);
				
				if (data != null)
				{
					var mFile = new Java.IO.File(localFilePath);
					
					if (!mFile.Exists())
					{
						mFile.CreateNewFile();
					}
					
					var mStream = new Java.IO.FileOutputStream(mFile);
					try {
						mStream.Write(data);
					} finally {
						mStream.Close(); 
					}
				}
			} catch (Exception e) {
				Console.WriteLine(e);
				// A partial file would be served from the cache on every later call.
				File.Delete(localFilePath);
				localFilePath = string.Empty;
			}
			
			// An empty string when the download or the write threw.
			return localFilePath;
		}
	}
}
