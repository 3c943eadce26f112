/*
 * Drives the shop, the store purchases, the starter packages, the ads, the induce popups, the
 * pause and option menus, the notifications, the social calls and the first-visit tips through
 * host commands. Billing results come from `Billing.completeForTest`. Printed lines such as
 * "[store]", "[ad]" and "[social]" are captured by `output`, and saved state is read back through
 * `PlayerPrefs`. Most tests start from `toUpgrade`, `toTitle` or `toBattle`, so each one begins on
 * a new save.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>Shop, store, packages, ads, induce popups, pause and options, game tips, notifications, achievements.</summary>
	public class ServiceTests
	{
		static StarterPackageManager SPM { get { return StarterPackageManager.instance; } }
		static string text(LanguageManager.TEXTKEY _key) { return LanguageManager.instance.getText(_key); }
		/// <summary>
		/// Reads a field by name, public or not. `GetField` returns null for an unknown name, so
		/// the call then throws `NullReferenceException`.
		/// </summary>
		static T get<T>(object _o, string _field) { return (T)_o.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(_o); }
		/// <summary>
		/// Looks up the localized price of a configured product. `First` throws if no product has
		/// that id.
		/// </summary>
		static string price(string _id) { return NPSettings.Billing.Products.First(p => p.ProductIdentifier == _id).LocalizedPrice; }

		/// <summary>What the game and the stand-ins print while the commands run.</summary>
		static string output(params string[] _commands)
		{
			// Swaps `Console.Out` for a buffer while the commands run. The `finally` block
			// restores the old writer even when a command throws, so later output is not lost.
			var old = Console.Out;
			var sw = new StringWriter();
			Console.SetOut(sw);
			try { run(_commands); }
			finally { Console.SetOut(old); }
			return sw.ToString();
		}

		[Fact]
		public void ShopListsTheStorePricesBuyingAsksTheStoreAndOnlyACompletedPurchaseGrants()
		{
			toUpgrade();
			// The store's product list must be the shop item ids in order, followed by the three
			// package ids.
			Assert.Equal(GM.shopItems_id.Concat(new[] { SPM.packageProductID_1, SPM.packageProductID_2, SPM.packageProductID_3 }), NPSettings.Billing.Products.Select(p => p.ProductIdentifier));
			run("call GameManager showShopPopup");
			Assert.Equal(GameManager.UI_FOCUS.popupShop, GM.getFocusedUI());
			// A newline is appended to both sides, so each price must end its line. A price that
			// is only a prefix of the shown text does not match.
			for (int i = 0; i < 12; i++)
				Assert.Contains("goShopPopup/priceTexts_" + i + ": " + price(GM.shopItems_id[i]) + "\n", screen + "\n");

			var cover = get<GameObject>(GM, "goCover");
			bool coverShown = false;
			NpManager.instance.gameObject.SetActive(false);
			// Records whether the cover was visible at the moment the transaction-finished event
			// fired. The test expects it shown then and hidden afterwards.
			Billing.TransactionFinishedEvent += _t => coverShown = cover.activeSelf;
			NpManager.instance.gameObject.SetActive(true);
			// Buying only sends the request to the store. No gems arrive and no flag is set until
			// the purchase completes.
			Assert.Contains("[store] buy dia_02", output("call GameManager onShopItem 1"));
			Assert.True(coverShown);
			Assert.False(cover.activeSelf);
			Assert.Equal(0, player.dia);
			Assert.False(player.isPassedInduce_3);

			// A completed purchase grants the gems and sets `isPassedInduce_3`. Later tests show
			// that this flag stops the interstitial ad and the "be stronger" popup.
			Billing.completeForTest("dia_02");
			Assert.Equal(60, player.dia);
			Assert.True(player.isPassedInduce_3);
			Assert.Contains("♦ 60 " + text(LanguageManager.TEXTKEY.popup_diaGet), screen);
			Assert.Contains("resource_dia: ♦ 60", screen);

			float gold = GM.gold;
			Billing.completeForTest("bounty_01");
			// A bounty pack adds the gold price factor times 11, rounded, and saves the total to
			// the first save slot.
			Assert.Equal(gold + Mathf.Round(GM.getGoldPricing() * 11f), GM.gold);
			Assert.Equal(GM.gold, player.saveStats[0].gold);

			player.heart = 2;
			Billing.completeForTest("heart_01");
			// `heart_01` adds 12 hearts, so 2 becomes 14.
			Assert.Equal(14, player.heart);
			Billing.completeForTest("heart_03");
			Assert.True(player.isPurchasedUnlimitedHearts);
			Assert.Equal(1, PlayerPrefs.GetInt("isPurchasedUnlimitedHearts"));
			noErrors();
		}

		[Fact]
		public void ShopGrantsTheStorePriceInGemsWithTheShownBonus()
		{
			toUpgrade();
			run("call GameManager showShopPopup");
			// Items 0–5 are gem packs and items 6–8 are bounty packs, and each has its own bonus
			// label. A missing "(+N%" label means no bonus.
			for (int i = 0; i < 9; i++)
			{
				var shown = Regex.Match(screen, "popup_shop_bonus_" + (i < 6 ? "dia_" + (i + 1) : "bounty_" + (i - 5)) + @": \(\+(\d+)%");
				float bonus = shown.Success ? int.Parse(shown.Groups[1].Value) / 100f : 0f;
				// Gems equal the dollar price rounded up, times 10, times one plus the bonus. For
				// example, "$4.99" with "(+20%" gives 5 × 10 × 1.2 = 60. A bounty pack pays the
				// gold price factor times that rounded amount.
				float gems = Mathf.Ceil(float.Parse(price(GM.shopItems_id[i]).TrimStart('$'), System.Globalization.CultureInfo.InvariantCulture)) * 10f * (1f + bonus);
				int dia = player.dia;
				float gold = GM.gold;
				Billing.completeForTest(GM.shopItems_id[i]);
				if (i < 6)
					Assert.Equal(dia + Mathf.Round(gems), player.dia);
				else
					Assert.Equal(gold + Mathf.Round(GM.getGoldPricing() * Mathf.Round(gems)), GM.gold);
			}
		}

		[Fact]
		public void TitleShowsThePackagesWithTimersAndHidesTheBoughtAndTheExpired()
		{
			toTitle();
			var s = screen;
			for (int i = 0; i < 3; i++)
			{
				Assert.Contains("goStarterPackages_" + i + "/txtStarterPackages_" + i + ": " + text(LanguageManager.TEXTKEY.package_packageName_1 + i), s);
				// The three package timers are expected to start just under 6, 24 and 48 hours.
				Assert.Matches("goStarterPackages_" + i + "/txtTimers_" + i + ": " + new[] { "5", "23", "47" }[i] + @":59:\d\d", s);
			}

			PlayerPrefs.SetInt("isPurchasedStarterPackages_0", 1);
			// The stored limit time is one second in the past, in the "MM/dd/yyyy HH:mm:ss"
			// format. Package 0 is marked bought and package 1 expired, so only package 2 should
			// remain.
			PlayerPrefs.SetString("starterPackLimitTimes_1", string.Format("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now.AddSeconds(-1)));
			PlayerPrefs.Save();
			// `_keepSave` reuses the same prefs file. The steps of `toTitle` are repeated by hand
			// because `toTitle` would start a new save.
			start(_keepSave: true);
			run("wait 1", "key Escape", "wait 2");
			Assert.Equal(GameManager.STATE.title, GM.state);
			Assert.DoesNotContain("goStarterPackages_0", screen);
			Assert.DoesNotContain("goStarterPackages_1", screen);
			Assert.Contains("goStarterPackages_2", screen);
		}

		[Fact]
		public void PackageAskShowsTheItemsAndPurchaseGoesUnpaidToTheStore()
		{
			toTitle();
			run("call StarterPackageManager showAskPowerPack");
			Assert.Equal(GameManager.UI_FOCUS.popupAskPackage, GM.getFocusedUI());
			// The screen prints newlines as a backslash and "n", so the expected text is escaped
			// the same way.
			Assert.Contains("txtPopupAskPackage_items: " + text(LanguageManager.TEXTKEY.package_detail_2).Replace("\n", "\\n"), screen);
			Assert.Contains("txtPopupAskPackage_price_dc: " + price("package_02"), screen);
			// The purchase only contacts the store. Focus returns to the main screen with no gems,
			// no unlimited hearts, and the package still listed.
			Assert.Contains("[store] buy package_02", output("call StarterPackageManager purchasePackage"));
			Assert.Equal(GameManager.UI_FOCUS.main, GM.getFocusedUI());
			Assert.DoesNotContain("goPopupAskPackage", screen);
			Assert.Equal(0, player.dia);
			Assert.False(player.isPurchasedUnlimitedHearts);
			Assert.Contains("goStarterPackages_1", screen);
			noErrors();
		}

		[Fact]
		public void CompletedStarterPackageGrantsGemsAndThreeArtifactPicks()
		{
			toUpgrade();
			// `package_01` grants 200 gems. After 3.2 seconds it opens three artifact picks in a
			// row, and each pick takes slot 0, confirms and waits 2.6 seconds.
			Billing.completeForTest("package_01");
			Assert.Equal(200, player.dia);
			Assert.True(player.isPassedInduce_3);
			Assert.Equal(1, PlayerPrefs.GetInt("isPurchasedStarterPackages_0"));
			run("wait 3.2");
			for (int i = 0; i < 3; i++)
			{
				Assert.Contains("txtPopupSelectArtifact_title", screen);
				run("call StarterPackageManager onSelect 0", "call StarterPackageManager onPickupConfirm", "wait 2.6");
			}
			Assert.False(SPM.isSelectingArtifacts);
			Assert.True(player.artifacts.Take(player.artifactSlot).Count(a => a != Player.ARTIFACT.none) >= 2);
			noErrors();
		}

		[Fact]
		public void CompletedPowerAndUnleashedPackagesGrantTheirRewards()
		{
			toUpgrade();
			int slots = player.artifactSlot;
			Billing.completeForTest("package_02");
			Assert.Equal(1000, player.dia);
			Assert.True(player.isPurchasedUnlimitedHearts);
			// `package_02` unlocks five more artifact slots and records them as unlocked by gems.
			Assert.Equal(slots + 5, player.artifactSlot);
			Assert.Equal(5, player.unlockedSlotByDia);
			Billing.completeForTest("package_03");
			// The gem total adds up: 1000 from `package_02` plus the `package_03` grant makes
			// 7000. The scroll counts are saved to `PlayerPrefs` as well.
			Assert.Equal(7000, player.dia);
			Assert.Equal(new[] { 6, 3, 6, 3 }, new[] { GM.damageMaxUpScrollCount, GM.damageLevelUpScrollCount, GM.healthMaxUpScrollCount, GM.healthLevelUpScrollCount });
			Assert.Equal(6, PlayerPrefs.GetInt("damageMaxUpScrollCount"));
			noErrors();
		}

		[Fact]
		public void PackagesPopupShowsOnEachUpgradeVisitUntilNeverShowAgain()
		{
			toTitle();
			// Only the tips are marked as passed. Unlike `passTips`, the never-show flag stays
			// off, so the packages popup appears.
			for (int i = 0; i < GM.isGameTipPassed.Length; i++)
				GM.isGameTipPassed[i] = true;
			run("call GameManager onClassic", "wait 1", "call HeroScene onSelect", "wait 1");
			Assert.Equal(GameManager.UI_FOCUS.popupShowPackages, GM.getFocusedUI());
			Assert.Contains("txtPopupShowPackages_starter_price_dc: " + price("package_01"), screen);
			run("key Escape");
			Assert.Equal(GameManager.UI_FOCUS.game, GM.getFocusedUI());
			Assert.DoesNotContain("goPopupShowPackages", screen);
			// Escape goes back to hero select, and selecting again is a new upgrade visit, so the
			// popup shows again.
			run("key Escape", "wait 1", "call HeroScene onSelect", "wait 1");
			Assert.Equal(GameManager.UI_FOCUS.popupShowPackages, GM.getFocusedUI());
			run("call StarterPackageManager NeverShowPackagesPopup");
			Assert.Equal(GameManager.UI_FOCUS.game, GM.getFocusedUI());
			run("key Escape", "wait 1", "call HeroScene onSelect", "wait 1");
			Assert.Equal(GameManager.UI_FOCUS.game, GM.getFocusedUI());
			Assert.DoesNotContain("goPopupShowPackages", screen);
			Assert.Equal(1, PlayerPrefs.GetInt("isCheckedNeverShowPackage"));
		}

		[Fact]
		public void InterstitialShowsBeforeTheResultWithTheSkipButtonAfterFiveSecondsUnlessAdsAreRemoved()
		{
			toUpgrade();
			// The ad prints "[ad] showing" and then closes on its own within 0.5 seconds. Only
			// then is the result popup marked done.
			GM.lastStage = 2;
			Assert.Contains("[ad] showing", output("call GameManager setState result 0"));
			Assert.Contains("goWaitPopup/ui_result_popup_waiting_title", screen);
			Assert.DoesNotContain("btnSkip", screen);
			run("wait 0.5");
			Assert.DoesNotContain("goWaitPopup", screen);
			Assert.True(get<bool>(ResultScene.instance, "popupDone"));

			run("call ResultScene onContinue", "wait 1");
			Assert.Contains("[ad] showing", output("call GameManager setState result 0"));
			UnityEngine.Object.Destroy(GameObject.Find("AdCloser"));	// an ad that does not close by itself
			// With the closer removed, the skip button is still absent at 4.5 seconds and present
			// at 5.5 seconds.
			run("wait 4.5");
			Assert.DoesNotContain("btnSkip", screen);
			run("wait 1");
			Assert.Contains("goWaitPopup/btnSkip/ui_result_popup_waiting_button", screen);
			run("call ResultScene onSkipWaiting", "wait 0.5");
			Assert.DoesNotContain("goWaitPopup", screen);
			Assert.True(get<bool>(ResultScene.instance, "popupDone"));

			// This flag, which a completed purchase sets, turns the interstitial off, so no "[ad]"
			// line is printed.
			player.isPassedInduce_3 = true;
			run("call ResultScene onContinue", "wait 1");
			Assert.DoesNotContain("[ad]", output("call GameManager setState result 0", "wait 0.5"));
			noErrors();
		}

		[Fact]
		public void FreeBonusShowsAVideoAdAndGrantsCreditsAHeartOrABuff()
		{
			toUpgrade();
			player.heart = 3;
			run("call UpgradeScene showAdAsk");
			Assert.Contains("popupAdAsk/popup_adAsk_title: " + text(LanguageManager.TEXTKEY.popup_adAsk_title), screen);
			// Option 0 grants gold and saves it, option 1 grants hearts, and option 2 grants a
			// buff. Each option shows a video ad first. The two-second waits let each reward popup
			// close before the next tap.
			Assert.Contains("[ad] showing", output("call UpgradeScene onAdAsk 0", "wait 0.5"));
			Assert.True(GM.gold > 0f);
			Assert.Equal(GM.gold, player.saveStats[0].gold);
			Assert.Contains(text(LanguageManager.TEXTKEY.popup_bountyGet), screen);
			run("wait 2", "call UpgradeScene onAdAsk 1", "wait 0.5");
			Assert.Contains(player.heart, new[] { 4, 8 });
			run("wait 2", "call UpgradeScene onAdAsk 2", "wait 0.5");
			Assert.Contains(player.buff, new[] { 1, 2 });
			run("wait 2");
			Assert.Equal(GameManager.UI_FOCUS.popupAdAsk, GM.getFocusedUI());
			noErrors();
		}

		[Fact]
		public void FreeBonusGivesGemsOncePerTwelveHoursAndRefusesAFullHeartOrASecondBuff()
		{
			toUpgrade();
			// The last gem charge is more than 12 hours old, so the first bonus gives 1, 3 or 5
			// gems and no gold. A second bonus inside the 12 hours gives gold instead.
			player.lastDiaChargeTime = DateTime.Now.AddHours(-12.1);
			run("call UpgradeScene showAdAsk", "call UpgradeScene onAdAsk 0", "wait 2.5");
			Assert.Contains(player.dia, new[] { 1, 3, 5 });
			Assert.Equal(0f, GM.gold);
			int dia = player.dia;
			run("call UpgradeScene onAdAsk 0", "wait 2.5");
			Assert.Equal(dia, player.dia);
			Assert.True(GM.gold > 0f);

			// Nine hearts count as full here, and one buff is already active. Neither request
			// shows an ad or changes the hearts.
			player.heart = 9;
			player.buff = 1;
			Assert.DoesNotContain("[ad]", output("call UpgradeScene onAdAsk 1", "wait 0.5", "call UpgradeScene onAdAsk 2", "wait 0.5"));
			Assert.Equal(9, player.heart);
		}

		[Fact]
		public void ResultAsksIsItFunAfterStageFiveReportsTheAnswerAndDoesNotAskAgain()
		{
			toUpgrade();
			player.isPassedInduce_3 = true;
			// Stage 6 is past stage 5, and the passed purchase flag keeps the ad out of the way,
			// so the "is it fun" popup comes first.
			GM.lastStage = 6;
			run("call GameManager setState result", "wait 0.5");
			Assert.Equal(GameManager.UI_FOCUS.popupInduce, GM.getFocusedUI());
			Assert.Contains("goPopup/txtTitle: " + text(LanguageManager.TEXTKEY.popup_induce_isItFun_title), screen);
			run("call InduceManager onYes", "wait 0.5");
			Assert.DoesNotContain("goPopup/txtTitle", screen);
			Assert.True(GM.gold > 0f);
			// The answer is logged as "isItFun" with a yes count of 1, followed by "isItFun_yes".
			Assert.Equal(new[] { "isItFun", "isItFun_yes" }, UnityEngine.Cloud.Analytics.UnityAnalytics.events.Select(e => e.Key));
			Assert.Equal(1, UnityEngine.Cloud.Analytics.UnityAnalytics.events[0].Value["yes"]);
			Assert.Equal(1, PlayerPrefs.GetInt("isPassedInduce_1"));
			Assert.Equal(GameManager.UI_FOCUS.ingame, GM.getFocusedUI());
			Assert.True(get<bool>(ResultScene.instance, "popupDone"));

			// A later result neither asks again nor logs more events.
			run("call ResultScene onContinue", "wait 1", "call GameManager setState result", "wait 0.5");
			Assert.Equal(GameManager.UI_FOCUS.ingame, GM.getFocusedUI());
			Assert.Equal(2, UnityEngine.Cloud.Analytics.UnityAnalytics.events.Count);
			noErrors();
		}

		/// <summary>Runs the induce check of the result screen with the hero's last stage and the answers so far.</summary>
		static GameManager.UI_FOCUS induce(int _stage, bool _isHeroUnlocked = false)
		{
			GM.lastStage = _stage;
			// The bool is sent as "True" or "False" in the command text.
			run("call InduceManager checkInduce " + _isHeroUnlocked);
			return GM.getFocusedUI();
		}

		[Fact]
		public void InduceConditions()
		{
			toUpgrade();
			var title = get<UnityEngine.UI.Text>(InduceManager.instance, "txtTitle");
			// Stage 5 does not ask, and stage 6 does. Once answered, the question does not return
			// at stage 10.
			Assert.Equal(GameManager.UI_FOCUS.game, induce(5));
			Assert.Equal(GameManager.UI_FOCUS.popupInduce, induce(6));
			run("call InduceManager onNo", "wait 0.2");
			Assert.True(player.isPassedInduce_1);
			Assert.Equal(GameManager.UI_FOCUS.game, induce(10));

			// With a hero unlocked, "rate us" is asked. "No" leaves the flag clear, so it is asked
			// again. "Yes" prints a store link and sets the flag.
			induce(10, true);
			Assert.Equal(text(LanguageManager.TEXTKEY.popup_induce_rateUs_title), title.text);
			run("call InduceManager onNo", "wait 0.2");
			Assert.False(player.isPassedInduce_2);
			induce(10, true);
			Assert.Contains("play.google.com", output("call InduceManager onYes", "wait 0.2"));
			Assert.True(player.isPassedInduce_2);
			Assert.Equal(GameManager.UI_FOCUS.game, induce(10, true));

			// "be stronger" at one result in ten after stage 10, until ads are removed; yes opens the shop
			UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(n => new System.Random(n).Next(0, 100) >= 10));
			// Seeds with the first n under 100 whose first `System.Random` draw from 0 to 99 is 10
			// or more. With that seed, stage 11 is expected to show nothing. The next seed is
			// chosen with a draw under 10, so the popup is expected.
			Assert.Equal(GameManager.UI_FOCUS.game, induce(11));
			UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(n => new System.Random(n).Next(0, 100) < 10));
			induce(11);
			Assert.Equal(text(LanguageManager.TEXTKEY.popup_induce_beStronger_title), title.text);
			run("call InduceManager onYes", "wait 0.2");
			Assert.Equal(GameManager.UI_FOCUS.popupShop, GM.getFocusedUI());
			run("call GameManager hideShopPopup");
			// Once the purchase flag is set, even a low roll shows no "be stronger" popup.
			player.isPassedInduce_3 = true;
			UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(n => new System.Random(n).Next(0, 100) < 10));
			Assert.Equal(GameManager.UI_FOCUS.game, induce(11));

			// Stage 21 asks "introduce", and "no" sets `isPassedInduce_4` so it is not asked
			// again.
			induce(21);
			Assert.Equal(text(LanguageManager.TEXTKEY.popup_induce_introduce_title), title.text);
			run("call InduceManager onNo", "wait 0.2");
			Assert.True(player.isPassedInduce_4);
			Assert.Equal(GameManager.UI_FOCUS.game, induce(21));
			// Only events whose names contain "_" are kept, which are the answer events, in the
			// order they were given.
			Assert.Equal(new[] { "isItFun_no", "rateUs_no", "rateUs_yes", "beStronger_yes", "introduce_no" }, UnityEngine.Cloud.Analytics.UnityAnalytics.events.Select(e => e.Key).Where(k => k.Contains("_")));
			noErrors();
		}

		/// <summary>From the upgrade screen into a classic battle, tutorials seen.</summary>
		static void toBattle()
		{
			toUpgrade();
			// Marking every tutorial as played and seeding `UnityEngine.Random` with 1 makes the
			// battle start the same way in each run.
			for (int i = 0; i < player.tutorialPlayeds.Length; i++)
				player.tutorialPlayeds[i] = true;
			UnityEngine.Random.InitState(1);
			run("call GameManager startBattle true", "wait 1.5");
			Assert.Equal(GameManager.STATE.battle, GM.state);
		}

		[Fact]
		public void PauseStopsTheBattleContinueResumesATutorialReplaysAndGiveUpEndsIt()
		{
			toBattle();
			// While paused, eight seconds pass with no damage taken. After continuing, the same
			// wait must lower the hit points.
			float hp = player.hp;
			run("key Escape");
			Assert.True(GM.isPaused);
			Assert.Contains("goPausePopup/popup_option_continue: " + text(LanguageManager.TEXTKEY.popup_option_continue), screen);
			run("wait 8");
			Assert.Equal(hp, player.hp);
			run("call GameManager onContinue");
			Assert.False(GM.isPaused);
			Assert.DoesNotContain("goPausePopup", screen);
			run("wait 8");
			Assert.True(player.hp < hp);

			// A tutorial replayed from the pause menu shows the evade text. A tap closes it and
			// returns to the pause popup rather than to the battle.
			run("key Escape", "call GameManager onTutorial 1");
			Assert.Contains("goTutorial/txtTutorial: " + text(LanguageManager.TEXTKEY.tutorial_evade), screen);
			run("key Mouse0");
			Assert.DoesNotContain("goTutorial", screen);
			Assert.Contains("goPausePopup", screen);
			run("call GameManager onGiveup", "wait 5");
			Assert.Equal(GameManager.STATE.result, GM.state);
			noErrors();
		}

		[Fact]
		public void OptionTogglesSwitchAreSavedAndShowTheirState()
		{
			toBattle();
			run("key Escape");
			var bgm = SoundManager.instance.sourceBGM;
			Assert.True(bgm.isPlaying);
			// Background music and sound effects are switched off. Vibration is toggled twice, so
			// it ends on, and the output must mention vibration.
			Assert.Contains("vibrate", output("call SoundManager toggleBgmOnOff", "call SoundManager toggleSfxOnOff", "call SoundManager toggleVibrationOnOff", "call SoundManager toggleVibrationOnOff"), StringComparison.OrdinalIgnoreCase);
			Assert.Contains("goPausePopup/txtOptionBgm: BGM OFF", screen);
			Assert.Contains("goPausePopup/txtOptionSfx: SFX OFF", screen);
			Assert.Contains("goPausePopup/txtOptionVibration: Vibration ON", screen);
			Assert.False(bgm.isPlaying);
			Assert.Equal(new[] { 0, 0, 1 }, new[] { "isBgmOn", "isSfxOn", "isVibrationOn" }.Select(PlayerPrefs.GetInt));
			// With sound effects off, playing a click prints no "[sound]" line.
			Assert.DoesNotContain("[sound]", output("call SoundManager playSFX click"));
			run("call SoundManager toggleBgmOnOff");
			Assert.True(bgm.isPlaying);
			Assert.Contains("goPausePopup/txtOptionBgm: BGM ON", screen);
		}

		[Fact]
		public void LeavingTheAppSchedulesTheRemindersIfNotificationsAreOnAndReturningClearsThem()
		{
			toUpgrade();
			// With 7 hearts, leaving schedules the hearts-full alert followed by four come-back
			// reminders. Returning clears them all.
			player.heart = 7;
			run("focus off");
			Assert.Equal(5, NotificationService.scheduled.Count);
			Assert.Equal(text(LanguageManager.TEXTKEY.push_heartsFull_context), NotificationService.scheduled[0].AlertBody);
			Assert.All(NotificationService.scheduled.Skip(1), n => Assert.Equal(text(LanguageManager.TEXTKEY.push_comeBack_context), n.AlertBody));
			run("focus on");
			Assert.Empty(NotificationService.scheduled);

			// With 9 hearts there is no hearts-full alert, only the four reminders. With
			// notifications off, nothing is scheduled.
			player.heart = 9;
			run("focus off");
			Assert.Equal(4, NotificationService.scheduled.Count);
			Assert.DoesNotContain(NotificationService.scheduled, n => n.AlertBody == text(LanguageManager.TEXTKEY.push_heartsFull_context));
			run("focus on");

			player.isNotificationOn = false;
			player.heart = 2;
			run("focus off");
			Assert.Empty(NotificationService.scheduled);
		}

		[Fact]
		public void HeartsFullIsDueWhenTheLastHeartComesBackAndTheRemindersAfterOneTwoThreeAndSevenDays()
		{
			toUpgrade();
			player.heart = 7;
			player.lastHeartChargeTime = DateTime.Now.AddSeconds(-200);
			run("focus off");
			var due = NotificationService.scheduled.Select(n => (n.FireDate - DateTime.Now).TotalSeconds).ToArray();
			// The test assumes two missing hearts at 600 seconds each, with 200 seconds already
			// spent: 1200 − 200 = 1000 seconds, less up to 3 seconds for elapsed time.
			Assert.InRange(due[0], 2 * 600 - 200 - 3, 2 * 600 - 200);
			// The reminders are expected after 1, 2, 3 and 7 days, rounded to whole days.
			Assert.Equal(new[] { 1, 2, 3, 7 }, due.Skip(1).Select(d => (int)Math.Round(d / 86400)));
		}

		[Fact]
		public void AchievementsAndTheBountyScoreAreSentAfterTheBattle()
		{
			toBattle();
			// The cheat lets Alpha1 kill at once. The stored bounty total of 10,000,000 is
			// expected to show as a score between 1000 and 1099.
			CheatManager.instance.OneButtonKill = true;
			player.totalSumOfBountyGet = 10000 * 1000L;
			string battle = "";
			for (int stage = 1; stage <= 10; stage++)
			{
				Assert.Equal(stage, Monster.instance.level);
				battle += output("key Alpha1", "wait 4.5");
			}
			Assert.Equal(GameManager.STATE.battle, GM.state);
			// Nothing is sent during the battle. After giving up, exactly one achievement,
			// GiantKiller at 100%, and one score are reported.
			Assert.DoesNotContain("[social]", battle);
			string end = output("key Escape", "call GameManager onGiveup", "wait 5");
			Assert.Equal(GameManager.STATE.result, GM.state);
			Assert.Contains("[social] achievement achievementIDs_" + (int)NpManager.ACHIEVEMENT.GiantKiller + " 100%", end);
			Assert.Single(Regex.Matches(end, "achievement "));
			Assert.Matches(@"\[social\] score 10\d\d ", end);

			// A second battle that ends at once sends nothing to the social service.
			run("call ResultScene onContinue", "wait 1", "call GameManager startBattle true", "wait 1.5");
			Assert.DoesNotContain("[social]", output("key Escape", "call GameManager onGiveup", "wait 5"));
			Assert.Equal(GameManager.STATE.result, GM.state);
		}

		[Fact]
		public void TitleButtonsOpenAchievementsAndLeaderboardAndTheTweetAsksToSignIn()
		{
			toTitle();
			Assert.Contains("[social] achievements", output("call NpManager openAchievement"));
			Assert.Contains("[social] leaderboard", output("call NpManager openLeaderboard"));
			Assert.Contains("[twitter] sign-in", output("call NpManager tweet"));
			noErrors();
		}

		/// <summary>The tip shows each page in turn, a tap moves on, and after the last it is passed for good.</summary>
		static void tapThroughTip(GameTip.GAMETIP _tip, params string[] _pages)
		{
			for (int i = 0; i < _pages.Length; i++)
			{
				// A newline is appended to both sides so the tip text must match the whole line.
				// The page counter reads "i / n".
				Assert.Contains("GameTip/txtTip: " + text((LanguageManager.TEXTKEY)Enum.Parse(typeof(LanguageManager.TEXTKEY), "gameTip_" + _pages[i])).Replace("\n", "\\n") + "\n", screen + "\n");
				Assert.Contains("GameTip/txtPage: " + (i + 1) + " / " + _pages.Length, screen);
				run("key Mouse0");
			}
			Assert.DoesNotContain("GameTip/txtTip", screen);
			Assert.Equal(1, PlayerPrefs.GetInt("isGameTipPassed_" + (int)_tip));
		}

		[Fact]
		public void FirstVisitOfEachScreenShowsItsTipPagesOnceAndNeverAgain()
		{
			toTitle();
			// The packages popup is turned off in memory only. Heroes 1 and 2 are unlocked, and
			// the raid is opened both in memory and in `PlayerPrefs`.
			SPM.isCheckedNeverShowPackage = true;
			player.IsUnlockeds[1] = player.IsUnlockeds[2] = true;
			GM.isRaidOpened = true;
			PlayerPrefs.SetInt("isRaidOpened", 1);
			// The local server answers the game's web requests for the rest of the test. The
			// `finally` block stops it even when an assertion fails.
			var server = dateServer();
			try
			{
				run("call GameManager onClassic", "wait 1");
				Assert.Equal(GameManager.UI_FOCUS.popupDailyBonus, GM.getFocusedUI());
				run("call HeroScene onCloseDailyBonus", "wait 0.2");
				tapThroughTip(GameTip.GAMETIP.heroScene, "heroScene_01", "heroScene_02", "heroScene_03");
				run("call HeroScene onArtifact", "wait 0.5");
				tapThroughTip(GameTip.GAMETIP.artifactScene, "artifactScene_01");
				run("key Escape", "wait 0.5", "call HeroScene onSelect", "wait 0.5");
				tapThroughTip(GameTip.GAMETIP.upgradeScene, "upgradeScene_01", "upgradeScene_02", "upgradeScene_03");
				// Colosseum and raid get long waits before their tips are checked.
				run("key Escape", "wait 0.5", "key Escape", "wait 0.5", "call GameManager onColosseum", "wait 12");
				tapThroughTip(GameTip.GAMETIP.editColosseumScene, "teamEditScene_01", "teamEditScene_02", "teamEditScene_03", "teamEditScene_04", "colosseum_01", "colosseum_02", "colosseum_03");
				run("key Escape", "wait 0.5", "call GameManager onRaid", "wait 10");
				tapThroughTip(GameTip.GAMETIP.editRaidScene, "teamEditScene_01", "teamEditScene_02", "teamEditScene_03", "teamEditScene_04", "raid_01", "raid_02", "raid_03", "raid_04");

				// The restart keeps the save. The never-show flag is set again because it was only
				// assigned in memory before, never written to `PlayerPrefs`.
				start(_keepSave: true);
				run("wait 1");
				SPM.isCheckedNeverShowPackage = true;
				run("key Escape", "wait 2", "call GameManager onClassic", "wait 1");
				// On the revisit no tip takes focus, and the raid screen opens with no tip text.
				Assert.Equal(GameManager.UI_FOCUS.none, GM.getFocusedUI());
				run("call HeroScene onArtifact", "wait 0.5", "key Escape", "wait 0.5", "call HeroScene onSelect", "wait 0.5", "key Escape", "wait 0.5", "key Escape", "wait 0.5", "call GameManager onRaid", "wait 10");
				Assert.Equal(GameManager.STATE.raid, GM.state);
				Assert.DoesNotContain("GameTip/txtTip", screen);
			}
			finally { server.Stop(); }
			noErrors();
		}
	}
}
