/*
 * Runs the team-selection screen for the colosseum and raid modes. Hero buttons move between a
 * waiting row and a team row, and a full team of three can start a battle. Each visit goes through
 * init, which rebuilds both rows from the saved team IDs, runs the daily resets, and loads each
 * hero's one-hour rest, stored as timestamps in PlayerPrefs. Startup popups are coroutines chained
 * by flags: isTodaysHeroesChecked, then isTodaysCardsChecked, then isRewardChecked. Update waits
 * on those flags and maps Escape to closing the topmost popup or leaving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using ArabicSupport;

public class TeamEditScene : MonoBehaviour
{
	/// <summary>
	/// Singleton reference assigned in Awake; if more than one instance wakes, the last one
	/// assigned is kept.
	/// </summary>
	public static TeamEditScene instance;
	GameManager GM;
	SoundManager SM;
	Player player;

	public Animator btnSelect;
	[HideInInspector]
	public Animation anim;

	/// <summary>
	/// Parent containers for the two rows. addToTeam and removeFromTeam reparent buttons between
	/// them, and updateListSize lays their children out at 120-unit spacing.
	/// </summary>
	public Transform items_team;
	public Transform items_waiting;
	public Transform cursor_team;
	public Transform cursor_waiting;
	public Text txtTitle;
	public Text txtHeroInfo;
	public Text txtTeamCount;
	/// <summary>
	/// Index into player.teamList and player.waitingList. A value of -1 means unset, so
	/// SetupSelecteds will centre it. Only setup writes -1, so a selection survives between visits
	/// to the screen.
	/// </summary>
	int selected_team;
	int selected_waiting;
	[SerializeField]
	Text resource_dia;
	[SerializeField]
	Text resource_tickect;
	[SerializeField]
	Text resource_honor;

	/// <summary>
	/// Hero ID whose details txtHeroInfo shows. A placeholder index (at or above btnItems.Length -
	/// 2) makes updateHeroInfo return without changing the text.
	/// </summary>
	int cursoredPlayerId = 0;
	public GameObject btnItemPrefab;
	/// <summary>
	/// One button per served hero, followed by two placeholder buttons. A hero button's position in
	/// this array is also its hero ID and its row in the thumbnail sheet.
	/// </summary>
	ListItem_Raid[] btnItems;
	Rect thumnailOffset;
	Vector3 tempVector3;
	
	/// <summary>
	/// Shared tint whose alpha is rewritten before each use: 1 for an available hero, 0.33 for a
	/// locked or resting one.
	/// </summary>
	Color thumnailColor = new Color(1, 1, 1, 1);

	[SerializeField]
	RawImage[] imgTodaysHeroes;
	[SerializeField]
	GameObject popupTodaysHeroes;

	/// <summary>
	/// Countdown labels, one per hero button, indexed by hero ID; the placeholders have none.
	/// </summary>
	Text[] cooltimeText;
	/// <summary>
	/// Set to 3 by initTeamMax. onSelect and showPayForCooltimePopup read exactly teamList[1] to
	/// teamList[3], which depends on this value.
	/// </summary>
	int teamMax;
	int colosseumPlayLimit = 30;
	int raidPlayLimit = 30;
	GameManager.STATE state;
	bool isTodaysHeroesChecked;
	bool isTodaysCardsChecked;
	bool isRewardChecked;
	/// <summary>
	/// Set by onSelect when a battle starts; it ends the once-per-second cooldown refresh
	/// coroutines.
	/// </summary>
	bool isHeroesInBattle = false;
	bool isPackageChecked = false;
	string _log = string.Empty;
	string _log2 = string.Empty;
    
	#region Button
	Vector3 itemsOffset;
	/// <summary>
	/// Of these flags, checkInput sets only isPressed_back, and clearInput resets all of them at
	/// the start of each frame's input check.
	/// </summary>
	bool isPressed_item = false;
	bool isPressed_selcet = false;
	bool isPressed_artifact = false;
	bool isPressed_back = false;
	bool isPressed_selcet_cheat = false;

	float scrollDelayFirst = 0.4f;
	float scrollDelayAfter = 0.125f;
	float scrollTimer;
	int scrollCount;
	int numOfItemShown = 5;
	int cursorPosition = 0;
	#endregion

	#region Price
	[SerializeField]
	GameObject popupCooltime;
	[SerializeField]
	Text txtPopupCooltime_title;
	[SerializeField]
	Text txtPopupCooltime_message;
	[SerializeField]
	Text txtPopupCooltime_dia;
	[SerializeField]
	Text[] txtPopupCooltime_levels;
	[SerializeField]
	Text[] txtPopupCooltime_times;
	[SerializeField]
	RawImage[] imgPopupCooltime_thumnails;
	[SerializeField]
	GameObject[] goPopupCooltime_todaysHeroes;

	/// <summary>
	/// Filled by showPayForCooltimePopup and read by onPayForCooltime: the total dia cost, the
	/// three team hero IDs, and how many of them are still resting.
	/// </summary>
	int payForCooltime_dia;
	int[] payForCooltime_heroes;
	int payForCooltime_count;
	#endregion
	
	#region Colosseum Over
	[SerializeField]
	GameObject popupColosseumResult;
	[SerializeField]
	Text txtPopupColosseumResult_title;
	[SerializeField]
	Text txtPopupColosseumResult_message;
	[SerializeField]
	RawImage imgPopupColosseumResult_reward;
	[SerializeField]
	Text txtPopupColosseumResult_count;

	int honorToRecieve;
	/// <summary>
	/// Summon cards awarded for each colosseum kill count, indexed 0 to 12. For example, 7 kills
	/// give 2 cards and a full 12 give 15. The index comes from GM.colosseumResult, so that value
	/// must stay within 0..12.
	/// </summary>
	int[] colosseumRewardCount = new int[] { 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 15};

	[SerializeField]
	GameObject popupHeroSummoned;
	[SerializeField]
	Text txtPopupHeroSummoned_title;
	[SerializeField]
	Text txtPopupHeroSummoned_name;
	[SerializeField]
	RawImage imgPopupHeroSummoned_hero;

	/// <summary>
	/// An empty ID skips the leaderboard report in coShowHonorRecieved.
	/// </summary>
	[SerializeField]
	string leaderboardID_honor;
	#endregion

	#region Random Box
	[SerializeField]
	GameObject popupRandomBox;
	[SerializeField]
	Text txtPopupRandomBox_title;
	[SerializeField]
	Text txtPopupRandomBox_desc;
	[SerializeField]
	RawImage imgPopupRandomBox_artifact;
	[SerializeField]
	Text txtPopupRandomBox_artifactLevel;

	/// <summary>
	/// True while the slot-purchase popup is waiting for onDiaPaidForSlot or onPayForSlotLater.
	/// While true, Escape closes the dia popup and onSelect refuses to start.
	/// </summary>
	bool isDiaPopupOpened = false;
	bool isDiaPaidForSlot;

	[SerializeField]
	GameObject popupDropArtifact;
	[SerializeField]
	Animator[] btnDropArtifacts;
	[SerializeField]
	Text txtDropArtifact_title;
	[SerializeField]
	Text txtDropArtifact_desc;
	[SerializeField]
	Text txtDropArtifact_btnDrop;
	/// <summary>
	/// Choices offered in the drop popup: one entry per artifact slot plus one for the new pickup.
	/// setup sizes it to Player.artifactSlotMax + 1.
	/// </summary>
	Player.ARTIFACT[] dropItems;
	/// <summary>
	/// UV rect copied from the first drop button's image; setDropItems changes only its x for each
	/// button.
	/// </summary>
	Rect tempRect;
	/// <summary>
	/// Artifact rolled by the random box, kept for the slot and drop flows that follow the popup.
	/// </summary>
	Player.ARTIFACT pickup;
	/// <summary>
	/// Set by onConfirmToDrop; coShowDropPopup polls it every 0.1 s.
	/// </summary>
	bool isDropConfirmed;
	int dropCursor;
	Player.ARTIFACT drop;

	/// <summary>
	/// Computed in coShowRandomBoxPopup before the popup is shown, then applied by
	/// coShowMedalRecieved.
	/// </summary>
	int medalToRecieve;
	[SerializeField]
	string leaderboardID_medal;

	/// <summary>
	/// Values from Newbie to CraftMan are cast to and from hero IDs, so their order must match the
	/// hero indices and the className text keys.
	/// </summary>
	enum COLOSSEUM_REWARD
	{
		Newbie,
		Fighter,
		Warrior,
		Barbarian, 		// 야만용사
		Monk, 			// 승려
		MarshallArtist, // 무  투  가
		Sorcerer, 		// 주  술  사
		Priest,			// 성      직      자
		DarkMage, 		// 흑 마 도 사
		ElementalMaster,// 원 소  마  법  사
		Archmage,		// 대  마  법  사
		Archer, 		// 궁      수
		Hunter, 		// 사      냥      꾼
		Ranger, 		// 레  인  저
		Sniper, 		// 저      격      수
		Assassin, 		// 암      살      자
		Paladin, 		// 성  기  사
		Knight,			// 기      사
		Valkyrie, 		// 발  키  리
		Necromancer, 	// 강  령  술  사
		VoodooShaman,	// 주                   술                   사
		Warchief, 		// 전          쟁          군          주
		Thief,			// 도      적 
		Bard, 			// 예  술  가
		Joker, 			// 해      결      사
		Chef, 			// 요      리      사
		Plumber, 		// 배      관          반
		BitMan, 		// 외      계          인
		CraftMan,		// 장          인
		job_29,
		job_30,
		job_31, 
		job_32,

		/// <summary>
		/// Sentinels placed past the hero range. GetColosseumReward and
		/// GetColosseumRewardByDayOfWeek return them instead of a hero.
		/// </summary>
		None,
		UnlockedToday,
		UnlockedALl,
		Random,
    }
	#endregion

	/// <summary>
	/// Publishes the instance and caches the Animation component before any Start runs.
	/// </summary>
	void Awake ()
	{
		instance = this;
		anim = GetComponent<Animation> ();
	}
	
	/// <summary>
	/// Builds the buttons once and resets the row offsets. The rows are filled only when init runs.
	/// </summary>
	void Start ()
	{
		setup ();
		setupItems ();

		cursoredPlayerId = 0;
		cursorPosition = 0;
		
		items_team.localPosition = itemsOffset;
		items_waiting.localPosition = itemsOffset;
	}

	/// <summary>
	/// Fetches the manager singletons, allocates the cooldown and drop arrays, and hides every
	/// popup. Setting GM.colosseumResult to -1 means checkSummonScroll sees no pending colosseum
	/// reward until some later code stores a result.
	/// </summary>
	void setup ()
	{
		GM = GameManager.instance;
		SM = SoundManager.instance;
		player = Player.instance;

		itemsOffset = new Vector3 (0, 0, 0);
		payForCooltime_heroes = new int[3];
		hideAll ();

		GM.colosseumResult = -1;

		tempRect = btnDropArtifacts[0].transform.FindChild ("Image").GetComponent<RawImage> ().uvRect;
		dropItems = new Player.ARTIFACT[Player.artifactSlotMax + 1];

		// -1 marks both selections as unset, so the first SetupSelecteds centres them.
		selected_team = -1;
		selected_waiting = -1;
	}

	void hideAll ()
	{
		popupTodaysHeroes.SetActive (false);
		popupCooltime.SetActive (false);
		popupColosseumResult.SetActive (false);
		popupHeroSummoned.SetActive (false);
		popupRandomBox.SetActive (false);
		popupDropArtifact.SetActive (false);
	}

	/// <summary>
	/// Replaces player.teamList and player.waitingList with new lists. It then creates HeroServiced
	/// hero buttons plus two placeholders that mark the ends of the team row.
	/// </summary>
	void setupItems ()
	{
		cooltimeText = new Text[player.HeroServiced];

		tempVector3 = new Vector3 (0, 0, 0);
		player.teamList = new List <ListItem_Raid> ();
		player.waitingList = new List <ListItem_Raid> ();

		// The last two slots are placeholders. The one at Length-2 always leads the team list, and
		// the one at Length-1 trails it whenever at least one hero is on the team.
		btnItems = new ListItem_Raid[player.HeroServiced + 2];
		for (int i=0; i<btnItems.Length-2; i++) {
			btnItems [i] = Instantiate (btnItemPrefab).GetComponent <ListItem_Raid> ();
			btnItems [i].name = Str.New ("btnHero_", i.ToString ());
			// Each button's index is its position in btnItems, which the button passes back to
			// onItem.
			btnItems [i].GetComponentInChildren <ListItem_Raid> ().index = i;
			btnItems [i].GetComponentInChildren <ListItem_Raid> ().teamEditScene = this;			
			cooltimeText[i] = btnItems[i].transform.FindChild ("nt_cooltime").GetComponent<Text> ();
		}
		for (int i=btnItems.Length-2; i<btnItems.Length; i++)
		{
			btnItems[i] = Instantiate (btnItemPrefab). GetComponent<ListItem_Raid> ();
			btnItems[i].name = Str.New ("btnNull_", i.ToString ());
			btnItems[i].GetComponentInChildren<ListItem_Raid> ().index = i;
			btnItems[i].GetComponentInChildren <ListItem_Raid> ().teamEditScene = this;			
		}
	}

	/// <summary>
	/// Order matters. initItems empties both lists before loadTeam refills the team. saveTeam then
	/// writes back what was actually loaded, so a rejected saved team is stored as empty. The
	/// counters and title come next, and the cursor follows the list layout. Each mode then runs
	/// its play-count, cooldown and reward checks.
	/// </summary>
	public void init (GameManager.STATE _state)
	{
		// GM is null only before setup has run, so init can be reached before Start.
		if (GM == null)// - for back deep event
			setup ();

		isHeroesInBattle = false;

		initItems ();
		state = _state;
		initTeamMax ();
		loadTeam ();
		saveTeam ();
		updateListSize ();
		updateTeamCount ();
		initTitle ();

		SetupSelecteds();
		checkSelectedIndexes ();
		updateCursor ();

		// Indexes the waiting list, so at least one hero must remain outside the team.
		cursoredPlayerId = player.waitingList [selected_waiting].index;

		checkShuffleEnemyList ();
		checkTodaysHeroes ();
		updateTodaysHeroBadges ();
		checkTodaysCards ();
	
		// The cooldown coroutines refresh the countdown labels once per second until
		// isHeroesInBattle is set.
		if (state == GameManager.STATE.colosseum) {
			checkColosseumPlayCount ();
			checkColosseumCooltime ();
			StartCoroutine (coUpdateColosseumCooltime ());
			checkSummonScroll ();
		} else if (state == GameManager.STATE.raid) {
			checkRaidPlayCount ();
			checkRaidCooltime();
			StartCoroutine (coUpdateRaidCooltime ());
			checkRandomBox ();
		}
		
		updateHeroInfo ();
		for (int i=0; i<player.HeroServiced; i++) {
			updateColor (i);
		}
		updateResource ();

		// Allows Update to offer the starter packages once more during this visit.
		isPackageChecked = false;
	}

	/// <summary>
	/// Centres any unset selection. For example, a waiting list of 25 selects index 12, and a team
	/// list holding only the leading placeholder selects 0.
	/// </summary>
	void SetupSelecteds()
	{
		if (selected_team == -1)
		{
			selected_team = (player.teamList.Count / 2);
		}

		if (selected_waiting == -1)
		{
			selected_waiting = (player.waitingList.Count / 2);
		}
	}

	/// <summary>
	/// Puts every hero button back in the waiting row in hero-ID order and moves both placeholders
	/// to the team row. Only the leading placeholder is added to teamList.
	/// </summary>
	void initItems ()
	{
		player.teamList.Clear ();
		player.waitingList.Clear ();

		for (int i=0; i<btnItems.Length-2; i++) {
			btnItems [i].transform.SetParent (items_waiting);
			btnItems [i].transform.localPosition = tempVector3;

			thumnailOffset = btnItems [i].GetComponentInChildren <RawImage> ().uvRect;
			// The thumbnail sheet is a vertical strip with hero 0 at the top. For example, a
			// height of 0.04 and i = 2 give y = 1 - 3 × 0.04 = 0.88.
			thumnailOffset.y = 1 - (i + 1) * thumnailOffset.height;
			btnItems [i].GetComponentInChildren <RawImage> ().uvRect = thumnailOffset;
			
			int _lv = getHeroLevel (i);
			// Locked heroes show no level label.
			btnItems[i].transform.FindChild ("nt_level").GetComponent<Text> ().text = player.IsUnlockeds [i] ? Str.New ("lv.", _lv.ToString ()) : string.Empty;
			
			player.waitingList.Add (btnItems [i]);
		}
		for (int i=btnItems.Length-2; i<btnItems.Length; i++) {
			btnItems [i].transform.SetParent (items_team);
			btnItems [i].transform.localPosition = tempVector3;
			
			// Placeholders hide their image and show "[ + ]" instead of a level.
			btnItems[i].transform.FindChild ("image").GetComponent<RawImage> ().gameObject.SetActive (false);
			btnItems[i].transform.FindChild ("nt_cooltime").GetComponent<Text> ().text = string.Empty;
			btnItems[i].transform.FindChild ("nt_level").GetComponent<Text> ().text = "[ + ]";
		}

		player.teamList.Add (btnItems [btnItems.Length - 2]);
	}

	void initTeamMax ()
	{
		teamMax = 3;
	}

	/// <summary>
	/// Loading is all or nothing. More than teamMax saved IDs, or any locked ID, leaves the team
	/// empty. Passing _isToAdd appends the heroes in saved order instead of inserting at the
	/// selection, and nothing is saved here.
	/// </summary>
	void loadTeam ()
	{	
		int[] _teamIDs = player.loadTeam (state);
		if (_teamIDs.Length > teamMax)
			return;
		for (int i=0; i<_teamIDs.Length; i++)
		{
			if (!player.IsUnlockeds[_teamIDs[i]])
				return;
		}
		for (int i=0; i<_teamIDs.Length; i++) {
			addToTeam (_teamIDs [i], false, true);
		}
	}

	/// <summary>
	/// Collects hero IDs in team order and skips the placeholders (index ≥ btnItems.Length - 2).
	/// The array size Count - 2 matches the hero count because a non-empty team is always
	/// [placeholder, heroes…, placeholder].
	/// </summary>
	void saveTeam ()
	{
		int _count = Mathf.Max (player.teamList.Count - 2, 0);
		int[] _teamIDs = new int[_count];
		int _k = 0;
		for (int i=0; i<player.teamList.Count; i++) {
			if (player.teamList[i].index < btnItems.Length - 2) {
				_teamIDs[_k] = player.teamList[i].index;
				_k++;
			}
		}
		player.saveTeam (state, _teamIDs);
	}

	void updateListSize ()
	{
		// Row width is 120 per entry, and each child is centred on its slot: x = -width/2 + i ×
		// 120 + 60. For example, 5 entries give a width of 600, with x running from -240 to 240.
		items_team.GetComponent<RectTransform> ().sizeDelta = new Vector2 (player.teamList.Count * 120, 138);
		for (int i=0; i<player.teamList.Count; i++) {
			tempVector3 = player.teamList [i].transform.localPosition;
			tempVector3.x = -items_team.GetComponent<RectTransform> ().sizeDelta.x * 0.5f + i * 120 + 60;
			player.teamList [i].transform.localPosition = tempVector3;
		}
		
		items_waiting.GetComponent<RectTransform> ().sizeDelta = new Vector2 (player.waitingList.Count * 120, 138);
		for (int i=0; i<player.waitingList.Count; i++) {
			tempVector3 = player.waitingList [i].transform.localPosition;
			tempVector3.x = -items_waiting.GetComponent<RectTransform> ().sizeDelta.x * 0.5f + i * 120 + 60;
			player.waitingList [i].transform.localPosition = tempVector3;
		}
	}

	void updateTeamCount ()
	{
		// Subtracting 2 removes the placeholders. The clamp keeps a team holding only the leading
		// placeholder at 0.
		int _count = Mathf.Max (player.teamList.Count - 2, 0);
		txtTeamCount.text = Str.New ("- ", LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_team), " -", " ", _count.ToString (), " / ", teamMax.ToString ());
	}

	public void initTitle ()
	{
		if (state == GameManager.STATE.colosseum)
			txtTitle.text = LanguageManager.instance.getText (LanguageManager.TEXTKEY.titleScene_mode_colosseum);
		else
			txtTitle.text = LanguageManager.instance.getText (LanguageManager.TEXTKEY.titleScene_mode_raid);
	}

	/// <summary>
	/// Clamps both selections into their lists. An empty list yields 0.
	/// </summary>
	void checkSelectedIndexes ()
	{
		selected_team = Mathf.Clamp (selected_team, 0, Mathf.Max (player.teamList.Count - 1, 0));
		selected_waiting = Mathf.Clamp (selected_waiting, 0, Mathf.Max (player.waitingList.Count - 1, 0));
	}

	/// <summary>
	/// Moves the cursor markers onto the selected buttons. It needs updateListSize to have
	/// positioned them first.
	/// </summary>
	void updateCursor ()
	{
		if (player.teamList.Count > 0)
			cursor_team.localPosition = player.teamList [selected_team].transform.localPosition;
		else
			cursor_team.localPosition = Vector3.zero;
		
		if (player.waitingList.Count > 0)
			cursor_waiting.localPosition = player.waitingList [selected_waiting].transform.localPosition;
		else
			cursor_team.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Builds the two-line hero summary. Class and skill names come from text keys offset from
	/// className_newbie by hero ID and from skillName_heal by skill value, so those key ranges must
	/// follow the same order.
	/// </summary>
	void updateHeroInfo ()
	{		
		if (state != GameManager.STATE.colosseum && state != GameManager.STATE.raid)
			return;
		if (cursoredPlayerId >= btnItems.Length - 2)
			return;
		
		GM.getPlayerStat (cursoredPlayerId);

		Str.clear ();
		Str.add (LanguageManager.instance.getText (LanguageManager.TEXTKEY.className_newbie + cursoredPlayerId));
		Str.add (" : ");
		Str.add (LanguageManager.instance.getText (LanguageManager.TEXTKEY.skillName_heal + (int) player.skill_1));
		if (player.baseStats [cursoredPlayerId].skillType_2 != Player.SKILL.none)
			Str.add (", ", LanguageManager.instance.getText (LanguageManager.TEXTKEY.skillName_heal + (int) player.skill_2));
		if (player.IsUnlockeds [cursoredPlayerId]) {
			// Today's heroes get " x 2" appended to their damage figure.
			bool _isTodaysHero = (cursoredPlayerId == GM.todaysHeroes [0] || cursoredPlayerId == GM.todaysHeroes [1] || cursoredPlayerId == GM.todaysHeroes [2]);
			// Crit and regen are truncated to one decimal. For example, 12.37 becomes 123, then
			// 12.3.
			Str.add ("\n", "Dmg : ", GM.numString (player.damage), 
				_isTodaysHero ? " x 2" : string.Empty, 
				"   Hp : ", GM.numString (player.hpMax),
				"   Cri : ", (((int)(player.criRate * 10)) / 10f).ToString (), 
				"   Reg : ", (((int)(player.regen * 10)) / 10f).ToString ());
		} else {
			Str.add ("\n", LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_locked));
			// Locked heroes with ID 16 or above show how many summon cards are still missing. For
			// example, 10 needed and 7 held show 3.
			if (cursoredPlayerId >= 16) {
				int _needed = GM.summonScrollNeeds[cursoredPlayerId] - GM.summonScrolls[cursoredPlayerId];
				Str.add (" - ", string.Format (_needed == 1 ? LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_needSummonCard) : LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_needSummonCard_plurality), _needed));
			}
		}
		txtHeroInfo.text = Str.get ();
	}

	/// <summary>
	/// On a new calendar day, reshuffles both the colosseum lineup and the raid boss. Otherwise it
	/// reshuffles the lineup only after a full 12-kill result, or the boss only when its saved
	/// health is at or below zero. A missing raidBossHealthRemain key reads as 0 and counts as
	/// defeated.
	/// </summary>
	void checkShuffleEnemyList ()
	{
		float _lastRaidBossHealthRemain = PlayerPrefs.GetFloat ("raidBossHealthRemain");
		loadEnemyList ();

		if (getCheckDayPassed ("lastShuffleTime")) {
			shuffleEnemy_hero ();
			shuffleEnemy_boss ();
			saveEnemyList ();
			Monster.instance.clearSavedHp ();
		} else {
			if (GM.colosseumResult == 12) {
				shuffleEnemy_hero ();
				saveEnemyList_hero ();
			} else if (_lastRaidBossHealthRemain <= 0) {
				shuffleEnemy_boss ();
				saveEnemyList_boss ();
				Monster.instance.clearSavedHp ();
			}
		}
	}

	/// <summary>
	/// Sums the four stat levels and subtracts 3, so a hero with every stat at level 1 reads as
	/// lv.1.
	/// </summary>
	int getHeroLevel (int _index)
	{
		return Player.instance.saveStats [_index].lv_damage +
			Player.instance.saveStats [_index].lv_hp +
			Player.instance.saveStats [_index].lv_critical +
			Player.instance.saveStats [_index].lv_regen - 3;
	}

	/// <summary>
	/// A button is fully opaque only when its hero is unlocked and not resting in the current mode.
	/// </summary>
	void updateColor (int _index)
	{
		bool _isInCooltime = state == GameManager.STATE.colosseum ? GM.isInColosseumCootimes [_index] : GM.isInRaidCootimes [_index];
		if (Player.instance.IsUnlockeds[_index] && !_isInCooltime)
			thumnailColor.a = 1f;
		else
			thumnailColor.a = 0.33f;
		btnItems [_index].GetComponentInChildren <RawImage> ().color = thumnailColor;
	}
	
	/// <summary>
	/// Also stamps lastShuffleTime, which getCheckDayPassed compares by date on later visits.
	/// </summary>
	void saveEnemyList ()
	{
		saveEnemyList_hero ();
		saveEnemyList_boss ();
		
		string _todayString = string.Format("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now);
		PlayerPrefs.SetString ("lastShuffleTime", _todayString);
		PlayerPrefs.Save ();
	}

	void saveEnemyList_hero ()
	{
		// Writes 26 entries, the same range the shuffle bands cover (indices 0 to 25).
		for (int i=0; i<26; i++)
			PlayerPrefs.SetInt ("colosseumMobLists_"+i.ToString(), GM.colosseumMobLists[i]);
		PlayerPrefs.Save ();
	}

	void saveEnemyList_boss ()
	{
		PlayerPrefs.SetInt ("raidMob", GM.raidMob);
		PlayerPrefs.Save ();		
	}

	/// <summary>
	/// Trusts the stored lineup only if its first colosseum mob is in [40, 66) and the raid boss is
	/// in [24, 40). Anything else, including missing keys that read as 0, regenerates and saves
	/// both, then returns before loading.
	/// </summary>
	void loadEnemyList ()
	{
		int _firstMob_colosseum = PlayerPrefs.GetInt ("colosseumMobLists_0");
		int _boss_raid = PlayerPrefs.GetInt ("raidMob");

		if (_firstMob_colosseum >= 40 && _firstMob_colosseum < 66 &&
		    _boss_raid >= 24 && _boss_raid < 40)
		{}
		else
		{
			shuffleEnemy_hero ();
			shuffleEnemy_boss ();
			saveEnemyList ();
			return;
		}
		
		for (int i=0; i<26; i++)
			GM.colosseumMobLists [i] = PlayerPrefs.GetInt ("colosseumMobLists_"+i.ToString());
		GM.raidMob = _boss_raid;
	}

	/// <summary>
	/// Starts from a fresh copy of colosseumMobIDs and shuffles four bands separately: 0–9, 10–15,
	/// 16–21 and 22–25. The swaps then mix them, so positions 0–4 come from the first band, 5–7
	/// from the second, 8–9 from the third and 10–11 from the fourth.
	/// </summary>
	void shuffleEnemy_hero ()
	{
		GM.colosseumMobLists = (int[])GM.colosseumMobIDs.Clone ();
		shuffleEnemy (GM.colosseumMobLists, 0, 9);
		shuffleEnemy (GM.colosseumMobLists, 10, 15);
		shuffleEnemy (GM.colosseumMobLists, 16, 21);
		shuffleEnemy (GM.colosseumMobLists, 22, 25);
		swap (GM.colosseumMobLists, 5, 10);
		swap (GM.colosseumMobLists, 6, 11);
		swap (GM.colosseumMobLists, 7, 12);
		swap (GM.colosseumMobLists, 8, 16);
		swap (GM.colosseumMobLists, 9, 17);
		// Runs after the swap at 5↔10, so the first-band mob moved to position 10 goes on to
		// position 22.
		swap (GM.colosseumMobLists, 10, 22);
		swap (GM.colosseumMobLists, 11, 23);
	}

	void shuffleEnemy_boss ()
	{
		// Integer Random.Range excludes its upper bound, so the boss comes from raidMobIDs indices
		// 8 to 23.
		int _r = Random.Range (8, 24);
		GM.raidMob = GM.raidMobIDs [_r];
	}

	/// <summary>
	/// Swaps each position in the inclusive range [_from, _to] with a random position in the same
	/// range. Hence the + 1 on the exclusive upper bound.
	/// </summary>
	void shuffleEnemy (int[] _list, int _from, int _to)
	{
		for (int i=_from; i<=_to; i++) {
			int _r = Random.Range (_from, _to + 1);
			swap (_list, i, _r);
		}
	}

	void swap (int[] _list, int _from, int _to)
	{
		int _temp = _list [_from];
		_list [_from] = _list [_to];
		_list [_to] = _temp;
	}

	/// <summary>
	/// Compares local calendar dates only. For example, a stamp at 23:59 followed by a check at
	/// 00:01 the next day counts as passed. A missing stamp is written as now and also counts as
	/// passed. Otherwise the caller is responsible for restamping.
	/// </summary>
	bool getCheckDayPassed (string _key)
	{
		string _prevDate = PlayerPrefs.GetString (_key);
		if (string.IsNullOrEmpty (_prevDate)) {
			_prevDate = string.Format("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now);
			PlayerPrefs.SetString(_key, _prevDate);
			return true;
		}
		System.DateTime _prevDateSaved = System.DateTime.ParseExact (_prevDate, "MM/dd/yyyy HH:mm:ss", null);
		if (System.DateTime.Now.Date != _prevDateSaved.Date)
			return true;
		return false;
	}

	/// <summary>
	/// Runs only while the game is in one of the two edit modes.
	/// </summary>
	void Update()
	{
		if (GameManager.instance.state != GameManager.STATE.colosseum && GameManager.instance.state != GameManager.STATE.raid)
			return;

		// Both flags are set only once the today's-card popup and any reward sequence have
		// finished, so tips never overlap them.
		if (isTodaysCardsChecked && isRewardChecked)
		{
			if (state == GameManager.STATE.colosseum)
				GameTip.instance.show (GameTip.GAMETIP.editColosseumScene);
			else if (state == GameManager.STATE.raid)
				GameTip.instance.show (GameTip.GAMETIP.editRaidScene);
		}

		if (isTodaysCardsChecked && isRewardChecked)
		{
			// Offers the starter packages at most once per init, and only after the tip for the
			// current mode has been passed.
			if ((state == GameManager.STATE.colosseum && GM.isGameTipPassed [(int)GameTip.GAMETIP.editColosseumScene]) ||
			    (state == GameManager.STATE.raid && GM.isGameTipPassed [(int)GameTip.GAMETIP.editRaidScene]))
				if (!isPackageChecked && StarterPackageManager.instance.checkIfHaveToShow ()) {
					StarterPackageManager.instance.showPackages ();
					isPackageChecked = true;
				}
		}

		// checkInput clears every flag before reading Escape, so isPressed_back is true only in
		// the frame of the key press.
		checkInput ();

		// Escape closes the topmost thing first: the cooldown popup, then the slot dia popup, the
		// shop, and the dia popup. Only on the main focus does it leave the screen.
		if (isPressed_back)
		{
			if (popupCooltime.activeSelf)
			{
				onHidePayForCooltimePopup();
			}
			else if (isDiaPopupOpened)
			{
				GM.hideDiaPayPopup ();
			}
			else if (GM.getFocusedUI () == GameManager.UI_FOCUS.popupShop)
			{
				GM.hideShopPopup ();
			}
			else if (GM.getFocusedUI () == GameManager.UI_FOCUS.popupDiaPay)
			{
				GM.hideDiaPayPopup ();
			}
			else if (GM.getFocusedUI () == GameManager.UI_FOCUS.main)
			{
				onBack ();
			}
		}
	}
	
	/// <summary>
	/// Called by a button with its btnItems index. The button's parent decides which row's
	/// selection moves. Tapping the entry that is already selected plays the cursor sound and
	/// returns before the info and select button are refreshed.
	/// </summary>
	public void onItem (int _index)
	{		
		if (state != GameManager.STATE.colosseum && state != GameManager.STATE.raid)
			return;

		cursoredPlayerId = _index;

		if (btnItems[_index].transform.parent == items_team)
		{
			if (player.teamList[selected_team].index == _index)
			{
				SM.playSFX (SoundManager.SFX.cursor);
				return;
			}
			for (int i=0; i<player.teamList.Count; i++)
			{
				if (player.teamList[i] == btnItems[_index])
				{
					selected_team = i;
					updateCursor();
					break;
				}
			}
			SM.playSFX (SoundManager.SFX.cursor);
		}
		else
		{
			if (player.waitingList[selected_waiting].index == _index)
			{
				SM.playSFX (SoundManager.SFX.cursor);
				return;
			}	
			for (int i=0; i<player.waitingList.Count; i++)
			{
				if (player.waitingList[i] == btnItems[_index])
				{
					selected_waiting = i;
					updateCursor();
					break;
				}
			}
			SM.playSFX (SoundManager.SFX.cursor);
		}
		updateHeroInfo ();
		updateBtnSelect ();
	}

	/// <summary>
	/// Count - 2 is the number of heroes on the team. Adding is refused once it reaches teamMax.
	/// </summary>
	public void onAddToTeam ()
	{
		if ((player.waitingList.Count > 0) && (player.teamList.Count - 2 < teamMax))
		{
			addToTeam (player.waitingList[selected_waiting].index, true);
		}
		else
		{
			SM.playSFX (SoundManager.SFX.error);
		}
	}

	public void onRemoveFromTeam ()
	{
		// Count > 2 means at least one hero is on the team. If the selection sits on a
		// placeholder, removeFromTeam receives an index of btnItems.Length - 2 or higher and only
		// plays a sound.
		if (player.teamList.Count > 2)
		{
			removeFromTeam (player.teamList [selected_team].index, true);
		}
		else
		{
			SM.playSFX (SoundManager.SFX.error);
		}
	}

	/// <summary>
	/// Refuses to leave while any popup holds focus or is open. Otherwise it hides the popups and
	/// switches to the title state after 0.1 s.
	/// </summary>
	public void onBack ()
	{
		if (GM.state != GameManager.STATE.colosseum && GM.state != GameManager.STATE.raid)
			return;

		if (GM.getFocusedUI () != GameManager.UI_FOCUS.main ||
		       popupTodaysHeroes.activeSelf ||
		       popupRandomBox.activeSelf ||
		       popupDropArtifact.activeSelf)
		{
			SM.playSFX (SoundManager.SFX.error);
			return;
		}

		hideAll ();
		GM.setState (GameManager.STATE.title, 0.1f);
		SM.playSFX (SoundManager.SFX.back);
	}

	public void onSelect ()
	{
		if (GM.state != GameManager.STATE.colosseum && GM.state != GameManager.STATE.raid)
			return;
		
		if (popupCooltime.activeSelf)
		{
			SM.playSFX (SoundManager.SFX.error);
			return;
		}
		if (isDiaPopupOpened) {
			SM.playSFX (SoundManager.SFX.error);
			return;
		}
		if (GM.getFocusedUI () != GameManager.UI_FOCUS.main ||
		    popupTodaysHeroes.activeSelf ||
		    popupRandomBox.activeSelf ||
		    popupDropArtifact.activeSelf) {
			SM.playSFX (SoundManager.SFX.error);
			return;
		}

		// With a full team, teamList is [placeholder, hero, hero, hero, placeholder], so indices 1
		// to 3 are the three heroes.
		if (player.teamList.Count - 2 == teamMax)
		{
			if (state == GameManager.STATE.colosseum) {
				if (GM.colosseumPlayCount < colosseumPlayLimit) {
					// A negative remaining time means the hero has rested. Starting stamps a new
					// rest for all three heroes and persists the play count before GM.startBattle
					// runs.
					if (getColosseumCooltime (player.teamList [1].index) < 0
					    && getColosseumCooltime (player.teamList [2].index) < 0
					    && getColosseumCooltime (player.teamList [3].index) < 0) {
						btnSelect.SetTrigger ("Pressed");
						isHeroesInBattle = true;
						setColosseumCooltime (player.teamList [1].index);
						setColosseumCooltime (player.teamList [2].index);
						setColosseumCooltime (player.teamList [3].index);
						setColosseumPlayCount (GM.colosseumPlayCount + 1);
						updateResource ();
						hideAll ();
						GM.startBattle ();
						SM.playSFX (SoundManager.SFX.start);
						return;
					} else
						showPayForCooltimePopup ();
				}
			} else if (state == GameManager.STATE.raid) {
				if (GM.raidPlayCount < raidPlayLimit) {
					if (getRaidCooltime (player.teamList [1].index) < 0
					    && getRaidCooltime (player.teamList [2].index) < 0
					    && getRaidCooltime (player.teamList [3].index) < 0) {
						btnSelect.SetTrigger ("Pressed");
						isHeroesInBattle = true;
						setRaidCooltime (player.teamList [1].index);
						setRaidCooltime (player.teamList [2].index);
						setRaidCooltime (player.teamList [3].index);
						setRaidPlayCount (GM.raidPlayCount + 1);
						updateResource ();
						hideAll ();
						GM.startBattle ();
						SM.playSFX (SoundManager.SFX.start);
						return;
					} else
						showPayForCooltimePopup ();
				}
				// In raid mode this return skips the error sound after a reached limit or the pay
				// popup.
				return;
			}
		}
		SM.playSFX (SoundManager.SFX.error);
	}

	/// <summary>
	/// Highlights the select button only when the team is full and plays remain today; otherwise it
	/// shows the button as disabled.
	/// </summary>
	public void updateBtnSelect ()
	{
		if (player.teamList.Count - 2 == teamMax)
		{
			if (state == GameManager.STATE.colosseum) {
				if (GM.colosseumPlayCount < colosseumPlayLimit) {
					btnSelect.SetTrigger ("Highlighted");
					return;
				}
			}
			else if (state == GameManager.STATE.raid) {
				if (GM.raidPlayCount < raidPlayLimit) {
					btnSelect.SetTrigger ("Highlighted");
					return;
				}
			}	
		}
		btnSelect.SetTrigger ("Disabled");
	}

	/// <summary>
	/// Needs an unlocked hero with a valid index. _isToAdd appends, which loadTeam uses to keep the
	/// saved order; otherwise the hero is inserted at selected_team. For example, with teamList =
	/// [ph0] and selection 0, inserting B gives [B, ph0]. Re-seating the placeholders then gives
	/// [ph0, B, ph1].
	/// </summary>
	void addToTeam (int _index, bool _isToSave = false, bool _isToAdd = false)
	{		
		if (player.IsUnlockeds [_index]) {
			if (_index >= 0 && _index < btnItems.Length - 2) {
				btnItems [_index].transform.SetParent (items_team);
				btnItems [_index].transform.localPosition = Vector3.zero;
				player.waitingList.Remove (btnItems [_index]);
				if (_isToAdd)
					player.teamList.Add (btnItems [_index]);
				else
					player.teamList.Insert (selected_team, btnItems [_index]);
				// Removing and re-adding both placeholders keeps them at the two ends of the list,
				// whatever the insert position was.
				player.teamList.Remove (btnItems [btnItems.Length - 2]);
				player.teamList.Remove (btnItems [btnItems.Length - 1]);
				player.teamList.Insert (0, btnItems [btnItems.Length - 2]);
				player.teamList.Add (btnItems [btnItems.Length - 1]);
				// When the team is full the placeholders are hidden but stay in the list, so the
				// Count - 2 arithmetic still holds.
				if (player.teamList.Count - 2 < teamMax) {
					btnItems [btnItems.Length - 2].gameObject.SetActive (true);
					btnItems [btnItems.Length - 1].gameObject.SetActive (true);
				} else {
					btnItems [btnItems.Length - 2].gameObject.SetActive (false);
					btnItems [btnItems.Length - 1].gameObject.SetActive (false);
				}
				if (_isToSave)
					saveTeam ();

				// Moves the team selection onto the hero just added.
				for (int i=0; i<player.teamList.Count; i++) {
					if (player.teamList[i] == btnItems[_index]) {
						selected_team = i;
						break;
					}
				}
				
				checkSelectedIndexes ();
				updateListSize ();
				updateTeamCount ();
				updateCursor ();
				
				cursoredPlayerId = _index;
				updateHeroInfo ();
				updateBtnSelect ();
				SM.playSFX (SoundManager.SFX.cursor);
			}
			else
				SM.playSFX (SoundManager.SFX.error);
		}
		else
			SM.playSFX (SoundManager.SFX.error);
	}

	/// <summary>
	/// Placeholder indices only play a sound. The button keeps its old local position under the new
	/// parent until updateListSize places it, and it is inserted at the waiting selection, so the
	/// waiting row can leave hero-ID order until the next initItems.
	/// </summary>
	void removeFromTeam (int _index, bool _isToSave = false)
	{
		if (_index < 0 || _index >= btnItems.Length - 2)
		{
			SM.playSFX (SoundManager.SFX.cursor);
			return;
		}
		tempVector3 = btnItems [_index].transform.localPosition;
		btnItems [_index].transform.SetParent (items_waiting);
		btnItems [_index].transform.localPosition = tempVector3;
		player.teamList.Remove (btnItems [_index]);
		player.waitingList.Insert (selected_waiting, btnItems [_index]);
		if (_isToSave)
			saveTeam ();
		btnItems [btnItems.Length - 2].gameObject.SetActive (true);
		btnItems [btnItems.Length - 1].gameObject.SetActive (true);

		// Fewer than 3 entries after removal means only [ph0, ph1] remain. The trailing
		// placeholder is dropped, leaving [ph0]. Otherwise the selection is clamped to the last
		// hero at Count - 2.
		if (player.teamList.Count < 3) {
			player.teamList.Remove (btnItems [btnItems.Length - 1]);
			btnItems [btnItems.Length - 1].gameObject.SetActive (false);
			selected_team = 0;
		} else {
			selected_team = Mathf.Clamp (selected_team, 0, player.teamList.Count - 2);
		}

		checkSelectedIndexes ();
		updateListSize ();
		updateTeamCount ();
		updateCursor ();

		cursoredPlayerId = _index;
		updateHeroInfo ();
		updateBtnSelect ();
		SM.playSFX (SoundManager.SFX.cursor);
	}

	void checkInput ()
	{
		clearInput ();

		if (Input.GetKeyDown (KeyCode.Escape))
			isPressed_back = true;
	}

	void clearInput ()
	{
		isPressed_item = false;
		isPressed_selcet = false;
		isPressed_artifact = false;
		isPressed_back = false;
		isPressed_selcet_cheat = false;
	}

	/// <summary>
	/// After a repick, isTodaysHeroesChecked is set only when coShowTodaysHeroes finishes.
	/// Otherwise it is set here at once.
	/// </summary>
	void checkTodaysHeroes ()
	{
		isTodaysHeroesChecked = false;
		if (getIfHaveToRepick ()) {
			repickTodaysHeroes ();
			showTodaysHeroes ();
		} else {
			loadTodaysHeroes ();
			isTodaysHeroesChecked = true;
		}
	}

	bool getIfHaveToRepick ()
	{
		if (getCheckDayPassed ("lastTodaysHeroPickTime"))
			return true;
		if (getIfIsThereErrorWithPick ())
			return true;
		return false;
	}

	/// <summary>
	/// A stored ID outside 0..HeroServiced-1 counts as an error. A missing key reads as 0, which is
	/// accepted.
	/// </summary>
	bool getIfIsThereErrorWithPick ()
	{
		for (int i=0; i<3; i++) {
			int _id = PlayerPrefs.GetInt ("todaysHeroeIDs_"+i.ToString ());
			if (_id < 0 || _id >= player.HeroServiced)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Picks three distinct IDs. The second steps forward by one, wrapping, if it matches the
	/// first. The third steps forward until it matches neither. For example, with 29 heroes, picks
	/// 28, 28, 0 become 28, 0, 1. At least three served heroes are needed for the loop to end.
	/// </summary>
	void repickTodaysHeroes ()
	{
		for (int i=0; i<3; i++) {
			GM.todaysHeroes [i] = Random.Range (0, player.HeroServiced);
		}

		if (GM.todaysHeroes [1] == GM.todaysHeroes [0]) {
			GM.todaysHeroes [1] ++;
			if (GM.todaysHeroes [1] == player.HeroServiced)
				GM.todaysHeroes [1] = 0;
		}
		while (GM.todaysHeroes[2] == GM.todaysHeroes[0] || GM.todaysHeroes[2] == GM.todaysHeroes[1]) {
			GM.todaysHeroes [2] ++;
			if (GM.todaysHeroes [2] == player.HeroServiced)
				GM.todaysHeroes [2] = 0;
		}
		
		for (int i=0; i<3; i++) {
			PlayerPrefs.SetInt ("todaysHeroeIDs_"+i.ToString (), GM.todaysHeroes [i]);
		}
		string _todayString = string.Format("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now);
		PlayerPrefs.SetString ("lastTodaysHeroPickTime", _todayString);
		PlayerPrefs.Save ();
    }

	/// <summary>
	/// A repick from this path does not show the popup.
	/// </summary>
	void loadTodaysHeroes ()
	{
		if (getIfIsThereErrorWithPick ()) {
			repickTodaysHeroes ();
			return;
		}
		for (int i=0; i<3; i++) {
			GM.todaysHeroes [i] = PlayerPrefs.GetInt ("todaysHeroeIDs_"+i.ToString ());
		}
	}

	void updateTodaysHeroBadges ()
	{
		for (int i=0; i<btnItems.Length; i++) {
			// Placeholder indices are at or above HeroServiced, so a valid today's hero ID never
			// marks them.
			bool _isTodaysHero = (i == GM.todaysHeroes[0] || i == GM.todaysHeroes[1] || i == GM.todaysHeroes[2]);
			btnItems[i].transform.FindChild ("nt_todaysHero").gameObject.SetActive (_isTodaysHero);
		}
	}

	void showTodaysHeroes ()
	{
		StartCoroutine (coShowTodaysHeroes ());
    }

    /// <summary>
    /// The sequence is a 2 s reset message, then filling the three thumbnails, 1 s hidden, and 5 s
    /// shown. Only then is focus released and the flag set that coShowTodaysCards waits on.
    /// </summary>
    IEnumerator coShowTodaysHeroes()
    {
        GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.teamEditScene_reseted), 2f);
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < 3; i++)
        {
            thumnailOffset = imgTodaysHeroes[i].uvRect;
            thumnailOffset.y = 1 - (GM.todaysHeroes[i] + 1) * thumnailOffset.height;
            imgTodaysHeroes[i].uvRect = thumnailOffset;
            int _lv = getHeroLevel(GM.todaysHeroes[i]);
            imgTodaysHeroes[i].transform.parent.FindChild("nt_level").GetComponent<Text>().text = (player.IsUnlockeds[GM.todaysHeroes[i]] ? Str.New("lv.", _lv.ToString()) : string.Empty);
        }

        GM.takeFocus(GameManager.UI_FOCUS.popup);
        popupTodaysHeroes.SetActive(false);
        yield return new WaitForSeconds(1f);
        popupTodaysHeroes.SetActive(true);
        popupTodaysHeroes.transform.SetAsLastSibling();
        yield return new WaitForSeconds(5f);
        popupTodaysHeroes.SetActive(false);
        GM.releaseFocus();
        isTodaysHeroesChecked = true;
    }

	/// <summary>
	/// Only the colosseum shows a today's-card message; raid marks it done at once.
	/// </summary>
	void checkTodaysCards ()
	{
		if (state == GameManager.STATE.colosseum) {
			isTodaysCardsChecked = false;
			StartCoroutine(coShowTodaysCards ());
		}
		else
			isTodaysCardsChecked = true;
	}

	/// <summary>
	/// Waits for the today's-heroes popup. Monday to Thursday name that day's fixed reward hero,
	/// and other days show the all-heroes text.
	/// </summary>
	IEnumerator coShowTodaysCards()
	{
		while (!isTodaysHeroesChecked)
			yield return new WaitForSeconds (0.1f);

		LanguageManager.TEXTKEY _todaysCard = LanguageManager.TEXTKEY.teamEditScene_allHeroes;
		if (GetColosseumRewardByDayOfWeek() == COLOSSEUM_REWARD.Valkyrie)
			_todaysCard = LanguageManager.TEXTKEY.className_valkyrie;
		if (GetColosseumRewardByDayOfWeek() == COLOSSEUM_REWARD.Warchief)
			_todaysCard = LanguageManager.TEXTKEY.className_warchief;
		if (GetColosseumRewardByDayOfWeek() == COLOSSEUM_REWARD.Joker)
			_todaysCard = LanguageManager.TEXTKEY.className_joker;
		if (GetColosseumRewardByDayOfWeek() == COLOSSEUM_REWARD.Chef)
			_todaysCard = LanguageManager.TEXTKEY.className_chef;

        GM.showMessagePopup(Str.New(LanguageManager.instance.getText(LanguageManager.TEXTKEY.teamEditScene_todaysCard), " : ", LanguageManager.instance.getText (_todaysCard)), 3f);
        GM.takeFocus(GameManager.UI_FOCUS.popup);
        yield return new WaitForSeconds(3f);
        popupTodaysHeroes.SetActive (false);
		GM.releaseFocus ();
		isTodaysCardsChecked = true;
	}

	/// <summary>
	/// A new calendar day resets both play and clear counts. setColosseumPlayCount restamps
	/// lastColosseumRefillTime on every call, including each battle start.
	/// </summary>
	void checkColosseumPlayCount ()
	{
		if (getCheckDayPassed ("lastColosseumRefillTime"))
		{
			setColosseumPlayCount (0);
			setColosseumClearCount(0);
		}
		else
		{
            //load
            loadColosseumPlayCount();
			loadColosseumClearCount ();
		}
	}

	void setColosseumPlayCount (int _count)
	{
		GM.colosseumPlayCount = _count;
		PlayerPrefs.SetInt ("colosseumPlayCount", GM.colosseumPlayCount);
		string _todayString = string.Format("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now);
		PlayerPrefs.SetString ("lastColosseumRefillTime", _todayString);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Clamps the stored count into 0..colosseumPlayLimit and writes any out-of-range value back.
	/// </summary>
	void loadColosseumPlayCount ()
	{
		int _count = PlayerPrefs.GetInt ("colosseumPlayCount");
		if (_count < 0)
			setColosseumPlayCount (0);
        else if (_count > colosseumPlayLimit)
            setColosseumPlayCount(colosseumPlayLimit);
        else
			GM.colosseumPlayCount = PlayerPrefs.GetInt ("colosseumPlayCount");
	}

	/// <summary>
	/// The ticket label shows plays left, for example a limit of 30 with 4 played shows "26 / 30".
	/// Singular wording is used for 1 or less.
	/// </summary>
	public void updateResource ()
	{
		resource_dia.text = Str.New ("♦ ", GM.numString (player.dia));
		if (state == GameManager.STATE.colosseum) {
			resource_tickect.text = Str.New ((colosseumPlayLimit - GM.colosseumPlayCount).ToString(), " / ", colosseumPlayLimit.ToString());
			resource_honor.text = Str.New (GM.numString (GM.honor), " ", GM.honor <= 1 ? 
				LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_honor) : LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_honor_plurality));
		} else if (state == GameManager.STATE.raid) {
			resource_tickect.text = Str.New ((raidPlayLimit - GM.raidPlayCount).ToString (), " / ", raidPlayLimit.ToString ());
			resource_honor.text = Str.New (GM.numString (GM.medal), " ", GM.medal <= 1 ? 
				LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_medal) : LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_medal_plurality));
		}
	}

	/// <summary>
	/// Does not call PlayerPrefs.Save itself.
	/// </summary>
	void setColosseumClearCount (int _count)
	{
		GM.colosseumClearCount = _count;
		PlayerPrefs.SetInt ("colosseumClearCount", GM.colosseumClearCount);
	}

	void loadColosseumClearCount ()
	{
		int _count = PlayerPrefs.GetInt ("colosseumClearCount");
		if (_count < 0)
			setColosseumClearCount (0);
		else
		GM.colosseumClearCount = PlayerPrefs.GetInt ("colosseumClearCount");
	}

	/// <summary>
	/// Loads each hero's stored rest start into GM, clears its label, and runs one evaluation
	/// before the coroutine takes over.
	/// </summary>
	void checkColosseumCooltime ()
	{
		for (int i=0; i<player.HeroServiced; i++) {
			GM.colosseumCooltimePoints [i] = getColosseumCooltimePoint(i);
			cooltimeText [i].text = string.Empty;
			updateCooltime (i);
		}
	}

	IEnumerator coUpdateColosseumCooltime ()
	{
		while (!isHeroesInBattle) {
			for (int i=0; i<player.HeroServiced; i++) {
				updateCooltime (i);
			}
			yield return new WaitForSeconds (1);
		}
	}

	/// <summary>
	/// The dim colour changes only on a transition into or out of rest; while the state is
	/// unchanged, only the label text updates.
	/// </summary>
	void updateCooltime (int _index)
	{
		double _t = getColosseumCooltime (_index);
		if (GM.isInColosseumCootimes [_index]) {
			if (_t > 0) {
				cooltimeText [_index].text = getTimeString (_t);
			}
			else {
				GM.isInColosseumCootimes [_index] = false;
				updateColor (_index);
				cooltimeText [_index].text = string.Empty;
			}
		}
		else {
			if (_t > 0) {
				GM.isInColosseumCootimes [_index] = true;
				updateColor (_index);
				cooltimeText [_index].text = getTimeString (_t);
			}
		}
	}

	/// <summary>
	/// Seconds left of a one-hour rest counted from the stored start point. For example, a start 10
	/// minutes ago gives 3000, and anything over an hour ago is negative.
	/// </summary>
	double getColosseumCooltime (int _index)
	{
		return 3600 - (System.DateTime.Now - GM.colosseumCooltimePoints[_index]).TotalSeconds;
	}

	/// <summary>
	/// Formats seconds as m:ss. For example, 3000 gives "50:00" and 65 gives "1:05".
	/// </summary>
	string getTimeString (double _t)
	{
		return Str.New (((int)(_t / 60)).ToString () , ":" , ((int)_t % 60) >= 10 ? string.Empty : "0", ((int)_t % 60).ToString ());
	}

	/// <summary>
	/// _add shifts the start point. onPayForCooltime passes -9999, which puts the start over an
	/// hour back so the remaining time is already negative.
	/// </summary>
	void setColosseumCooltime (int _index, double _add = 0)
	{
		string _key = Str.New ("colosseumCooltimePoints_", _index.ToString ());
		string _time = string.Format ("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now.AddSeconds (_add));
		PlayerPrefs.SetString (_key, _time);
		PlayerPrefs.Save ();
		GM.colosseumCooltimePoints [_index] = System.DateTime.Now.AddSeconds(_add);
	}

	System.DateTime getColosseumCooltimePoint (int _index)
	{
		string _key = Str.New ("colosseumCooltimePoints_", _index.ToString ());
		string _time = PlayerPrefs.GetString (_key);
		// A missing stamp defaults to two days ago, so the hero counts as rested.
		if (string.IsNullOrEmpty (_time)) {
			_time = string.Format ("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now.AddDays(-2));
			PlayerPrefs.SetString (_key, _time);
		}
		System.DateTime _result = System.DateTime.ParseExact (_time, "MM/dd/yyyy HH:mm:ss", null);
		return _result;
	}

	/// <summary>
	/// Reads the three team heroes at teamList[1..3] and counts those still resting. With none
	/// resting it returns without opening the popup.
	/// </summary>
	void showPayForCooltimePopup ()
	{
		double[] _ts = new double[3];
		payForCooltime_count = 0;
		for (int i=0; i<3; i++) {
			payForCooltime_heroes[i] = player.teamList [i + 1].index;
			_ts [i] = state == GameManager.STATE.colosseum ? getColosseumCooltime (payForCooltime_heroes [i]) : getRaidCooltime (payForCooltime_heroes [i]);
			payForCooltime_count += _ts [i] > 0 ? 1 : 0;
		}
		if (payForCooltime_count == 0)
			return;

		txtPopupCooltime_title.text = string.Format (payForCooltime_count == 1 ? LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_heroesResting) : LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_heroesResting_plurality), payForCooltime_count);
		txtPopupCooltime_message.text = payForCooltime_count == 1 ? LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_refreshHero) : LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_refreshHero_plurality);

		for (int i=0; i<3; i++) {
			int _hero = payForCooltime_heroes [i];
			thumnailOffset = imgPopupCooltime_thumnails [i].uvRect;
			thumnailOffset.y = 1 - (_hero + 1) * thumnailOffset.height;
			imgPopupCooltime_thumnails [i].uvRect = thumnailOffset;
			// Dimming follows GM's rest flag, while the countdown text is computed from the live
			// remaining time.
			bool _isInCooltime = state == GameManager.STATE.colosseum ? GM.isInColosseumCootimes [_hero] : GM.isInRaidCootimes [_hero];
			double _t = state == GameManager.STATE.colosseum ? getColosseumCooltime (_hero): getRaidCooltime (_hero);
			if (_isInCooltime) {
				thumnailColor.a = 0.33f;
				txtPopupCooltime_times [i].text = getTimeString (_t);
			}
			else {
				thumnailColor.a = 1;
				txtPopupCooltime_times [i].text = string.Empty;
			}
			imgPopupCooltime_thumnails [i].color = thumnailColor;
			txtPopupCooltime_levels [i].text = Str.New ("lv.", getHeroLevel (_hero).ToString());
			goPopupCooltime_todaysHeroes [i].SetActive (_hero == GM.todaysHeroes [0] || _hero == GM.todaysHeroes [1] || _hero == GM.todaysHeroes [2]);
		}

		payForCooltime_dia = 0;
		for (int i=0; i<3; i++) {
			// Only heroes still resting add to the price.
			payForCooltime_dia += _ts [i] > 0 ? getPayAmountForCooltime (_ts [i]) : 0;
		}

		txtPopupCooltime_dia.text = Str.New (LanguageManager.instance.getText (LanguageManager.TEXTKEY.popup_payDia_btnPay), "\n<size=9>♦ ", GM.numString (payForCooltime_dia), "</size>");
		popupCooltime.SetActive (true);
		popupCooltime.transform.SetAsLastSibling ();
		GM.takeFocus (GameManager.UI_FOCUS.popup);
	}

	/// <summary>
	/// Price in dia by remaining seconds: more than 3000 costs 5, more than 2400 costs 4, more than
	/// 1800 costs 3, more than 1200 costs 2, and 1200 or less costs 1. For example, 2500 s costs 4.
	/// </summary>
	int getPayAmountForCooltime (double _t)
	{
		int _amount = 0;
		if (_t > 3000)
			_amount = 5;
		else if (_t > 2400)
			_amount = 4;
		else if (_t > 1800)
			_amount = 3;
		else if (_t > 1200)
			_amount = 2;
		else if (_t > 600)
			_amount = 1;
		else 
			_amount = 1;

		return _amount;
	}

	public void onHidePayForCooltimePopup()
	{
		popupCooltime.SetActive (false);
		GM.releaseFocus ();
		SoundManager.instance.playSFX (SoundManager.SFX.back);
	}

	/// <summary>
	/// Deducts and persists dia, then clears the rest of all three team heroes. The popup is hidden
	/// before onSelect is called, because onSelect refuses while popupCooltime is active. That call
	/// then starts the battle.
	/// </summary>
	public void onPayForCooltime()
	{
		if (player.dia < payForCooltime_dia) {
			StartCoroutine (coShowNotEnoughDia ());
			SoundManager.instance.playSFX (SoundManager.SFX.error);
			return;
		}
		player.dia -= payForCooltime_dia;
		PlayerPrefs.SetInt ("dia", player.dia);
		PlayerPrefs.Save ();

		if (state == GameManager.STATE.colosseum) {
			setColosseumCooltime (payForCooltime_heroes [0], -9999);
			setColosseumCooltime (payForCooltime_heroes [1], -9999);
			setColosseumCooltime (payForCooltime_heroes [2], -9999);
		} else if (state == GameManager.STATE.raid) {
			setRaidCooltime (payForCooltime_heroes [0], -9999);
			setRaidCooltime (payForCooltime_heroes [1], -9999);
			setRaidCooltime (payForCooltime_heroes [2], -9999);
		}
		popupCooltime.SetActive (false);
		GM.releaseFocus ();
		updateBtnSelect ();
		updateResource ();
		onSelect ();
	}

	/// <summary>
	/// Shows the not-enough-dia notice for 2 s, then opens the shop.
	/// </summary>
	IEnumerator coShowNotEnoughDia ()
	{
		GM.notEnoughDiaPopup.SetActive (true);
		GM.notEnoughDiaPopup.transform.SetAsLastSibling ();
		yield return new WaitForSeconds (2);
		GM.notEnoughDiaPopup.SetActive (false);
		GM.showShopPopup ();
	}

	/// <summary>
	/// A colosseumResult above -1 means a finished match left a kill count to reward.
	/// </summary>
	void checkSummonScroll ()
	{
		if (GM.colosseumResult > -1)
		{
			isRewardChecked = false;
			StartCoroutine (coShowSummonScrollPopup ());
		}
		else
		{
			isRewardChecked = true;
		}			
	}
	
	/// <summary>
	/// Honor is computed before colosseumResult is reset, because getHonorToRecieve reads that
	/// field. The kill count is kept locally for the card reward.
	/// </summary>
	IEnumerator coShowSummonScrollPopup() {
		while (!isTodaysCardsChecked)
			yield return new WaitForSeconds (0.1f);

		honorToRecieve = getHonorToRecieve ();
		int _colosseumKillCount = GM.colosseumResult;
		GM.colosseumResult = -1;
		
		COLOSSEUM_REWARD _reward = GetColosseumReward ();
		if (_reward == COLOSSEUM_REWARD.UnlockedToday) {
			yield return StartCoroutine (coShowSummonScrollUnlockedAlready ());
		}
		else if (_reward == COLOSSEUM_REWARD.UnlockedALl) {
			yield return StartCoroutine (coShowSummonScrollUnlockedAll ());
		}
		else {
			yield return StartCoroutine (coShowSummonScrollGet (_colosseumKillCount, (int)_reward));
		}
		StartCoroutine (coShowHonorRecieved ());
	}

	IEnumerator coShowSummonScrollUnlockedAlready() {
		GM.showMessagePopup (string.Format (LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_unlockedAlready), LanguageManager.instance.getText (LanguageManager.TEXTKEY.className_newbie + (int)GetColosseumRewardByDayOfWeek ())), 2);
		yield return new WaitForSeconds (2);
	}

	IEnumerator coShowSummonScrollUnlockedAll() {
		GM.showMessagePopup (LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_unlockedAlready_all), 2);
		yield return new WaitForSeconds (2);
	}

	IEnumerator coShowSummonScrollGet(int colosseumKillCount, int rewardId) {
		// Indexes colosseumRewardCount directly, so the kill count must be within 0..12.
		int _rewardCount = colosseumRewardCount [colosseumKillCount];

		txtPopupColosseumResult_title.text = colosseumKillCount == 12 ? LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_colosseumVictory) : LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_colosseumResult);
		txtPopupColosseumResult_message.text = _rewardCount <= 1 ? LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_summonCardReceived) : LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_summonCardReceived_plurality);
		txtPopupColosseumResult_count.text = Str.New ("x ", _rewardCount.ToString ());
		thumnailOffset = imgPopupColosseumResult_reward.uvRect;
		thumnailOffset.y = 1 - (rewardId + 1) * thumnailOffset.height;
		imgPopupColosseumResult_reward.uvRect = thumnailOffset;

			// Adds the cards and persists them under summonScrolls_ plus the hero ID before the 5
			// s result popup.
			GM.summonScrolls[rewardId] += _rewardCount;
			PlayerPrefs.SetInt (Str.New ("summonScrolls_", rewardId.ToString ()), GM.summonScrolls [rewardId]);
			PlayerPrefs.Save ();
			popupColosseumResult.SetActive (true);
			popupColosseumResult.transform.SetAsLastSibling ();
			GM.takeFocus (GameManager.UI_FOCUS.popup);
			yield return new WaitForSeconds (5);
			popupColosseumResult.SetActive (false);

			// Reaching the required count resets the held cards to 0 in GM, unlocks the hero, and
			// refreshes its button and info before the unlock popup.
			if (GM.summonScrolls [rewardId] >= GM.summonScrollNeeds [rewardId]) {
				GM.summonScrolls [rewardId] = 0;
				player.IsUnlockeds [rewardId] = true;
				player.saveCommonStat ();
				PlayerPrefs.Save ();
				updateColor (rewardId);
				updateHeroInfo ();
				yield return StartCoroutine (coShowSummonScrollMax (rewardId));
			}
		updateHeroInfo ();
	}

	/// <summary>
	/// The 4 s message overlaps the hero popup, which opens after 2 s and stays for 5 s.
	/// </summary>
	IEnumerator coShowSummonScrollMax(int _index) {
		GM.showMessagePopup (string.Format (LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_summonCardMax), LanguageManager.instance.getText (LanguageManager.TEXTKEY.className_newbie + _index)), 4);
		yield return new WaitForSeconds (2);
		txtPopupHeroSummoned_title.text = LanguageManager.instance.getText (LanguageManager.TEXTKEY.resultScene_popup_heroUnlocked);
		txtPopupHeroSummoned_name.text = LanguageManager.instance.getText (LanguageManager.TEXTKEY.className_newbie + _index);
		thumnailOffset = imgPopupHeroSummoned_hero.uvRect;
		thumnailOffset.y = 1 - (_index + 1) * thumnailOffset.height;
		imgPopupHeroSummoned_hero.uvRect = thumnailOffset;
		popupHeroSummoned.SetActive (true);
		popupHeroSummoned.transform.SetAsLastSibling ();
		yield return new WaitForSeconds (5);
		popupHeroSummoned.SetActive (false);
	}

	/// <summary>
	/// Monday to Thursday give a fixed hero, or UnlockedToday if that hero is already unlocked.
	/// Other days pick a random locked hero from ID 16 upward, stepping forward with wraparound
	/// from a random start. With every candidate unlocked it returns UnlockedALl, which also
	/// guarantees the search loop finds one.
	/// </summary>
	COLOSSEUM_REWARD GetColosseumReward ()
	{
		COLOSSEUM_REWARD _byDay = GetColosseumRewardByDayOfWeek ();
		COLOSSEUM_REWARD _reward = COLOSSEUM_REWARD.None;	
		if (_byDay != COLOSSEUM_REWARD.Random) {
			if (player.IsUnlockeds[(int)_byDay])
				return COLOSSEUM_REWARD.UnlockedToday;
			else
				return _byDay;
		}

		int _firstRewardId = 16;
		int _rewardCount = player.HeroServiced - _firstRewardId;
		int _k = 0;
		for (int i=_firstRewardId; i<player.HeroServiced; i++) {
			if (player.IsUnlockeds [i])
				_k++;
		}
		if (_k >= _rewardCount)
			return COLOSSEUM_REWARD.UnlockedALl;
		
		int _heroId = Random.Range (_firstRewardId, player.HeroServiced);
		while (true) {
			if (!player.IsUnlockeds [_heroId])
				break;
			_heroId++;
			if (_heroId >= player.HeroServiced)
				_heroId = _firstRewardId;
		}
		return (COLOSSEUM_REWARD)_heroId;
	}

	/// <summary>
	/// Any other day returns Random, which GetColosseumReward resolves to a locked hero.
	/// </summary>
	COLOSSEUM_REWARD GetColosseumRewardByDayOfWeek()
	{
		switch (System.DateTime.Now.DayOfWeek)
		{
		case System.DayOfWeek.Monday:
			return COLOSSEUM_REWARD.Valkyrie;
		case System.DayOfWeek.Tuesday:
			return COLOSSEUM_REWARD.Warchief;
		case System.DayOfWeek.Wednesday:
			return COLOSSEUM_REWARD.Joker;
		case System.DayOfWeek.Thursday:
			return COLOSSEUM_REWARD.Chef;
		}
		return COLOSSEUM_REWARD.Random;
	}

	/// <summary>
	/// Zero honor releases focus and sets the reward flag at once. Otherwise honor is capped at
	/// 9999999999999 and saved as two ints: quotient and remainder by 1e9. For example, 12345678901
	/// is stored as 12 and 345678901.
	/// </summary>
	IEnumerator coShowHonorRecieved()
	{
		if (honorToRecieve <= 0) {
			isRewardChecked = true;
			GM.releaseFocus ();
			_log = "no honor / ";
			yield break;
		}
		_log = honorToRecieve + " / ";
		GM.honor += honorToRecieve;
		if (GM.honor > 9999999999999L)
			GM.honor = 9999999999999L;
		_log = honorToRecieve + " got / ";
		
		PlayerPrefs.SetInt ("honor_1", (int)(GM.honor / 1000000000));
		PlayerPrefs.SetInt ("honor_2", (int)(GM.honor % 1000000000));
		PlayerPrefs.Save ();
		_log += honorToRecieve + " saved / ";
		// Leaderboard failures are swallowed so the reward sequence still finishes.
		try {
			if (leaderboardID_honor != string.Empty)
				Social.ReportScore (GM.honor, leaderboardID_honor, _success => {});
		}
		catch {}
		_log = honorToRecieve + " reported / ";
		
		updateResource ();
		_log = honorToRecieve + " res updated / ";

		GM.showMessagePopup (string.Format (honorToRecieve <= 1 ? LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_honorReceived) : LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_honorReceived_plurality), honorToRecieve), 4);

		honorToRecieve = 0;
		_log = honorToRecieve + " popup / ";
		yield return new WaitForSeconds (4);
		GM.releaseFocus ();
		isRewardChecked = true;
		_log = honorToRecieve + " done/ ";
	}

	/// <summary>
	/// Only a full 12-kill clear with a non-negative clear time earns honor: 10 minus clear time
	/// over 60, clamped to 1..10. A clear time of 0 gives 10, and 600 or more gives 1.
	/// </summary>
	int getHonorToRecieve ()
	{
		if (GM.colosseumClearTime < 0)
			return 0;
		if (GM.colosseumResult < 12)
			return 0;
		int _result = (int)(10 - GM.colosseumClearTime / 60);
		return Mathf.Clamp (_result, 1, 10);
	}

	/// <summary>
	/// Same daily reset as the colosseum, using lastRaidRefillTime and the raid counters.
	/// </summary>
	void checkRaidPlayCount ()
	{
		if (getCheckDayPassed ("lastRaidRefillTime"))
		{
			setRaidPlayCount (0);
			setRaidClearCount (0);
		}
		else
		{
			loadRaidPlayCount ();
			loadRaidClearCount ();
		}
	}

	void setRaidPlayCount (int _count)
	{
		GM.raidPlayCount = _count;
		PlayerPrefs.SetInt ("raidPlayCount", GM.raidPlayCount);
		string _todayString = string.Format("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now);
		PlayerPrefs.SetString ("lastRaidRefillTime", _todayString);
		PlayerPrefs.Save ();
	}

	void loadRaidPlayCount ()
	{
		int _count = PlayerPrefs.GetInt ("raidPlayCount");
		if (_count < 0)
			setRaidPlayCount (0);
		else if (_count > raidPlayLimit)
			setRaidPlayCount (raidPlayLimit);
		else
			GM.raidPlayCount = _count;
	}

	void setRaidClearCount (int _count)
	{
		GM.raidClearCount = _count;
		PlayerPrefs.SetInt ("raidClearCount", GM.raidClearCount);
	}

	void loadRaidClearCount ()
	{
		int _count = PlayerPrefs.GetInt ("raidClearCount");
		if (_count < 0)
			setRaidClearCount (0);
		else
			GM.raidClearCount = _count;
	}

	/// <summary>
	/// Raid counterpart of checkColosseumCooltime, using raidCooltimePoints and isInRaidCootimes.
	/// </summary>
	void checkRaidCooltime ()
	{
		for (int i=0; i<player.HeroServiced; i++) {
			GM.raidCooltimePoints [i] = getRaidCooltimePoint(i);
			cooltimeText [i].text = string.Empty;
			updateCooltime_raid (i);
		}
	}

	IEnumerator coUpdateRaidCooltime ()
	{
		while (!isHeroesInBattle) {
			for (int i=0; i<player.HeroServiced; i++) {
				updateCooltime_raid (i);
			}
			yield return new WaitForSeconds (1);
		}
	}

	/// <summary>
	/// Same transition rules as updateCooltime, applied to the raid rest flags.
	/// </summary>
	void updateCooltime_raid (int _index)
	{
		double _t = getRaidCooltime (_index);
		if (GM.isInRaidCootimes [_index]) {
			if (_t > 0) {
				cooltimeText [_index].text = getTimeString (_t);
			}
			else {
				GM.isInRaidCootimes [_index] = false;
				updateColor (_index);
				cooltimeText [_index].text = string.Empty;
			}
		}
		else {
			if (_t > 0) {
				GM.isInRaidCootimes [_index] = true;
				updateColor (_index);
				cooltimeText [_index].text = getTimeString (_t);
			}
		}
	}

	double getRaidCooltime (int _index)
	{
		return 3600 - (System.DateTime.Now - GM.raidCooltimePoints[_index]).TotalSeconds;
	}

	void setRaidCooltime (int _index, double _add = 0)
	{
		string _key = Str.New ("raidCooltimePoints_", _index.ToString ());
		string _time = string.Format ("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now.AddSeconds (_add));
		PlayerPrefs.SetString (_key, _time);
		PlayerPrefs.Save ();
		GM.raidCooltimePoints [_index] = System.DateTime.Now.AddSeconds (_add);
	}

	/// <summary>
	/// As in the colosseum version, a missing stamp means two days ago. A stored start in the
	/// future is reset to now and saved, which begins a full one-hour rest.
	/// </summary>
	System.DateTime getRaidCooltimePoint (int _index)
	{
		string _key = Str.New ("raidCooltimePoints_", _index.ToString ());
		string _time = PlayerPrefs.GetString (_key);
		if (string.IsNullOrEmpty (_time)) {
			_time = string.Format ("{0:MM/dd/yyyy HH:mm:ss}", System.DateTime.Now.AddDays(-2));
			PlayerPrefs.SetString (_key, _time);
		}
		System.DateTime _result = System.DateTime.ParseExact (_time, "MM/dd/yyyy HH:mm:ss", null);
		if ((System.DateTime.Now - _result).TotalSeconds < 0) {
			_result = System.DateTime.Now;
			setRaidCooltime (_index);
		}
		return _result;
	}

	/// <summary>
	/// GM.isRaidCleared marks a pending random box; coShowRandomBoxPopup clears it.
	/// </summary>
	void checkRandomBox ()
	{
		if (GM.isRaidCleared) {
			isRewardChecked = false;
			StartCoroutine (coShowRandomBoxPopup ());
		}
		else {
			isRewardChecked = true;
		}
	}

	IEnumerator coShowRandomBoxPopup() {
		while (!isTodaysCardsChecked)
			yield return new WaitForSeconds (0.1f);

		txtPopupRandomBox_title.text = LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_randomBonus);
		GM.isRaidCleared = false;
		// Eight equally likely outcomes. 0 to 3 are stat scrolls, 4 is an artifact, and 5 to 7
		// give 3, 5 or 10 dia.
		int _r = Random.Range (0, 8);
		string _s = string.Empty;
		switch (_r) {
		case 0:
				_s = Str.New (LanguageManager.instance.getText (LanguageManager.TEXTKEY.upgradeScene_item_damage), "\nMax +5\n", LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_scroll));
				break;
		case 1:
				_s = Str.New (LanguageManager.instance.getText (LanguageManager.TEXTKEY.upgradeScene_item_damage), "\nLv +10\n", LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_scroll));
				break;
		case 2:
				_s = Str.New (LanguageManager.instance.getText (LanguageManager.TEXTKEY.upgradeScene_item_health), "\nMax +5\n", LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_scroll)); 
				break;
		case 3:
				_s = Str.New (LanguageManager.instance.getText (LanguageManager.TEXTKEY.upgradeScene_item_health), "\nLv +10\n", LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_scroll));
				break;
		case 4:
				_s = string.Empty;
				break;
		case 5:
				_s = Str.New (LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_dia), " +3");
				break;
		case 6:
				_s = Str.New (LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_dia), " +5");
				break;
		case 7:
				_s = Str.New (LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_dia), " +10");
				break;
		}
		txtPopupRandomBox_desc.text = _s;
		int _artifactId = -1;
		// Starts at a random artifact and steps forward, wrapping, past any already at level 10.
		// The label shows the next level, or "max" at 10.
		if (_r == 4) {
			_artifactId = Random.Range (0, Player.artifactCount);
			while (player.getArtifactLevel ((Player.ARTIFACT)_artifactId) == 10) {
				_artifactId ++;
				if (_artifactId == Player.artifactCount)
					_artifactId = 0;
			}
			pickup = (Player.ARTIFACT)_artifactId;
			int _lv = player.getArtifactLevel ((Player.ARTIFACT)_artifactId) + 1;
			txtPopupRandomBox_artifactLevel.text = Str.New ("Lv. ", _lv >= 10 ? "max" : _lv.ToString ());

			thumnailOffset = imgPopupRandomBox_artifact.uvRect;
			// The artifact strip is laid out horizontally, so x selects the column.
			thumnailOffset.x = _artifactId * thumnailOffset.width;
			imgPopupRandomBox_artifact.uvRect = thumnailOffset;
			imgPopupRandomBox_artifact.gameObject.SetActive (true);
			
		} else {
			imgPopupRandomBox_artifact.gameObject.SetActive (false);
		}
		
		// Rewards other than the artifact are applied before the popup is shown. Dia is capped at
		// 999999999.
		switch (_r) {
		case 0:
			player.save_damageMaxUpScrollCount (GM.damageMaxUpScrollCount + 1, false);
			break;
		case 1:
			player.save_damageLevelUpScrollCount (GM.damageLevelUpScrollCount + 1, false);
			break;
		case 2:
			player.save_healthMaxUpScrollCount (GM.healthMaxUpScrollCount + 1, false);
			break;
		case 3:
			player.save_healthLevelUpScrollCount (GM.healthLevelUpScrollCount + 1, false);
			break;
		case 4:
			break;
		case 5:
			player.dia = Mathf.Min (player.dia + 3, 999999999);
			PlayerPrefs.SetInt ("dia", player.dia);
			break;
		case 6:
			player.dia = Mathf.Min (player.dia + 5, 999999999);
			PlayerPrefs.SetInt ("dia", player.dia);
			break;
		case 7:
			player.dia = Mathf.Min (player.dia + 10, 999999999);
			PlayerPrefs.SetInt ("dia", player.dia);
			break;
		}
		
		medalToRecieve = getMedalToRecieve ();

		popupRandomBox.SetActive (true);
		popupRandomBox.transform.SetAsLastSibling ();
		GM.takeFocus (GameManager.UI_FOCUS.popup);
		yield return new WaitForSeconds (5f);
		popupRandomBox.SetActive (false);
		
		// The artifact is granted after the popup. A new artifact with every slot full goes
		// through the slot purchase or drop flow; otherwise getArtifact takes it.
		if (_r == 4) {
			if (getIsArtifactNew () && getIsSlotFull ())
			{
				yield return StartCoroutine (coShowPayForSlotPopup ());
			}
			else
				getArtifact ();
		}
		player.UpdateSlotCount ();
		player.CheckOverlapedArtifact ();

		GM.releaseFocus ();

		// The PlayerPrefs.Save that follows also persists the medal values written by
		// coShowMedalRecieved.
		yield return StartCoroutine (coShowMedalRecieved ());
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Any empty slot among the unlocked ones means not full. Zero slots count as full.
	/// </summary>
	bool getIsSlotFull ()
	{
		bool _full = true;
		for (int i=0; i<player.artifactSlot; i++) {
			if (player.artifacts [i] == Player.ARTIFACT.none) {
				_full = false;
				break;
			}
		}
		return _full;
	}

	bool getIsArtifactNew ()
	{
		for (int i=0; i<player.artifactSlot; i++) {
			if (player.artifacts [i] == pickup) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// An owned pickup gains one level. Otherwise it goes at level 1 into the first empty slot.
	/// </summary>
	void getArtifact ()
	{
		for (int i=0; i<player.artifactSlot; i++) {
			if (player.artifacts [i] == pickup) {
				player.artifactLevels [i]++;
				return;
			}
		}
		for (int i=0; i<player.artifactSlot; i++) {
			if (player.artifacts [i] == Player.ARTIFACT.none) {
				player.artifacts [i] = pickup;
				player.artifactLevels [i] = 1;
				break;
			}
		}
		player.saveCommonStat ();
	}

	/// <summary>
	/// Offers a slot purchase only while fewer than 10 slots have been bought with dia, priced by
	/// that count. It polls until one of the two handlers clears isDiaPopupOpened. Paying leads to
	/// getArtifact; declining leads to the drop popup.
	/// </summary>
	IEnumerator coShowPayForSlotPopup ()
	{
		GM.showMessagePopup (LanguageManager.instance.getText (LanguageManager.TEXTKEY.resultScene_popup_notEnoughSlots), 2);
		yield return new WaitForSeconds (2f);

		isDiaPaidForSlot = false;
		if (player.unlockedSlotByDia < 10) {
			GM.showDiaPayPopup (GM.slotUnlockDiaPrices [player.unlockedSlotByDia], 0, 0);
			isDiaPopupOpened = true;
			while (isDiaPopupOpened) 
				yield return new WaitForSeconds (0.1f);
		}

		updateResource ();
		if (isDiaPaidForSlot) {
			getArtifact ();
		}
		else
			yield return StartCoroutine (coShowDropPopup ());
	}

	public void onDiaPaidForSlot ()
	{
		SM.playSFX (SoundManager.SFX.click);
		isDiaPopupOpened = false;
		isDiaPaidForSlot = true;
	}

	public void onPayForSlotLater ()
	{
		SM.playSFX (SoundManager.SFX.click);
		isDiaPopupOpened = false;
	}

	/// <summary>
	/// The cursor starts at index artifactSlot. With full slots, setDropItems places the pickup
	/// there, so the default keeps the current set. Choosing an owned artifact replaces it with the
	/// pickup at level 1.
	/// </summary>
	IEnumerator coShowDropPopup ()
	{
		setDropItems ();
		
		popupDropArtifact.SetActive (true);
		popupDropArtifact.transform.SetAsLastSibling ();

		dropCursor = player.artifactSlot;
		drop = dropItems [dropCursor];
		updateDropDetail ();
		isDropConfirmed = false;

		while (!isDropConfirmed) {
			updateDropCursor ();
			yield return new WaitForSeconds (0.1f);
		}
		if (drop == pickup) {}
		else {
			exchangeArtifactToPickup (drop);
		}
		player.saveCommonStat ();

		popupDropArtifact.SetActive (false);
	}

	void exchangeArtifactToPickup (Player.ARTIFACT _target)
	{
		for (int i=0; i<player.artifactSlot; i++) {
			if (player.artifacts [i] == _target) {
				player.artifacts [i] = pickup;
				player.artifactLevels [i] = 1;
				break;
			}
		}
	}

	/// <summary>
	/// Owned artifacts fill the first entries and the pickup takes the first empty one. Buttons for
	/// empty entries are hidden.
	/// </summary>
	void setDropItems ()
	{
		for (int i=0; i<dropItems.Length; i++) {
			dropItems [i] = Player.ARTIFACT.none;
		}
		for (int i=0; i<player.artifactSlot; i++) {
			dropItems[i] = player.artifacts [i];
		}
		for (int i=0; i<dropItems.Length; i++) {
			if (dropItems [i] == Player.ARTIFACT.none) {
				dropItems[i] = pickup;
				break;
			}
		}
		for (int i=0; i<dropItems.Length; i++) {
			if (dropItems [i] == Player.ARTIFACT.none) {
				btnDropArtifacts [i].gameObject.SetActive (false);
			} else {
				btnDropArtifacts [i].gameObject.SetActive (true);
				// The UV x assumes a 26-column strip. For example, artifact 3 gives x ≈ 0.115.
				tempRect.x = (int)dropItems[i] * 1f/26f;
				btnDropArtifacts [i].transform.FindChild ("Image").GetComponent<RawImage> ().uvRect = tempRect;
			}
		}
	}

	/// <summary>
	/// Polled every 0.1 s by coShowDropPopup to highlight the current choice.
	/// </summary>
	void updateDropCursor ()
	{
		for (int i=0; i<player.artifactSlot+1; i++) {
			if (dropCursor == i) {
				btnDropArtifacts [i].Play ("Highlighted");
			} else {
				btnDropArtifacts [i].Play ("Normal");
			}
		}
	}
	
	/// <summary>
	/// The pickup is previewed at its next level; owned artifacts show their current level.
	/// </summary>
	void updateDropDetail ()
	{
		if (drop == pickup) {
			txtDropArtifact_desc.text = getArtifactDescription (drop, 1, true);
		} else {
			txtDropArtifact_desc.text = getArtifactDescription (drop, 0, true);
		}
	}

	/// <summary>
	/// Name and description keys are offset by the artifact value from apostlesSword, so both key
	/// ranges must follow the enum order. Levels of 10 or more show as "max".
	/// </summary>
	string getArtifactDescription (Player.ARTIFACT _artifact, int _levelAdd, bool _isDetailed)
	{
		Str.New (LanguageManager.instance.getText (LanguageManager.TEXTKEY.artifact_apostlesSword + (int)_artifact));
		int _level = player.getArtifactLevel (_artifact) + _levelAdd;
		Str.add (" Lv.", _level < 10 ? _level.ToString () : "max");

		string _nameAndLevel = Str.get ();
		string _desc = Str.New (" : ", LanguageManager.instance.getText (LanguageManager.TEXTKEY.artifact_detail_apostlesSword + (int)_artifact));
		return Str.New (_nameAndLevel, _isDetailed ? _desc : string.Empty);
	}

	public void onSelectToDrop (int _index)
	{
		dropCursor = _index;
		drop = dropItems [dropCursor];
		updateDropDetail ();
		SM.playSFX (SoundManager.SFX.cursor);
	}

	public void onConfirmToDrop ()
	{
		isDropConfirmed = true;
		SM.playSFX (SoundManager.SFX.click);
	}

	/// <summary>
	/// Uses the same cap and two-int split as honor. It reports to the leaderboard only when medals
	/// were actually earned.
	/// </summary>
	IEnumerator coShowMedalRecieved() {
		GM.medal += medalToRecieve;
		if (GM.medal > 9999999999999L)
			GM.medal = 9999999999999L;
		
		PlayerPrefs.SetInt ("medal_1", (int)(GM.medal / 1000000000));
		PlayerPrefs.SetInt ("medal_2", (int)(GM.medal % 1000000000));
		try {
			if (medalToRecieve > 0 && leaderboardID_medal != string.Empty)
				Social.ReportScore (GM.medal, leaderboardID_medal, _success => {});
		} catch {}
		updateResource ();
		
		GM.showMessagePopup (string.Format (medalToRecieve <= 1 ? LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_medalReceived) : LanguageManager.instance.getText (LanguageManager.TEXTKEY.teamEditScene_medalReceived_plurality), medalToRecieve), 4);
		yield return new WaitForSeconds (4);
		medalToRecieve = 0;
		isRewardChecked = true;
	}
	
	/// <summary>
	/// Any raid clear earns at least 1 medal: 10 minus raid play time over 60, clamped to 1..10.
	/// </summary>
	int getMedalToRecieve ()
	{
		int _result = (int)(10 - GM.raidPlayTime / 60);
		return Mathf.Clamp (_result, 1, 10);
	}
}
