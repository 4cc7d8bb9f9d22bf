/*
 * Holds one static, publicly writable localized string field.
 */
namespace Evlelor.App
{
	public static class Localization
	{
        public static string str_официанту = "официанту";
	}
}
