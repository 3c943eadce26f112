/*
 * Drives the post-run result screen: it shows the title, gold and tip, optionally waits on an
 * interstitial ad, then walks through each ten-stage milestone the run passed and plays reward
 * popups one after another. Coroutines chain the steps (checkAds → checkReward → per-milestone
 * clear, hero, slot and artifact checks). Player choices from UI buttons come back through public
 * callbacks that set flags, which the waiting coroutines poll. Rewards are written to Player,
 * GameManager and PlayerPrefs as they are granted, and continuing only becomes possible once
 * popupDone is set at the end of checkReward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResultScene : MonoBehaviour
{
    public static ResultScene instance;

    private GameManager GM;
    private SoundManager SM;
    private Player player;

    public Animator btnContinue;
    [HideInInspector]
    public Animation anim;
    public Text detail_gold;
    /// <summary>
    /// Each popup is an Animator whose GameObject is switched on and moved to the last sibling so
    /// it draws above the others; clearAllPopup switches them all off again.
    /// </summary>
    public Animator popupClear, popupNewHero, popupMoreSlot, popupSelectArtifact, popupNewArtifact, popupUpgradeArtifact, popupTooManyArtifact, popupDropArtifact;
    public Animator[] btnItems;
    public Text txtTitle, txtPickArtifact, txtDropArtifact, txtNewArtifact, txtUpgradeArtifact, txtNewHero;
    public RawImage imgNewHero;
    /// <summary>
    /// pickupItems always holds three distinct candidates; dropItems holds every owned slot plus
    /// one extra entry for the newly picked artifact.
    /// </summary>
    private Player.ARTIFACT[] pickupItems, dropItems;
    private int pickupCursor, dropCursor;
    private Player.ARTIFACT pickup, drop;
    public Image[] bgItems;
    public Animator[] btnDropItems;
    private RawImage[] imgItems, imgDropItems;
    public RawImage imgNew, imgUpgrade;
    /// <summary>
    /// Kept copy of the hero portrait's UV rect; only its y is changed per hero, so the starting
    /// width and height set the row size.
    /// </summary>
    private Rect imgNewHeroOffset;

    [SerializeField] private Text resource_dia;
    [SerializeField] private Text resource_heart;
    [SerializeField] private Text resource_timer;

    [SerializeField] private GameObject goWaitPopup;
    [SerializeField] private Text txtGameTip;

    private GameObject goBtnAdsSkip;

    public Text txtPopClear;
    public Text txtPopSlot_1, txtPopSlot_2, txtPopSlot_3;
    
    /// <summary>
    /// Seconds each informational popup stays before the next reward step runs.
    /// </summary>
    private float popupDuration = 2.5f;

    private bool isHeroUnlocked;
    private bool isPressed_continue;
    /// <summary>
    /// Blocks the Escape-to-continue path in Update until checkReward has finished every popup and
    /// the induce check.
    /// </summary>
    private bool popupDone;

    void Awake()
    {
        instance = this;

        anim = GetComponent<Animation>();
        
        imgNewHeroOffset = imgNewHero.uvRect;

        pickupItems = new Player.ARTIFACT[3];
        // One more than the slot maximum so the drop list can show every slot plus the new
        // artifact.
        dropItems = new Player.ARTIFACT[Player.artifactSlotMax + 1];
        // The artifact icon texture is treated as 26 equal columns; this rect is one column wide
        // and its x is moved per artifact.
        tempRect = new Rect(0f, 0f, 1f/26f, 1f);

        imgItems = new RawImage[3];
        // Overwrites whatever was assigned in the inspector with the "bg" child of each pick
        // button, so the two arrays stay aligned by index.
        bgItems = new Image[3];
        imgDropItems = new RawImage[Player.artifactSlotMax + 1];
        for (int i = 0; i < 3; i++)
        {
            imgItems[i] = btnItems[i].GetComponentInChildren<RawImage>();
            bgItems[i] = btnItems[i].transform.FindChild("bg").GetComponent<Image>();
        }
        for (int i = 0; i < Player.artifactSlotMax + 1; i++)
        {
            imgDropItems[i] = btnDropItems[i].GetComponentInChildren<RawImage>();
        }

        goBtnAdsSkip = goWaitPopup.transform.FindChild("btnSkip").gameObject;
    }
    
    void Start()
    {
        setup();
        clearAllPopup();

        txtTitle.text = string.Empty;
        detail_gold.text = string.Empty;

        txtGameTip.text = string.Empty;

        resource_timer.text = string.Empty;
    }
    void setup()
    {
        GM = GameManager.instance;
        SM = SoundManager.instance;
        player = Player.instance;
    }

    /// <summary>
    /// Called when a run ends; the continue button is hidden here and only re-enabled by
    /// checkReward once all rewards are shown.
    /// </summary>
    public void init()
    {
        btnContinue.SetTrigger("Normal");

        // The title is victory when at least one reward stage was passed without being cleared
        // before, otherwise the death text.
        if (isThereReward())
        {
            txtTitle.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.result_victory);
        }
        else
        {
            txtTitle.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.result_died);
        }
        detail_gold.text = GM.numString(GM.bounty) + LanguageManager.instance.getText(LanguageManager.TEXTKEY.result_gold);

        txtGameTip.text = player.deathTip;
        
        btnContinue.gameObject.SetActive(false);

        updateResource();

        popupDone = false;
        // Started by name so onSkipWaiting can stop it by the same name; Unity's
        // StopCoroutine(string) only reaches coroutines started with a string.
        StartCoroutine("checkAds");
    }

    private IEnumerator checkAds()
    {
        // The ad wait is skipped when the induce flag has already been passed or the cheat manager
        // reports Paid; either way checkReward runs afterwards.
        if(!player.isPassedInduce_3 && !CheatManager.instance.Paid)
        {
            goWaitPopup.SetActive(true);

            goBtnAdsSkip.SetActive(false);

            if (NPBinding.NetworkConnectivity.IsConnected)
            {
                InterstitialAdsManager.instance.showAd();

                // Countdown in steps of 0.1 per wait: the skip button appears once it falls below
                // 5 (about five waits in) and the ad state is reset once it falls below 0 (about
                // ten seconds), so a stuck ad cannot block the screen.
                float _timer = 10f;

                while (InterstitialAdsManager.instance.isShowingAds)
                {
                    yield return new WaitForSeconds(0.1f);

                    _timer -= 0.1f;
                    if(_timer < 5f && goBtnAdsSkip.activeSelf == false)
                    {
                        goBtnAdsSkip.SetActive(true);
                    }
                    if (_timer < 0f)
                    {
                        print("timeOut ads");
                        InterstitialAdsManager.instance.reset();

                        break;
                    }
                }
            }

            goWaitPopup.SetActive(false);
            yield return null;
        }

        // Without a network connection the wait popup opens and closes immediately and rewards
        // follow straight away.
        yield return StartCoroutine("checkReward");
    }

    /// <summary>
    /// Button handler for the skip button; it ends the ad wait early and starts the reward sequence
    /// itself, since the stopped checkAds will never reach its own call.
    /// </summary>
    public void onSkipWaiting()
    {
        goWaitPopup.SetActive(false);
        StopCoroutine("checkAds");

        StartCoroutine("checkReward");
    }

    private bool isThereReward() //더해지는 스테이지 보상들
    {
        // rewardStages and player.stageClears are indexed in parallel; a stage counts only when
        // lastStage is strictly greater than it.
        for (int i = 0; i < GM.rewardStages.Length; i++)
        {
            if (GM.lastStage > GM.rewardStages[i] && !player.stageClears[i])
            {
                return true;
            }
        }
        return false;
    }

    void Update()
    {
        // Input is ignored outside the result state, so Escape does nothing while another screen
        // is active.
        if (GM.state != GameManager.STATE.result) return;

        checkInput();

        // Escape acts as a back key: it continues only when no popup has focus and rewards are
        // done, otherwise it closes the focused induce, shop or diamond popup instead.
        if (isPressed_continue)
        {
            if (GM.getFocusedUI() == GameManager.UI_FOCUS.ingame && popupDone)
            {
                onContinue();
            }
            else if (GM.getFocusedUI() == GameManager.UI_FOCUS.popupInduce)
            {
                InduceManager.instance.onNo();
            }
            else if (GM.getFocusedUI() == GameManager.UI_FOCUS.popupShop)
            {
                GM.hideShopPopup();
            }
            else if (GM.getFocusedUI() == GameManager.UI_FOCUS.popupDiaPay)
            {
                GM.hideDiaPayPopup();
            } 
        }
    }

    public void updateResource()
    {
        string _s = "♦ " + GM.numString(player.dia);
        resource_dia.text = _s;

        // Unlimited hearts replace the count; otherwise the count is shown against a fixed 9.
        if (Player.instance.isPurchasedUnlimitedHearts)
        {
            _s = "♥ " + LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shop_unlimited);
        }
        else
        {
            _s = "♥ " + GM.numString(player.heart) + "/9";
        }
        // Both heart text and the timer text are blanked when the cheat manager reports Paid.
        resource_heart.text = CheatManager.instance.Paid ? string.Empty : _s;
    }

    public void updateResourceTimer(string _timer)
    {
        resource_timer.text = CheatManager.instance.Paid ? string.Empty : _timer;
    }

    void checkInput()
    {
        // The flag is reset every frame so one Escape press is acted on for only that frame.
        clearInput();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isPressed_continue = true;
        }
    }
    void clearInput()
    {
        isPressed_continue = false;
    }

    public void onContinue()
    {
        // The state check makes repeated presses harmless: after the first one the state is
        // upgrade and later calls return at once.
        if (GM.state != GameManager.STATE.result)
        {
            return;
        }
        else
        {
            GM.setState(GameManager.STATE.upgrade);
            SM.playSFX(SoundManager.SFX.start);

            txtTitle.text = string.Empty;
            detail_gold.text = string.Empty;

            txtGameTip.text = string.Empty;
        }
    }

    IEnumerator checkReward()
    {
        isHeroUnlocked = false;

        // One pass per full ten stages strictly below lastStage: lastStage 35 gives (34)/10 = 3
        // passes for milestones 10, 20, 30, while lastStage 30 gives 2 passes, for 10 and 20.
        for (int i = 0; i < (GM.lastStage - 1) / 10; i++)
        {
            yield return StartCoroutine(showPopupClear((i + 1) * 10));

            yield return StartCoroutine(checkNewHero((i + 1) * 10));
            // Once at least three heroes are unlocked the colosseum flag is set and saved, so this
            // notice is shown only the first time the count is reached.
            if (GM.getCountUnlockedHeroes() >= 3 && GameManager.instance.isColosseumOpened == false)
            {
                GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_colosseumOpened), 4.0f);
                GameManager.instance.isColosseumOpened = true;
                PlayerPrefs.SetInt("isColosseumOpened", 1);

                yield return new WaitForSeconds(2.0f);
            }

            // Same one-time pattern for the raid, based on heroes that are both unlocked and
            // cleared.
            if (GM.getCountUnlockedHeroesCleared() >= 3 && GameManager.instance.isRaidOpened == false)
            {
                GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_raidOpened), 4.0f);
                GameManager.instance.isRaidOpened = true;
                PlayerPrefs.SetInt("isRaidOpened", 1);

                yield return new WaitForSeconds(2.0f);
            }

            yield return StartCoroutine(checkNewSlot((i + 1) * 10));

            yield return StartCoroutine(checkNewArtifact((i + 1) * 10));

            // Hides this milestone's popups before the next milestone starts its own.
            clearAllPopup();
        }
        btnContinue.gameObject.SetActive(true);

        // Stats are pushed and saved before the induce check so rewards granted above are kept
        // even if the induce flow leaves this screen.
        GM.setPlayerStat();
        player.saveCommonStat();
        player.saveEtc();
        PlayerPrefs.Save();

        // isHeroUnlocked tells the induce check whether any hero was unlocked during this result
        // screen.
        yield return StartCoroutine(InduceManager.instance.checkInduce(isHeroUnlocked));

        yield return new WaitForSeconds(0.1f);
        popupDone = true;

        player.UpdateSlotCount();
        player.CheckOverlapedArtifact();
    }

    IEnumerator showPopupClear(int _stage)
    {
        // Only milestones at or beyond GM.lastLastStage get the clear popup; earlier ones pass
        // silently but still run the other checks.
        if (_stage >= GM.lastLastStage)
        {
            txtPopClear.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_clear_0) + _stage.ToString() + LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_clear_1);
            popupClear.gameObject.SetActive(true);
            popupClear.Play("ui_popClear", 0, 0);
            popupClear.transform.SetAsLastSibling();
            yield return new WaitForSeconds(popupDuration);
        }
    }

    /// <summary>
    /// Unlocks every hero that becomes eligible at this milestone, one popup each; marking the hero
    /// unlocked before asking again is what lets the loop end.
    /// </summary>
    IEnumerator checkNewHero(int _stage)
    {
        int _newHeroId = getNewHero(_stage);

        while (_newHeroId > -1)
        {
            player.IsUnlockeds[_newHeroId] = true;

            checkHeroCount();

            // Portraits sit in vertical rows counted from the top: with a row height of 0.125,
            // hero 2 gives y = 1 − 3 × 0.125 = 0.625.
            imgNewHeroOffset.y = 1f - (_newHeroId + 1) * imgNewHeroOffset.height;
            imgNewHero.uvRect = imgNewHeroOffset;
            // Class name keys are consecutive in TEXTKEY, so adding the hero id selects that
            // hero's name.
            txtNewHero.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.className_newbie + _newHeroId);
            popupNewHero.gameObject.SetActive(true);
            popupNewHero.Play("ui_popNewHero", 0, 0);
            popupNewHero.transform.SetAsLastSibling();
            isHeroUnlocked = true;

            yield return new WaitForSeconds(popupDuration);

            _newHeroId = getNewHero(_stage);
        }
    }

    private void checkHeroCount()
    {
        // The achievement is reported when all ten listed hero indices are unlocked; other indices
        // do not matter.
        if(player.IsUnlockeds[0] && player.IsUnlockeds[1] && player.IsUnlockeds[2] && player.IsUnlockeds[3] && 
            player.IsUnlockeds[6] && player.IsUnlockeds[7] && player.IsUnlockeds[8] &&
            player.IsUnlockeds[11] && player.IsUnlockeds[12] && player.IsUnlockeds[13])
        {
            NpManager.instance.reportAchievement(NpManager.ACHIEVEMENT.HeroCollector);
        }
    }

    /// <summary>
    /// Scratch values shared by getNewHero calls; they hold no state between calls.
    /// </summary>
    int _id;
    int _p;

    /// <summary>
    /// Returns the first locked hero whose two parents both meet their unlock stage, or -1. The
    /// first parent adds 1 and the second adds 10 to _p, so only 11 means both passed; a parent of
    /// JOB.none always passes.
    /// </summary>
    int getNewHero(int _stage)
    {
        for (int i = 0; i < player.IsUnlockeds.Length; i++)
        {
            if (!player.IsUnlockeds[i])
            {
                _p = 0;
                _id = (int) player.parents[i][0];
                if (_id == (int) Player.JOB.none)
                {
                    ++_p;
                }
                else if (_id == player.playerId)
                {
                    // For the hero just played, the milestone being processed is compared instead
                    // of saved stats, so unlocks appear at the milestone that earned them.
                    if (_stage >= player.unlockStages[_id])
                    {
                        print("daddy:" + player.parents[i][0] + " / " + _stage + " > " + player.unlockStages[_id]);
                        ++_p;
                    }
                }
                else if (player.saveStats[_id].lastStage >= player.unlockStages[_id])
                {
                    ++_p;
                }

                _id = (int) player.parents[i][1];
                if (_id == (int) Player.JOB.none)
                {
                    _p += 10;
                }
                else if (_id == player.playerId)
                {
                    if (_stage >= player.unlockStages[_id])
                    {
                        _p += 10;
                    }
                }
                else if (player.saveStats[_id].lastStage >= player.unlockStages[_id])
                {
                    _p += 10;
                }

                if (_p == 11)
                {
                    return i;
                }
            }
        }

        return -1;
    }


    IEnumerator checkNewSlot(int _stage)
    {
        // Granting the slot is saved at once, before the popup, so it is kept even if the sequence
        // is interrupted.
        if (isThereMoreSlot(_stage))
        {
            player.artifactSlot++;
            player.saveCommonStat();
            PlayerPrefs.Save();

            txtPopSlot_1.text = (player.artifactSlot - 1).ToString();
            txtPopSlot_2.text = player.artifactSlot.ToString();
            // Milestones still needed for the following slot: 0 picks the first text, 1 the
            // second, larger counts are prefixed to the third.
            int _c = countForNextSlot(_stage);
            if (_c == 0)
            {
                txtPopSlot_3.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_slotUnlocked_0);
            }
            else if (_c == 1)
            {
                txtPopSlot_3.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_slotUnlocked_1);
            }
            else
            {
                txtPopSlot_3.text = _c + LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_slotUnlocked_2);
            }
            popupMoreSlot.gameObject.SetActive(true);
            popupMoreSlot.Play("ui_popMoreSlot", 0, 0);
            popupMoreSlot.transform.SetAsLastSibling();

            yield return new WaitForSeconds(popupDuration);
        }
    }

    /// <summary>
    /// Totals ten-stage milestones across all heroes, using this milestone for the current hero and
    /// saved lastStage for the rest. Example: current at 20 gives 2, others at 35 and 10 give 3 and
    /// 1, total 6; if rewardBosses[artifactSlot] is 5, a slot is granted.
    /// </summary>
    bool isThereMoreSlot(int _stage)
    {
        if (player.artifactSlot >= Player.artifactSlotLimit) return false;

        int _n = 0;
        for (int i = 0; i < player.saveStats.Length; i++)
        {
            if (i == player.playerId)
            {
                _n += _stage / 10;
            }
            else
            {
                _n += player.saveStats[i].lastStage / 10;
            }
        }
        if (_n < GM.rewardBosses[player.artifactSlot])
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs after artifactSlot was raised, so it reports how many more milestones the next
    /// threshold needs; returns 0 at the slot limit.
    /// </summary>
    int countForNextSlot(int _stage)
    {
        if (player.artifactSlot >= Player.artifactSlotLimit) return 0;

        int _n = 0;
        for (int i = 0; i < player.saveStats.Length; i++)
        {
            if (i == player.playerId)
            {
                _n += _stage / 10;
            }
            else
            {
                _n += player.saveStats[i].lastStage / 10;
            }
        }
        if (_n < GM.rewardBosses[player.artifactSlot])
        {
            return GM.rewardBosses[player.artifactSlot] - _n;
        }
        // When the current threshold is already met, the distance to the one after it is returned.
        return GM.rewardBosses[player.artifactSlot + 1] - _n;
    }

    IEnumerator checkNewArtifact(int _stage)
    {
        for (int i = 0; i < GM.rewardStages.Length; i++)
        {
            // Only a reward stage hit exactly by this milestone and not cleared before opens the
            // artifact choice; it is marked cleared after the choice so it is never offered twice.
            if (_stage == GM.rewardStages[i] && !player.stageClears[i])
            {
                yield return StartCoroutine(selectArtifact());

                player.stageClears[i] = true;
            }
        }
    }

    void clearAllPopup()
    {
        popupClear.gameObject.SetActive(false);
        popupNewHero.gameObject.SetActive(false);
        popupMoreSlot.gameObject.SetActive(false);
        popupSelectArtifact.gameObject.SetActive(false);
        popupNewArtifact.gameObject.SetActive(false);
        popupUpgradeArtifact.gameObject.SetActive(false);
        popupTooManyArtifact.gameObject.SetActive(false);
        popupDropArtifact.gameObject.SetActive(false);
        goWaitPopup.SetActive(false);
    }

    /// <summary>
    /// After a pick: an owned artifact is levelled up; a new one goes into an empty slot if there
    /// is one; with all slots full the player may buy a slot with diamonds, else choose which
    /// artifact to drop.
    /// </summary>
    IEnumerator selectArtifact()
    {
        setPickupItems();
        showSelectArtifact();
        yield return StartCoroutine(pickArtifact());

        bool _isPickupNew = isNotThereThisArtifact(pickup);
        if (_isPickupNew)
        {
            // True when no slot within artifactSlot holds ARTIFACT.none, i.e. every slot is in
            // use.
            bool _isSlotFull = isNotThereThisArtifact(Player.ARTIFACT.none);
            if (_isSlotFull)
            {
                showTooManyArtifact();
                yield return new WaitForSeconds(popupDuration);

                isDiaPaidForSlot = false;
                // Diamond purchase is offered while fewer than 10 slots were bought that way; the
                // count indexes the price table.
                if (player.unlockedSlotByDia < 10)
                {
                    GM.showDiaPayPopup(GM.slotUnlockDiaPrices[player.unlockedSlotByDia], 0, 0, 0, 1, 0);
                    isDiaPopupOpened = true;
                    // Blocks until onDiaPaidForSlot or onPayForSlotLater clears isDiaPopupOpened.
                    yield return StartCoroutine(waitForDiaPopup());
                }
                updateResource();

                if (isDiaPaidForSlot)
                {
                    showNewArtifact();
                    // Puts the pickup into the first slot holding none; if no such slot exists
                    // within artifactSlot, artifacts are left unchanged.
                    exchangeArtifact(Player.ARTIFACT.none);
                    yield return new WaitForSeconds(popupDuration);
                }
                else
                {
                    setDropItems();
                    showDropArtifact();
                    yield return StartCoroutine("dropArtifact");

                    // Choosing the new artifact itself in the drop list means keeping the current
                    // set, so nothing is exchanged.
                    if (drop != pickup)
                    {
                        showNewArtifact();
                        exchangeArtifact(drop);
                        yield return new WaitForSeconds(popupDuration);
                    }
                }

            }
            else
            {
                showNewArtifact();
                exchangeArtifact(Player.ARTIFACT.none);
                yield return new WaitForSeconds(popupDuration);
            }
        }
        else
        {
            showUpgradeArtifact();
            upgradeArtifact();
            yield return new WaitForSeconds(popupDuration);
        }
    }

    private bool isDiaPopupOpened, isDiaPaidForSlot;

    /// <summary>
    /// Both diamond popup handlers end the wait; only this one marks the slot as paid.
    /// </summary>
    public void onDiaPaidForSlot()
    {
        SM.playSFX(SoundManager.SFX.click);
        isDiaPopupOpened = false;
        isDiaPaidForSlot = true;
    }

    public void onPayForSlotLater()
    {
        SM.playSFX(SoundManager.SFX.click);
        isDiaPopupOpened = false;
    }

    IEnumerator waitForDiaPopup()
    {
        while (isDiaPopupOpened)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    void showSelectArtifact()
    {
        popupSelectArtifact.gameObject.SetActive(true);
        popupSelectArtifact.Play("ui_popSelectArtifact", 0, 0);
        popupSelectArtifact.transform.SetAsLastSibling();
    }
    /// <summary>
    /// Picks three distinct random artifacts, skipping any the player already owns at level 10 by
    /// stepping forward and wrapping back to ApostleSword at artifactCount.
    /// </summary>
    void setPickupItems()
    {
        pickupItems[0] = (Player.ARTIFACT)Random.Range(0, Player.artifactCount);
        while (getArtifactLevel(pickupItems[0]) == 10)
        {
            pickupItems[0]++;
            if ((int)pickupItems[0] == Player.artifactCount)
            {
                pickupItems[0] = Player.ARTIFACT.ApostleSword;
            }
        }
        pickupItems[1] = (Player.ARTIFACT)Random.Range(0, Player.artifactCount);
        while (pickupItems[1] == pickupItems[0] || getArtifactLevel(pickupItems[1]) == 10)
        {
            pickupItems[1]++;
            if ((int)pickupItems[1] == Player.artifactCount)
            {
                pickupItems[1] = Player.ARTIFACT.ApostleSword;
            }
        }
        pickupItems[2] = (Player.ARTIFACT)Random.Range(0, Player.artifactCount);
        while (pickupItems[2] == pickupItems[0] || pickupItems[2] == pickupItems[1] || getArtifactLevel(pickupItems[2]) == 10)
        {
            pickupItems[2]++;
            if ((int)pickupItems[2] == Player.artifactCount)
            {
                pickupItems[2] = Player.ARTIFACT.ApostleSword;
            }
        }
        for (int i = 0; i < 3; i++)
        {
            // Moves the one-column rect to the artifact's column: artifact 3 gives x = 3/26 ≈
            // 0.115.
            tempRect.x = (int)pickupItems[i]*1f / 26f;
            imgItems[i].uvRect = tempRect;
        }
    }

    /// <summary>
    /// Button handlers store the chosen index; the picking and dropping coroutines read pickup and
    /// drop once their confirm flag is set.
    /// </summary>
    public void onSelect(int _index)
    {
        pickupCursor = _index;
        pickup = pickupItems[pickupCursor];
        updatePickupDetail();
        SM.playSFX(SoundManager.SFX.cursor);
    }
    public void onDropSelect(int _index)
    {
        dropCursor = _index;
        drop = dropItems[dropCursor];
        updateDropDetail();
        SM.playSFX(SoundManager.SFX.cursor);
    }

    IEnumerator pickArtifact()
    {
        // The middle of the three candidates is selected by default.
        pickupCursor = 1;
        pickup = pickupItems[pickupCursor];
        updatePickupDetail();
        isPickupConfirmed = false;

        while (!isPickupConfirmed)
        {
            // The highlight is redrawn every frame until onPickupConfirm sets the flag.
            updatePickupCursor();
            yield return new WaitForEndOfFrame();
        }
    }

    private bool isPickupConfirmed, isDropConfirmed;

    public void onPickupConfirm()
    {
        isPickupConfirmed = true;
        SM.playSFX(SoundManager.SFX.click);
    }

    /// <summary>
    /// Returns true when _this is in none of the first artifactSlot entries; slots beyond
    /// artifactSlot are not checked.
    /// </summary>
    bool isNotThereThisArtifact(Player.ARTIFACT _this)
    {
        bool _pass = true;
        for (int i = 0; i < player.artifactSlot; i++)
        {
            if (_this == player.artifacts[i])
            {
                _pass = false;
                break;
            }
        }
        return _pass;
    }

    void showTooManyArtifact()
    {
        popupTooManyArtifact.gameObject.SetActive(true);
        popupTooManyArtifact.Play("ui_popTooManyArtifact", 0, 0);
        popupTooManyArtifact.transform.SetAsLastSibling();
    }
    void showDropArtifact()
    {
        popupDropArtifact.gameObject.SetActive(true);
        popupDropArtifact.Play("ui_popDropArtifact", 0, 0);
        popupDropArtifact.transform.SetAsLastSibling();
    }
    void showNewArtifact()
    {
        tempRect.x = (int)pickup * 1f / 26f;
        imgNew.uvRect = tempRect;
        // A level add of 1 shows the level the artifact will have after this reward.
        txtNewArtifact.text = getArtifactDescription(pickup,1);
        popupNewArtifact.gameObject.SetActive(true);
        popupNewArtifact.Play("ui_popNewArtifact", 0, 0);
        popupNewArtifact.transform.SetAsLastSibling();

    }

    private void checkArtifactCount()
    {
        int _c = 0;
        for (int i = 0; i < player.artifactSlot; i++)
        {
            if (player.artifacts[i] != Player.ARTIFACT.none)
            {
                ++_c;
            }
        }
        // The achievement is reported once four or more slots hold an artifact.
        if (_c >= 4)
        {
            NpManager.instance.reportAchievement(NpManager.ACHIEVEMENT.ArtifactCollector);
        }
    }

    void showUpgradeArtifact()
    {
        tempRect.x = (int)pickup * 1f / 26f;
        imgUpgrade.uvRect = tempRect;
        txtUpgradeArtifact.text = getArtifactDescription(pickup,1);
        popupUpgradeArtifact.gameObject.SetActive(true);
        popupUpgradeArtifact.Play("ui_popNewArtifact", 0, 0);
        popupUpgradeArtifact.transform.SetAsLastSibling();
    }

    void setDropItems()
    {
        // The list is reset to none, filled with the owned slots, and the pickup goes into the
        // first empty entry, so buttons for entries still none are hidden.
        for (int i = 0; i < dropItems.Length; i++)
        {
            dropItems[i] = Player.ARTIFACT.none;
        }
        for (int i = 0; i < player.artifactSlot; i++)
        {
            dropItems[i] = player.artifacts[i];
        }
        for (int i = 0; i < dropItems.Length; i++)
        {
            if (dropItems[i] == Player.ARTIFACT.none)
            {
                dropItems[i] = pickup;
                break;
            }
        }
        for (int i = 0; i < dropItems.Length; i++)
        {
            if (dropItems[i] == Player.ARTIFACT.none)
            {
                btnDropItems[i].gameObject.SetActive(false);
            }
            else
            {
                btnDropItems[i].gameObject.SetActive(true);
                tempRect.x = (int)dropItems[i] * 1f / 26f;
                imgDropItems[i].uvRect = tempRect;
            }
        }
    }

    IEnumerator dropArtifact()
    {
        // The entry at index 1 is selected by default.
        dropCursor = 1;
        drop = dropItems[dropCursor];
        updateDropDetail();
        isDropConfirmed = false;

        while (!isDropConfirmed)
        {
            updateDropCursor();
            yield return new WaitForEndOfFrame();
        }
    }

    Rect tempRect;

    public void onDropConfirm()
    {
        isDropConfirmed = true;
        SM.playSFX(SoundManager.SFX.click);
    }

    /// <summary>
    /// Replaces the first slot holding _target with the pickup at level 1; with no match nothing is
    /// changed.
    /// </summary>
    void exchangeArtifact(Player.ARTIFACT _target)
    {
        for (int i = 0; i < player.artifactSlot; i++)
        {
            if (player.artifacts[i] == _target)
            {
                player.artifacts[i] = pickup;
                player.artifactLevels[i] = 1;
                break;
            }
        }
        checkArtifactCount();
    }
    void upgradeArtifact()
    {
        for (int i = 0; i < player.artifactSlot; i++)
        {
            // Raises the level of the first slot holding the pickup by one.
            if (player.artifacts[i] == pickup)
            {
                player.artifactLevels[i] += 1;
                break;
            }
        }
    }

    public Color highlighted, normal;
    void updatePickupCursor()
    {
        for (int i = 0; i < 3; i++)
        {
            if (pickupCursor == i)
            {
                bgItems[i].color = highlighted;
            }
            else
            {
                bgItems[i].color = normal;
            }
        }
    }

    void updatePickupDetail()
    {
        txtPickArtifact.text = getArtifactDescription(pickup, 1, true);
    }

    /// <summary>
    /// Returns the level of the last matching slot, or 0 when the artifact is not owned.
    /// </summary>
    int getArtifactLevel(Player.ARTIFACT _target)
    {
        int _level = 0;

        for (int i = 0; i < player.artifactSlot; i++)
        {
            if (_target == player.artifacts[i])
            {
                _level = player.artifactLevels[i];
            }
        }
        
        return _level;
    }

    void updateDropCursor()
    {
        // Loops over the slots plus the pickup entry, which matches the visible drop buttons.
        for (int i = 0; i < player.artifactSlot + 1; i++)
        {
            if (dropCursor == i)
            {
                btnDropItems[i].Play("Highlighted");
            }
            else
            {
                btnDropItems[i].Play("Normal");
            }
        }
    }
    void updateDropDetail()
    {
        // The pickup is shown at the level it would reach, the owned artifacts at their current
        // level.
        if (drop == pickup)
        {
            txtDropArtifact.text = getArtifactDescription(drop, 1, true);
        }
        else
        {
            txtDropArtifact.text = getArtifactDescription(drop, 0, true);
        }
    }

    string getArtifactDescription(Player.ARTIFACT _artifact, int _levelAdd, bool _isDetailed = false)
    {
        // Name and detail keys are consecutive per artifact, so adding the artifact's index
        // selects its text.
        Str.New(LanguageManager.instance.getText(LanguageManager.TEXTKEY.artifact_apostlesSword + (int)_artifact));
        int _level = getArtifactLevel(_artifact) + _levelAdd;

        // Levels of 10 or more are shown as "max": owned level 4 with a level add of 1 shows
        // "Lv.5", owned 9 plus 1 shows "Lv.max".
        Str.add(" Lv.", _level < 10 ? _level.ToString() : "max");
        string _result = Str.get();

        // The level line is taken out with Str.get before Str.New starts the detail text; the
        // detail part is only appended when _isDetailed is true.
        string _detail = Str.New(" : ", LanguageManager.instance.getText(LanguageManager.TEXTKEY.artifact_detail_apostlesSword + (int)_artifact));
        return Str.New(_result, _isDetailed ? _detail : string.Empty);
    }
}
