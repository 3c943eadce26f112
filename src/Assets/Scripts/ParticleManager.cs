/*
 * Plays particle systems and keeps skill-effect animators positioned on the player and the
 * monster. emit moves this object and queues one particle, which LateUpdate plays once; every
 * LateUpdate also moves each effect animator to its owner's position plus a fixed offset, keeping
 * the animator's own z. Enum values index particles, the animator arrays, the name arrays and the
 * offset arrays in parallel, so their orders must match the enums.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
	public static ParticleManager	instance	=	null;


	public ParticleSystem[]	particles;

	public enum PARTICLE
	{
		hit,
		die,
		heal,
		healingAura,
		bleeding,
		poison,
		heal_mob,
		healingAura_mob,
		bleeding_hero,
		poison_hero,
		none
	}


	public Animator[]	playerFXs;

	public enum PLAYER_FX
	{
		reflection,
		protection,
		blocking,
		shield,
		evaded,
		chains,
		powerShot,
		stun,
		lightning,
		none
	}


	public Animator[]	monsterFXs;

	public enum MONSTER_FX
	{
		chains,
		powerShot,
		stun,
		lightning,
		reflection,
		protection,
		blocking,
		shield,
		none
	}


	private Player	player;
	private Monster	monster;

	/// <summary>
	/// State names in PLAYER_FX order, one per member except none.
	/// </summary>
	string[]	playerFxNames	=	{
		"fx_skill_reflection",
		"fx_skill_protection",
		"fx_skill_blocking",
		"fx_skill_shield",
		"fx_evaded",
		"fx_skill_chains",
		"fx_skill_powerShot",
		"fx_skill_stun",
		"fx_skill_lightning"
	};

	string[]	monsterFxNames	=	{
		"fx_skill_chains",
		"fx_skill_powerShot",
		"fx_skill_stun",
		"fx_skill_lightning",
		"fx_skill_reflection",
		"fx_skill_protection",
		"fx_skill_blocking",
		"fx_skill_shield"
	};

	/// <summary>
	/// Offsets in PLAYER_FX order; LateUpdate reads one per playerFXs entry.
	/// </summary>
	Vector3[]	playerFxOffsets		=	{
		new Vector3(20, 67, 0),
		new Vector3(20, 67, 0),
		new Vector3(60, 60, 0),
		new Vector3(60, 60, 0),
		new Vector3(-20, 67, 0),
		new Vector3(-20, 120, 0),
		new Vector3(20, 80, 0),
		new Vector3(100, 160, 0),
		new Vector3(-20, 200, 0)
	};

	/// <summary>
	/// Offsets in MONSTER_FX order, mostly the player offsets with x mirrored.
	/// </summary>
	Vector3[]	monsterFxOffsets	=	{
		new Vector3(20, 120, 0),
		new Vector3(-20, 80, 0),
		new Vector3(-100, 160, 0),
		new Vector3(20, 200, 0),
		new Vector3(-20, 67, 0),
		new Vector3(-20, 67, 0),
		new Vector3(-60, 60, 0),
		new Vector3(-60, 60, 0)
	};

	private Vector3	emitPosition;
	private Vector3	_t = Vector3.zero;

	/// <summary>
	/// Only one queued particle is held, so a second emit in the same frame replaces the first.
	/// </summary>
	private PARTICLE	particleToEmit;


	void Awake()
	{
		instance		=	this;
		emitPosition	=	new Vector3(0, 0, 0);
	}


	void Start()
	{
		particleToEmit	=	PARTICLE.none;
		player			=	Player.instance;
		monster			=	Monster.instance;
	}


	void Update()
	{

	}


	/// <summary>
	/// Uses the references cached in Start, so it relies on Player and Monster instances existing
	/// by then.
	/// </summary>
	void LateUpdate()
	{
		if(particleToEmit != ParticleManager.PARTICLE.none)
		{
			particles[(int)particleToEmit].Play();
			particleToEmit = ParticleManager.PARTICLE.none;
		}


		for(int i = 0; i < playerFXs.Length; i++)
		{
			// Example: player at (100, 0, 5) with the reflection offset (20, 67, 0) gives (120,
			// 67), and z stays the effect's own.
			_t = player.transform.position + playerFxOffsets[i];
			_t.z = playerFXs[i].transform.position.z;
			playerFXs[i].transform.position = _t;
		}

		for(int i = 0; i < monsterFXs.Length; i++)
		{
			_t = monster.transform.position + monsterFxOffsets[i];
			_t.z = monsterFXs[i].transform.position.z;
			monsterFXs[i].transform.position = _t;
		}
	}


	/// <summary>
	/// Moves this object to (x, y) keeping its z; the particle plays in LateUpdate.
	/// </summary>
	public void emit(float _x, float _y, PARTICLE _particleToEmit)
	{
		emitPosition.x				=	_x;
		emitPosition.y				=	_y;
		transform.position			=	emitPosition;
		particleToEmit				=	_particleToEmit;
	}


	/// <summary>
	/// Plays at once wherever the system already is, without moving this object.
	/// </summary>
	public void emit_attatched(PARTICLE _particleToEmit)
	{
		particles[(int)_particleToEmit].Play();
	}


	public void stopParticle(PARTICLE _particleToEmit)
	{
		particles[(int)_particleToEmit].Stop();
	}

	public void showPlayerFX(PLAYER_FX _fxToShow)
	{
		int _fxIndex = (int)_fxToShow;
		playerFXs[_fxIndex].gameObject.SetActive(true);
		// Playing the named state on layer 0 at normalized time 0 restarts it even if it was
		// already running.
		playerFXs[_fxIndex].Play(playerFxNames[_fxIndex], 0, 0);
	}

	public void stopPlayerFX(PLAYER_FX _fxToShow)
	{
		int _fxIndex = (int)_fxToShow;
		playerFXs[_fxIndex].gameObject.SetActive(false);
	}

	public void stopPlayerFxAll()
	{
		for(int i = 0; i < playerFXs.Length; i++)
		{
			playerFXs[i].gameObject.SetActive(false);
		}
	}


	public void showMonsterFX(MONSTER_FX _fxToShow)
	{
		int _fxIndex = (int)_fxToShow;
		monsterFXs[_fxIndex].gameObject.SetActive(true);
		monsterFXs[_fxIndex].Play(monsterFxNames[_fxIndex], 0, 0);
	}
	
	public void stopMonsterFX(MONSTER_FX _fxToShow)
	{
		int _fxIndex = (int)_fxToShow;
		monsterFXs[_fxIndex].gameObject.SetActive(false);
	}

	public void stopMonsterFXAll()
	{
		for(int i = 0; i < monsterFXs.Length; i++)
		{
			monsterFXs[i].gameObject.SetActive(false);
		}
	}
}
