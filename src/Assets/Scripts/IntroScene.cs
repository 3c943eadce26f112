/*
 * Plays a four-page intro. Each page runs a cut animation while its script text is either typed
 * one character at a time or, for Arabic, shown whole. Each page's coroutine starts the next page
 * when it ends, and after page 3 the game moves to the begin state. Escape skips the intro, and
 * holding the mouse button speeds up every wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class IntroScene : MonoBehaviour
{
	public static IntroScene instance;
	
	GameManager GM;
	SoundManager SM;
	
	public Animator btnStart;
	public Text[] letters;
	static Dictionary<string, int> pi;
	string letterString;
	[HideInInspector]public Animation anim;
	
	int page;
	/// <summary>
	/// Delays in seconds: regular character, space, comma or period, line break, the pause before
	/// the text and the pause after it.
	/// </summary>
	float[][] typeDelays = new float[][]{
		new float[]{0.1f, 0.1f, 0.5f, 1, 2, 5}	
	};
	float _t;
	
	bool isPressed_start;
	bool isHold_start;
	
	void Awake()
	{
		instance = this;
		anim = GetComponent<Animation>();
	}
	
	void Start()
	{
		setup();
	}
	
	void setup()
	{
		GM = GameManager.instance;
		SM = SoundManager.instance;
	}
	
	public void init()
	{
		btnStart.gameObject.SetActive(true);
		btnStart.SetTrigger("Normal");
		
		clearInput();
		page = 0;
		showContents();
	}
	
	void showContents()
	{
		// Pages run from 0 to 3, and anything past that is ignored.
		if(page >= 4) return;
		
		anim.Play("ui_intro_cut_" + page.ToString());
		
		if(LanguageManager.instance.language == LanguageManager.LANGUAGE.Arabic)
		{
			// Arabic text is shown all at once rather than typed, skipping per-character output.
			StartCoroutine("showLetters", 0);
		}
		else
		{
			StartCoroutine("typeLetters", 0);
		}
	}
	
	System.Collections.IEnumerator typeLetters(int _id)
	{
		letters[_id].gameObject.SetActive(true);
		letters[_id].text = string.Empty;
		int _d = 0;
		
		// Initial 2 s pause, which drops to 0.4 s while the mouse is held.
		yield return new WaitForSeconds(typeDelays[_d][4] * (isHold_start ? 0.2f : 1));
		
		Str.clear();
		letterString = LanguageManager.instance.getText(LanguageManager.TEXTKEY.intro_script_0 + page);
		for(int i=0;i<letterString.Length;i++)
		{			
			var _l = letterString[i].ToString();
			
			// "@" in the script text stands for a line break.
			if(_l == "@")
			{
				Str.add(new string[]{"\n"});
			}
			else
			{
				Str.add(new string[]{_l});
			}
			
			letters[_id].text = Str.get();
			
			// Input is polled here as well, so holding the mouse changes the speed from the very
			// next character.
			checkInput();
			
			switch(_l)
			{
				case "@":
				case "\n": _t = typeDelays[_d][3]; break;
				case ",":    _t = typeDelays[_d][2]; break;
				case ".":    _t = typeDelays[_d][2]; break;
				case " ":    _t = typeDelays[_d][1]; break;
				default:    _t = typeDelays[_d][0]; break;
			}
			// Holding the mouse cuts each character delay to 30%, so a period's 0.5 s becomes 0.15
			// s.
			_t *= isHold_start ? 0.3f : 1;
			yield return new WaitForSeconds(_t);
		}
		
		yield return new WaitForSeconds(typeDelays[_d][5] * (isHold_start ? 0.2f : 1));
		
		// Each page chains to the next through showContents. After the last page the game state
		// changes.
		if(page < 3)
		{
			page++;
			showContents();
		}
		else
		{
			GM.setState(GameManager.STATE.begin,1);
		}
	}
	
	System.Collections.IEnumerator showLetters(int _id)
	{
		letters[_id].gameObject.SetActive(true);
		letters[_id].text = string.Empty;
		Str.clear();
		int _d = 0;
		
		yield return new WaitForSeconds(typeDelays[_d][4] * (isHold_start ? 0.2f : 1));
		
		letterString = LanguageManager.instance.getText(LanguageManager.TEXTKEY.intro_script_0 + page);
		letters[_id].text = letterString;
		
		yield return new WaitForSeconds(typeDelays[_d][5] * (isHold_start ? 0.2f : 1));
		
		if(page < 3)
		{
			page++;
			showContents();
		}
		else
		{
			GM.setState(GameManager.STATE.begin,1);
		}
	}
	
	void Update()
	{
		if(GM.state != GameManager.STATE.intro) return;
		
		checkInput();
		
		if(isPressed_start) onStart();
	}

	public void onStart()
	{
		if(GM.state != GameManager.STATE.intro) return;		
		
		GM.setState(GameManager.STATE.begin,1);
		SM.playSFX(SoundManager.SFX.start);
	}
	
	void checkInput()
	{
		clearInput();
		if(Input.GetKeyDown(KeyCode.Escape)) 	    isPressed_start = true;
		// GetMouseButton reports a held button rather than a fresh press, so the speed-up lasts
		// while the button is down.
		if(Input.GetMouseButton(0))             isHold_start = true;
	}
	
	void clearInput()
	{
		isPressed_start = false;
		isHold_start = false;
	}
}
