/*
 * Plays music and sound effects through two AudioSources, gated by Player's saved on/off flags,
 * and handles the option toggles, which save the flags, refresh the options display and play a
 * confirming sound.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager	instance	=	null;

	public AudioSource	sourceBGM;
	public AudioSource	sourceSFX;

	public AudioClip[]	bgmClips;
	public AudioClip[]	sfxClips;


	/// <summary>
	/// Remembered even while music is off, so turning music back on replays it.
	/// </summary>
	private BGM			currentClip;

	public enum BGM
	{
		title,
		menu,
		battle_1,
		battle_2,
		boss,
		intro,
		none
	}

	public enum SFX
	{
		start,
		click,
		cursor,
		back,
		error,
		move,
		evaded,
		chance,
		attack,
		counter,
		hit,
		critical,
		dead,
		skill_0,
		skill_1,
		none
	}


	[HideInInspector] public bool	isFromStart;


	void Awake()
	{
		instance	=	this;
	}


	void Start()
	{
		sourceBGM.loop	=	true;
		currentClip		=	BGM.none;
		sourceSFX.loop	=	false;
	}


	/// <summary>
	/// When forced, _value is applied; otherwise the flag flips. The feedback sound plays even with
	/// effects muted.
	/// </summary>
	public void toggleBgmOnOff(bool _value = true, bool _isforced = false)
	{
		if(_isforced)
		{
			Player.instance.isBgmOn	=	_value;
		}
		else
		{
			Player.instance.isBgmOn	=	!Player.instance.isBgmOn;
		}

		if(Player.instance.isBgmOn)
		{
			playBGM(currentClip, true);
		}
		else
		{
			sourceBGM.Stop();
		}

		Player.instance.saveEtc();
		GameManager.instance.updateOptions();

		feedbackToggle(Player.instance.isBgmOn);
	}


	public void toggleSfxOnOff()
	{
		Player.instance.isSfxOn	=	!Player.instance.isSfxOn;

		Player.instance.saveEtc();
		GameManager.instance.updateOptions();

		feedbackToggle(Player.instance.isSfxOn);
	}

	public void toggleVibrationOnOff()
	{
		Player.instance.isVibrationOn	=	!Player.instance.isVibrationOn;

		Player.instance.saveEtc();
		GameManager.instance.updateOptions();

		feedbackToggle(Player.instance.isVibrationOn);

		// Vibrates once only when turned on, as confirmation.
		if(Player.instance.isVibrationOn) vibrate();
	}


	public void feedbackToggle(bool _isOn)
	{
		// Both are forced, so the click or cursor sound plays even when effects are off.
		if(_isOn)	playSFX(SFX.click, true);
		else		playSFX(SFX.cursor, true);
	}


	public void playBGM(BGM _clipNum, bool _isForced = false)
	{
		// Returns when the clip is already current, unless forced; the clip is recorded before the
		// music-off check, so a later toggle plays it.
		if(currentClip == _clipNum && !_isForced)
		{
			return;
		}

		currentClip	=	_clipNum;

		if(!Player.instance.isBgmOn)
		{
			return;
		}

		sourceBGM.clip	=	bgmClips[(int)_clipNum];
		sourceBGM.Play();
	}

	public void playSFX(SFX _clipNum, bool _isForced = false)
	{
		if(!Player.instance.isSfxOn && !_isForced)
		{
			return;
		}

		sourceSFX.clip = sfxClips[(int)_clipNum];
		sourceSFX.Play();
	}

	public void vibrate()
	{
		if(!Player.instance.isVibrationOn)
		{
			return;
		}

		Handheld.Vibrate ();
	}
}
