/*
 * Keeps each hero's saved progress, the shared account values and the artifact inventory in
 * PlayerPrefs, and drives the active hero during a battle. Awake builds the per-hero stat table,
 * then either loads the save (when the stored saveVersion check passes) or resets to defaults;
 * every path writes everything back and calls PlayerPrefs.Save. Start caches the manager
 * singletons, and init prepares each battle: it picks the mode from GameManager, sets up the
 * three-member team for colosseum and raid, and resets timers and the idle state. Each Update
 * reads input, counts down the state, skill and effect timers, moves the state machine through
 * setState and ToNextState, and fires skills whose cooldowns run in coroutines. Damage flows both
 * ways with Monster through giveDamage, getHit and damageDeal, scaled by equipped artifact levels
 * from getArtifactLevel.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Scene singleton component reached through the static instance property; the per-hero tables
/// below are indexed by hero id, from 0 to heroCount - 1.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Frame column of the character sheet; setSprite turns the value into a horizontal texture
    /// offset through spriteOffsets, so this order must match that array.
    /// </summary>
    private enum SPRITE
    {
        sprite_0,
        sprite_1,
        sprite_2,
        sprite_3
    }

    /// <summary>
    /// Battle states. attack, firstCounter and counter each lead to their matching hit state in
    /// ToNextState once stateTimer runs out, and giveDamage is applied there; most other states
    /// fall back to idle, and dead ends the run or hands over to a team member.
    /// </summary>
    public enum STATE
    {
        idle,
        back,
        up,
        down,
        attack,
        hit,
        firstCounter,
        firstCounterHit,
        counter,
        counterHit,
        evaded,
        evadedSpecial,
        chance,
        dead
    }

    /// <summary>
    /// The integer value of each skill indexes cooltimes and the icon column in updateSkillIcon,
    /// and is added to TEXTKEY.skillName_heal for the skill name, so members must keep this order
    /// and one cooldown entry each (24 here). initBaseStats also relies on the order through its
    /// comparison with holyAura.
    /// </summary>
    public enum SKILL
    {
        heal,
        healingAura,
        powerShot,
        lightning,
        bleeding,
        poison,
        reflection,
        stun,
        blocking,
        noUse,
        protection,
        vines,
        holyAura,
        shield,
        judgement,
        transfusion,
        curse,
        vengeance,
        backStab,
        song,
        trickery,
        cook,
        attack,
        none
    }

    /// <summary>
    /// Saved as integers under the "artifacts_" keys, so a member's position is part of the save
    /// data. The Apostle set is read against normal monsters and the Wizard set against bosses in
    /// giveDamage and getHit.
    /// </summary>
    public enum ARTIFACT
    {
        ApostleSword,
        ApostleGuntlet,
        ApostleArmor,
        ApostleHelm,
        ApostleBoots,
        
        WizardSword,
        WizardGuntlet,
        WizardArmor,
        WizardHelm,
        WizardBoots,
        
        GiantHeart,
        AmuletOfRecovery,
        AmuletOfAura,
        SteelBreaker,
        BagOfGreed,
        ChestOfGreed,
        
        ChimaeraTooth,
        ChimaeraHorn,
        ChimaeraClaw,
        DragonTooth,
        DragonHorn,
        DragonClaw,
        
        RingOfHoly,
        RingOfBlade,
        RingOfTime,

        mysteryClock,

        none
    }

    /// <summary>
    /// Declares 33 jobs before none, the same count as heroCount and as the rows of parents.
    /// </summary>
    public enum JOB
    {
        Newbie,

        //fighter type
        Fighter,
        Warrior,
        Barbarian,
        Monk,
        MarshallArtist,

        //mage type
        Sorcerer,
        Priest,
        DarkMage,
        ElementalMaster,
        Archmage,

        //rogue type
        Archer,
        Hunter,
        Ranger,
        Sniper,
        Assassin,

        //worship type
        Paladin,
        Knight,
        Valkyrie,
        Necromancer,
        VoodooShaman,
        Warchief,

        Thief,
        Bard,
        Joker,
        Chef,

        job_26,
        job_27,
        job_28,
        job_29,
        job_30,
        job_31,
        job_32, //end of hero

        none
    }

    /// <summary>
    /// Chosen by initMode from GameManager.state; classic plays one hero, while colosseum and raid
    /// field the active hero plus two benched members that Tag rotates in.
    /// </summary>
    public enum MODE
    {
        classic,
        colosseum,
        raid,

        none
    }

    /// <summary>
    /// Tells giveDamage whether the hit counts as a counter (anything but attack) and how long the
    /// following state lasts: 0.5 s for attack, 0.25 s otherwise.
    /// </summary>
    private enum ATTACK_TYPE
    {
        attack,
        fisrtCounter,
        counter
    }

    /// <summary>
    /// Sizes every per-hero array and the loops over per-hero PlayerPrefs keys. Because the field
    /// is public, a value set on the scene object replaces 33; initBaseStats assigns ids 0 to 32,
    /// and unlockStages and parents hold 33 entries, so those must grow along with it.
    /// </summary>
    public int heroCount = 33;
    private static Player _instance;

    /// <summary>
    /// Looks the component up in the scene on first use and caches it; FindObjectOfType returns
    /// null when no Player exists, so callers then get null and the lookup is tried again on the
    /// next access.
    /// </summary>
    public static Player instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Player)) as Player;
            }

            return _instance;
        }
    }

    public int level;
    public STATE state;
    public Transform hpBar;

    /// <summary>
    /// These references are filled in setup, which Start calls, so code that runs before Start sees
    /// them as null; OnEnable checks GM for that reason.
    /// </summary>
    private Animator anim;
    private GameManager GM;
    private SoundManager SM;
    private Monster monster;
    private ParticleManager PM;
    private FloatingTextManager FM;

    /// <summary>
    /// Animator for the show, hide and blink clips, separate from anim, which plays the state
    /// clips.
    /// </summary>
    public Animator sprite;

    /// <summary>
    /// Two renderers draw the same character; setSprite writes one texture offset into both
    /// materials so they show the same frame.
    /// </summary>
    public MeshRenderer renderer;
    public MeshRenderer renderer_inverted;

    /// <summary>
    /// Taken from renderer.material in setup, which gives each renderer its own material copy, so
    /// offset changes here stay on this character.
    /// </summary>
    private Material material;
    private Material material_inverted;
    private Vector2 spriteOffset;
    private Vector3 hpBarScale;

    /// <summary>
    /// Frame delta for the current Update; every timer below is lowered by it, so they count in
    /// seconds and stand still while the game is paused or out of battle.
    /// </summary>
    private float elapsed;
    /// <summary>
    /// Seconds left in the current state; setAnimation and the hit states set it, and Update calls
    /// ToNextState when it reaches zero or below.
    /// </summary>
    public float stateTimer;
    /// <summary>
    /// Set on entering firstCounter; giveDamage then forces a critical hit and clears it, and an
    /// ordinary attack clears it too.
    /// </summary>
    private bool isFirstCounter;
    /// <summary>
    /// Opened to fastSlowDelay by getHit; a move pressed while it is still positive is reported by
    /// checkIfSlow as a late evasion.
    /// </summary>
    private float hitTimer;
    /// <summary>
    /// When true, the next Update switches to the evaded state and clears it.
    /// </summary>
    private bool isEvaded;
    /// <summary>
    /// Opened to fastSlowDelay when a move state ends in ToNextState; a hit that arrives while it
    /// is still positive is reported by getHit as an early evasion.
    /// </summary>
    private float evadeTimer;

    /// <summary>
    /// Starting values copied from baseStats[playerId] in setup.
    /// </summary>
    public float baseHp;
    public float baseArmor;
    public float baseDamage;
    public float baseMagicDamage;
    public float baseCriRate;
    public float baseRegen;

    public float upgradeHp;
    public float upgradeDamage;
    public float upgradeCriRate;
    public float upgradeRegen;

    /// <summary>
    /// Live values for the active hero. getHit and hpRecover keep hp between 0 and hpMax, and regen
    /// is the percentage of hpMax healed by each call of hpRecover without an amount.
    /// </summary>
    public float hp;
    public float hpMax;
    public float armor;
    public float damage;
    public float magicDamage;
    public float criRate;
    public float regen;

    public bool[] stageClears;

    /// <summary>
    /// Skill ids of the active hero; none disables a slot, and updateSkillIcon hides the second
    /// icon for it.
    /// </summary>
    public SKILL skill_1;
    public SKILL skill_2;

    public Animator skillIcon_1;
    public Animator skillIcon_2;

    public RawImage skillIconRawImage_1_1;
    public RawImage skillIconRawImage_1_2;
    public RawImage skillIconRawImage_2_1;
    public RawImage skillIconRawImage_2_2;

    /// <summary>
    /// Remaining cooldown in seconds. Update lowers it, a skill can be used only when it is zero or
    /// below, and Tag swaps these with the benched members' timers.
    /// </summary>
    public float skillTimer_1;
    public float skillTimer_2;

    /// <summary>
    /// Account values saved by saveEtc and read back in loadPlayerStat.
    /// </summary>
    public int dia;
    public int heart;
    /// <summary>
    /// Extra artifact slots beyond the base five; artifactSlot is recomputed as 5 plus this, and
    /// UpdateSlotCount caps it at 10.
    /// </summary>
    public int unlockedSlotByDia;
    public bool isPurchasedUnlimitedHearts;
    public bool isBgmOn;
    public bool isSfxOn;
    public bool isVibrationOn;
    public bool isNotificationOn;

    /// <summary>
    /// One-frame input flags: at the start of every battle Update, checkInput clears all of them
    /// and sets the ones pressed this frame.
    /// </summary>
    private bool isPressed_back;
    private bool isPressed_up;
    private bool isPressed_down;
    private bool isPressed_attack;
    private bool isPressed_counter;
    private bool isPressed_skill_1;
    private bool isPressed_skill_2;

    /// <summary>
    /// Not saved. Value 1 makes giveDamage multiply both damages by 1.2; value 2 makes getHit
    /// divide incoming damage by 1.2 before it is shown and applied.
    /// </summary>
    [NonSerialized]
    public int buff;

    [NonSerialized]
    public bool isBountyAdWatched;

    /// <summary>
    /// Saved as a "MM/dd/yyyy HH:mm:ss" string by saveEtc and parsed back with the same pattern, so
    /// anything below a second is lost across a save.
    /// </summary>
    [HideInInspector]
    public System.DateTime lastHeartChargeTime;
    [HideInInspector]
    public System.DateTime lastDiaChargeTime;

    /// <summary>
    /// Index of the active hero into baseStats, saveStats and the sprite sheet rows; initBattleTeam
    /// and Tag reassign it in team modes.
    /// </summary>
    [NonSerialized]
    public int playerId;

    /// <summary>
    /// Scratch rectangle reused by updateSkillIcon to shift icon UVs.
    /// </summary>
    private Rect skillIconOffsets = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Horizontal texture offset for each SPRITE value, in enum order.
    /// </summary>
    private float[] spriteOffsets = { 0, 0.25f, 0.5f, 0.75f };

    /// <summary>
    /// Seconds after a tag during which onTag refuses another one; see coTagCooltime.
    /// </summary>
    private float tagCooltime = 0.5f;

    private Color normalColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Tint for a benched team icon whose hp is 0.
    /// </summary>
    private Color deadColor = new Color(0.281f, 0.391f, 0.094f, 1f);

    /// <summary>
    /// Cooldown seconds indexed by (int)SKILL, one entry per member in the same order. Each entry
    /// is also the divisor for the icon and gauge fill fractions, so none may be zero.
    /// </summary>
    private float[] cooltimes = {
        45,
        60,
        45,
        45,
        60,
        60,
        60,
        60,
        30,
        99,
        45,
        45,
        60,
        30,
        45,
        60,
        45,
        45,
        45,
        60,
        45,
        45,
        15,
        60
    };

    /// <summary>
    /// Per-hero values kept within 120 to 200 by the load and save helpers and stored under
    /// "dmgMaxes_" plus the hero id; allocated in initBaseStats.
    /// </summary>
    [NonSerialized]
    public int[] dmgMaxes;
    [NonSerialized]
    public int[] hpMaxes;

    /// <summary>
    /// Set by initMode at the start of each battle.
    /// </summary>
    public MODE mode;

    /// <summary>
    /// Stun marker shown by getStuned and hidden when vineTimer runs out or a freeing skill is
    /// used.
    /// </summary>
    [SerializeField]
    private GameObject fx_stun;

    /// <summary>
    /// Cleared by coTagCooltime for tagCooltime seconds after each tag; onTag does nothing while it
    /// is false.
    /// </summary>
    private bool isReadyToTag;

    /// <summary>
    /// Five flags saved as "tutorialPlayed_" keys by saveEtc.
    /// </summary>
    [HideInInspector]
    public bool[] tutorialPlayeds;

    /// <summary>
    /// Panel holding the team icons; initBattleTeam moves it to x -400 in classic mode and to -195
    /// in team modes.
    /// </summary>
    [SerializeField]
    private RectTransform teamIconBg;

    /// <summary>
    /// Elements 3 and 4 show the two benched members; initBattleTeam hides elements 0 to 2 in every
    /// mode.
    /// </summary>
    [SerializeField]
    private RawImage[] teamIcons;

    /// <summary>
    /// Cooldown fill bars for bench member 0 (and 1 below): element 0 for the first skill, element
    /// 1 for the second.
    /// </summary>
    [SerializeField]
    private Transform[] battleTeam_0_cooltimeGauage;
    [SerializeField]
    private Transform[] battleTeam_1_cooltimeGauage;

    /// <summary>
    /// Backgrounds for the four fill bars: 0 and 1 belong to bench member 0, and 2 and 3 to bench
    /// member 1.
    /// </summary>
    [SerializeField]
    private GameObject[] battleTeam_cooltimeBg;

    /// <summary>
    /// Ordered team list; initBattleTeam reads the entries at Count - 2 (starting hero), Count - 3
    /// and Count - 4 (bench), so team modes need at least four entries.
    /// </summary>
    [NonSerialized]
    public List<ListItem_Raid> teamList;
    [NonSerialized]
    public List<ListItem_Raid> waitingList;

    /// <summary>
    /// Hero ids on the bench; indexes 0 and 1 are in use, and 0 is the one the next tag brings in.
    /// </summary>
    private int[] battleTeam;

    /// <summary>
    /// Current hp of the benched members, carried with each hero when Tag rotates them; 0 means
    /// dead.
    /// </summary>
    private float[] battleTeamHp;
    /// <summary>
    /// Benched members' remaining cooldowns, two entries per timer, counted down by
    /// coBattleTeamSkillReady rather than by Update.
    /// </summary>
    private float[] battleTeamSkillTimer_1;
    private float[] battleTeamSkillTimer_2;

    /// <summary>
    /// UV rect for the team icons; updateBattleTeamGraphic sets y to pick the row for a hero id.
    /// </summary>
    private Rect battleTeamOffset;

    private Vector2 teamIconBgPosition;
    private Vector3 teamIconGauageScale;

    /// <summary>
    /// While positive, the hero is held in idle. getVined sets it, and the stun, vines and curse
    /// skills set it to -1 to release the hero at once.
    /// </summary>
    private float vineTimer;

    /// <summary>
    /// Adds up frame time; each time it passes 5 seconds, the AmuletOfAura heal fires and the timer
    /// restarts from 0.
    /// </summary>
    private float regenAuraTimer;

    private bool isPressed_tag;

    /// <summary>
    /// Set by the trickery skill; the next hit taken while reflection is active also sends a
    /// lightning strike to the monster and clears it. Any skill use clears it first.
    /// </summary>
    private bool isTrickery;

    /// <summary>
    /// While positive, getHit sends damage back to the monster.
    /// </summary>
    private float reflectionTimer;
    /// <summary>
    /// While positive, the next non-forced hit misses, which also ends blocking and reflection.
    /// </summary>
    private float blockTimer;
    /// <summary>
    /// While positive, getHit halves incoming damage.
    /// </summary>
    private float protectionTimer;

    /// <summary>
    /// One row of two JOB values per hero, 33 rows; its length sizes IsUnlockeds.
    /// </summary>
    [HideInInspector]
    public JOB[][] parents = {
        new JOB[]       { JOB.none,     JOB.none},

        //newbie
        new JOB[]       { JOB.Newbie,   JOB.none},
        
        //fighter type
        new JOB[]       { JOB.Fighter,  JOB.none},
        new JOB[]       { JOB.Warrior,  JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        
        //mage type
        new JOB[]       { JOB.Newbie,   JOB.none},
        new JOB[]       { JOB.Sorcerer, JOB.none},
        new JOB[]       { JOB.Priest,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        
        //rogue type
        new JOB[]       { JOB.Newbie,   JOB.none},
        new JOB[]       { JOB.Archer,   JOB.none},
        new JOB[]       { JOB.Hunter,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        
        //worship type
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},

        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},

        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
        new JOB[]       { JOB.job_32,   JOB.none},
    };

    /// <summary>
    /// Marker values that appear in unlockStages; loadPlayerStat's one-time grant compares entries
    /// with unlockState_dia.
    /// </summary>
    [NonSerialized]
    public int unlockState_max = 9999;
    [NonSerialized]
    public int unlockState_dia = 100000;
    [NonSerialized]
    public int unlockState_dia2 = 100001;
    [NonSerialized]
    public int unlockState_hornor = 1000000;
    [NonSerialized]
    public int unlockState_hornor2 = 1000001;
    [NonSerialized]
    public int unlockState_hornor3 = 1000002;

    /// <summary>
    /// One entry per hero id, holding either a stage number or one of the marker values above.
    /// </summary>
    [NonSerialized]
    public int[] unlockStages = new int[] {
        10, 20, 30, 9999, 100000, 100001,
        20, 30, 9999, 100000, 100001,
        20, 30, 9999, 100000, 100001,
        1000000, 1000000, 1000001, 1000000, 1000000, 1000001,
        1000000, 1000000, 1000001, 1000002,
        99999999, 99999999, 99999999, 99999999, 99999999, 99999999, 99999999
    };

    public static int artifactCount = 24;
    /// <summary>
    /// Sizes the artifacts and artifactLevels arrays; artifactSlot is how many leading entries
    /// getArtifactLevel searches.
    /// </summary>
    public static int artifactSlotMax = 16;
    [HideInInspector]
    public int artifactSlot;

    public static int artifactSlotLimit = 5;

    /// <summary>
    /// Parallel arrays: artifactLevels[i] is the level of artifacts[i], and none with level 0 marks
    /// an empty entry. Loading and CheckOverlapedArtifact merge duplicates into a single entry.
    /// </summary>
    [HideInInspector]
    public ARTIFACT[] artifacts;
    [HideInInspector]
    public int[] artifactLevels;

    /// <summary>
    /// Fixed per-hero table built by initBaseStats in Awake.
    /// </summary>
    [HideInInspector]
    public Player.BaseStat[] baseStats;

    /// <summary>
    /// Per-hero progress read and written through PlayerPrefs, with the hero id in each key.
    /// </summary>
    [HideInInspector]
    public Player.SaveStat[] saveStats;

    [HideInInspector]
    public Player.Stat[] characterStats;

    [HideInInspector]
    public Player.Stat myStat;

    /// <summary>
    /// Length in seconds of both timing windows: hitTimer after a hit and evadeTimer after a move.
    /// </summary>
    private float fastSlowDelay = 0.4f;

    /// <summary>
    /// Counted up by each attack, first counter and counter; checkDeathHint gives the attack tip
    /// while it is still 0.
    /// </summary>
    [HideInInspector]
    public int hitCount;

    /// <summary>
    /// Set when an evasion was early (isFast) or late (isSlow) and used for the death tips; cleared
    /// when a state returns to idle and in initPlayer.
    /// </summary>
    private bool isFast;
    private bool isSlow;

    /// <summary>
    /// Counted by useSkill and reset in initPlayer; checkDeathHint uses 0 to suggest using skills.
    /// </summary>
    private int skillUsageCount;

    /// <summary>
    /// Read by checkDeathHint, where the values 1, 2 and 3 each select a different warning tip.
    /// </summary>
    [HideInInspector]
    public int lastHitType;

    [HideInInspector]
    public string deathTip;

    [HideInInspector]
    public int[] heroRating;

    /// <summary>
    /// One-time grant flags: loading one as false runs its grant in loadPlayerStat, which then sets
    /// the flag true and stores it.
    /// </summary>
    public bool isServiced_106 = true;
    public bool isServiced_108_hero = true;
    public bool isServiced_108_slot = true;

    /// <summary>
    /// Lifetime bounty, saved as two int keys because it can exceed the int range; see saveEtc.
    /// </summary>
    [HideInInspector]
    public long totalSumOfBountyGet;
    [HideInInspector]
    public int totalSumOfJust;
    [HideInInspector]
    public int totalSumOfCounter;
    [HideInInspector]
    public int totalSumOfOverkill;
    [HideInInspector]
    public int totalSumOfDodgeCombo;

    /// <summary>
    /// Saved in the same string format as the charge times.
    /// </summary>
    [HideInInspector]
    public System.DateTime lastAdChargeTime;
    [HideInInspector]
    public bool isVideoAdFirstWatched;

    [HideInInspector]
    public bool isPassedInduce_1;
    [HideInInspector]
    public bool isPassedInduce_2;
    [HideInInspector]
    public bool isPassedInduce_3;
    [HideInInspector]
    public bool isPassedInduce_4;

    /// <summary>
    /// Not saved.
    /// </summary>
    [NonSerialized]
    public int HeroServiced = 29;

    /// <summary>
    /// Stored as a string of DateTime.ToBinary; a new save starts it at yesterday's date.
    /// </summary>
    public DateTime dailyBonusDate;
    public int dailyBonusStamp;

    /// <summary>
    /// Written with every hero save and compared with the stored key in Awake.
    /// </summary>
    [NonSerialized]
    public int saveVersion = 9;

    /// <summary>
    /// Clamps the count to 0..99 and stores it both on GameManager and in PlayerPrefs; without
    /// _isForcedToSave it reaches disk only at the next PlayerPrefs.Save. Example: 120 is stored as
    /// 99, and -3 as 0.
    /// </summary>
    public void save_damageMaxUpScrollCount(int _count, bool _isForcedToSave = false)
    {
        GameManager.instance.damageMaxUpScrollCount = Mathf.Clamp(_count, 0, 99);

        PlayerPrefs.SetInt("damageMaxUpScrollCount", GameManager.instance.damageMaxUpScrollCount);

        if (_isForcedToSave)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Same clamp and save pattern as save_damageMaxUpScrollCount, for its own key.
    /// </summary>
    public void save_damageLevelUpScrollCount(int _count, bool _isForcedToSave = false)
    {
        GameManager.instance.damageLevelUpScrollCount = Mathf.Clamp(_count, 0, 99);

        PlayerPrefs.SetInt("damageLevelUpScrollCount", GameManager.instance.damageLevelUpScrollCount);

        if (_isForcedToSave)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Same clamp and save pattern, for the health max key.
    /// </summary>
    public void save_healthMaxUpScrollCount(int _count, bool _isForcedToSave = false)
    {
        GameManager.instance.healthMaxUpScrollCount = Mathf.Clamp(_count, 0, 99);

        PlayerPrefs.SetInt("healthMaxUpScrollCount", GameManager.instance.healthMaxUpScrollCount);

        if (_isForcedToSave)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Same clamp and save pattern, for the health level key.
    /// </summary>
    public void save_healthLevelUpScrollCount(int _count, bool _isForcedToSave = false)
    {
        GameManager.instance.healthLevelUpScrollCount = Mathf.Clamp(_count, 0, 99);

        PlayerPrefs.SetInt("healthLevelUpScrollCount", GameManager.instance.healthLevelUpScrollCount);

        if (_isForcedToSave)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// GetInt gives 0 for a missing key, which lies outside 120..200, so a new or out-of-range
    /// entry becomes 120 and is written back. Needs dmgMaxes already allocated by initBaseStats.
    /// </summary>
    public void load_dmgMaxes()
    {
        for (int i = 0; i < heroCount; i++)
        {
            dmgMaxes[i] = PlayerPrefs.GetInt("dmgMaxes_" + i);

            if (dmgMaxes[i] < 120 || dmgMaxes[i] > 200)
            {
                dmgMaxes[i] = 120;
                PlayerPrefs.SetInt("dmgMaxes_" + i, dmgMaxes[i]);
            }
        }
    }

    /// <summary>
    /// Stores the value clamped to 120..200; for example 250 becomes 200 and 90 becomes 120.
    /// </summary>
    public void save_dmgMaxes(int _chrId, int _max, bool _isForcedToSave = false)
    {
        dmgMaxes[_chrId] = Mathf.Clamp(_max, 120, 200);

        PlayerPrefs.SetInt("dmgMaxes_" + _chrId, dmgMaxes[_chrId]);

        if (_isForcedToSave)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Rewrites every hero's value through the clamping overload, which is called without saving,
    /// so this method calls PlayerPrefs.Save at most once.
    /// </summary>
    public void save_dmgMaxes(bool _isForcedToSave = false)
    {
        for (int i = 0; i < heroCount; i++)
        {
            save_dmgMaxes(i, dmgMaxes[i]);
        }

        if (_isForcedToSave)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Same rules as load_dmgMaxes, for the "hpMaxes_" keys.
    /// </summary>
    public void load_hpMaxes()
    {
        for (int i = 0; i < heroCount; i++)
        {
            hpMaxes[i] = PlayerPrefs.GetInt("hpMaxes_" + i);

            if (hpMaxes[i] < 120 || hpMaxes[i] > 200)
            {
                hpMaxes[i] = 120;
                PlayerPrefs.SetInt("hpMaxes_" + i, hpMaxes[i]);
            }
        }
    }

    /// <summary>
    /// Same 120..200 clamp as save_dmgMaxes.
    /// </summary>
    public void save_hpMaxes(int _chrId, int _max, bool _isForcedToSave = false)
    {
        hpMaxes[_chrId] = Mathf.Clamp(_max, 120, 200);

        PlayerPrefs.SetInt("hpMaxes_" + _chrId, hpMaxes[_chrId]);

        if (_isForcedToSave)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Rewrites every hero's value through the clamping overload, calling PlayerPrefs.Save at most
    /// once.
    /// </summary>
    public void save_hpMaxes(bool _isForcedToSave = false)
    {
        for (int i = 0; i < heroCount; i++)
        {
            save_hpMaxes(i, hpMaxes[i]);
        }

        if (_isForcedToSave)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Runs before any Start. initBaseStats must come first because it allocates dmgMaxes, hpMaxes
    /// and heroRating, which the load and reset paths then fill. Each path ends by writing the
    /// hero, common and remaining values back and calling PlayerPrefs.Save, so corrections made
    /// while loading persist.
    /// </summary>
    void Awake()
    {
        DebugManager.add("Player.initBaseStats");
        initBaseStats();

        saveStats = new SaveStat[heroCount];

        if (PlayerPrefs.HasKey("saveVersion"))
        {
            // loadStatInt raises a stored value below saveVersion to saveVersion and writes it, so
            // only a stored value above saveVersion reaches the reset branch.
            int loadedVersion = loadStatInt("saveVersion", saveVersion);
            if (saveVersion == loadedVersion)
            {
                DebugManager.add("Player.loadPlayerStat");
                loadPlayerStat();

                // UpdateSlotCount and CheckOverlapedArtifact each write the common keys and call
                // PlayerPrefs.Save themselves.
                UpdateSlotCount();

                CheckOverlapedArtifact();

                DebugManager.add("Player.savePlayerStatAll");
                // The forced save writes values as they are and bypasses the never-lower rule of
                // saveStatInt.
                savePlayerStatAll(true);

                DebugManager.add("Player.saveCommonStat");
                saveCommonStat();

                DebugManager.add("Player.saveEtc");
                saveEtc();

                PlayerPrefs.Save();

                DebugManager.add("Player.loadPlayerStat done");
            }
            else
            {
                DebugManager.add("version crash");

                DebugManager.add("Player.initPlayerStats");
                // On a version mismatch, every hero and account value returns to its starting
                // value and is written over the old keys.
                initPlayerStats();

                DebugManager.add("Player.savePlayerStatAll");
                savePlayerStatAll(true);

                DebugManager.add("Player.saveCommonStat");
                saveCommonStat();

                DebugManager.add("Player.saveEtc");
                saveEtc();

                PlayerPrefs.Save();

                DebugManager.add("Player.save done");
            }
        }
        else
        {
            DebugManager.add("Player : no save");

            DebugManager.add("Player.initPlayerStats");
            // With no save yet, this takes the same reset-and-write path as a version mismatch.
            initPlayerStats();

            DebugManager.add("Player.savePlayerStatAll");
            savePlayerStatAll(true);

            DebugManager.add("Player.saveCommonStat");
            saveCommonStat();

            DebugManager.add("Player.saveEtc");
            saveEtc();

            PlayerPrefs.Save();

            DebugManager.add("Player.save done");
        }
    }

    /// <summary>
    /// Fills baseStats for ids 0 to 32 and derives heroRating from each row's upgrade multipliers
    /// and skills; also allocates dmgMaxes and hpMaxes, whose values the load or reset path sets
    /// later.
    /// </summary>
    private void initBaseStats()
    {
        #region baseStats - contents

        // Constructor arguments in each row: base damage, hp, critical and regen, then the four
        // upgrade multipliers, then the two skills.
        baseStats = new BaseStat[heroCount];
        /*                                     damage   hp    critical  regen   upgrade_damage         upgrade_hitpoint       upgrade_critical   upgrade_regen)*/

        baseStats[0] = new BaseStat(
            15, 100, 0, 0,
            1f, 1f, 0.8f, 0.8f,
            SKILL.heal, SKILL.none);

        baseStats[1] = new BaseStat(
            15, 100, 0, 0,
            1f, 1f, 0.8f, 1f,
            SKILL.blocking, SKILL.none);

        baseStats[2] = new BaseStat(
            15, 100, 0, 0,
            1f, 1.4f, 0.6f, 0.8f,
            SKILL.blocking, SKILL.stun);

        baseStats[3] = new BaseStat(
            15, 100, 0, 0,
            1.2f, 1f, 0.6f, 1.2f,
            SKILL.blocking, SKILL.reflection);

        baseStats[4] = new BaseStat(
            15, 100, 0, 0,
            1.4f, 1.4f, 0.8f, 0.8f,
            SKILL.blocking, SKILL.vines);

        baseStats[5] = new BaseStat(
            15, 100, 0, 0,
            1.6f, 1f, 1.4f, 0.8f,
            SKILL.blocking, SKILL.lightning);

        baseStats[6] = new BaseStat(
            15, 100, 0, 0,
            1f, 0.8f, 1.2f, 0.8f,
            SKILL.lightning, SKILL.none);

        baseStats[7] = new BaseStat(
            15, 100, 0, 0,
            1f, 1.2f, 1f, 0.6f,
            SKILL.heal, SKILL.healingAura);

        baseStats[8] = new BaseStat(
            15, 100, 0, 0,
            1f, 0.8f, 1.6f, 0.6f,
            SKILL.poison, SKILL.reflection);

        baseStats[9] = new BaseStat(
            15, 100, 0, 0,
            1.4f, 1f, 1f, 1f,
            SKILL.poison, SKILL.healingAura);

        baseStats[10] = new BaseStat(
            15, 100, 0, 0,
            1.4f, 0.6f, 1.4f, 1.4f,
            SKILL.lightning, SKILL.heal);

        baseStats[11] = new BaseStat(
            15, 100, 0, 0,
            1f, 0.8f, 0.8f, 1.2f,
            SKILL.vines, SKILL.none);

        baseStats[12] = new BaseStat(
            15, 100, 0, 0,
            1.2f, 0.6f, 0.6f, 1.4f,
            SKILL.stun, SKILL.bleeding);

        baseStats[13] = new BaseStat(
            15, 100, 0, 0,
            1.4f, 1f, 0.6f, 1f,
            SKILL.stun, SKILL.heal);

        baseStats[14] = new BaseStat(
            15, 100, 0, 0,
            1.6f, 0.6f, 0.8f, 1.4f,
            SKILL.powerShot, SKILL.vines);

        baseStats[15] = new BaseStat(
            15, 100, 0, 0,
            1.6f, 0.8f, 1.4f, 1f,
            SKILL.powerShot, SKILL.bleeding);

        baseStats[16] = new BaseStat(
            15, 100, 0, 0,
            1.2f, 1.8f, 0.6f, 1.4f,
            SKILL.holyAura, SKILL.stun);

        baseStats[17] = new BaseStat(
            15, 100, 0, 0,
            1.6f, 1.6f, 1.2f, 0.6f,
            SKILL.shield, SKILL.powerShot);

        baseStats[18] = new BaseStat(
            15, 100, 0, 0,
            1.8f, 1.4f, 1.4f, 0.6f,
            SKILL.judgement, SKILL.protection);

        baseStats[19] = new BaseStat(
            15, 100, 0, 0,
            1.2f, 1.6f, 0.6f, 1.6f,
            SKILL.transfusion, SKILL.heal);

        baseStats[20] = new BaseStat(
            15, 100, 0, 0,
            1.4f, 1.6f, 1.4f, 0.6f,
            SKILL.curse, SKILL.reflection);

        baseStats[21] = new BaseStat(
            15, 100, 0, 0,
            1.8f, 1.4f, 1.4f, 0.6f,
            SKILL.vengeance, SKILL.stun);

        baseStats[22] = new BaseStat(
            15, 100, 0, 0,
            1.4f, 1.2f, 1.8f, 0.6f,
            SKILL.backStab, SKILL.blocking);

        baseStats[23] = new BaseStat(
            15, 100, 0, 0,
            1.2f, 1.6f, 0.6f, 1.6f,
            SKILL.song, SKILL.heal);

        baseStats[24] = new BaseStat(
            15, 100, 0, 0,
            1.8f, 1f, 1.8f, 0.6f,
            SKILL.trickery, SKILL.vines);

        baseStats[25] = new BaseStat(
            15, 100, 0, 0,
            2f, 1.6f, 1f, 1f,
            SKILL.cook, SKILL.healingAura);

        baseStats[26] = new BaseStat(
            15, 100, 0, 0,
            2f, 1f, 1.6f, 1f,
            SKILL.judgement, SKILL.stun);

        baseStats[27] = new BaseStat(
            15, 100, 0, 0,
            1f, 0.8f, 1.6f, 1.2f,
            SKILL.judgement, SKILL.powerShot);

        baseStats[28] = new BaseStat(
            15, 100, 0, 0,
            1f, 1.2f, 1.6f, 0.8f,
            SKILL.cook, SKILL.heal);

        baseStats[29] = new BaseStat(
            15, 100, 0, 0,
            1f, 1f, 1f, 1f,
            SKILL.heal, SKILL.none);

        baseStats[30] = new BaseStat(
            15, 100, 0, 0,
            1f, 1f, 1f, 1f,
            SKILL.heal, SKILL.none);

        baseStats[31] = new BaseStat(
            15, 100, 0, 0,
            1f, 1f, 1f, 1f,
            SKILL.heal, SKILL.none);

        baseStats[32] = new BaseStat(
            15, 100, 0, 0,
            1f, 1f, 1f, 1f,
            SKILL.heal, SKILL.none);

        #endregion

        #region dps, hp, rating calculation

        float dps;

        dmgMaxes = new int[heroCount];
        hpMaxes = new int[heroCount];
        heroRating = new int[heroCount];

        // Rating = ((upgrade_damage - 1) * 2 + 1 + upgrade_hp + upgrade_critical + upgrade_regen)
        // * 25 - 40, plus 10 with a second skill and plus 15 when the first skill comes at or
        // after holyAura in SKILL, truncated to int. Example: id 29 gives (0 + 1 + 1 + 1 + 1) * 25
        // - 40 = 60; id 25 gives (2 + 1 + 1.6 + 1 + 1) * 25 - 40 = 125, plus 10 for healingAura
        // and 15 because cook follows holyAura, so 150.
        for (int chrId = 0; chrId < heroCount; chrId++)
        {

            dps = (baseStats[chrId].upgrade_damage - 1) * 2 + 1 + baseStats[chrId].upgrade_hp + baseStats[chrId].upgrade_critical + baseStats[chrId].upgrade_regen;
            dps *= 25;
            dps -= 40;

            if (baseStats[chrId].skillType_2 != SKILL.none)
            {
                dps += 10;
            }

            if (baseStats[chrId].skillType_1 >= SKILL.holyAura)
            {
                dps += 15;
            }

            heroRating[chrId] = (int)dps;
        }
        #endregion
    }

    /// <summary>
    /// Resets every hero's levels to 1, gold to 0, lastStage to 1, clear flags to false and both
    /// max values to 120, then resets the unlocks, artifacts, tutorials, settings and account
    /// counters to their starting values. Needs saveStats and the max arrays already allocated, as
    /// Awake does.
    /// </summary>
    public void initPlayerStats()
    {
        for (int chrId = 0; chrId < heroCount; chrId++)
        {
            saveStats[chrId].lv_damage = 1;
            saveStats[chrId].lv_hp = 1;
            saveStats[chrId].lv_critical = 1;
            saveStats[chrId].lv_regen = 1;

            saveStats[chrId].gold = 0;

            saveStats[chrId].lastStage = 1;

            // Twenty clear flags per hero, the same count the load and save loops use.
            saveStats[chrId].stageClears = new bool[20];

            dmgMaxes[chrId] = 120;
            hpMaxes[chrId] = 120;
        }

        initIsUnlockeds();
        initArtifacts();

        tutorialPlayeds = new bool[5];

        for (int i = 0; i < tutorialPlayeds.Length; i++)
        {
            tutorialPlayeds[i] = false;
        }

        isServiced_106 = true;
        isServiced_108_hero = true;
        isServiced_108_slot = true;

        isPurchasedUnlimitedHearts = false;

        // Yesterday's date, the same starting value loadPlayerStat uses when no date is stored.
        dailyBonusDate = DateTime.Now.Date.AddDays(-1);
        dailyBonusStamp = 0;
        
        dia = CheatManager.instance.Paid ? 0 : 0;
        heart = 15;
        unlockedSlotByDia = 0;

        isBgmOn = true;
        isSfxOn = true;
        isVibrationOn = true;
        isNotificationOn = true;

        lastHeartChargeTime = DateTime.Now;
        lastDiaChargeTime = DateTime.Now;

        totalSumOfBountyGet = 0;

        totalSumOfJust = 0;
        totalSumOfCounter = 0;
        totalSumOfOverkill = 0;
        totalSumOfDodgeCombo = 0;

        lastAdChargeTime = DateTime.Now;
        isVideoAdFirstWatched = false;

        isPassedInduce_1 = false;
        isPassedInduce_2 = false;
        isPassedInduce_3 = false;
        isPassedInduce_4 = false;
    }

    /// <summary>
    /// Only hero 0 starts unlocked.
    /// </summary>
    private void initIsUnlockeds()
    {
        IsUnlockeds = new bool[parents.Length];

        for (int i = 0; i < IsUnlockeds.Length; i++)
        {
            IsUnlockeds[i] = false;
        }

        IsUnlockeds[0] = true;
    }

    /// <summary>
    /// Every entry is empty at level 0, with five usable slots.
    /// </summary>
    private void initArtifacts()
    {
        artifacts = new ARTIFACT[artifactSlotMax];
        artifactLevels = new int[artifactSlotMax];

        for (int i = 0; i < artifactSlotMax; i++)
        {
            artifacts[i] = ARTIFACT.none;
            artifactLevels[i] = 0;
        }

        artifactSlot = 5;
    }

    [HideInInspector]
    public bool[] IsUnlockeds;

    /// <summary>
    /// Reads every saved value into the fields through the floors of loadStatInt, then repairs the
    /// data: stage clears beyond lastStage are dropped, duplicate artifacts are merged, and the
    /// one-time grants run for any isServiced flag still false. Writes made here go to PlayerPrefs
    /// without a Save; Awake saves afterwards.
    /// </summary>
    public void loadPlayerStat()
    {
        // One buffer for all heroes; each hero gets a fresh array built from it below, so no two
        // heroes share an array.
        bool[] loadedStageClears = new bool[20];

        for (int chrId = 0; chrId < heroCount; chrId++)
        {
            // Floor of 1: a missing key (read as 0) or a stored 0 yields 1, which is written back.
            saveStats[chrId].lv_damage = loadStatInt("lv_damage_" + chrId, 1);
            saveStats[chrId].lv_hp = loadStatInt("lv_hp_" + chrId, 1);
            saveStats[chrId].lv_critical = loadStatInt("lv_critical_" + chrId, 1);
            saveStats[chrId].lv_regen = loadStatInt("lv_regen_" + chrId, 1);

            // Floor of 0, so negative stored gold becomes 0.
            saveStats[chrId].gold = loadStatFloat("gold_" + chrId, 0);

            saveStats[chrId].lastStage = loadStatInt("lastStage_" + chrId, 1);

            for (int ii = 0; ii < 20; ii++)
            {
                if (loadStatInt("stageClears_" + chrId + "_" + ii, 0) == 1)
                {
                    loadedStageClears[ii] = true;

                    // Clear flag ii is kept only when lastStage is at least (ii + 1) * 10 + 1.
                    // Example: lastStage 25 keeps flags 0 (needs 11) and 1 (needs 21), while a set
                    // flag 2 (needs 31) is cleared and its key reset to 0.
                    if (((ii + 1) * 10 + 1) > saveStats[chrId].lastStage)
                    {
                        loadedStageClears[ii] = false;
                        PlayerPrefs.SetInt("stageClears_" + chrId + "_" + ii, 0);
                    }
                }
                else
                {
                    loadedStageClears[ii] = false;
                }
            }

            saveStats[chrId].stageClears = new bool[]
            {
                loadedStageClears[0],
                loadedStageClears[1],
                loadedStageClears[2],
                loadedStageClears[3],
                loadedStageClears[4],
                loadedStageClears[5],
                loadedStageClears[6],
                loadedStageClears[7],
                loadedStageClears[8],
                loadedStageClears[9],
                loadedStageClears[10],
                loadedStageClears[11],
                loadedStageClears[12],
                loadedStageClears[13],
                loadedStageClears[14],
                loadedStageClears[15],
                loadedStageClears[16],
                loadedStageClears[17],
                loadedStageClears[18],
                loadedStageClears[19]
            };
        }

        // Read after the per-hero loop; both arrays come from initBaseStats.
        load_dmgMaxes();
        load_hpMaxes();

        IsUnlockeds = new bool[parents.Length];
        for (int chrId = 0; chrId < IsUnlockeds.Length; chrId++)
        {
            IsUnlockeds[chrId] = loadStatInt("isUnlockeds_" + chrId, 0) == 1;
        }

        // Hero 0 is always unlocked, whatever the save holds.
        IsUnlockeds[0] = true;

        artifacts = new ARTIFACT[artifactSlotMax];
        artifactLevels = new int[artifactSlotMax];

        int artifactSlot_temp = 0;

        for (int i = 0; i < artifactSlotMax; i++)
        {
            // isIgnoreLower is false, so the stored number is taken as is, and the none default
            // applies only to a negative stored value.
            artifacts[i] = (ARTIFACT)loadStatInt("artifacts_" + i, (int)ARTIFACT.none, false);
            // A filled entry gets a floor of level 1 and an empty one a floor of 0.
            artifactLevels[i] = loadStatInt("artifactLevels_" + i, artifacts[i] != ARTIFACT.none ? 1 : 0);
        }

        // Each later duplicate adds its level to the first matching entry and drops to level 0.
        // Example: entries 2 and 7 both holding RingOfTime at levels 3 and 2 leave entry 2 at
        // level 5 and entry 7 at 0.
        for (int i = 0; i < artifactSlotMax; i++)
        {
            for (int k = i + 1; k < artifactSlotMax; k++)
            {
                if (artifacts[i] == artifacts[k])
                {
                    artifactLevels[i] += artifactLevels[k];
                    artifactLevels[k] = 0;
                }
            }
        }

        // Any entry left at level 0 becomes none, and the remaining filled entries are counted.
        for (int i = 0; i < artifactSlotMax; i++)
        {
            if (artifactLevels[i] == 0)
            {
                artifacts[i] = ARTIFACT.none;
            }

            if (artifacts[i] != ARTIFACT.none)
            {
                artifactSlot_temp++;
            }
        }

        artifactSlot = loadStatInt("artifactSlot", artifactSlot_temp);

        tutorialPlayeds = new bool[5];
        for (int i = 0; i < tutorialPlayeds.Length; i++)
        {
            tutorialPlayeds[i] = loadStatInt("tutorialPlayed_" + i, 0) == 1;
        }

        // The stored flag is taken as is; a save without these keys reads 0, so the flag is false
        // and the grant below runs.
        isServiced_106 = loadStatInt("isServiced_106", 1, false) == 1;
        isServiced_108_hero = loadStatInt("isServiced_108_hero", 1, false) == 1;
        isServiced_108_slot = loadStatInt("isServiced_108_slot", 1, false) == 1;

        dia = loadStatInt("dia", 0);
        heart = loadStatInt("heart", 0);

        // One-time reset of hearts to 15, saved with the flag.
        if (!isServiced_106)
        {
            heart = 15;

            isServiced_106 = true;
            PlayerPrefs.SetInt("isServiced_106", isServiced_106 ? 1 : 0);
            PlayerPrefs.SetInt("heart", heart);
        }

        unlockedSlotByDia = loadStatInt("unlockedSlotByDia", 0);

        // From here the slot count is 5 plus unlockedSlotByDia.
        artifactSlot = 5 + unlockedSlotByDia;

        // One-time grant over hero ids 0 to 15: 4 dia for each unlocked hero whose unlockStages
        // entry equals unlockState_dia and 14 for each whose entry is above it. Example: ids 4
        // (100000) and 5 (100001) unlocked give 4 + 14 = 18.
        if (!isServiced_108_hero)
        {
            for (int i = 0; i < 16; i++)
            {
                if (IsUnlockeds[i] && unlockStages[i] == unlockState_dia)
                {
                    dia += 4;
                }

                if (IsUnlockeds[i] && unlockStages[i] > unlockState_dia)
                {
                    dia += 14;
                }
            }

            isServiced_108_hero = true;
            PlayerPrefs.SetInt("isServiced_108_hero", isServiced_108_hero ? 1 : 0);
            PlayerPrefs.SetInt("dia", dia);
        }
        
        // Cumulative grant by purchased slot count: 6 slots give 4, 7 give 16, 8 give 44, 9 give
        // 107 and 10 give 252.
        if (!isServiced_108_slot)
        {
            if (unlockedSlotByDia >= 6)
            {
                dia += 4;
            }
            if (unlockedSlotByDia >= 7)
            {
                dia += 12;
            }
            if (unlockedSlotByDia >= 8)
            {
                dia += 28;
            }
            if (unlockedSlotByDia >= 9)
            {
                dia += 63;
            }
            if (unlockedSlotByDia == 10)
            {
                dia += 145;
            }

            isServiced_108_slot = true;
            PlayerPrefs.SetInt("isServiced_108_slot", isServiced_108_slot ? 1 : 0);
            PlayerPrefs.SetInt("dia", dia);
        }

        isPurchasedUnlimitedHearts = loadStatInt("isPurchasedUnlimitedHearts", 0) == 1 ? true : false;
        isBgmOn = loadStatInt("isBgmOn", 1, false) == 1;
        isSfxOn = loadStatInt("isSfxOn", 1, false) == 1;
        isVibrationOn = loadStatInt("isVibrationOn", 1, false) == 1;
        isNotificationOn = loadStatInt("isNotificationOn", 1, false) == 1;

        // An empty string, as for a missing key, becomes the current time and is stored. The text
        // must match "MM/dd/yyyy HH:mm:ss" exactly or ParseExact throws a FormatException; with a
        // null provider, the current culture supplies the separators, as it did when formatting.
        string temp_string = PlayerPrefs.GetString("lastHeartChargeTime");
        if (string.IsNullOrEmpty(temp_string))
        {
            temp_string = string.Format("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now);
            PlayerPrefs.SetString("lastHeartChargeTime", temp_string);
        }
        lastHeartChargeTime = DateTime.ParseExact(temp_string, "MM/dd/yyyy HH:mm:ss", null);

        // Same handling as lastHeartChargeTime.
        temp_string = PlayerPrefs.GetString("lastDiaChargeTime");
        if (string.IsNullOrEmpty(temp_string))
        {
            temp_string = string.Format("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now);
            PlayerPrefs.SetString("lastDiaChargeTime", temp_string);
        }
        lastDiaChargeTime = DateTime.ParseExact(temp_string, "MM/dd/yyyy HH:mm:ss", null);

        // Rebuilds the long from its two halves: the high part times 1,000,000,000 plus the low
        // part, with the L suffix keeping the product in 64-bit arithmetic. Example: 12 and
        // 345678901 give 12,345,678,901.
        totalSumOfBountyGet = loadStatInt("totalSumOfBountyGet_1", 0) * 1000000000L;
        totalSumOfBountyGet += loadStatInt("totalSumOfBountyGet_2", 0);

        totalSumOfJust = loadStatInt("totalSumOfJust", 0);
        totalSumOfCounter = loadStatInt("totalSumOfCounter", 0);
        totalSumOfOverkill = loadStatInt("totalSumOfOverkill", 0);
        totalSumOfDodgeCombo = loadStatInt("totalSumOfDodgeCombo", 0);

        // Same handling as lastHeartChargeTime.
        temp_string = PlayerPrefs.GetString("lastAdChargeTime");
        if (string.IsNullOrEmpty(temp_string))
        {
            temp_string = string.Format("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now);
            PlayerPrefs.SetString("lastAdChargeTime", temp_string);
        }
        lastAdChargeTime = DateTime.ParseExact(temp_string, "MM/dd/yyyy HH:mm:ss", null);

        isVideoAdFirstWatched = loadStatInt("isVideoAdFirstWatched", 0) == 1;

        isPassedInduce_1 = loadStatInt("isPassedInduce_1", 0) == 1;
        isPassedInduce_2 = loadStatInt("isPassedInduce_2", 0) == 1;
        isPassedInduce_3 = loadStatInt("isPassedInduce_3", 0) == 1;
        isPassedInduce_4 = loadStatInt("isPassedInduce_4", 0) == 1;

        // Stored as the decimal text of DateTime.ToBinary. "0", also the default for a missing
        // key, restores yesterday's date. Convert.ToInt64 throws on non-numeric text.
        long temp_long = Convert.ToInt64(PlayerPrefs.GetString("dailyBonusDate", "0"));
        if (temp_long == 0)
        {
            dailyBonusDate = DateTime.Now.Date.AddDays(-1);
        }
        else
        {
            dailyBonusDate = DateTime.FromBinary(temp_long);
        }
        dailyBonusStamp = loadStatInt("dailyBonusStamp", 0);
    }

    /// <summary>
    /// Reads an int with a floor. A negative stored value, or (with isIgnoreLower) one below
    /// _initValue, is replaced by _initValue, which is written back and returned. GetInt yields 0
    /// for a missing key, so with isIgnoreLower false a missing key returns 0 rather than
    /// _initValue. Example: stored 0 with default 1 returns 1, but returns 0 with isIgnoreLower
    /// false.
    /// </summary>
    private int loadStatInt(string _key, int _initValue, bool isIgnoreLower = true)
    {
        int value = PlayerPrefs.GetInt(_key);

        if (value < 0)
        {
            DebugManager.add("load null : " + _key + " <- " + _initValue, 1);
            PlayerPrefs.SetInt(_key, _initValue);
            return _initValue;
        }

        if (value < _initValue && isIgnoreLower == true)
        {
            DebugManager.add("load ignored : " + _key + " <- " + value, 1);
            PlayerPrefs.SetInt(_key, _initValue);
            return _initValue;
        }

        return value;
    }

    /// <summary>
    /// Float counterpart of loadStatInt with the same rules.
    /// </summary>
    private float loadStatFloat(string _key, float _initValue, bool isIgnoreLower = true)
    {
        float value = PlayerPrefs.GetFloat(_key);

        if (value < 0)
        {
            DebugManager.add("load null : " + _key + " <- " + _initValue, 1);
            PlayerPrefs.SetFloat(_key, _initValue);
            return _initValue;
        }

        if (value < _initValue && isIgnoreLower == true)
        {
            DebugManager.add("load ignored : " + _key + " <- " + _initValue, 1);
            PlayerPrefs.SetFloat(_key, _initValue);
            return _initValue;
        }

        return value;
    }

    /// <summary>
    /// Forced mode writes every field as is. Otherwise saveStatInt and saveStatFloat refuse to
    /// lower a stored level, lastStage or clear flag, and only gold may go down. Both paths write
    /// saveVersion, and nothing here calls PlayerPrefs.Save.
    /// </summary>
    public void savePlayerStat(int _playerId, bool _isForced = false)
    {
        string pid = _playerId.ToString();

        SaveStat tempstat = saveStats[_playerId];

        if (_isForced)
        {
            PlayerPrefs.SetInt("saveVersion", saveVersion);

            PlayerPrefs.SetInt("lv_damage_" + pid, tempstat.lv_damage);
            PlayerPrefs.SetInt("lv_hp_" + pid, tempstat.lv_hp);
            PlayerPrefs.SetInt("lv_critical_" + pid, tempstat.lv_critical);
            PlayerPrefs.SetInt("lv_regen_" + pid, tempstat.lv_regen);

            PlayerPrefs.SetFloat("gold_" + pid, tempstat.gold);
            PlayerPrefs.SetInt("lastStage_" + pid, tempstat.lastStage);

            for (int ii = 0; ii < 20; ii++)
            {
                PlayerPrefs.SetInt("stageClears_" + pid + "_" + ii, tempstat.stageClears[ii] ? 1 : 0);
            }
        }
        else
        {
            PlayerPrefs.SetInt("saveVersion", saveVersion);

            saveStatInt("lv_damage_" + pid, tempstat.lv_damage);
            saveStatInt("lv_hp_" + pid, tempstat.lv_hp);
            saveStatInt("lv_critical_" + pid, tempstat.lv_critical);
            saveStatInt("lv_regen_" + pid, tempstat.lv_regen);

            saveStatFloat("gold_" + pid, tempstat.gold, false);
            saveStatInt("lastStage_" + pid, tempstat.lastStage);

            for (int ii = 0; ii < 20; ii++)
            {
                saveStatInt("stageClears_" + pid + "_" + ii, tempstat.stageClears[ii] ? 1 : 0);
            }
        }
    }

    /// <summary>
    /// Only the length key is reset; loadTeam reads just that many entries, so leftover entries are
    /// ignored. Any state other than colosseum uses the raid keys.
    /// </summary>
    public void clearTeam(GameManager.STATE _state)
    {
        string teamKey = _state == GameManager.STATE.colosseum
            ? "team_colosseum_"
            : "team_raid_";

        PlayerPrefs.SetInt(teamKey + "length", 0);
    }

    /// <summary>
    /// Writes the entries and then the length; after a shorter list, higher old entries stay stored
    /// but loadTeam won't read them.
    /// </summary>
    public void saveTeam(GameManager.STATE _state, int[] _list)
    {
        string teamKey = _state == GameManager.STATE.colosseum
            ? "team_colosseum_"
            : "team_raid_";

        for (int i = 0; i < _list.Length; i++)
        {
            PlayerPrefs.SetInt(teamKey + i, _list[i]);
        }

        PlayerPrefs.SetInt(teamKey + "length", _list.Length);
    }

    /// <summary>
    /// A missing length reads 0 and gives an empty array.
    /// </summary>
    public int[] loadTeam(GameManager.STATE _state)
    {
        string teamKey = _state == GameManager.STATE.colosseum
            ? "team_colosseum_"
            : "team_raid_";

        int tempLength = PlayerPrefs.GetInt(teamKey + "length");
        int[] tempList = new int[tempLength];

        for (int i = 0; i < tempLength; i++)
        {
            tempList[i] = PlayerPrefs.GetInt(teamKey + i);
        }

        return tempList;
    }

    /// <summary>
    /// Write guard: a negative stored value is always replaced, and with _isIgnoreLower a value
    /// lower than the stored one is skipped. A missing key reads 0, so any non-negative value is
    /// written. Example: with lastStage 12 stored, 8 is skipped and 15 is written.
    /// </summary>
    private void saveStatInt(string _key, int _value, bool _isIgnoreLower = true)
    {
        int value = PlayerPrefs.GetInt(_key);

        if (value < 0)
        {
            PlayerPrefs.SetInt(_key, _value);
            return;
        }

        if (_value < value && _isIgnoreLower == true)
        {
            DebugManager.add("save ignored : " + _key + " <- " + _value, 1);
            return;
        }

        PlayerPrefs.SetInt(_key, _value);
    }

    /// <summary>
    /// Float counterpart of saveStatInt with the same rules.
    /// </summary>
    private void saveStatFloat(string _key, float _value, bool _isIgnoreLower = true)
    {
        float value = PlayerPrefs.GetFloat(_key);

        if (value < 0)
        {
            PlayerPrefs.SetFloat(_key, _value);
            return;
        }

        if (_value < value && _isIgnoreLower == true)
        {
            DebugManager.add("save ignored : " + _key + " <- " + _value, 1);
            return;
        }

        PlayerPrefs.SetFloat(_key, _value);
    }

    /// <summary>
    /// Saves every hero with the same force flag; see savePlayerStat.
    /// </summary>
    public void savePlayerStatAll(bool _isForced = false)
    {
        for (int i = 0; i < heroCount; i++)
        {
            savePlayerStat(i, _isForced);
        }
    }

    /// <summary>
    /// Writes the unlocks, all artifact entries and artifactSlot without the guard and without
    /// calling PlayerPrefs.Save.
    /// </summary>
    public void saveCommonStat()
    {
        for (int chrId = 0; chrId < IsUnlockeds.Length; chrId++)
        {
            PlayerPrefs.SetInt("isUnlockeds_" + chrId, IsUnlockeds[chrId] ? 1 : 0);
        }

        for (int i = 0; i < artifactSlotMax; i++)
        {
            PlayerPrefs.SetInt("artifacts_" + i, (int)artifacts[i]);
            PlayerPrefs.SetInt("artifactLevels_" + i, artifactLevels[i]);
        }

        PlayerPrefs.SetInt("artifactSlot", artifactSlot);
    }

    /// <summary>
    /// Writes the account values as they are; callers decide when to call PlayerPrefs.Save.
    /// </summary>
    public void saveEtc()
    {
        for (int i = 0; i < tutorialPlayeds.Length; i++)
        {
            PlayerPrefs.SetInt("tutorialPlayed_" + i, tutorialPlayeds[i] ? 1 : 0);
        }

        PlayerPrefs.SetInt("dia", dia);
        PlayerPrefs.SetInt("heart", heart);
        PlayerPrefs.SetInt("unlockedSlotByDia", unlockedSlotByDia);

        // Splits the long at 1,000,000,000 so each half fits an int key: 12,345,678,901 is stored
        // as 12 and 345,678,901. With the cap in getBounty, the high part stays at most 9,999.
        PlayerPrefs.SetInt("totalSumOfBountyGet_1", (int)(totalSumOfBountyGet / 1000000000));
        PlayerPrefs.SetInt("totalSumOfBountyGet_2", (int)(totalSumOfBountyGet % 1000000000));

        PlayerPrefs.SetInt("totalSumOfJust", totalSumOfJust);
        PlayerPrefs.SetInt("totalSumOfCounter", totalSumOfCounter);
        PlayerPrefs.SetInt("totalSumOfOverkill", totalSumOfOverkill);
        PlayerPrefs.SetInt("totalSumOfDodgeCombo", totalSumOfDodgeCombo);

        PlayerPrefs.SetInt("isPurchasedUnlimitedHearts", isPurchasedUnlimitedHearts ? 1 : 0);
        PlayerPrefs.SetInt("isBgmOn", isBgmOn ? 1 : 0);
        PlayerPrefs.SetInt("isSfxOn", isSfxOn ? 1 : 0);
        PlayerPrefs.SetInt("isVibrationOn", isVibrationOn ? 1 : 0);
        PlayerPrefs.SetInt("isNotificationOn", isNotificationOn ? 1 : 0);

        PlayerPrefs.SetString("lastHeartChargeTime", string.Format("{0:MM/dd/yyyy HH:mm:ss}", lastHeartChargeTime));
        PlayerPrefs.SetString("lastDiaChargeTime", string.Format("{0:MM/dd/yyyy HH:mm:ss}", lastDiaChargeTime));
        PlayerPrefs.SetString("lastAdChargeTime", string.Format("{0:MM/dd/yyyy HH:mm:ss}", lastAdChargeTime));

        PlayerPrefs.SetInt("isVideoAdFirstWatched", isVideoAdFirstWatched ? 1 : 0);

        PlayerPrefs.SetInt("isPassedInduce_1", isPassedInduce_1 ? 1 : 0);
        PlayerPrefs.SetInt("isPassedInduce_2", isPassedInduce_2 ? 1 : 0);
        PlayerPrefs.SetInt("isPassedInduce_3", isPassedInduce_3 ? 1 : 0);
        PlayerPrefs.SetInt("isPassedInduce_4", isPassedInduce_4 ? 1 : 0);

        PlayerPrefs.SetInt("isServiced_106", isServiced_106 ? 1 : 0);
        PlayerPrefs.SetInt("isServiced_108_hero", isServiced_108_hero ? 1 : 0);
        PlayerPrefs.SetInt("isServiced_108_slot", isServiced_108_slot ? 1 : 0);

        // Read back through DateTime.FromBinary in loadPlayerStat.
        PlayerPrefs.SetString("dailyBonusDate", dailyBonusDate.ToBinary().ToString());
        PlayerPrefs.SetInt("dailyBonusStamp", dailyBonusStamp);
    }

    /// <summary>
    /// Sets artifactSlot to 5 plus the purchased count, raises it to the number of filled entries
    /// when there are more, and derives unlockedSlotByDia back from it, capped at 10. Example: 2
    /// purchased with 9 filled gives artifactSlot 9 and unlockedSlotByDia 4. Then saves the common
    /// keys and calls PlayerPrefs.Save.
    /// </summary>
    public void UpdateSlotCount()
    {
        artifactSlot = 5 + unlockedSlotByDia;

        int artifactCount_temp = 0;

        for (int i = 0; i < artifactSlotMax; i++)
        {
            if (artifacts[i] != ARTIFACT.none)
            {
                artifactCount_temp++;
            }
        }

        if (artifactCount_temp > artifactSlot)
        {
            artifactSlot = artifactCount_temp;
        }

        unlockedSlotByDia = Mathf.Min(artifactSlot - 5, 10);

        saveCommonStat();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Looks for any pair of equal non-none entries, merges it, and restarts the scan, because
    /// merging shifts the later entries; the loop ends when a full pass finds no pair. Afterwards,
    /// each index below the last that holds none has the entries after it shifted left by one.
    /// Saves and calls PlayerPrefs.Save.
    /// </summary>
    public void CheckOverlapedArtifact()
    {
        while (true)
        {
            bool isSearched = false;
            for (int i = 0; i < artifactSlotMax; i++)
            {
                for (int k = 0; k < artifactSlotMax; k++)
                {
                    if (artifacts[i] == artifacts[k] && artifacts[i] != ARTIFACT.none && i != k)
                    {
                        MergeArtifact(i, k);

                        isSearched = true;
                        break;
                    }
                }

                if (isSearched)
                {
                    break;
                }
            }

            if (!isSearched)
            {
                break;
            }
        }

        for (int i = 0; i < artifactSlotMax - 1; i++)
        {
            if (artifacts[i] == ARTIFACT.none)
            {
                PoolArtifactList(i);
            }
        }

        saveCommonStat();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The lower index keeps the artifact and receives both levels, and the higher one is removed
    /// by shifting. Example: entries 1 (level 2) and 4 (level 3) of the same artifact leave entry 1
    /// at level 5.
    /// </summary>
    private void MergeArtifact(int a, int b)
    {
        int max_slot = Mathf.Max(a, b);
        int min_slot = Mathf.Min(a, b);
        artifactLevels[min_slot] = artifactLevels[min_slot] + artifactLevels[max_slot];
        PoolArtifactList(max_slot);
    }

    /// <summary>
    /// Removes entry _from by moving each later entry down one place and emptying the last; when
    /// _from is the last index, only the clearing happens.
    /// </summary>
    private void PoolArtifactList(int _from)
    {
        if (_from < artifactSlotMax - 1)
        {
            for (int i = _from; i < artifactSlotMax - 1; i++)
            {
                artifacts[i] = artifacts[i + 1];
                artifactLevels[i] = artifactLevels[i + 1];
            }
        }

        artifacts[artifactSlotMax - 1] = ARTIFACT.none;
        artifactLevels[artifactSlotMax - 1] = 0;
    }

    /// <summary>
    /// Runs after Awake, so the save data is loaded before setup reads baseStats.
    /// </summary>
    void Start()
    {
        setup();
    }

    /// <summary>
    /// Caches components and manager singletons, then copies the starting stats of playerId. The
    /// team arrays are allocated here, so initBattleTeam and Tag need Start to have run first.
    /// </summary>
    private void setup()
    {
        anim = GetComponent<Animator>();
        material = renderer.material;
        material_inverted = renderer_inverted.material;

        GM = GameManager.instance;
        SM = SoundManager.instance;
        monster = Monster.instance;
        PM = ParticleManager.instance;
        FM = FloatingTextManager.instance;

        hpBarScale = new Vector3(1, 1, 1);
        spriteOffset = new Vector2(0, 0);

        level = 1;

        baseDamage = baseStats[playerId].base_damage;
        baseMagicDamage = 0;

        baseHp = baseStats[playerId].base_hp;
        baseArmor = 0;

        baseCriRate = baseStats[playerId].base_critical;
        baseRegen = baseStats[playerId].base_regen;

        hpMax = baseHp;
        armor = baseArmor;
        damage = baseDamage;
        magicDamage = baseMagicDamage;
        criRate = baseCriRate;
        regen = baseRegen;

        // Only the first two bench entries are used in play; giveup zeroes every hp entry.
        battleTeam = new int[heroCount - 1];
        battleTeamHp = new float[heroCount - 1];
        battleTeamSkillTimer_1 = new float[2];
        battleTeamSkillTimer_2 = new float[2];

        battleTeamOffset = new Rect(0, 0.07692308f, 1, 0.03030303f);

        // Keeps the panel's other coordinates so initBattleTeam changes only x.
        teamIconBgPosition = teamIconBg.anchoredPosition;
        teamIconGauageScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Per-battle reset. initMode runs first because in team modes it replaces playerId with the
    /// team's starting hero before GM.getPlayerStat is called for it. Bench cooldowns start at 0,
    /// and tagging is allowed at once.
    /// </summary>
    public void init()
    {
        initMode();

        hp = hpMax;

        skillTimer_1 = 0;
        skillTimer_2 = 0;

        battleTeamSkillTimer_1[0] = 0;
        battleTeamSkillTimer_2[0] = 0;

        battleTeamSkillTimer_1[1] = 0;
        battleTeamSkillTimer_2[1] = 0;

        GM.getPlayerStat(playerId);

        isReadyToTag = true;

        initPlayer(true);
    }

    /// <summary>
    /// Any state other than colosseum or raid plays as classic.
    /// </summary>
    private void initMode()
    {
        if (GM.state == GameManager.STATE.colosseum)
        {
            mode = MODE.colosseum;
        }
        else if (GM.state == GameManager.STATE.raid)
        {
            mode = MODE.raid;
        }
        else
        {
            mode = MODE.classic;
        }

        initBattleTeam();
    }

    /// <summary>
    /// Classic hides all icons and moves the panel to x -400. Team modes show icons 3 and 4, take
    /// the starting hero and two bench members from the end of teamList, and give the bench full hp
    /// from getMaxHp. In both modes the bench gauges are emptied and their backgrounds hidden until
    /// initPlayer turns them back on.
    /// </summary>
    private void initBattleTeam()
    {
        if (mode == MODE.classic)
        {
            teamIcons[0].gameObject.SetActive(false);
            teamIcons[1].gameObject.SetActive(false);
            teamIcons[2].gameObject.SetActive(false);
            teamIcons[3].gameObject.SetActive(false);
            teamIcons[4].gameObject.SetActive(false);

            teamIconBgPosition.x = -400f;
            teamIconBg.anchoredPosition = teamIconBgPosition;
        }
        else
        {
            teamIcons[0].gameObject.SetActive(false);
            teamIcons[1].gameObject.SetActive(false);
            teamIcons[2].gameObject.SetActive(false);
            teamIcons[3].gameObject.SetActive(true);
            teamIcons[4].gameObject.SetActive(true);

            battleTeam[0] = teamList[teamList.Count - 3].index;
            battleTeam[1] = teamList[teamList.Count - 4].index;

            battleTeamHp[0] = getMaxHp(battleTeam[0]);
            battleTeamHp[1] = getMaxHp(battleTeam[1]);

            playerId = teamList[teamList.Count - 2].index;
            GM.getPlayerStat(playerId);

            teamIconBgPosition.x = -195f;
            teamIconBg.anchoredPosition = teamIconBgPosition;
        }

        teamIconGauageScale.x = 0;

        battleTeam_0_cooltimeGauage[0].localScale = teamIconGauageScale;
        battleTeam_0_cooltimeGauage[1].localScale = teamIconGauageScale;
        battleTeam_1_cooltimeGauage[0].localScale = teamIconGauageScale;
        battleTeam_1_cooltimeGauage[1].localScale = teamIconGauageScale;

        battleTeam_cooltimeBg[0].SetActive(false);
        battleTeam_cooltimeBg[1].SetActive(false);
        battleTeam_cooltimeBg[2].SetActive(false);
        battleTeam_cooltimeBg[3].SetActive(false);
    }

    /// <summary>
    /// Returns the active hero to idle with fresh timers and effects. With _fromStart, both skill
    /// icons show ready. After a tag in team modes, the icon coroutines restart for the new hero's
    /// remaining cooldowns, along with the bench tick and the tag cooldown; stopping them by name
    /// first keeps the looping bench tick from running twice.
    /// </summary>
    private void initPlayer(bool _fromStart = false)
    {
        state = STATE.idle;
        anim.StopPlayback();
        anim.Play("player_idle");
        setSprite(SPRITE.sprite_0);

        sprite.Play("chr_show", 0, 0f);

        hitTimer = 0;
        elapsed = 0;
        stateTimer = 0;

        updateSkillIcon();

        updateBattleTeamGauageBg();

        if (_fromStart)
        {
            skillIcon_1.Play("skillIcon_ready", 0, 0f);
            skillIcon_1.speed = 1;
            skillIcon_2.Play("skillIcon_ready", 0, 0f);
            skillIcon_2.speed = 1;
        }
        else
        {
            if (mode != MODE.classic)
            {
                // Only coroutines started by name can be stopped by name, which is how all four
                // are started.
                StopCoroutine("skillReady");
                StopCoroutine("coResetSkillTimer_1");
                StopCoroutine("coResetSkillTimer_2");
                StopCoroutine("coBattleTeamSkillReady");

                StartCoroutine("coResetSkillTimer_1");
                StartCoroutine("coResetSkillTimer_2");
                StartCoroutine("coBattleTeamSkillReady");

                StartCoroutine("coTagCooltime");
            }
        }

        isFirstCounter = false;
        isEvaded = false;
        updateHpBar();

        PM.stopPlayerFxAll();
        PM.stopMonsterFXAll();

        regenAuraTimer = 0;
        reflectionTimer = 0;
        blockTimer = 0;
        protectionTimer = 0;

        isFast = false;
        isSlow = false;

        skillUsageCount = 0;
        deathTip = string.Empty;

        updateBattleTeamGraphic();

        fx_stun.SetActive(false);

        if (!_fromStart)
        {
            if (mode != MODE.classic)
            {
                // Only on the tag path, a new active hero listed in GM.todaysHeroes deals double
                // damage and magic damage.
                if (playerId == GM.todaysHeroes[0] || playerId == GM.todaysHeroes[1] || playerId == GM.todaysHeroes[2])
                {
                    damage *= 2;
                    magicDamage *= 2;
                }
            }
        }
    }

    /// <summary>
    /// Blocks tagging for tagCooltime seconds.
    /// </summary>
    private IEnumerator coTagCooltime()
    {
        isReadyToTag = false;

        yield return new WaitForSeconds(tagCooltime);

        isReadyToTag = true;
    }

    /// <summary>
    /// Once a second, lowers each positive bench cooldown by 1 without going below 0 and refreshes
    /// the gauges; it loops until stopped by name.
    /// </summary>
    private IEnumerator coBattleTeamSkillReady()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            for (int i = 0; i < 2; i++)
            {
                if (battleTeamSkillTimer_1[i] > 0)
                {
                    battleTeamSkillTimer_1[i] -= 1;

                    if (battleTeamSkillTimer_1[i] < 0)
                    {
                        battleTeamSkillTimer_1[i] = 0;
                    }
                }

                if (battleTeamSkillTimer_2[i] > 0)
                {
                    battleTeamSkillTimer_2[i] -= 1;

                    if (battleTeamSkillTimer_2[i] < 0)
                    {
                        battleTeamSkillTimer_2[i] = 0;
                    }
                }                
            }

            updateBattleTeamGauage();
        }
    }

    /// <summary>
    /// Fill is (cooldown - remaining) / cooldown. Example: a skill with a 45 s cooldown and 15 s
    /// remaining fills 30 / 45, about 0.67. A missing second skill shows 0.
    /// </summary>
    private void updateBattleTeamGauage()
    {
        if (mode == MODE.classic)
        {
            return;
        }

        teamIconGauageScale.x = (cooltimes[(int)baseStats[battleTeam[0]].skillType_1] - battleTeamSkillTimer_1[0]) / cooltimes[(int)baseStats[battleTeam[0]].skillType_1];
        battleTeam_0_cooltimeGauage[0].localScale = teamIconGauageScale;

        if (baseStats[battleTeam[0]].skillType_2 != SKILL.none)
            teamIconGauageScale.x = (cooltimes[(int)baseStats[battleTeam[0]].skillType_2] - battleTeamSkillTimer_2[0]) / cooltimes[(int)baseStats[battleTeam[0]].skillType_2];
        else
            teamIconGauageScale.x = 0;

        battleTeam_0_cooltimeGauage[1].localScale = teamIconGauageScale;

        teamIconGauageScale.x = (cooltimes[(int)baseStats[battleTeam[1]].skillType_1] - battleTeamSkillTimer_1[1]) / cooltimes[(int)baseStats[battleTeam[1]].skillType_1];
        battleTeam_1_cooltimeGauage[0].localScale = teamIconGauageScale;

        if (baseStats[battleTeam[1]].skillType_2 != SKILL.none)
            teamIconGauageScale.x = (cooltimes[(int)baseStats[battleTeam[1]].skillType_2] - battleTeamSkillTimer_2[1]) / cooltimes[(int)baseStats[battleTeam[1]].skillType_2];
        else
            teamIconGauageScale.x = 0;

        battleTeam_1_cooltimeGauage[1].localScale = teamIconGauageScale;
    }

    /// <summary>
    /// First-skill backgrounds always show; second-skill ones show only for members that have a
    /// second skill.
    /// </summary>
    private void updateBattleTeamGauageBg()
    {
        if (mode == MODE.classic)
        {
            return;
        }

        battleTeam_cooltimeBg[0].SetActive(true);

        bool isOn = !(baseStats[battleTeam[0]].skillType_2 == SKILL.none);
        battleTeam_cooltimeBg[1].SetActive(isOn);

        battleTeam_cooltimeBg[2].SetActive(true);

        isOn = !(baseStats[battleTeam[1]].skillType_2 == SKILL.none);
        battleTeam_cooltimeBg[3].SetActive(isOn);
    }

    /// <summary>
    /// Resumes the charge animation at the fraction already done and switches to ready after the
    /// remaining time. Example: a 60 s cooldown with 20 s left starts at 40 / 60. A remaining time
    /// of 0 or less switches to ready almost at once.
    /// </summary>
    private IEnumerator coResetSkillTimer_1()
    {
        skillIcon_1.Play("skillIcon_charge", 0, (cooltimes[(int)skill_1] - skillTimer_1) / cooltimes[(int)skill_1]);
        skillIcon_1.speed = 1f / cooltimes[(int)skill_1];

        yield return new WaitForSeconds(skillTimer_1);

        skillIcon_1.Play("skillIcon_ready", 0, 0f);
        skillIcon_1.speed = 1;
    }

    /// <summary>
    /// Same as coResetSkillTimer_1, for the second skill.
    /// </summary>
    private IEnumerator coResetSkillTimer_2()
    {
        skillIcon_2.Play("skillIcon_charge", 0, (cooltimes[(int)skill_2] - skillTimer_2) / cooltimes[(int)skill_2]);
        skillIcon_2.speed = 1f / cooltimes[(int)skill_2];

        yield return new WaitForSeconds(skillTimer_2);

        skillIcon_2.Play("skillIcon_ready", 0, 0f);
        skillIcon_2.speed = 1;
    }

    /// <summary>
    /// Max hp of any hero from its saved hp level: base_hp * GM.upgradeScale_hp(lv_hp) *
    /// upgrade_hp.
    /// </summary>
    private float getMaxHp(int _playerId)
    {
        float hp0 = baseStats[_playerId].base_hp;

        int lv = saveStats[_playerId].lv_hp;
        float hp1 = hp0 * GM.upgradeScale_hp(lv);

        float hp2 = baseStats[_playerId].upgrade_hp;

        return hp1 * hp2;
    }

    /// <summary>
    /// Regen percentage (lv_regen - 1) * upgrade_regen * 2; level 1 gives 0, and level 6 with a 1.2
    /// multiplier gives 12.
    /// </summary>
    private float getRegen(int _playerId)
    {
        int regenLv = saveStats[_playerId].lv_regen - 1;
        float regen0 = baseStats[_playerId].upgrade_regen;

        return regenLv * regen0 * 2;
    }

    /// <summary>
    /// Picks each bench icon's row from its hero id and tints a dead member.
    /// </summary>
    private void updateBattleTeamGraphic()
    {
        if (mode == MODE.classic)
        {
            return;
        }

        battleTeamOffset.y = 1 - (battleTeam[0] + 1) * battleTeamOffset.height;
        teamIcons[3].uvRect = battleTeamOffset;
        teamIcons[3].color = battleTeamHp[0] > 0 ? normalColor : deadColor;

        battleTeamOffset.y = 1 - (battleTeam[1] + 1) * battleTeamOffset.height;
        teamIcons[4].uvRect = battleTeamOffset;
        teamIcons[4].color = battleTeamHp[1] > 0 ? normalColor : deadColor;

        updateBattleTeamGauage();
    }

    /// <summary>
    /// Refuses to tag in classic, when the next bench member is dead, or during the tag cooldown.
    /// </summary>
    public void onTag()
    {
        if (mode == MODE.classic)
        {
            return;
        }

        if (battleTeamHp[0] == 0)
        {
            return;
        }

        if (!isReadyToTag)
        {
            return;
        }

        Tag();
    }

    /// <summary>
    /// Rotates three heroes: bench 0 becomes active, bench 1 moves to bench 0, and the previous
    /// active hero goes to bench 1, each keeping its own hp and two cooldowns. Example: active A
    /// with bench B, C becomes active B with bench C, A. Then calls GM.getPlayerStat for the new
    /// hero and resets through initPlayer.
    /// </summary>
    private void Tag()
    {
        float HpTemp = hp;
        hp = battleTeamHp[0];
        battleTeamHp[0] = battleTeamHp[1];
        battleTeamHp[1] = HpTemp;

        float skillTimerTemp_1 = skillTimer_1;
        skillTimer_1 = battleTeamSkillTimer_1[0];
        battleTeamSkillTimer_1[0] = battleTeamSkillTimer_1[1];
        battleTeamSkillTimer_1[1] = skillTimerTemp_1;

        float skillTimerTemp_2 = skillTimer_2;
        skillTimer_2 = battleTeamSkillTimer_2[0];
        battleTeamSkillTimer_2[0] = battleTeamSkillTimer_2[1];
        battleTeamSkillTimer_2[1] = skillTimerTemp_2;

        int playerIdTemp = playerId;
        playerId = battleTeam[0];
        battleTeam[0] = battleTeam[1];
        battleTeam[1] = playerIdTemp;

        CheckDeadMember();

        GM.getPlayerStat(playerId);
        
        initPlayer();
    }

    /// <summary>
    /// Keeps a living member at bench 0 when there is one, since onTag and the death handling look
    /// only at bench 0.
    /// </summary>
    private void CheckDeadMember()
    {
        if (battleTeamHp[0] == 0 && battleTeamHp[1] > 0)
        {
            SendBackDeadMember();
        }
    }

    /// <summary>
    /// Swaps bench members 0 and 1 together with their hp and cooldowns.
    /// </summary>
    private void SendBackDeadMember()
    {
        float HpTemp = battleTeamHp[0];
        battleTeamHp[0] = battleTeamHp[1];
        battleTeamHp[1] = HpTemp;

        float skillTimerTemp_1 = battleTeamSkillTimer_1[0];
        battleTeamSkillTimer_1[0] = battleTeamSkillTimer_1[1];
        battleTeamSkillTimer_1[1] = skillTimerTemp_1;

        float skillTimerTemp_2 = battleTeamSkillTimer_2[0];
        battleTeamSkillTimer_2[0] = battleTeamSkillTimer_2[1];
        battleTeamSkillTimer_2[1] = skillTimerTemp_2;

        int playerIdTemp = battleTeam[0];
        battleTeam[0] = battleTeam[1];
        battleTeam[1] = playerIdTemp;
    }

    /// <summary>
    /// Marks the whole bench dead, then deals a forced hit of ten times hpMax to the active hero;
    /// forced hits skip blocking and the boots miss chance.
    /// </summary>
    public void giveup()
    {
        for (int i = 0; i < battleTeam.Length; i++)
        {
            battleTeamHp[i] = 0;
        }

        getHit(hpMax * 10, true);
    }

    /// <summary>
    /// A stun is a vine hold with the stun marker shown.
    /// </summary>
    public void getStuned(float _duration)
    {
        getVined(_duration, true);
    }

    /// <summary>
    /// Holds the hero in idle for _duration seconds; a dead hero is left alone.
    /// </summary>
    public void getVined(float _duration, bool _isStuned = false)
    {
        if (state == STATE.dead)
        {
            return;
        }

        fx_stun.SetActive(_isStuned);

        vineTimer = _duration;

        setState(STATE.idle);
    }

    /// <summary>
    /// While GameManager is in its wait state, restarts the claw artifact loop, stopping it first
    /// so only one copy runs. Before Start, GM is still null and this returns.
    /// </summary>
    void OnEnable()
    {
        if (GM == null)
        {
            return;
        }

        if (GM.state != GameManager.STATE.wait)
        {
            return;
        }

        StopCoroutine("coArtifactClaw");
        StartCoroutine("coArtifactClaw");
    }

    /// <summary>
    /// Runs only in battle. Input is read even while paused, but nothing else happens until
    /// unpausing. Timers are then lowered, and the handlers run in order tag, movement or attack,
    /// counter, skills, so a later setState in the same frame replaces an earlier one.
    /// </summary>
    void Update()
    {
        if (GM.state != GameManager.STATE.battle)
        {
            return;
        }

        elapsed = Time.deltaTime;

        checkInput();

        if (GM.isPaused)
        {
            return;
        }

        if (stateTimer > 0)
        {
            stateTimer -= elapsed;

            if (stateTimer <= 0)
            {
                ToNextState();
            }
        }

        if (skillTimer_1 > 0)
        {
            skillTimer_1 -= elapsed;
        }

        if (skillTimer_2 > 0)
        {
            skillTimer_2 -= elapsed;
        }

        // Q sets both isPressed_counter and isPressed_tag, so during chance the counter takes
        // priority over a tag.
        if (isPressed_tag && !GM.isShowingTutorial && !(isPressed_counter && state == STATE.chance))
        {
            onTag();
        }

        if (state == STATE.idle)
        {
            // While held, idle is set again every frame, which keeps restarting its stateTimer.
            if (vineTimer > 0)
            {
                setState(STATE.idle);
            }
            else
            {
                // checkInput sets at most one direction, but attack can arrive in the same frame
                // and wins because it is set last.
                if (isPressed_back && !GM.isShowingTutorial)
                {
                    setState(STATE.back);
                }

                if (isPressed_up && !GM.isShowingTutorial)
                {
                    setState(STATE.up);
                }

                if (isPressed_down && !GM.isShowingTutorial)
                {
                    setState(STATE.down);
                }

                if (isPressed_attack && !GM.isShowingTutorial)
                {
                    // Against a stunned monster, the attack becomes a counter.
                    if (monster.state != Monster.STATE.stunned)
                    {
                        setState(STATE.attack);
                    }
                    else
                    {
                        setState(STATE.counter);
                    }
                }
            }
        }
        else if (state == STATE.evaded || state == STATE.evadedSpecial)
        {
            // An evasion can be cut short by attacking.
            if (isPressed_attack && !GM.isShowingTutorial)
            {
                setState(STATE.attack);
            }
        }
        else if (state == STATE.chance)
        {
            // The counter window stuns the monster and starts a first counter, which is always a
            // critical hit.
            if (isPressed_counter && !GM.isShowingTutorial)
            {
                setState(STATE.firstCounter);
                monster.setState(Monster.STATE.stunned);

                GM.showFxRage();
            }
        }

        // Pressing a skill while it is on cooldown only plays the error sound.
        if (skillTimer_1 > 0)
        {
            if (isPressed_skill_1)
            {
                SM.playSFX(SoundManager.SFX.error);
            }
        }
        else
        {
            if (isPressed_skill_1 && skill_1 != SKILL.none && state != STATE.dead && !GM.isPaused && !GM.isShowingTutorial)
            {
                useSkill(skill_1);
                // skillReady runs up to its first yield at once, so skillTimer_1 is set to the
                // full cooldown in this frame.
                StartCoroutine("skillReady", 1);
            }
        }

        if (skillTimer_2 > 0)
        {
            if (isPressed_skill_2)
            {
                SM.playSFX(SoundManager.SFX.error);
            }
        }
        else
        {
            if (isPressed_skill_2 && skill_2 != SKILL.none && state != STATE.dead && !GM.isPaused && !GM.isShowingTutorial)
            {
                useSkill(skill_2);
                StartCoroutine("skillReady", 2);
            }
        }

        if (reflectionTimer > 0)
        {
            reflectionTimer -= elapsed;
        }

        if (blockTimer > 0)
        {
            blockTimer -= elapsed;
        }

        if (protectionTimer > 0)
        {
            protectionTimer -= elapsed;
        }

        if (hitTimer > 0)
        {
            hitTimer -= elapsed;
        }

        if (evadeTimer > 0)
        {
            evadeTimer -= elapsed;
        }

        // When the hold ends this frame, its effects are cleared.
        if (vineTimer > 0)
        {
            vineTimer -= elapsed;

            if(vineTimer <= 0)
            {
                fx_stun.SetActive(false);
                PM.stopPlayerFX(ParticleManager.PLAYER_FX.chains);
            }
        }

        if (isEvaded)
        {
            setState(STATE.evaded);
            isEvaded = false;
        }

        // Death is checked after all damage and healing of the frame.
        if (hp <= 0 && state != STATE.dead)
        {
            setState(STATE.dead);
        }

        // Heals AmuletOfAura level percent of hpMax about every 5 s; level 0 heals 0. Example:
        // level 3 with hpMax 500 gives 15 hp. Because an amount is passed, the bench doesn't heal
        // from this.
        regenAuraTimer += elapsed;
        if (regenAuraTimer > 5)
        {
            hpRecover(hpMax * getArtifactLevel(ARTIFACT.AmuletOfAura) * 0.01f);
            regenAuraTimer = 0;
        }
    }

    /// <summary>
    /// Called when stateTimer runs out. A dead hero ends the run in classic; in team modes it ends
    /// it when bench 0 is dead (after CheckDeadMember that means the whole bench) and otherwise
    /// hands over through Tag. Attack states move to their hit state, and the remaining states
    /// return to idle.
    /// </summary>
    private void ToNextState()
    {
        if (state == STATE.dead)
        {
            if (mode == MODE.classic)
            {
                GM.setState(GameManager.STATE.result, 1);
            }
            else
            {
                if (battleTeamHp[0] == 0)
                {
                    if (mode == MODE.colosseum)
                    {
                        GM.setState(GameManager.STATE.colosseum, 1);
                    }

                    if (mode == MODE.raid)
                    {
                        // For the raid, monster.saveHp and saveRaidPlayTime are called before
                        // leaving.
                        monster.saveHp();
                        monster.saveRaidPlayTime();

                        GM.setState(GameManager.STATE.raid, 1);
                    }
                }
                else
                {
                    // The dead hero's hp is set to 0 so it goes to the bench as dead.
                    hp = 0;
                    Tag();
                }
            }
        }
        else if (state == STATE.attack)
        {
            setState(STATE.hit);
        }
        else if (state == STATE.firstCounter)
        {
            setState(STATE.firstCounterHit);
        }
        else if (state == STATE.counter)
        {
            setState(STATE.counterHit);
        }
        else
        {
            // Ending a move opens the early-evasion window.
            if (state == STATE.up || state == STATE.down || state == STATE.back)
            {
                evadeTimer = fastSlowDelay;
            }

            setState(STATE.idle);

            isFast = false;
            isSlow = false;
        }
    }

    /// <summary>
    /// Each icon's UV x is the skill index times the icon width, so the icon sheet lists skills in
    /// SKILL order. The second icon is hidden when there is no second skill.
    /// </summary>
    private void updateSkillIcon()
    {
        skillIcon_1.gameObject.SetActive(true);
        skillIconOffsets = skillIconRawImage_1_1.uvRect;
        skillIconOffsets.x = (int)skill_1 * skillIconRawImage_1_1.uvRect.width;
        skillIconRawImage_1_1.uvRect = skillIconOffsets;
        skillIconRawImage_1_2.uvRect = skillIconOffsets;

        if (skill_2 == SKILL.none)
        {
            skillIcon_2.gameObject.SetActive(false);
        }
        else
        {
            skillIcon_2.gameObject.SetActive(true);
            skillIconOffsets = skillIconRawImage_2_1.uvRect;
            skillIconOffsets.x = (int)skill_2 * skillIconRawImage_2_1.uvRect.width;
            skillIconRawImage_2_1.uvRect = skillIconOffsets;
            skillIconRawImage_2_2.uvRect = skillIconOffsets;
        }
    }

    /// <summary>
    /// Starts a fresh cooldown for slot 1 or 2 from cooltimes and shows the charge animation until
    /// it ends.
    /// </summary>
    private IEnumerator skillReady(int _skillSlot)
    {
        if (_skillSlot == 1)
        {
            skillTimer_1 = cooltimes[(int)skill_1];
            skillIcon_1.Play("skillIcon_charge", 0, 0f);
            skillIcon_1.speed = 1f / skillTimer_1;
            yield return new WaitForSeconds(skillTimer_1);
            skillIcon_1.Play("skillIcon_ready", 0, 0f);
            skillIcon_1.speed = 1;
        }
        else
        {
            skillTimer_2 = cooltimes[(int)skill_2];
            skillIcon_2.Play("skillIcon_charge", 0, 0f);
            skillIcon_2.speed = 1f / skillTimer_2;
            yield return new WaitForSeconds(skillTimer_2);
            skillIcon_2.Play("skillIcon_ready", 0, 0f);
            skillIcon_2.speed = 1;
        }
    }

    /// <summary>
    /// Called on each move input: if a hit landed within fastSlowDelay, the move came too late. The
    /// message and flag are set only for hero 0 in classic mode, and the window is closed in every
    /// case.
    /// </summary>
    private void checkIfSlow()
    {
        if (hitTimer > 0)
        {
            if (playerId == 0 && mode == MODE.classic)
            {
                SimpleFloatingTextManager.instance.showSimpleFloatingText(LanguageManager.instance.getText(LanguageManager.TEXTKEY.battle_evade_slow), -420, transform.position.y + 40, 3);
                isSlow = true;

                // A hero already dead gets a tip chosen by whether the monster is in a special
                // attack.
                if (state == STATE.dead)
                {
                    if (monster.state == Monster.STATE.specialAttack_down ||
                        monster.state == Monster.STATE.specialAttack_up ||
                        monster.state == Monster.STATE.specialAttack_front)
                    {
                        deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_evadeComboByRhythm);
                    }
                    else
                    {
                        deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_evadeOnTiming);
                    }
                }
            }
        }

        hitTimer = 0;
    }

    /// <summary>
    /// Rebuilds the one-frame flags. Directions are exclusive, checked back, then up, then down;
    /// counter and attack are exclusive, with counter checked first. Axis inputs count on every
    /// frame they are held past 0.1, while key presses count once.
    /// </summary>
    private void checkInput()
    {
        clearInput();

        if (Input.GetAxis("360_LS_X") < -0.1f ||
            Input.GetAxis("360_DPAD_X") < -0.1f ||
            Input.GetKeyDown(KeyCode.LeftArrow) ||
            IM.getAxis(IM.BTN.back))
        {
            isPressed_back = true;

            checkIfSlow();
        }
        else if (Input.GetAxis("360_LS_Y") < -0.1f ||
            Input.GetAxis("360_DPAD_Y") > 0.1f ||
            Input.GetKeyDown(KeyCode.UpArrow) ||
            IM.getAxis(IM.BTN.up))
        {
            isPressed_up = true;

            checkIfSlow();
        }
        else if (Input.GetAxis("360_LS_Y") > 0.1f ||
            Input.GetAxis("360_DPAD_Y") < -0.1f ||
            Input.GetKeyDown(KeyCode.DownArrow) ||
            IM.getAxis(IM.BTN.down))
        {
            isPressed_down = true;

            checkIfSlow();
        }

        if (Input.GetAxis("360_LT_RT") < -0.1f ||
            Input.GetAxis("360_LT_RT") > 0.1f ||
            Input.GetButtonDown("360_LB") ||
            Input.GetButtonDown("360_RB") ||
            Input.GetKeyDown(KeyCode.Q) ||
            Input.GetKeyDown(KeyCode.E) ||
            IM.checkSwipe())
        {
            isPressed_counter = true;
        }
        else if(
            Input.GetButtonDown("360_A") ||
            Input.GetKeyDown(KeyCode.D) ||
            IM.getButtonDown(IM.BTN.attack))
        {
            isPressed_attack = true;
        }

        if (Input.GetButtonDown("360_X") ||
            Input.GetKeyDown(KeyCode.A) ||
            IM.getButtonDown(IM.BTN.skill_1))
        {
            isPressed_skill_1 = true;
        }

        if (Input.GetButtonDown("360_Y") ||
            Input.GetKeyDown(KeyCode.W) ||
            IM.getButtonDown(IM.BTN.skill_2))
        {
            isPressed_skill_2 = true;
        }

        if (Input.GetButtonDown("360_B") ||
            Input.GetKeyDown(KeyCode.Q))
        {
            isPressed_tag = true;
        }
    }

    private void clearInput()
    {
        isPressed_back = false;
        isPressed_up = false;
        isPressed_down = false;
        isPressed_attack = false;
        isPressed_counter = false;
        isPressed_skill_1 = false;
        isPressed_skill_2 = false;
        isPressed_tag = false;
    }

    /// <summary>
    /// Evade clip for the move just made; any other state gives an empty name.
    /// </summary>
    private string getEvadeString(STATE _state)
    {
        string newstr = string.Empty;

        switch (_state)
        {
            case STATE.up:
                newstr = "player_evaded_up";
                break;
            case STATE.down:
                newstr = "player_evaded_down";
                break;
            case STATE.back:
                newstr = "player_evaded_back";
                break;
        }

        return newstr;
    }

    /// <summary>
    /// Hero 0 always gets a tip about how this death happened, other heroes half the time; the
    /// checks run in priority order and the first match wins. Otherwise a random tip is drawn from
    /// the key range watchAds to diaForBounty, with two of those keys moved on by one.
    /// </summary>
    private void checkDeathHint(STATE _lastState)
    {
        int prob = (playerId == 0) ? 100 : 50;
        if (UnityEngine.Random.Range(0, 100) < prob)
        {
            bool isSpecialAttack = monster.state == Monster.STATE.specialAttack_down ||
                monster.state == Monster.STATE.specialAttack_up ||
                monster.state == Monster.STATE.specialAttack_front;

            if (hitCount == 0)
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_attack);
            }
            else if (_lastState == STATE.attack || _lastState == STATE.hit)
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_dontContinueToAttack);
            }
            else if ((isFast || isSlow) && isSpecialAttack)
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_evadeComboByRhythm);
            }
            else if (isSpecialAttack)
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_evadeComboBySequence);
            }
            else if (monster.level >= 5 && skillUsageCount == 0 && (skill_1 == SKILL.heal || skill_1 == SKILL.healingAura || skill_2 == SKILL.heal || skill_2 == SKILL.healingAura))
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_useSkillToRecover);
            }
            else if (lastHitType == 3)
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_carefulTurningBackMonster);
            }
            else if (lastHitType == 1)
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_carefulDiagonalMonster);
            }
            else if (lastHitType == 2)
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_carefulFrontsideMonster);
            }
            else if (skillUsageCount == 0)
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_UseSkillFrequently);
            }
            else if (isFast || isSlow)
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_evadeOnTiming);
            }
            else
            {
                deathTip = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_tip_evadeByDirection);
            }
        }
        else
        {
            int textkeyMin = (int)LanguageManager.TEXTKEY.resultScene_tip_watchAds;
            int textkeyMax = (int)LanguageManager.TEXTKEY.resultScene_tip_diaForBounty;

            // The int overload of Random.Range excludes its maximum, hence the + 1.
            int textkey = UnityEngine.Random.Range(textkeyMin, textkeyMax + 1);

            if (textkey == (int)LanguageManager.TEXTKEY.resultScene_tip_watchAds || textkey == (int)LanguageManager.TEXTKEY.resultScene_tip_diaForBounty - 1)
            {
                textkey += 1;
            }

            deathTip = LanguageManager.instance.getText((LanguageManager.TEXTKEY)textkey);
        }
    }

    /// <summary>
    /// Runs the entry effects of the new state and stores it last, so the calls inside
    /// (getEvadeString, checkDeathHint) still see the previous state. Example: up followed by
    /// evaded plays "player_evaded_up".
    /// </summary>
    public void setState(STATE _state)
    {
        switch (_state)
        {
            case STATE.idle:
                setAnimation("player_idle", 0.5f);
                break;
            case STATE.back:
                setAnimation("player_back", 0.75f);
                SM.playSFX(SoundManager.SFX.move);
                break;
            case STATE.up:
                setAnimation("player_up", 0.75f);
                SM.playSFX(SoundManager.SFX.move);
                break;
            case STATE.down:
                setAnimation("player_down", 0.75f);
                SM.playSFX(SoundManager.SFX.move);
                break;
            case STATE.evaded:
                setAnimation(getEvadeString(state), 1f);
                break;
            case STATE.evadedSpecial:
                setAnimation(getEvadeString(state), 0.25f, false, 4f);
                break;
            case STATE.chance:
                setAnimation(getEvadeString(state), 1.5f, false, 0.67f);
                FM.showFloatingText("Chance!", -420, transform.position.y + 40, 1);

                GM.showFxChance();

                PM.showPlayerFX(ParticleManager.PLAYER_FX.evaded);
                SM.playSFX(SoundManager.SFX.chance);
                GM.checkTutorial(GameManager.TUTORIAL.counter, 0f);
                break;
            case STATE.attack:
                setAnimation("player_attack", 0.2f, true);
                SM.playSFX(SoundManager.SFX.attack);
                isFirstCounter = false;
                hitCount++;
                break;
            case STATE.hit:
                giveDamage(ATTACK_TYPE.attack);
                // The hit states pause 0.5 s after an attack and 0.25 s after counters before
                // returning to idle.
                stateTimer = 0.5f;
                break;
            case STATE.firstCounter:
                setAnimation("player_firstCounter", 0.15f, true);

                PM.stopPlayerFX(ParticleManager.PLAYER_FX.evaded);
                SM.playSFX(SoundManager.SFX.counter);
                isFirstCounter = true;
                checkCounterCount();
                hitCount++;
                break;
            case STATE.firstCounterHit:
                giveDamage(ATTACK_TYPE.fisrtCounter);
                stateTimer = 0.25f;
                break;
            case STATE.counter:
                setAnimation("player_counter", 0.15f, true);

                SM.playSFX(SoundManager.SFX.attack);
                hitCount++;
                break;
            case STATE.counterHit:
                giveDamage(ATTACK_TYPE.counter);
                stateTimer = 0.25f;
                break;
            case STATE.dead:
                SM.playSFX(SoundManager.SFX.dead);
                sprite.Play("chr_hide", 0, 0f);
                PM.stopParticle(ParticleManager.PARTICLE.healingAura);
                PM.stopPlayerFxAll();
                // One second of death before ToNextState ends the run or tags.
                stateTimer = 1f;
                checkDeathHint(state);
                break;
        }

        state = _state;
    }

    /// <summary>
    /// Lifetime counter total, capped at 999,999,999; once it reaches GM.achievementRequirement,
    /// NpManager.reportAchievement is called.
    /// </summary>
    private void checkCounterCount()
    {
        totalSumOfCounter++;
        totalSumOfCounter = Mathf.Min(totalSumOfCounter, 999999999);

        if (totalSumOfCounter >= GM.achievementRequirement)
        {
            NpManager.instance.reportAchievement(NpManager.ACHIEVEMENT.TimeControler, false);
        }
    }

    /// <summary>
    /// Rolls physical damage within 75-125% and magic within 50-150% of the current values, applies
    /// the sword artifact for the monster type, doubles both on a critical roll or a first counter,
    /// and applies buff 1. Example: damage 100 against a normal monster with ApostleSword level 2
    /// gives 90 to 150, or 180 to 300 on a critical.
    /// </summary>
    private void giveDamage(ATTACK_TYPE _attackType)
    {
        float resultDamage = UnityEngine.Random.Range(damage * 0.75f, damage * 1.25f);
        float resultMagicDamage = UnityEngine.Random.Range(magicDamage * 0.5f, magicDamage * 1.5f);

        bool isCounter = (_attackType != ATTACK_TYPE.attack);
        bool isCritical = isFirstCounter;

        bool isForced = false;

        float resultCriRate = criRate;

        if (monster.isBoss)
        {
            resultDamage *= (1f + getArtifactLevel(ARTIFACT.WizardSword) * 0.1f);
            resultCriRate += getArtifactLevel(ARTIFACT.WizardGuntlet) * 2.5f;
        }
        else
        {
            resultDamage *= (1f + getArtifactLevel(ARTIFACT.ApostleSword) * 0.1f);
            resultCriRate += getArtifactLevel(ARTIFACT.ApostleGuntlet) * 2.5f;
        }

        // This int overload returns 0 to 98, so the chance is resultCriRate out of 99, and a rate
        // of 99 or more always hits.
        if (UnityEngine.Random.Range(0, 99) < resultCriRate ||
            isFirstCounter)
        {
            resultDamage *= 2;
            resultMagicDamage *= 2;
            isCritical = true;
        }

        if (buff == 1)
        {
            resultDamage *= 1.2f;
            resultMagicDamage *= 1.2f;
        }

        monster.getHit(resultDamage,
            resultMagicDamage,
            isCounter,
            isCritical,
            isForced,
            SKILL.attack,
            false);

        isFirstCounter = false;
        // Ends the following state after 0.5 s for attacks and 0.25 s for counters, matching
        // setState.
        stateTimer = (_attackType == ATTACK_TYPE.attack) ? 0.5f : 0.25f;
    }

    /// <summary>
    /// Order of steps: reflection and trickery strike back, then the horn artifacts; unless forced,
    /// blocking and the boots miss chance can cancel the hit; otherwise protection, armor artifacts
    /// and armor reduce it, buff 2 and GiantHeart lower what is shown and taken, and hp is clamped
    /// at 0. A dead hero takes nothing.
    /// </summary>
    public void getHit(float _damage, bool _isForced = false, bool _isByReflection = false)
    {
        if (state == STATE.dead)
        {
            return;
        }

        float textPosX = transform.position.x - 20;
        float textPosY = transform.position.y + 40;

        // Reflection returns the damage, plus 25% of it as magic, both raised 10% per RingOfBlade
        // level; the hero still takes the hit.
        if (reflectionTimer > 0)
        {
            monster.getHit(_damage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), _damage * 0.25f * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), false, false, true, SKILL.none, false);

            if(isTrickery)
            {
                damageDeal(5 * damage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), magicDamage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), true, SKILL.lightning, true);
                PM.showMonsterFX(ParticleManager.MONSTER_FX.lightning);
                SM.playSFX(SoundManager.SFX.skill_1);
                isTrickery = false;
            }
        }

        // Against bosses, ChimaeraHorn cuts damage 5% per level and DragonHorn returns 5% per
        // level; against other monsters, ChimaeraHorn returns 5% per level.
        if (monster.isBoss)
        {
            _damage *= (1f - getArtifactLevel(ARTIFACT.ChimaeraHorn) * 0.05f);

            if (getArtifactLevel(ARTIFACT.DragonHorn) > 0)
            {
                monster.getHit(_damage * getArtifactLevel(ARTIFACT.DragonHorn) * 0.05f, _damage * getArtifactLevel(ARTIFACT.DragonHorn) * 0.05f * 0.25f, false, false, true, SKILL.none, false);
            }
        }
        else
        {
            if (getArtifactLevel(ARTIFACT.ChimaeraHorn) > 0)
            {
                monster.getHit(_damage * getArtifactLevel(ARTIFACT.ChimaeraHorn) * 0.05f, _damage * getArtifactLevel(ARTIFACT.ChimaeraHorn) * 0.05f * 0.25f, false, false, true, SKILL.none, false);
            }
        }

        if (!_isForced)
        {
            // A block cancels this one hit and ends blocking and reflection.
            if (blockTimer > 0)
            {
                monster.getMissed();
                blockTimer = 0;
                reflectionTimer = 0;
                FM.showFloatingText(LanguageManager.instance.getText(LanguageManager.TEXTKEY.fx_blocked, LanguageManager.LANGUAGE.English), textPosX, textPosY, 2);
                SM.playSFX(SoundManager.SFX.evaded);
                PM.stopPlayerFX(ParticleManager.PLAYER_FX.blocking);
                PM.stopPlayerFX(ParticleManager.PLAYER_FX.shield);
                PM.stopPlayerFX(ParticleManager.PLAYER_FX.reflection);
                return;
            }

            float bootsLv;
            if (monster.isBoss)
            {
                bootsLv = getArtifactLevel(ARTIFACT.WizardBoots) * 5;
            }
            else
            {
                bootsLv = getArtifactLevel(ARTIFACT.ApostleBoots) * 5;
            }

            // Miss chance of 5 per boots level out of 99.
            if (UnityEngine.Random.Range(0, 99) < bootsLv)
            {
                FM.showFloatingText("Miss", textPosX, textPosY, 2);
                SM.playSFX(SoundManager.SFX.evaded);
                return;
            }
        }

        if (protectionTimer > 0)
        {
            _damage *= 0.5f;
        }

        if (monster.isBoss)
        {
            _damage *= (1f - getArtifactLevel(ARTIFACT.WizardArmor) * 0.05f);
        }
        else
        {
            _damage *= (1f - getArtifactLevel(ARTIFACT.ApostleArmor) * 0.05f);
        }

        // Armor subtracts a flat amount, but at least 10% of the damage gets through, plus 1, then
        // the result is rounded. Example: 100 incoming under protection is 50; with armor 60 it
        // becomes max(-10, 5) + 1 = 6, and with armor 0 it becomes 51.
        _damage = Mathf.Max(_damage - armor, _damage * 0.1f) + 1;

        _damage = Mathf.Round(_damage);

        float shownDamage = _damage;

        // buff 2 divides the damage by 1.2, then GiantHeart divides by 1 + 0.1 per level. Example:
        // 60 with buff 2 shows 50, and GiantHeart level 2 makes the taken amount 50 / 1.2, about
        // 41.7.
        if (buff == 2)
        {
            shownDamage /= 1.2f;
        }

        float takenDamage = shownDamage;

        takenDamage /= (1f + getArtifactLevel(ARTIFACT.GiantHeart) * 0.1f);

        hp -= takenDamage;
        hp = Mathf.Max(hp, 0);


        updateHpBar();

        // A hit inside the window after a move means the move came too early; flagged only for
        // hero 0 in classic.
        if (evadeTimer > 0)
        {
            if(playerId == 0 && mode == MODE.classic)
            {
                SimpleFloatingTextManager.instance.showSimpleFloatingText(LanguageManager.instance.getText(LanguageManager.TEXTKEY.battle_evade_fast), -420, transform.position.y + 40, 3);
                isFast = true;
            }
        }

        // Closes the early window and opens the late one.
        evadeTimer = 0;
        hitTimer = fastSlowDelay;

        ParticleManager.PARTICLE particle = (hp > 0) ? ParticleManager.PARTICLE.hit : ParticleManager.PARTICLE.die;
        PM.emit(textPosX, textPosY, particle);

        GM.cameraShake((hp > 0) ? GameManager.SHAKE.weak : GameManager.SHAKE.death);

        SM.playSFX(SoundManager.SFX.critical);
        sprite.Play("chr_blink", 0, 0f);

        FM.showFloatingText(GM.numString(shownDamage), textPosX, textPosY, 2);

        SoundManager.instance.vibrate();

        if(hp > 0)
        {
            GM.checkTutorial(GameManager.TUTORIAL.skill, 1f);
        }
    }

    /// <summary>
    /// Adds to the battle's bounty and gold. Non-bonus amounts also add to the lifetime total,
    /// capped at 9,999,999,999,999, which is passed to NpManager.reportLeaderboard in units of
    /// 10,000 so it fits an int. saveEtc writes the values but doesn't call PlayerPrefs.Save.
    /// </summary>
    public void getBounty(float _bounty, bool _isBonus = false)
    {
        GM.bounty += _bounty;
        GM.gold += _bounty;

        if (!_isBonus)
        {
            totalSumOfBountyGet += (long)_bounty;

            if (totalSumOfBountyGet > 9999999999999)
            {
                totalSumOfBountyGet = 9999999999999;
            }

            NpManager.instance.reportLeaderboard((int)(totalSumOfBountyGet / 10000));
        }

        saveEtc();
        monster.updateTxtBounty();
    }

    /// <summary>
    /// Level of the first entry matching the artifact among the first artifactSlot entries, or 0;
    /// loading merges duplicates into the first entry.
    /// </summary>
    public int getArtifactLevel(ARTIFACT _artifact)
    {
        for (int i = 0; i < artifactSlot; i++)
        {
            if (artifacts[i] == _artifact)
            {
                return artifactLevels[i];
            }
        }

        return 0;
    }

    /// <summary>
    /// Applies the skill's effect and its visuals and sound, shows its name and counts the use.
    /// RingOfHoly adds 10% per level to heals and RingOfBlade 10% per level to skill damage. The
    /// caller handles the cooldown.
    /// </summary>
    private void useSkill(SKILL _skillId)
    {
        // Only trickery turns this back on, so any other skill cancels a pending trickery strike.
        isTrickery = false;

        switch (_skillId)
        {
            case SKILL.heal:
                // Heals 30% of hpMax; with RingOfHoly at level 2, 36%.
                hpRecover(hpMax * 0.3f * (1 + getArtifactLevel(ARTIFACT.RingOfHoly) * 0.1f));
                monster.stopGivingPoison();
                PM.emit_attatched(ParticleManager.PARTICLE.heal);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.healingAura:
                // healingAura runs in a coroutine; casting again starts a second one alongside the
                // first.
                StartCoroutine(skill_healingAura());
                monster.stopGivingPoison();
                PM.emit_attatched(ParticleManager.PARTICLE.healingAura);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.powerShot:
                damageDeal(5 * damage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), magicDamage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), true, SKILL.lightning);
                PM.showMonsterFX(ParticleManager.MONSTER_FX.powerShot);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.lightning:
                damageDeal(5 * damage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), magicDamage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), true, SKILL.lightning);
                PM.showMonsterFX(ParticleManager.MONSTER_FX.lightning);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.bleeding:
                StartCoroutine(skill_bleeding());
                PM.emit_attatched(ParticleManager.PARTICLE.bleeding);
                monster.stopHealingAura();
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.poison:
                // Poison uses the same damage-over-time routine as bleeding.
                StartCoroutine(skill_bleeding());
                PM.emit_attatched(ParticleManager.PARTICLE.poison);
                monster.stopHealingAura();
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.reflection:
                // Three seconds of reflection plus block: the first non-forced hit in that time
                // misses, but is still reflected first.
                reflectionTimer = 3;
                blockTimer = 3;
                PM.showPlayerFX(ParticleManager.PLAYER_FX.reflection);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.stun:
                monster.getStun(3);
                PM.showMonsterFX(ParticleManager.MONSTER_FX.stun);
                // This skill also frees the hero from a hold.
                vineTimer = -1;
                fx_stun.SetActive(false);
                PM.stopPlayerFX(ParticleManager.PLAYER_FX.chains);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.blocking:
                blockTimer = 3;
                PM.showPlayerFX(ParticleManager.PLAYER_FX.blocking);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.protection:
                protectionTimer = 15;
                PM.showPlayerFX(ParticleManager.PLAYER_FX.protection);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.vines:
                monster.getVined(9);
                PM.showMonsterFX(ParticleManager.MONSTER_FX.chains);
                vineTimer = -1;
                fx_stun.SetActive(false);
                PM.stopPlayerFX(ParticleManager.PLAYER_FX.chains);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.holyAura:
                StartCoroutine(skill_healingAura());
                protectionTimer = 15;
                monster.stopGivingPoison();
                PM.emit_attatched(ParticleManager.PARTICLE.healingAura);
                PM.showPlayerFX(ParticleManager.PLAYER_FX.protection);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.shield:
                blockTimer = 3;
                protectionTimer = 15;
                PM.showPlayerFX(ParticleManager.PLAYER_FX.shield);
                PM.showPlayerFX(ParticleManager.PLAYER_FX.protection);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.judgement:
                hpRecover(hpMax * 0.3f * (1 + getArtifactLevel(ARTIFACT.RingOfHoly) * 0.1f));
                damageDeal(5 * damage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), magicDamage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), true, SKILL.lightning);
                monster.stopGivingPoison();
                PM.emit_attatched(ParticleManager.PARTICLE.heal);
                PM.showMonsterFX(ParticleManager.MONSTER_FX.lightning);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.transfusion:
                StartCoroutine(skill_bleeding());
                StartCoroutine(skill_healingAura());
                monster.stopGivingPoison();
                monster.stopHealingAura();
                PM.emit_attatched(ParticleManager.PARTICLE.bleeding);
                PM.emit_attatched(ParticleManager.PARTICLE.healingAura);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.curse:
                monster.getVined(9);
                StartCoroutine(skill_bleeding());
                vineTimer = -1;
                fx_stun.SetActive(false);
                monster.stopHealingAura();
                PM.stopPlayerFX(ParticleManager.PLAYER_FX.chains);
                PM.showMonsterFX(ParticleManager.MONSTER_FX.chains);
                PM.emit_attatched(ParticleManager.PARTICLE.poison);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.vengeance:
                damageDeal(5 * damage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), magicDamage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), true, SKILL.lightning);
                StartCoroutine(skill_bleeding());
                monster.stopHealingAura();
                PM.showMonsterFX(ParticleManager.MONSTER_FX.lightning);
                PM.emit_attatched(ParticleManager.PARTICLE.bleeding);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.backStab:
                damageDeal(5 * damage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), magicDamage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), true, SKILL.lightning);
                StartCoroutine(skill_bleeding());
                monster.stopHealingAura();
                PM.showMonsterFX(ParticleManager.MONSTER_FX.powerShot);
                PM.emit_attatched(ParticleManager.PARTICLE.poison);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.song:
                StartCoroutine(skill_healingAura());
                protectionTimer = 15;
                monster.stopGivingPoison();
                PM.emit_attatched(ParticleManager.PARTICLE.healingAura);
                PM.showPlayerFX(ParticleManager.PLAYER_FX.protection);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.trickery:
                isTrickery = true;
                reflectionTimer = 3;
                blockTimer = 3;
                PM.showPlayerFX(ParticleManager.PLAYER_FX.reflection);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.cook:
                hpRecover(hpMax * 0.3f * (1 + getArtifactLevel(ARTIFACT.RingOfHoly) * 0.1f));
                damageDeal(5 * damage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), magicDamage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f), true, SKILL.lightning);
                monster.stopGivingPoison();
                PM.emit_attatched(ParticleManager.PARTICLE.heal);
                PM.showMonsterFX(ParticleManager.MONSTER_FX.powerShot);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
        }

        // The text key is TEXTKEY.skillName_heal plus the skill index, so the skill-name keys must
        // follow SKILL order.
        FM.showFloatingText(LanguageManager.instance.getText(LanguageManager.TEXTKEY.skillName_heal + (int)_skillId, LanguageManager.LANGUAGE.English), 0, -60, 1);

        skillUsageCount++;
    }

    /// <summary>
    /// With an amount, heals only the active hero by it. Without one (negative), heals regen
    /// percent of hpMax, raised 10% per AmuletOfRecovery level, and in team modes also heals each
    /// living bench member by its own regen. Example: hpMax 400 with regen 5 gives 20 hp, or 22
    /// with the amulet at level 1.
    /// </summary>
    public void hpRecover(float _healAmount = -1)
    {
        float healAmount = _healAmount;

        if (_healAmount < 0)
        {
            healAmount = hpMax * regen / 100;

            healAmount *= (1 + getArtifactLevel(ARTIFACT.AmuletOfRecovery) * 0.1f);
        }

        hp += healAmount;
        hp = Mathf.Min(hp, hpMax);
        updateHpBar();

        if (mode != MODE.classic && _healAmount < 0)
        {
            for (int i = 0; i < 2; i++)
            {
                if (battleTeamHp[i] > 0)
                {
                    healAmount = getMaxHp(battleTeam[i]) * getRegen(battleTeam[i]) / 100;
                    healAmount *= (1 + getArtifactLevel(ARTIFACT.AmuletOfRecovery) * 0.1f);

                    battleTeamHp[i] += healAmount;
                    battleTeamHp[i] = Mathf.Min(battleTeamHp[i], getMaxHp(battleTeam[i]));
                }
            }
        }
    }

    /// <summary>
    /// Applies the same random spread as giveDamage and sends the result as a counter and forced
    /// hit, with no critical roll or buff.
    /// </summary>
    private void damageDeal(float _damage, float _magicDamage, bool _isCritical, SKILL _skill = SKILL.none, bool _isByReflection = false)
    {
        float resultDamage = UnityEngine.Random.Range(_damage * 0.75f, _damage * 1.25f);
        float resultMagicDamage = UnityEngine.Random.Range(_magicDamage * 0.5f, _magicDamage * 1.5f);

        monster.getHit(resultDamage, resultMagicDamage, true, _isCritical, true, _skill, _isByReflection);
    }

    /// <summary>
    /// Fifteen ticks one second apart, each healing 5% of hpMax (75% in total), raised by
    /// RingOfHoly.
    /// </summary>
    private IEnumerator skill_healingAura()
    {
        for (int i = 0; i < 15; i++)
        {
            hpRecover(hpMax * 0.05f * (1 + getArtifactLevel(ARTIFACT.RingOfHoly) * 0.1f));
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Damage is fixed at cast time: half of damage plus full magic damage, raised by RingOfBlade,
    /// dealt 15 times 0.6 s apart or until the monster dies. Example: damage 40 deals about 20 per
    /// tick before the random spread.
    /// </summary>
    private IEnumerator skill_bleeding()
    {
        float d1 = 0.5f * damage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f);
        float d2 = magicDamage * (1f + getArtifactLevel(ARTIFACT.RingOfBlade) * 0.1f);

        for (int i = 0; i < 15; i++)
        {
            if (monster.state == Monster.STATE.dead)
            {
                break;
            }

            damageDeal(d1, d2, false, SKILL.poison);

            yield return new WaitForSeconds(0.6f);
        }
    }

    /// <summary>
    /// Every 2 seconds while the hero lives, deals 10% of damage per claw level (DragonClaw against
    /// bosses, ChimaeraClaw otherwise) as a reflection hit.
    /// </summary>
    private IEnumerator coArtifactClaw()
    {
        while (state != STATE.dead)
        {
            yield return new WaitForSeconds(2);

            if (monster.state != Monster.STATE.dead)
            {
                if (monster.isBoss)
                {
                    if (getArtifactLevel(ARTIFACT.DragonClaw) > 0)
                    {
                        damageDeal(getArtifactLevel(ARTIFACT.DragonClaw) * 0.1f * damage, magicDamage, false, SKILL.none, true);
                    }
                }
                else
                {
                    if (getArtifactLevel(ARTIFACT.ChimaeraClaw) > 0)
                    {
                        damageDeal(getArtifactLevel(ARTIFACT.ChimaeraClaw) * 0.1f * damage, magicDamage, false, SKILL.none, true);
                    }
                }
            }
        }
    }

    //****** state func ******
    private void setAnimation(string _clipName, float _stateTimer, bool _isForced = false, float _timeScale = 1)
    {
        // Forced plays restart the clip from its beginning; otherwise a clip already playing
        // carries on.
        if (_isForced)
        {
            anim.Play(_clipName, 0, 0);
        }
        else
        {
            anim.Play(_clipName);
        }

        // The speed applies to the whole Animator, and each clip starts a new state timer.
        anim.speed = _timeScale;
        stateTimer = _stateTimer;
    }

    private void setSprite(SPRITE _sprite)
    {
        // The column comes from the SPRITE value and the row from playerId: y = 1 - (playerId + 1)
        // * texture scale y. Example: scale 0.1 with hero 2 gives y 0.7.
        spriteOffset.x = spriteOffsets[(int)_sprite];
        spriteOffset.y = 1 - (playerId + 1) * material.mainTextureScale.y;
        material.SetTextureOffset("_MainTex", spriteOffset);
        material_inverted.SetTextureOffset("_MainTex", spriteOffset);
    }

    private void updateHpBar()
    {
        // Width follows hp / hpMax, from 0 to 1.
        hpBarScale.x = hp / hpMax;
        hpBar.localScale = hpBarScale;
    }

    /// <summary>
    /// One fixed row of the hero table, built once in initBaseStats.
    /// </summary>
    public struct BaseStat
    {
        public float base_damage;
        public float base_hp;
        public float base_critical;
        public float base_regen;
        public float upgrade_damage;
        public float upgrade_hp;
        public float upgrade_critical;
        public float upgrade_regen;
        public SKILL skillType_1;
        public SKILL skillType_2;

        public BaseStat(float _base_damage, float _base_hp, float _base_critical, float _base_regen, float _upgrade_damage, float _upgrade_hp, float _upgrade_critical, float _upgrade_regen, SKILL _skill_1, SKILL _skill_2)
        {
            base_damage = _base_damage;
            base_hp = _base_hp;
            base_critical = _base_critical;
            base_regen = _base_regen;

            upgrade_damage = _upgrade_damage;
            upgrade_hp = _upgrade_hp;
            upgrade_critical = _upgrade_critical;
            upgrade_regen = _upgrade_regen;

            skillType_1 = _skill_1;
            skillType_2 = _skill_2;
        }
    }

    /// <summary>
    /// Per-hero saved progress. As a value type it must be edited through the array element
    /// (saveStats[id].field), not through a copy.
    /// </summary>
    public struct SaveStat
    {
        public int lv_damage;
        public int lv_hp;
        public int lv_critical;
        public int lv_regen;

        public float gold;

        public int lastStage;

        /// <summary>
        /// Array reference; loadPlayerStat gives each hero its own array.
        /// </summary>
        public bool[] stageClears;
    }

    public struct Stat
    {
        public float damage;
        public float hp;
        public float critical;
        public float regen;

        public SKILL skillType_1;
        public SKILL skillType_2;

        public float lv_damage;
        public float lv_hp;
        public float lv_critical;
        public float lv_regen;

        public float gold;
    }
}
