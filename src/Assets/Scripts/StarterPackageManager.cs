/*
 * Runs the three limited-time purchase packages and the artifact picking that follows the first
 * one. On Start it loads each package's deadline and purchased flag from PlayerPrefs. Every frame
 * it counts those deadlines down on the title buttons and in the package list popup, hiding a
 * package once it is bought or expired. The show methods fill one shared confirmation popup and
 * remember the choice in selectedItem; purchasePackage hands the matching product id to NpManager,
 * and onPurchased applies the rewards and saves. The first package also starts a coroutine chain
 * that three times offers three random artifacts, then adds, upgrades or swaps one, waiting on
 * button callbacks between the steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Text;

public class StarterPackageManager : MonoBehaviour {
    private static StarterPackageManager _instance;
    /// <summary>
    /// Looks the component up in the scene on first access and caches it; while no
    /// StarterPackageManager exists the lookup returns null and is repeated on the next access.
    /// </summary>
    public static StarterPackageManager instance { get { if (_instance == null) { _instance = FindObjectOfType(typeof(StarterPackageManager)) as StarterPackageManager; } return _instance; } }

    // Title 화면 표시용 3개 패키지
    [SerializeField] private GameObject[] goStarterPackages;
    [SerializeField] private Text[] txtStarterPackages;
    /// <summary>
    /// Countdown labels on the title buttons, written by updateTitleButton; Start blanks them so
    /// nothing shows before the first tick.
    /// </summary>
    [SerializeField] private Text[] txtTimers;
    /// <summary>
    /// Last whole second written for each package, shared by the title buttons and the list popup;
    /// a label is rewritten only when the remaining time drops below this value, so the text
    /// changes once per second rather than every frame.
    /// </summary>
    private long[] lastTimes;

    // 패키지 구매 권유 팝업용 3개 패키지
    [SerializeField] private GameObject goPopupAskPackage;
    [SerializeField] private Text txtPopupAskPackage_title;
    [SerializeField] private Text txtPopupAskPackage_items;
    [SerializeField] private Text txtPopupAskPackage_price_origin;
    [SerializeField] private Text txtPopupAskPackage_price_dc;
    [SerializeField] private Text txtPopupAskPackage_later;
    [SerializeField] private Text txtPopupAskPackage_buy;
    /// <summary>
    /// One picture per package; each show-ask method turns on only the one at its own index.
    /// </summary>
    [SerializeField] private Image[] imgPopupAskPackage_cuts;

    [SerializeField] private GameObject goPopupShowPackages;
    [SerializeField] private Text txtPopupShowPackages_title;
    [SerializeField] private Text txtPopupShowPackages_starter_title;
    [SerializeField] private Text txtPopupShowPackages_starter_price_origin;
    [SerializeField] private Text txtPopupShowPackages_starter_price_dc;
    [SerializeField] private Text txtPopupShowPackages_power_title;
    [SerializeField] private Text txtPopupShowPackages_power_price_origin;
    [SerializeField] private Text txtPopupShowPackages_power_price_dc;
    [SerializeField] private Text txtPopupShowPackages_unleashed_title;
    [SerializeField] private Text txtPopupShowPackages_unleashed_price_origin;
    [SerializeField] private Text txtPopupShowPackages_unleashed_price_dc;
    /// <summary>
    /// Price panels in the list popup; updatePackagesButton turns one off when its package is
    /// bought or expired, and the show-ask methods check them to refuse a package that is no longer
    /// offered.
    /// </summary>
    [SerializeField] private GameObject[] goPopupShowPackages_prices;
    [SerializeField] private Text[] txtPopupShowPackages_timers;
    [SerializeField] private Text txtPopupShowPackages_close;
    [SerializeField] private Text txtPopupShowPackages_neverShowAgain;

    [SerializeField] private Text txtPopupSelectArtifact_title;
    [SerializeField] private Text txtPopupSelectArtifact_btnSelect;
    [SerializeField] private Text txtPopupNewArtifact;
    [SerializeField] private Text txtPopupUpgradeArtifact;
    [SerializeField] private Text txtPopupTooManyArtifact;
    [SerializeField] private Text txtPopupDropArtifact_title;
    [SerializeField] private Text txtPopupDropArtifact_btnDrop;

    /// <summary>
    /// Deadline of each package, read from PlayerPrefs or first created by loadPackageTimers.
    /// </summary>
    private DateTime[] starterPackLimitTimes;
    /// <summary>
    /// Purchased flag per package; indexes 0 to 2 match packageProductID_1 to packageProductID_3.
    /// </summary>
    private bool[] isPurchasedStarterPackages;
    /// <summary>
    /// Set by the never-show button and persisted under the key of the same name; while true,
    /// checkIfHaveToShow returns false.
    /// </summary>
    [System.NonSerialized] public bool isCheckedNeverShowPackage;

    [System.NonSerialized] public string packageProductID_1 = "package_01";
    [System.NonSerialized] public string packageProductID_2 = "package_02";
    [System.NonSerialized] public string packageProductID_3 = "package_03";
    /// <summary>
    /// Shown as-is as the discounted price in both the ask popup and the list popup.
    /// </summary>
    [System.NonSerialized] public string packagePriceString_1;
    [System.NonSerialized] public string packagePriceString_2;
    [System.NonSerialized] public string packagePriceString_3;
    /// <summary>
    /// Index 0 to 2 of the package last opened in the ask popup; purchasePackage maps it to a
    /// product id.
    /// </summary>
    private int selectedItem;
    /// <summary>
    /// True from the moment a purchase request goes out until onPurchased runs.
    /// </summary>
    public bool isPurchasing;

    [SerializeField] private Animator popupSelectArtifact;
    [SerializeField] private Animator popupNewArtifact;
    [SerializeField] private Animator popupUpgradeArtifact;
    [SerializeField] private Animator popupTooManyArtifact;
    [SerializeField] private Animator popupDropArtifact;


    private float popupDuration = 2.5f; // popupNewArtifact, popupDropArtifact 애니메이션 길이와 같다
    /// <summary>
    /// The three distinct artifacts offered in the current round.
    /// </summary>
    private Player.ARTIFACT[] pickupItems;
    /// <summary>
    /// Owned artifacts plus the new pickup; one entry more than the slot maximum so a full slot
    /// list and the new pick fit together.
    /// </summary>
    private Player.ARTIFACT[] dropItems;

    /// <summary>
    /// Index of the highlighted choice in pickupItems; pickArtifact resets it to 1 each round.
    /// </summary>
    private int pickupCursor;
    /// <summary>
    /// Index of the highlighted choice in dropItems; dropArtifact resets it to 1 each round.
    /// </summary>
    private int dropCursor;

    private Player.ARTIFACT pickup;
    private Player.ARTIFACT drop;

    [SerializeField] private Animator [] btnItems;
    [SerializeField] private Image[] bgItems;
    [SerializeField] private Animator [] btnDropItems;
    /// <summary>
    /// Icon images found under the pick buttons in Start; their uvRect selects the artifact's cell.
    /// </summary>
    private RawImage [] imgItems;
    private RawImage [] imgDropItems;
    [SerializeField] private RawImage imgNew;
    [SerializeField] private RawImage imgUpgrade;
    [SerializeField] private Text txtPickArtifact;
    [SerializeField] private Text txtDropArtifact;
    [SerializeField] private Text txtNewArtifact;
    [SerializeField] private Text txtUpgradeArtifact;

    [System.NonSerialized]
    public bool isSelectingArtifacts;

    /// <summary>
    /// Held true while the slot purchase dialog is up; waitForDiaPopup polls it and either dialog
    /// callback clears it.
    /// </summary>
    private bool isDiaPopupOpened;
    /// <summary>
    /// Set only by onDiaPaidForSlot and reset before each dialog, so a payment from an earlier
    /// round is not reused.
    /// </summary>
    private bool isDiaPaidForSlot;
    /// <summary>
    /// UV rectangle one twenty-sixth of the texture wide; before each icon is assigned, x is set to
    /// the artifact index divided by 26, so index 3 gives x of about 0.115.
    /// </summary>
    private Rect tempRect;
    /// <summary>
    /// Set by onPickupConfirm to end the wait in pickArtifact.
    /// </summary>
    private bool isPickupConfirmed;
    /// <summary>
    /// Set by onDropConfirm to end the wait in dropArtifact.
    /// </summary>
    private bool isDropConfirmed;

    public Color highlighted;
    public Color normal;

    /// <summary>
    /// True only during the frame Escape went down; checkInput clears and re-reads it at the start
    /// of each Update.
    /// </summary>
    private bool isPressed_back;

    /// <summary>
    /// Prepares everything before a popup can open: loads the package data, hides both package
    /// popups and the artifact popups, fills the fixed texts, and caches the icon and background
    /// images from named children of the buttons.
    /// </summary>
    void Start() {
        // 999999 is above any remaining time the deadlines hold when they are created (at most
        // 172800 seconds), so the first countdown check always writes the labels.
        lastTimes = new long[] { 999999, 999999, 999999 }; // OnEnable에서 할당하면
        // 번들 패키지 말고 일반 뭔가 팝업 돌아오면 Paid 값 반영이 안된채로 시간 표시가 나옴

        setupPackages();
        goPopupAskPackage.SetActive(false);
        goPopupShowPackages.SetActive(false);

        txtStarterPackages[0].text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_1);
        txtStarterPackages[1].text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_2);
        txtStarterPackages[2].text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_3);

        txtPopupSelectArtifact_title.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_selectAnArtifact);
        txtPopupSelectArtifact_btnSelect.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_btnSelect);
        txtPopupNewArtifact.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_artifactUnlocked);
        txtPopupUpgradeArtifact.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_artifactUpgraded);
        txtPopupTooManyArtifact.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_notEnoughSlots);
        txtPopupDropArtifact_title.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_popup_selectOneToDrop);
        txtPopupDropArtifact_btnDrop.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.resultScene_btnDrop);

        clearAllPopup();

        pickupItems = new Player.ARTIFACT[3];
        // Sized one past the slot maximum so the drop list can hold every owned artifact plus the
        // new pick.
        dropItems = new Player.ARTIFACT[Player.artifactSlotMax + 1];
        tempRect = new Rect(0, 0, 1.0f / 26f, 1);
        imgItems = new RawImage[3];
        // The serialized bgItems array is replaced here by the bg children of the three pick
        // buttons.
        bgItems = new Image[3];
        imgDropItems = new RawImage[Player.artifactSlotMax + 1];
        for (int i = 0; i < 3; i++) {
            // btnItems needs at least three entries, each with children named Image and bg.
            imgItems[i] = btnItems[i].transform.FindChild("Image").GetComponent<RawImage>();
            bgItems[i] = btnItems[i].transform.FindChild("bg").GetComponent<Image>();
            txtTimers[i].text = string.Empty;
        }

        // btnDropItems needs artifactSlotMax + 1 entries, each with a child named Image.
        for (int i = 0; i < Player.artifactSlotMax + 1; i++)
            imgDropItems[i] = btnDropItems[i].transform.FindChild("Image").GetComponent<RawImage>();
    }

    /// <summary>
    /// Allocates and fills the three-entry package arrays; Start runs it before anything reads
    /// them.
    /// </summary>
    private void setupPackages() {
        starterPackLimitTimes = new DateTime[3];
        loadPackageTimers();

        isPurchasedStarterPackages = new bool[3];
        loadIsPurchased();

        isCheckedNeverShowPackage = loadStatInt("isCheckedNeverShowPackage", 0) == 1;
    }

    /// <summary>
    /// Reads each deadline as text in month/day/year 24-hour form; when a key is empty it creates
    /// the deadline from the current time and stores it, so the countdown starts at first launch
    /// and survives restarts. Package 0 gets 21600 seconds (6 hours), package 1 gets 86400 (24
    /// hours) and package 2 gets 172800 (48 hours).
    /// </summary>
    private void loadPackageTimers() {
        string time_to_string = PlayerPrefs.GetString("starterPackLimitTimes_0");
        if (string.IsNullOrEmpty(time_to_string)) {
            time_to_string = string.Format("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now.AddSeconds(21600));
            PlayerPrefs.SetString("starterPackLimitTimes_0", time_to_string);
        }
        starterPackLimitTimes[0] = DateTime.ParseExact(time_to_string, "MM/dd/yyyy HH:mm:ss", null);

        time_to_string = PlayerPrefs.GetString("starterPackLimitTimes_1");
        if (string.IsNullOrEmpty(time_to_string)) {
            time_to_string = string.Format("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now.AddSeconds(86400));
            PlayerPrefs.SetString("starterPackLimitTimes_1", time_to_string);
        }
        starterPackLimitTimes[1] = DateTime.ParseExact(time_to_string, "MM/dd/yyyy HH:mm:ss", null);

        time_to_string = PlayerPrefs.GetString("starterPackLimitTimes_2");
        if (string.IsNullOrEmpty(time_to_string)) {
            time_to_string = string.Format("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now.AddSeconds(172800));
            PlayerPrefs.SetString("starterPackLimitTimes_2", time_to_string);
        }
        starterPackLimitTimes[2] = DateTime.ParseExact(time_to_string, "MM/dd/yyyy HH:mm:ss", null);
    }

    /// <summary>
    /// A stored 1 means bought; 0, a missing key or any other value means not bought.
    /// </summary>
    private void loadIsPurchased() {
        isPurchasedStarterPackages[0] = (loadStatInt("isPurchasedStarterPackages_0", 0) == 1 ? true : false);
        isPurchasedStarterPackages[1] = (loadStatInt("isPurchasedStarterPackages_1", 0) == 1 ? true : false);
        isPurchasedStarterPackages[2] = (loadStatInt("isPurchasedStarterPackages_2", 0) == 1 ? true : false);
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so only a stored negative is replaced by
    /// _initValue and written back; any other value, including 0, is returned unchanged. With
    /// _initValue 0, a missing key and a key holding -5 both give 0, but only the second is
    /// rewritten.
    /// </summary>
    private int loadStatInt(string _key, int _initValue) {
        int value = PlayerPrefs.GetInt(_key);

        if (value < 0) {
            PlayerPrefs.SetInt(_key, _initValue);
            return _initValue;
        } else
            return value;
    }

    /// <summary>
    /// Reads input first so checkBack sees this frame's Escape, then refreshes the title countdown
    /// and the list popup countdown; each refresh returns early when its screen is not showing.
    /// </summary>
    void Update() {
        checkInput();
        
        updateTitleButtons();
        updatePackages();
    }

    /// <summary>
    /// Closes the topmost package popup when Escape was pressed this frame, checking the ask popup
    /// before the list popup; returns true only if one was closed, so a caller can skip its own
    /// back handling.
    /// </summary>
    public bool checkBack() {
        if (isPressed_back) {
            if (goPopupAskPackage.activeSelf)
                hideAskPackage();
            else if (goPopupShowPackages.activeSelf)
                closePackagesPopup();
            else return false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs only in the title state.
    /// </summary>
    private void updateTitleButtons() {
        if (GameManager.instance.state != GameManager.STATE.title)
            return;

        for (int i = 0; i < 3; i++) updateTitleButton(i);
    }
    /// <summary>
    /// Shows the button only for an unbought package. With Paid set the timer is left untouched and
    /// the button stays up. Otherwise, with 3725.4 seconds left and lastTimes at 3726, it writes
    /// 1:02:05 and stores 3725. Once the time is negative the button is hidden instead; it is shown
    /// again at the top of the next call and hidden again by the same test, since lastTimes is no
    /// longer lowered.
    /// </summary>
    private void updateTitleButton(int _index) {
        goStarterPackages[_index].SetActive(!isPurchasedStarterPackages[_index]);

        if (!goStarterPackages[_index].activeSelf)
            return;
        
        if (CheatManager.instance.Paid)
            return;

       
        double totalSeconds = (starterPackLimitTimes[_index] - DateTime.Now).TotalSeconds;

        if ((long)totalSeconds < lastTimes[_index]) {
            if (totalSeconds >= 0) {
                txtTimers[_index].text = getTimeString(totalSeconds);
                lastTimes[_index] = (long)totalSeconds;
            } else
                goStarterPackages[_index].SetActive(false);
        }
    }

    /// <summary>
    /// Opens the ask popup for package 0 in place of the list popup: closePackagesPopup plays the
    /// back sound and releases focus before this popup takes focus. When Paid is set, the items
    /// text key moves nine entries further on. The other two show methods follow the same steps
    /// with their own index.
    /// </summary>
    public void showAskStarterPack() {
        if (!goPopupShowPackages_prices[0].activeSelf) // 스프라이트에서 아이템 이미지가 떼어진 상태 방지
            return;

        closePackagesPopup();

        goPopupAskPackage.SetActive(true);
        goPopupAskPackage.transform.SetAsLastSibling();

        txtPopupAskPackage_title.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_newlined_1);
        txtPopupAskPackage_items.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_1_items + (CheatManager.instance.Paid ? 9 : 0));
        txtPopupAskPackage_price_origin.text = "$ 4.99 +";
        txtPopupAskPackage_price_dc.text = packagePriceString_1;
        txtPopupAskPackage_later.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_purchased_btnNo);
        txtPopupAskPackage_buy.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_btnPurchase);
        imgPopupAskPackage_cuts[0].gameObject.SetActive(true);
        imgPopupAskPackage_cuts[1].gameObject.SetActive(false);
        imgPopupAskPackage_cuts[2].gameObject.SetActive(false);

        selectedItem = 0;

        SoundManager.instance.playSFX(SoundManager.SFX.click);
        GameManager.instance.takeFocus(GameManager.UI_FOCUS.popupAskPackage);
    }
    /// <summary>
    /// Same steps as showAskStarterPack for package 1; here the crossed-out price text also depends
    /// on Paid.
    /// </summary>
    public void showAskPowerPack() {
        if (!goPopupShowPackages_prices[1].activeSelf) // 스프라이트에서 아이템 이미지가 떼어진 상태 방지
            return;

        closePackagesPopup();

        goPopupAskPackage.SetActive(true);
        goPopupAskPackage.transform.SetAsLastSibling();

        txtPopupAskPackage_title.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_newlined_2);
        txtPopupAskPackage_items.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_2_items + (CheatManager.instance.Paid ? 9 : 0));
        txtPopupAskPackage_price_origin.text = (CheatManager.instance.Paid ? "$ 59.99" : "$ 34.99 +");
        txtPopupAskPackage_price_dc.text = packagePriceString_2;
        txtPopupAskPackage_later.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_purchased_btnNo);
        txtPopupAskPackage_buy.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_btnPurchase);
        imgPopupAskPackage_cuts[0].gameObject.SetActive(false);
        imgPopupAskPackage_cuts[1].gameObject.SetActive(true);
        imgPopupAskPackage_cuts[2].gameObject.SetActive(false);

        selectedItem = 1;

        SoundManager.instance.playSFX(SoundManager.SFX.click);
        GameManager.instance.takeFocus(GameManager.UI_FOCUS.popupAskPackage);
    }
    /// <summary>
    /// Same steps as showAskStarterPack for package 2.
    /// </summary>
    public void showAskUnleashedPack() {
        if (!goPopupShowPackages_prices[2].activeSelf) // 스프라이트에서 아이템 이미지가 떼어진 상태 방지
            return;

        closePackagesPopup();

        goPopupAskPackage.SetActive(true);
        goPopupAskPackage.transform.SetAsLastSibling();

        txtPopupAskPackage_title.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_newlined_3);
        txtPopupAskPackage_items.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_3_items + (CheatManager.instance.Paid ? 9 : 0));
        txtPopupAskPackage_price_origin.text = "$ 149.99 +";
        txtPopupAskPackage_price_dc.text = packagePriceString_3;
        txtPopupAskPackage_later.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.popup_induce_purchased_btnNo);
        txtPopupAskPackage_buy.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_btnPurchase);
        imgPopupAskPackage_cuts[0].gameObject.SetActive(false);
        imgPopupAskPackage_cuts[1].gameObject.SetActive(false);
        imgPopupAskPackage_cuts[2].gameObject.SetActive(true);

        selectedItem = 2;

        SoundManager.instance.playSFX(SoundManager.SFX.click);
        GameManager.instance.takeFocus(GameManager.UI_FOCUS.popupAskPackage);
    }
    /// <summary>
    /// Path for the back and later buttons; no purchase is made.
    /// </summary>
    public void hideAskPackage() {
        goPopupAskPackage.SetActive(false);

        SoundManager.instance.playSFX(SoundManager.SFX.back);
        GameManager.instance.releaseFocus();
    }
    /// <summary>
    /// Hides the popup and sends the product id for selectedItem; a value outside 0 to 2 sends
    /// nothing but still releases focus.
    /// </summary>
    public void purchasePackage() {
        goPopupAskPackage.SetActive(false);

        if (selectedItem == 0)
            onPurchase(packageProductID_1);
        else if (selectedItem == 1)
            onPurchase(packageProductID_2);
        else if (selectedItem == 2)
            onPurchase(packageProductID_3);

        SoundManager.instance.playSFX(SoundManager.SFX.click);
        GameManager.instance.releaseFocus();
    }

    /// <summary>
    /// Sends the request only when billing has been requested and the network is up; otherwise only
    /// the error sound plays and isPurchasing keeps its value.
    /// </summary>
    void onPurchase(string _item) {
        if (NpManager.instance.isBillingRequested && NPBinding.NetworkConnectivity.IsConnected) {
            SoundManager.instance.playSFX(SoundManager.SFX.cursor);
            isPurchasing = true;
            NpManager.instance.purchaseIAP(_item);
        } else
            SoundManager.instance.playSFX(SoundManager.SFX.error);
    }
    /// <summary>
    /// Applies the rewards for a known product id, clears isPurchasing and refreshes the resource
    /// display of the current scene; an unknown id only does the last two steps.
    /// </summary>
    public void onPurchased(string _item) {
        if (_item == packageProductID_1)
            purchased_starterPack();
        else if (_item == packageProductID_2)
            purchased_powerPack();
        else if (_item == packageProductID_3)
            purchased_unleashedPack();

        isPurchasing = false;

        updateResource();
    }

    /// <summary>
    /// Grants 200 dia, records the purchase and starts the artifact picking. The coroutine waits
    /// three seconds, the same time the purchase message stays up, so the picking popups come after
    /// it.
    /// </summary>
    private void purchased_starterPack() {
        goStarterPackages[0].SetActive(false);

        Player.instance.dia += 200;
        Player.instance.isPassedInduce_3 = true;
        isPurchasedStarterPackages[0] = true;
        PlayerPrefs.SetInt("isPurchasedStarterPackages_0", (isPurchasedStarterPackages[0] ? 1 : 0));
        Player.instance.saveEtc();

        GameManager.instance.showMessagePopup(string.Format(LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_purchased), LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_1)), 3f);

        StartCoroutine(coGetArtifacts());

        // Saves the flags now; coGetArtifacts saves again after the three picks.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Grants dia (2000 with Paid, else 1000), unlimited hearts and up to five extra slots.
    /// </summary>
    private void purchased_powerPack() {
        goStarterPackages[1].SetActive(false);

        Player.instance.dia += (CheatManager.instance.Paid ? 2000 : 1000);
        Player.instance.isPassedInduce_3 = true;
        Player.instance.isPurchasedUnlimitedHearts = true;

        // Caps dia-unlocked slots at 10: with 7 already unlocked, Min(3, 5) adds 3; with 10 it
        // adds none. The same amount goes to both artifactSlot and unlockedSlotByDia so the two
        // stay in step.
        int slotAdd = Mathf.Min(10 - Player.instance.unlockedSlotByDia, 5);
        Player.instance.artifactSlot += slotAdd;
        Player.instance.unlockedSlotByDia += slotAdd;

        isPurchasedStarterPackages[1] = true;
        PlayerPrefs.SetInt("isPurchasedStarterPackages_1", (isPurchasedStarterPackages[1] ? 1 : 0));
        Player.instance.saveCommonStat();
        Player.instance.saveEtc();
        PlayerPrefs.Save();

        GameManager.instance.showMessagePopup(string.Format(LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_purchased), LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_2)), 3f);
    }

    /// <summary>
    /// Grants 6000 dia and scrolls: six of each max-up scroll and three of each level-up scroll,
    /// each saved as the GameManager count plus the bonus.
    /// </summary>
    private void purchased_unleashedPack() {
        goStarterPackages[2].SetActive(false);

        Player.instance.dia += 6000;
        Player.instance.isPassedInduce_3 = true;

        Player.instance.save_damageMaxUpScrollCount(GameManager.instance.damageMaxUpScrollCount + 6, false);
        Player.instance.save_damageLevelUpScrollCount(GameManager.instance.damageLevelUpScrollCount + 3, false);
        Player.instance.save_healthMaxUpScrollCount(GameManager.instance.healthMaxUpScrollCount + 6, false);
        Player.instance.save_healthLevelUpScrollCount(GameManager.instance.healthLevelUpScrollCount + 3, false);

        isPurchasedStarterPackages[2] = true;
        PlayerPrefs.SetInt("isPurchasedStarterPackages_2", (isPurchasedStarterPackages[2] ? 1 : 0));
        Player.instance.saveEtc();
        PlayerPrefs.Save();

        GameManager.instance.showMessagePopup(string.Format(LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_purchased), LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_3)), 3f);
    }
    
    /// <summary>
    /// Opens the list popup. The timer labels are blanked here and refilled by updatePackagesButton
    /// on the following frames; the prices use the same strings as the ask popup.
    /// </summary>
    public void showPackages() {
        goPopupShowPackages.SetActive(true);
        goPopupShowPackages.transform.SetAsLastSibling();

        txtPopupShowPackages_starter_title.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_newlined_1);
        txtPopupShowPackages_starter_price_origin.text = "$ 4.99 +";
        txtPopupShowPackages_starter_price_dc.text = packagePriceString_1;
        txtPopupShowPackages_timers[0].text = string.Empty;

        txtPopupShowPackages_power_title.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_newlined_2);
        txtPopupShowPackages_power_price_origin.text = (CheatManager.instance.Paid ? "$ 59.99" : "$ 34.99 +");
        txtPopupShowPackages_power_price_dc.text = packagePriceString_2;
        txtPopupShowPackages_timers[1].text = string.Empty;

        txtPopupShowPackages_unleashed_title.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_packageName_newlined_3);
        txtPopupShowPackages_unleashed_price_origin.text = "$ 149.99 +";
        txtPopupShowPackages_unleashed_price_dc.text = packagePriceString_3;
        txtPopupShowPackages_timers[2].text = string.Empty;

        txtPopupShowPackages_close.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_btnClose);
        txtPopupShowPackages_neverShowAgain.text = LanguageManager.instance.getText(LanguageManager.TEXTKEY.package_btnNeverShow);

        SoundManager.instance.playSFX(SoundManager.SFX.cursor);
        GameManager.instance.takeFocus(GameManager.UI_FOCUS.popupShowPackages);
    }

    /// <summary>
    /// Runs only while the list popup is visible.
    /// </summary>
    private void updatePackages() {
        if (!goPopupShowPackages.activeSelf)
            return;

        for (int i = 0; i < 3; i++) updatePackagesButton(i);
    }
    /// <summary>
    /// Same countdown as updateTitleButton, applied to the list popup. A bought package's price
    /// panel is hidden. With Paid set, the timer stays blank. An expired package loses its price
    /// panel, which also blocks its ask popup.
    /// </summary>
    private void updatePackagesButton(int _index) {
        if (isPurchasedStarterPackages[_index]) {
            goPopupShowPackages_prices[_index].SetActive(false);
            return;
        }
        if (CheatManager.instance.Paid)
            return;

        double totalSeconds = (starterPackLimitTimes[_index] - DateTime.Now).TotalSeconds;

        if ((long)totalSeconds < lastTimes[_index]) {
            if (totalSeconds >= 0) {
                txtPopupShowPackages_timers[_index].text = getTimeString(totalSeconds);
                lastTimes[_index] = (long)totalSeconds;
            } else
                goPopupShowPackages_prices[_index].SetActive(false);
        }
    }

    /// <summary>
    /// The show-ask methods also call this to swap popups, which is why it plays the back sound and
    /// releases focus.
    /// </summary>
    public void closePackagesPopup() {
        goPopupShowPackages.SetActive(false);

        SoundManager.instance.playSFX(SoundManager.SFX.back);
        GameManager.instance.releaseFocus();
    }
    /// <summary>
    /// Same as closing, plus it stores the never-show flag that setupPackages reads on the next
    /// launch.
    /// </summary>
    public void NeverShowPackagesPopup() {
        isCheckedNeverShowPackage = true;
        PlayerPrefs.SetInt("isCheckedNeverShowPackage", 1);

        goPopupShowPackages.SetActive(false);

        SoundManager.instance.playSFX(SoundManager.SFX.back);
        GameManager.instance.releaseFocus();
    }

    /// <summary>
    /// Returns false when the player opted out, bought all three packages, or all three deadlines
    /// have passed. The deadline test ignores purchases: with package 0 unbought but expired and
    /// package 1 bought with time left, it still returns true.
    /// </summary>
    public bool checkIfHaveToShow() {
        if (isCheckedNeverShowPackage)
            return false;

        if (isPurchasedStarterPackages[0] && isPurchasedStarterPackages[1] && isPurchasedStarterPackages[2])
            return false;

        double totalSecondsA = (starterPackLimitTimes[0] - DateTime.Now).TotalSeconds;
        double totalSecondsB = (starterPackLimitTimes[1] - DateTime.Now).TotalSeconds;
        double totalSecondsC = (starterPackLimitTimes[2] - DateTime.Now).TotalSeconds;

        if (totalSecondsA < 0 && totalSecondsB < 0 && totalSecondsC < 0)
            return false;

        return true;
    }

    /// <summary>
    /// Refreshes the resource display only in the upgrade, colosseum or raid states; in any other
    /// state nothing is refreshed.
    /// </summary>
    private void updateResource() {
        if (GameManager.instance.state == GameManager.STATE.upgrade)
            UpgradeScene.instance.updateResource();
        else if (GameManager.instance.state == GameManager.STATE.colosseum || GameManager.instance.state == GameManager.STATE.raid)
            TeamEditScene.instance.updateResource();
    }

    /// <summary>
    /// Runs three picking rounds one after another, each waiting for the player, with
    /// isSelectingArtifacts true throughout. Afterwards it saves, runs Player's slot and overlap
    /// checks and hides every artifact popup.
    /// </summary>
    private IEnumerator coGetArtifacts() {
        yield return new WaitForSeconds(3.0f);

        isSelectingArtifacts = true;
        
        for (int i = 0; i < 3; i++) {
            yield return StartCoroutine(selectArtifact());
        }

        Player.instance.saveCommonStat();
        Player.instance.saveEtc();
        PlayerPrefs.Save();

        isSelectingArtifacts = false;
        Player.instance.UpdateSlotCount(); // GameManager.ReadyToUpgrade()에서 해주는 작업들
        Player.instance.CheckOverlapedArtifact();
        clearAllPopup();
    }

    /// <summary>
    /// Runs one round. If the pick is already owned, it is upgraded; otherwise it goes into an
    /// empty slot. With no empty slot it shows the too-many popup, then offers a dia slot unlock
    /// while fewer than 10 slots are unlocked. If that is declined, the player chooses what to
    /// drop, and dropping the new pick itself leaves the slots unchanged.
    /// </summary>
    private IEnumerator selectArtifact() {
        setPickupItems();
        showSelectArtifact();

        yield return StartCoroutine(pickArtifact());

        bool _isPickupNew = isNotThereThisArtifact(pickup);
        if (_isPickupNew) {
            // Searching for none tells whether any of the first artifactSlot slots is empty; true
            // here means every slot is full.
            bool _isSlotFull = isNotThereThisArtifact(Player.ARTIFACT.none);
            if (_isSlotFull) {
                showTooManyArtifact();
                yield return new WaitForSeconds(popupDuration);

                isDiaPaidForSlot = false;

                if (Player.instance.unlockedSlotByDia < 10) {
                    // The price is indexed by how many slots dia has already unlocked, so the
                    // index runs 0 to 9.
                    GameManager.instance.showDiaPayPopup(GameManager.instance.slotUnlockDiaPrices[Player.instance.unlockedSlotByDia], 0, 0, 0, 1, 0);
                    isDiaPopupOpened = true;
                    yield return StartCoroutine(waitForDiaPopup());
                }

                // exchangeArtifact(none) fills the first empty slot it finds among the first
                // artifactSlot slots.
                if (isDiaPaidForSlot) {
                    showNewArtifact();
                    exchangeArtifact(Player.ARTIFACT.none);
                    yield return new WaitForSeconds(popupDuration);
                }

                else {
                    setDropItems();
                    showDropArtifact();
                    yield return StartCoroutine(dropArtifact());

                    // Choosing the new pick as the drop discards it, so no popup is shown and no
                    // slot changes.
                    if (drop != pickup) {
                        showNewArtifact();
                        exchangeArtifact(drop);
                        yield return new WaitForSeconds(popupDuration);
                    }
                }
            }
            else {
                showNewArtifact();
                exchangeArtifact(Player.ARTIFACT.none);
                yield return new WaitForSeconds(popupDuration);
            }
        }
        else {
            showUpgradeArtifact();
            upgradeArtifact();
            yield return new WaitForSeconds(popupDuration);
        }
    }

    /// <summary>
    /// Dialog callback for paying: ends waitForDiaPopup and marks the slot as bought.
    /// </summary>
    public void onDiaPaidForSlot() {
        SoundManager.instance.playSFX(SoundManager.SFX.click);
        isDiaPopupOpened = false;
        isDiaPaidForSlot = true;
    }
    /// <summary>
    /// Dialog callback for declining: ends the wait with isDiaPaidForSlot still false, which leads
    /// to the drop choice.
    /// </summary>
    public void onPayForSlotLater() {
        SoundManager.instance.playSFX(SoundManager.SFX.click);
        isDiaPopupOpened = false;
    }
    /// <summary>
    /// Polls every 0.1 seconds until one of the two callbacks clears the flag.
    /// </summary>
    private IEnumerator waitForDiaPopup() {
        while (isDiaPopupOpened) {
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Restarts the clip from its beginning on layer 0 so each round animates again.
    /// </summary>
    private void showSelectArtifact() {
        popupSelectArtifact.gameObject.SetActive(true);
        popupSelectArtifact.Play("ui_popSelectArtifact", 0, 0);
        popupSelectArtifact.transform.SetAsLastSibling(); // Hierarchy에 뒤로 보내서 머리 위에 그려지게
    }

    /// <summary>
    /// Draws three different artifacts that are below level 10. Each draw starts at a random index
    /// (Random.Range excludes artifactCount) and steps forward past maxed or already drawn
    /// artifacts, wrapping to ApostleSword after the last index.
    /// </summary>
    private void setPickupItems() {
        pickupItems[0] = (Player.ARTIFACT)UnityEngine.Random.Range(0, Player.artifactCount);
        while (getArtifactLevel(pickupItems[0]) == 10)
            if ((int)++pickupItems[0] == Player.artifactCount)
                pickupItems[0] = Player.ARTIFACT.ApostleSword;

        pickupItems[1] = (Player.ARTIFACT)UnityEngine.Random.Range(0, Player.artifactCount);
        while (pickupItems[1] == pickupItems[0] || getArtifactLevel(pickupItems[1]) == 10)
            if ((int)++pickupItems[1] == Player.artifactCount)
                pickupItems[1] = Player.ARTIFACT.ApostleSword;

        pickupItems[2] = (Player.ARTIFACT)UnityEngine.Random.Range(0, Player.artifactCount);
        while (pickupItems[2] == pickupItems[0] || pickupItems[2] == pickupItems[1] || getArtifactLevel(pickupItems[2]) == 10)
            if ((int)++pickupItems[2] == Player.artifactCount)
                pickupItems[2] = Player.ARTIFACT.ApostleSword;

        // Each icon shows the artifact's cell in a strip of 26; x is the artifact index over 26.
        for (int i=0;i<3;i++) {
            tempRect.x = (int)pickupItems[i] * 1.0f / 26f;
            imgItems[i].uvRect = tempRect;
        }
    }

    /// <summary>
    /// Button callback; moves the highlight and the detail text to pick button _index.
    /// </summary>
    public void onSelect(int _index) {
        pickupCursor = _index;
        pickup = pickupItems[pickupCursor];
        updatePickupDetail();
        SoundManager.instance.playSFX(SoundManager.SFX.cursor);
    }

    /// <summary>
    /// Button callback; moves the drop highlight and the detail text to entry _index of dropItems.
    /// </summary>
    public void onDropSelect(int _index) {
        dropCursor = _index;
        drop = dropItems[dropCursor];
        updateDropDetail();
        SoundManager.instance.playSFX(SoundManager.SFX.cursor);
    }

    /// <summary>
    /// Starts on the middle choice and waits frame by frame, redrawing the highlight, until
    /// onPickupConfirm; the pick is whatever pickup holds at that moment.
    /// </summary>
    private IEnumerator pickArtifact() {
        pickupCursor = 1;
        pickup = pickupItems[pickupCursor];
        updatePickupDetail();

        isPickupConfirmed = false;
        while (!isPickupConfirmed) {
            updatePickupCursor();
            yield return new WaitForEndOfFrame();
        }
    }

    public void onPickupConfirm() {
        isPickupConfirmed = true;
        SoundManager.instance.playSFX(SoundManager.SFX.click);
    }

    /// <summary>
    /// Scans only the first artifactSlot entries and returns true when none of them matches.
    /// </summary>
    private bool isNotThereThisArtifact(Player.ARTIFACT _this) {
        bool rtn = true;
        for (int i=0;i< Player.instance.artifactSlot;i++) {
            if (_this == Player.instance.artifacts[i]) {
                rtn = false;
                break;
            }
        }
        return rtn;
    }

    private void showTooManyArtifact() {
        popupTooManyArtifact.gameObject.SetActive(true);
        popupTooManyArtifact.Play("ui_popTooManyArtifact", 0, 0);
        popupTooManyArtifact.transform.SetAsLastSibling(); // Hierarchy에 뒤로 보내서 머리 위에 그려지게
    }

    private void showDropArtifact() {
        popupDropArtifact.gameObject.SetActive(true);
        popupDropArtifact.Play("ui_popDropArtifact", 0, 0);
        popupDropArtifact.transform.SetAsLastSibling(); // Hierarchy에 뒤로 보내서 머리 위에 그려지게
    }

    /// <summary>
    /// Runs before exchangeArtifact, while pickup is not yet owned, so its level reads 0 and the
    /// added 1 shows Lv.1.
    /// </summary>
    private void showNewArtifact() {
        tempRect.x = (int)pickup * 1.0f / 26f;
        imgNew.uvRect = tempRect;
        txtNewArtifact.text = getArtifactDescription(pickup, 1, false);
        popupNewArtifact.gameObject.SetActive(true);
        popupNewArtifact.Play("ui_popNewArtifact", 0, 0);
        popupNewArtifact.transform.SetAsLastSibling(); // Hierarchy에 뒤로 보내서 머리 위에 그려지게
    }

    /// <summary>
    /// Counts the non-empty slots and reports the collector achievement once four or more are
    /// filled.
    /// </summary>
    private void checkArtifactCount() {
        int _artifactCount = 0;
        for (int i = 0; i < Player.instance.artifactSlot; i++)
            if (Player.instance.artifacts[i] != Player.ARTIFACT.none)
                _artifactCount += 1;

        // Combat - Collector
        if (_artifactCount >= 4)
            NpManager.instance.reportAchievement(NpManager.ACHIEVEMENT.ArtifactCollector, true);
    }

    /// <summary>
    /// Runs before upgradeArtifact, so the added level of 1 shows the level the artifact is about
    /// to reach.
    /// </summary>
    private void showUpgradeArtifact() {
        tempRect.x = (int)pickup * 1.0f / 26f;
        imgUpgrade.uvRect = tempRect;
        txtUpgradeArtifact.text = getArtifactDescription(pickup, 1, false);
        popupUpgradeArtifact.gameObject.SetActive(true);
        popupUpgradeArtifact.Play("ui_popNewArtifact", 0, 0);
        popupUpgradeArtifact.transform.SetAsLastSibling(); // Hierarchy에 뒤로 보내서 머리 위에 그려지게
    }

    /// <summary>
    /// This only runs when every slot is full, so the pickup lands right after the owned artifacts,
    /// at index artifactSlot. Buttons whose entry is still none are hidden; the others show their
    /// icons.
    /// </summary>
    private void setDropItems() {
        for (int i = 0; i < dropItems.Length; i++)
            dropItems[i] = Player.ARTIFACT.none; // 일단 모두 비우고
        for (int i = 0; i < Player.instance.artifactSlot; i++)
            dropItems[i] = Player.instance.artifacts[i]; // 현재 보유 중인 아티팩트로 채우고
        for (int i = 0; i < dropItems.Length; i++)
            if (dropItems[i] == Player.ARTIFACT.none) {
                dropItems[i] = pickup;
                break;
            } // 비워진 첫 번째 칸에 새로 뽑힌 아티팩트를 넣기

        for (int i = 0; i < dropItems.Length; i++) {
            if (dropItems[i] == Player.ARTIFACT.none) {
                btnDropItems[i].gameObject.SetActive(false);
            }
            else {
                btnDropItems[i].gameObject.SetActive(true);
                tempRect.x = (int)dropItems[i] * 1.0f / 26f;
                imgDropItems[i].uvRect = tempRect;
            }
        }
    }

    /// <summary>
    /// Starts on entry 1 and waits frame by frame for onDropConfirm.
    /// </summary>
    private IEnumerator dropArtifact() {
        dropCursor = 1;
        drop = dropItems[dropCursor];
        updateDropDetail();

        isDropConfirmed = false;
        while (!isDropConfirmed) {
            updateDropCursor();
            yield return new WaitForEndOfFrame();
        }
    }

    public void onDropConfirm() {
        isDropConfirmed = true;
        SoundManager.instance.playSFX(SoundManager.SFX.click);
    }

    /// <summary>
    /// Replaces the first slot holding _target with pickup at level 1, then runs the achievement
    /// check; if no slot matches, only the check runs.
    /// </summary>
    private void exchangeArtifact(Player.ARTIFACT _target) {
        for (int i = 0; i < Player.instance.artifactSlot; i++)
            if (Player.instance.artifacts[i] == _target) {
                Player.instance.artifacts[i] = pickup;
                Player.instance.artifactLevels[i] = 1;
                break;
            }
        checkArtifactCount();
    }

    /// <summary>
    /// Raises the level of the first slot holding pickup by one.
    /// </summary>
    private void upgradeArtifact() {
        for (int i = 0; i < Player.instance.artifactSlot; i++)
            if (Player.instance.artifacts[i] == pickup) {
                Player.instance.artifactLevels[i] += 1;
                break;
            }
    }

    /// <summary>
    /// Colours the three backgrounds each frame while the pick is pending.
    /// </summary>
    private void updatePickupCursor() {
        for (int i = 0; i < 3; i++) {
            if (pickupCursor == i)
                bgItems[i].color = highlighted;
            else
                bgItems[i].color = normal;
        }
    }

    private void updatePickupDetail() {
        txtPickArtifact.text = getArtifactDescription(pickup, 1, true);
    }

    /// <summary>
    /// Returns the level of the last matching slot, or 0 when the artifact is not owned.
    /// </summary>
    private int getArtifactLevel(Player.ARTIFACT _target) {
        int rtn = 0;
        for (int i=0;i< Player.instance.artifactSlot;i++) {
            if (_target == Player.instance.artifacts[i]) {
                rtn = Player.instance.artifactLevels[i];
            }
        }
        return rtn;
    }

    /// <summary>
    /// Covers the owned slots plus the pickup entry, switching each button's animator state every
    /// frame.
    /// </summary>
    private void updateDropCursor() {
        for (int i = 0; i < Player.instance.artifactSlot+1; i++) {
            if (dropCursor == i)
                btnDropItems[i].Play("Highlighted");
            else
                btnDropItems[i].Play("Normal");
        }
    }

    /// <summary>
    /// The new pick is shown one level up (Lv.1); the owned artifacts are shown at their current
    /// level.
    /// </summary>
    private void updateDropDetail() {
        if (drop == pickup)
            txtDropArtifact.text = getArtifactDescription(drop, 1, true);
        else
            txtDropArtifact.text = getArtifactDescription(drop, 0, true);
    }

    /// <summary>
    /// Builds the name and level, then appends the detail text after " : " only when _isDetailed.
    /// Both text keys are offset by the artifact's index from the apostlesSword entry. A level of
    /// 10 or more shows max instead of a number: an owned level 9 with _levelAdd 1 shows max, and
    /// level 3 shows 4.
    /// </summary>
    private string getArtifactDescription(Player.ARTIFACT _artifact, int _levelAdd, bool _isDetailed) {
        string _nameAndLevel, _desc;
        Str.New(LanguageManager.instance.getText(LanguageManager.TEXTKEY.artifact_apostlesSword + (int)_artifact));
        int lv = getArtifactLevel(_artifact) + _levelAdd;
        Str.add(" Lv.", (lv < 10 ? lv.ToString() : "max"));
        _nameAndLevel = Str.get();
        _desc = Str.New(" : ", LanguageManager.instance.getText(LanguageManager.TEXTKEY.artifact_detail_apostlesSword + (int)_artifact));
        return Str.New(_nameAndLevel, (_isDetailed ? _desc : string.Empty));
    }

    /// <summary>
    /// Hides all five artifact popups; Start and the end of coGetArtifacts use it.
    /// </summary>
    private void clearAllPopup() {
        popupSelectArtifact.gameObject.SetActive(false);
        popupNewArtifact.gameObject.SetActive(false);
        popupUpgradeArtifact.gameObject.SetActive(false);
        popupTooManyArtifact.gameObject.SetActive(false);
        popupDropArtifact.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the back flag and sets it again only if Escape went down this frame.
    /// </summary>
    private void checkInput() {
        clearInput();

        if (Input.GetKeyDown(KeyCode.Escape)) isPressed_back = true;
    }
    private void clearInput() {
        isPressed_back = false;
    }

    /// <summary>
    /// Formats seconds as hours:mm:ss with the hours unpadded: 3725.4 gives 1:02:05, and 90061
    /// gives 25:01:01.
    /// </summary>
    private string getTimeString(double _time) {
        int hours = (int)(_time / 3600);
        int mins = (int)((_time % 3600) / 60);
        int secs = (int)(_time % 60);
        return hours + ":" + (mins >= 10 ? string.Empty : "0") + mins + ":" + (secs >= 10 ? string.Empty : "0") + secs;
    }
}
