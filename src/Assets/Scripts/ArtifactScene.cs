/*
 * Runs the artifact screen: a vertical list of buttons, one per artifact slot, plus a detail panel
 * with text and a thumbnail for the slot under the cursor. Buttons are built once in Awake. setup
 * fetches the GameManager, SoundManager and Player singletons, and preInit or init refresh the
 * labels and detail from the player's artifacts and levels. Selecting a slot through onItem moves
 * cursorId and rebuilds the detail text with the shared Str builder. Update acts only while the
 * game state is artifact, and Escape returns to hero selection through onBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactScene : MonoBehaviour
{
	public static ArtifactScene	instance;
	private GameManager			GM;
	private SoundManager		SM;
	private Player				player;
	[HideInInspector]public Animation anim;

	[SerializeField]private Text tip;
	public Transform items;
	public Text detail;
	public RawImage thumnail;
	int cursorId;

	public GameObject btnItemPrefab;
	Animator[] btnItems;
	Transform[] trnItems;
	private Rect thumnailOffset;
	private Vector3 tempVector3;
	private Text tempText;
    private Vector3     itemsOffset;
	private	bool		isPressed_item;
	private bool		isPressed_back;
	private float		scrollDelayFirst        = 0.4f;
	private float		scrollDelayAfter        = 0.125f;
	private float		scrollTimer;
	private int			scrollCount;
    private int			numOfItemShown			= 5;
    int cursorPosition;
    private Vector3     itemsPosition;

	void Awake()
	{
		instance = this;
		anim = GetComponent<Animation>();
		thumnailOffset = thumnail.uvRect;
		tempVector3 = new Vector3(-140, 0, 0);

		// One button per possible slot, stacked 70 units apart from y = -45: slot 0 sits at -45,
		// slot 1 at -115, slot 2 at -185.
		btnItems = new Animator[Player.artifactSlotMax];
		trnItems = new Transform[Player.artifactSlotMax];
		for (int i = 0; i < Player.artifactSlotMax; i++)
		{
			btnItems[i] = Instantiate(btnItemPrefab).GetComponent<Animator>();
			btnItems[i].transform.SetParent(items);
			tempVector3.y = -45 - i*70;
			btnItems[i].transform.localPosition = tempVector3;
			btnItems[i].name = "btnItem_" + i;
			btnItems[i].GetComponent<ListItem>().index = i;
			btnItems[i].GetComponent<ListItem>().artifactScene = this;
			trnItems[i] = btnItems[i].transform;
		}
	}
	
	void Start ()
	{
		setup();
	}

	private void setup()
	{
		GM = GameManager.instance;
		SM = SoundManager.instance;
		player = Player.instance;
		for (int i = 0; i < Player.artifactSlotMax; i++)
		{
			tempText = trnItems[i].GetComponentInChildren<Text>();
			tempText.text = string.Empty;
		}
		itemsOffset = new Vector3(0f,170f,0f);
	}

	public void preInit()
	{
		// preInit can be reached before Start has run; GM is still null then, so setup runs first
		// to fill the references the refresh calls below depend on.
		if( GM == null )
		{
			setup();
		}
		updateItemsName();
		updateDetail();
	}

	public void init()
	{
		preInit();

		cursorId = 0;
        cursorPosition = 0;
        itemsPosition = itemsOffset;
        items.localPosition = itemsPosition;
		// Container height fits the unlocked slots: 3 slots give 3*70-10 = 200, while 0 or 1 slot
		// falls back to the 60 minimum.
		trnItems[0].parent.GetComponent<RectTransform>().sizeDelta = new Vector2(280, Mathf.Max(player.artifactSlot * 70 - 10, 60));
		for (int i = 0; i < Player.artifactSlotMax; i++)
		{
			tempVector3.y = -45 - i*70;
			trnItems[i].localPosition = tempVector3;
		}
		updateTip();
	}

	private void updateTip()
	{
		// From ten diamond unlocks on, no price is shown, which also keeps the index into
		// slotUnlockDiaPrices below 10.
		if (player.unlockedSlotByDia >= 10)
		{
			tip.text = string.Empty;
			return;
		}
		int _price = GM.slotUnlockDiaPrices[player.unlockedSlotByDia];
		tip.text = Str.New( LanguageManager.instance.getText( LanguageManager.TEXTKEY.atifactScene_diaForNextSlot ), _price.ToString() );
	}

	public void updateItemsName ()
	{
		for (int i = 0; i < Player.artifactSlotMax; i++)
		{
			tempText = trnItems[i].GetComponentInChildren<Text>();
			if (player.artifacts[i] == Player.ARTIFACT.none)
			{
				tempText.text = string.Empty;
			}
			else
			{
				// The name key is offset by the artifact's enum value, so the text keys must
				// follow the order of Player.ARTIFACT.
				tempText.text = LanguageManager.instance.getText( LanguageManager.TEXTKEY.artifact_apostlesSword + (int)(player.artifacts[i]) );
			}
		}
	}

	void OnEnable()
	{
		thumnail.gameObject.SetActive(false);
	}

	void Update ()
	{
		if( GM.state != GameManager.STATE.artifact )
		{
			return;
		}
		GameTip.instance.show(GameTip.GAMETIP.artifactScene);
		checkInput();
		// Escape only goes back when no other UI element holds focus.
		if( isPressed_back && GM.getFocusedUI() == GameManager.UI_FOCUS.none )
		{
			onBack();
		}
	}
	
	public void updateDetail()
	{
		Str.clear();
		if (player.artifacts[cursorId] == Player.ARTIFACT.none)
		{
			Str.add(LanguageManager.instance.getText( LanguageManager.TEXTKEY.artifactScene_getArtifact ));
		}
		else
		{
			Str.add(LanguageManager.instance.getText( LanguageManager.TEXTKEY.artifact_detail_apostlesSword + (int)(player.artifacts[cursorId]) ));
			Str.add(LanguageManager.instance.getText( LanguageManager.TEXTKEY.artifactScene_level ));
			int level = player.artifactLevels[cursorId];
			// Levels below 10 show as a number; 10 or higher shows "max".
			if (level < 10)
			{
				Str.add(level.ToString());
			}
			else
			{
				Str.add("max");
			}
		}
		Str.add("\n\n",LanguageManager.instance.getText( LanguageManager.TEXTKEY.help_artifactApply ));
		detail.text = Str.get();
		updateThumnail();
		updateItemsName();
	}

	void updateThumnail()
	{
		if (player.artifacts[cursorId] == Player.ARTIFACT.none)
		{
			thumnail.gameObject.SetActive(false);
		}
		else
		{
			thumnail.gameObject.SetActive(true);
			// The thumbnail texture is a horizontal strip: the artifact value times one cell width
			// picks the cell, e.g. value 3 with width 0.125 gives x = 0.375.
			thumnailOffset.x = (int)(player.artifacts[cursorId]) * thumnailOffset.width;
			thumnail.uvRect = thumnailOffset;
		}
	}

	private void checkInput()
	{
		// Flags are cleared every frame, so a press lasts only for the frame it happened in.
		clearInput();
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			isPressed_back = true;
		}
	}

	public void updateItems ()
	{
		for( int i=0; i<btnItems.Length; i++ )
		{
			if( player.artifacts[i] != Player.ARTIFACT.none )
			{
				btnItems[i].SetTrigger("Normal");
			}
			else
			{
				btnItems[i].SetTrigger("Disabled");
			}
		}
	}

	public void onBack()
	{
		if( GM.state != GameManager.STATE.artifact )
		{
			return;
        }
        GM.setState( GameManager.STATE.selectHero, 0 );
		SM.playSFX(SoundManager.SFX.back, false);
	}

	public void onItem(int _index)
	{
		if( GM.state != GameManager.STATE.artifact )
		{
			return;
		}
		cursorId = _index;
        updateDetail ();
		SM.playSFX(SoundManager.SFX.cursor, false);
	}

	private void clearInput()
	{
		isPressed_item = false;
		isPressed_back = false;
	}
}
