/*
 * Names two transliteration schemes, Gost and ISO, with fixed integer values.
 */
namespace Transliteration
{
	public enum TransliterationType
	{
		Gost = 0,
		ISO = 1
	}
}
