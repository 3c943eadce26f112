/*
 * Shows a screen's paged help the first time that screen asks for it. show is called every frame
 * but returns at once while a tip is up or once the tip is passed. Otherwise it records the tip,
 * the game state at that moment and the tip's pages, then takes popup focus. Update hides the tip,
 * without passing it, when the state changes, and turns the page on a click, Return, Space or
 * touch. A tap past the last page saves the tip as passed in GameManager and PlayerPrefs and gives
 * focus back.
 */
using UnityEngine;
using UnityEngine.UI;

// The first-visit help of a screen: a panel with the pages of that screen, a tap turns the page,
// and after the last page the tip is passed for good (GameManager.isGameTipPassed, saved in PlayerPrefs).
public class GameTip : MonoBehaviour
{
	public static GameTip instance;

	// values are the indexes of GameManager.isGameTipPassed
	public enum GAMETIP
	{
		heroScene = 0,
		artifactScene = 1,
		upgradeScene = 2,
		editColosseumScene = 3,
		/// <summary>
		/// Index 4 is not used by any tip here; GameManager.isGameTipPassed needs an entry at index
		/// 5.
		/// </summary>
		editRaidScene = 5
	}

	[SerializeField] private GameObject goTip;
	[SerializeField] private Text txtTip;
	[SerializeField] private Text txtPage;

	/// <summary>
	/// Read in Start and again in show, because a screen may call show before this Start has run.
	/// </summary>
	private GameManager GM;

	private bool isShowing;
	private GAMETIP tip;
	/// <summary>
	/// Compared in Update each frame; any change means the screen was left.
	/// </summary>
	private GameManager.STATE tipState;
	private LanguageManager.TEXTKEY[] pages;
	private int page;

	private static readonly LanguageManager.TEXTKEY[] pages_heroScene = {
		LanguageManager.TEXTKEY.gameTip_heroScene_01,
		LanguageManager.TEXTKEY.gameTip_heroScene_02,
		LanguageManager.TEXTKEY.gameTip_heroScene_03
	};

	private static readonly LanguageManager.TEXTKEY[] pages_artifactScene = {
		LanguageManager.TEXTKEY.gameTip_artifactScene_01
	};

	private static readonly LanguageManager.TEXTKEY[] pages_upgradeScene = {
		LanguageManager.TEXTKEY.gameTip_upgradeScene_01,
		LanguageManager.TEXTKEY.gameTip_upgradeScene_02,
		LanguageManager.TEXTKEY.gameTip_upgradeScene_03
	};

	private static readonly LanguageManager.TEXTKEY[] pages_editColosseumScene = {
		LanguageManager.TEXTKEY.gameTip_teamEditScene_01,
		LanguageManager.TEXTKEY.gameTip_teamEditScene_02,
		LanguageManager.TEXTKEY.gameTip_teamEditScene_03,
		LanguageManager.TEXTKEY.gameTip_teamEditScene_04,
		LanguageManager.TEXTKEY.gameTip_colosseum_01,
		LanguageManager.TEXTKEY.gameTip_colosseum_02,
		LanguageManager.TEXTKEY.gameTip_colosseum_03
	};

	private static readonly LanguageManager.TEXTKEY[] pages_editRaidScene = {
		LanguageManager.TEXTKEY.gameTip_teamEditScene_01,
		LanguageManager.TEXTKEY.gameTip_teamEditScene_02,
		LanguageManager.TEXTKEY.gameTip_teamEditScene_03,
		LanguageManager.TEXTKEY.gameTip_teamEditScene_04,
		LanguageManager.TEXTKEY.gameTip_raid_01,
		LanguageManager.TEXTKEY.gameTip_raid_02,
		LanguageManager.TEXTKEY.gameTip_raid_03,
		LanguageManager.TEXTKEY.gameTip_raid_04
	};

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		GM = GameManager.instance;
		hidePanel();
	}

	// called every frame by the screens: shows the tip the first time only
	public void show(GAMETIP _tip)
	{
		if (GM == null)
		{
			GM = GameManager.instance;
		}

		if (isShowing || GM.isGameTipPassed[(int)_tip])
		{
			return;
		}

		tip = _tip;
		tipState = GM.state;
		pages = getPages(_tip);
		page = 0;
		isShowing = true;

		goTip.SetActive(true);
		// Moves the panel last among its siblings, so Unity UI draws it above them.
		goTip.transform.SetAsLastSibling();
		txtTip.gameObject.SetActive(true);
		txtPage.gameObject.SetActive(true);
		GM.takeFocus(GameManager.UI_FOCUS.popup);

		updatePage();
	}

	void Update()
	{
		if (!isShowing)
		{
			return;
		}

		// the screen was left before the last page: the tip comes again next time
		if (GM.state != tipState)
		{
			isShowing = false;
			hidePanel();
			return;
		}

		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
		{
			onNext();
		}
	}

	// a tap on the panel
	public void onNext()
	{
		if (!isShowing)
		{
			return;
		}

		page++;

		// The hero tip has 3 pages: the first two taps show pages 2 and 3 with the cursor sound,
		// and the third tap passes the tip.
		if (page < pages.Length)
		{
			updatePage();
			SoundManager.instance.playSFX(SoundManager.SFX.cursor);
			return;
		}

		GM.isGameTipPassed[(int)tip] = true;
		// The key ends in the tip's index, as in isGameTipPassed_5 for the raid tip.
		PlayerPrefs.SetInt(Str.New("isGameTipPassed_", ((int)tip).ToString()), 1);
		PlayerPrefs.Save();

		isShowing = false;
		hidePanel();
		GM.releaseFocus();
		SoundManager.instance.playSFX(SoundManager.SFX.click);
	}

	private void updatePage()
	{
		txtTip.text = LanguageManager.instance.getText(pages[page]);
		// Shows the page as one-based, as in "2 / 3".
		txtPage.text = Str.New((page + 1).ToString(), " / ", pages.Length.ToString());
	}

	private void hidePanel()
	{
		goTip.SetActive(false);
		txtTip.text = string.Empty;
		txtPage.text = string.Empty;
		txtTip.gameObject.SetActive(false);
		txtPage.gameObject.SetActive(false);
	}

	private LanguageManager.TEXTKEY[] getPages(GAMETIP _tip)
	{
		switch (_tip)
		{
			case GAMETIP.heroScene:				return pages_heroScene;
			case GAMETIP.artifactScene:			return pages_artifactScene;
			case GAMETIP.upgradeScene:			return pages_upgradeScene;
			case GAMETIP.editColosseumScene:	return pages_editColosseumScene;
			// Every other value, editRaidScene included, gets the raid pages.
			default:							return pages_editRaidScene;
		}
	}
}
