/*
 * Checks that item upgrades pay with gold or, when gold is short, with gems through a payment
 * popup, and that popup focus stacks and unwinds in order. Each test begins with `toUpgrade`,
 * which rebuilds the scene on a new prefs file, so no test sees another's save. The tests then
 * drive the game with `run` command strings and read the outcome from `GM` and `player`.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class EconomyTests
	{
		/// <summary>
		/// Text of the upgrade screen's detail panel, which holds the "current -&gt; next" preview
		/// of the selected item.
		/// </summary>
		static string detail { get { return UpgradeScene.instance.detail.text; } }

		[Fact]
		public void UpgradeRaisesEachStatToThePreviewedValue()
		{
			toUpgrade();
			GM.gold = 1000000;
			for (int item = 0; item < 4; item++)
			{
				run("call UpgradeScene onItem " + item);
				// Captures both sides of the preview after the first blank line. For example,
				// "\n\n 12 -> 15" gives groups "12" and "15".
				var preview = Regex.Match(detail, @"\n\n ([\d.,]+) -> ([\d.,]+)");
				Assert.True(preview.Success, detail);
				int level = GM.itemLevels[item];
				run("call UpgradeScene onUpgrade");
				Assert.Equal(level + 1, GM.itemLevels[item]);
				// After one upgrade, the old "next" value must be the new current value. The
				// detail text is cut at the preview so that its heading is skipped.
				Assert.StartsWith("\n\n " + preview.Groups[2].Value + " -> ", detail.Substring(detail.IndexOf("\n\n ")));
			}
			// These are the values expected after one upgrade of each of the four items from a
			// fresh save.
			Assert.Equal(5, player.level);
			Assert.Equal(2, player.saveStats[0].lv_regen);
			Assert.True(GM.gold < 1000000);
		}

		[Fact]
		public void DiaPaymentTakesGemsAndCallsBackTheUpgradeScreen()
		{
			toUpgrade();
			// Zero gold makes `onUpgrade` fall through to the gem payment popup instead of
			// upgrading at once.
			GM.gold = 0;
			player.dia = 10;
			run("call UpgradeScene onItem 0", "call UpgradeScene onUpgrade");
			Assert.Equal(GameManager.UI_FOCUS.popupDiaPay, GM.getFocusedUI());
			Assert.Contains("goDiaPayPopup", screen);
			run("call GameManager onDiaPay");
			Assert.Equal(2, GM.itemLevels[0]);
			Assert.True(player.dia < 10);
			Assert.Equal(GameManager.UI_FOCUS.game, GM.getFocusedUI());
			Assert.DoesNotContain("goDiaPayPopup", screen);
		}

		[Fact]
		public void DiaPaymentRefusesWhenGemsAreShortAndOpensTheShop()
		{
			toUpgrade();
			GM.gold = 0;
			// With no gems the payment is refused, so the level stays at 1 and the gem count stays
			// at 0. The shop gets focus only after the three-second wait.
			player.dia = 0;
			run("call UpgradeScene onItem 0", "call UpgradeScene onUpgrade", "call GameManager onDiaPay");
			Assert.Equal(1, GM.itemLevels[0]);
			Assert.Equal(0, player.dia);
			Assert.Contains("Not enough", screen, System.StringComparison.OrdinalIgnoreCase);
			run("wait 3");
			Assert.Equal(GameManager.UI_FOCUS.popupShop, GM.getFocusedUI());
		}

		[Fact]
		public void PopupFocusStacksOverTheScreenAndReturnsToIt()
		{
			// Each popup takes focus over the previous one, and hiding it gives focus back. Escape
			// on the bare upgrade screen leaves for hero select, where no UI has focus.
			toUpgrade();
			Assert.Equal(GameManager.UI_FOCUS.game, GM.getFocusedUI());
			run("call UpgradeScene showAdAsk");
			Assert.Equal(GameManager.UI_FOCUS.popupAdAsk, GM.getFocusedUI());
			run("call GameManager showShopPopup");
			Assert.Equal(GameManager.UI_FOCUS.popupShop, GM.getFocusedUI());
			run("call GameManager hideShopPopup");
			Assert.Equal(GameManager.UI_FOCUS.popupAdAsk, GM.getFocusedUI());
			run("call UpgradeScene hideAdAsk");
			Assert.Equal(GameManager.UI_FOCUS.game, GM.getFocusedUI());
			run("key Escape");
			Assert.Equal(GameManager.STATE.selectHero, GM.state);
			Assert.Equal(GameManager.UI_FOCUS.none, GM.getFocusedUI());
		}
	}
}
