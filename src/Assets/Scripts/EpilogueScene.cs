/*
 * Shows the current hero's ending text and scrolls it upward during the epilogue state, then moves
 * on to the credits. clearText loads and hides the text, and init measures it and starts it from
 * below the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class EpilogueScene : MonoBehaviour
{
	public static EpilogueScene instance;

	[SerializeField] Text letters;
	[HideInInspector] public Animation anim;

	readonly float scrollSpeed = 18f;
	float scrollMax;
	Vector3 scrollPosition;
	bool isHold_fast;
    
    bool isSkipPressed;

	void Awake()
	{
		instance = this;
		anim = GetComponent<Animation>();
	}

    public void clearText()
    {
		isHold_fast = false;

        isSkipPressed = false;
		letters.gameObject.SetActive( false );
        letters.text = getEndingByID( Player.instance.playerId );
    }

	public void init()
	{
		letters.gameObject.SetActive( true );
		scrollMax = letters.GetComponent<RectTransform>().rect.height + 120;
		// Example: a 1000-unit-tall text starts at y = -860 and ends past 1120, about 110 s at 18
		// units/s, or 22 s while held at 5x.
		scrollPosition = new Vector3( 0f, -(letters.GetComponent<RectTransform>().rect.height*0.5f) - 360, 0f );
		letters.transform.localPosition = scrollPosition;

		anim.Play("ui_epilogue");
	}

	void Update()
	{
		if( GameManager.instance.state != GameManager.STATE.epilogue )
		{
			return;
		}
		letters.transform.localPosition = scrollPosition;
		scrollPosition.y += scrollSpeed * Time.deltaTime * getScrollSpeedMulti();
		if( scrollPosition.y > scrollMax )
		{
            onStart();
		}
	}

    private void onStart()
    {
        // Update keeps calling this every frame once past scrollMax, so isSkipPressed limits it to
        // a single state change.
        if( GameManager.instance.state != GameManager.STATE.epilogue || isSkipPressed )
        {
            return;
        }
		GameManager.instance.setState( GameManager.STATE.credits, 1f );
		SoundManager.instance.playSFX( SoundManager.SFX.start, false );
        isSkipPressed = true;
    }

    private float getScrollSpeedMulti()
    {
        return Input.GetMouseButton( 0 ) || Input.GetKey(KeyCode.Escape) ? 5f : 1f;
    }

    private string getEndingByID( int _playerId )
    {
        // The ending key is offset by playerId, one text per hero in key order.
        return LanguageManager.instance.getText( LanguageManager.TEXTKEY.epilogue_script_newbie + _playerId );
    }
}
