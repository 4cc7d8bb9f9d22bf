/*
 * Builds the Latin form one character at a time. Lowercase Russian letters come straight from the
 * gost table; capitals are looked up in lowercase and their Latin string gets an uppercase first
 * letter; every other character is copied unchanged.
 */
using System.Collections.Generic;
using System.Text;

namespace Transliteration
{
	/// <summary>
	/// Russian Cyrillic to Latin letters after GOST 7.79 system B; other characters stay as they are.
	/// </summary>
	public static class Transliteration
	{
		private static readonly Dictionary<char, string> gost = new Dictionary<char, string> {
			{'а', "a"}, {'б', "b"}, {'в', "v"}, {'г', "g"}, {'д', "d"}, {'е', "e"}, {'ё', "yo"},
			{'ж', "zh"}, {'з', "z"}, {'и', "i"}, {'й', "j"}, {'к', "k"}, {'л', "l"}, {'м', "m"},
			{'н', "n"}, {'о', "o"}, {'п', "p"}, {'р', "r"}, {'с', "s"}, {'т', "t"}, {'у', "u"},
			{'ф', "f"}, {'х', "x"}, {'ц', "cz"}, {'ч', "ch"}, {'ш', "sh"}, {'щ', "shh"}, {'ъ', "``"},
			{'ы', "y`"}, {'ь', "`"}, {'э', "e`"}, {'ю', "yu"}, {'я', "ya"}
		};

		public static string Front (string text)
		{
			if (text == null) {
				return null;
			}
			StringBuilder result = new StringBuilder ();
			foreach (char c in text) {
				string latin;
				if (gost.TryGetValue (c, out latin)) {
					result.Append (latin);
				} else if (gost.TryGetValue (char.ToLower (c), out latin)) {
					// Only the first letter is raised: 'Щ' gives "Shh", and 'Ъ' stays "``" because
					// a backtick has no capital.
					result.Append (char.ToUpper (latin [0]) + latin.Substring (1));
				} else {
					result.Append (c);
				}
			}
			return result.ToString ();
		}
	}
}
