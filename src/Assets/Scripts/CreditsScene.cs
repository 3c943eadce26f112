/*
 * Scrolls two credit layers upward together, then sends the game back to the title or the result
 * screen. ready stops scrolling and measures scrollMax, so it must run before init starts the
 * scroll. Holding the mouse button speeds the scroll five times, and Escape or onSkip leave the
 * screen once.
 */
using UnityEngine;

public class CreditsScene : MonoBehaviour
{
	public static CreditsScene instance;

    [SerializeField] Transform credits_under;
    [SerializeField] Transform credits;
    [SerializeField] GameObject btnSkip;
    [SerializeField] float scrollSpeed;
	float scrollMax;
	[System.NonSerialized] public Animation anim;

	Vector3 scrollPosition;
	bool isToScroll;
	bool isHold_Skip;

    bool isFromTitleScene;
    bool isSkipPressed;

	void Awake()
	{
		instance = this;
		anim = GetComponent<Animation>();
		scrollPosition = Vector3.zero;
		isToScroll = false;
	}

	public void ready()
	{
		scrollPosition.y = 0;
		isToScroll = false;
		scrollMax = credits.GetComponent<RectTransform>().rect.height + 200;
	}

    public void init( bool _isFromTitleScene )
	{
		scrollPosition.y = 0;
		isToScroll = true;
        isFromTitleScene = _isFromTitleScene;
        isSkipPressed = false;
        btnSkip.SetActive( true );
	}
	
	void Update ()
	{
		// Positions are applied before the early return, so both layers stay at the last scroll
		// value while stopped.
		credits.localPosition = scrollPosition;
		credits_under.localPosition = scrollPosition;
		if( !isToScroll )
		{
			return;
		}
		checkInput();
		scrollPosition.y += scrollSpeed * Time.deltaTime * (isHold_Skip ? 5 : 1);
		// Past the end the scroll restarts from zero, which also clears isSkipPressed and shows
		// the skip button again.
		if( scrollPosition.y > scrollMax )
		{
			init(isFromTitleScene);
		}
	}

	private void checkInput()
	{
		isHold_Skip = false;
		if (Input.GetMouseButton(0))
		{
            isHold_Skip = true;
		}

		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
            if( GameManager.instance.state == GameManager.STATE.credits_fromTitle ||
                GameManager.instance.state == GameManager.STATE.credits )
            {
				onSkip();
            }
		}
	}

    public void onSkip()
    {
        // This guard keeps repeated skips from issuing more state changes.
        if( !isSkipPressed )
        {
            if( isFromTitleScene )
            {
                GameManager.instance.setState( GameManager.STATE.title, 1f );
            }
            else
            {
                GameManager.instance.setState( GameManager.STATE.result, 1f );
            }
            isSkipPressed = true;
            SoundManager.instance.playSFX( SoundManager.SFX.start, false );
        } 
    }
}
