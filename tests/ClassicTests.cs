/*
 * Plays classic mode through whole scenes: each test starts with the Tests.Game helpers, drives
 * the game with run commands or single frames, then checks the printed screen, the fields of the
 * player, monster and scenes, and the values saved in PlayerPrefs. Private fields are read and
 * written by reflection through member and setField, so a test can force a state, a timer or a
 * miss bar instead of playing up to it. Battles are played by fight, which picks each frame's key
 * from the monster's state and timer, and waited out by until, which steps frames with no input;
 * both fail the test once their time limit passes. Each test ends with a call to noErrors.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
	public class ClassicTests
	{
		/// <summary>
		/// The name of the clip last put on the SFX source; tests compare it with "error" to see
		/// that the game refused an action.
		/// </summary>
		static string sfx { get { return SoundManager.instance.sourceSFX.clip.name; } }

		/// <summary>
		/// Type.GetField finds a private field only when it is declared on the object's runtime
		/// type, not on a base class; when no field is found the call throws. The cast unboxes, so
		/// T must be exactly the field's type, as in member&lt;float&gt;(monster, "stateTimer").
		/// </summary>
		static T member<T>(object _o, string _name)
		{
			return (T)_o.GetType().GetField(_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(_o);
		}

		/// <summary>
		/// Writes a field found the same way as member, so the same rule about base classes holds.
		/// </summary>
		static void setField(object _o, string _name, object _value)
		{
			_o.GetType().GetField(_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_o, _value);
		}

		/// <summary>
		/// The string shown by a UI Text held in a field, for popup messages that are checked
		/// without reading the screen.
		/// </summary>
		static string text(object _o, string _name) { return member<UnityEngine.UI.Text>(_o, _name).text; }

		[Fact]
		public void HeroSelectShowsHeroesAndWhatUnlocksTheLockedOnes()
		{
			toTitle();
			passTips();
			// onClassic leads to hero select for a new save, and wait 1 lets the scene settle
			// before the screen is read.
			run("call GameManager onClassic", "wait 1");
			string s = screen;
			Assert.Contains("btnItem_0/Text: ! Novice", s);
			Assert.Contains("btnItem_28/Text: CraftMan", s);
			// Heroes run from btnItem_0 to btnItem_28, so there are 29 buttons and no 30th.
			Assert.DoesNotContain("btnItem_29", s);
			// The C# string holds a backslash and an n, so the screen prints the detail's line
			// breaks as \n.
			Assert.Contains("detail: Novice - Rating : 50\\n skill : Heal\\n level : 1 - last stage : 1\\n\\n Damage : 15", s);

			Assert.Contains("btnSelect/ui_hero_select: Select", s);
			Assert.DoesNotContain("ui_hero_unlock", s);

			// Hero 1 is locked: its detail names the stage to clear and the select label is gone,
			// so selecting plays the error sound and the state stays at hero select.
			run("call HeroScene onItem 1");
			Assert.Contains("Clear stage 10 with\\n\\n     Novice", screen);
			Assert.DoesNotContain("ui_hero_select", screen);
			run("call HeroScene onSelect");
			Assert.Equal("error", sfx);
			Assert.Equal(GameManager.STATE.selectHero, GM.state);
			run("call HeroScene onItem 16");
			Assert.Contains("Paladin summon-cards : 0", screen);

			// Unlocking hero 5 asks 70 gems; declining with onDiaPayLater and trying hero 4 asks
			// 35.
			run("call HeroScene onItem 5", "call HeroScene onUnlock");
			Assert.Contains("♦ 70", text(GM, "txtDiaPay_message"));
			run("call GameManager onDiaPayLater", "call HeroScene onItem 4", "call HeroScene onUnlock");
			Assert.Contains("only be unlocked\\n with ♦", screen);
			Assert.Contains("btnUnlock/ui_hero_unlock: Unlock", screen);
			Assert.Contains("♦ 35", text(GM, "txtDiaPay_message"));
			// 40 gems are enough for the 35 asked, leaving 5.
			player.dia = 40;
			run("call GameManager onDiaPay");
			Assert.True(player.IsUnlockeds[4]);
			Assert.Equal(5, player.dia);
			Assert.Contains("btnItem_4/Text: ! Monk", screen);
			run("call HeroScene onSelect", "wait 1");
			Assert.Equal(GameManager.STATE.upgrade, GM.state);
			Assert.Equal(4, player.playerId);

			// The first Escape goes back from upgrade to hero select, the second to the title.
			run("key Escape", "wait 1", "key Escape", "wait 1");
			Assert.Equal(GameManager.STATE.title, GM.state);
			noErrors();
		}

		// a server on this machine tells the date
		[Fact]
		public void DailyBonusGivesTheStampsGemsOncePerDayAndNothingWithoutServer()
		{
			toTitle();
			passTips();
			run("call GameManager onClassic", "wait 1");
			// Before any date server runs, entering classic gives no gems and no daily bonus
			// popup.
			Assert.Equal(0, player.dia);
			Assert.Equal(GameManager.UI_FOCUS.none, GM.getFocusedUI());
			run("key Escape", "wait 1");
			Assert.Equal(GameManager.STATE.title, GM.state);

			// The same HTTP date form the WWW stub puts in its DATE header.
			string date = "Wed, 08 Feb 2017 17:25:27 GMT";
			var server = dateServer(date);
			try
			{
				// Setting the last bonus date to the day before makes exactly one new day pass.
				DateTime day = DateTime.Parse(date).Date;
				player.dailyBonusDate = day.AddDays(-1);
				// Stamp 5 goes to 6 with this claim, and the popup reports 3 gems.
				player.dailyBonusStamp = 5;
				run("call GameManager onClassic", "wait 1");
				Assert.Equal(3, player.dia);
				Assert.Equal(6, player.dailyBonusStamp);
				Assert.Equal(GameManager.UI_FOCUS.popupDailyBonus, GM.getFocusedUI());
				Assert.Contains("goDailyBonus/popup_dailyBonus_title: Daily Bonus", screen);
				Assert.Contains("goDailyBonus/txtDailyBonus: 3Gem(s) recieved.", screen);
				// The gems are saved to PlayerPrefs at once, not only when the game closes.
				Assert.Equal(3, PlayerPrefs.GetInt("dia"));

				run("key Escape", "wait 1");
				Assert.Equal(GameManager.UI_FOCUS.none, GM.getFocusedUI());
				Assert.DoesNotContain("goDailyBonus", screen);

				// the same day, after a restart
				start(_keepSave: true);
				useServer(server);
				run("wait 1", "key Escape", "wait 2");
				passTips();
				run("call GameManager onClassic", "wait 1");
				// Gems stay at 3 because the bonus was already taken that day.
				Assert.Equal(3, player.dia);
				Assert.DoesNotContain("goDailyBonus", screen);
				Assert.Equal(GameManager.UI_FOCUS.none, GM.getFocusedUI());
			}
			finally
			{
				// The server stops even when an assertion fails, so it does not outlive the test.
				server.Stop();
			}
			noErrors();
		}

		[Fact]
		public void ArtifactsShowNameDescriptionLevelAndTheNextSlotsPrice()
		{
			toTitle();
			passTips();
			// Two artifacts, at levels 3 and 10; level 10 is shown as max below.
			player.artifacts[0] = Player.ARTIFACT.RingOfTime;
			player.artifactLevels[0] = 3;
			player.artifacts[1] = Player.ARTIFACT.DragonClaw;
			player.artifactLevels[1] = 10;
			run("call GameManager onClassic", "wait 1", "call HeroScene onArtifact", "wait 1");
			Assert.Equal(GameManager.STATE.artifact, GM.state);
			Assert.Contains("btnItem_0/Text: Ring of Time", screen);
			Assert.Contains("btnItem_1/Text: Dragon's Claw", screen);
			// With two artifacts held, the next slot costs 10 gems.
			Assert.Contains("tip: Gems required to unlock the next slot : 10", screen);
			string detail = ArtifactScene.instance.detail.text;
			Assert.StartsWith(LanguageManager.instance.getText(LanguageManager.TEXTKEY.artifact_detail_ringOfTime), detail);
			Assert.Contains(LanguageManager.instance.getText(LanguageManager.TEXTKEY.artifactScene_level) + "3", detail);
			run("call ArtifactScene onItem 1");
			Assert.Contains(LanguageManager.instance.getText(LanguageManager.TEXTKEY.artifactScene_level) + "max", ArtifactScene.instance.detail.text);
			// Escape from the artifact list returns to hero select.
			run("key Escape", "wait 1");
			Assert.Equal(GameManager.STATE.selectHero, GM.state);
			noErrors();
		}

		// buying an upgrade and paying gems for credits: EconomyTests
		[Fact]
		public void UpgradeRefusesAtTheMaximumAndScrollsRaiseTheMaximumOrTheLevel()
		{
			toUpgrade();
			GM.gold = 1000000;
			// Level 25 is the maximum for item 3, so the upgrade is refused and the gold stays
			// untouched.
			GM.itemLevels[3] = 25;
			run("call UpgradeScene onItem 3", "call UpgradeScene onUpgrade");
			Assert.Equal(25, GM.itemLevels[3]);
			Assert.Equal(1000000, GM.gold);
			Assert.Contains(" max", UpgradeScene.instance.detail.text);

			// With no scroll the max-up popup only explains scrolls, and answering A shows a
			// message and returns focus to the game.
			run("call UpgradeScene onItem 0", "call UpgradeScene onShowMaxUp");
			Assert.Equal(GameManager.UI_FOCUS.popupAB, GM.getFocusedUI());
			Assert.Equal("You have no scroll. You can unleash damage max level with scrolls.", text(GM, "txtPopupAB_message"));
			run("call GameManager onPopupA");
			Assert.Contains("There is no scroll.", screen);
			Assert.Equal(GameManager.UI_FOCUS.game, GM.getFocusedUI());

			// One max-up scroll raises damage max to 125; one of the two level-up scrolls raises
			// the damage level by 10, from 1 to 11, leaving 1.
			GM.damageMaxUpScrollCount = 1;
			GM.damageLevelUpScrollCount = 2;
			run("call UpgradeScene onShowMaxUp");
			Assert.StartsWith("You have 1 scroll(s).", text(GM, "txtPopupAB_message"));
			run("call GameManager onPopupA");
			Assert.Equal(125, player.dmgMaxes[0]);
			Assert.Equal(0, GM.damageMaxUpScrollCount);
			Assert.StartsWith("Damage lv.1 / 125", UpgradeScene.instance.detail.text);
			run("call UpgradeScene onShowLvUp", "call GameManager onPopupA");
			Assert.Equal(11, GM.itemLevels[0]);
			Assert.Equal(1, GM.damageLevelUpScrollCount);
			Assert.Contains("Damage Level has increased by 10.", screen);
			// Both results are saved at once under these keys.
			Assert.Equal(125, PlayerPrefs.GetInt("dmgMaxes_0"));
			Assert.Equal(11, PlayerPrefs.GetInt("lv_damage_0"));
			Assert.Equal(GameManager.UI_FOCUS.game, GM.getFocusedUI());
			noErrors();
		}

		[Fact]
		public void BattleTakesAHeartAndWithNoneAsksThreeGems()
		{
			toUpgrade();
			// A new game holds 15 hearts, more than the 9 shown as the limit.
			Assert.Equal(15, player.heart);
			Assert.Contains("resource_heart: ♥ 15/9", screen);
			run("call UpgradeScene onBattle true");
			Assert.Equal(14, player.heart);
			// The battle begins after a wait of about a second, hence wait 1.1.
			Assert.Equal(GameManager.STATE.wait, GM.state);
			run("wait 1.1");
			Assert.Equal(GameManager.STATE.battle, GM.state);

			toUpgrade();
			// No heart but 3 gems: the battle is paid with 3 gems and the heart count stays 0.
			player.heart = 0;
			player.dia = 3;
			// With lastStage 15, onBattle true starts at level 11 and onBattle false at level 1.
			player.saveStats[0].lastStage = 15;
			run("call UpgradeScene onBattle true");
			Assert.Equal(GameManager.STATE.upgrade, GM.state);
			Assert.Equal("Pay ♦ 3 instead of ♥ 1.", text(GM, "txtDiaPay_message"));
			run("call GameManager onDiaPay");
			Assert.Equal(0, player.dia);
			Assert.Equal(0, player.heart);
			Assert.Equal(GameManager.STATE.wait, GM.state);
			Assert.Equal(11, Monster.instance.level);

			// stage by stage, paid with gems: from stage 1
			toUpgrade();
			player.heart = 0;
			player.dia = 3;
			player.saveStats[0].lastStage = 15;
			run("call UpgradeScene onBattle false", "call GameManager onDiaPay");
			Assert.Equal(GameManager.STATE.wait, GM.state);
			Assert.Equal(1, Monster.instance.level);
			noErrors();
		}

		[Fact]
		public void HeartsComeBackOnePerTenMinutesWithATimer()
		{
			toUpgrade();
			// Starting from 9, the battle takes one heart, leaving 8, and the result screen shows
			// a refill timer counting down from 10:00.
			player.heart = 9;
			run("call UpgradeScene onBattle true", "wait 2");
			Assert.Equal(8, player.heart);
			run("call GameManager onPause", "call GameManager onGiveup", "wait 3");
			Assert.Equal(GameManager.STATE.result, GM.state);
			Assert.Matches("resource_timer: 9:5[0-9]", screen);
			// 590 seconds since the last charge leaves about 10 seconds, shown as 0:09 or 0:10
			// depending on where the frame falls.
			player.lastHeartChargeTime = DateTime.Now.AddSeconds(-590);
			run("wait 1");
			Assert.Matches("resource_timer: 0:(09|10)", screen);
			// 1201 seconds is two full 600 s periods, so 8 + 2 would give 10, but the count stops
			// at 9 and the timer disappears.
			player.lastHeartChargeTime = DateTime.Now.AddSeconds(-1201);
			run("wait 1");
			Assert.Equal(9, player.heart);
			Assert.Contains("resource_heart: ♥ 9/9", screen);
			Assert.DoesNotContain("resource_timer", screen);
			Assert.Equal(9, PlayerPrefs.GetInt("heart"));
			noErrors();
		}

		// the battle: the Monster's own state and timer tell what comes and when
		static Monster monster { get { return Monster.instance; } }
		/// <summary>
		/// The seconds left in the monster's current state; fight and the tests use it to act in an
		/// attack's last moment.
		/// </summary>
		static float monsterTimer { get { return member<float>(monster, "stateTimer"); } }
		static float monsterHp { get { return member<float>(monster, "hp"); } }
		/// <summary>
		/// Relies on attack1 to attack12 lying next to each other in Monster.STATE, as dodges does
		/// when indexed by monster.state - attack1.
		/// </summary>
		static bool isAttacking { get { return monster.state >= Monster.STATE.attack1 && monster.state <= Monster.STATE.attack12; } }
		// the dodge each attack pattern needs (Monster.hitTypes: 0 up or down, 1 up, 2 down, 3 back)
		static readonly KeyCode[] dodges = {
			KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.UpArrow,
			KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.LeftArrow };

		/// <summary>
		/// Runs exactly one frame of Program.frameTime, with _key queued through Input.press so the
		/// game sees it pressed.
		/// </summary>
		static void frame(KeyCode _key = KeyCode.None)
		{
			if (_key != KeyCode.None)
				Input.press(_key);
			Engine.step(Program.frameTime);
		}

		/// <summary>A new game's Novice in battle at stage 1 (tutorials seen unless asked).</summary>
		static void toBattle(bool _tutorials = false)
		{
			toUpgrade();
			// A fixed seed makes the monster's choices repeat from run to run.
			UnityEngine.Random.InitState(5);
			// toBattle(true) marks every tutorial unseen so they appear during the fight; the
			// default marks all as seen.
			for (int i = 0; i < player.tutorialPlayeds.Length; i++)
				player.tutorialPlayeds[i] = !_tutorials;
			run("call UpgradeScene onBattle true", "wait 1.1");
			Assert.Equal(GameManager.STATE.battle, GM.state);
		}

		/// <summary>The combo attack (up, down, front) that starts when the monster's timer runs out, or -1:
		/// a combo hits as it starts, so the dodge comes before.</summary>
		static int nextSpecial()
		{
			// In specialCharge the index is specialCount - 1, during a combo attack specialCount -
			// 2, so n points at the entry of specials that comes next; for example during
			// specialAttack_up with specialCount 3, n is 1.
			int n = member<int>(monster, "specialCount") - (monster.state == Monster.STATE.specialCharge ? 1 : 2);
			// A combo is only announced on the last warning, when warnCount is 1, or once a combo
			// attack is already running.
			bool last = monster.state == Monster.STATE.specialCharge ? member<int>(monster, "warnCount") == 1 : monster.state >= Monster.STATE.specialAttack_up && monster.state <= Monster.STATE.specialAttack_front;
			// The result indexes the key table in fight: 0 needs DownArrow, 1 UpArrow, 2
			// LeftArrow.
			return last && n >= 0 ? (int)member<Monster.SPECIAL[]>(monster, "specials")[n] : -1;
		}

		/// <summary>Plays as a player would until _done: taps tutorials away, dodges each attack in its last frame,
		/// counters on a chance, attacks while the monster rests.</summary>
		static void fight(Func<bool> _done, float _seconds = 60f)
		{
			// t counts game time in frames of Program.frameTime, so _seconds is game seconds, not
			// wall time.
			for (float t = 0f; !_done(); t += Program.frameTime)
			{
				Assert.True(t < _seconds, "the battle did not get there");
				// The order of the branches matters: a tutorial holds the battle, so it is tapped
				// away first; then dodges come in an attack's last 0.05 s, then the combo dodge,
				// then the counter Q on a chance, and only then an attack with D while the monster
				// is open and the hero free.
				if (GM.isShowingTutorial)
					frame(KeyCode.Mouse0);
				else if (isAttacking && player.state == Player.STATE.idle && monsterTimer < 0.05f)
					frame(dodges[monster.state - Monster.STATE.attack1]);
				else if (nextSpecial() >= 0 && player.state == Player.STATE.idle && monsterTimer < 0.05f)
					frame(new[] { KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.LeftArrow }[nextSpecial()]);
				else if (player.state == Player.STATE.chance)
					frame(KeyCode.Q);
				else if ((monster.state == Monster.STATE.rest || monster.state == Monster.STATE.idle || monster.state == Monster.STATE.missed || monster.state == Monster.STATE.stunned)
					&& (player.state == Player.STATE.idle || player.state == Player.STATE.evaded))
					frame(KeyCode.D);
				else
					frame();
			}
		}

		[Fact]
		public void BattleShowsTheMonsterHoldsOnTutorialsAndAKillGivesCreditsAndTheNextLevel()
		{
			toBattle(true);
			Assert.Contains("Monster/name: Lv.1 Beast Flower", screen);
			Assert.Contains("Monster/txtBounty: credit : 0", screen);

			// Steps up to 240 frames until the first tutorial appears.
			for (int f = 0; f < 30 * 8 && !GM.isShowingTutorial; f++)
				frame();
			Assert.True(GM.isShowingTutorial);
			string tip = text(GM, "txtTutorial");
			float timer = monsterTimer;
			Monster.STATE state = monster.state;
			// Two seconds with the tutorial up leave the monster's timer and state unchanged, so
			// the tutorial pauses the battle.
			run("wait 2");
			Assert.Equal(timer, monsterTimer);
			Assert.Equal(state, monster.state);
			Assert.Contains("goTutorial/txtTutorial: " + tip, screen);
			// A click marks the shown tutorial as played and removes its text.
			int shown = member<int>(GM, "tutorialShown");
			Assert.False(player.tutorialPlayeds[shown]);
			run("key Mouse0");
			Assert.True(player.tutorialPlayeds[shown]);
			Assert.DoesNotContain(tip, screen);

			// Waits for the monster to be open, then one attack and fighting on until its hp
			// drops, so the floating text must show the damage dealt.
			fight(() => monster.state == Monster.STATE.rest || monster.state == Monster.STATE.idle);
			float hp = monsterHp;
			frame(KeyCode.D);
			fight(() => monsterHp < hp);
			Assert.Contains("FloatingTextManager/SimpleFloatingText_", screen);
			Assert.Contains(": " + GM.numString(hp - monsterHp), screen);

			// A kill brings level 2, a bounty paid into gold and lastStage 2.
			fight(() => monster.level == 2);
			Assert.True(GM.bounty > 0);
			Assert.Equal(GM.bounty, GM.gold);
			Assert.Contains("Monster/txtBounty: credit : " + GM.numString(GM.bounty), screen);
			Assert.Contains("Monster/name: Lv.2 ", screen);
			Assert.Equal(2, GM.lastStage);
			noErrors();
		}

		[Fact]
		public void EachAttackPatternMissesOnlyTheMatchingDodgeAndPerfectTimingIsJust()
		{
			toBattle();
			KeyCode[] keys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow };
			// Each of the 12 patterns meets each of the three dodge keys, with hp full, the miss
			// bar empty and the attack set to end within the next frame.
			for (int pattern = 0; pattern < 12; pattern++)
				foreach (var key in keys)
				{
					player.setState(Player.STATE.idle);
					player.hp = player.hpMax;
					setField(monster, "missPoint", 0);
					monster.setState(Monster.STATE.attack1 + pattern);
					setField(monster, "stateTimer", 0.01f);
					frame(key);
					// Pattern 0 takes either up or down; every other pattern only its key from
					// dodges.
					bool dodged = key == dodges[pattern] || (pattern == 0 && key == KeyCode.DownArrow);
					// A dodge leaves the monster missed and the hero unharmed; a wrong key does
					// neither.
					Assert.True(dodged == (monster.state == Monster.STATE.missed), "pattern " + pattern + " " + key);
					Assert.True(dodged == (player.hp == player.hpMax), "pattern " + pattern + " " + key);
					if (dodged)
					{
						Assert.Contains(": Just!", screen);
						Assert.Equal("player_evaded_" + (key == KeyCode.UpArrow ? "up" : key == KeyCode.DownArrow ? "down" : "back"), member<Animator>(player, "anim").lastPlayed);
					}
				}
			noErrors();
		}

		[Fact]
		public void AFullMissBarGivesTheChanceAndACounterStunsTheMonsterWithRage()
		{
			toBattle();
			// With the bar at 99, dodging pattern 9 backwards fills it and puts the hero in
			// chance.
			setField(monster, "missPoint", 99);
			monster.setState(Monster.STATE.attack1 + 9);
			setField(monster, "stateTimer", 0.01f);
			frame(KeyCode.LeftArrow);
			Assert.Equal(Player.STATE.chance, player.state);
			Assert.Equal("player_evaded_back", member<Animator>(player, "anim").lastPlayed);
			Assert.Contains("fxChance/fx_chance: COUNTERATTACK NOW!", screen);
			// The counter E stuns the monster with rage and removes the chance message.
			run("key E");
			Assert.Equal(Monster.STATE.stunned, monster.state);
			Assert.Contains("fxRage/fx_rage: R A G E !!!", screen);
			Assert.DoesNotContain("COUNTERATTACK NOW!", screen);
			float hp = monsterHp;
			// The stunned monster loses hp over half a second, and a D attack takes more and
			// leaves the hero idle.
			run("wait 0.5");
			Assert.True(monsterHp < hp);
			hp = monsterHp;
			run("key D", "wait 0.5");
			Assert.True(monsterHp < hp);
			Assert.Equal(Player.STATE.idle, player.state);

			// a combo's hit dodged just in time fills the bar too: the monster stays missed
			setField(monster, "missPoint", 95);
			player.setState(Player.STATE.down);
			monster.setState(Monster.STATE.specialAttack_up);
			Assert.Equal(Player.STATE.chance, player.state);
			Assert.Equal(Monster.STATE.missed, monster.state);
			noErrors();
		}

		[Fact]
		public void SkillsWorkThenCoolDown()
		{
			toBattle();
			player.hp = 10;
			// Heal raises hp from 10 to 40.
			run("key A");
			Assert.Equal(40, player.hp);
			Assert.Contains(": Heal", screen);
			// A second use one second later is refused; the cooldown reads 44 once rounded to
			// whole seconds, as the third argument of Assert.Equal asks.
			run("wait 1", "key A");
			Assert.Equal("error", sfx);
			Assert.Equal(40, player.hp);
			Assert.Equal(44, player.skillTimer_1, 0);

			toUpgrade();
			run("key Escape", "wait 1");
			// Hero 2 is unlocked by hand, then chosen from hero select; its second skill stuns on
			// W with a 60 s cooldown, checked to one decimal.
			player.IsUnlockeds[2] = true;
			player.tutorialPlayeds = new[] { true, true, true, true, true };
			run("call HeroScene onItem 2", "call HeroScene onSelect", "wait 1", "call UpgradeScene onBattle true", "wait 1.1");
			Assert.Equal(Player.SKILL.stun, player.skill_2);
			run("key W");
			Assert.Equal(Monster.STATE.stunned, monster.state);
			Assert.Equal(60, player.skillTimer_2, 1);
			noErrors();
		}

		[Fact]
		public void ArmorTakesFromAHitAndTheMonstersAuraAndBleedingStopWhenCalledOff()
		{
			toBattle();
			// The monster is held stunned for 100 s so it cannot act while it is hit.
			monster.setState(Monster.STATE.stunned);
			setField(monster, "stateTimer", 100f);
			setField(monster, "armor", 50f);
			setField(monster, "hp", 1000f);
			// With armor 50, a hit of 100 takes 51 off 1000.
			monster.getHit(100f, 0f, false, false, true);
			Assert.Equal(1000f - 51f, monsterHp);

			// useSkill is private, so it is called through reflection.
			var useSkill = typeof(Monster).GetMethod("useSkill", BindingFlags.Instance | BindingFlags.NonPublic);
			setField(monster, "hp", 1f);
			useSkill.Invoke(monster, new object[] { Monster.SKILL.healingAura });
			float hp = monsterHp;
			Assert.True(hp > 1f);
			// Once the aura is stopped, hp stays the same over two seconds.
			monster.stopHealingAura();
			run("wait 2");
			Assert.Equal(hp, monsterHp);

			// poison stops it too
			useSkill.Invoke(monster, new object[] { Monster.SKILL.healingAura });
			// A hit carrying Player.SKILL.poison stops the aura as well.
			monster.getHit(10f, 0f, false, false, true, Player.SKILL.poison);
			hp = monsterHp;
			run("wait 2");
			Assert.Equal(hp, monsterHp);

			// Bleeding hurts the hero at once; after stopGivingPoison hp does not go lower.
			useSkill.Invoke(monster, new object[] { Monster.SKILL.bleeding });
			float playerHp = player.hp;
			Assert.True(playerHp < player.hpMax);
			monster.stopGivingPoison();
			run("wait 2");
			Assert.True(player.hp >= playerHp);
			noErrors();
		}

		[Fact]
		public void EveryFifthLevelIsABossAndEveryTenthHitsInCombos()
		{
			toBattle();
			// Among levels 1 to 40 the boss levels are exactly those divisible by 5.
			for (int level = 1; level <= 40; level++)
			{
				monster.init(level);
				Assert.Equal(level % 5 == 0, monster.isBoss);
			}
			monster.init(10);
			Assert.Contains("Monster/name: Lv.10 Giant", screen);
			// Fights the level 10 monster up to its combo charge, which starts with warnCount 2.
			fight(() => monster.state == Monster.STATE.specialCharge, 90);
			Assert.Equal(2, member<int>(monster, "warnCount"));
			setField(monster, "missPoint", 0);	// a full bar would end the combo in a chance
			int hits = 0;
			float last = 0f;
			fight(() =>
			{
				// A monster timer that goes up during a combo attack means a new hit has started,
				// so each rise counts one hit.
				if (monsterTimer > last && monster.state >= Monster.STATE.specialAttack_up && monster.state <= Monster.STATE.specialAttack_front)
					hits++;
				last = monsterTimer;
				return monster.state == Monster.STATE.idle;
			});
			// The combo had two hits, both dodged, and specialHit is back at 0 after it.
			Assert.Equal(2, hits);
			Assert.Equal(player.hpMax, player.hp);
			Assert.Equal(0, member<int>(monster, "specialHit"));
			noErrors();
		}

		[Fact]
		public void TheHerosDeathEndsInTheResult()
		{
			toBattle();
			// With 1 hp and no input, the hero dies within 600 frames, and the result screen
			// follows after about 2 seconds.
			player.hp = 1;
			for (int f = 0; f < 30 * 20 && player.state != Player.STATE.dead; f++)
				frame();
			Assert.Equal(Player.STATE.dead, player.state);
			run("wait 2.1");
			Assert.Equal(GameManager.STATE.result, GM.state);
			Assert.Contains("txtTitle: GAME OVER", screen);
			noErrors();
		}

		[Fact]
		public void ASaveLoadsAnArtifactHeldTwiceAsOneAndGivesGemsForHeroesUnlockedWithGems()
		{
			toTitle();
			// The same artifact in two slots at levels 2 and 3 loads as one at level 5 in the
			// first slot, the second becoming none.
			player.artifacts[0] = player.artifacts[1] = Player.ARTIFACT.RingOfTime;
			player.artifactLevels[0] = 2;
			player.artifactLevels[1] = 3;
			player.IsUnlockeds[4] = player.IsUnlockeds[5] = true;
			player.saveCommonStat();
			// Setting this flag to 0 before the restart makes the load give gems for the heroes
			// unlocked with gems, here heroes 4 and 5.
			PlayerPrefs.SetInt("isServiced_108_hero", 0);
			PlayerPrefs.Save();
			start(_keepSave: true);
			run("wait 1");
			Assert.Equal(Player.ARTIFACT.RingOfTime, player.artifacts[0]);
			Assert.Equal(5, player.artifactLevels[0]);
			Assert.Equal(Player.ARTIFACT.none, player.artifacts[1]);
			Assert.Equal(4 + 14, player.dia);
			noErrors();
		}

		/// <summary>
		/// Whether a result popup is up: its Animator's GameObject is active.
		/// </summary>
		static bool shown(string _popup) { return member<Animator>(ResultScene.instance, _popup).gameObject.activeSelf; }

		/// <summary>
		/// Steps frames with no input until _done holds, failing after _seconds of game time.
		/// </summary>
		static void until(Func<bool> _done, float _seconds = 20f)
		{
			for (float t = 0f; !_done(); t += Program.frameTime)
			{
				Assert.True(t < _seconds, "timed out");
				frame();
			}
		}

		[Fact]
		public void ClearingStageTenUnlocksHeroesAndAnArtifactAndTheResultIsSaved()
		{
			toBattle();
			// Damage level 100 makes the stage 10 fight short; the kill gives 1 gem.
			GM.itemLevels[0] = 100;
			GM.updatePlayerStat();
			monster.init(10);
			fight(() => monster.level == 11);
			Assert.Equal(1, player.dia);
			// Giving up after the kill still shows VICTORY, since stage 10 was cleared.
			run("key Escape", "call GameManager onGiveup", "wait 2.1");
			Assert.Equal(GameManager.STATE.result, GM.state);
			Assert.Contains("txtTitle: VICTORY!", screen);
			Assert.Contains("detail_gold: " + GM.numString(GM.bounty) + " credit earned.", screen);
			Assert.Contains("txtGameTip: " + player.deathTip, screen);
			Assert.NotEqual("", player.deathTip);
			// Unlock notices and Continue wait until the popups have come in order: clear, new
			// hero, Colosseum, artifact pick.
			Assert.DoesNotContain("Unlocked", screen);
			Assert.DoesNotContain("Continue", screen);

			until(() => shown("popupClear"));
			Assert.Contains("popupClear/txtPopClear: Stage 10 Clear!", screen);
			until(() => shown("popupNewHero"));
			Assert.Contains("popupNewHero/txtNewHero: Warrior", screen);
			Assert.Contains("popupNewHero/ui_result_heroUnlocked: New Hero Unlocked!", screen);
			Assert.True(player.IsUnlockeds[1]);
			until(() => screen.Contains("Colosseum Unlocked!"));
			Assert.True(player.IsUnlockeds[6] && player.IsUnlockeds[11]);
			Assert.False(player.IsUnlockeds[2]);
			until(() => shown("popupSelectArtifact"));
			// Picks offer 2; a first artifact starts at level 1 in slot 0.
			run("call ResultScene onSelect 2", "call ResultScene onPickupConfirm", "wait 0.1");
			var picked = player.artifacts[0];
			Assert.NotEqual(Player.ARTIFACT.none, picked);
			Assert.True(shown("popupNewArtifact"));
			Assert.Equal(1, player.artifactLevels[0]);
			run("key Escape", "wait 1");
			Assert.Equal(GameManager.STATE.result, GM.state);
			// the "is it fun?" and "rate us" popups: Escape answers no
			until(() => GM.getFocusedUI() == GameManager.UI_FOCUS.popupInduce);
			run("key Escape", "wait 0.2");
			until(() => GM.getFocusedUI() == GameManager.UI_FOCUS.popupInduce);
			run("key Escape");
			until(() => member<bool>(ResultScene.instance, "popupDone"));
			Assert.Contains("btnContinue/ui_result_continue: Continue", screen);
			Assert.DoesNotContain("Unlocked", screen);
			run("key Escape", "wait 1");
			Assert.Equal(GameManager.STATE.upgrade, GM.state);
			Assert.Contains("Text_sub: Stage 11", screen);

			// After a restart that keeps the save, every result of the run is still there: stage
			// 11, gold, the stage 10 clear, artifact, hero, gem and Colosseum.
			float gold = GM.gold;
			start(_keepSave: true);
			run("wait 1");
			Assert.Equal(11, player.saveStats[0].lastStage);
			Assert.Equal(gold, player.saveStats[0].gold);
			Assert.True(player.saveStats[0].stageClears[0]);
			Assert.Equal(picked, player.artifacts[0]);
			Assert.True(player.IsUnlockeds[1]);
			Assert.Equal(1, player.dia);
			Assert.True(GM.isColosseumOpened);
			noErrors();
		}

		/// <summary>The result of a battle from stage _from that reached _last, seen up to the artifact pick.</summary>
		static void toArtifactPick(int _from, int _last)
		{
			// Keeps the current upgrade scene when there is one, so values set between sections
			// stay.
			if (GM == null || GM.state != GameManager.STATE.upgrade)
				toUpgrade();
			// The induce popups are marked as passed so they do not come between the result
			// popups.
			player.isPassedInduce_1 = player.isPassedInduce_2 = player.isPassedInduce_3 = player.isPassedInduce_4 = true;
			// Seeding with _last makes the offered artifacts repeat for the same stage.
			UnityEngine.Random.InitState(_last);
			// Enters the result directly for a run from _from to _last, with no battle played.
			GM.lastLastStage = _from;
			GM.lastStage = _last;
			GM.setState(GameManager.STATE.result);
			until(() => shown("popupSelectArtifact"), 60f);
		}

		/// <summary>
		/// Waits for the result's popups to finish, then continues back to upgrade.
		/// </summary>
		static void continueResult()
		{
			until(() => member<bool>(ResultScene.instance, "popupDone"));
			run("call ResultScene onContinue");
			Assert.Equal(GameManager.STATE.upgrade, GM.state);
		}

		[Fact]
		public void WithAllSlotsTakenANewArtifactCostsGemsForASlotOrADiscard()
		{
			toArtifactPick(11, 11);
			// Fills all five slots with ApostleSword and the four values after it, each at level
			// 1.
			for (int i = 0; i < 5; i++)
			{
				player.artifacts[i] = Player.ARTIFACT.ApostleSword + i;
				player.artifactLevels[i] = 1;
			}
			var pick = member<Player.ARTIFACT[]>(ResultScene.instance, "pickupItems");
			// An offer past ApostleBoots in the enum is taken as one not already held.
			int other = Array.FindIndex(pick, a => a > Player.ARTIFACT.ApostleBoots);
			// 10 gems pay exactly for the sixth slot, leaving 0 and putting the new artifact in
			// slot 5.
			player.dia = 10;
			run("call ResultScene onSelect " + other, "call ResultScene onPickupConfirm", "wait 0.1");
			Assert.True(shown("popupTooManyArtifact"));
			until(() => GM.getFocusedUI() == GameManager.UI_FOCUS.popupDiaPay);
			Assert.Equal("Pay ♦ 10 to get an additional slot.", text(GM, "txtDiaPay_message"));
			run("call GameManager onDiaPay", "wait 0.2");
			Assert.Equal(0, player.dia);
			Assert.Equal(6, player.artifactSlot);
			Assert.Equal(1, player.unlockedSlotByDia);
			Assert.Equal(pick[other], player.artifacts[5]);
			Assert.True(shown("popupNewArtifact"));

			// the next section: slots full again, no gems: discard one
			continueResult();
			toArtifactPick(21, 21);
			pick = member<Player.ARTIFACT[]>(ResultScene.instance, "pickupItems");
			other = Array.FindIndex(pick, a => Array.IndexOf(player.artifacts, a) < 0);
			run("call ResultScene onSelect " + other, "call ResultScene onPickupConfirm");
			until(() => GM.getFocusedUI() == GameManager.UI_FOCUS.popupDiaPay);
			// The seventh slot costs 15; declining leads to the discard popup, where slot 0's
			// ApostleSword is replaced by the new artifact.
			Assert.Equal("Pay ♦ 15 to get an additional slot.", text(GM, "txtDiaPay_message"));
			run("call GameManager onDiaPayLater", "wait 0.2");
			Assert.True(shown("popupDropArtifact"));
			run("call ResultScene onDropSelect 0", "call ResultScene onDropConfirm", "wait 0.2");
			Assert.Equal(pick[other], player.artifacts[0]);
			Assert.Equal(6, player.artifactSlot);
			Assert.DoesNotContain(Player.ARTIFACT.ApostleSword, player.artifacts);

			// an artifact owned already goes up a level
			continueResult();
			toArtifactPick(31, 31);
			pick = member<Player.ARTIFACT[]>(ResultScene.instance, "pickupItems");
			// Slot 1 is given the first offer, so picking it raises that slot from level 1 to 2.
			player.artifacts[1] = pick[0];
			run("call ResultScene onSelect 0", "call ResultScene onPickupConfirm", "wait 0.2");
			Assert.True(shown("popupUpgradeArtifact"));
			Assert.Equal(2, player.artifactLevels[1]);
			noErrors();
		}

		[Fact]
		public void AHeroUnlocksWhenItsParentClearsItsStage()
		{
			toUpgrade();
			passTips();
			player.isPassedInduce_1 = player.isPassedInduce_2 = player.isPassedInduce_3 = true;
			// Heroes 1, 6 and 11 are unlocked, hero 6 has reached stage 21, and hero 1 plays the
			// result from 11 to 21.
			player.IsUnlockeds[1] = player.IsUnlockeds[6] = player.IsUnlockeds[11] = true;
			player.saveStats[6].lastStage = 21;
			player.playerId = 1;
			GM.getPlayerStat(1);
			GM.lastLastStage = 11;
			GM.lastStage = 21;
			GM.setState(GameManager.STATE.result);
			// stage 10: the Sorcerer has cleared 20 before
			until(() => shown("popupNewHero"));
			// Hero 7 unlocks at stage 10 while hero 2 stays locked.
			Assert.Contains("txtNewHero: Priest", screen);
			Assert.True(player.IsUnlockeds[7]);
			Assert.False(player.IsUnlockeds[2]);
			until(() => shown("popupSelectArtifact"));
			run("call ResultScene onPickupConfirm");
			// stage 20, cleared by the Warrior now
			until(() => screen.Contains("txtPopClear: Stage 20 Clear!"));
			until(() => shown("popupNewHero"));
			// Clearing 20 with hero 1 unlocks hero 2, but not heroes 12 or 3.
			Assert.Contains("txtNewHero: Soldier", screen);
			Assert.True(player.IsUnlockeds[2]);
			Assert.False(player.IsUnlockeds[12]);
			Assert.False(player.IsUnlockeds[3]);
			noErrors();
		}

		[Fact]
		public void ClearingStageFortyShowsTheEndingThenTheCreditsThenTheResult()
		{
			toBattle();
			// Damage level 120 makes the stage 40 fight short enough for fight's limit.
			GM.itemLevels[0] = 120;
			GM.updatePlayerStat();
			monster.init(40);
			Assert.Contains("Monster/name: Lv.40 Demonlord", screen);
			// Killing the level 40 monster leads to the epilogue with lastStage 41, and the
			// monster is no longer on screen.
			fight(() => GM.state == GameManager.STATE.epilogue);
			Assert.Equal(41, GM.lastStage);
			Assert.Contains("EpilogueScene/letters: Argh! The Demonlord fell", screen);
			Assert.Contains("there stood the Novice.", screen);
			Assert.DoesNotContain("Monster/", screen);
			// The epilogue gives way to the credits within 60 s, and Escape from there leads to
			// the result.
			until(() => GM.state == GameManager.STATE.credits, 60f);
			Assert.True(CreditsScene.instance.gameObject.activeSelf);
			Assert.False(EpilogueScene.instance.gameObject.activeSelf);
			run("key Escape", "wait 1.1");
			Assert.Equal(GameManager.STATE.result, GM.state);
			Assert.Contains("txtTitle: VICTORY!", screen);
			noErrors();
		}

		[Fact]
		public void TheTitlesCreditsButtonShowsTheCreditsAndReturns()
		{
			toTitle();
			// Credits opened from the title use their own state and hide the title menu; Escape
			// goes back to the title.
			run("call GameManager onCredits", "wait 1");
			Assert.Equal(GameManager.STATE.credits_fromTitle, GM.state);
			Assert.True(CreditsScene.instance.gameObject.activeSelf);
			Assert.DoesNotContain("Classic Mode", screen);
			run("wait 5", "key Escape", "wait 1.1");
			Assert.Equal(GameManager.STATE.title, GM.state);
			Assert.Contains("Classic Mode", screen);
			noErrors();
		}
	}
}
