/*
 * Drives the hero-selection screen. Start builds one list button per hero, and each button calls
 * back into onItem. That call moves the cursor, loads that hero's stats through GameManager and
 * refreshes the detail text, thumbnail and select/unlock buttons. init refreshes the whole screen
 * and starts a daily-bonus check, which reads the current date from a web response header and may
 * award diamonds. Update handles only the back key, routed by which UI currently has focus.
 * Everything works only while GameManager is in the selectHero state.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroScene : MonoBehaviour
{
	public static HeroScene instance;
	
	GameManager GM;
	SoundManager SM;
	Player player;
	
	public Animator btnSelect;
	public Animator btnArtifact;
	public GameObject btnUnlock;
	[HideInInspector]public Animation anim;
	
	public Transform items;
	public GameObject btnItemPrefab;
	Button[] btnItems;
	Vector3 tempVector3;
	Text tempText;
	
	bool isDailyBonusChecked;
	
	Vector3 itemsOffset;
	
	public Text detail;
	Rect thumnailOffset;
	
	[SerializeField]GameObject goDailyBonus;
	[SerializeField]GameObject[] goDailyBonusPassed;
	[SerializeField]Text txtDailyBonus;
	
	[SerializeField]Text resource_dia;
	[SerializeField]Text resource_heart;
	[SerializeField]Text resource_timer;
	
	Text txtBtnArtifact, txtBtnArtifact_sub;
	
	bool isPressed_item;
	bool isPressed_selcet;
	bool isPressed_artifact;
	bool isPressed_back;
	
    bool isPressed_selcet_cheat;
    
	float scrollTimer;
	int scrollCount;
	float scrollDelayFirst = 0.4f;
	float scrollDelayAfter = 0.125f;
	int cursorPosition = 0;
	int numOfItemShown = 5;
	Vector3 itemsPosition;
	public RawImage thumnail;
	
	/// <summary>
	/// Diamond reward for each day of a login streak, with 28 entries indexed 0 to 27 by
	/// player.dailyBonusStamp. The stamp is clamped at 27, so the last entry (20) repeats once the
	/// streak passes 28 days.
	/// </summary>
	int[] dailyBonuses = new int[] 
	{
		1, 1, 
		2, 2, 3, 3, 
		5, 4, 4, 5, 5, 6, 
		6, 10, 
		7, 7, 8, 8, 9, 9, 15, 
		10, 10, 	
		11, 11, 12, 12, 20	
	};
	
	/// <summary>
	/// Alpha is swapped between 1 and 0.33 to dim locked heroes, and then the colour is assigned to
	/// the thumbnail.
	/// </summary>
	Color _thumnailColor = new Color(1,1,1,1);
	
	/// <summary>
	/// Index of the selected hero. The button list, the stat arrays, the text keys and the
	/// thumbnail row all use it.
	/// </summary>
	int cursorId;
	
	void Awake()
	{
		instance = this;
		anim = GetComponent<Animation>();
		thumnailOffset = thumnail.uvRect;
		// X offset shared by every list button. Start changes only its y for each button.
		tempVector3 = new Vector3(-140, 0, 0);
	}
	
	void Start () 
    {
		setup();
		cursorId = 0;
		cursorPosition = 0;
		// itemsOffset is a zero vector, so the list always starts scrolled to the top.
		itemsPosition = itemsOffset;
		items.localPosition = itemsPosition;
		
		btnItems = new Button[player.HeroServiced];
		// Content height gives 70 units per hero minus 10 of trailing gap, so 5 heroes give 340.
		items.GetComponent<RectTransform>().sizeDelta = new Vector2(
		280, player.HeroServiced * 70 - 10);
		for(int i=0;i<player.HeroServiced;i++)
		{
			btnItems[i] = (Instantiate(btnItemPrefab) as GameObject).GetComponent<Button>();
			btnItems[i].transform.SetParent(items);
			// Buttons are stacked 70 apart starting at -45: i = 0 gives -45 and i = 2 gives -185.
			tempVector3.y = -45 - i * 70;
			btnItems[i].transform.localPosition = tempVector3;
			btnItems[i].name = Str.New(new string[]{"btnItem_", i.ToString()});
			// Giving each button its index and this scene makes ListItem.onClick route the click
			// to onItem.
			btnItems[i].GetComponent<ListItem>().index = i;		
			btnItems[i].GetComponent<ListItem>().heroScene = this;		
		}
		
		txtBtnArtifact = btnArtifact.transform.FindChild("Text").GetComponent<Text>();
		txtBtnArtifact_sub = btnArtifact.transform.FindChild("Text_sub").GetComponent<Text>();
		
		goDailyBonus.SetActive(false);
		resource_timer.text = string.Empty;
	}
	
	void setup()
	{
		GM = GameManager.instance;
		SM = SoundManager.instance;
		player = Player.instance;	
		
		itemsOffset = new Vector3();
		
	}
	
	public void init()
	{
		// Managers are cached in Start, so this guard lets init work if it runs first.
		if(GM == null) setup();	
		updateItemNames();
		updateResource();
		GM.getPlayerStat(cursorId);
		updateBtnSelect();
		updateDetail();
		
		updateBtnArtifact();
        // The daily bonus is checked on every init, but the award branches run only when the
        // stored date differs from the fetched day.
        StartCoroutine(CoCheckDailyBonus());
    }

    System.Collections.IEnumerator CoCheckDailyBonus()
    {
        WWW www = new WWW("https://www.google.com");
        yield return www;
        // The server date is used instead of the device clock. If the header is missing, nothing
        // is awarded and isDailyBonusChecked stays as it was.
        if (www.responseHeaders.ContainsKey("DATE"))
        {
            // responseHeaders["DATE"] will contain something like this:
            // "Wed, 08 Feb 2017 17:25:27 GMT"
            var dateTime = System.DateTime.Parse(www.responseHeaders["DATE"]);

            checkDailyBonus(dateTime);
        }
        www.Dispose();
    }

    void OnEnable()
	{
		updateThumnail();
	}
	
	void Update()
	{
		if(GM.state != GameManager.STATE.selectHero) return;
		// The game tip appears only after the daily bonus popup is resolved, so the two do not
		// overlap.
		if(isDailyBonusChecked) GameTip.instance.show(GameTip.GAMETIP.heroScene);
		
		checkInput();
		// Escape closes whichever popup has focus, or returns to the title screen when nothing has
		// focus.
		if(isPressed_back)
		{
			if(GM.getFocusedUI() == GameManager.UI_FOCUS.none)
			{
				onBack();
			}
			else if(GM.getFocusedUI() == GameManager.UI_FOCUS.popupShop)
			{
				GM.hideShopPopup();
			}			
			else if(GM.getFocusedUI() == GameManager.UI_FOCUS.popupDiaPay)
			{
				GM.hideDiaPayPopup();
			}	
			else if(GM.getFocusedUI() == GameManager.UI_FOCUS.popupDailyBonus)
			{
				onCloseDailyBonus();
			}				
		}
    }
	
	public void onReset()
	{
		// Stored data is wiped before the stats are reinitialised and saved, so PlayerPrefs ends
		// up holding only defaults. The UI is then rebuilt with the cursor on the first hero.
		PlayerPrefs.DeleteAll();
		player.initPlayerStats();
		player.savePlayerStatAll(true);
		player.saveCommonStat();
		player.saveEtc();
		PlayerPrefs.Save();
		
		cursorId = 0;
		GM.getPlayerStat(cursorId);	
		updateResource();
		updateItems();
		updateItemNames();
		updateDetail();
		updateBtnSelect();
		updateBtnArtifact();
	}
	
	void checkDailyBonus(System.DateTime dateTime)
	{
		// Three cases. If the last bonus was yesterday, the streak continues. If it was any other
		// earlier or later day, the streak resets to 0 and the first reward (1) is given. If it
		// was today, nothing is given.
		isDailyBonusChecked = false;
		if(player.dailyBonusDate == dateTime.Date.AddDays(-1))
		{
			GM.takeFocus(GameManager.UI_FOCUS.popupDailyBonus);
			
			goDailyBonus.SetActive(true);
			goDailyBonus.transform.SetAsLastSibling();
			for(int i=0;i<28;i++)
			{
				// Marks stamps up to and including the current one. With stamp 5, entries 0 to 5
				// show as passed.
				goDailyBonusPassed[i].SetActive(i <= player.dailyBonusStamp);
			}
			
			// Reward comes from the current stamp before it is incremented. Stamp 5 gives
			// dailyBonuses[5] = 3 diamonds, and the stamp becomes 6.
			var _dia = dailyBonuses[player.dailyBonusStamp];
			player.dailyBonusDate = dateTime.Date;
			player.dailyBonusStamp++;
			// Clamping keeps the stamp a valid index into dailyBonuses.
			player.dailyBonusStamp = Mathf.Min(player.dailyBonusStamp, 27);
			player.dia += _dia;
			player.saveEtc();
			// Saved immediately so the award and the new date persist even if the app closes while
			// the popup is open.
			PlayerPrefs.Save();
			updateResource();

			txtDailyBonus.text = Str.New(new string[]{_dia.ToString(), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_diaGet)});
		}
		else if(player.dailyBonusDate != dateTime.Date)
		{
			player.dailyBonusStamp = 0;
			GM.takeFocus(GameManager.UI_FOCUS.popupDailyBonus);
			goDailyBonus.SetActive(true);
			goDailyBonus.transform.SetAsLastSibling();					
			for(int i=0;i<28;i++)
			{
				goDailyBonusPassed[i].SetActive(i <= player.dailyBonusStamp);
			}
			
			var _dia = dailyBonuses[player.dailyBonusStamp];
			player.dailyBonusDate = dateTime.Date;
			player.dailyBonusStamp++;
			player.dailyBonusStamp = Mathf.Min(player.dailyBonusStamp, 27);					
			player.dia += _dia;
			player.saveEtc();
			PlayerPrefs.Save();
			updateResource();		
			
			txtDailyBonus.text = Str.New(new string[]{_dia.ToString(), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_diaGet)});
		}
		else 
		{
			goDailyBonus.SetActive(false);
			isDailyBonusChecked = true;
		}
	}

	public void onCloseDailyBonus()
	{
		GM.releaseFocus();
		goDailyBonus.SetActive(false);
		SM.playSFX(SoundManager.SFX.back);
		// Closing the popup lets Update start showing the game tip.
		isDailyBonusChecked = true;
	}
	
	public void updateResource()
	{
		string s = Str.New(new string[]{"♦ ", GM.numString(player.dia)});
		resource_dia.text = s;
		
		if(player.isPurchasedUnlimitedHearts) 
		{
			s = Str.New(new string[]{"♥ ", LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shop_unlimited)});
		}
		else
		{		
			s = Str.New(new string[]{"♥ ", GM.numString(player.heart), "/9"});
		}
		// When CheatManager.Paid is true, the heart counter is blanked, and so is the timer in
		// updateResourceTimer.
		resource_heart.text = CheatManager.instance.Paid ? string.Empty : s;
	}
	
	public void updateResourceTimer(string _timer)
	{
		resource_timer.text = CheatManager.instance.Paid ? string.Empty : _timer;
	}
	
	public void onItem(int _index)
	{
		if(GM.state != GameManager.STATE.selectHero) return;
		
		cursorId = _index;
        
		// player.playerId follows the cursor, so GM.getPlayerStat and the detail text reflect the
		// highlighted hero.
		player.playerId = cursorId;
		GM.getPlayerStat(cursorId);
		updateDetail();
		updateBtnSelect();		
		SM.playSFX(SoundManager.SFX.cursor);
	}

	public void onSelect()
	{
		if(GM.state != GameManager.STATE.selectHero) return;
		
		// Only unlocked heroes can be taken to the upgrade state. Locked ones just play the error
		// sound.
		if(player.IsUnlockeds[cursorId] == true)
		{
			btnSelect.SetTrigger("Pressed");
			player.playerId = cursorId;
			GM.setState(GameManager.STATE.upgrade);
			SM.playSFX(SoundManager.SFX.start);
		}
		else
		{
			SM.playSFX(SoundManager.SFX.error);
		}
	}
	
	public void onArtifact()
	{
		if(GM.state != GameManager.STATE.selectHero) return;	


		GM.setState(GameManager.STATE.artifact);
		SM.playSFX(SoundManager.SFX.click);	
	}
	
	public void onBack()
	{
		if(GM.state != GameManager.STATE.selectHero) return;		
		
		GM.setState(GameManager.STATE.title);
		SM.playSFX(SoundManager.SFX.back);
	}
	
	public void onUnlock()
	{
		// Costs 35 diamonds when the unlock stage equals unlockState_dia, otherwise 70. The hero
		// index is passed so the payment can be tied to the hero.
		var _dia = player.unlockStages[cursorId] == player.unlockState_dia ? 35 : 70;
		GM.showDiaPayPopup(_dia, 0f, 0f, 0, 0, cursorId);
		SM.playSFX(SoundManager.SFX.error);
	}
	
	public void onDiaPaidForHero()
	{
		// Called after a diamond payment. It reloads the stats and redraws the list, because the
		// hero's lock state may have changed.
		GM.getPlayerStat(cursorId);
		updateResource();
		updateItems();
		updateItemNames();
		updateDetail();
		updateBtnSelect();	
		SM.playSFX(SoundManager.SFX.start);
	}
	
	void checkInput()
	{
		// Flags are cleared every frame, so each one stays true only for the frame its key went
		// down.
		clearInput();
		if(Input.GetKeyDown(KeyCode.Escape)) 			     isPressed_back = true;
		if(Input.GetKeyDown(KeyCode.W)) 			         isPressed_selcet_cheat = true;
	}
	
	void clearInput()
	{
		isPressed_item = false;
		isPressed_selcet = false;
		isPressed_artifact = false;
		isPressed_back = false;
		
		isPressed_selcet_cheat = false;
	}

	void updateBtnSelect()
	{
		btnSelect.gameObject.SetActive(player.IsUnlockeds[cursorId]);
		// The unlock button appears only for locked heroes whose unlock stage lies in the range
		// from unlockState_dia up to but not including unlockState_hornor.
		btnUnlock.SetActive(
			player.IsUnlockeds[cursorId] == false 
			&& player.unlockStages[cursorId] >= player.unlockState_dia
			&& player.unlockStages[cursorId] < player.unlockState_hornor);
	}
	
	void updateBtnArtifact()
	{
		string s = 
			LanguageManager.instance.getText(LanguageManager.TEXTKEY.heroScene_button_artifact);
		txtBtnArtifact.text = s;
		
		s = Str.New(new string[]{getArtifactCount().ToString(), " / ", Player.instance.artifactSlot.ToString()});
		txtBtnArtifact_sub.text = s;
	}
	
	public void updateDetail()
	{
		// Str works as a shared text buffer: clear, append pieces, then read the whole string with
		// Str.get.
		Str.clear();
		// Text keys are offset by the hero or skill index, which relies on those keys being
		// consecutive in enum order starting at className_newbie and skillName_heal.
		Str.add(new string[]{LanguageManager.instance.getText(LanguageManager.TEXTKEY.className_newbie + cursorId)});
		Str.add(new string[]{LanguageManager.instance.getText(LanguageManager.TEXTKEY.heroScene_heroRating), player.heroRating[cursorId].ToString()});		
		
		Str.add(new string[]{"\n", LanguageManager.instance.getText(LanguageManager.TEXTKEY.hero_detail_skill)});
		Str.add(new string[]{LanguageManager.instance.getText(LanguageManager.TEXTKEY.skillName_heal + (int)player.skill_1)});
		if(player.skill_2 != Player.SKILL.none) Str.add(new string[]{" / ", LanguageManager.instance.getText(LanguageManager.TEXTKEY.skillName_heal + (int)player.skill_2)});
		
		// Four cases in order of priority: unlocked heroes show their stats, then the
		// summon-scroll text, then the diamond-locked text, otherwise the requirement based on
		// parent jobs.
		if(player.IsUnlockeds[cursorId])
		{
			Str.add(new string[]{LanguageManager.instance.getText(LanguageManager.TEXTKEY.hero_detail_level) + player.level.ToString()});
			// Displayed stage is capped at 120.
			Str.add(new string[]{LanguageManager.instance.getText(LanguageManager.TEXTKEY.hero_detail_stage) + Mathf.Min(GM.lastStage, 120).ToString()});
			Str.add(new string[]{"\n\n ", LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_item_damage), " : ", GM.numString( player.damage)});
			Str.add(new string[]{"\n ", 	LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_item_health), " : ", GM.numString(       player.hpMax)});
			// Truncated to one decimal, so 12.37 becomes (int)123.7 = 123, shown as 12.3.
			Str.add(new string[]{"\n ", 	LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_item_critical), " : ", ((int)(player.criRate * 10) / 10f).ToString()});
			Str.add(new string[]{"\n ", 	LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_item_regen), " : ", ((int)(player.regen * 10) / 10f).ToString()});
			Str.add(new string[]{"\n ",    LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_gold_own), " : ", GM.numString(GM.gold)});
		}
		else if(player.unlockStages[cursorId] >= player.unlockState_hornor)
		{		
			// Picks the singular text key when the scroll count is 1 or less and the plural one
			// otherwise, then fills in the hero name and the count.
			Str.add(new string[]{
				string.Format(
					LanguageManager.instance.getText(
						GM.summonScrolls[cursorId] <= 1 
						? LanguageManager.TEXTKEY.heroScene_unsummonedHero
						: LanguageManager.TEXTKEY.heroScene_unsummonedHero_plurality
					)
					, LanguageManager.instance.getText(LanguageManager.TEXTKEY.className_newbie + cursorId)
					, GM.summonScrolls[cursorId]
				)
			});
		}
		else if(player.unlockStages[cursorId] >= player.unlockState_dia)
		{					
			Str.add(new string[]{LanguageManager.instance.getText(LanguageManager.TEXTKEY.heroScene_lockedHero)});
		}
		else
		{		
			// A second parent of JOB.none means one required class. Otherwise both parent classes
			// are listed. The stage shown is the first parent's unlock stage.
			if(player.parents[cursorId][1] == Player.JOB.none)
			{
				Str.add(new string[]{LanguageManager.instance.getText(LanguageManager.TEXTKEY.hero_detail_locked_0), 
														player.unlockStages[(int)player.parents[cursorId][0]].ToString(), 
														LanguageManager.instance.getText(LanguageManager.TEXTKEY.hero_detail_locked_1)});
				Str.add(new string[]{"\n     ", LanguageManager.instance.getText(LanguageManager.TEXTKEY.className_newbie + (int)player.parents[cursorId][0])});
			}
			else
			{
				Str.add(new string[]{LanguageManager.instance.getText(LanguageManager.TEXTKEY.hero_detail_locked_0), 
														player.unlockStages[(int)player.parents[cursorId][0]].ToString(), 
														LanguageManager.instance.getText(LanguageManager.TEXTKEY.hero_detail_locked_1)});
				Str.add(new string[]{"\n     " + LanguageManager.instance.getText(LanguageManager.TEXTKEY.className_newbie + (int)player.parents[cursorId][0])});
				Str.add(new string[]{"\n     " + LanguageManager.instance.getText(LanguageManager.TEXTKEY.className_newbie + (int)player.parents[cursorId][1])});
			}		
			Str.add(new string[]{LanguageManager.instance.getText(LanguageManager.TEXTKEY.hero_detail_locked_2)});
		}
		
		detail.text = Str.get();
		
		updateThumnail();
	}
	
	void updateThumnail()
	{
		// The thumbnail is a vertical strip with one row per hero, picked from the top. With
		// height 0.1 and cursorId 2, y = 1 - 0.3 = 0.7.
		thumnailOffset.y = 1 - ((cursorId + 1) * thumnailOffset.height);
		thumnail.uvRect = thumnailOffset;
		
		// OnEnable runs before Start has cached player, so the UV is set but the tint is skipped
		// until player exists.
		if(player == null) return;
		if(player.IsUnlockeds == null) return;
        if (player.IsUnlockeds[cursorId])
        {
            _thumnailColor.a = 1;
        }
        else
        {
            _thumnailColor.a = .33f;
        }
        thumnail.color = _thumnailColor;
	}
	
	void updateItemNames()
	{
		for(int i=0;i<btnItems.Length;i++)
		{ 
			tempText = btnItems[i].GetComponentInChildren<Text>();
			
			// Adds a "! " marker to unlocked heroes whose four upgrade levels sum to 4 and whose
			// saved gold is zero.
			if(
				player.saveStats[i].lv_damage 
			+	player.saveStats[i].lv_hp
			+	player.saveStats[i].lv_critical 
			+	player.saveStats[i].lv_regen == 4
			&&
				player.saveStats[i].gold == 0f
			&&
				player.IsUnlockeds[i] == true)
			{
				tempText.text = Str.New(new string[]{"! ", LanguageManager.instance.getText(LanguageManager.TEXTKEY.className_newbie + i)});
			}
			else
			{
				tempText.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.className_newbie + i);
			}
		}
	}
	
	public void updateItems()
	{
		for(int i=0;i<btnItems.Length;i++)
		{ 
			if(player.IsUnlockeds[i])
			{ 
				// Animator states stand in for the button look: Highlighted for unlocked heroes
				// and Disabled for locked ones.
				btnItems[i].animator.Play("Highlighted");
			}
			else
			{
				btnItems[i].animator.Play("Disabled");
			}
		}
	}
	
	int getArtifactCount()
	{
		int _count = 0;
		// Counts only the slots the player has, so artifacts stored past artifactSlot are ignored.
		for(int i=0;i<player.artifactSlot;i++)
		{
			if(player.artifacts[i] != Player.ARTIFACT.none) _count ++;
		}
		return _count;
	}
}
