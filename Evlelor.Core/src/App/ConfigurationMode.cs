/*
 * Lists the app's configuration modes (development, production and content upload) as values zero
 * to two.
 */
namespace Evlelor.App
{
	public enum ConfigurationMode
	{
		DEVELOPMENT 	= 0,
		PRODUCTION 		= 1,
        UPLOAD_CONTENT_MODE = 2
	}
}
