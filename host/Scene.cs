// Builds the scene the game's scripts expect, as the game's scene file would hold it: the screens under a Canvas,
// the battle objects under gameManager, the managers, and every serialized reference that is still null filled
// with a blank child object named after its field (arrays with the lengths in the table below).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene that Program drives: build makes it, find gives a script's instance for call,
/// and show reads it out. The three roots and the instance map stay valid until the next build
/// replaces them.
/// </summary>
public static class Scene
{
	/// <summary>The lengths of the serialized arrays the scripts index, by Class.field.</summary>
	static readonly Dictionary<string, int> arrayLengths = new Dictionary<string, int>
	{
		{ "LanguageManager.fonts", 12 },
		{ "LanguageManager.priceTexts", 12 },
		{ "SoundManager.bgmClips", Enum.GetNames(typeof(SoundManager.BGM)).Length },
		{ "SoundManager.sfxClips", Enum.GetNames(typeof(SoundManager.SFX)).Length },
		{ "IM.btns", 11 },
		{ "IntroScene.letters", 1 },
		{ "HeroScene.goDailyBonusPassed", 28 },
		{ "NpManager.achievementIDs", 10 },
		{ "UpgradeScene.btnItems", 4 }, { "UpgradeScene.itemRates", 4 },
		{ "TeamEditScene.imgTodaysHeroes", 3 }, { "TeamEditScene.txtPopupCooltime_levels", 3 }, { "TeamEditScene.txtPopupCooltime_times", 3 },
		{ "TeamEditScene.imgPopupCooltime_thumnails", 3 }, { "TeamEditScene.goPopupCooltime_todaysHeroes", 3 }, { "TeamEditScene.btnDropArtifacts", 17 },
		{ "ResultScene.btnItems", 3 }, { "ResultScene.bgItems", 3 }, { "ResultScene.btnDropItems", 17 },
		{ "Player.teamIcons", 5 }, { "Player.battleTeam_0_cooltimeGauage", 2 }, { "Player.battleTeam_1_cooltimeGauage", 2 }, { "Player.battleTeam_cooltimeBg", 4 },
		{ "ParticleManager.particles", Enum.GetNames(typeof(ParticleManager.PARTICLE)).Length - 1 },
		{ "ParticleManager.playerFXs", Enum.GetNames(typeof(ParticleManager.PLAYER_FX)).Length - 1 },
		{ "ParticleManager.monsterFXs", 8 },
		{ "StarterPackageManager.goStarterPackages", 3 }, { "StarterPackageManager.txtStarterPackages", 3 }, { "StarterPackageManager.txtTimers", 3 },
		{ "StarterPackageManager.imgPopupAskPackage_cuts", 3 }, { "StarterPackageManager.goPopupShowPackages_prices", 3 },
		{ "StarterPackageManager.txtPopupShowPackages_timers", 3 }, { "StarterPackageManager.btnItems", 3 }, { "StarterPackageManager.bgItems", 3 },
		{ "StarterPackageManager.btnDropItems", 17 },
	};

	/// <summary>Serialized strings the scene sets (ids of the game's services); the others are empty, as Unity keeps them.</summary>
	static readonly Dictionary<string, string> stringValues = new Dictionary<string, string>
	{
		{ "NpManager.leaderboardID", "leaderboard_bounty" },
		{ "TeamEditScene.leaderboardID_honor", "leaderboard_honor" },
		{ "TeamEditScene.leaderboardID_medal", "leaderboard_medal" },
	};

	/// <summary>The children the scripts find by name under the objects of a field (Class.field: name:Type ...);
	/// a name starting with ../ goes beside the object, which then gets a frame of its own.</summary>
	static readonly Dictionary<string, string[]> namedChildren = new Dictionary<string, string[]>
	{
		{ "HeroScene.btnArtifact", new[] { "Text:Text", "Text_sub:Text" } },
		{ "UpgradeScene.btnBattle", new[] { "Text:Text", "Text_sub:Text" } },
		{ "ResultScene.btnItems", new[] { "bg:Image", "Image:RawImage" } },
		{ "ResultScene.btnDropItems", new[] { "Image:RawImage" } },
		{ "ResultScene.goWaitPopup", new[] { "btnSkip:" } },
		{ "StarterPackageManager.btnItems", new[] { "bg:Image", "Image:RawImage" } },
		{ "StarterPackageManager.btnDropItems", new[] { "Image:RawImage" } },
		{ "TeamEditScene.btnDropArtifacts", new[] { "Image:RawImage" } },
		{ "TeamEditScene.imgTodaysHeroes", new[] { "../nt_level:Text" } },
	};

	/// <summary>Where the blank objects of a field go when not under their owner: Class.fieldPrefix, path.</summary>
	static readonly List<KeyValuePair<string, string>> placements = new List<KeyValuePair<string, string>>
	{
		place("StarterPackageManager.goStarterPackages", "gameManager/GameManager/goTitle"),
		place("StarterPackageManager.txtStarterPackages", "gameManager/GameManager/goTitle/goStarterPackages_{i}"),
		place("StarterPackageManager.txtTimers", "gameManager/GameManager/goTitle/goStarterPackages_{i}"),
		place("LanguageManager.ui_intro_", "Canvas/IntroScene"),
		place("LanguageManager.ui_logo_", "gameManager/GameManager/goTitle"),
		place("LanguageManager.ui_hero_select", "Canvas/HeroScene/btnSelect"),
		place("LanguageManager.ui_hero_unlock", "Canvas/HeroScene/btnUnlock"),
		place("LanguageManager.ui_hero_", "Canvas/HeroScene"),
		place("LanguageManager.ui_artifact_", "Canvas/ArtifactScene"),
		place("LanguageManager.ui_upgrade_", "Canvas/UpgradeScene"),
		place("LanguageManager.ui_battle_", "gameManager/GameManager/goBattle"),
		place("LanguageManager.ui_result_popup_waiting_button", "Canvas/ResultScene/goWaitPopup/btnSkip"),
		place("LanguageManager.ui_result_popup_", "Canvas/ResultScene/goWaitPopup"),
		place("LanguageManager.ui_result_continue", "Canvas/ResultScene/btnContinue"),
		place("LanguageManager.ui_result_heroUnlocked", "Canvas/ResultScene/popupNewHero"),
		place("LanguageManager.ui_result_slotUnlocked", "Canvas/ResultScene/popupMoreSlot"),
		place("LanguageManager.ui_result_select", "Canvas/ResultScene/popupSelectArtifact"),
		place("LanguageManager.ui_result_btnSelect", "Canvas/ResultScene/popupSelectArtifact"),
		place("LanguageManager.ui_result_notEnoughSlots", "Canvas/ResultScene/popupTooManyArtifact"),
		place("LanguageManager.ui_result_drop", "Canvas/ResultScene/popupDropArtifact"),
		place("LanguageManager.ui_result_btnDrop", "Canvas/ResultScene/popupDropArtifact"),
		place("LanguageManager.ui_result_artifactUnlocked", "Canvas/ResultScene/popupNewArtifact"),
		place("LanguageManager.ui_result_artifactUpgraded", "Canvas/ResultScene/popupUpgradeArtifact"),
		place("ResultScene.txtPopClear", "Canvas/ResultScene/popupClear"),
		place("ResultScene.txtNewHero", "Canvas/ResultScene/popupNewHero"),
		place("ResultScene.txtPopSlot_", "Canvas/ResultScene/popupMoreSlot"),
		place("ResultScene.txtPickArtifact", "Canvas/ResultScene/popupSelectArtifact"),
		place("ResultScene.txtDropArtifact", "Canvas/ResultScene/popupDropArtifact"),
		place("ResultScene.txtNewArtifact", "Canvas/ResultScene/popupNewArtifact"),
		place("ResultScene.txtUpgradeArtifact", "Canvas/ResultScene/popupUpgradeArtifact"),
		place("HeroScene.txtDailyBonus", "Canvas/HeroScene/goDailyBonus"),
		place("InduceManager.txt", "managers/InduceManager/goPopup"),
		place("LanguageManager.ui_result_", "Canvas/ResultScene"),
		place("LanguageManager.fx_victory", "gameManager/GameManager/fxVictory"),
		place("LanguageManager.fx_overkill", "gameManager/GameManager/fxOverkill"),
		place("LanguageManager.fx_chance", "gameManager/GameManager/fxChance"),
		place("LanguageManager.fx_rage", "gameManager/GameManager/fxRage"),
		place("LanguageManager.tutorial_", "gameManager/GameManager/goTutorial"),
		place("LanguageManager.popup_notEnoughDia", "gameManager/GameManager/notEnoughDiaPopup"),
		place("LanguageManager.ui_popup_payDia_", "gameManager/GameManager/goDiaPayPopup"),
		place("LanguageManager.popup_shop_", "gameManager/GameManager/goShopPopup/items"),
		place("LanguageManager.priceTexts", "gameManager/GameManager/goShopPopup"),
		place("LanguageManager.caution_noServerStore", "gameManager/GameManager/goShopPopup"),
		place("LanguageManager.popup_adAsk_", "Canvas/UpgradeScene/popupAdAsk"),
		place("LanguageManager.popup_option_", "gameManager/GameManager/goPausePopup"),
		place("LanguageManager.popup_dailyBonus_", "Canvas/HeroScene/goDailyBonus"),
		place("LanguageManager.popup_todaysHeroes_", "Canvas/TeamEditScene/popupTodaysHeroes"),
		place("LanguageManager.teamEditScene_", "Canvas/TeamEditScene"),
		place("LanguageManager.popup_payForCooltime_", "Canvas/TeamEditScene/popupCooltime"),
		place("LanguageManager.popup_raid_drop_", "Canvas/TeamEditScene/popupDropArtifact"),
		place("TeamEditScene.imgTodaysHeroes", "Canvas/TeamEditScene/popupTodaysHeroes"),
		place("TeamEditScene.txtDropArtifact_", "Canvas/TeamEditScene/popupDropArtifact"),
		place("TeamEditScene.btnDropArtifacts", "Canvas/TeamEditScene/popupDropArtifact"),
		place("LanguageManager.", "managers/LanguageManager/unused"),
		place("GameManager.txtMessagePopup", "gameManager/GameManager/goMessagePopup"),
		place("GameManager.txtPopupAB_", "gameManager/GameManager/goPopupAB"),
		place("GameManager.txtDiaPay_", "gameManager/GameManager/goDiaPayPopup"),
		place("GameManager.txtTutorial", "gameManager/GameManager/goTutorial"),
		place("GameManager.txtOption", "gameManager/GameManager/goPausePopup"),
	};

	/// <summary>Objects the scene holds inactive: texts that no screen of this build shows.</summary>
	static readonly string[] inactive = { "managers/LanguageManager/unused" };

	/// <summary>
	/// Builds one entry of the placements table.
	/// </summary>
	static KeyValuePair<string, string> place(string _key, string _path) { return new KeyValuePair<string, string>(_key, _path); }

	/// <summary>
	/// Each type here gets one object named after it under Canvas, plus an Animation on that
	/// object.
	/// </summary>
	static readonly Type[] screens = { typeof(IntroScene), typeof(HeroScene), typeof(ArtifactScene), typeof(UpgradeScene), typeof(TeamEditScene), typeof(ResultScene), typeof(EpilogueScene), typeof(CreditsScene) };
	/// <summary>
	/// Made under gameManager, so placement paths such as gameManager/GameManager/goTitle start at
	/// the GameManager object made here.
	/// </summary>
	static readonly Type[] battle = { typeof(GameManager), typeof(Player), typeof(Monster), typeof(ParticleManager), typeof(FloatingTextManager) };
	static readonly Type[] managers = { typeof(DebugManager), typeof(CheatManager), typeof(LanguageManager), typeof(SoundManager), typeof(NpManager), typeof(AnalyticsManager), typeof(InduceManager), typeof(InterstitialAdsManager), typeof(VideoAdsManager), typeof(StarterPackageManager), typeof(IM), typeof(GameTip), typeof(SimpleFloatingTextManager) };

	/// <summary>
	/// One component per built type. blank hands these back for any field of that exact type, so
	/// references between scripts point at the real managers, not at blanks.
	/// </summary>
	static Dictionary<Type, MonoBehaviour> instances;
	/// <summary>
	/// Inactive root for the item templates. path also falls back to it when a path's first segment
	/// is not a root name.
	/// </summary>
	static GameObject prefabs;
	static Dictionary<string, GameObject> roots;

	/// <summary>Builds the scene anew and wakes it (Awake, OnEnable); frames then run with Engine.step.</summary>
	public static void build()
	{
		Engine.reset();
		// Unity's destroyed objects compare equal to null: the scripts' cached instances of an old scene are gone.
		foreach (var t in typeof(GameManager).Assembly.GetTypes())
			foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters)
					f.SetValue(null, null);
		Engine.loading = true;
		// A fresh map, so blank can never return an instance left from an earlier build.
		instances = new Dictionary<Type, MonoBehaviour>();
		// the project's script execution order: StarterPackageManager takes the back key before UpgradeScene asks it (checkBack)
		Engine.executionOrder = _mb => _mb is DebugManager ? 0 : _mb is CheatManager ? 1 : _mb is StarterPackageManager ? 2 : 3;

		var canvas = new GameObject("Canvas");
		foreach (var t in screens)
			add(canvas, t).gameObject.AddComponent<Animation>();
		var gameManager = new GameObject("gameManager");
		foreach (var t in battle)
			add(gameManager, t);
		new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		var managerRoot = new GameObject("managers");
		foreach (var t in managers)
			add(managerRoot, t);
		// Set only after all the adds and before fill, because placement and popup paths resolve
		// through path, which needs these root names.
		roots = new Dictionary<string, GameObject> { { "Canvas", canvas }, { "gameManager", gameManager }, { "managers", managerRoot } };
		((LanguageManager)instances[typeof(LanguageManager)]).language = LanguageManager.LANGUAGE.none;
		// The Animators on Player and Monster are what the second half of show reports.
		instances[typeof(Player)].gameObject.AddComponent<Animator>();
		instances[typeof(Monster)].gameObject.AddComponent<Animator>();
		pool(instances[typeof(SimpleFloatingTextManager)].gameObject, 10);
		pool(instances[typeof(FloatingTextManager)].gameObject, 10);

		prefabs = new GameObject("prefabs");
		// Made inactive before any template is parented under it, so the templates stay out of the
		// running scene the way Unity prefabs do.
		prefabs.SetActive(false);
		var heroItem = prefab("btnItem_hero", typeof(Button), typeof(Animator), typeof(ListItem));
		child(heroItem, "Text", typeof(Text));
		((HeroScene)instances[typeof(HeroScene)]).btnItemPrefab = heroItem;
		var artifactItem = prefab("btnItem_artifact", typeof(Button), typeof(Animator), typeof(ListItem));
		child(artifactItem, "Text", typeof(Text));
		((ArtifactScene)instances[typeof(ArtifactScene)]).btnItemPrefab = artifactItem;
		var teamItem = prefab("btnItem_team", typeof(Button), typeof(Animator), typeof(ListItem_Raid));
		child(teamItem, "thumnail", typeof(RawImage));
		child(teamItem, "image", typeof(RawImage));
		foreach (var name in new[] { "nt_level", "nt_cooltime", "nt_todaysHero" })
			child(teamItem, name, typeof(Text));
		set(instances[typeof(TeamEditScene)], "btnItemPrefab", teamItem);

		// fill runs at depth 0 for each built script, over a copy of the map.
		foreach (var mb in instances.Values.ToArray())
			fill(mb, 0);
		var sound = (SoundManager)instances[typeof(SoundManager)];
		// fill made each clip blank named bgmClips_i. This renames it after the enum value at its
		// index, so bgmClips[0] is named after the first BGM value. The lengths in arrayLengths
		// come from the same enums.
		for (int i = 0; i < sound.bgmClips.Length; i++)
			sound.bgmClips[i].name = ((SoundManager.BGM)i).ToString();
		for (int i = 0; i < sound.sfxClips.Length; i++)
			sound.sfxClips[i].name = ((SoundManager.SFX)i).ToString();
		// Runs after fill has placed the leftover LanguageManager texts under unused. Deactivating
		// that object keeps its texts out of show.
		foreach (var p in inactive)
			path(p).gameObject.SetActive(false);
		// Called last, so every Awake and OnEnable sees fully filled references.
		Engine.wake();
	}

	/// <summary>
	/// Registers the component under its type; a later add of the same type would replace it.
	/// </summary>
	static MonoBehaviour add(GameObject _parent, Type _type)
	{
		var go = new GameObject(_type.Name);
		go.transform.SetParent(_parent.transform);
		var mb = (MonoBehaviour)go.AddComponent(_type);
		instances[_type] = mb;
		return mb;
	}

	static void pool(GameObject _owner, int _count)
	{
		// With a count of 10 this makes SimpleFloatingText_0 through SimpleFloatingText_9, each
		// with a floatingText child.
		for (int i = 0; i < _count; i++)
			child(child(_owner, "SimpleFloatingText_" + i, typeof(SimpleFloatingText)), "floatingText", typeof(Text));
	}

	static GameObject prefab(string _name, params Type[] _types)
	{
		var go = new GameObject(_name);
		go.transform.SetParent(prefabs.transform);
		foreach (var t in _types)
			go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Always makes a new object, even when a sibling already has the name; blank and path look up
	/// existing names first.
	/// </summary>
	static GameObject child(GameObject _parent, string _name, params Type[] _types)
	{
		var go = new GameObject(_name);
		go.transform.SetParent(_parent.transform);
		foreach (var t in _types)
			go.AddComponent(t);
		return go;
	}

	static void set(object _target, string _field, object _value)
	{
		// GetField returns null when the runtime type has no such field, and the call then throws.
		_target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_target, _value);
	}

	/// <summary>
	/// Walks the class chain up to MonoBehaviour, taking only the fields each level declares so
	/// that none comes twice. A field counts when it is public or has SerializeField, and has
	/// neither NonSerialized nor HideInInspector. For example, GameTip.goTip counts, while
	/// GameTip.GM does not.
	/// </summary>
	static IEnumerable<FieldInfo> serialized(Type _type)
	{
		for (var t = _type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Attributes.HasFlag(FieldAttributes.NotSerialized) && !f.IsDefined(typeof(HideInInspector)))
					yield return f;
	}

	/// <summary>
	/// Fills only fields that are still null. Arrays of objects or strings take their length from
	/// arrayLengths; single objects get one blank; strings get their stringValues entry or "".
	/// Other value fields stay untouched.
	/// </summary>
	static void fill(MonoBehaviour _mb, int _depth)
	{
		foreach (var f in serialized(_mb.GetType()))
		{
			// Value-type fields box to non-null, so they are always skipped here. So are
			// references that build already set.
			if (f.GetValue(_mb) != null)
				continue;
			var type = f.FieldType;
			// Keyed by the runtime class, so inherited fields go under the subclass's name, for
			// example FloatingTextManager.x rather than SimpleFloatingTextManager.x.
			string key = _mb.GetType().Name + "." + f.Name;
			if (type.IsArray && (typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()) || type.GetElementType() == typeof(string)))
			{
				int n;
				if (!arrayLengths.TryGetValue(key, out n))
				{
					// Without a listed length the field stays null, and the message goes to
					// standard error.
					Console.Error.WriteLine("[host] no length for " + key);
					continue;
				}
				var arr = Array.CreateInstance(type.GetElementType(), n);
				for (int i = 0; i < n; i++)
					arr.SetValue(blank(_mb, f.Name + "_" + i, type.GetElementType(), key, _depth, i), i);
				f.SetValue(_mb, arr);
			}
			else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
				f.SetValue(_mb, blank(_mb, f.Name, type, key, _depth));
			else if (type == typeof(string))
				f.SetValue(_mb, stringValues.ContainsKey(key) ? stringValues[key] : "");
		}
	}

	static object blank(MonoBehaviour _owner, string _name, Type _type, string _key, int _depth, int _index = 0)
	{
		if (_type == typeof(string))
			return _name;
		// Assets that are neither components nor GameObjects, such as clips or fonts, are made
		// directly with just a name.
		if (!typeof(Component).IsAssignableFrom(_type) && _type != typeof(GameObject))
			return ((UnityEngine.Object)Activator.CreateInstance(_type)).also(o => o.name = _name);
		MonoBehaviour existing;
		if (instances.TryGetValue(_type, out existing))
			return existing;
		// The first key that prefixes the field wins, so longer keys must precede shorter ones:
		// ui_hero_select sits before ui_hero_, and the bare LanguageManager. catch-all sits after
		// every LanguageManager entry. For StarterPackageManager.txtStarterPackages index 2, {i}
		// gives gameManager/GameManager/goTitle/goStarterPackages_2. That is the element that
		// goStarterPackages placed under goTitle, so each text lands inside its package.
		var placement = placements.FirstOrDefault(p => _key.StartsWith(p.Key)).Value;
		var popup = placement == null ? popupOf(_owner.GetType(), _key.Split('.')[1]) : null;
		// Without a placement or popup, the blank goes directly under its owner's object.
		var parent = placement != null ? path(placement.Replace("{i}", _index.ToString())) : popup != null ? path(pathOf(_owner.transform) + "/" + popup) : _owner.transform;
		string[] names;
		namedChildren.TryGetValue(_key, out names);
		if (names != null && names.Any(n => n.StartsWith("../")))
			parent = child(parent.gameObject, _name + "_frame").transform;
		// An object already at that name is reused, so a field and a placement or popup path that
		// name the same object meet at one object.
		var go = parent.Find(_name)?.gameObject ?? child(parent.gameObject, _name);
		foreach (var n in names ?? new string[0])
		{
			var parts = n.Replace("../", "").Split(':');
			// "bg:Image" gives a child bg with an Image from the UnityEngine.UI assembly;
			// "btnSkip:" gives a bare child.
			child(n.StartsWith("../") ? parent.gameObject : go, parts[0], parts[1] == "" ? new Type[0] : new[] { typeof(Text).Assembly.GetType("UnityEngine.UI." + parts[1]) });
		}
		if (_type == typeof(GameObject))
			return go;
		// Transform fields get the object's own transform, since a second Transform is never
		// added.
		if (typeof(Transform).IsAssignableFrom(_type))
			return go.transform;
		var c = go.GetComponent(_type) ?? go.AddComponent(_type);
		// Nested scripts get their own fields filled, three levels below the built instances;
		// deeper levels keep their nulls.
		if (c is MonoBehaviour && _depth < 3)
			fill((MonoBehaviour)c, _depth + 1);
		return c;
	}

	/// <summary>The popup field (popupX, goPopupX) of the same class that a field named ...PopupX... belongs in.</summary>
	static string popupOf(Type _owner, string _field)
	{
		// Matching "opup" catches both Popup and popup.
		int i = _field.IndexOf("opup");
		if (i < 0)
			return null;
		string stem = _field.Substring(i + 4);
		// For a field txtPopupCooltime_levels, the stem is Cooltime_levels. A field popupCooltime
		// beside it has the suffix Cooltime, a prefix of the stem, so it matches. The longest
		// matching name wins, and the length check skips names with nothing after opup, which
		// would otherwise match every stem.
		return serialized(_owner).Select(f => f.Name)
			.Where(n => n != _field && (n.StartsWith("popup") || n.StartsWith("goPopup")) && n.Length > n.IndexOf("opup") + 4)
			.Where(n => stem.StartsWith(n.Substring(n.IndexOf("opup") + 4)))
			.OrderByDescending(n => n.Length).FirstOrDefault();
	}

	/// <summary>
	/// Runs the action on the value and hands the value back, for use inside an expression.
	/// </summary>
	static T also<T>(this T _o, Action<T> _a) { _a(_o); return _o; }

	static Transform path(string _path)
	{
		var parts = _path.Split('/');
		// A first segment that is not a root name is dropped, and the rest of the path is built
		// under prefabs.
		var t = roots.ContainsKey(parts[0]) ? roots[parts[0]].transform : prefabs.transform;
		foreach (var p in parts.Skip(1))
			t = t.Find(p) ?? child(t.gameObject, p).transform;
		return t;
	}

	/// <summary>The scene's instance of a class (the first, active or not).</summary>
	public static MonoBehaviour find(Type _type)
	{
		MonoBehaviour mb;
		// An exact registered type answers first. Otherwise the search runs through every built
		// object's subtree, inactive parts included, and returns the first component assignable to
		// the type.
		if (instances.TryGetValue(_type, out mb))
			return mb;
		return instances.Values.SelectMany(m => m.GetComponentsInChildren<MonoBehaviour>(true)).FirstOrDefault(_type.IsInstanceOfType);
	}

	/// <summary>Every active, non-empty Text with its object path, then every active Animator's last played state
	/// but the ..._none ones: what the screen shows.</summary>
	public static string show()
	{
		var sb = new StringBuilder();
		// Only the three roots are read, so the prefab templates never appear.
		foreach (var go in roots.Values)
			foreach (var text in go.GetComponentsInChildren<Text>())
				if (text.enabled && !string.IsNullOrEmpty(text.text))
					sb.Append(pathOf(text.transform)).Append(": ").AppendLine(text.text.Replace("\n", "\\n"));
		foreach (var go in roots.Values)
			foreach (var animator in go.GetComponentsInChildren<Animator>())
				if (animator.enabled && animator.lastPlayed != null && !animator.lastPlayed.EndsWith("_none"))
					sb.Append(pathOf(animator.transform)).Append(": ").AppendLine(animator.lastPlayed);
		// The trailing line break is dropped; an empty scene gives "".
		return sb.ToString().TrimEnd();
	}

	static string pathOf(Transform _t)
	{
		// Joins the names from the root down, as in Canvas/HeroScene/btnSelect.
		return _t.parent == null ? _t.name : pathOf(_t.parent) + "/" + _t.name;
	}
}
