namespace Evlelor.Core
{
	/// <summary>
	/// Image settings shared with the platform code; Configuration.Init sets the pattern.
	/// </summary>
	public class CoreImageUtility
	{
		/// <summary>
		/// {0} is the picture path, {1} the target width.
		/// </summary>
		public static string PICTURE_URL_PATTERN;
	}
}
