/*
 * Reads the private `texts` table of a new `LanguageManager` through reflection. It checks that
 * all 12 languages have as many entries as English and that each entry uses the same `{n}`
 * placeholders.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class LanguageTests
	{
		[Fact]
		public void EveryTableMatchesTheEnglishEntryByEntry()
		{
			var texts = (string[][])typeof(LanguageManager).GetField("texts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(new LanguageManager());
			var english = texts[(int)LanguageManager.LANGUAGE.English];
			Assert.Equal(12, texts.Length);
			for (int l = 0; l < texts.Length; l++)
			{
				Assert.True(english.Length == texts[l].Length, (LanguageManager.LANGUAGE)l + " has " + texts[l].Length + " entries");
				for (int i = 0; i < english.Length; i++)
				{
					// The placeholders are sorted, so a translation may reorder them, but every
					// repeat must match. "{0} {0}" against "{0}" fails. Only single-digit
					// placeholders are matched.
					var expected = Regex.Matches(english[i], @"\{\d\}").Select(m => m.Value).OrderBy(v => v);
					var actual = Regex.Matches(texts[l][i], @"\{\d\}").Select(m => m.Value).OrderBy(v => v);
					Assert.True(expected.SequenceEqual(actual), (LanguageManager.LANGUAGE)l + " entry " + i + ": " + texts[l][i]);
				}
			}
		}
	}
}
