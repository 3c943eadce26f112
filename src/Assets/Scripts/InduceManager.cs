/*
 * Shows up to four prompt popups one at a time after a stage, chosen by stage progress, hero
 * unlock, a random roll and the player's passed flags. checkInduce runs as a coroutine and,
 * between prompts, polls every 0.1 seconds until isShowingPopup clears. showPopup fills the shared
 * popup texts and records which prompt is open and its gold bounty; onYes and onNo clear
 * isShowingPopup, release UI focus, report the answer to analytics and persist passed flags
 * through Player and PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InduceManager : MonoBehaviour
{
    public static InduceManager instance;

    void Awake()
    {
        instance = this;
    }

    [SerializeField]
    GameObject goPopup;
    [SerializeField]
    Text txtTitle;
    [SerializeField]
    Text txtMessage;
    [SerializeField]
    Text txtNo;
    [SerializeField]
    Text txtYes;

    /// <summary>
    /// Which prompt, 1 to 4, is open, so the shared Yes and No handlers take the matching branch.
    /// </summary>
    int induceIndex;
    float induceBounty;
    int induceDia;
    /// <summary>
    /// True from showPopup until onYes or onNo runs; checkInduce waits on it.
    /// </summary>
    bool isShowingPopup;

    void Start()
    {
        goPopup.SetActive(false);
    }

    void Update()
    {
    }

    //인덕션
    public IEnumerator checkInduce(bool _isHeroUnlocked)
    {
        // The rounded stage reward times ten, so a reward of 12.4 gives 12 * 10 = 120 gold; only
        // prompts 1 and 4 offer it.
        float _bounty = Mathf.Round(Monster.instance.calculateRewardBounty(GameManager.instance.lastStage)) * 10f;

        print("check induce 1");
        if (GameManager.instance.lastStage > 5 && !Player.instance.isPassedInduce_1)
        {
            showPopup(1, LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_isItFun_title), Str.New(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_isItFun_message_1), GameManager.instance.numString(_bounty), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_isItFun_message_2)), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_isItFun_btnYes), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_isItFun_btnNo), _bounty);
        }

        // Without this wait the next showPopup would overwrite the open prompt's texts, index and
        // bounty.
        while(isShowingPopup)
            yield return new WaitForSeconds(0.1f);

        print("check induce 2");
        if (_isHeroUnlocked && !Player.instance.isPassedInduce_2)
        {
            showPopup(2, LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_rateUs_title), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_rateUs_message), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_rateUs_btnYes), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_rateUs_btnNo), 0f);
        }

        while(isShowingPopup)
            yield return new WaitForSeconds(0.1f);

        print("check induce 3");
        // Random.Range with int bounds returns 0 to 99, so past stage 10 this prompt appears about
        // one time in ten.
        if (GameManager.instance.lastStage > 10 && Random.Range(0, 100) < 10 && !Player.instance.isPassedInduce_3)
        {
            showPopup(3, LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_beStronger_title), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_beStronger_message), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_beStronger_btnYes), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_beStronger_btnNo), 0f);
        }

        while(isShowingPopup)
            yield return new WaitForSeconds(0.1f);

        print("check induce 4");
        // No wait follows this last prompt, so the coroutine ends while it may still be open.
        if(GameManager.instance.lastStage > 20 && !Player.instance.isPassedInduce_4)
        {
            showPopup(4, LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_introduce_title), Str.New(LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_introduce_message_1), GameManager.instance.numString(_bounty), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_introduce_message_2)), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_introduce_btnYes), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_introduce_btnNo), _bounty);
        }
    }

    void showPopup(int _index, string _title, string _message, string _yes, string _no, float _bounty)
    {
        goPopup.SetActive(true);
        // Moving the popup to the end of its parent's children draws it above its siblings.
        goPopup.transform.SetAsLastSibling();
        GameManager.instance.takeFocus(GameManager.UI_FOCUS.popupInduce);
        txtTitle.text = _title;
        txtMessage.text = _message;
        txtYes.text = _yes;
        txtNo.text = _no;
        induceBounty = _bounty;
        induceIndex = _index;
        isShowingPopup = true;
        SoundManager.instance.playSFX(SoundManager.SFX.cursor);
    }

    public void onYes()
    {
        // The bounty is 0 for prompts 2 and 3, so accepting them adds no gold and shows no reward
        // message.
        GameManager.instance.gold += induceBounty;
        GameManager.instance.setPlayerStat();
        PlayerPrefs.Save();
        goPopup.SetActive(false);
        isShowingPopup = false;

        GameManager.instance.releaseFocus();
        if (induceBounty > 0f) GameManager.instance.showMessagePopup(Str.New(GameManager.instance.numString(induceBounty), LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_bountyGet)), 2f);

        SoundManager.instance.playSFX(SoundManager.SFX.click);
        // Accepting marks prompts 1, 2 and 4 as passed so checkInduce skips them later; prompt 3
        // sets no flag and opens the shop instead.
        switch (induceIndex)
        {
            case 1:
                AnalyticsManager.instance.report(AnalyticsManager.INDUCE.isItFun, true); //인덕션 애널리틱스
                Player.instance.isPassedInduce_1 = true;
                Player.instance.saveEtc();
                PlayerPrefs.Save();
                break;
            case 2:
                AnalyticsManager.instance.report(AnalyticsManager.INDUCE.rateUs, true);
                Player.instance.isPassedInduce_2 = true;
                Player.instance.saveEtc();
                PlayerPrefs.Save();
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.dravitix.timinghero");
                break;
            case 3:
                AnalyticsManager.instance.report(AnalyticsManager.INDUCE.beStronger, true);
                GameManager.instance.showShopPopup();
                break;
            case 4:
                AnalyticsManager.instance.report(AnalyticsManager.INDUCE.introduce, true);
                Player.instance.isPassedInduce_4 = true;
                Player.instance.saveEtc();
                PlayerPrefs.Save();
                break;
        }

    }

    public void onNo()
    {
        goPopup.SetActive(false);
        isShowingPopup = false;

        GameManager.instance.releaseFocus();
        SoundManager.instance.playSFX(SoundManager.SFX.back);
        // Declining still marks prompts 1 and 4 as passed, so checkInduce skips them while those
        // flags stay set, whereas a declined prompt 2 or 3 stays eligible.
        switch (induceIndex)
        {
            case 1:
                AnalyticsManager.instance.report(AnalyticsManager.INDUCE.isItFun, false); //인덕션 애널리틱스
                Player.instance.isPassedInduce_1 = true;
                Player.instance.saveEtc();
                PlayerPrefs.Save();
                break;
            case 2:
                AnalyticsManager.instance.report(AnalyticsManager.INDUCE.rateUs, false);
                break;
            case 3:
                AnalyticsManager.instance.report(AnalyticsManager.INDUCE.beStronger, false);
                break;
            case 4:
                AnalyticsManager.instance.report(AnalyticsManager.INDUCE.introduce, false);
                Player.instance.isPassedInduce_4 = true;
                Player.instance.saveEtc();
                PlayerPrefs.Save();
                break;
        }

    }
}
