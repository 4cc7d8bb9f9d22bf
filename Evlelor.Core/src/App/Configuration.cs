/*
 * Holds static app settings and turns them into endpoints and setup for other services. Init
 * copies MAIN_LINK into the service, sync and image URL fields and installs a certificate check.
 * It then runs VersionInit and one mode-specific method chosen by CONFIGURATION_MODE. Values read
 * from these fields before Init runs still hold their initial values.
 */
using System;
using Evlelor.Core;

namespace Evlelor.App
{
	/// <summary>
	/// Static app settings; Init must run before the services that read these endpoints are used.
	/// </summary>
	public class Configuration
    {
		public static int Version = 20150402;
        
        public static string APP_NAME_IPHONE = "com.example.card.client.iphone";
        public static string APP_NAME_ANDROID = "com.example.card.client.android";
		
		public static string FACEBOOK_CLIENT_ID = "FACEBOOK_CLIENT_ID_PLACEHOLDER";
		public static string VK_CLIENT_ID = "VK_CLIENT_ID_PLACEHOLDER";

        /// <summary>
        /// MAIN_LINK is the base of every URL that Init derives and of REACHIBILITY_SERVER, so
        /// changing it after Init leaves the derived URLs on the old base.
        /// </summary>
        public static string MAIN_LINK = "https://sync.loyalty.example";
        
        public static string APP_DOWNLOAD_LINK = string.Empty;
        public static ConfigurationMode CONFIGURATION_MODE = ConfigurationMode.PRODUCTION;
        public static bool DEV_RESET_ICLOUD = false;
        public static string NativeCSS;
        /// <summary>
        /// Only InitUploadContentMode sets this to true, and nothing shown resets it.
        /// </summary>
        public static bool UPLOAD_DB_MODE;
        public static bool IGNORE_KEYCHAIN;

        public static bool GOOGLE_ANALYTICS_ENABLE = false;
        public static string GOOGLE_ANALYTICS_TRACKING_ID = "GOOGLE_ANALYTICS_TRACKING_ID_PLACEHOLDER";

        public Configuration()
        {
        }

        /// <summary>
        /// Derives every endpoint from MAIN_LINK, so MAIN_LINK has to be final before this call.
        /// </summary>
        public static void Init ()
        {
            RemoteBusinessService.MAIN_LINK = MAIN_LINK;
            // FEED_URL ends with "db_version=" so callers append the version, while
            // FILTERED_FEED_URL takes format arguments {0} for the version and {1} for the client
            // id.
            SyncParser.FEED_URL = MAIN_LINK + "/feed/sync/changedFilteredData.php?db_version=";
            SyncParser.FILTERED_FEED_URL = MAIN_LINK + "/feed/sync/changedFilteredData.php?db_version={0}&idClient={1}";
            // Format argument {0} is the image path and {1} the target width, the reverse of their
            // order in the query string.
            CoreImageUtility.PICTURE_URL_PATTERN = MAIN_LINK + "/image/evlelor/small.php?targetWidth={1}&path={0}";

            // This callback is process-wide, so every ServicePointManager connection is refused
            // unless the platform reports no policy errors.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = AcceptValidCertificates;


            // VersionInit runs before the mode-specific setup, so a mode method could still
            // override its values.
            VersionInit ();

			// Any mode other than PRODUCTION or UPLOAD_CONTENT_MODE falls back to development
			// setup.
			if (Configuration.CONFIGURATION_MODE == ConfigurationMode.PRODUCTION)
				InitProduction ();
            else if (Configuration.CONFIGURATION_MODE == ConfigurationMode.UPLOAD_CONTENT_MODE)
                InitUploadContentMode ();
          	else
				InitDevelopment ();
        }

        protected static void InitUploadContentMode ()
        {
            Configuration.UPLOAD_DB_MODE = true;
        }

		protected static void InitDevelopment ()
		{
            Configuration.NativeCSS = "http://192.168.0.10/~devuser/loyalty/style_server.css";
		}

		protected static void InitProduction ()
		{
			Configuration.NativeCSS = null;
		}

		public static string REACHIBILITY_SERVER
		{
			get {
				return Configuration.MAIN_LINK.Replace ("https://", string.Empty).Replace ("http://", string.Empty);
			}
		}

		public static string ShortDateFormat {
			get { return "dd.MM"; }
		}

		public static string DateFormat
		{
			get { return "dd.MM.yy"; }
		}

		public static string DayFormat
		{
			// "dddd" yields the full weekday name in the current culture.
			get { return "dddd"; }
		}

        /// <summary>
        /// Returns true only when the platform reported no SSL policy errors.
        /// </summary>
        public static bool AcceptValidCertificates(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Overwrites the field initializer values of the client ids and the download link, and
        /// turns on every registration prompt.
        /// </summary>
        public static void VersionInit ()
		{
            Localization.str_официанту = "администратору";
			ClientService.ShowRegistrationOnApplicationStart = true;
			ClientService.ShowRegistrationOnAction = true;
			ClientService.ShowRegistrationOnPresent = true;

            Configuration.FACEBOOK_CLIENT_ID = "FACEBOOK_CLIENT_ID_PLACEHOLDER";
            Configuration.VK_CLIENT_ID = "VK_CLIENT_ID_PLACEHOLDER";
            Configuration.APP_DOWNLOAD_LINK = "download.example/app/58";
		}
		
	}
}
