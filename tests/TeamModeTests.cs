/*
 * Drives Colosseum and Raid end to end by setting up a save directly and then scripting the
 * screens. ready edits player fields and PlayerPrefs, enter opens a mode from the title, party
 * adds heroes on the team screen, and fight presses D until the battle state ends, collecting
 * floating texts. Time rules such as cooltimes, ticket refills, today's heroes and the kept boss
 * health are set up by writing timestamps built by date at offsets from now. Private fields are
 * read through read so expectations come from the game's own tables, and seeding
 * UnityEngine.Random before an entry fixes its random picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>Colosseum and Raid: the team screen, cooltimes, the two battles and their rewards.</summary>
	public class TeamModeTests
	{
		/// <summary>
		/// Both are re-read from the singletons on each access instead of being cached.
		/// </summary>
		static TeamEditScene TE { get { return TeamEditScene.instance; } }
		static Monster monster { get { return Monster.instance; } }

		/// <summary>
		/// A Type argument reads a static field with a null target, and any other object reads an
		/// instance field of its runtime type; public and non-public fields are both searched. An
		/// unknown name makes GetField return null, so GetValue throws.
		/// </summary>
		static T read<T>(object _o, string _name)
		{
			var t = _o as Type ?? _o.GetType();
			return (T)t.GetField(_name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(_o is Type ? null : _o);
		}

		/// <summary>
		/// Formats now shifted by _seconds into the text these tests write to timestamp keys;
		/// date(-300) is five minutes ago and date(-86400) is one day ago.
		/// </summary>
		static string date(double _seconds) { return string.Format("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now.AddSeconds(_seconds)); }

		/// <summary>The title, tips and tutorials seen, heroes 0.._heroes-1 unlocked past stage 40; today's heroes (5, 6, 7) already picked today unless _pick.</summary>
		static void ready(int _heroes = 4, bool _pick = false)
		{
			toTitle();
			passTips();
			for (int i = 0; i < player.tutorialPlayeds.Length; i++)
				player.tutorialPlayeds[i] = true;
			for (int i = 0; i < _heroes; i++)
			{
				player.IsUnlockeds[i] = true;
				// 41 puts each hero past stage 40, which the Raid requires of three heroes.
				player.saveStats[i].lastStage = 41;
			}
			if (!_pick)
			{
				// Stamping the pick time now with heroes 5, 6 and 7 makes the same-day check keep
				// these picks, as TicketsAndTodaysHeroesComeBackEachDay asserts.
				PlayerPrefs.SetString("lastTodaysHeroPickTime", date(0));
				for (int i = 0; i < 3; i++)
					PlayerPrefs.SetInt("todaysHeroeIDs_" + i, 5 + i);
			}
		}

		/// <summary>From the title into a team screen, past the today's-card message of the Colosseum.</summary>
		static void enter(string _mode)
		{
			run("call GameManager on" + _mode, "wait " + (_mode == "Colosseum" ? "3.5" : "0.5"));
			// The mode name in lower case must equal the state name, e.g. Colosseum gives
			// colosseum.
			Assert.Equal(_mode.ToLower(), GM.state.ToString());
		}

		static void party(params int[] _ids)
		{
			// Each id is selected and then added, so heroes join in the order given; adding to a
			// full team leaves the hero in the waiting list.
			foreach (int id in _ids)
				run("call TeamEditScene onItem " + id, "call TeamEditScene onAddToTeam");
		}

		static void strong(int _level, params int[] _ids)
		{
			foreach (int id in _ids)
				player.saveStats[id].lv_damage = player.saveStats[id].lv_hp = _level;
		}

		/// <summary>Attacks until the battle ends (or _while stops); returns the floating texts seen.</summary>
		static string fight(Func<bool> _while = null)
		{
			var seen = new System.Text.StringBuilder();
			// At most 1000 rounds of one D press and 0.3 seconds each. _while runs before each
			// round, so it doubles as a probe that can record or assert, and it must return true
			// to keep going.
			for (int i = 0; i < 1000 && GM.state == GameManager.STATE.battle && (_while == null || _while()); i++)
			{
				run("key D", "wait 0.3");
				seen.AppendLine(string.Join("\n", screen.Split('\n').Where(l => l.Contains("FloatingText"))));
			}
			return seen.ToString();
		}

		static string skillName(Monster.SKILL _skill)
		{
			// Skill names sit in TEXTKEY order starting at skillName_heal, so a SKILL value is an
			// offset, e.g. value 2 reads skillName_heal + 2, always in English.
			return LanguageManager.instance.getText(LanguageManager.TEXTKEY.skillName_heal + (int)_skill, LanguageManager.LANGUAGE.English);
		}

		/// <summary>
		/// Fraction of health left, 1 at full; hp and hpMax are private and are read by reflection.
		/// </summary>
		static float bossHp { get { return read<float>(monster, "hp") / read<float>(monster, "hpMax"); } }

		// the Colosseum's card of the day: Valkyrie, Warchief, Joker and Chef from Monday to Thursday, else a random locked hero
		static int todaysCardHero { get { return new[] { 16, 18, 21, 24, 25, 16, 16 }[(int)DateTime.Now.DayOfWeek]; } }

		[Fact]
		public void ModesOpenFromTheTitleOnceThreeHeroesAreReady()
		{
			// With two heroes both modes refuse. A third hero unlocked without a lastStage past 40
			// opens the Colosseum but not the Raid, which opens only once that stage is set.
			ready(2);
			run("call GameManager onColosseum");
			Assert.Equal(GameManager.STATE.title, GM.state);
			Assert.Contains("txtMessagePopup: At least 3 heroes needed.", screen);
			player.IsUnlockeds[2] = true;
			run("call GameManager onRaid");
			Assert.Contains("txtMessagePopup: 3 heroes who cleared stage 40 needed.", screen);
			enter("Colosseum");
			run("call TeamEditScene onBack", "wait 1");
			player.saveStats[2].lastStage = 41;
			enter("Raid");
			Assert.True(GM.isColosseumOpened && GM.isRaidOpened);
		}

		[Fact]
		public void TeamScreenListsHeroesAndShowsTodaysHeroesCardAndTickets()
		{
			// All 29 heroes are unlocked and today's pick is left to the game. Hero 28 is locked
			// again so its button has no level label, and seed 4 fixes the pick.
			ready(29, true);
			player.IsUnlockeds[28] = false;
			player.saveStats[3].lv_damage = 5;
			UnityEngine.Random.InitState(4);
			run("call GameManager onColosseum");
			Assert.Contains("txtMessagePopup: Colosseum & Raid are ready.", screen);
			Assert.Contains("items_waiting/btnHero_3/nt_level: lv.5", screen);
			Assert.DoesNotContain("btnHero_28/nt_level", screen);
			Assert.Contains("resource_tickect: 30 / 30", screen);

			run("wait 3.5");
			Assert.Contains("popupTodaysHeroes/popup_todaysHeroes_title: Today's Heroes", screen);
			Assert.Matches(@"popupTodaysHeroes/imgTodaysHeroes_\d_frame/nt_level: lv\.1", screen);
			int[] today = (int[])GM.todaysHeroes.Clone();
			Assert.Equal(3, today.Distinct().Count());
			var items = read<ListItem_Raid[]>(TE, "btnItems");
			// The nt_todaysHero marker shows on exactly the three picked heroes' buttons.
			for (int i = 0; i < 29; i++)
				Assert.Equal(today.Contains(i), items[i].transform.FindChild("nt_todaysHero").gameObject.activeSelf);

			run("wait 5");
			Assert.DoesNotContain("imgTodaysHeroes", screen);
			// The same day mapping as todaysCardHero, given as card names.
			string card = new[] { "All Heroes", "Valkyrie", "Warchief", "Joker", "Chef", "All Heroes", "All Heroes" }[(int)DateTime.Now.DayOfWeek];
			Assert.Contains("Today's hero you can get : " + card, screen);

			// once a day: the same heroes, no announcement
			run("wait 3", "call TeamEditScene onBack", "wait 1", "call GameManager onColosseum");
			Assert.DoesNotContain("are ready", screen);
			Assert.Equal(today, GM.todaysHeroes);
			noErrors();
		}

		[Fact]
		public void PartyOfThreeIsBuiltAndKeptForEachMode()
		{
			ready();
			enter("Colosseum");
			party(1, 2);
			Assert.Contains("txtTeamCount: - Party - 2 / 3", screen);
			// With two members onSelect starts nothing, so the state stays colosseum.
			run("call TeamEditScene onSelect");
			Assert.Equal(GameManager.STATE.colosseum, GM.state);

			// After 3 fills the team, 0 cannot join and stays in the waiting list; removing 2
			// sends it back there.
			party(3, 0);
			Assert.Contains("txtTeamCount: - Party - 3 / 3", screen);
			Assert.Contains("items_waiting/btnHero_0/", screen);
			run("call TeamEditScene onItem 2", "call TeamEditScene onRemoveFromTeam");
			Assert.Contains("txtTeamCount: - Party - 2 / 3", screen);
			Assert.Contains("items_waiting/btnHero_2/nt_level: lv.1", screen);
			party(2);

			run("call TeamEditScene onBack", "wait 1");
			enter("Raid");
			// Each mode has its own team: the Raid starts empty, and its 0 and 1 are saved apart
			// from the Colosseum's 1, 2, 3.
			Assert.Contains("txtTeamCount: - Party - 0 / 3", screen);
			party(0, 1);
			run("call TeamEditScene onBack", "wait 1");
			enter("Colosseum");
			Assert.Contains("txtTeamCount: - Party - 3 / 3", screen);
			for (int i = 1; i < 4; i++)
				Assert.Contains("items_team/btnHero_" + i + "/", screen);
			Assert.Equal(new[] { 0, 1 }, player.loadTeam(GameManager.STATE.raid).OrderBy(i => i));
			noErrors();
		}

		[Fact]
		public void HeroesWhoFoughtRestAnHourUnlessGemsRecoverThem()
		{
			ready();
			enter("Colosseum");
			party(1, 2, 3);
			run("call TeamEditScene onSelect", "wait 1.5", "call GameManager onPause", "call GameManager onGiveup", "wait 11");
			Assert.Equal(GameManager.UI_FOCUS.main, GM.getFocusedUI());
			// Giving up still costs a ticket and starts an hour's rest for each member, shown as
			// 59:4x or 59:5x and as dimmed buttons with alpha 0.33.
			Assert.Matches("btnHero_1/nt_cooltime: 59:[45]", screen);
			Assert.Contains("resource_tickect: 29 / 30", screen);
			var items = read<ListItem_Raid[]>(TE, "btnItems");
			Assert.Equal(0.33f, items[1].GetComponentInChildren<UnityEngine.UI.RawImage>().color.a);
			Assert.Equal(1f, items[0].GetComponentInChildren<UnityEngine.UI.RawImage>().color.a);

			// Three resting heroes cost ♦ 15 here. With 5 gems the payment fails, nothing is taken
			// and the shop opens; with 20 it takes 15, leaves 5 and starts the second battle.
			player.dia = 5;
			run("call TeamEditScene onSelect");
			Assert.Contains("txtPopupCooltime_title: 3 heroes are resting.", screen);
			Assert.Contains("txtPopupCooltime_dia: Yes\\n<size=9>♦ 15</size>", screen);
			run("call TeamEditScene onPayForCooltime");
			Assert.Contains("Not Enough Gems", screen);
			Assert.Equal(5, player.dia);
			run("wait 2.5");
			Assert.Equal(GameManager.UI_FOCUS.popupShop, GM.getFocusedUI());

			run("call GameManager hideShopPopup");
			player.dia = 20;
			run("call TeamEditScene onPayForCooltime", "wait 1.5");
			Assert.Equal(GameManager.STATE.battle, GM.state);
			Assert.Equal(5, player.dia);
			Assert.Equal(2, GM.colosseumPlayCount);
			noErrors();
		}

		[Fact]
		public void ColosseumPartyTagsPastTheFallenAndLosesWhenAllFall()
		{
			ready();
			UnityEngine.Random.InitState(3);
			enter("Colosseum");
			party(1, 2, 3);
			run("call TeamEditScene onSelect", "wait 1.5");
			Assert.Equal(GameManager.STATE.battle, GM.state);
			int first = player.playerId;
			run("key Q");
			int second = player.playerId;
			Assert.NotEqual(first, second);

			// Setting hp to 0 makes the fall, and the next living member replaces it. With two
			// members left, Q and onTag alternate between them.
			player.hp = 0;
			run("wait 1.5");
			int third = player.playerId;
			Assert.True(third != first && third != second, "the next living member steps in");
			run("wait 0.5", "key Q");
			Assert.Equal(first, player.playerId);
			run("wait 0.5", "call Player onTag");
			Assert.Equal(third, player.playerId);

			// the enemy heroes use their skills; the third fall ends the battle
			string seen = fight();
			// Levels start at 1 for the first enemy, so level minus 1 is the number beaten and
			// indexes colosseumRewardCount, e.g. level 4 means three enemies were beaten and reads
			// entry 3.
			int kills = monster.level - 1;
			Assert.Equal(GameManager.STATE.colosseum, GM.state);
			int firstEnemy = GM.colosseumMobLists[0];
			// colosseumSkills is indexed by enemy id minus 40.
			Assert.Contains(skillName(read<Monster.SKILL[]>(typeof(Monster), "colosseumSkills")[firstEnemy - 40]), seen);

			run("wait 3.5");
			int cards = read<int[]>(TE, "colosseumRewardCount")[kills];
			Assert.Contains("txtPopupColosseumResult_title: Colosseum Result", screen);
			Assert.Contains("txtPopupColosseumResult_count: x " + cards, screen);
			Assert.Equal(cards, GM.summonScrolls.Sum());
			noErrors();
		}

		[Fact]
		public void ColosseumVictoryGivesCardsHonorAndUnlocksTheHero()
		{
			ready();
			// Only today's card hero among 16 to 28 stays locked, 15 cards short, so the 15 cards
			// of a full clear unlock it; level 100 lets the three win.
			int hero = todaysCardHero;
			for (int i = 16; i < 29; i++)
				player.IsUnlockeds[i] = i != hero;
			GM.summonScrolls[hero] = GM.summonScrollNeeds[hero] - 15;
			strong(100, 1, 2, 3);
			enter("Colosseum");
			party(1, 2, 3);
			run("call TeamEditScene onSelect", "wait 1.5");
			var met = new List<int>();
			fight(() => { if (!met.Contains(monster.level)) met.Add(monster.level); return true; });
			// Every enemy from level 1 to 12 is met once, in order.
			Assert.Equal(Enumerable.Range(1, 12), met);
			Assert.Equal(GameManager.STATE.colosseum, GM.state);
			Assert.Equal(1, GM.colosseumClearCount);

			run("wait 3.5");
			Assert.Contains("txtPopupColosseumResult_title: V I C T O R Y", screen);
			Assert.Contains("txtPopupColosseumResult_count: x 15", screen);
			string name = LanguageManager.instance.getText(LanguageManager.TEXTKEY.className_newbie + hero);
			run("wait 5");
			Assert.Contains("You have collected all " + name + " cards!", screen);
			run("wait 2");
			Assert.Contains("txtPopupHeroSummoned_title: New Hero Unlocked!", screen);
			Assert.Contains("txtPopupHeroSummoned_name: " + name, screen);
			Assert.True(player.IsUnlockeds[hero]);
			Assert.Equal(0, GM.summonScrolls[hero]);
			run("wait 5");
			Assert.Matches(@"txtMessagePopup: \+\d+ honor recieved\.", screen);
			Assert.InRange(GM.honor, 1, 10);
			// The unlock is also written to PlayerPrefs.
			Assert.Equal(1, PlayerPrefs.GetInt("isUnlockeds_" + hero));
			noErrors();
		}

		[Fact]
		public void RaidBossFightsInPhasesAndItsFallGivesABoxAndMedals()
		{
			ready();
			// Level 60 lets the party bring the boss down, and seed 2 fixes which boss appears.
			strong(60, 1, 2, 3);
			UnityEngine.Random.InitState(2);
			enter("Raid");
			party(1, 2, 3);
			run("call TeamEditScene onSelect", "wait 1.5");
			int boss = GM.raidMob;
			Assert.InRange(boss, 24, 39);
			Assert.True(monster.isBoss);
			var signs = new[] { read<GameObject>(monster, "phaseImoticon_1"), read<GameObject>(monster, "phaseImoticon_2") };
			var phases = new HashSet<int>();
			string seen = fight(() =>
			{
				// The shown phase icon must match the health left: under 0.33 gives phase 2, under
				// 0.66 gives phase 1, otherwise phase 0, e.g. 0.5 gives phase 1. The check is
				// skipped once health reaches 0.
				int phase = signs[1].activeSelf ? 2 : signs[0].activeSelf ? 1 : 0;
				phases.Add(phase);
				Assert.True(bossHp <= 0 || phase == (bossHp < 0.33f ? 2 : bossHp < 0.66f ? 1 : 0), "phase " + phase + " at " + bossHp);
				return true;
			});
			Assert.Equal(new[] { 0, 1, 2 }, phases.OrderBy(p => p));
			var skills = read<Monster.SKILL[,]>(typeof(Monster), "raidSkills");
			// raidSkills is indexed by boss id minus 24 and by phase; at least one of the boss's
			// three skill names must have floated up.
			Assert.Contains(Enumerable.Range(0, 3).Select(p => skillName(skills[boss - 24, p])), s => seen.Contains(s));

			Assert.Equal(GameManager.STATE.raid, GM.state);
			Assert.Equal(1, GM.raidClearCount);
			// The clear shows the random box first, medals follow after 5.5 seconds, and focus
			// returns to main 4 seconds later.
			Assert.Contains("txtPopupRandomBox_title: Random Bonus!", screen);
			run("wait 5.5");
			Assert.Matches(@"txtMessagePopup: \+\d+ medals recieved\.", screen);
			Assert.InRange(GM.medal, 1, 10);
			run("wait 4");
			Assert.Equal(GameManager.UI_FOCUS.main, GM.getFocusedUI());
			noErrors();
		}

		[Fact]
		public void RaidBoxArtifactWantsASlotOrADiscardWhenSlotsAreFull()
		{
			ready();
			// All five slots are filled with artifacts 10 to 14, and 100 gems cover the ♦ 10 slot
			// price.
			for (int i = 0; i < 5; i++)
			{
				player.artifacts[i] = (Player.ARTIFACT)(10 + i);
				player.artifactLevels[i] = 1;
			}
			player.dia = 100;

			// seed 0 on the first visit and 6 on the second draw an artifact from the box
			GM.isRaidCleared = true;
			UnityEngine.Random.InitState(0);
			run("call GameManager onRaid", "wait 7.5");
			var pickup = read<Player.ARTIFACT>(TE, "pickup");
			Assert.Contains("txtDiaPay_message: Pay ♦ 10 to get an additional slot.", screen);
			// Escape declines the paid slot and leads to the discard choice; the pickup replaces
			// slot 2 and the slot count stays 5.
			run("key Escape", "wait 0.5");
			Assert.DoesNotContain("goDiaPayPopup", screen);
			Assert.Contains("popupDropArtifact/popup_raid_drop_title: Select One to Discard", screen);
			run("call TeamEditScene onSelectToDrop 2", "call TeamEditScene onConfirmToDrop", "wait 1");
			Assert.Equal(pickup, player.artifacts[2]);
			Assert.Equal(5, player.artifactSlot);
			Assert.DoesNotContain("DropArtifact", screen);
			run("wait 4");
			Assert.Equal(GameManager.UI_FOCUS.main, GM.getFocusedUI());

			run("call TeamEditScene onBack", "wait 1");
			GM.isRaidCleared = true;
			UnityEngine.Random.InitState(6);
			run("call GameManager onRaid", "wait 7.5");
			pickup = read<Player.ARTIFACT>(TE, "pickup");
			// Paying instead takes 10 gems, 100 to 90, and places the pickup in the new sixth
			// slot, index 5.
			run("call GameManager onDiaPay", "wait 0.5");
			Assert.Equal(90, player.dia);
			Assert.Equal(6, player.artifactSlot);
			Assert.Equal(pickup, player.artifacts[5]);
			run("wait 4");
			Assert.Equal(GameManager.UI_FOCUS.main, GM.getFocusedUI());
			noErrors();
		}

		[Fact]
		public void BackGoesToTheTitleAndProgressSurvivesARestart()
		{
			ready();
			enter("Raid");
			party(0, 1, 2);
			// Escape on the team screen returns to the title.
			run("key Escape", "wait 1");
			Assert.Equal(GameManager.STATE.title, GM.state);

			// A preset result feeds the next visit's reward: 12 with clear time 90 gives 8 honor,
			// against 7 for clear time 150 in SummonCardsFollowTheKillsAndHonorTheClearTime.
			GM.colosseumResult = 12;
			GM.colosseumClearTime = 90;
			enter("Colosseum");
			party(1, 2, 3);
			run("wait 10");
			Assert.Equal(8, GM.honor);
			// A given-up battle leaves a ticket spent and the party resting, and a raid visit with
			// isRaidCleared set pays medals. These, plus honor and at least 15 cards, are checked
			// after the restart.
			run("call TeamEditScene onSelect", "wait 1.5", "call GameManager onPause", "call GameManager onGiveup", "wait 11");
			run("call TeamEditScene onBack", "wait 1");
			GM.isRaidCleared = true;
			run("call GameManager onRaid", "wait 10", "call TeamEditScene onBack", "wait 1");
			Assert.Equal(GameManager.STATE.title, GM.state);
			long medal = GM.medal;
			int cards = GM.summonScrolls.Sum();
			Assert.True(medal > 0 && cards >= 15);

			// The quit message is sent before restarting with _keepSave, and each value must come
			// back unchanged.
			Engine.sendMessage("OnApplicationQuit");
			start(_keepSave: true);
			run("wait 1", "key Escape", "wait 2");
			Assert.Equal(8, GM.honor);
			Assert.Equal(medal, GM.medal);
			Assert.Equal(cards, GM.summonScrolls.Sum());
			Assert.True(GM.isRaidOpened);
			run("call GameManager onColosseum", "wait 3.5");
			Assert.Contains("txtTeamCount: - Party - 3 / 3", screen);
			Assert.Contains("resource_tickect: 29 / 30", screen);
			Assert.Contains("resource_honor: 8 Honor", screen);
			Assert.Matches("btnHero_2/nt_cooltime: 59:", screen);
			noErrors();
		}

		[Fact]
		public void CooltimePriceGrowsWithTheRestLeft()
		{
			ready();
			PlayerPrefs.SetString("colosseumCooltimePoints_1", date(-300));		// 55 minutes left: 5 gems
			PlayerPrefs.SetString("colosseumCooltimePoints_2", date(-2100));	// 25 minutes left: 2 gems
			PlayerPrefs.SetString("colosseumCooltimePoints_3", date(-7200));	// rested
			enter("Colosseum");
			// Hero 2 rested 35 minutes, so 24 or 25 remain; hero 3 rested two hours and shows no
			// cooltime.
			Assert.Matches("btnHero_2/nt_cooltime: 2[45]:", screen);
			Assert.DoesNotContain("btnHero_3/nt_cooltime", screen);
			party(1, 2, 3);
			run("call TeamEditScene onSelect");
			Assert.Contains("txtPopupCooltime_title: 2 heroes are resting.", screen);
			// Only heroes 1 and 2 are priced, 5 + 2 = ♦ 7, with one time row each.
			Assert.Contains("♦ 7</size>", screen);
			Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("txtPopupCooltime_times_")));
		}

		[Fact]
		public void SummonCardsFollowTheKillsAndHonorTheClearTime()
		{
			ready();
			// colosseumResult 7 gives 3 cards and no honor; 12 with clear time 150 gives 15 cards
			// and 7 honor.
			GM.colosseumResult = 7;
			enter("Colosseum");
			Assert.Contains("txtPopupColosseumResult_count: x 3", screen);
			run("wait 5.5");
			Assert.Equal(0, GM.honor);
			Assert.Equal(3, GM.summonScrolls.Sum());

			run("call TeamEditScene onBack", "wait 1");
			GM.colosseumResult = 12;
			GM.colosseumClearTime = 150;
			enter("Colosseum");
			Assert.Contains("txtPopupColosseumResult_count: x 15", screen);
			run("wait 5.5");
			Assert.Contains("txtMessagePopup: +7 honor recieved.", screen);
			Assert.Equal(7, GM.honor);
		}

		[Fact]
		public void TicketsAndTodaysHeroesComeBackEachDay()
		{
			ready();
			// All 30 tickets used today leaves 0 / 30, and onSelect then starts no battle. The
			// Raid's count, last refilled a day ago, comes back to 30 / 30.
			PlayerPrefs.SetInt("colosseumPlayCount", 30);
			PlayerPrefs.SetString("lastColosseumRefillTime", date(0));
			PlayerPrefs.SetInt("raidPlayCount", 4);
			PlayerPrefs.SetString("lastRaidRefillTime", date(-86400));
			enter("Colosseum");
			Assert.Contains("resource_tickect: 0 / 30", screen);
			Assert.Equal(new[] { 5, 6, 7 }, GM.todaysHeroes);
			party(1, 2, 3);
			run("call TeamEditScene onSelect");
			Assert.Equal(GameManager.STATE.colosseum, GM.state);

			run("call TeamEditScene onBack", "wait 1");
			// A pick time a day old makes the next mode entry announce and draw new heroes, then
			// restamp the pick with today's date, which is the first 10 characters of date.
			PlayerPrefs.SetString("lastTodaysHeroPickTime", date(-86400));
			UnityEngine.Random.InitState(1);
			run("call GameManager onRaid");
			Assert.Contains("resource_tickect: 30 / 30", screen);
			Assert.Contains("Colosseum & Raid are ready.", screen);
			Assert.NotEqual(new[] { 5, 6, 7 }, GM.todaysHeroes);
			Assert.StartsWith(date(0).Substring(0, 10), PlayerPrefs.GetString("lastTodaysHeroPickTime"));
		}

		[Fact]
		public void RaidBossKeepsItsHealthUntilItFallsOrTheDayChanges()
		{
			ready();
			strong(60, 1, 2, 3);
			enter("Raid");
			party(1, 2, 3);
			run("call TeamEditScene onSelect", "wait 1.5");
			int boss = GM.raidMob;
			// Attacks stop once health is at or below 0.6, in the second phase, and the remainder
			// is kept in raidBossHealthRemain.
			fight(() => bossHp > 0.6f);
			run("call GameManager onPause", "call GameManager onGiveup", "wait 3");
			Assert.Equal(GameManager.STATE.raid, GM.state);
			float left = PlayerPrefs.GetFloat("raidBossHealthRemain");
			Assert.True(left > 0 && left < read<float>(monster, "hpMax") * 0.66f);

			// the same day: the same boss as it was left, in its second phase
			run("call TeamEditScene onBack", "wait 1");
			// Rest times two hours back clear the party's cooltime so the same three can fight
			// again.
			for (int i = 1; i < 4; i++)
				PlayerPrefs.SetString("raidCooltimePoints_" + i, date(-7200));
			enter("Raid");
			run("call TeamEditScene onSelect", "wait 1.5");
			Assert.Equal(boss, GM.raidMob);
			Assert.Equal(left, read<float>(monster, "hp"));
			Assert.True(read<GameObject>(monster, "phaseImoticon_1").activeSelf);
			run("call GameManager onPause", "call GameManager onGiveup", "wait 3");

			// a new day: a new boss at full health
			run("call TeamEditScene onBack", "wait 1");
			// Pushing lastShuffleTime a day back resets raidBossHealthRemain to -1 on entry.
			PlayerPrefs.SetString("lastShuffleTime", date(-86400));
			for (int i = 1; i < 4; i++)
				PlayerPrefs.SetString("raidCooltimePoints_" + i, date(-7200));
			enter("Raid");
			Assert.Equal(-1f, PlayerPrefs.GetFloat("raidBossHealthRemain"));
			run("call TeamEditScene onSelect", "wait 1.5");
			Assert.Equal(1f, bossHp);
			noErrors();
		}
	}
}
