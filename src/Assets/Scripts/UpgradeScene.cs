/*
 * Runs the upgrade screen. The player picks one of four items (cursorId 0–3) and sees its current
 * stat, its next stat and the gold cost. Levels are bought with gold, or with dia through
 * GameManager's pay popup when gold runs short. The screen also spends hearts to start a battle,
 * offers rewarded video ads for dia or gold, hearts or a buff, and opens scroll popups that raise
 * an item's level or cap. GameManager (GM) holds gold, item levels and UI focus, and Player holds
 * hearts, dia and stats; this class reads and changes them and redraws. init must run on each
 * entry, and Update does nothing outside the upgrade state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UpgradeScene : MonoBehaviour
{

    /// <summary>
    /// Singleton set in Awake; other objects reach the screen through it.
    /// </summary>
    public static UpgradeScene instance;

    /// <summary>
    /// Cached in setup; a null GM is how init tells that setup has not run yet.
    /// </summary>
    GameManager GM;
    SoundManager SM;
    Player player;

    public Animator[] btnItems;
    public Animator btnBattle;
    public Animator btnBattle_lv1; //stage by stage
    public Animator btnUpgrade;
    public Animator btnAds;

    /// <summary>
    /// Hold the size of the last dia and heart ad rewards for the popup text; showAdDone overwrites
    /// them.
    /// </summary>
    int adDia = 1;
    int adHeart = 1;
    float adCooltime = 300f; //5분
    /// <summary>
    /// showAdDone compares GM.diaChargeGapSec with this: a channel 0 ad pays dia only when more
    /// than this many seconds have passed, and pays gold otherwise.
    /// </summary>
    float diaCooltime = 43200f; //12시간

    [HideInInspector] public Animation anim;

    public Text detail;
    public Text detail_gold;
    [SerializeField] Text resource_dia;
    [SerializeField] Text resource_heart;
    [SerializeField] Text resource_timer;
    public Text[] itemRates;

    /// <summary>
    /// Level caps per item, indexed by cursorId. updateItemLevelMaxes replaces entries 0 and 1 from
    /// the player's per-hero tables, so 120 holds only until the first updateDetail. Entries 2 and
    /// 3 stay at 50 and 25.
    /// </summary>
    int[] itemlevelMaxes = { 120, 120, 50, 25 };

    Text txtBtnBattle;
    Text txtBtnBattle_sub;

    /// <summary>
    /// Base gold prices per item, filled in setup and scaled by GM.costScale when a price is
    /// computed.
    /// </summary>
    float[] itemPrices;

    /// <summary>
    /// Selected item: 0 damage, 1 health, 2 critical, 3 regen, as the updateDetail cases show. It
    /// indexes itemLevels, itemlevelMaxes and itemPrices.
    /// </summary>
    int cursorId = 0;

    /// <summary>
    /// Lets the starter package popup open at most once per init; Update sets it and init clears
    /// it.
    /// </summary>
    bool isPackageChecked = false;

    [SerializeField] Animator btnAds_bounty;
    [SerializeField] Animator btnAds_heart;
    [SerializeField] Animator btnAds_buff;
    [SerializeField] GameObject popupAdAsk;

    /// <summary>
    /// Last gold reward from a channel 0 ad, computed in showAdDone.
    /// </summary>
    private float adBounty = 0f;
    /// <summary>
    /// Selects the reward showAdDone grants: 0 dia or gold, 1 hearts, 2 buff. onAdAsk sets it
    /// before the ad starts.
    /// </summary>
    int adChannel = 0;

    bool isPressed_item;
    bool isPressed_battle;
    bool isPressed_battle_lv1;
    bool isPressed_upgrade;
    bool isPressed_back;
    bool isPressed_upgrade_cheat;

    float scrollDelay = 0.2f;
    float scrollTimer = 0f;

    public GameObject btnLvUp;
    public GameObject btnMaxUp;

    /// <summary>
    /// Hides the ad popup at start so it opens only through showAdAsk.
    /// </summary>
    void Awake()
    {
        instance = this;

        anim = GetComponent<Animation>();

        popupAdAsk.SetActive(false);
    }

    void Start()
    {
        setup();
    }

    /// <summary>
    /// Looks up the managers and the battle button's two labels by the child names "Text" and
    /// "Text_sub". init calls it again when GM is still null.
    /// </summary>
    void setup()
    {
        GM = GameManager.instance;
        SM = SoundManager.instance;
        player = Player.instance;

        itemPrices = new float[] { 40, 30, 1000, 2000 };

        txtBtnBattle = btnBattle.transform.FindChild("Text").GetComponent<Text>();
        txtBtnBattle_sub = btnBattle.transform.FindChild("Text_sub").GetComponent<Text>();

        resource_timer.text = string.Empty;
    }

    /// <summary>
    /// Refreshes the ad button states once per second for as long as the coroutine runs, since ad
    /// readiness can change without any input.
    /// </summary>
    IEnumerator checkIsAdReady()
    {
        while (true)
        {
            updateBtnAds();
            yield return new WaitForSeconds(1f);
        }
    }

    //==================================================================

    public void init()
    {
        // 여러 씬을 옮겨 다니며 게임을 하다가 보니 Awake() Start() 절차를 밟지 못하는 경우가 존재.
        if(GM == null)
        {
            setup();
        }

        // Each entry starts on item 0. updateDetail runs before updateUpgrade because it reloads
        // the level caps that updateUpgrade checks.
        cursorId = 0;

        updateResource();
        updateRates();
        updateDetail();
        updateUpgrade();
        updateBtnAds();
        updateBtnStart();

        // Started by name, so StopCoroutine("checkIsAdReady") can end it.
        StartCoroutine("checkIsAdReady");

        // Lets Update offer the starter packages again on this visit.
        isPackageChecked = false;
    }

    void OnEnable()
    {
    }

    void Update()
    {
        // All per-frame work, Escape handling included, is skipped unless GameManager is in the
        // upgrade state.
        if (GM.state != GameManager.STATE.upgrade) return;

        {
            GameTip.instance.show(GameTip.GAMETIP.upgradeScene);

            // The package popup waits until GM.isGameTipPassed[2] is set and StarterPackageManager
            // reports that it should show.
            if (GM.isGameTipPassed[2] && isPackageChecked == false && StarterPackageManager.instance.checkIfHaveToShow())
            {
                StarterPackageManager.instance.showPackages();
                isPackageChecked = true;
            }
        }

        checkInput();

        // Escape closes whatever holds GM's UI focus, one layer per press. The screen is left only
        // when the game itself has focus; otherwise the open popup closes. As a last resort
        // StarterPackageManager gets a chance to close its own panel.
        if (isPressed_back)
        {
            if (GM.getFocusedUI() == GameManager.UI_FOCUS.game)
                onBack();
            else if (GM.getFocusedUI() == GameManager.UI_FOCUS.popupAB)
                GM.hidePopupAB();
            else if (GM.getFocusedUI() == GameManager.UI_FOCUS.popupAdAsk)
                hideAdAsk();
            else if (GM.getFocusedUI() == GameManager.UI_FOCUS.popupShop)
                GM.hideShopPopup();
            else if (GM.getFocusedUI() == GameManager.UI_FOCUS.popupDiaPay)
                GM.hideDiaPayPopup();
            else if (StarterPackageManager.instance.checkBack() == true)
            { }
        }
    }

    /// <summary>
    /// Adds 1000 dia and saves through player.saveEtc and PlayerPrefs.Save so the change survives a
    /// restart, then redraws the counters.
    /// </summary>
    public void onCheat()
    {
        player.dia += 1000;

        player.saveEtc();

        PlayerPrefs.Save();

        updateResource();
    }

    /// <summary>
    /// Remember a battle request blocked by zero hearts, so onDiaPaidForHeart can start it once dia
    /// has been paid.
    /// </summary>
    bool isForBattle = false;
    bool isForBattleFromLastStage = false;

    public void onBattle(bool _isFromLastStage)
    {
        if (GM.state != GameManager.STATE.upgrade) return;

        GM.hideShopPopup();
        GM.hideBountyGetPopup();

        // Hearts are spent only when the player has neither unlimited hearts nor
        // CheatManager.instance.Paid set.
        if (player.isPurchasedUnlimitedHearts == false && CheatManager.instance.Paid == false)
        {
            // With no hearts the battle waits: the pay popup asks for 3 dia and the request is
            // stored for onDiaPaidForHeart.
            if (player.heart == 0)
            {
                int numNeeded = 3;

                isForBattle = true;
                isForBattleFromLastStage = _isFromLastStage;
                GM.showDiaPayPopup(numNeeded, 0, 0, 1);

                SM.playSFX(SoundManager.SFX.error);

                return;
            }
            else
            {
                player.heart--;

                // Calls GM.initLastHeartChargeTime when 8 or more hearts remain after spending
                // one, e.g. going from 9 to 8.
                if (player.heart >= 8)
                {
                    GM.initLastHeartChargeTime();
                }
            }
        }

        updateResource();

        GM.startBattle(_isFromLastStage);

        SM.playSFX(SoundManager.SFX.start);
    }

    public void onUpgrade()
    {
        // Stops at the level cap of the selected item; the caps are those loaded by the last
        // updateDetail.
        if (
               (cursorId == 0 && GM.itemLevels[0] >= itemlevelMaxes[0])
            || (cursorId == 1 && GM.itemLevels[1] >= itemlevelMaxes[1])
            || (cursorId == 2 && GM.itemLevels[2] >= itemlevelMaxes[2])
            || (cursorId == 3 && GM.itemLevels[3] >= itemlevelMaxes[3])
            )
        {
            SM.playSFX(SoundManager.SFX.error);
            return;
        }

        // Price is the base price times GM.costScale, and five times that when the current level
        // is a multiple of 10, level 0 included. E.g. item 0 at level 10 with a scale of 1.5 costs
        // 40 × 1.5 × 5 = 300, truncated to int.
        float cScale = GM.costScale(GM.itemLevels[cursorId], cursorId == 3);
        if (GM.itemLevels[cursorId] % 10 == 0) cScale *= 5f;
        int bPrice = (int)(itemPrices[cursorId] * cScale);

        // On success the gold is spent and the item and player level rise. Stats are then
        // recomputed through GM, and the detail and button are redrawn.
        if (GM.gold >= bPrice)
        {
            GM.gold -= bPrice;
            GM.itemLevels[cursorId]++;
            player.level++;
            GM.updatePlayerStat();
            GM.setPlayerStat();
            updateUpgrade();
            updateDetail();
            updateUpgrade();
            checkUpdateMax();
            SM.playSFX(SoundManager.SFX.click);
        }
        else
        {
            // Dia needed is the gold shortfall divided by GM.getGoldPricing(), rounded up. A
            // shortfall of 150 with pricing 40 gives 3, plus 1 for the remainder, so 4; a
            // shortfall of 160 gives exactly 4.
            int numNeeded = (int)((bPrice - GM.gold) / GM.getGoldPricing() + (((bPrice - GM.gold) % GM.getGoldPricing()) > 0 ? 1 : 0));

            GM.showDiaPayPopup(numNeeded, bPrice - GM.gold, bPrice);

            SM.playSFX(SoundManager.SFX.error);
        }
    }

    /// <summary>
    /// Selecting an item only moves the cursor and redraws; nothing is bought.
    /// </summary>
    public void onItem(int _index)
    {
        if (GM.state != GameManager.STATE.upgrade) return;

        cursorId = _index;
        updateDetail();
        updateUpgrade();

        SM.playSFX(SoundManager.SFX.cursor);
    }

    public void onBack()
    {
        if (GM.state != GameManager.STATE.upgrade) return;
        GM.hideBountyGetPopup();
        GM.hideShopPopup();
        // Returns to hero selection, with the bounty and shop popups hidden first.
        GM.setState(GameManager.STATE.selectHero, 0);

        SM.playSFX(SoundManager.SFX.back);
    }

    public void showAdAsk()
    {
        // SetAsLastSibling draws the popup above its siblings in the UI hierarchy. Focus is taken
        // so that Escape closes it through Update.
        popupAdAsk.SetActive(true);
        popupAdAsk.transform.SetAsLastSibling();

        updateBtnAds();

        GM.takeFocus(GameManager.UI_FOCUS.popupAdAsk);

        SM.playSFX(SoundManager.SFX.click);
    }

    public void hideAdAsk()
    {
        popupAdAsk.SetActive(false);

        // Gives back the focus taken in showAdAsk.
        GM.releaseFocus();

        SM.playSFX(SoundManager.SFX.back);
    }

    public void onAdAsk(int _channel)
    {
        // Same conditions updateBtnAds uses to grey the buttons: no ad ready, hearts already at 9
        // or more for channel 1, or a buff still active for channel 2.
        if (VideoAdsManager.instance.isReady() == false
            || (_channel == 1 && player.heart >= 9)
            || (_channel == 2 && player.buff > 0))
        {
            SM.playSFX(SoundManager.SFX.error);
            return;
        }

        // Stored for showAdDone, which reads it after the ad ends.
        adChannel = _channel;

        StartCoroutine(showAd());

        SM.playSFX(SoundManager.SFX.click);
    }

    public void updateResource()
    {
        string str;

        str = Str.New("♦ ", GM.numString(player.dia));
        resource_dia.text = str;

        // Hearts read as "n/9", or as the unlimited text when that was bought. When
        // CheatManager.instance.Paid is set, the heart label is left empty.
        if (player.isPurchasedUnlimitedHearts)
        {
            str = Str.New("♥ ", LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_shop_unlimited, LanguageManager.LANGUAGE.none));
        }
        else
        {
            str = Str.New("♥ ", GM.numString(player.heart), "/9");
        }
        resource_heart.text = CheatManager.instance.Paid ? string.Empty : str;
    }

    public void updateResourceTimer(string _timer)
    {
        // Same rule as the heart label: the timer is blank when Paid is set.
        resource_timer.text = CheatManager.instance.Paid ? string.Empty : _timer;
    }

    void updateBtnStart()
    {
        string str;

        str = LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_button_battle_0, LanguageManager.LANGUAGE.none);
        txtBtnBattle.text = str;

        // The sub label shows the first stage of the section containing GM.lastStage, via
        // GM.getSectionFirstStage.
        str = Str.New(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_button_battle_1, LanguageManager.LANGUAGE.none), GM.getSectionFirstStage(GM.lastStage).ToString());
        txtBtnBattle_sub.text = str;
    }

    void updateRates()
    {
        // Each rate becomes a row of plus signs; see getItemRateText.
        itemRates[0].text = getItemRateText(player.upgradeDamage);
        itemRates[1].text = getItemRateText(player.upgradeHp);
        itemRates[2].text = getItemRateText(player.upgradeCriRate);
        itemRates[3].text = getItemRateText(player.upgradeRegen);
    }

    /// <summary>
    /// Uses the same scaling as onUpgrade but returns the price as a float, without truncation.
    /// </summary>
    float getItemPrice(int _index)
    {
        float cScale = GM.costScale(GM.itemLevels[_index], cursorId == 3);
        if (GM.itemLevels[_index] % 10 == 0) cScale *= 5f;

        return (itemPrices[_index] * cScale);
    }

    /// <summary>
    /// Builds the selected item's description with the Str builder. It holds the name with level
    /// over cap, an explanation line, the current value -&gt; next value, and the gold cost. At the
    /// cap, " max" replaces the next value and the cost is left out. Gold owned goes to
    /// detail_gold, padded with five line breaks.
    /// </summary>
    public void updateDetail()
    {
        // Caps are reloaded first, so the level display and the max checks below use the current
        // hero's values.
        updateItemLevelMaxes();

        // Multiplier for the next level, used by the damage preview only.
        float _scale = GM.upgradeScale(GM.itemLevels[cursorId] + 1);
        Str.clear();
        switch (cursorId)
        {
            case 0:
                Str.add(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_item_damage, LanguageManager.LANGUAGE.none), " lv.", GM.itemLevels[cursorId].ToString());

                // A cap of 200 or more gets a " max" suffix after the number.
                if (itemlevelMaxes[0] >= 200) Str.add(" / ", itemlevelMaxes[0].ToString(), " max");
                else Str.add(" / ", itemlevelMaxes[0].ToString());

                Str.add("\n ", (LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_damage, LanguageManager.LANGUAGE.none)));
                Str.add("\n\n ", GM.numString(player.damage));
                // Next damage is base damage × GM.upgradeScale(level + 1) × player.upgradeDamage.
                Str.add(" -> ", GM.itemLevels[0] < itemlevelMaxes[0] ? GM.numString(player.baseDamage * _scale * player.upgradeDamage) : " max");

                if (GM.itemLevels[0] < itemlevelMaxes[0]) Str.add("\n\n ", GM.numString(getItemPrice(0)), LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_gold_need, LanguageManager.LANGUAGE.none));

                Str.add("\n");
                break;
            case 1:
                Str.add(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_item_health, LanguageManager.LANGUAGE.none), " lv.", GM.itemLevels[cursorId].ToString());

                if (itemlevelMaxes[1] >= 200) Str.add(" / ", itemlevelMaxes[1].ToString(), " max");
                else Str.add(" / ", itemlevelMaxes[1].ToString());

                Str.add("\n ", (LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_hp, LanguageManager.LANGUAGE.none)));
                Str.add("\n\n ", GM.numString(player.hpMax));
                Str.add(" -> ", GM.itemLevels[1] < itemlevelMaxes[1] ? GM.numString(player.baseHp * GM.upgradeScale_hp(GM.itemLevels[cursorId] + 1) * player.upgradeHp) : " max");

                if (GM.itemLevels[1] < itemlevelMaxes[1]) Str.add("\n\n ", GM.numString(getItemPrice(1)), LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_gold_need, LanguageManager.LANGUAGE.none));

                Str.add("\n");
                break;
            case 2:
                Str.add(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_item_critical, LanguageManager.LANGUAGE.none), " lv.", GM.itemLevels[cursorId].ToString());
                Str.add(" / ", itemlevelMaxes[2].ToString());
                Str.add("\n ", (LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_critical, LanguageManager.LANGUAGE.none)));
                // Shown truncated to one decimal: 12.37 becomes 123, then 12.3.
                Str.add("\n\n ", (((int)(player.criRate * 10)) / 10f).ToString());

                if (GM.itemLevels[2] < itemlevelMaxes[2])
                {
                    // The next critical rate adds player.upgradeCriRate once.
                    Str.add(" -> ", (((int)((player.criRate + player.upgradeCriRate) * 10)) / 10f).ToString());
                    Str.add("\n\n ", GM.numString(getItemPrice(2)), LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_gold_need, LanguageManager.LANGUAGE.none));
                }
                else
                {
                    Str.add(" max");
                }

                Str.add("\n");
                break;
            case 3:
                Str.add(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_item_regen, LanguageManager.LANGUAGE.none), " lv.", GM.itemLevels[cursorId].ToString());
                Str.add(" / ", itemlevelMaxes[3].ToString());
                Str.add("\n ", (LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_regen, LanguageManager.LANGUAGE.none)));
                Str.add("\n\n ", (((int)(player.regen * 10)) / 10f).ToString());

                if (GM.itemLevels[3] < itemlevelMaxes[3])
                {
                    // The next regen adds player.upgradeRegen twice, e.g. regen 3.0 with
                    // upgradeRegen 0.25 shows 3.5.
                    Str.add(" -> ", (((int)((player.regen + player.upgradeRegen * 2) * 10)) / 10f).ToString());
                    Str.add("\n\n ", GM.numString(getItemPrice(3)), LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_gold_need, LanguageManager.LANGUAGE.none));
                }
                else
                {
                    Str.add(" max");
                }

                Str.add("\n");
                break;
        }
        detail.text = Str.get();
        detail_gold.text = Str.New("\n\n\n\n\n" , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgrade_detail_gold_own, LanguageManager.LANGUAGE.none), " :\n", GM.numString(GM.gold));

        updateBtnMaxUpVisible();
    }

    /// <summary>
    /// Sets the upgrade button's animator trigger. It is "Highlighted" when the item is below its
    /// cap and GM.gold covers the price (truncated to int as in onUpgrade), and "Disabled"
    /// otherwise.
    /// </summary>
    public void updateUpgrade()
    {
        if (
               (cursorId == 0 && GM.itemLevels[0] >= itemlevelMaxes[0])
            || (cursorId == 1 && GM.itemLevels[1] >= itemlevelMaxes[1])
            || (cursorId == 2 && GM.itemLevels[2] >= itemlevelMaxes[2])
            || (cursorId == 3 && GM.itemLevels[3] >= itemlevelMaxes[3])
            )
        {
            btnUpgrade.SetTrigger("Disabled");
        }
        else
        {
            float cScale = GM.costScale(GM.itemLevels[cursorId], cursorId == 3);
            if (GM.itemLevels[cursorId] % 10 == 0) cScale *= 5f;
            float bPrice = (itemPrices[cursorId] * cScale);

            if (GM.gold >= (int)bPrice) btnUpgrade.SetTrigger("Highlighted");
            else btnUpgrade.SetTrigger("Disabled");
        }
    }

    /// <summary>
    /// Each ad button lights only when VideoAdsManager has an ad ready. The heart and buff buttons
    /// also need the conditions onAdAsk accepts.
    /// </summary>
    void updateBtnAds()
    {
        if (VideoAdsManager.instance.isReady())
            btnAds_bounty.SetTrigger("Highlighted");
        else
            btnAds_bounty.SetTrigger("Disabled");

        if (VideoAdsManager.instance.isReady() && player.heart < 9)
            btnAds_heart.SetTrigger("Highlighted");
        else
            btnAds_heart.SetTrigger("Disabled");

        if (VideoAdsManager.instance.isReady() && player.buff == 0)
            btnAds_buff.SetTrigger("Highlighted");
        else
            btnAds_buff.SetTrigger("Disabled");

        // With Paid set, the heart button is hidden and the other two sit at x ±200; otherwise
        // they sit at x ±350. The y is -180 in both cases.
        if (CheatManager.instance.Paid)
        {
            btnAds_bounty.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200f, -180f);
            btnAds_heart.transform.parent.gameObject.SetActive(false);
            btnAds_buff.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f, -180f);
        }
        else
        {
            btnAds_bounty.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-350f, -180f);
            btnAds_buff.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(350f, -180f);
        }
    }

    /// <summary>
    /// Reports the achievement once the levels reach 100, 100, 50 and 25. These thresholds are
    /// separate from itemlevelMaxes.
    /// </summary>
    void checkUpdateMax()
    {
        if (GM.itemLevels[0] >= 100 && GM.itemLevels[1] >= 100 && GM.itemLevels[2] >= 50 && GM.itemLevels[3] >= 25)
        {
            NpManager.instance.reportAchievement(NpManager.ACHIEVEMENT.Perfactionist, true);
        }
    }

    /// <summary>
    /// Plays a rewarded video and grants the reward for adChannel. BGM is muted during the ad and
    /// restored afterwards, and the ad state is polled every 0.1 s for up to 60 s.
    /// </summary>
    IEnumerator showAd()
    {
        float _volume = SoundManager.instance.sourceBGM.volume;
        SoundManager.instance.sourceBGM.volume = 0;

        VideoAdsManager.instance.showAd();

        float _timer = 60f;
        // Becomes true only if isShowingAd is true at the first check; an ad that is not showing
        // at that moment grants nothing.
        bool didWatchAds = false;
        while (VideoAdsManager.instance.isShowingAd)
        {
            didWatchAds = true;
            yield return new WaitForSeconds(0.1f);
            _timer -= 0.1f;
            // After about 600 polls the popup is closed and the ad counts as not watched.
            if (_timer < 0)
            {
                hideAdAsk();
                didWatchAds = false;
                break;
            }
        }

        SoundManager.instance.sourceBGM.volume = _volume;

        // The reward coroutine, including its 2 s pause, finishes before the ad charge time is
        // reset.
        if (didWatchAds)
        {
            yield return StartCoroutine(showAdDone());
            GM.initLastAdChargeTime();
            player.isVideoAdFirstWatched = true;
        }

        // Saved and redrawn on every path, whether the ad was watched or not.
        player.saveEtc();

        PlayerPrefs.Save();

        updateDetail();
        updateUpgrade();
        updateResource();

        GM.hideBountyGetPopup();
    }

    /// <summary>
    /// Grants the reward for adChannel and shows its message for 2 s. It then waits those 2 s, so
    /// showAd continues only afterwards.
    /// </summary>
    IEnumerator showAdDone()
    {
        switch (adChannel)
        {
            case 0:
                //DIA 보상
                if (GM.diaChargeGapSec > diaCooltime)
                {
                    // Random.Range with int bounds excludes the upper bound, so this yields 0, 1
                    // or 2, giving 1, 3 or 5 dia.
                    adDia = UnityEngine.Random.Range(0, 3) * 2 + 1;
                    player.dia += adDia;

                    GM.initLastDiaChargeTime();
                    GM.showMessagePopup(Str.New(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_surprise, LanguageManager.LANGUAGE.none), GM.numString(adDia), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_diaGet, LanguageManager.LANGUAGE.none)), 2f);
                }
                else
                {
                    // Gold is three times the rounded stage bounty for GM.lastStage; e.g. a bounty
                    // of 41.6 rounds to 42 and pays 126.
                    adBounty = Monster.instance.calculateRewardBounty(GM.lastStage);
                    adBounty = Mathf.Round(adBounty) * 3f;

                    // Values 0–4 out of 0–99 give a 5 in 100 chance of multiplying the gold by
                    // ten.
                    if (UnityEngine.Random.Range(0, 100) < 5) adBounty *= 10f;
                    
                    GM.gold += adBounty;
                    GM.setPlayerStat();
                    GM.showMessagePopup(Str.New(GM.numString(adBounty), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_bountyGet, LanguageManager.LANGUAGE.none)), 2f);
                }

                player.isBountyAdWatched = true;
                break;
            case 1:
                // 5% chance of 5 hearts instead of 1, which can take hearts past 9.
                if (UnityEngine.Random.Range(0, 100) < 5)
                {
                    adHeart = 5;
                    player.heart += 5;
                    GM.showMessagePopup(Str.New(adHeart.ToString(), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_heartsGet, LanguageManager.LANGUAGE.none)), 2f);
                }
                else
                {
                    adHeart = 1;
                    player.heart ++;
                    GM.showMessagePopup(Str.New(adHeart.ToString(), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_heartGet, LanguageManager.LANGUAGE.none)), 2f);
                }
                break;
            case 2:
                // Even split between buff 1 (damage) and buff 2 (health), both shown as +20%.
                if (UnityEngine.Random.Range(0, 100) < 50)
                {
                    player.buff = 1;
                    GM.showMessagePopup(Str.New("+20%", LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_buffDamageGet, LanguageManager.LANGUAGE.none)), 2f);
                }
                else
                {
                    player.buff = 2;
                    GM.showMessagePopup(Str.New("+20%", LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_buffHealthGet, LanguageManager.LANGUAGE.none)), 2f);
                }
                break;
        }

        SM.playSFX(SoundManager.SFX.start);

        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Raises the selected item and the player level like onUpgrade's success branch, without
    /// spending GM.gold here, then saves and redraws.
    /// </summary>
    public void onDiaPaidForGold()
    {
        GM.itemLevels[cursorId]++;
        player.level++;
        GM.updatePlayerStat();
        GM.setPlayerStat();
        PlayerPrefs.Save();
        updateResource();
        updateDetail();
        updateUpgrade();

        SM.playSFX(SoundManager.SFX.click);
    }

    /// <summary>
    /// When a battle was waiting on hearts, this spends one heart, saves and starts that battle
    /// with the stored last-stage flag. Otherwise it only redraws the counters.
    /// </summary>
    public void onDiaPaidForHeart()
    {
        if (isForBattle)
        {
            // Cleared before starting, so a later payment does not start a second battle.
            isForBattle = false;
            player.heart--;
            player.saveEtc();
            PlayerPrefs.Save();
            updateResource();
            GM.startBattle(isForBattleFromLastStage);
            SM.playSFX(SoundManager.SFX.start);
        }
        else
        {
            updateResource();
            SM.playSFX(SoundManager.SFX.click);
        }
    }

    //==================================================================

    void checkInput()
    {
        // Flags are cleared each frame so a press lasts one frame; only Escape is read, as
        // isPressed_back.
        clearInput();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isPressed_back = true;
        }
    }

    void clearInput()
    {
        isPressed_item = false;
        isPressed_battle = false;
        isPressed_battle_lv1 = false;
        isPressed_upgrade = false;
        isPressed_back = false;
        isPressed_upgrade_cheat = false;
    }

    /// <summary>
    /// The number of plus signs is (int)(rate × 5 − 1.5): 1.0 gives 3, 0.5 gives 1, and 0.3 or less
    /// gives none. Shares the Str builder with updateDetail, so the two must not interleave.
    /// </summary>
    string getItemRateText(float _rate)
    {
        Str.clear();

        for (int i = 0; i < (int)(_rate * 5 - 1.5f); i++) Str.add("+");

        return Str.get();
    }

    /// <summary>
    /// Scroll buttons appear only for damage and health, the two items whose caps come from
    /// per-hero tables.
    /// </summary>
    void updateBtnMaxUpVisible()
    {
        bool _visible = cursorId == 0 || cursorId == 1;

        btnLvUp.SetActive(_visible);
        btnMaxUp.SetActive(_visible);
    }

    /// <summary>
    /// Cursor 0 means damage scrolls and anything else health, since the buttons are visible only
    /// for items 0 and 1. With a scroll, the popup shows the scroll count, and its confirm uses
    /// one, reloads the caps and redraws. Without one, confirm shows the no-scroll message for 4 s.
    /// </summary>
    public void onShowMaxUp()
    {
        if (cursorId == 0)
        {
            if (GM.getIsThereScroll(SCROLL_TYPE.DamageMaxUp))
            {
                GM.showPopupAB(
                          LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_dmgMaxScroll_title, LanguageManager.LANGUAGE.none)
                        , string.Format(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_dmgMaxScroll_message, LanguageManager.LANGUAGE.none), GM.damageMaxUpScrollCount)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_useScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_payDia_btnLater, LanguageManager.LANGUAGE.none)
                        , delegate() { GM.useScroll(SCROLL_TYPE.DamageMaxUp); GM.hidePopupAB(); updateItemLevelMaxes(); updateDetail(); }
                        , delegate() { GM.hidePopupAB(); }
                        );
            }
            else
            {
                GM.showPopupAB(
                          LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_dmgMaxScroll_title, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_dmgMaxScroll_message_noScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_useScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_payDia_btnLater, LanguageManager.LANGUAGE.none)
                        , delegate() { GM.hidePopupAB(); GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_noScroll, LanguageManager.LANGUAGE.none), 4f); }
                        , delegate() { GM.hidePopupAB(); }
                        );
            }
        }
        else
        {
            if (GM.getIsThereScroll(SCROLL_TYPE.HealthMaxUp))
            {
                GM.showPopupAB(
                          LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_hpMaxScroll_title, LanguageManager.LANGUAGE.none)
                        , string.Format(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_hpMaxScroll_message, LanguageManager.LANGUAGE.none), GM.healthMaxUpScrollCount)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_useScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_payDia_btnLater, LanguageManager.LANGUAGE.none)
                        , delegate() { GM.useScroll(SCROLL_TYPE.HealthMaxUp); GM.hidePopupAB(); updateItemLevelMaxes(); updateDetail(); }
                        , delegate() { GM.hidePopupAB(); }
                        );
            }
            else
            {
                GM.showPopupAB(
                          LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_hpMaxScroll_title, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_hpMaxScroll_message_noScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_useScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_payDia_btnLater, LanguageManager.LANGUAGE.none)
                        , delegate() { GM.hidePopupAB(); GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_noScroll, LanguageManager.LANGUAGE.none), 4f); }
                        , delegate() { GM.hidePopupAB(); }
                        );
            }
        }
    }

    /// <summary>
    /// Same flow as onShowMaxUp with level-up scrolls; using one redraws the detail without a
    /// separate cap reload.
    /// </summary>
    public void onShowLvUp()
    {
        if (cursorId == 0)
        {
            if (GM.getIsThereScroll(SCROLL_TYPE.DamageLvUp))
            {
                GM.showPopupAB(
                          LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_dmgLvScroll_title, LanguageManager.LANGUAGE.none)
                        , string.Format(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_dmgLvScroll_message, LanguageManager.LANGUAGE.none), GM.damageLevelUpScrollCount)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_useScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_payDia_btnLater, LanguageManager.LANGUAGE.none)
                        , delegate() { GM.useScroll(SCROLL_TYPE.DamageLvUp); GM.hidePopupAB(); updateDetail(); }
                        , delegate() { GM.hidePopupAB(); }
                        );
            }
            else
            {
                GM.showPopupAB(
                          LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_dmgLvScroll_title, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_dmgLvScroll_message_noScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_useScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_payDia_btnLater, LanguageManager.LANGUAGE.none)
                        , delegate() { GM.hidePopupAB(); GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_noScroll, LanguageManager.LANGUAGE.none), 4f); }
                        , delegate() { GM.hidePopupAB(); }
                        );
            }
        }
        else
        {
            if (GM.getIsThereScroll(SCROLL_TYPE.HealthLvUp))
            {
                GM.showPopupAB(
                          LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_hpLvScroll_title, LanguageManager.LANGUAGE.none)
                        , string.Format(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_hpLvScroll_message, LanguageManager.LANGUAGE.none), GM.healthLevelUpScrollCount)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_useScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_payDia_btnLater, LanguageManager.LANGUAGE.none)
                        , delegate() { GM.useScroll(SCROLL_TYPE.HealthLvUp); GM.hidePopupAB(); updateDetail(); }
                        , delegate() { GM.hidePopupAB(); }
                        );
            }
            else
            {
                GM.showPopupAB(
                          LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_hpLvScroll_title, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_hpLvScroll_message_noScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_useScroll, LanguageManager.LANGUAGE.none)
                        , LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_payDia_btnLater, LanguageManager.LANGUAGE.none)
                        , delegate() { GM.hidePopupAB(); GM.showMessagePopup(LanguageManager.instance.getText(LanguageManager.TEXTKEY.upgradeScene_noScroll, LanguageManager.LANGUAGE.none), 4f); }
                        , delegate() { GM.hidePopupAB(); }
                        );
            }
        }
    }

    /// <summary>
    /// Caps for damage and health are read from the player's per-hero tables at index
    /// player.playerId.
    /// </summary>
    void updateItemLevelMaxes()
    {
        itemlevelMaxes[0] = player.dmgMaxes[player.playerId];
        itemlevelMaxes[1] = player.hpMaxes[player.playerId];
    }
}
