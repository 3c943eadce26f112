/*
 * Runs the single enemy on the battle screen. init picks an enemy id for the current player mode
 * (classic, colosseum or raid), scales health, armor, damage and bounty from the static per-id
 * tables, and resets timers, gauges and visuals. Update then drives a timer-based state machine:
 * rest and idle, telegraphed attacks that resolve against the player's dodge stance in setState,
 * charged special-attack chains and, outside classic, boss skills. Player hits arrive through
 * getHit, evasions through getMissed, and reaching zero hp starts a mode-specific reset coroutine
 * that calls init again or hands control back to GameManager. setup, run from Start, must finish
 * before init because init uses the cached manager singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Monster : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so other scripts reach the active enemy through Monster.instance; if
	/// several Monsters exist, the last one to wake wins.
	/// </summary>
	public static Monster instance;
	/// <summary>
	/// Current state. For attacks, its integer value minus one indexes the 12-entry action tables
	/// (attackSpeeds, attackFXs, hitTypes, damageMultis); the full value indexes animClipNames.
	/// </summary>
	[HideInInspector] public STATE state;
	public Transform hpBar;
	/// <summary>
	/// Fill is set only by updateMissPointBar, which scales its x axis between 0 and 1.
	/// </summary>
	public Image missPointBar;
	/// <summary>
	/// Every setState hides both effects first; only the stunned branch and getStun turn fx_stunned
	/// back on.
	/// </summary>
	public GameObject fx_tired, fx_stunned;
	/// <summary>
	/// name shows "Lv.&lt;scaled level&gt; &lt;localized name&gt;"; txtBounty stays empty outside
	/// classic mode.
	/// </summary>
	public Text name, txtBounty;

	Animator anim;
	/// <summary>
	/// Overlay animators for hit flashes, special-attack warnings and the classic-mode attack
	/// hints; init resets each to its "none" clip.
	/// </summary>
	public Animator anim_hit, anim_warn, anim_hint;
	/// <summary>
	/// Body animator; it plays chr_show on init, chr_blink on each hit and chr_hide on death, and
	/// init also sets its transform's scale.
	/// </summary>
	public Animator sprite;
	/// <summary>
	/// Renderer pair used for enemies with id below 40; setSprite toggles it against the hero pair.
	/// </summary>
	public MeshRenderer renderer, renderer_inverted;
	/// <summary>
	/// Recomputed on every init; it selects which artifact (helm or tooth) boosts miss points and
	/// life recovery.
	/// </summary>
	public bool isBoss;

    private Material material, material_inverted;

	GameManager GM;
	SoundManager SM;
	ParticleManager PM;
	FloatingTextManager FM;
	Player player;

	/// <summary>
	/// Percent chance of idling instead of attacking when a rest or stun ends, 10 to 30. For
	/// example, scaled level 10 gives 30 - 5 = 25, and level 40 or higher gives 10.
	/// </summary>
	float restRate;
	/// <summary>
	/// missPoint is the evasion gauge, kept below 100 and reset to 0 when it fills. hitCount counts
	/// player hits on this enemy; it decides Just on the first hit and overkill on death.
	/// </summary>
	int missPoint, hitCount;
	Vector3 scale_normal = new Vector3(1.0f, 1.0f, 1.0f);
	/// <summary>
	/// Double size, applied only to stage 12 of colosseum mode.
	/// </summary>
	Vector3 scale_last = new Vector3(2.0f, 2.0f, 1.0f);
	/// <summary>
	/// Row of patterns for this enemy and pLevel; each entry is an offset added to STATE.attack1,
	/// so values 0 to 11 map to attack1 to attack12.
	/// </summary>
	int[] myPatterns;
	/// <summary>
	/// Index into every per-enemy table. Ids below 24 are the classic roster, 24 to 39 use
	/// raidSkills row id-24, and 40 and above use colosseumSkills index id-40 and the hero sprite
	/// sheet.
	/// </summary>
	int monsterId;
	/// <summary>
	/// Stage number passed to init. In colosseum and raid it is a list position; the scaled level
	/// used for stats lives only inside init.
	/// </summary>
	[HideInInspector] public int level;
	/// <summary>
	/// pLevel picks the pattern column; specialCount and warnCount count down the remaining special
	/// attacks and warnings of a charge.
	/// </summary>
	int pLevel, specialCount, warnCount;
	/// <summary>
	/// Holds up to four special directions; both the warnings and the attacks read them from the
	/// highest index down.
	/// </summary>
	SPECIAL[] specials;
	/// <summary>
	/// hp is clamped to the range 0 to hpMax. Each attack rolls a float uniformly between damageMin
	/// and damageMax.
	/// </summary>
	float hp, hpMax, armor, damageMin, damageMax;
	float bounty;
	/// <summary>
	/// elapsed is this frame's delta. stateTimer counts down, and the transition logic in Update
	/// runs on the frame it crosses zero.
	/// </summary>
	float elapsed, stateTimer;

    Vector2 spriteOffset;
	Vector3 fxPosition;
	Vector3 hpBarScale, missPointBarScale;
	/// <summary>
	/// True only between the end of init and the next setState; it lets the very first player hit
	/// score a double-damage Just.
	/// </summary>
	bool isFirstState;

	/// <summary>
	/// Completed hit or missed cycles since the last charge; checkCharge compares it with a
	/// mode-specific maximum.
	/// </summary>
	int charge;

	Vector2 spriteOffset_hero;
	public MeshRenderer renderer_hero, renderer_inverted_hero;
	Material material_hero, material_inverted_hero;

    /// <summary>
    /// The cooldown lets a skill start only at zero or below. The multiplier scales every
    /// single-hit skill, so a 10 to 20 damage range becomes 40 to 80.
    /// </summary>
    float skillCoolTimer, skillDamageMulti = 4.0f;
	/// <summary>
	/// Set in init for raid and for colosseum stage 1; read when saving raid play time and
	/// colosseum clear time.
	/// </summary>
	DateTime startTime;
	int skillNone = 23;

	/// <summary>
	/// Shader property name passed to SetTextureOffset when choosing the atlas cell.
	/// </summary>
	private readonly string _mainTex = "_MainTex";

	/// <summary>
	/// Set by checkCharge once enough cycles pass; Update consumes it when the next state expires.
	/// </summary>
	bool isReadyToCharge;

	/// <summary>
	/// The first three values are added to STATE.specialAttack_up. Random.Range(0, 3) yields only 0
	/// to 2, so none is never rolled.
	/// </summary>
	public enum SPECIAL { up, down, front, none }
	/// <summary>
	/// The order matters: the ordinal indexes skillCoolTimers and is added to LanguageManager's
	/// skillName_heal key.
	/// </summary>
	public enum SKILL { heal, healingAura, powerShot, lightning, bleeding, poison, reflection, stun, blocking, noUse, protection, vines, holyAura, shield, judgement, transfusion, curse, vengeance, backStab, song, trickery, cook, none }

	// Monster State List.
	                          // name       ani  
	public enum STATE { idle,   //idle      idle
		/// <summary>
		/// attack1 to attack12 have values 1 to 12, which is why the action tables are read with
		/// (int)state - 1.
		/// </summary>
		attack1,                //center    center
		attack2,                //up        up
		attack3,                //down      down
		attack4,                //hup       up_heavy
		attack5,                //hdown     down_heavy
		attack6,                //ddown     crossDown
		attack7,                //dup       crossUp
		attack8,                //hddown    crossDown_heavy
		attack9,                //hdup      crossUp_heavy
		attack10,               //lc        line_center
		attack11,               //lud       line_upDown
		attack12,               //ldu       line_downUp
		specialCharge,          //spcha     special_charge
		specialAttack_up,       //up
		specialAttack_down,     //down
		specialAttack_front,    //front
		specialReturn,          //return    return
		skillCharge,            //skill     charge
		hit,                    //hit       --
		missed,                 //missed    --
		stunned,                //stunned   stun
		rest,                   //rest      idle
		dead                    //dead      idle
	}

	#region data arrays

	/// <summary>
	/// One clip per STATE value in order. hit, missed and stunned hold empty strings, so
	/// setStateAnimation keeps the current clip while still setting the timer.
	/// </summary>
	static string[] animClipNames = new string[]{
         "monster_idle",
		 "monster_center",
		 "monster_up",
		 "monster_down",
		 "monster_heavy_up",
		 "monster_heavy_down",
		 "monster_crossDown",
		 "monster_crossUp",
		 "monster_heavy_crossDown",
		 "monster_heavy_crossUp",
		 "monster_line_center",
		 "monster_line_upDown",
		 "monster_line_downUp",
		 "monster_charge",
		 "monster_special_up",
		 "monster_special_down",
		 "monster_special_front",
		 "monster_return",
		 "monster_charge",
		 string.Empty,
	     string.Empty,
		 string.Empty,
		 "monster_idle",
		 "monster_idle"
    };

	/// <summary>
	/// Indexed by monsterId - 40 when a colosseum enemy finishes a skill charge.
	/// </summary>
	static SKILL[] colosseumSkills = new SKILL[]{
		SKILL.heal,
		SKILL.blocking,
		SKILL.blocking,
		SKILL.reflection,
		SKILL.blocking,
		SKILL.lightning,
		SKILL.lightning,
		SKILL.healingAura,
		SKILL.poison,
		SKILL.healingAura,
		SKILL.lightning,
		SKILL.stun,
		SKILL.bleeding,
		SKILL.stun,
		SKILL.vines,
		SKILL.powerShot,
        SKILL.holyAura,
		SKILL.shield,
		SKILL.judgement,
        SKILL.transfusion,
		SKILL.curse,
		SKILL.vengeance,
		SKILL.backStab,
		SKILL.song,
		SKILL.trickery,
		SKILL.cook,
	};

	/// <summary>
	/// Row monsterId - 24, column the current raid phase (0 to 2); a none entry falls back to
	/// column 0.
	/// </summary>
	static SKILL[,] raidSkills = new SKILL[,]{
		{SKILL.stun, SKILL.song, SKILL.curse},
		{SKILL.bleeding, SKILL.transfusion, SKILL.vengeance},
		{SKILL.blocking, SKILL.shield, SKILL.judgement},
		{SKILL.powerShot, SKILL.backStab, SKILL.vengeance},
		{SKILL.vines, SKILL.backStab, SKILL.curse},
		{SKILL.lightning, SKILL.curse, SKILL.judgement},
        {SKILL.vines, SKILL.transfusion, SKILL.vengeance},
		{SKILL.blocking, SKILL.shield, SKILL.backStab},
		{SKILL.powerShot, SKILL.transfusion, SKILL.trickery},
		{SKILL.stun, SKILL.shield, SKILL.curse},
		{SKILL.powerShot, SKILL.shield, SKILL.cook},
		{SKILL.powerShot, SKILL.backStab, SKILL.judgement},
		{SKILL.bleeding, SKILL.transfusion, SKILL.curse},
		{SKILL.protection, SKILL.song, SKILL.judgement},
		{SKILL.lightning, SKILL.backStab, SKILL.trickery},
		{SKILL.healingAura, SKILL.transfusion, SKILL.judgement},
	};

	// 스킬 재사용 대기시간.
	static float[] skillCoolTimers = new float[]{
		15.0f, // 회복 
		20.0f, 
		15.0f,
		15.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		15.0f,
		15.0f,
		15.0f,
		30.0f,
		15.0f,
		20.0f,
		30.0f,
		20.0f,
		20.0f,
		20.0f,
		30.0f,
		20.0f,
		20.0f,
		15.0f,
	};

	// Monster를 정면에서 본 몬스터 위가 있는 위치의 x값을 0,0으로 보고 이펙트가 나타나는 좌표에 대한 상대값이다. 및 Y값은 반대이다.
	static int[,] fxPositions = new int[,]{
		{-80,-250},//Goblin
		{-120,-230},//Slim
		{-80,-400},//Skeleton Knight
		{-80,-350},//Naga
		{-120,-400},//Ogre
		{-80,-420},//Lesser Demon
		{-120,-280},//Orc
		{-80,-350},//Wild Wolf
		{-120,-320},//Lizardman
		{-80,-360},//Ghost
		{-160,-360},//Chimaera
		{-160,-360},//Dragon
		{-100,-280},//Spearman
		{-100,-380},//Archer
		{-60,-370},//Cleric
		{-80,-300},//Cultist
		{-120,-340},//Guardian
		{-240,-420},//Assasin
		{-40,-340},//Bard
		{-80,-340},//Witch

		{-160,-250},//Hero
		{-80,-380}, // heros
		{-120,-380}, // SimulatorMobStart
		{-120,-420},
		{-120,-420},
		{-120,-420},
		{-120,-420},
		{-200,-420},
		{-140,-420},
		{-40,-420},
		{-260,-360},
		{40,-420},
		{-120,-420},
		{-280,-360},
		{-200,-420},
		{-260,-420},
		{-80,-440},
		{-100,-390},
		{-280,-260},
		{-240, -340}, // SimulatorMobEnd

		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-240},
		{-30,-190},
	};

	// 0:Goblin ~ 19:Witch, 20:Hero
	static float[] baseHealthes = new float[]{
		100.0f,
		100.0f,
		125.0f,
		100.0f,
		210.0f,
		900.0f,
		100.0f,
		100.0f,
		100.0f,
		100.0f,
		240.0f,
		1000.0f,
		70.0f,
		70.0f,
		100.0f,
		100.0f,
		270.0f,
		1100.0f,
		125.0f,
		125.0f,
		100.0f,
		75.0f,
		300.0f,
		1200.0f,

		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,
		2000.0f,

		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f,
		500.0f
	};

	// 0:Goblin ~ 19:Witch, 20:Hero
	static float[] baseArmors = new float[]{
		1,
		1,
		1,
		1,
		3,
		5,
		1,
		1,
		1,
		1,
		3,
		5,
		1,
		1,
		1,
		1,
		3,
		5,
		1,
		1,
		1,
		1,
		3,
		5,

		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,
		5.0f,

		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
		3.0f,
	};

	// 0:Goblin ~ 19:Witch, 20:Hero
	static float[] baseDamages = new float[]{
		10,
		10,
		8,
		10,
		12,
		16,
		10,
		10,
		10,
		10,
		16,
		20,
		12,
		12,
		10,
		10,
		16,
		20,
		8,
		8,
		10,
		12,
		20,
		24,

		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,

		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f,
		20.0f
	};

	// 0:Goblin ~ 19:Witch, 20:Hero
	static float[] baseBountys = new float[]{
		10,
		10,
		10,
		10,
		50,
		100,
		10,
		10,
		10,
		10,
		50,
		100,
		10,
		10,
		10,
		10,
		50,
		100,
		10,
		10,
		10,
		10,
		50,
		100,

		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,

		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
	};

	// 0:Goblin ~ 19:Witch, 20:Hero
	static int[,][] patterns = new int[,][]{
		{new int[]{     0                       },
		 new int[]{     0,  1,  2,  3,  4       }   },

		{new int[]{     9                       },
		 new int[]{     9,  3,  4,  0           }   },

		{new int[]{     3 , 4                    },
		 new int[]{     3 , 4,  9               }   },

		{new int[]{     5 , 6                    },
		 new int[]{     5 , 6,  7,  8,  0       }   },

		{new int[]{     3 , 4,  9               },
		 new int[]{     3 , 4,  9,  7,  8,  0   }   },

		{new int[]{     7 , 8,  9               },
		 new int[]{     7 , 8,  9,  5,  6,  0   }   },

		{new int[]{     9 , 0                    },
		 new int[]{     9 , 0,  5,  6           }   },

		{new int[]{     1,  2,  0               },
		 new int[]{     1 , 2,  0,  5 , 6       }   },

		{new int[]{     5 , 6,  0               },
		 new int[]{     5 , 6,  0,  7 , 8       }   },

		{new int[]{     7 , 8,  0               },
		 new int[]{     7 , 8,  0,  5 , 6       }   },

		{new int[]{     5 , 6,  9               },   
		 new int[]{     5 , 6,  9,  1 , 2,  0   }   },

		{new int[]{     7 , 8,  9               },
		 new int[]{     7 , 8,  9,  3 , 4,  0   }   },

		{new int[]{     1 , 2,  0               },   
		 new int[]{     1 , 2,  0,  5 , 6       }   },

		{new int[]{     5 , 6,  0               },
		 new int[]{     5 , 6,  0,  7 , 8       }   },

		{new int[]{     9 , 0                    },
		 new int[]{     9 , 0,  1 , 2           }   },

		{new int[]{     7 , 8,  9               },
		 new int[]{     7 , 8,  9,  5 , 6,  0   }   },

		{new int[]{     10, 11,  1 , 2           },
		 new int[]{     10, 11,  1 , 2 , 5 , 6 , 0   }   },

		{new int[]{     10, 11,  7 , 8           },
		 new int[]{     10, 11,  7 , 8 , 3 , 4 , 0   }   },

		{new int[]{     3 , 4,  9               },
		 new int[]{     3 , 4,  9,  1 , 2,  0   }   },

		{new int[]{     1 , 2,  0               },
		 new int[]{     1 , 2,  0,  5 , 6,  9   }   },

		{new int[]{     5 , 6,  9               },
		 new int[]{     5 , 6,  9,  10, 11,  0   }   },

		{new int[]{     7 , 8,  0               },
		 new int[]{     7 , 8,  0,  10, 11,  5 , 6   }   },

		{new int[]{     10, 11,  5 , 6           },
		 new int[]{     10, 11,  5 , 6,  7 , 8 , 0   }   },

		{new int[]{     3 , 4,  7 , 8,  9        },
		 new int[]{     3 , 4,  7 , 8,  9 , 10 , 11 , 0  }   },

		// 변칙.
		{new int[]{     0 }, new int[]{     0 ,  1 , 3 , 5 , 7 , 9 , 10  } }, // 강철 추가.
		{new int[]{     0 }, new int[]{     0 ,  1 , 2 , 3 , 4 , 9    } }, // 횡베기 추가.

		{new int[]{     0 }, new int[]{     0 ,  1 , 2 , 5 , 6 , 9     } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  1 , 2 , 3 , 4 , 9    } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  2 , 4 , 6 , 8 , 9 , 11   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  5 , 6 , 7 , 8 , 10    } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  1 , 2 , 3 , 4 , 9    } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  2 , 4 , 6 , 8 , 9 , 11   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     3 , 4 , 7 , 8 , 9 , 11   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 , 5 , 6 , 7 , 8 , 10   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     3 , 4 , 7 , 8 , 9 , 11   } }, // 횡베기 추가.

		{new int[]{     0 }, new int[]{     0 ,  1 , 2 , 5 , 6 , 9    } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  1 , 3 , 5 , 7 , 9 , 10   } }, // 강철 추가.
		{new int[]{     0 }, new int[]{     0 ,  1 , 3 , 5 , 7 , 9 , 10   } }, // 강철 추가.
		{new int[]{     0 }, new int[]{     0 ,  5 , 6 , 7 , 8 , 10    } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  2 , 4 , 6 , 8 , 9 , 11   } },
		
		{new int[]{     0 }, new int[]{     0 ,  9    } },
		{new int[]{     0 }, new int[]{     1 ,  2 , 9  } },
		{new int[]{     0 }, new int[]{     3 , 4 , 9 } },
		{new int[]{     0 }, new int[]{     1 ,  2 , 9  } },
		{new int[]{     0 }, new int[]{     1 ,  2 , 3 , 4 , 9   } },

		{new int[]{     0 }, new int[]{     0 ,  1 , 2 , 3 , 4 , 9   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     3 , 7 , 9   } },
		{new int[]{     0 }, new int[]{     4 , 8 , 9    } },
		{new int[]{     0 }, new int[]{     3 , 7 , 9   } },
		{new int[]{     0 }, new int[]{     3 , 4 , 7 , 8 , 9   } },

		{new int[]{     0 }, new int[]{     0 ,  3 , 4 , 7 , 8, 9   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     7 , 8 , 9   } },
		{new int[]{     0 }, new int[]{     5 , 6 , 9    } },
		{new int[]{     0 }, new int[]{     7 , 8 , 9   } },
		{new int[]{     0 }, new int[]{     0 ,  5 , 6, 9   } },
		
		{new int[]{     0 }, new int[]{     0 , 5 , 6 , 7 , 8 , 9   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 , 1 , 2 , 3 , 4 , 9   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  1 , 2 , 3 , 4 , 9    } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  1 , 2 , 3 , 4 , 10 , 11   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  3 , 4 , 7 , 8 , 9   } }, // 횡베기 추가.

		{new int[]{     0 }, new int[]{     0 ,  3 , 4 , 7 , 8 , 9   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  3 , 4 , 7 , 8 , 10 , 11   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  5 , 6 , 7 , 8 , 9   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  5 , 6 , 7 , 8 , 9   } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  5 , 6 , 7 , 8 , 10 , 11  } }, // 횡베기 추가.
		{new int[]{     0 }, new int[]{     0 ,  1 , 3 , 5 , 7 , 9 , 10   } }, // 강철 추가.
	};

	/// <summary>
	/// Duration in seconds of each attack's wind-up, used as the stateTimer before it resolves to
	/// hit. Heavy and line attacks take 1.5 s.
	/// </summary>
	static float[] attackSpeeds = new float[]{
		1.0f,
		1.0f,
		1.0f,
		1.5f,
		1.5f,
		1.0f,
		1.0f,
		1.5f,
		1.5f,
		1.5f,
		1.5f,
		1.5f,
	};

	/// <summary>
	/// Suffix appended to "fx_hit_" for the impact flash of each attack.
	/// </summary>
	static string[] attackFXs = new string[]{
		"cb",
		"ucb",
		"dcb",
		"ucb",
		"dcb",
		"dcb",
		"ucb",
		"dcb",
		"ucb",
		"cud",
		"cud",
		"cud",
	};

	/// <summary>
	/// Hint clip for each attack, shown during the last 0.5 s of its wind-up in classic mode.
	/// </summary>
	static string[] attackHints = new string[]{
		"fx_hint_c",
		"fx_hint_u",
		"fx_hint_d",
		"fx_hint_u",
		"fx_hint_d",
		"fx_hint_ud",
		"fx_hint_du",
		"fx_hint_ud",
		"fx_hint_du",
		"fx_hint_uAndD",
		"fx_hint_uAndD",
		"fx_hint_uAndD",
	};

	/// <summary>
	/// Copied into player.lastHitType by giveDamage. Entries past the twelfth keep the special
	/// attack states (indices 13 to 15) in range, and they give 0.
	/// </summary>
	static int[] hitDirectionTypes = new int[]{
		0, // center
		0, // up
		0, // down
		0, // heavy up
		0, // heavy down
		1, // D
		1, // U
		1, // heavy D
		1, // heavy U
		2, // C
		3, // U and D
		3, // heavy U and D
		-1, // none.
		0, // dummy
		0, // dummy
		0, // dummy
	};

	// 0 : correct 'C' or 'U&D'
	// 1 : correct 'U' or 'D'
	// 2 : uncorrect 'C' or 'U&D'
	// 3 : uncorrect 'U' or 'D'
	static int[] hitTypes = new int[]{
	    0,
		2,
		1,
		2,
		1,
		1,
		2,
		1,
		2,
		3,
		3,
		3,
	};

	/// <summary>
	/// Multiplier on normal attack damage; heavy variants deal double.
	/// </summary>
	static float[] damageMultis = new float[]{
		1.0f, // 공격정지.
		1.0f, // 포 막기.
		1.0f, // 여 막기.
		2.0f, // 방어태세.
		2.0f, // 방어태세.
		1.0f, // 공격정지.
		1.0f, // 공격정지.
		2.0f, // 방어태세.
		2.0f, // 방어태세.
		1.0f, // 여포 막기.
		2.0f, // 방어태세.
		2.0f, // 방어태세.
	};

	/// <summary>
	/// Number of regular attack states; bounds the attack1 to attack12 range checks.
	/// </summary>
	static int numOfAction = 12;

	#endregion

	/// <summary>
	/// Runs before any Start, so every script can find the instance during its own setup.
	/// </summary>
	void Awake(){
		instance = this;
	}

	void Start () {
		setup ();
	}

    /// <summary>
    /// Caches the animator, both material pairs and the manager singletons; init depends on these
    /// references.
    /// </summary>
    void setup () {
		anim = GetComponent<Animator> ();
        material = renderer.material;
        material_inverted = renderer_inverted.material;

		GM = GameManager.instance;
		SM = SoundManager.instance;
		player = Player.instance;
		PM = ParticleManager.instance;
		FM = FloatingTextManager.instance;

        // Work vectors that get reused; later code changes only individual components.
        hpBarScale = new Vector3(1.0f, 1.0f, 1.0f);
		missPointBarScale = new Vector3(1.0f, 1.0f, 1.0f);
        fxPosition = new Vector3(0.0f, 0.0f, 0.0f);

		// Four slots, the largest warnCount any mode sets.
		specials = new SPECIAL[4];

		spriteOffset_hero = new Vector2(0.0f, 0.0f);
        material_hero = renderer_hero.material;
        material_inverted_hero = renderer_inverted_hero.material;
    }

	//Called in GamaManager.
	public void init(int _level) {
		// The field is written first because getMobID reads the level field rather than its
		// parameter.
		level = _level;
        monsterId = getMobID(level);

		// 레이드, 콜로세움 몬스터의 레벨과 체력을 정하기 위한 작업.
		if (player.mode != Player.MODE.classic) {// If Mode is not classic.

			// level 값으로 스테이지 레벨이 들어왔음으로 monsterId가 raidMob값과 같을 경우 레이드 모드.
			if (monsterId < 40) {
				//---< Raid Mode >--- 40미만은 기존 몬스터. 현 스테이지 레벨을 raidMobLevels값으로 보정. 
				_level = GM.raidMobLevels[level - 1];
				// Each earlier raid clear adds 10 levels. For example, raidMobLevels entry 30 with
				// 2 clears gives level 50.
				_level += GM.raidClearCount * 10;
				// Start of raid play time; saveRaidPlayTime adds the span since this moment.
				startTime =  DateTime.Now;
				GM.isRaidCleared = false;
			} else {
				//---< Colosseum Mode >--- 40이후 레벨은 콜로세움. 현 스테이지 레벨을 colosseumMobLevels값으로 보정.
				_level = GM.colosseumMobLevels[level - 1];
                // As in raid, each colosseum clear adds 10 to the table level.
                _level += GM.colosseumClearCount * 10;
				// Records stages already passed, so a loss on stage 5 reports 4.
				GM.colosseumResult = level - 1;
				// The clock starts only at stage 1, so the clear time measured on stage 12 spans
				// the whole run.
				if (level == 1) {
					startTime =  DateTime.Now;
				}
			}
		}

        // Uses the scaled level, so a raid boss at level 50 rests at the 10 percent floor.
        restRate = Mathf.Max(30.0f - _level * 0.5f, 10.0f);
        // Column 1 of patterns, with longer attack sequences, applies above level 40.
        pLevel = _level > 40 ? 1 : 0;
        myPatterns = patterns[monsterId, pLevel];

		// Phase 초기화.
		initPhase();
		// Phase를 초기화 후 hp를 설정하여야 Raid Mode의 Phase가 설정된다.

        // Raid Mode에서, Ad를 보고 나온 경우, (보스 체력 - 실제 입힌 데미지) 량을 누적기록하여 Raid와 Colosseum 모드에서 사용하였다가,  
		// 다시 Raid Mode로 돌아가는 경우 저장된 값을 사용해 보스의 현재 체력을 잠시나마 유지시키기 위해 작성.
        hpMax = baseHealthes[monsterId] * GM.levelScale_hp(_level, 2.0f) * 0.5f;
        // hpMax is computed first so the raid branch can validate the saved value against it.
        if (player.mode != Player.MODE.raid) {
            hp = baseHealthes[monsterId] * GM.levelScale_hp(_level, 2.0f) * 0.5f;
        } else {
            // Remaining raid boss health kept by saveHp.
            hp = PlayerPrefs.GetFloat("raidBossHealthRemain");

            // A value of zero or less (clearSavedHp writes -1), or one above the new maximum, is
            // discarded. Fresh health then also zeroes the stored raid play time.
            if ((hp <= 0) || (hp > hpMax)) {
                hp = baseHealthes[monsterId] * GM.levelScale_hp(_level, 2.0f) * 0.5f;
                GM.raidPlayTime = 0;
                PlayerPrefs.SetFloat("raidPlayDelay", GM.raidPlayTime);
            } else {
                // This runs after initPhase has zeroed phase, and the forced checkPhase below only
                // shows the icons, so the saved phase survives.
                phase = PlayerPrefs.GetInt("raidBossPhase");
				if (phase < 0) {
					phase = 0;
				}
            }
            // Flushes the possible play-time reset to disk.
            PlayerPrefs.Save();
        }
		// Forced mode skips the health thresholds and only syncs the icons with phase.
		checkPhase(true);
		updateHpBar();

		// Armor uses the health scaling curve with a lower exponent.
		armor = baseArmors[monsterId] * GM.levelScale_hp(_level, 0.5f) * 1.0f;
        // Damage spans 75 to 125 percent of the scaled base. If base times scale is 20, each hit
        // rolls between 15 and 25.
        damageMin = baseDamages[monsterId] * GM.levelScale_damage(_level, 0.575f) * 0.75f;
        damageMax = baseDamages[monsterId] * GM.levelScale_damage(_level, 0.575f) * 1.25f;

		// Classic enemies are bosses on every fifth scaled level, ids 24 to 39 always are, and
		// colosseum ids never are.
		if (monsterId < 24) {
			isBoss = _level % 5 == 0;
		}
		else if (monsterId < 40) {
			// Colosseum Boss True.
			isBoss = true;
		}
		else {
			isBoss = false;
		}

        // 콜로세움의 Sylenx는 2배.
        if ((monsterId >= 40) && (level == 12)) {
            if ((player.mode == Player.MODE.colosseum)) {
                sprite.transform.localScale = scale_last;
            } else {
                sprite.transform.localScale = scale_normal;
            }
        } else {
            sprite.transform.localScale = scale_normal;
        }

		// Rolled once per enemy, so the victory popup and the death payout show the same value.
		bounty = calculateMyBounty(_level);
        // Clears shields and cooldowns left by the previous enemy.
        reflectionTimer = 0.0f;
        blockTimer = 0.0f;
        protectionTimer = 0.0f;
        skillCoolTimer = 0.0f; 

		// Refreshes the label with GM.bounty, not with this enemy's roll.
		updateTxtBounty();

        // Gauge and first-hit tracking start from zero for each enemy.
        missPoint = 0;
		updateMissPointBar();
        hitCount = 0;
		justCount = 0;

        // setState clears isFirstState, so the flag must be set after this call.
        setState(STATE.idle);
        // monsterId doubles as the atlas index.
        setSprite(monsterId);

        isFirstState = true;

		// Plays the spawn clip and clears any hit, warning or hint overlay still showing.
		sprite.Play("chr_show", 0, 0.0f);
		anim_hit.Play("fx_hit_none", 0, 0.0f);
        anim_warn.Play("fx_warn_none", 0, 0.0f);
        anim_hint.Play("fx_hint_none", 0, 0.0f);
		// Cancels any unfinished special chain and pending charge.
		specialCount = 0;
		warnCount = 0; 
		isReadyToCharge = false;
		charge = 0;
        isHintShowing = false;

        // Table values are offsets with y inverted. For {-80,-250}, tired sits at (60, 170) and
        // stunned at (0, 170).
        fxPosition.x = fxPositions[monsterId, 0] + 140;
        fxPosition.y = -fxPositions[monsterId, 1] - 80;
        fx_tired.transform.localPosition = fxPosition;

        fxPosition.x = fxPositions[monsterId, 0] + 80;
        fxPosition.y = -fxPositions[monsterId, 1] - 80;
        fx_stunned.transform.localPosition = fxPosition;

        // Monster Name, Level Label.
        string m_name = string.Empty;
        // Ids below 40 offset from monsterName_beastFlower; ids 40 to 65 offset from
        // className_newbie by id - 40. Any other id leaves the label empty.
        if (monsterId < 40) {
            m_name = "Lv." + _level + " " + LanguageManager.instance.getText(
                LanguageManager.TEXTKEY.monsterName_beastFlower + monsterId,
                LanguageManager.LANGUAGE.none
            );
        } else if (monsterId < 66) {
            m_name = "Lv." + _level + " " + LanguageManager.instance.getText(
                LanguageManager.TEXTKEY.className_newbie + (monsterId - 40),
                LanguageManager.LANGUAGE.none
            );
        }
        name.text = m_name;

		vineTimer = 0.0f;

		updateTxtBounty();

		// Removes chains shown on this enemy.
		PM.stopMonsterFX(ParticleManager.MONSTER_FX.chains);
		GM.checkTutorial(GameManager.TUTORIAL.attack, 5.5f);

		// Resets the player's combo tracking for the new opponent.
		player.hitCount = 0;
		player.lastHitType = -1;
	}

	/// <summary>
	/// Classic wraps every 40 stages, so stage 41 reuses challengeMobIDs[0]. Colosseum reads its
	/// list by stage, and raid always uses the single raid enemy.
	/// </summary>
	int getMobID(int _level) {
		if (player.mode == Player.MODE.classic) {// If Mode is classic.
			return GM.challengeMobIDs[(level-1) % 40];
		} else if (player.mode == Player.MODE.colosseum) {
			return GM.colosseumMobLists[level-1];
		} else if (player.mode == Player.MODE.raid) {
			return GM.raidMob;
		}
		// Any other mode falls back to id 0.
		return 0;
	}

	/// <summary>
	/// Base bounty times income scale, then a random factor of 0.8 to 1.2 (the integer range 8..13
	/// excludes 13), then 25 percent per greed artifact level. Every fifth level uses ChestOfGreed,
	/// other levels BagOfGreed.
	/// </summary>
	float calculateMyBounty (int _level) {
		int monsterId = getMobID(_level);
		float result = baseBountys[monsterId] * GM.incomeScale(_level);
		result *= UnityEngine.Random.Range(8, 13) * 0.1f;

		if (_level % 5 == 0) {
			result *= 1.0f + player.getArtifactLevel(Player.ARTIFACT.ChestOfGreed) * 0.25f;
		} else {
			result *= 1.0f + player.getArtifactLevel(Player.ARTIFACT.BagOfGreed) * 0.25f;
		}

		// Rounded to a whole amount. Ids 24 and above have base 0 and always yield 0.
		result = Mathf.Round(result);

		return result;
	}

    /// <summary>
    /// Uses the first enemy's base bounty with no randomness or artifacts, giving a fixed reward
    /// per level.
    /// </summary>
    public float calculateRewardBounty (int _level) {
        float result = baseBountys[0] * GM.incomeScale(_level);
        result = Mathf.Round(result);

        return result;
    }

    void Update () {
		// The state machine and every timer freeze outside battle and while paused.
		if (GM.state != GameManager.STATE.battle)
			return;
		
		if (GM.isPaused)
			return;

        //	디버깅일 경우,
        if (UnityEngine.Input.GetKeyDown(KeyCode.Alpha1) || UnityEngine.Input.GetKeyDown(KeyCode.Menu)) {
            // The debug kill passes hpMax × 10 as magic damage with forced true, so block and
            // armor cannot stop it.
            if (CheatManager.instance.OneButtonKill) {
				// 유물을 위해 getHit의 마지막 매개변수를 Player.SKILL.none와 같이 스킬로 채운다.
				getHit (0.0f, hpMax * 10.0f, false, false, true, Player.SKILL.none);
			}
		}

		// Every countdown in this method subtracts the same frame delta.
		elapsed = Time.deltaTime;

		// Transitions happen only on the frame the timer crosses zero; a state left with a
		// non-positive timer stays until something calls setState.
		if (stateTimer > 0.0f) {
			stateTimer -= elapsed;

			if (stateTimer <= 0.0f) {
                // Each expiry ends the current hint, allowing the next attack to show one.
                isHintShowing = false;

                // Death waits here; the coroutine started in setState drives the next step.
                if (state == STATE.dead) {

				} else if (isReadyToCharge && (level % 10 == 0 || player.mode != Player.MODE.classic)) {
					// While vined, the enemy idles instead of charging. isReadyToCharge stays set,
					// so the charge is retried on a later expiry.
					if (vineTimer > 0.0f) {
						setState(STATE.idle);
					} else {
						// Classic reaches this point only on boss stages, because checkCharge
						// never sets the flag elsewhere.
						if (player.mode == Player.MODE.classic) {
							chargeToSpecialAttack();
						} else if (player.mode == Player.MODE.colosseum) {
							// Colosseum charges a skill when the cooldown allows; otherwise it
							// throws one random regular attack.
							if (skillCoolTimer <= 0.0f) {
								setState(STATE.skillCharge);
							} else {
							    int l = myPatterns [UnityEngine.Random.Range (0, myPatterns.Length)];
							    setState (STATE.attack1 + l);
							}
						} else if (player.mode == Player.MODE.raid) {
							// Raid picks a special chain half the time and otherwise a skill,
							// falling back to the chain while the skill cools down.
							if (UnityEngine.Random.Range(0, 100) < 50) {
								chargeToSpecialAttack();
							} else {
								if (skillCoolTimer <= 0.0f) {
									setState(STATE.skillCharge);
								} else {
									chargeToSpecialAttack();
								}
							}
						}
						// Consumes the charge so the next cycle starts counting again.
						isReadyToCharge = false;
					}
				} else if (state == STATE.skillCharge) {
					if (player.mode == Player.MODE.colosseum) {
						// The skill fires when the charge animation ends, and the enemy then
						// returns to idle.
						SKILL skill = colosseumSkills[monsterId-40];
						useSkill(skill);
					} else if (player.mode == Player.MODE.raid) {
						// phase changes with health, so the raid boss's skill changes as it
						// weakens.
						SKILL skill = raidSkills[monsterId-24, phase];
						if (skill == SKILL.none) {
							skill = raidSkills[monsterId-24, 0];
						}
						useSkill(skill);
					}
					setState(STATE.idle);
				} else if (state >= STATE.attack1 && state <= STATE.attack1 + numOfAction - 1) {
                    // The wind-up has ended; setState(hit) compares the attack with the player's
                    // stance and then damages or misses.
                    setState(STATE.hit);
                } else if (state == STATE.hit || state == STATE.missed) {
                    // Every resolved attack, landed or dodged, adds one charge cycle.
                    setState(STATE.rest);
					checkCharge();
				} else if (state == STATE.idle) {
                    // Idle always leads into rest, which lasts 0.5 to 1 second.
                    setState(STATE.rest);
                } else if (state == STATE.specialCharge) {
					// Warnings show specials from the top index down. With three specials, the
					// warnings show [2], [1], [0], and the attacks then replay in that same order.
					warnCount--;
					if (warnCount > 0) {
						setState(STATE.specialCharge);
					} else {
						setState(STATE.specialAttack_up + (int) specials[specialCount-1]);
					}
				} else if (state >= STATE.specialAttack_up && state <= STATE.specialAttack_front) {
                    // Each special attack consumes one entry; after the last one the enemy idles
                    // and a chain with no landed hits counts as a dodge combo.
                    specialCount--;
					if (specialCount > 0) {
						setState(STATE.specialAttack_up + (int) specials[specialCount-1]);
					} else {
						setState(STATE.idle);
                        checkDodgeCount(specialHit);
                    }
				} else if (UnityEngine.Random.Range(0, 100) < restRate) {
                    setState(STATE.idle);
                } else if (vineTimer > 0.0f) {
					setState(STATE.idle);
				} else {
                    // A uniform pick from this enemy's pattern row; repeats are allowed.
                    int l = myPatterns[UnityEngine.Random.Range( 0, myPatterns.Length) ];

                    setState(STATE.attack1 + l);
				}
            } else {
                // Shown only once per attack, in classic mode, for playerId 0.
                if (stateTimer < 0.5f && !isHintShowing && player.playerId == 0 && player.mode == Player.MODE.classic && (state >= STATE.attack1) && (state <= STATE.attack1 + numOfAction - 1)) {
                    // state is an attack here, so subtracting one indexes the 12 hints.
                    anim_hint.Play(attackHints[(int)state - 1], 0, 0.0f);
                    isHintShowing = true;
                }
            }
        }

		// Death is detected here, not in getHit, so the dead state starts in Update after hp
		// reaches zero.
		if (hp <= 0.0f) {
			if (state != STATE.dead) {
                setState(STATE.dead);
			}
        }

        // Keeps the gauge showing the remaining stun time.
        if (state == STATE.stunned) {
            updateMissPointBar();
        }

        // Skill and status timers tick only while the battle runs.
        if (reflectionTimer > 0.0f) {
            reflectionTimer -= elapsed;
        }

        if (blockTimer > 0.0f) {
            blockTimer -= elapsed;
        }

        if (protectionTimer > 0.0f) {
            protectionTimer -= elapsed;
        }

        if (skillCoolTimer > 0.0f) {
            skillCoolTimer -= elapsed;
        }

		if (vineTimer > 0.0f) {
			vineTimer -= elapsed;
		}
    }

	#region for Raid Mode
	// Changing boss's phase as hp is decreasing.
    [SerializeField] GameObject phaseImoticon_1, phaseImoticon_2;
    /// <summary>
    /// 0 at full health, 1 below 66 percent and 2 below 33 percent; set to 3 only on death, which
    /// hides both icons.
    /// </summary>
    int phase;

	/// <summary>
	/// Prevents replaying the hint clip on every frame of the last half second.
	/// </summary>
	bool isHintShowing;

	/// <summary>
	/// Set only by the trickery skill; the next reflected player attack also triggers one
	/// skill-strength hit, which clears it.
	/// </summary>
	bool isTrickery;

	/// <summary>
	/// Each one counts down in Update; a positive value means the effect is active.
	/// </summary>
	float reflectionTimer, blockTimer, protectionTimer;
	/// <summary>
	/// specialHit counts special attacks that landed in the current chain. justCount counts
	/// consecutive Just dodges and feeds the miss-point combo bonus.
	/// </summary>
	int specialHit, justCount;
	/// <summary>
	/// Damage and popup position from the last getHit, shared with showHitFx.
	/// </summary>
	float _d, _px, _py;
	/// <summary>
	/// While positive, the enemy cannot start attacks or charges.
	/// </summary>
	float vineTimer;

	/// <summary>
	/// Hides both phase icons; init calls this before health is restored.
	/// </summary>
	void initPhase() {
		phase = 0;
		phaseImoticon_1.SetActive(false);
		phaseImoticon_2.SetActive(false);
	}

	/// <summary>
	/// The thresholds only raise phase, so healing never lowers it. With hpMax 3000, phase becomes
	/// 1 below 1980 and 2 below 990.
	/// </summary>
	void checkPhase(bool _isForced = false) {
		if (_isForced) {

		} else if (phase < 2 && hp < hpMax * 0.33f) {
			phase = 2;
		} else if (phase < 1 && hp < hpMax * 0.66f) {
			phase = 1;
		}
		// At most one icon shows; phase 0 or 3 shows none.
		phaseImoticon_1.SetActive(phase == 1);
		phaseImoticon_2.SetActive(phase == 2);
	}

	//---< Raid Mode Only >--- Save Raid Play Time
	public void saveRaidPlayTime() {
		// Adds this session's seconds to the running total before persisting it.
		GM.raidPlayTime += (float) (System.DateTime.Now - startTime).TotalSeconds;
		PlayerPrefs.SetFloat("raidPlayTime", GM.raidPlayTime);
		PlayerPrefs.Save();
	}

	//---< Raid Mode Only >--- AD를 보고 나간후 돌아오면 보스의 체력을 저장한 체력으로 유지 시킬 용도.
	public void saveHp() {
		// Stores both values so init can resume the boss at the same health and phase.
		PlayerPrefs.SetFloat("raidBossHealthRemain", hp);
        PlayerPrefs.SetInt("raidBossPhase", phase);
		PlayerPrefs.Save();
	}
	//---< Raid Mode Only >--- 레이드 다시 시작하기 전에 해당 데이터 클리어.
	public void clearSavedHp() {
		// Negative markers fail init's checks, so the next raid starts fresh.
		PlayerPrefs.SetFloat("raidBossHealthRemain", -1);
        PlayerPrefs.SetInt("raidBossPhase", -1);
		PlayerPrefs.Save();
	}
	#endregion

	//---< Colosseum, Raid Mode Only >--- 보스가 써오는 스킬들.
	void useSkill(SKILL _skillId) {

		float px = player.transform.position.x - 20;
		float py = player.transform.position.y - 40;

		float mx = transform.position.x - 20;
		float my = transform.position.y - 40;

		// Each new skill cancels a trickery bonus that was never triggered.
		isTrickery = false;

		switch (_skillId) {
            case SKILL.heal:
                // Heals an eighth of maximum health at once.
                hpRecover(hpMax * 0.125f);
                PM.emit_attatched(ParticleManager.PARTICLE.heal_mob);
                SM.playSFX(SoundManager.SFX.skill_0);
				break;
            case SKILL.healingAura:
                // Started by name so stopHealingAura and a poison hit can stop it with
                // StopCoroutine.
                StartCoroutine("skill_healingAura");
				PM.emit_attatched(ParticleManager.PARTICLE.healingAura_mob);
                SM.playSFX(SoundManager.SFX.skill_0);
				break;
            case SKILL.powerShot:
                // One strike at four times normal damage.
                player.getHit(UnityEngine.Random.Range(damageMin, damageMax) * skillDamageMulti);                
				PM.showPlayerFX(ParticleManager.PLAYER_FX.powerShot);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.lightning:
                player.getHit(UnityEngine.Random.Range(damageMin, damageMax) * skillDamageMulti);
				PM.showPlayerFX(ParticleManager.PLAYER_FX.lightning);
                SM.playSFX(SoundManager.SFX.skill_1);
				break;
            case SKILL.bleeding:
                StartCoroutine("skill_bleeding");
				PM.emit_attatched(ParticleManager.PARTICLE.bleeding_hero);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.poison:
                // Poison runs the same damage-over-time coroutine as bleeding; only the particle
                // differs.
                StartCoroutine("skill_bleeding");
				PM.emit_attatched(ParticleManager.PARTICLE.poison_hero);
                SM.playSFX(SoundManager.SFX.skill_1);
				break;
			case SKILL.reflection:
				// For 3 seconds player attacks are reflected back, but block consumes both timers
				// on the first blocked hit.
				reflectionTimer = 3.0f;
				blockTimer = 3.0f;
				PM.showMonsterFX(ParticleManager.MONSTER_FX.reflection);
                SM.playSFX(SoundManager.SFX.skill_0);
				break;
			case SKILL.stun:
				// Stuns the player for 6 seconds.
				player.getStuned (6.0f);
				PM.showPlayerFX(ParticleManager.PLAYER_FX.stun);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.blocking:
                blockTimer = 3.0f;
				PM.showMonsterFX(ParticleManager.MONSTER_FX.blocking);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.protection:
                // Halves incoming damage for 15 seconds.
                protectionTimer = 15.0f;
				PM.showMonsterFX(ParticleManager.MONSTER_FX.protection);
                SM.playSFX(SoundManager.SFX.skill_0);
				break;
			case SKILL.vines:
				player.getVined(6);
				PM.showPlayerFX(ParticleManager.PLAYER_FX.chains);
                SM.playSFX(SoundManager.SFX.skill_1);
				break;
            case SKILL.holyAura:
                StartCoroutine("skill_healingAura");
                protectionTimer = 15.0f;
				PM.emit_attatched(ParticleManager.PARTICLE.healingAura_mob);
				PM.showMonsterFX(ParticleManager.MONSTER_FX.protection);
                SM.playSFX(SoundManager.SFX.skill_0);
				break;
            case SKILL.shield:
                blockTimer = 3.0f;
                protectionTimer = 15.0f;
				PM.showMonsterFX(ParticleManager.MONSTER_FX.shield);
				PM.showMonsterFX(ParticleManager.MONSTER_FX.protection);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.judgement:
                // Heals 30 percent of maximum health and also lands a skill-strength hit.
                hpRecover(hpMax * 0.3f);
                player.getHit(UnityEngine.Random.Range(damageMin, damageMax) * skillDamageMulti);
				PM.emit_attatched(ParticleManager.PARTICLE.heal_mob);
                PM.showPlayerFX(ParticleManager.PLAYER_FX.lightning);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
			case SKILL.transfusion:
                StartCoroutine("skill_bleeding");
                // Runs damage over time on the player and healing on the enemy at the same time.
                StartCoroutine("skill_healingAura");
				PM.emit_attatched(ParticleManager.PARTICLE.bleeding_hero);
				PM.emit_attatched(ParticleManager.PARTICLE.healingAura_mob);
                SM.playSFX(SoundManager.SFX.skill_0);
				break;
            case SKILL.curse:
                player.getVined(6);
                StartCoroutine("skill_bleeding");
                PM.showPlayerFX(ParticleManager.PLAYER_FX.chains);
                PM.emit_attatched(ParticleManager.PARTICLE.poison_hero);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.vengeance:
                player.getHit(UnityEngine.Random.Range(damageMin, damageMax) * skillDamageMulti);
                StartCoroutine("skill_bleeding");
                PM.showPlayerFX(ParticleManager.PLAYER_FX.lightning);
                PM.emit_attatched(ParticleManager.PARTICLE.bleeding_hero);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.backStab:
                player.getHit(UnityEngine.Random.Range(damageMin, damageMax) * skillDamageMulti);
                StartCoroutine("skill_bleeding");
                PM.showPlayerFX(ParticleManager.PLAYER_FX.powerShot);
                PM.emit_attatched(ParticleManager.PARTICLE.poison_hero);
                SM.playSFX(SoundManager.SFX.skill_1);
                break;
            case SKILL.song:
                StartCoroutine("skill_healingAura");
                protectionTimer = 15.0f;
                PM.emit_attatched(ParticleManager.PARTICLE.healingAura_mob);
                PM.showMonsterFX(ParticleManager.MONSTER_FX.protection);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.trickery:
                // Same shields as reflection, plus the armed bonus strike in getHit.
                isTrickery = true;
                reflectionTimer = 3.0f;
                blockTimer = 3.0f;
                PM.showMonsterFX(ParticleManager.MONSTER_FX.reflection);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
            case SKILL.cook:
                hpRecover(hpMax * 0.3f);
                player.getHit(UnityEngine.Random.Range(damageMin, damageMax) * skillDamageMulti);
                PM.emit_attatched(ParticleManager.PARTICLE.heal_mob);
                PM.showPlayerFX(ParticleManager.PLAYER_FX.powerShot);
                SM.playSFX(SoundManager.SFX.skill_0);
                break;
        }

		// The cooldown is looked up by skill ordinal; vines (ordinal 11) gives 15 seconds.
		skillCoolTimer = skillCoolTimers[(int) _skillId];
		// Shows the skill name in English above the enemy for 2 seconds.
		FM.showFloatingText(LanguageManager.instance.getText(LanguageManager.TEXTKEY.skillName_heal + (int) _skillId, LanguageManager.LANGUAGE.English), 0, -120, 2);
	}

	//	몬스터의 체력을 회복시킨다.
	void hpRecover(float _healAmount) {
		// Clamps to hpMax and refreshes the bar; the phase is not recomputed here.
		hp += _healAmount;
		hp = Mathf.Min(hp, hpMax);
		updateHpBar();
	}

    // 몬스터 사망 리셋 등에서 사용하기 위해 변경됨.
    public void stopHealingAura() {
        // Public so death and reset code elsewhere can end the aura and its particle.
        StopCoroutine("skill_healingAura");
        PM.stopParticle(ParticleManager.PARTICLE.healingAura_mob);
    }

	/// <summary>
	/// Fifteen ticks one second apart, each 5 percent of hpMax, healing up to 75 percent. Raid ids
	/// 24 to 39 heal a third as much, up to 25 percent.
	/// </summary>
	IEnumerator skill_healingAura () {
		int i = 0;
		while (i < 15) {
            if (monsterId >= 24 && monsterId < 40) {    // “수성”.
                hpRecover(hpMax * 0.05f / 3.0f);
            } else {
                hpRecover(hpMax * 0.05f);
            }

			yield return new WaitForSeconds(1.0f);
			i++;
		}
	}

	/// <summary>
	/// Fifteen ticks 0.6 seconds apart, about 9 seconds, each a quarter of a normal hit. The loop
	/// stops early once the player is dead.
	/// </summary>
	IEnumerator skill_bleeding () {
		int i = 0;
		while (i < 15) {
			if (player.state == Player.STATE.dead){
				break;
			}
			player.getHit(UnityEngine.Random.Range(damageMin, damageMax) * 0.25f);
			yield return new WaitForSeconds(0.6f);
			i++;
		}
	}

	//	스페셜 어택을 준비한다.
	void chargeToSpecialAttack () {
		// Triggers the boss tutorial when a special chain starts.
		GM.checkTutorial(GameManager.TUTORIAL.boss);

		if (player.mode == Player.MODE.classic) {// If Mode is classic.
			// Classic stages 10 and 20 of each 40 get 2 specials, 30 gets 3 and 40 gets 4. Other
			// levels keep the previous warnCount, and Update only calls this on multiples of 10.
			if (level % 40 == 10 || level % 40 == 20) {
				warnCount = 2;
			} else if (level % 40 == 30) {
				warnCount = 3;
			} else if (level % 40 == 0) {
				warnCount = 4;
			}
			// The attack count equals the warning count, and specialHit starts at zero for the
			// dodge-combo check.
			specialCount = warnCount;
            specialHit = 0;

			for (int i = 0; i < specialCount; i++) {
				if (level % 40 == 10) {
					// The integer range excludes 2, so stage 10 draws only up or down, never
					// front.
					specials[i] = (SPECIAL) UnityEngine.Random.Range(0, 2);
				} else {
					specials[i] = (SPECIAL) UnityEngine.Random.Range(0, 3);
				}
			}
		} else if (player.mode == Player.MODE.colosseum) {
			// Colosseum stages 1 to 4 get 2 specials, 5 to 7 get 3 and later stages get 4.
			if (level <= 4) {
				warnCount = 2;
			} else if (level <= 7) {
				warnCount = 3;
			} else {
				warnCount = 4;
			}
			specialCount = warnCount;
            specialHit = 0;

			for (int i = 0; i < specialCount; i++) {
				if (level <= 4) {
					specials[i] = (SPECIAL)UnityEngine.Random.Range(0, 2);
				} else {
					specials[i] = (SPECIAL)UnityEngine.Random.Range(0, 3);
				}
			}
		} else if (player.mode == Player.MODE.raid) {
			// Raid chains are always four specials from all three directions.
			warnCount = 4;
			specialCount = warnCount;
            specialHit = 0;

			for (int i = 0; i < specialCount; i++) {
				specials[i] = (SPECIAL)UnityEngine.Random.Range(0, 3);
			}
		}

		// Enters the first warning; Update then counts warnCount down.
		setState(STATE.specialCharge);
		isReadyToCharge = false;
	}

	/// <summary>
	/// Central transition. Besides choosing animation and duration, it resolves hits and misses,
	/// pays out on death and may redirect to the missed state.
	/// </summary>
	public void setState (STATE _state) {
		fx_tired.SetActive(false);
		fx_stunned.SetActive(false);

		if (_state == STATE.idle) {
			setStateAnimation(_state, 1.0f);
		} else if (_state >= STATE.attack1 && _state <= STATE.attack1 + numOfAction - 1) {

			// The attack's wind-up time comes from attackSpeeds.
			setStateAnimation(_state, attackSpeeds[(int)_state - 1]);

			// Tutorial추가 
			GM.checkTutorial(GameManager.TUTORIAL.evade, 0.5f);

		} else if (_state == STATE.hit) {

			// The old state, still the attack being resolved, picks the flash; the new state is
			// assigned only at the end.
			anim_hit.Play("fx_hit_" + attackFXs[(int)state - 1], 0, 0.0f);

			// hitTypes codes: 0 is dodged by up or down, 1 by up only, 2 by down only and 3 by
			// back. For example, attack2 has code 2, so the player must be down.
			int ht = hitTypes[(int)state - 1];
			if ((ht == 0 && (player.state == Player.STATE.up || player.state == Player.STATE.down)) ||
			    (ht == 1 && (player.state == Player.STATE.up)) ||
			    (ht == 2 && (player.state == Player.STATE.down)) ||
			    (ht == 3 && (player.state == Player.STATE.back))) {
				getMissed();
				// getMissed already set the missed state, so returning keeps it from being
				// overwritten by hit.
				return;
			} else {
                // The attack landed; the enemy holds the hit state for one second before rest.
                giveDamage();
                stateTimer = 1.0f;
			}
        } else if (_state == STATE.missed) {
            stateTimer = 1.5f;
		} else if (_state == STATE.stunned) {
			stateTimer = 3.0f;
			fx_stunned.SetActive(true);
        }
        else if (_state == STATE.rest) {
			// Rest plays the idle clip for 0.5 to 1 second.
			setStateAnimation(STATE.idle, UnityEngine.Random.Range(1f, 2f) * 0.5f);
		}
		else if (_state == STATE.dead) {
			setStateAnimation(_state, 1.0f);
			// The reset coroutine waits for the result effects, then calls init for the next enemy
			// or leaves the mode.
			StartCoroutine(resetMonster());
			sprite.Play("chr_hide", 0, 0.0f);

			PM.stopParticle(ParticleManager.PARTICLE.bleeding);
			PM.stopParticle(ParticleManager.PARTICLE.poison);
			PM.stopMonsterFX(ParticleManager.MONSTER_FX.chains);

			if (player.mode == Player.MODE.classic) {
				// Classic pays the bounty rolled in init; stages 10, 40 and 80 also report
				// achievements.
				player.getBounty(bounty);
				if (level == 10) {
					NpManager.instance.reportAchievement (NpManager.ACHIEVEMENT.GiantKiller);
				} else if (level == 40) {
					NpManager.instance.reportAchievement (NpManager.ACHIEVEMENT.DemonKiller);
				} else if (level == 80) {
					NpManager.instance.reportAchievement (NpManager.ACHIEVEMENT.DemonHunter);
				}

                // Unlocks the next stage, never lowering progress already reached.
                GM.lastStage = Mathf.Max(level + 1, GM.lastStage);
                GM.setPlayerStat();
              
            } else if (player.mode == Player.MODE.raid) {
				// Forces phase 3 to hide the icons, and clears saved health so the next raid
				// starts from full.
				phase = 3;
				checkPhase(true);
                clearSavedHp();
            }

            PM.stopMonsterFXAll();

            SM.playSFX(SoundManager.SFX.critical);

		} else if (_state == STATE.specialCharge) {
			setStateAnimation(_state, 0.75f);

			// Warns the direction at specials[warnCount - 1], the same one the matching attack
			// will use.
			switch (specials[warnCount - 1]) {
				case SPECIAL.up :
					anim_warn.Play("fx_warn_up", 0, 0.0f);
					break;
				case SPECIAL.down :
					anim_warn.Play("fx_warn_down", 0, 0.0f);
					break;
				case SPECIAL.front :
					anim_warn.Play("fx_warn_front", 0, 0.0f);
					break;
			}	
        } else if (_state == STATE.skillCharge) {
			setStateAnimation(_state, 0.75f);

		} else if (_state >= STATE.specialAttack_up && _state <= STATE.specialAttack_front) {
			setStateAnimation(_state, 0.75f);

			switch (_state) {
				case STATE.specialAttack_up :
					anim_hit.Play("fx_hit_ucb", 0, 0.0f);
					break;
				case STATE.specialAttack_down :
					anim_hit.Play("fx_hit_dcb", 0, 0.0f);
					break;
				case STATE.specialAttack_front :
					anim_hit.Play("fx_hit_cud", 0, 0.0f);
					break;

			}
			// Set before the dodge check so getMissed sees a special attack and giveDamage's table
			// lookup uses the special's index.
			state = _state;
			// Up specials are dodged by down, down specials by up and front specials by back.
			if ((_state == STATE.specialAttack_up && player.state == Player.STATE.down) ||
			    (_state == STATE.specialAttack_down && player.state == Player.STATE.up) ||
			    (_state == STATE.specialAttack_front && player.state == Player.STATE.back)) {
				getMissed();
				// getMissed switches to missed only when the gauge fills and ends the chain;
				// otherwise the special state continues.
				if (state == STATE.missed)
					return;
			} else {
				// Specials pass a fixed multiplier of 1, bypassing damageMultis.
				giveDamage(1.0f);
                specialHit++;
            }
		}
		// Leaving stun for anything but death clears GameManager's center display.
		if (state == STATE.stunned && _state != STATE.stunned && _state != STATE.dead) {
			GM.clearCenter();
		}

		// The final assignment and gauge refresh also run for branches that only started an
		// animation.
		state = _state;
		isFirstState = false;
        updateMissPointBar();
	}

    public void updateTxtBounty () {
		string bountyString = string.Empty;
		if (player.mode == Player.MODE.classic) {
			// Shows GameManager's running bounty total, not this enemy's reward.
			bountyString = LanguageManager.instance.getText(LanguageManager.TEXTKEY.battleScene_ui_bounty, LanguageManager.LANGUAGE.none) + GM.numString(GM.bounty);
		}
		txtBounty.text = bountyString;
    }

	/// <summary>
	/// Counts one cycle per resolved attack. Classic charges only on boss stages: stage 10 needs 5
	/// cycles, 20 needs 4, 30 needs 3 and others 2. Colosseum and raid always need 2.
	/// </summary>
	void checkCharge () {

		int chargeMax = 0;

		if (player.mode == Player.MODE.classic) {// If Mode is classic.
			if (level % 10 > 0) {
				return;
			}
			charge++;
			chargeMax = level == 10 ? 5 : level == 20 ? 4 : level == 30 ? 3 : 2;
		} else if (player.mode == Player.MODE.colosseum) {
			charge++;
			chargeMax = 2;
		} else if (player.mode == Player.MODE.raid) {
			charge++;
			chargeMax = 2;
		}

		// Reaching the maximum arms a charge and restarts the count.
		if (charge >= chargeMax) {
			isReadyToCharge = true;
			charge = 0;
		}
	}

	void giveDamage (float _multi = 0.0f){
		// A zero argument means use the attack's table multiplier, so normal heavy attacks hit
		// twice as hard.
		float multi = _multi == 0.0f ? damageMultis[(int) state - 1] : _multi;

		// Lets the player side know the direction class of the hit it takes.
		player.lastHitType = hitDirectionTypes[(int)state-1];
		player.getHit(UnityEngine.Random.Range(damageMin, damageMax) * multi);
	}

	void getJust () {
		// Pops "Just!" at the player and counts it toward the achievement, capped at 999999999.
		FM.showFloatingText("Just!", player.transform.position.x, player.transform.position.y, 1);

		player.totalSumOfJust++;
        player.totalSumOfJust = Mathf.Min(player.totalSumOfJust, 999999999);

        if (player.totalSumOfJust >= GM.achievementRequirement) {
            NpManager.instance.reportAchievement(NpManager.ACHIEVEMENT.ThrillMania);
        }
	}

    /// <summary>
    /// The dodge counts as Just while the player's stance timer is still above 0.65 s. A Just adds
    /// 30 to 39 miss points plus 25 per earlier consecutive Just, up to two (80 to 89 at most);
    /// otherwise 15 to 25 points and the streak resets.
    /// </summary>
    public void getMissed () {
		float missPointIncrement;
        int specialPointIncrement = 0;

		if (player.stateTimer > 0.65f) {
			getJust();
			int comboBonus = Mathf.Min(justCount, 2) * 25;
            missPointIncrement = UnityEngine.Random.Range(30 + comboBonus, 40 + comboBonus);

			specialPointIncrement = 10;
			justCount++;
		} else {
			missPointIncrement = UnityEngine.Random.Range(15, 26);
			justCount = 0;
		}

		// During specials only a Just adds points (10); a full gauge grants the chance state and
		// cancels the rest of the chain.
		if (state >= STATE.specialAttack_up && state <= STATE.specialAttack_front) {
			missPoint += specialPointIncrement;
			if (missPoint < 100) {
				player.setState(Player.STATE.evadedSpecial);
			} else {
				player.setState(Player.STATE.chance);
				missPoint = 0;
				specialCount = 0;
				setState(STATE.missed);
			}
			updateMissPointBar();
		} else {
			// Each helm level adds 10 percent; WizardHelm applies to bosses, ApostleHelm
			// otherwise. Level 3 turns 30 points into 39.
			if (isBoss) {
				missPointIncrement *= 1 + player.getArtifactLevel(Player.ARTIFACT.WizardHelm) * 0.1f;
			} else {
				missPointIncrement *= 1 + player.getArtifactLevel(Player.ARTIFACT.ApostleHelm) * 0.1f;
			}

			// The cast truncates, and a full gauge grants the chance state and resets to 0.
			missPoint += (int) missPointIncrement;
			if (missPoint < 100) {
				player.setState(Player.STATE.evaded);
			} else {
				player.setState(Player.STATE.chance);
				missPoint = 0;
			}
			setState(STATE.missed);
			updateMissPointBar();
		}
    }

    /// <summary>
    /// Ends every damage-over-time effect this enemy started on the player, along with both
    /// particles.
    /// </summary>
    public void stopGivingPoison() {
        StopCoroutine("skill_bleeding");
        PM.stopParticle(ParticleManager.PARTICLE.bleeding_hero);
        PM.stopParticle(ParticleManager.PARTICLE.poison_hero);
    }

    /// <summary>
    /// Applies a player hit: reflection, block, protection, armor, the first-hit Just bonus and
    /// artifact life recovery. Dead enemies ignore hits.
    /// </summary>
    public void getHit (float _damage, float _magicDamage, bool _isCounter, bool _isFirstCounter, bool _isForced, Player.SKILL _skill = Player.SKILL.none, bool _isByReflection = false) {
        if (state == STATE.dead)
            return;

		_px = transform.localPosition.x * 0.5f + 240;
		_py = transform.position.y + 40;

        // Reflected attacks send the same physical damage back to the player but do not stop this
        // hit. _isByReflection keeps a reflected hit from bouncing again.
        if (_skill == Player.SKILL.attack && reflectionTimer > 0.0f && !_isByReflection) {
			player.getHit(_damage * 1.0f, false, true);
			if (isTrickery) {
				player.getHit(UnityEngine.Random.Range(damageMin, damageMax) * skillDamageMulti);
				SM.playSFX(SoundManager.SFX.skill_1);
				isTrickery = false;
			}
		}
        //	독과 번개는 방패로도 막지 못한다.
        if (_skill != Player.SKILL.poison && _skill != Player.SKILL.lightning && !_isForced) {
	        //	막기가 이루어 지면, 방어무시, 반사 공격이 사라짐.
            if (blockTimer > 0.0f) {
  				// A block cancels reflection as well, and absorbs the whole hit. Poison, lightning
  				// and forced hits bypass it.
  				blockTimer = reflectionTimer = 0.0f;

				FM.showFloatingText(LanguageManager.instance.getText(LanguageManager.TEXTKEY.fx_blocked, LanguageManager.LANGUAGE.English), _px, _py, 1);
                SM.playSFX(SoundManager.SFX.evaded);

                return;
            } else if (state != STATE.rest && state != STATE.idle && state != STATE.missed && state != STATE.stunned) {
                if (transform.localPosition.magnitude > 90)
                    return;
            }
        }

        //	보호 중에는 데미지가 절반이 된다.
        if (protectionTimer > 0.0f) {
            // Halves only physical damage; magic damage is added later, untouched.
            _damage *= 0.5f;
        }

		// Each SteelBreaker level removes 5 percent of armor before it is subtracted.
		float _a = armor;

		//	유물 효과로 방어력을 계산한다.
		_a *= 1f - player.getArtifactLevel(Player.ARTIFACT.SteelBreaker) * 0.05f;
            
		//	데미지가 작아도 10%는 무조건 몬스터에게 들어간다.
		_d = Mathf.Max(_damage - _a, _damage * 0.1f) + 1.0f;
		_d += _magicDamage;

		// Only the first hit, landed while the post-init idle still has over 0.65 s left, counts
		// as Just and doubles damage.
		if (hitCount == 0 && isFirstState && stateTimer > 0.65f) {
			getJust();
			_d *= 2.0f;
		}
		_d = Mathf.Round(_d);

		//	Monster의 체력이 전투의 핵심. 감소시킨다.
		hp -= _d;
		// The bar never shows negative health; Update sees zero and starts death.
		hp = Mathf.Max(hp, 0);
		updateHpBar();
		hitCount++;
		//	유물 효과로 플레이어의 체력을 회복시킨다.
        if (isBoss) {
            // Each tooth level heals the player 0.5 percent of max health per hit; DragonTooth
            // applies on bosses, ChimaeraTooth otherwise.
            player.hpRecover(player.hpMax * player.getArtifactLevel(Player.ARTIFACT.DragonTooth) * 0.005f);
        } else {
            player.hpRecover(player.hpMax * player.getArtifactLevel(Player.ARTIFACT.ChimaeraTooth) * 0.005f);
        }

		//	몬스터의 움직임이 불능인 상태인 중간에서만 몬스터의 정지 시간을 0.2초 늘림.
        if (state == STATE.rest || state == STATE.idle || state == STATE.stunned) {
            // Hits while the enemy rests, idles or is stunned push its next action back 0.2 s.
            stateTimer += 0.2f;
        }

		//	독은 몬스터의 회복 오라를 멈춘다.
        if (_skill == Player.SKILL.poison) {
            // Poison cancels an active healing aura.
            StopCoroutine("skill_healingAura");
            PM.stopParticle(ParticleManager.PARTICLE.healingAura_mob);
        }

		if (player.mode == Player.MODE.raid) {
			// Raid phases move only through player damage.
			checkPhase(false);
		}

        //	몬스터 타격 효과.
		ParticleManager.PARTICLE PF = hp > 0 ? ParticleManager.PARTICLE.hit : ParticleManager.PARTICLE.die;
        if (float.IsNaN(transform.localPosition.x)) {
            _px = transform.localPosition.x * 0.5f + 240;
        }
        if (float.IsNaN(transform.position.y)) {
            _py = transform.position.y + 40;
        }
		PM.emit(_px, _py, PF);

		// A kill or first counter shakes hardest, a counter strongly, and any other hit weakly.
		GM.cameraShake(hp == 0 || _isFirstCounter ? GameManager.SHAKE.death : _isCounter ? GameManager.SHAKE.strong : GameManager.SHAKE.weak);
        SM.playSFX(_isFirstCounter ? SoundManager.SFX.critical : SoundManager.SFX.hit);
        if (_isFirstCounter || hp == 0)
            SoundManager.instance.vibrate();

		showHitFx(_isFirstCounter);
    }

	/// <summary>
	/// Uses _d, _px and _py left by the last getHit, so call it only after one.
	/// </summary>
	public void showHitFx (bool _isCritical) {
		sprite.Play("chr_blink", 0, 0.0f);
		FM.showFloatingText(GM.numString(_d), _px, _py, 1, _isCritical);
	}

	/// <summary>
	/// Skips setState: it plays the idle clip directly and the gauge counts down the stun.
	/// Durations over 3 s show as a full bar until 3 s remain.
	/// </summary>
	public void getStun (float _duration) {

        if (state == STATE.dead) {
            return;
        }

        state = STATE.stunned;
		anim.Play(animClipNames[0], 0, 0.0f);
        stateTimer = _duration;

		fx_tired.SetActive(false);
		fx_stunned.SetActive(true);
	}

	/// <summary>
	/// Sets the vine timer and drops to idle, interrupting any attack in progress.
	/// </summary>
	public void getVined (float _duration) {
        if (state == STATE.dead) {
            return;
        }

        vineTimer = _duration;

		setState(STATE.idle);
	}

	/// <summary>
	/// Empty clip names keep the current animation but still set the state's duration.
	/// </summary>
	void setStateAnimation(STATE _stateId, float _stateTimer) {

		string clipName = animClipNames[((int) _stateId)];
		if (clipName != string.Empty) {
			anim.Play(clipName, 0, 0.0f);
		}
		stateTimer = _stateTimer;
	}

	void setSprite (int _spriteNum) {
		if (monsterId < 40) {
			// Rows run in reverse, 0.025 per cell. Id 0 gives offset 0.975 and id 39 gives 0.
			spriteOffset.y = (39 - _spriteNum) * 0.025f;
            material.SetTextureOffset(_mainTex, spriteOffset);
            material_inverted.SetTextureOffset(_mainTex, spriteOffset);
			renderer.gameObject.SetActive(true);
			renderer_inverted.gameObject.SetActive(true);
			renderer_hero.gameObject.SetActive(false);
			renderer_inverted_hero.gameObject.SetActive(false);

		} else {
			// Hero sheet cells are 1/33 high; id 40 gives 32/33 and id 65 gives 7/33.
			spriteOffset_hero.y = (32 - _spriteNum + 40) * ((float) 1/33);
			material_hero.SetTextureOffset(_mainTex, spriteOffset_hero);
			material_inverted_hero.SetTextureOffset(_mainTex, spriteOffset_hero);
			renderer.gameObject.SetActive(false);
			renderer_inverted.gameObject.SetActive(false);
			renderer_hero.gameObject.SetActive(true);
			renderer_inverted_hero.gameObject.SetActive(true);
		}
	}
    void updateHpBar()
    {
        // Width is the health fraction, 0 to 1.
        hpBarScale.x = hp / hpMax;
        hpBar.localScale = hpBarScale;
    }

	void updateMissPointBar()
    {
		if (state == STATE.stunned) {
			// A stun with 1.5 s left shows a half bar.
			missPointBarScale.x = Mathf.Min(Mathf.Max(stateTimer, 0), 3) / 3.0f;
		}
        else if (state == STATE.dead) {
            missPointBarScale.x = 0.0f;
        } else if (player.state == Player.STATE.chance) {
            missPointBarScale.x = 1.0f;
        }
		else {
			missPointBarScale.x = missPoint / 100.0f;
		}
		missPointBar.rectTransform.localScale = missPointBarScale;
	}

    /// <summary>
    /// Waits for the coroutine of the current mode to finish.
    /// </summary>
    IEnumerator resetMonster ()
    {
        if (player.mode == Player.MODE.classic) {// If Mode is classic.
            yield return StartCoroutine(coReset_classic());
        } else if (player.mode == Player.MODE.colosseum) {
            yield return StartCoroutine(coReset_colosseum());
        } else if (player.mode == Player.MODE.raid) {
            yield return StartCoroutine(coReset_raid());
        }
    }

	IEnumerator coReset_classic () {
		// Boss stages before stage 122 pay diamonds from rewardDias[level / 10 - 1]; stage 30, for
		// example, uses entry 2.
		if (level % 10 == 0) {
            if (GM.lastStage < 122) {
                int _l = level / 10 - 1;

                int rewardDia = GM.rewardDias[_l];
                if (rewardDia > 0) {
                    GM.diaGetPopup.Play("ui_popDiaGet_in", 0, 0.0f);
                    GM.diaGetPopupText.text = "♦ " + rewardDia + " Get!!";

                    player.dia += rewardDia;
                    player.saveEtc();
                }
            }

			if (level == 40) {
			} else if (level == 80) {

            } else if (level == 120) {
                // Sets lastStage to 122, which stops further diamond payouts, and saves the player
                // stats.
                GM.lastStage = 122;
                GM.setPlayerStat();
                player.savePlayerStat(player.playerId, false);
			}
		}

		// A kill in one hit or fewer counts as an overkill with a shorter 1.5 s popup; otherwise
		// the victory effect shows for 3 s.
		if (hitCount > 1){
			GM.showFxVictory( bounty );
			yield return new WaitForSeconds(3);
		} else {
			GM.showFxOverkill( bounty );
			checkOverkillCount();
			yield return new WaitForSeconds(1.5f);
		}
		// Boss stages wait one more second, and every 40th stage waits another before the
		// epilogue.
		if (level % 10 == 0){
			yield return new WaitForSeconds(1);

			if (level % 40 == 0){
				yield return new WaitForSeconds(1);
				GM.setState(GameManager.STATE.epilogue, 0);
			}
		}

		// Advances to the next stage and re-runs init for the new enemy.
		level++;
		init(level);
		player.hpRecover(-1);

		// Announces the next stage's boss when it is a multiple of 10.
		if (level % 10 == 0)
			GM.showFxBoss();

        // Battle music changes only if the epilogue has not taken over.
        if (GM.state == GameManager.STATE.battle) {
		    GM.updateBattleBGM(level);
        }

		GM.updateBg(level);
    }

	/// <summary>
	/// Colosseum shows the result effect without bounty.
	/// </summary>
	IEnumerator coReset_colosseum () {
		if (hitCount > 1){
			GM.showFxVictory( 0.0f );
			yield return new WaitForSeconds(3);
		} else {
			GM.showFxOverkill( 0.0f );
			checkOverkillCount();
			yield return new WaitForSeconds(1.5f);
		}

		// Stage 12 ends the run: it stores the clear count, result and total time, then returns to
		// the colosseum screen.
		if (level == 12) {
			GM.colosseumClearCount++;
			GM.colosseumResult = this.level;
			GM.colosseumClearTime = (System.DateTime.Now - startTime).TotalSeconds;
			PlayerPrefs.SetInt("colosseumClearCount", GM.colosseumClearCount);
			PlayerPrefs.Save();

			GM.setState(GameManager.STATE.colosseum, 1.0f);
		} else {
			// Otherwise the next opponent in the list is initialized.
			level++;
			init(level);
			player.hpRecover(-1);
		}
	}

	/// <summary>
	/// A raid is one boss. The kill adds a persisted clear, which raises future raid levels by 10,
	/// and play time is saved before leaving.
	/// </summary>
	IEnumerator coReset_raid () {
		if (hitCount > 1){
			GM.showFxVictory( 0.0f );
			yield return new WaitForSeconds(3);
		} else {
			GM.showFxOverkill( 0.0f );
			checkOverkillCount();
			yield return new WaitForSeconds(1.5f);
		}
        
        GM.raidClearCount++;
		PlayerPrefs.SetInt("raidClearCount", GM.raidClearCount);

		saveRaidPlayTime();
		GM.isRaidCleared = true;
		GM.setState(GameManager.STATE.raid, 1.0f);
	}

    /// <summary>
    /// Counts an overkill toward its achievement, capped at 999999999.
    /// </summary>
    void checkOverkillCount()
    {
        player.totalSumOfOverkill++;
        player.totalSumOfOverkill = Mathf.Min(player.totalSumOfOverkill, 999999999);

        if (player.totalSumOfOverkill >= GM.achievementRequirement) {
            NpManager.instance.reportAchievement(NpManager.ACHIEVEMENT.OnePunchHero);
        }
    }

    /// <summary>
    /// Counts a special chain only when none of its attacks landed.
    /// </summary>
    void checkDodgeCount (int _specialHit) {

        if (_specialHit > 0)
            return;

        player.totalSumOfDodgeCombo++;
        player.totalSumOfDodgeCombo = Mathf.Min(player.totalSumOfDodgeCombo, 999999999);

        if (player.totalSumOfDodgeCombo >= GM.achievementRequirement) {
            NpManager.instance.reportAchievement(NpManager.ACHIEVEMENT.SpaceControler);
        }
    }
}
