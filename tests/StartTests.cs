/*
 * Walks the game from launch through the intro, the title and the first mode entry, then checks
 * the title's gates, the language chosen from a system language, and that a save outlives a second
 * start. Each test begins with start or toTitle, then feeds scripted steps to run and checks the
 * text dump in screen and the state fields.
 */
using System.Reflection;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void IntroTypesTheStoryThenSkipLeadsThroughTheLogoToTheTitleThenTheDailyBonus()
		{
			start();
			run("wait 3");
			Assert.Equal(GameManager.STATE.intro, GM.state);
			// Three seconds in, the intro has typed only its first word, so the whole opening
			// sentence must not be on screen yet.
			Assert.Contains("IntroScene/letters_0: Once", screen);
			Assert.DoesNotContain("Once upon a time, in a peaceful kingdom", screen);

			run("key Escape", "wait 2");
			Assert.Equal(GameManager.STATE.title, GM.state);
			Assert.Contains("Timing Hero", screen);
			Assert.Contains("Classic Mode", screen);
			Assert.Contains("Colosseum", screen);
			Assert.Contains("Raid", screen);
			Assert.DoesNotContain("IntroScene", screen);

			// started as the README says (no TH_WWW_SERVER): the stand-in tells today's date
			System.Environment.SetEnvironmentVariable("TH_WWW_SERVER", null);
			run("call GameManager onClassic", "wait 2");
			Assert.Contains("Canvas/HeroScene/goDailyBonus/txtDailyBonus: 1Gem(s) recieved.", screen);
			Assert.Contains("resource_dia: ♦ 1", screen);
			noErrors();
		}

		[Fact]
		public void ColosseumStaysLockedWithFewerThanThreeHeroes()
		{
			toTitle();
			run("call GameManager onColosseum");
			Assert.Contains("At least 3 heroes needed.", screen);
			Assert.Equal(GameManager.STATE.title, GM.state);
			run("call GameManager onRaid");
			Assert.Equal(GameManager.STATE.title, GM.state);
		}

		[Theory]
		[InlineData("Korean", LanguageManager.LANGUAGE.Korean)]
		[InlineData("Arabic", LanguageManager.LANGUAGE.Arabic)]
		public void SystemLanguageChoosesTheTable(string _systemLanguage, LanguageManager.LANGUAGE _language)
		{
			toTitle(_systemLanguage);
			Assert.Equal(_language, LanguageManager.instance.language);
			// The expected caption comes from the private texts table, read by reflection and
			// indexed first by LANGUAGE and then by TEXTKEY. Arabic is reshaped by ArabicFixer
			// before comparing because the screen holds that form.
			var table = ((string[][])typeof(LanguageManager).GetField("texts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(LanguageManager.instance))[(int)_language];
			string classic = table[(int)LanguageManager.TEXTKEY.titleScene_mode_classic];
			if (_language == LanguageManager.LANGUAGE.Arabic)
				classic = ArabicSupport.ArabicFixer.Fix(classic, true, false);
			Assert.Contains("ui_logo_start: " + classic, screen);
		}

		[Fact]
		public void SavedProgressSurvivesARestart()
		{
			toTitle();
			player.dia = 42;
			player.saveEtc();
			UnityEngine.PlayerPrefs.Save();
			// _keepSave keeps the flushed PlayerPrefs, so 42 must be read back from the saved data
			// after the restart.
			start(_keepSave: true);
			run("wait 1");
			Assert.Equal(42, player.dia);
		}
	}
}
