/*
 * Holds a flat, XML-serializable snapshot of the saved game, gathered from the Player and
 * GameManager singletons. putIntoData fills the fields and stamps version 200. objectToString
 * turns an object into XML text, and stringToObject reads such text back into a new instance.
 * Values too large for an int, such as the bounty total, honor and medals, are stored as two int
 * halves split at one billion.
 */
using System;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class PlayerStats
{
	/// <summary>
	/// These sizes only apply to a fresh object; arrays read from XML or taken in putIntoData keep
	/// whatever length they bring.
	/// </summary>
	private const int heroCount = 33;
	private const int artifactSlotMax = 16;

	private Player player;
	private GameManager GM;

	public Player.SaveStat[]	saveStats;				//[heroCount]
	public bool[]				isUnlockeds;			//[heroCount]
	public Player.ARTIFACT[]	artifacts;				//[artifactSlotMax]
	public int[]				artifactLevels;			//[artifactSlotMax]
	public bool[]				tutorialPlayeds;		//[5]
	public bool					isServiced_106;
	public bool					isServiced_108_hero;
	public bool					isServiced_108_slot;
	public int					dia;
	public int					heart;
	public int					unlockedSlotByDia;
	public bool					isPurchasedUnlimitedHearts;
	public bool					isBgmOn;
	public bool					isSfxOn;
	public bool					isVibrationOn;
	public bool					isNotificationOn;
	public int					totalSumOfBountyGet_1;
	public int					totalSumOfBountyGet_2;
	public int					totalSumOfJust;
	public int					totalSumOfCounter;
	public int					totalSumOfOverkill;
	public int					totalSumOfDodgeCombo;
	public bool					isVideoAdFirstWatched;
	public bool					isPassedInduce_1;
	public bool					isPassedInduce_2;
	public bool					isPassedInduce_3;
	public bool					isPassedInduce_4;
	public int[]				dmgMaxes;				//[heroCount]
	public int[]				hpMaxes;				//[heroCount]
	public int[]				colosseumMobLists;		//[heroCount]
	public int					raidMob;
	public int[]				todaysHeroes;			//[3]
	public int					colosseumPlayCount;
	public int					colosseumClearCount;
	public int					raidPlayCount;
	public int					raidClearCount;
	public int[]				summonScrolls;			//[heroCount]
	public int					colosseumResult;
	public double				colosseumClearTime;
	public float				raidPlayTime;
	public bool					isRaidCleared;
	public int					honor_1;
	public int					honor_2;
	public int					medal_1;
	public int					medal_2;
	public int					damageMaxUpScrollCount;
	public int					damageLevelUpScrollCount;
	public int					healthMaxUpScrollCount;
	public int					healthLevelUpScrollCount;
	public bool[]				isGameTipPassed;		//[7]
	/// <summary>
	/// A value of -1 means putIntoData has not filled this object; objectToString also sets it back
	/// to -1 after writing.
	/// </summary>
	public int					version					= -1;
	public bool					isColosseumOpened;
	public bool					isRaidOpened;

	/// <summary>
	/// XmlSerializer builds objects through this parameterless constructor, so members absent from
	/// the XML keep the defaults and array sizes set here.
	/// </summary>
	public PlayerStats()
	{
		saveStats = new Player.SaveStat[heroCount];
		for( int i=0; i<heroCount; i++ )
		{
			// Each hero gets 20 stage-clear flags.
			saveStats[i].stageClears = new bool[20];
		}
		isUnlockeds = new bool[heroCount];
		artifacts = new Player.ARTIFACT[artifactSlotMax];
		artifactLevels = new int[artifactSlotMax];
		tutorialPlayeds = new bool[5];
		dmgMaxes = new int[heroCount];
		hpMaxes = new int[heroCount];
		colosseumMobLists = new int[heroCount];
		todaysHeroes = new int[3];
		summonScrolls = new int[heroCount];
		isGameTipPassed = new bool[7];
	}

	const string _string_xmlLink	= "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"";
	const string _string_blank		= "";
	public void putIntoData()
	{
		player				= Player.instance;
		GM					= GameManager.instance;
		version				= 200;
		saveStats			= player.saveStats;
		isUnlockeds			= player.IsUnlockeds;
		artifacts			= player.artifacts;
		artifactLevels		= player.artifactLevels;
		tutorialPlayeds		= player.tutorialPlayeds;
		// These flags are written as true on every save, whatever their earlier value.
		isServiced_106		= true;
		isServiced_108_hero	= true;
		isServiced_108_slot	= true;
		dia					= player.dia;
		heart				= player.heart;
		unlockedSlotByDia	= player.unlockedSlotByDia;
		isPurchasedUnlimitedHearts = player.isPurchasedUnlimitedHearts;
		isBgmOn				= player.isBgmOn;
		isSfxOn				= player.isSfxOn;
		isVibrationOn		= player.isVibrationOn;
		isNotificationOn	= player.isNotificationOn;
		// Split at one billion: 12,345,678,901 becomes _1 = 12 and _2 = 345,678,901, and is
		// rebuilt as _1 * 1000000000 + _2.
		totalSumOfBountyGet_1 = (int)(player.totalSumOfBountyGet/1000000000); 
		totalSumOfBountyGet_2 = (int)(player.totalSumOfBountyGet%1000000000);
		totalSumOfJust		= player.totalSumOfJust;
		totalSumOfCounter	= player.totalSumOfCounter;
		totalSumOfOverkill	= player.totalSumOfOverkill;
		totalSumOfDodgeCombo= player.totalSumOfDodgeCombo;
		isVideoAdFirstWatched= player.isVideoAdFirstWatched;
		isPassedInduce_1	= player.isPassedInduce_1;
		isPassedInduce_2	= player.isPassedInduce_2;
		isPassedInduce_3	= player.isPassedInduce_3;
		isPassedInduce_4	= player.isPassedInduce_4;
		dmgMaxes			= player.dmgMaxes;
		hpMaxes				= player.hpMaxes;
		colosseumMobLists	= GM.colosseumMobLists;
		raidMob				= GM.raidMob;
		todaysHeroes		= GM.todaysHeroes;
		colosseumPlayCount	= GM.colosseumPlayCount;
		colosseumClearCount	= GM.colosseumClearCount;
		raidPlayCount		= GM.raidPlayCount;
		raidClearCount		= GM.raidClearCount;
		summonScrolls		= GM.summonScrolls;
		colosseumResult		= GM.colosseumResult;
		colosseumClearTime	= GM.colosseumClearTime; 
		raidPlayTime		= GM.raidPlayTime;
		isRaidCleared		= GM.isRaidCleared;
		// Same one-billion split as the bounty total.
		honor_1				= (int)(GM.honor/1000000000);
		honor_2				= (int)(GM.honor%1000000000);
		medal_1				= (int)(GM.medal/1000000000);
		medal_2				= (int)(GM.medal%1000000000);
		damageMaxUpScrollCount = GM.damageMaxUpScrollCount;
		damageLevelUpScrollCount= GM.damageLevelUpScrollCount;
		healthMaxUpScrollCount	= GM.healthMaxUpScrollCount;
		healthLevelUpScrollCount= GM.healthLevelUpScrollCount;
		isGameTipPassed		= GM.isGameTipPassed;
        isColosseumOpened   = GM.isColosseumOpened;
        isRaidOpened        = GM.isRaidOpened;
	}

	public PlayerStats stringToObject(string _xmlString)
	{
		// Returns a new object and leaves this instance unchanged.
		XmlSerializer _serializer = new XmlSerializer(typeof(PlayerStats));
		XmlReaderSettings _settings = new XmlReaderSettings();
		// Without a resolver, the reader does not fetch external DTDs or entities that the text
		// refers to.
		_settings.XmlResolver = null;
		using( XmlReader _reader = XmlReader.Create( new StringReader(_xmlString), _settings ) )
		{
			return (PlayerStats)_serializer.Deserialize( _reader );
		}
	}

	public string objectToString(object _class)
	{
		// The serializer is fixed to PlayerStats, so _class should be a PlayerStats; other types
		// make Serialize throw.
		var serializer = new XmlSerializer(typeof(PlayerStats));
		using( var writer = new StringWriter())
		{
			serializer.Serialize(writer, _class);
			// version is reset on this instance, not on _class, after the XML is written; when
			// _class is this object, the written text still holds the earlier value.
			version = -1;
			// The namespace declarations that the serializer adds to the root element are removed
			// from the result.
			return writer.ToString().Replace(_string_xmlLink,_string_blank);
		}
	}
}
