/*
 * Localizes the game's UI at startup and serves translated strings on demand. On Awake the
 * component publishes itself through the static instance and picks a language from the device
 * setting when the Inspector value is none. It then swaps the font and rescales most Text
 * components under the "Canvas" and "gameManager" objects, and finally writes translated strings
 * into the serialized Text fields. Strings live in per-language arrays where the row index is a
 * LANGUAGE value and the column index is a TEXTKEY value, so getText is a two-level array lookup,
 * with Arabic passed through ArabicFixer. The language field is state shared by the startup pass
 * and every later getText call.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

/// <summary>
/// Both enums below double as array indices, so the order of their members is part of the data
/// layout and not just naming.
/// </summary>
public class LanguageManager : MonoBehaviour
{
	/// <summary>
	/// Each member's ordinal selects both a row of texts and an entry of fonts, so English=0
	/// through Japanese=11 must stay in the same order as those two arrays.
	/// </summary>
	public enum LANGUAGE
	{
		English,
		Korean,
		Russian,
		Portuguese,
		Taiwanese,
		German,
		Thai,
		Spanish,
		French,
		Polish,
		Arabic,
		Japanese,
		/// <summary>
		/// A sentinel with no string row or font of its own: Awake replaces it with a detected
		/// language, and getText treats it as "use the current language".
		/// </summary>
		none
	}

	/// <summary>
	/// Every key's ordinal is a column index into each language's strings array. A key inserted,
	/// removed or reordered here shifts every later lookup unless each language table changes the
	/// same way. For example intro_script_0 is ordinal 0 and reads entry 0 of whichever language
	/// row is selected. The blank lines between groups are only visual; the numbering runs on
	/// without gaps.
	/// </summary>
	public enum TEXTKEY
	{
		intro_script_0,
		intro_script_1,
		intro_script_2,
		intro_script_3,

		skillName_heal,
		skillName_healingAura,
		skillName_powerShot,
		skillName_lightning,
		skillName_bleeding,
		skillName_poison,
		skillName_reflection,
		skillName_stun,
		skillName_blocking,
		skillName_shield,
		skillName_protection,
		skillName_chains,
		skillName_holyAura,
		skillName_knightShield,
		skillName_judgement,
		skillName_transfusion,
		skillName_curse,
		skillName_vengeance,
		skillName_backstab,
		skillName_song,
		skillName_trickery,
		skillName_cook,

		hero_detail_skill,
		hero_detail_level,
		hero_detail_stage,
		hero_detail_locked_0,
		hero_detail_locked_1,
		hero_detail_locked_2,

		upgrade_detail_damage,
		upgrade_detail_hp,
		upgrade_detail_critical,
		upgrade_detail_regen,
		upgrade_detail_gold_need,
		upgrade_detail_gold_own,

		result_victory,
		result_died,
		result_gold,

		epilogue_script_newbie,
		epilogue_script_fighter,
		epilogue_script_warrior,
		epilogue_script_barbarian,
		epilogue_script_monk,
		epilogue_script_marshallArtist,
		epilogue_script_sorcerer,
		epilogue_script_priest,
		epilogue_script_darkMage,
		epilogue_script_elementalMaster,
		epilogue_script_archmage,
		epilogue_script_archer,
		epilogue_script_hunter,
		epilogue_script_ranger,
		epilogue_script_sniper,
		epilogue_script_assassin,
		epilogue_script_paladin,
		epilogue_script_knight,
		epilogue_script_valkyrie,
		epilogue_script_necromancer,
		epilogue_script_voodoo_shaman,
		epilogue_script_warchief,
		epilogue_script_thief,
		epilogue_script_bard,
		epilogue_script_joker,
		epilogue_script_chef,
		epilogue_script_plumber,
		epilogue_script_bitman,
		epilogue_script_craftman,

		fx_blocked,

		className_newbie,
		className_fighter,
		className_warrior,
		className_barbarian,
		className_monk,
		className_marshallArtist,
		className_sorcerer,
		className_priest,
		className_darkMage,
		className_elementalMaster,
		className_archmage,
		className_archer,
		className_hunter,
		className_ranger,
		className_sniper,
		className_assassin,
		className_paladin,
		className_knight,
		className_valkyrie,
		className_necromancer,
		className_voodoo_shaman,
		className_warchief,
		className_thief,
		className_bard,
		className_joker,
		className_chef,
		className_plumber,
		className_bitman,
		className_craftman,

		artifact_apostlesSword,
		artifact_apostlesGuntlet,
		artifact_apostlesArmor,
		artifact_apostlesHelm,
		artifact_apostlesBoots,

		artifact_wizardsSword,
		artifact_wizardsGuntlet,
		artifact_wizardsArmor,
		artifact_wizardsHelm,
		artifact_wizardsBoots,

		artifact_giantsHeart,
		artifact_amuletOfRecovery,
		artifact_amuleteOfAura,
		artifact_steelBreaker,
		artifact_bagOfGreed,
		artifact_chestOfGreed,

		artifact_chimaerasTooth,
		artifact_chimaerasHorn,
		artifact_chimaerasClaw,

		artifact_dragonsTooth,
		artifact_dragonsHorn,
		artifact_dragonsClaw,

		artifact_ringOfHoly,
		artifact_ringOfBlade,
		artifact_ringOfTime,
		artifact_mysteryClock,

		artifact_detail_apostlesSword,
		artifact_detail_apostlesGuntlet,
		artifact_detail_apostlesArmor,
		artifact_detail_apostlesHelm,
		artifact_detail_apostlesBoots,

		artifact_detail_wizardsSword,
		artifact_detail_wizardsGuntlet,
		artifact_detail_wizardsArmor,
		artifact_detail_wizardsHelm,
		artifact_detail_wizardsBoots,

		artifact_detail_giantsHeart,
		artifact_detail_amuletOfRecovery,
		artifact_detail_amuleteOfAura,
		artifact_detail_steelBreaker,
		artifact_detail_bagOfGreed,
		artifact_detail_chestOfGreed,

		artifact_detail_chimaerasTooth,
		artifact_detail_chimaerasHorn,
		artifact_detail_chimaerasClaw,

		artifact_detail_dragonsTooth,
		artifact_detail_dragonsHorn,
		artifact_detail_dragonsClaw,

		artifact_detail_ringOfHoly,
		artifact_detail_ringOfBlade,
		artifact_detail_ringOfTime,
		artifact_detail_mysteryClock,

		monsterName_beastFlower,
		monsterName_doubleTurtle,
		monsterName_ancient,
		monsterName_beholder,
		monsterName_golem,
		monsterName_giant,
		monsterName_werewolf,

		monsterName_dryad,
		monsterName_scolpioMan,
		monsterName_lizardMan,
		monsterName_yeti,
		monsterName_minotaurs,

		monsterName_tressym,
		monsterName_wyban,
		monsterName_owlBear,
		monsterName_griffin,
		monsterName_chimaera,
		monsterName_dragon,

		monsterName_zombie,
		monsterName_skeleton,
		monsterName_hellhound,
		monsterName_deathKnight,
		monsterName_wrath,
		monsterName_demon,

		monsterName_medusa,
		monsterName_twinOgre,
		monsterName_shadowKnight,
		monsterName_orcWarchief,
		monsterName_spiderQueen,

		monsterName_trollShaman,
		monsterName_forestWyrm,
		monsterName_kraken,
		monsterName_deathPumpkin,
		monsterName_stoneWyrm,
		monsterName_seaWyrm,

		monsterName_theEarthSpirit,
		monsterName_richKing,
		monsterName_theSkySpirit,
		monsterName_deathDragon,
		monsterName_theFireSpirit,

		introScene_button_skip,
		logoScene_title,
		logoScene_button_start,

		heroScene_title,
		heroScene_button_artifact,
		heroScene_button_select,
		heroScene_button_back,

		artifactScene_title,
		artifactScene_level,
		artifactScene_getArtifact,

		upgradeScene_title,
		upgradeScene_item_damage,
		upgradeScene_item_health,
		upgradeScene_item_critical,
		upgradeScene_item_regen,
		upgradeScene_button_battle_0,
		upgradeScene_button_battle_1,
		upgradeScene_button_upgrade,

		battleScene_button_pause,

		resultScene_button_continue,
		resultScene_popup_clear_0,
		resultScene_popup_clear_1,
		resultScene_popup_heroUnlocked,
		resultScene_popup_slotUnlocked,
		resultScene_popup_selectAnArtifact,
		resultScene_popup_notEnoughSlots,
		resultScene_popup_selectOneToDrop,
		resultScene_popup_artifactUnlocked,
		resultScene_popup_artifactUpgraded,
		resultScene_popup_slotUnlocked_0,
		resultScene_popup_slotUnlocked_1,
		resultScene_popup_slotUnlocked_2,
		battleScene_fx_victory,
		battleScene_fx_overkill,
		battleScene_fx_chance,
		battleScene_fx_rage,
		battleScene_fx_bountyGet,
		battleScene_ui_bounty,

		tutorial_tutorial,
		tutorial_attack,
		tutorial_evade,
		tutorial_counter,
		tutorial_skill,
		tutorial_boss,

		popup_shareVictory_title,
		popup_shareVictory_message_1,
		popup_shareVictory_message_2,
		popup_shareVictory_btnFacebook,
		popup_shareVictory_btnTwitter,
		popup_shareVictory_btnLater,

		popup_shareVictory_facebook_title,
		popup_shareVictory_facebook_btnPost,
		popup_shareVictory_facebook_btnLater,

		popup_shareVictory_result_title,
		popup_shareVictory_result_loginFailed,
		popup_shareVictory_result_cancel,
		popup_shareVictory_result_success,
		popup_shareVictory_result_failed,
		popup_shareVictory_result_done,
		popup_shareVictory_result_wait,
		popup_shareVictory_result_skip,

		popup_shareVictory_twitter_message,

		popup_sharePurchasing_facebook_title,
		popup_sharePurchasing_facebook_message_1,
		popup_sharePurchasing_facebook_message_2,

		popup_induce_isItFun_title,
		popup_induce_isItFun_message_1,
		popup_induce_isItFun_message_2,
		popup_induce_isItFun_btnYes,
		popup_induce_isItFun_btnNo,

		popup_induce_rateUs_title,
		popup_induce_rateUs_message,
		popup_induce_rateUs_btnYes,
		popup_induce_rateUs_btnNo,

		popup_induce_beStronger_title,
		popup_induce_beStronger_message,
		popup_induce_beStronger_btnYes,
		popup_induce_beStronger_btnNo,

		popup_induce_introduce_title,
		popup_induce_introduce_message_1,
		popup_induce_introduce_message_2,
		popup_induce_introduce_btnYes,
		popup_induce_introduce_btnNo,

		popup_induce_purchased_title,
		popup_induce_purchased_message,
		popup_induce_purchased_btnYes,
		popup_induce_purchased_btnNo,

		popup_payDia_bounty_title,
		popup_payDia_bounty_message_1,
		popup_payDia_bounty_message_2,
		popup_payDia_bounty_message_3,

		popup_payDia_heart_title,
		popup_payDia_heart_message_2,

		popup_payDia_slot_title,
		popup_payDia_slot_message_2,

		popup_payDia_hero_title,
		popup_payDia_hero_message_2,

		popup_payDia_btnPay,
		popup_payDia_btnLater,

		popup_notEnoughDia,
		popup_shop_title,
		popup_shop_diaItem_1,
		popup_shop_diaItem_2,
		popup_shop_diaItem_3,
		popup_shop_diaItem_4,
		popup_shop_diaItem_5,
		popup_shop_diaItem_6,
		popup_shop_bountyItem_1,
		popup_shop_bountyItem_2,
		popup_shop_bountyItem_3,
		popup_shop_heartItem_1,
		popup_shop_heartItem_2,
		popup_shop_heartItem_3,
		popup_shop_close,
		popup_shop_tip,
		popup_shop_bonus,
		popup_shop_unlimited,

		heroScene_lockedHero,
		heroScene_btnUnlock,

		popup_adAsk_title,
		popup_adAsk_message_1,
		popup_adAsk_message_2,
		popup_adAsk_message_3,
		popup_adAsk_btnWatch_1,
		popup_adAsk_btnWatch_2,
		popup_adAsk_btnWatch_3,
		popup_adAsk_btnLater,

		popup_bountyGet,
		popup_diaGet,
		popup_heartGet,
		popup_heartsGet,
		popup_buffDamageGet,
		popup_buffHealthGet,
		popup_surprise,

		heroScene_btnShop,

		upgradeScene_btnAds,

		resultScene_btnSelect,
		resultScene_btnDrop,

		popup_option_continue,
		popup_option_tutorials,
		popup_option_tuto_attack,
		popup_option_tuto_evade,
		popup_option_tuto_counter,
		popup_option_tuto_skill,
		popup_option_tuto_combo,
		popup_option_tuto_close,
		popup_option_tuto_giveup,
		caution_noServerStore,

		help_bountyApply,
		help_artifactApply,

		push_heartsFull_context,
		push_heartsFull_ticker,
		push_comeBack_context,
		push_comBack_ticker,

		popup_askCloud_title,
		popup_askCloud_btnSave,
		popup_askCloud_btnLoad,
		popup_askCloud_brnCancel,
		popup_askCloud_tip,

		popup_waitCloud_title,
		popup_waitCloud_btnCancel,

		popup_loadCloud_title,
		popup_loadCloud_btnLoad,
		popup_loadCloud_brnCancel,
		popup_loadCloud_tip,

		popup_resultCloud_save_success,
		popup_resultCloud_save_failed,
		popup_resultCloud_load_success,
		popup_resultCloud_load_failed,

		popup_askCoupon_title,
		popup_askCoupon_btnConfirm,
		popup_askCoupon_btnCancel,

		popup_waitCoupon_title,
		popup_waitCoupon_btnCancel,

		popup_resultCoupon_diaGet,
		popup_resultCoupon_heartGet,
		popup_resultCoupon_removeAds,
		popup_resultCoupon_unlockHero,
		popup_resultCoupon_failed,

		battle_evade_fast,
		battle_evade_slow,

		atifactScene_diaForNextSlot,

		heroScene_heroRating,
		heroScene_dailyBonus,

		resultScene_tip_attack,
		resultScene_tip_dontContinueToAttack,
		resultScene_tip_evadeComboByRhythm,
		resultScene_tip_evadeComboBySequence,
		resultScene_tip_carefulTurningBackMonster,
		resultScene_tip_carefulDiagonalMonster,
		resultScene_tip_carefulFrontsideMonster,
		resultScene_tip_useSkillToRecover,
		resultScene_tip_UseSkillFrequently,
		resultScene_tip_evadeOnTiming,
		resultScene_tip_evadeByDirection,
		resultScene_tip_watchAds,
		resultScene_tip_justAttack,
		resultScene_tip_justEvading,
		resultScene_tip_swipeOnCounterChance,
		resultScene_tip_attackRapidlyOnChance,
		resultScene_tip_unlockHero,
		resultScene_tip_heroStatAndSkill,
		resultScene_tip_heroWith2Skills,
		resultScene_tip_getArtifact,
		resultScene_tip_artifactSlot,
		resultScene_tip_diaForSlot,
		resultScene_tip_diaForHero,
		resultScene_tip_diaForHeart,
		resultScene_tip_diaForBounty,

		titleScene_mode_classic,
		titleScene_mode_colosseum,
		titleScene_mode_raid,
		titleScene_mode_colosseumLocked,
		titleScene_mode_raidLocked,

		heroScene_unsummonedHero,
		heroScene_unsummonedHero_plurality,

		upgradeScene_dmgMaxScroll_title,
		upgradeScene_dmgMaxScroll_message,
		upgradeScene_dmgMaxScroll_message_noScroll,

		upgradeScene_dmgLvScroll_title,
		upgradeScene_dmgLvScroll_message,
		upgradeScene_dmgLvScroll_message_noScroll,

		upgradeScene_hpMaxScroll_title,
		upgradeScene_hpMaxScroll_message,
		upgradeScene_hpMaxScroll_message_noScroll,

		upgradeScene_hpLvScroll_title,
		upgradeScene_hpLvScroll_message,
		upgradeScene_hpLvScroll_message_noScroll,

		upgradeScene_noScroll,
		upgradeScene_useScroll,

		upgradeScene_dmgMaxScroll_message_maxAlready,
		upgradeScene_dmgLvScroll_message_maxAlready,
		upgradeScene_hpMaxScroll_message_maxAlready,
		upgradeScene_hpLvScroll_message_maxAlready,

		resultScene_colosseumOpened,
		resultScene_raidOpened,

		teamEditScene_team,
		teamEditScene_waiting,
		teamEditScene_locked,

		teamEditScene_honor,
		teamEditScene_honor_plurality,
		teamEditScene_medal,
		teamEditScene_medal_plurality,
		teamEditScene_reseted,

		teamEditScene_todaysHeroes_title,
		teamEditScene_todaysHeroes_desc,

		teamEditScene_notEnoughMember,
		teamEditScene_heroesResting,
		teamEditScene_heroesResting_plurality,

		teamEditScene_refreshHero,
		teamEditScene_refreshHero_plurality,

		teamEditScene_colosseumVictory,
		teamEditScene_colosseumResult,
		teamEditScene_summonCardReceived,
		teamEditScene_summonCardReceived_plurality,
		teamEditScene_summonCardMax,
		teamEditScene_honorReceived,
		teamEditScene_honorReceived_plurality,
		teamEditScene_randomBonus,
		teamEditScene_scroll,
		teamEditScene_dia,
		teamEditScene_medalReceived,
		teamEditScene_medalReceived_plurality,
		teamEditScene_needSummonCard,
		teamEditScene_needSummonCard_plurality,
		teamEditScene_unlockedAlready,
		teamEditScene_unlockedAlready_all,

		gameTip_heroScene_01,
		gameTip_heroScene_02,
		gameTip_heroScene_03,
		gameTip_artifactScene_01,
		gameTip_upgradeScene_01,
		gameTip_upgradeScene_02,
		gameTip_upgradeScene_03,
		gameTip_teamEditScene_01,
		gameTip_teamEditScene_02,
		gameTip_teamEditScene_03,
		gameTip_teamEditScene_04,
		gameTip_colosseum_01,
		gameTip_colosseum_02,
		gameTip_colosseum_03,
		gameTip_raid_01,
		gameTip_raid_02,
		gameTip_raid_03,
		gameTip_raid_04,

		upgradeScene_dmgMaxScroll_used,
		upgradeScene_dmgLvScroll_used,
		upgradeScene_hpMaxScroll_used,
		upgradeScene_hpLvScroll_used,

		tutorial_counter_2,

		package_packageName_1,
		package_packageName_2,
		package_packageName_3,
		package_packageName_newlined_1,
		package_packageName_newlined_2,
		package_packageName_newlined_3,
		package_detail_1,
		package_detail_2,
		package_detail_3,
		package_btnPurchase,
		package_btnClose,
		package_btnNeverShow,
		package_purchased,

		teamEditScene_todaysCard,
		teamEditScene_allHeroes,

		dailyBonus_failed,
		/// <summary>
		/// These aliases reuse the ordinals of package_detail_1 to package_detail_3, so they add no
		/// new entries and read the same strings. C# numbers a member without a value as the
		/// previous one plus one, so a key appended after package_3_items without an explicit value
		/// would equal package_btnPurchase. dailyBonus_failed stays the highest ordinal.
		/// </summary>
		package_1_items = package_detail_1, package_2_items = package_detail_2, package_3_items = package_detail_3
	}

	/// <summary>
	/// Rows are indexed by (int)LANGUAGE, so this initializer must list the twelve language tables
	/// in enum order, and there is no row for none. Each row needs at least one string per TEXTKEY
	/// ordinal, otherwise getText throws IndexOutOfRangeException for keys past its end.
	/// </summary>
	private string[][] texts = new string[][]
	{
		// English
		Language_0_Enlgish.strings,

		// Korean
		Language_1_Korean.strings,

		// Russian
		Language_2_Russian.strings,

		// Portuguese
		Language_3_Portuguese.strings,

		// Taiwanese
		Language_4_Taiwanese.strings,

		// German
		Language_5_German.strings,

		// Thai
		Language_6_Thai.strings,

		// Spanish
		Language_7_Spanish.strings,

		// French
		Language_8_French.strings,

		// Polish
		Language_9_Polish.strings,

		// Arabic
		Language_10_Arabic.strings,

		// Japanese
		Language_11_Japanese.strings
	};

	/// <summary>
	/// Indexed by (int)language in Awake, so it needs one font per LANGUAGE member except none, in
	/// enum order; a shorter array throws when a language past its end is selected.
	/// </summary>
	[SerializeField] private Font[] fonts;

	/// <summary>
	/// Each of these Text references is assigned in initUiText, so every one must be wired in the
	/// Inspector. A missing reference makes its assignment throw, which stops Awake and leaves the
	/// remaining labels unset.
	/// </summary>
	[SerializeField] private Text ui_intro_skip;
	[SerializeField] private Text ui_logo_title_0;
	[SerializeField] private Text ui_logo_title_1;
	[SerializeField] private Text ui_logo_title_2;
	[SerializeField] private Text ui_logo_start;
	[SerializeField] private Text ui_logo_colosseum;
	[SerializeField] private Text ui_logo_raid;
	[SerializeField] private Text ui_hero_title;
	[SerializeField] private Text ui_hero_artifact;
	[SerializeField] private Text ui_hero_select;
	[SerializeField] private Text ui_hero_back;
	[SerializeField] private Text ui_artifact_title;
	[SerializeField] private Text ui_artifact_back;
	[SerializeField] private Text ui_upgrade_title;
	[SerializeField] private Text ui_upgrade_damage;
	[SerializeField] private Text ui_upgrade_health;
	[SerializeField] private Text ui_upgrade_critical;
	[SerializeField] private Text ui_upgrade_regen;
	[SerializeField] private Text ui_upgrade_battle;
	[SerializeField] private Text ui_upgrade_upgrade;
	[SerializeField] private Text ui_upgrade_ads;
	[SerializeField] private Text ui_upgrade_back;
	[SerializeField] private Text ui_battle_pause;
	[SerializeField] private Text ui_result_continue;
	[SerializeField] private Text ui_result_heroUnlocked;
	[SerializeField] private Text ui_result_slotUnlocked;
	[SerializeField] private Text ui_result_select;
	[SerializeField] private Text ui_result_notEnoughSlots;
	[SerializeField] private Text ui_result_drop;
	[SerializeField] private Text ui_result_artifactUnlocked;
	[SerializeField] private Text ui_result_artifactUpgraded;
	[SerializeField] private Text ui_result_btnSelect;
	[SerializeField] private Text ui_result_btnDrop;
	[SerializeField] private Text fx_victory;
	[SerializeField] private Text fx_overkill;
	[SerializeField] private Text fx_chance;
	[SerializeField] private Text fx_rage;
	[SerializeField] private Text tutorial_title;
	[SerializeField] private Text tutorial_continue;

	[SerializeField] private Text ui_popup_shareVictory_title;
	[SerializeField] private Text ui_popup_shareVictory_btnFacebook;
	[SerializeField] private Text ui_popup_shareVictory_btnTwitter;
	[SerializeField] private Text ui_popup_shareVictory_btnLater;

	[SerializeField] private Text ui_popup_shareVictory_facebook_title;
	[SerializeField] private Text ui_popup_shareVictory_facebook_btnPost;
	[SerializeField] private Text ui_popup_shareVictory_facebook_btnLater;

	[SerializeField] private Text ui_popup_shareVictory_result_title;

	[SerializeField] private Text ui_popup_shareVictory_waiting_title;
	[SerializeField] private Text ui_popup_shareVictory_waiting_button;

	[SerializeField] private Text ui_result_popup_waiting_title;
	[SerializeField] private Text ui_result_popup_waiting_button;

	[SerializeField] private Text ui_popup_sharePurchasing_title;

	[SerializeField] private Text ui_popup_payDia_btnLater;

	[SerializeField] private Text popup_notEnoughDia;
	[SerializeField] private Text popup_shop_title;
	[SerializeField] private Text popup_shop_diaItem_1;
	[SerializeField] private Text popup_shop_diaItem_2;
	[SerializeField] private Text popup_shop_diaItem_3;
	[SerializeField] private Text popup_shop_diaItem_4;
	[SerializeField] private Text popup_shop_diaItem_5;
	[SerializeField] private Text popup_shop_diaItem_6;
	[SerializeField] private Text popup_shop_bountyItem_1;
	[SerializeField] private Text popup_shop_bountyItem_2;
	[SerializeField] private Text popup_shop_bountyItem_3;
	[SerializeField] private Text popup_shop_heartItem_1;
	[SerializeField] private Text popup_shop_heartItem_2;
	[SerializeField] private Text popup_shop_heartItem_3;
	/// <summary>
	/// Gets the heart symbol followed by the localized "unlimited" word rather than a plain lookup.
	/// </summary>
	[SerializeField] private Text popup_shop_heartItem_3_unlimited;
	[SerializeField] private Text popup_shop_close;
	[SerializeField] private Text popup_shop_tip;
	/// <summary>
	/// Bonus labels are built from a fixed percentage and the localized bonus word; the percentages
	/// are written in initUiText, not in the translation tables.
	/// </summary>
	[SerializeField] private Text popup_shop_bonus_dia_1;
	[SerializeField] private Text popup_shop_bonus_dia_2;
	[SerializeField] private Text popup_shop_bonus_dia_3;
	[SerializeField] private Text popup_shop_bonus_dia_4;
	[SerializeField] private Text popup_shop_bonus_dia_5;
	[SerializeField] private Text popup_shop_bonus_dia_6;
	[SerializeField] private Text popup_shop_bonus_bounty_1;
	[SerializeField] private Text popup_shop_bonus_bounty_2;
	[SerializeField] private Text popup_shop_bonus_bounty_3;
	[SerializeField] private Text popup_shop_bonus_heart_1;
	[SerializeField] private Text popup_shop_bonus_heart_2;
	[SerializeField] private Text popup_shop_bonus_heart_3;

	[SerializeField] private Text ui_hero_shop;

	[SerializeField] private Text ui_hero_unlock;

	[SerializeField] private Text popup_adAsk_title;
	[SerializeField] private Text popup_adAsk_btnWatch_1;
	[SerializeField] private Text popup_adAsk_btnWatch_2;
	[SerializeField] private Text popup_adAsk_btnWatch_3;
	[SerializeField] private Text popup_adAsk_message_1;
	[SerializeField] private Text popup_adAsk_message_2;
	[SerializeField] private Text popup_adAsk_message_3;
	[SerializeField] private Text popup_adAsk_btnLater;

	[SerializeField] private Text popup_option_continue;
	[SerializeField] private Text popup_option_tutorials;
	[SerializeField] private Text popup_option_tuto_attack;
	[SerializeField] private Text popup_option_tuto_evade;
	[SerializeField] private Text popup_option_tuto_counter;
	[SerializeField] private Text popup_option_tuto_skill;
	[SerializeField] private Text popup_option_tuto_combo;
	[SerializeField] private Text popup_option_tuto_close;
	[SerializeField] private Text popup_option_giveup;
	[SerializeField] private Text caution_noServerStore;

	[SerializeField] private Text help_bountyApply;

	/// <summary>
	/// Filled later through setProductPriceTexts rather than initUiText, at an index the caller
	/// chooses.
	/// </summary>
	[SerializeField] private Text[] priceTexts;

	[SerializeField] private Text popup_askCloud_title;
	[SerializeField] private Text popup_askCloud_message;
	[SerializeField] private Text popup_askCloud_btnCancel;
	[SerializeField] private Text popup_askCloud_btnLoad;
	[SerializeField] private Text popup_askCloud_btnSave;

	[SerializeField] private Text popup_askCoupon_title;
	[SerializeField] private Text popup_askCoupon_btnCancel;
	[SerializeField] private Text popup_askCoupon_btnConfirm;

	[SerializeField] private Text popup_dailyBonus_title;
	[SerializeField] private Text popup_dailyBonus_btnClose;

	[SerializeField] private Text popup_todaysHeroes_title;
	[SerializeField] private Text popup_todaysHeroes_desc;

	[SerializeField] private Text teamEditScene_waiting;
	[SerializeField] private Text teamEditScene_btnStart;
	[SerializeField] private Text teamEditScene_btnBack;

	[SerializeField] private Text popup_payForCooltime_btnLater;

	[SerializeField] private Text popup_raid_drop_title;
	[SerializeField] private Text popup_raid_drop_btnDrop;


	/// <summary>
	/// A value other than none set in the Inspector is kept as is, while none triggers
	/// device-language detection in Awake. getText reads this on every call, so changing it later
	/// affects new lookups but not the fonts or labels already applied.
	/// </summary>
	public LANGUAGE language;


	/// <summary>
	/// Assigned in Awake, so it is null for code that runs before this component wakes, and a
	/// second LanguageManager would overwrite it with itself.
	/// </summary>
	public static LanguageManager instance;


	/// <summary>
	/// Reusable offset for setFontProperties; only y is ever written, so x stays zero and text only
	/// moves vertically.
	/// </summary>
	private Vector2 _offset = Vector2.zero;


	/// <summary>
	/// Order matters here: language must be resolved before fonts[(int)language] is indexed, and
	/// the fonts are applied before initUiText writes strings. The scaling multiplies current
	/// sizes, so running this pass twice on the same objects would compound it.
	/// </summary>
	private void Awake()
	{
		instance = this;

		// Detection runs only when the field still holds the none sentinel.
		if (language == LANGUAGE.none)
		{
			// Maps Unity's SystemLanguage to the supported set. ChineseTraditional becomes
			// Taiwanese, and anything unlisted, ChineseSimplified included, falls back to English.
			// For example a device reporting SystemLanguage.Thai yields LANGUAGE.Thai, which is
			// index 6 into fonts and texts.
			if (Application.systemLanguage == SystemLanguage.Korean)
				language = LANGUAGE.Korean;
			else if (Application.systemLanguage == SystemLanguage.Japanese)
				language = LANGUAGE.Japanese;
			else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
				language = LANGUAGE.Taiwanese;
			else if (Application.systemLanguage == SystemLanguage.German)
				language = LANGUAGE.German;
			else if (Application.systemLanguage == SystemLanguage.French)
				language = LANGUAGE.French;
			else if (Application.systemLanguage == SystemLanguage.Polish)
				language = LANGUAGE.Polish;
			else if (Application.systemLanguage == SystemLanguage.Portuguese)
				language = LANGUAGE.Portuguese;
			else if (Application.systemLanguage == SystemLanguage.Spanish)
				language = LANGUAGE.Spanish;
			else if (Application.systemLanguage == SystemLanguage.Russian)
				language = LANGUAGE.Russian;
			else if (Application.systemLanguage == SystemLanguage.Arabic)
				language = LANGUAGE.Arabic;
			else if (Application.systemLanguage == SystemLanguage.Thai)
				language = LANGUAGE.Thai;
			else
				language = LANGUAGE.English;
		}


		// Passing true includes inactive children, so hidden popups and panels are localized too.
		// GameObject.Find returns null if no active object named Canvas exists, and this call
		// would then throw.
		var canvasTexts = GameObject.Find ("Canvas").GetComponentsInChildren<Text> (true);
		for (var i = 0; i < canvasTexts.Length; i++)
		{
			// Objects named creditText, floatingText or statRate, and any name containing nt_,
			// keep their authored font and size; everything else under Canvas is restyled.
			if (canvasTexts [i].name != "creditText" && canvasTexts [i].name != "floatingText" && canvasTexts [i].name != "statRate" && !canvasTexts [i].name.Contains ("nt_"))
			{
				// set font
				canvasTexts [i].font = fonts [(int) language];

				// Per-language size and line-spacing factors. English, Korean and Arabic have no
				// branch, so only their font changes. Portuguese uses factors of one and no
				// offset, which leaves size and position as authored. Thai enlarges by half and
				// shifts text down 10 units.
				if (language == LANGUAGE.Taiwanese)
					setFontProperties (canvasTexts [i], 1, .6f);
				else if (language == LANGUAGE.German)
					setFontProperties (canvasTexts [i], .875f, 1.2f);
				else if (language == LANGUAGE.Portuguese)
					setFontProperties (canvasTexts [i], 1, 1);
				else if (language == LANGUAGE.Russian)
					setFontProperties (canvasTexts [i], .875f, 1.4f);
				else if (language == LANGUAGE.Thai)
					setFontProperties (canvasTexts [i], 1.5f, 1.2f, -10);
				else if (language == LANGUAGE.Spanish)
					setFontProperties (canvasTexts [i], .875f, 1.2f);
				else if (language == LANGUAGE.French)
					setFontProperties (canvasTexts [i], .875f, 1.2f);
				else if (language == LANGUAGE.Polish)
					setFontProperties (canvasTexts [i], .875f, 1.2f);
				else if (language == LANGUAGE.Japanese)
					setFontProperties (canvasTexts [i], .875f, 1.2f);
			}
		}

		// Same restyling for Text objects under gameManager, but this filter has no nt_ exclusion,
		// so such names are restyled here.
		var battleTexts = GameObject.Find ("gameManager").GetComponentsInChildren<Text> (true);
		for (var i = 0; i < battleTexts.Length; i++)
		{
			if (battleTexts [i].name != "creditText" && battleTexts [i].name != "floatingText" && battleTexts [i].name != "statRate")
			{
				// set font
				battleTexts [i].font = fonts [(int) language];

				// These factors repeat the Canvas list above; editing one list without the other
				// makes battle and menu text scale differently.
				if (language == LANGUAGE.Taiwanese)
					setFontProperties (battleTexts [i], 1, .6f);
				else if (language == LANGUAGE.German)
					setFontProperties (battleTexts [i], .875f, 1.2f);
				else if (language == LANGUAGE.Portuguese)
					setFontProperties (battleTexts [i], 1, 1);
				else if (language == LANGUAGE.Russian)
					setFontProperties (battleTexts [i], .875f, 1.4f);
				else if (language == LANGUAGE.Thai)
					setFontProperties (battleTexts [i], 1.5f, 1.2f, -10);
				else if (language == LANGUAGE.Spanish)
					setFontProperties (battleTexts [i], .875f, 1.2f);
				else if (language == LANGUAGE.French)
					setFontProperties (battleTexts [i], .875f, 1.2f);
				else if (language == LANGUAGE.Polish)
					setFontProperties (battleTexts [i], .875f, 1.2f);
				else if (language == LANGUAGE.Japanese)
					setFontProperties (battleTexts [i], .875f, 1.2f);
			}
		}


		// Runs last; both this and the font pass depend on language already being settled.
		initUiText ();
	}

	/// <summary>
	/// Multiplies the three size values by _size and the line spacing by _lineSpacing, then moves
	/// the anchored position by _offsetY. It changes the Text relative to its current values, so
	/// each call compounds on the previous one.
	/// </summary>
	private void setFontProperties (Text _text, float _size, float _lineSpacing, float _offsetY = 0)
	{
		// The int cast truncates: with a 0.875 factor a size of 40 becomes 35, while 30 gives
		// 26.25 and becomes 26.
		_text.fontSize = (int) (_text.fontSize * _size);
		// Min and max are scaled as well, so Best Fit keeps a range proportional to the new base
		// size.
		_text.resizeTextMinSize = (int) (_text.resizeTextMinSize * _size);
		_text.resizeTextMaxSize = (int) (_text.resizeTextMaxSize * _size);
		// lineSpacing is a float, so it is not truncated: a spacing of 1 becomes 1.2 for German
		// and 0.6 for Taiwanese.
		_text.lineSpacing *= _lineSpacing;

		// Adds rather than sets, so the shift is relative to the authored position. With the
		// default 0 nothing moves, and Thai's -10 lowers the text by 10 units.
		_offset.y = _offsetY;
		_text.rectTransform.anchoredPosition += _offset;
	}

	/// <summary>
	/// Writes the translated string into every serialized label, using the language fixed in Awake.
	/// Some labels share one key, so their translations cannot differ.
	/// </summary>
	private void initUiText ()
	{
		ui_intro_skip.text = getText (TEXTKEY.introScene_button_skip);
		ui_logo_title_0.text = getText (TEXTKEY.logoScene_title);
		ui_logo_title_1.text = getText (TEXTKEY.logoScene_title);
		ui_logo_title_2.text = getText (TEXTKEY.logoScene_title);
		ui_logo_start.text = getText (TEXTKEY.titleScene_mode_classic);
		ui_logo_colosseum.text = getText (TEXTKEY.titleScene_mode_colosseum);
		ui_logo_raid.text = getText (TEXTKEY.titleScene_mode_raid);
		ui_hero_title.text = getText (TEXTKEY.heroScene_title);
		ui_hero_artifact.text = getText (TEXTKEY.heroScene_button_artifact);
		ui_hero_select.text = getText (TEXTKEY.heroScene_button_select);
		ui_hero_back.text = getText (TEXTKEY.heroScene_button_back);
		ui_artifact_title.text = getText (TEXTKEY.artifactScene_title);
		// The artifact, upgrade and team-edit back buttons all reuse the hero scene's back key.
		ui_artifact_back.text = getText (TEXTKEY.heroScene_button_back);
		ui_upgrade_title.text = getText (TEXTKEY.upgradeScene_title);
		ui_upgrade_damage.text = getText (TEXTKEY.upgradeScene_item_damage);
		ui_upgrade_health.text = getText (TEXTKEY.upgradeScene_item_health);
		ui_upgrade_critical.text = getText (TEXTKEY.upgradeScene_item_critical);
		ui_upgrade_regen.text = getText (TEXTKEY.upgradeScene_item_regen);
		ui_upgrade_battle.text = getText (TEXTKEY.upgradeScene_button_battle_0);
		ui_upgrade_upgrade.text = getText (TEXTKEY.upgradeScene_button_upgrade);
		ui_upgrade_ads.text = getText (TEXTKEY.upgradeScene_btnAds);
		ui_upgrade_back.text = getText (TEXTKEY.heroScene_button_back);
		ui_battle_pause.text = getText (TEXTKEY.battleScene_button_pause);
		ui_result_continue.text = getText (TEXTKEY.resultScene_button_continue);
		ui_result_heroUnlocked.text = getText (TEXTKEY.resultScene_popup_heroUnlocked);
		ui_result_slotUnlocked.text = getText (TEXTKEY.resultScene_popup_slotUnlocked);
		ui_result_select.text = getText (TEXTKEY.resultScene_popup_selectAnArtifact);
		ui_result_notEnoughSlots.text = getText (TEXTKEY.resultScene_popup_notEnoughSlots);
		ui_result_drop.text = getText (TEXTKEY.resultScene_popup_selectOneToDrop);
		ui_result_artifactUnlocked.text = getText (TEXTKEY.resultScene_popup_artifactUnlocked);
		ui_result_artifactUpgraded.text = getText (TEXTKEY.resultScene_popup_artifactUpgraded);
		ui_result_btnSelect.text = getText (TEXTKEY.resultScene_btnSelect);
		ui_result_btnDrop.text = getText (TEXTKEY.resultScene_btnDrop);
		fx_victory.text = getText (TEXTKEY.battleScene_fx_victory);
		fx_overkill.text = getText (TEXTKEY.battleScene_fx_overkill);
		fx_chance.text = getText (TEXTKEY.battleScene_fx_chance);
		fx_rage.text = getText (TEXTKEY.battleScene_fx_rage);
		tutorial_title.text = getText (TEXTKEY.tutorial_tutorial);
		// The tutorial continue button reuses the result scene's continue text.
		tutorial_continue.text = getText (TEXTKEY.resultScene_button_continue);

		ui_popup_shareVictory_title.text = getText (TEXTKEY.popup_shareVictory_title);
		ui_popup_shareVictory_btnFacebook.text = getText (TEXTKEY.popup_shareVictory_btnFacebook);
		ui_popup_shareVictory_btnTwitter.text = getText (TEXTKEY.popup_shareVictory_btnTwitter);
		ui_popup_shareVictory_btnLater.text = getText (TEXTKEY.popup_shareVictory_btnLater);

		ui_popup_shareVictory_facebook_title.text = getText (TEXTKEY.popup_shareVictory_facebook_title);
		ui_popup_shareVictory_facebook_btnPost.text = getText (TEXTKEY.popup_shareVictory_facebook_btnPost);
		ui_popup_shareVictory_facebook_btnLater.text = getText (TEXTKEY.popup_shareVictory_facebook_btnLater);

		ui_popup_shareVictory_result_title.text = getText (TEXTKEY.popup_shareVictory_result_title);

		// Both waiting popups use the share-result wait and skip keys.
		ui_popup_shareVictory_waiting_title.text = getText (TEXTKEY.popup_shareVictory_result_wait);
		ui_popup_shareVictory_waiting_button.text = getText (TEXTKEY.popup_shareVictory_result_skip);

		ui_result_popup_waiting_title.text = getText (TEXTKEY.popup_shareVictory_result_wait);
		ui_result_popup_waiting_button.text = getText (TEXTKEY.popup_shareVictory_result_skip);

		ui_popup_sharePurchasing_title.text = getText (TEXTKEY.popup_sharePurchasing_facebook_title);

		popup_notEnoughDia.text = getText (TEXTKEY.popup_notEnoughDia);
		ui_popup_payDia_btnLater.text = getText (TEXTKEY.popup_payDia_btnLater);

		popup_shop_title.text = getText (TEXTKEY.popup_shop_title);
		popup_shop_diaItem_1.text = getText (TEXTKEY.popup_shop_diaItem_1);
		popup_shop_diaItem_2.text = getText (TEXTKEY.popup_shop_diaItem_2);
		popup_shop_diaItem_3.text = getText (TEXTKEY.popup_shop_diaItem_3);
		popup_shop_diaItem_4.text = getText (TEXTKEY.popup_shop_diaItem_4);
		popup_shop_diaItem_5.text = getText (TEXTKEY.popup_shop_diaItem_5);
		popup_shop_diaItem_6.text = getText (TEXTKEY.popup_shop_diaItem_6);
		popup_shop_bountyItem_1.text = getText (TEXTKEY.popup_shop_bountyItem_1);
		popup_shop_bountyItem_2.text = getText (TEXTKEY.popup_shop_bountyItem_2);
		popup_shop_bountyItem_3.text = getText (TEXTKEY.popup_shop_bountyItem_3);

		popup_shop_heartItem_3_unlimited.text = "♥ " + getText (TEXTKEY.popup_shop_unlimited);
		// Reads CheatManager.instance, which must already be set when this Awake runs. When Paid
		// is true, the grandparent object of each heart item label is deactivated, which hides
		// those shop entries; otherwise they are shown.
		popup_shop_heartItem_1.transform.parent.parent.gameObject.SetActive (!CheatManager.instance.Paid);
		popup_shop_heartItem_2.transform.parent.parent.gameObject.SetActive (!CheatManager.instance.Paid);
		popup_shop_heartItem_3.transform.parent.parent.gameObject.SetActive (!CheatManager.instance.Paid);
		popup_shop_heartItem_1.text = getText (TEXTKEY.popup_shop_heartItem_1);
		popup_shop_heartItem_2.text = getText (TEXTKEY.popup_shop_heartItem_2);
		popup_shop_heartItem_3.text = getText (TEXTKEY.popup_shop_heartItem_3);
		popup_shop_close.text = getText (TEXTKEY.popup_shop_close);
		// The tip's parent is narrowed to 2750 by 340 when Paid, to match the tip emptied on the
		// next line, and is 3700 by 340 otherwise.
		popup_shop_tip.transform.parent.GetComponent<RectTransform> ().sizeDelta = CheatManager.instance.Paid ? new Vector2 (2750, 340) : new Vector2 (3700, 340);
		popup_shop_tip.text = CheatManager.instance.Paid ? string.Empty : getText (TEXTKEY.popup_shop_tip);

		ui_hero_shop.text = getText (TEXTKEY.heroScene_btnShop);

		ui_hero_unlock.text = getText (TEXTKEY.heroScene_btnUnlock);

		popup_adAsk_title.text = getText (TEXTKEY.popup_adAsk_title);
		popup_adAsk_btnWatch_1.text = getText (TEXTKEY.popup_adAsk_btnWatch_1);
		popup_adAsk_btnWatch_2.text = getText (TEXTKEY.popup_adAsk_btnWatch_2);
		popup_adAsk_btnWatch_3.text = getText (TEXTKEY.popup_adAsk_btnWatch_3);
		popup_adAsk_message_1.text = getText (TEXTKEY.popup_adAsk_message_1);
		popup_adAsk_message_2.text = getText (TEXTKEY.popup_adAsk_message_2);
		popup_adAsk_message_3.text = getText (TEXTKEY.popup_adAsk_message_3);
		popup_adAsk_btnLater.text = getText (TEXTKEY.popup_adAsk_btnLater);

		popup_option_continue.text = getText (TEXTKEY.popup_option_continue);
		popup_option_tutorials.text = getText (TEXTKEY.popup_option_tutorials);
		popup_option_tuto_attack.text = getText (TEXTKEY.popup_option_tuto_attack);
		popup_option_tuto_evade.text = getText (TEXTKEY.popup_option_tuto_evade);
		popup_option_tuto_counter.text = getText (TEXTKEY.popup_option_tuto_counter);
		popup_option_tuto_skill.text = getText (TEXTKEY.popup_option_tuto_skill);
		popup_option_tuto_combo.text = getText (TEXTKEY.popup_option_tuto_combo);
		popup_option_tuto_close.text = getText (TEXTKEY.popup_option_tuto_close);
		popup_option_giveup.text = getText (TEXTKEY.popup_option_tuto_giveup);
		caution_noServerStore.text = getText (TEXTKEY.caution_noServerStore);

		help_bountyApply.text = getText (TEXTKEY.help_bountyApply);

		// The first dia tier gets no bonus label, and the others rise by 20% per tier. For example
		// tier 4 reads "(+60% ", then the localized bonus word, then ")".
		popup_shop_bonus_dia_1.text = string.Empty;
		popup_shop_bonus_dia_2.text = "(+20% " + getText (TEXTKEY.popup_shop_bonus) + ")";
		popup_shop_bonus_dia_3.text = "(+40% " + getText (TEXTKEY.popup_shop_bonus) + ")";
		popup_shop_bonus_dia_4.text = "(+60% " + getText (TEXTKEY.popup_shop_bonus) + ")";
		popup_shop_bonus_dia_5.text = "(+80% " + getText (TEXTKEY.popup_shop_bonus) + ")";
		popup_shop_bonus_dia_6.text = "(+100% " + getText (TEXTKEY.popup_shop_bonus) + ")";
		popup_shop_bonus_bounty_1.text = "(+10% " + getText (TEXTKEY.popup_shop_bonus) + ")";
		popup_shop_bonus_bounty_2.text = "(+20% " + getText (TEXTKEY.popup_shop_bonus) + ")";
		popup_shop_bonus_bounty_3.text = "(+30% " + getText (TEXTKEY.popup_shop_bonus) + ")";

		popup_shop_bonus_heart_1.text = "(+300% " + getText (TEXTKEY.popup_shop_bonus) + ")";
		popup_shop_bonus_heart_2.text = "(+330% " + getText (TEXTKEY.popup_shop_bonus) + ")";
		popup_shop_bonus_heart_3.text = "(+999% " + getText (TEXTKEY.popup_shop_bonus) + ")";

		popup_askCloud_title.text = getText (TEXTKEY.popup_askCloud_title);
		popup_askCloud_message.text = getText (TEXTKEY.popup_askCloud_tip);
		popup_askCloud_btnCancel.text = getText (TEXTKEY.popup_askCloud_brnCancel);
		popup_askCloud_btnLoad.text = getText (TEXTKEY.popup_askCloud_btnLoad);
		popup_askCloud_btnSave.text = getText (TEXTKEY.popup_askCloud_btnSave);

		popup_askCoupon_title.text = getText (TEXTKEY.popup_askCoupon_title);
		popup_askCoupon_btnCancel.text = getText (TEXTKEY.popup_askCoupon_btnCancel);
		popup_askCoupon_btnConfirm.text = getText (TEXTKEY.popup_askCoupon_btnConfirm);

		// The daily bonus popup reuses the hero scene's daily bonus key for its title and the
		// shop's close key for its button.
		popup_dailyBonus_title.text = getText (TEXTKEY.heroScene_dailyBonus);
		popup_dailyBonus_btnClose.text = getText (TEXTKEY.popup_shop_close);

		popup_todaysHeroes_title.text = getText (TEXTKEY.teamEditScene_todaysHeroes_title);
		popup_todaysHeroes_desc.text = getText (TEXTKEY.teamEditScene_todaysHeroes_desc);
		teamEditScene_waiting.text = getText (TEXTKEY.teamEditScene_waiting);
		// The team-edit start button reuses the upgrade scene's first battle label.
		teamEditScene_btnStart.text = getText (TEXTKEY.upgradeScene_button_battle_0);
		teamEditScene_btnBack.text = getText (TEXTKEY.heroScene_button_back);

		// The cooldown popup's later button shares the payDia later key.
		popup_payForCooltime_btnLater.text = getText (TEXTKEY.popup_payDia_btnLater);

		// The raid drop popup borrows the result scene's drop prompt and drop button keys.
		popup_raid_drop_title.text = getText (TEXTKEY.resultScene_popup_selectOneToDrop);
		popup_raid_drop_btnDrop.text = getText (TEXTKEY.resultScene_btnDrop);
	}

	/// <summary>
	/// Sets one price label. _index must be within priceTexts, otherwise an
	/// IndexOutOfRangeException is thrown. The text is shown exactly as passed, with no lookup and
	/// no Arabic reshaping.
	/// </summary>
	public void setProductPriceTexts (int _index, string _priceText)
	{
		priceTexts [_index].text = _priceText;
	}

	/// <summary>
	/// Returns the string for _key in _language, defaulting to the current language. For example
	/// getText(TEXTKEY.intro_script_0, LANGUAGE.Korean) reads texts[1][0] whatever language is
	/// active.
	/// </summary>
	public string getText (TEXTKEY _key, LANGUAGE _language = LANGUAGE.none)
	{
		// Substituting the current language keeps texts from being indexed with 12, a row that
		// does not exist, as long as language itself is no longer none, which Awake ensures.
		_language = _language == LANGUAGE.none ? language : _language;
		// Arabic strings are passed through ArabicFixer.Fix so they display correctly in Unity's
		// Text. The reshaping runs again on every call, so callers get the fixed form each time.
		if (_language == LANGUAGE.Arabic)
			return ArabicFixer.Fix (texts [(int) _language] [(int) _key], true, false);
		// Every other language is returned exactly as stored in its table.
		return texts [(int) _language] [(int) _key];
	}
}
