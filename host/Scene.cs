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

public static class Scene
{
	/// <summary>The lengths of the serialized arrays the scripts index, by Class.field.</summary>
	static readonly Dictionary<string, int> arrayLengths = new Dictionary<string, int>
	{
		{ "LanguageManager.fonts", 12 },
		{ "LanguageManager.priceTexts", 15 },
		{ "SoundManager.bgmClips", Enum.GetNames(typeof(SoundManager.BGM)).Length },
		{ "SoundManager.sfxClips", Enum.GetNames(typeof(SoundManager.SFX)).Length },
		{ "IM.btns", 11 },
		{ "IntroScene.letters", 1 },
		{ "HeroScene.goDailyBonusPassed", 28 },
		{ "NpManager.achievementIDs", 10 },
	};

	/// <summary>Where the blank objects of a field go when not under their owner: Class.fieldPrefix, path.</summary>
	static readonly List<KeyValuePair<string, string>> placements = new List<KeyValuePair<string, string>>
	{
	};

	static readonly Type[] screens = { typeof(IntroScene), typeof(HeroScene), typeof(ArtifactScene), typeof(UpgradeScene), typeof(TeamEditScene), typeof(ResultScene), typeof(EpilogueScene), typeof(CreditsScene) };
	static readonly Type[] battle = { typeof(GameManager), typeof(Player), typeof(Monster), typeof(ParticleManager), typeof(FloatingTextManager) };
	static readonly Type[] managers = { typeof(DebugManager), typeof(CheatManager), typeof(LanguageManager), typeof(SoundManager), typeof(NpManager), typeof(AnalyticsManager), typeof(InduceManager), typeof(InterstitialAdsManager), typeof(VideoAdsManager), typeof(StarterPackageManager), typeof(IM), typeof(GameTip), typeof(SimpleFloatingTextManager) };

	static Dictionary<Type, MonoBehaviour> instances;
	static GameObject prefabs;
	static Dictionary<string, GameObject> roots;

	/// <summary>Builds the scene anew and wakes it (Awake, OnEnable); frames then run with Engine.step.</summary>
	public static void build()
	{
		Engine.reset();
		Engine.loading = true;
		instances = new Dictionary<Type, MonoBehaviour>();
		Engine.awakeOrder = _mb => _mb is DebugManager ? 0 : _mb is CheatManager ? 1 : 2;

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
		roots = new Dictionary<string, GameObject> { { "Canvas", canvas }, { "gameManager", gameManager }, { "managers", managerRoot } };
		((LanguageManager)instances[typeof(LanguageManager)]).language = LanguageManager.LANGUAGE.none;
		pool(instances[typeof(SimpleFloatingTextManager)].gameObject, 10);
		pool(instances[typeof(FloatingTextManager)].gameObject, 10);

		prefabs = new GameObject("prefabs");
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

		foreach (var mb in instances.Values.ToArray())
			fill(mb, 0);
		Engine.wake();
	}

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
		_target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_target, _value);
	}

	static IEnumerable<FieldInfo> serialized(Type _type)
	{
		for (var t = _type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsDefined(typeof(HideInInspector)))
					yield return f;
	}

	static void fill(MonoBehaviour _mb, int _depth)
	{
		foreach (var f in serialized(_mb.GetType()))
		{
			if (f.GetValue(_mb) != null)
				continue;
			var type = f.FieldType;
			string key = _mb.GetType().Name + "." + f.Name;
			if (type.IsArray && (typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()) || type.GetElementType() == typeof(string)))
			{
				int n;
				if (!arrayLengths.TryGetValue(key, out n) && !arrayLengths.TryGetValue(f.Name, out n))
				{
					Console.Error.WriteLine("[host] no length for " + key);
					continue;
				}
				var arr = Array.CreateInstance(type.GetElementType(), n);
				for (int i = 0; i < n; i++)
					arr.SetValue(blank(_mb, f.Name + "_" + i, type.GetElementType(), key, _depth), i);
				f.SetValue(_mb, arr);
			}
			else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
				f.SetValue(_mb, blank(_mb, f.Name, type, key, _depth));
		}
	}

	static object blank(MonoBehaviour _owner, string _name, Type _type, string _key, int _depth)
	{
		if (_type == typeof(string))
			return _name;
		if (!typeof(Component).IsAssignableFrom(_type) && _type != typeof(GameObject))
			return Activator.CreateInstance(_type).also(o => ((UnityEngine.Object)o).name = _name);
		MonoBehaviour existing;
		if (instances.TryGetValue(_type, out existing))
			return existing;
		var go = new GameObject(_name);
		var parent = placements.FirstOrDefault(p => _key.StartsWith(p.Key)).Value;
		go.transform.SetParent(parent != null ? path(parent) : _owner.transform);
		if (_type == typeof(GameObject))
			return go;
		if (typeof(Transform).IsAssignableFrom(_type))
			return go.transform;
		var c = go.AddComponent(_type);
		if (c is MonoBehaviour && _depth < 3)
			fill((MonoBehaviour)c, _depth + 1);
		return c;
	}

	static T also<T>(this T _o, Action<T> _a) { _a(_o); return _o; }

	static Transform path(string _path)
	{
		var parts = _path.Split('/');
		var t = roots[parts[0]].transform;
		foreach (var p in parts.Skip(1))
			t = t.Find(p) ?? child(t.gameObject, p).transform;
		return t;
	}

	/// <summary>The scene's instance of a class (the first, active or not).</summary>
	public static MonoBehaviour find(Type _type)
	{
		MonoBehaviour mb;
		if (instances.TryGetValue(_type, out mb))
			return mb;
		return instances.Values.SelectMany(m => m.GetComponentsInChildren<MonoBehaviour>(true)).FirstOrDefault(_type.IsInstanceOfType);
	}

	public static T find<T>() where T : MonoBehaviour { return (T)find(typeof(T)); }

	/// <summary>Every active, non-empty Text with its object path: what the screen shows.</summary>
	public static string show()
	{
		var sb = new StringBuilder();
		foreach (var go in roots.Values)
			foreach (var text in go.GetComponentsInChildren<Text>())
				if (text.enabled && !string.IsNullOrEmpty(text.text))
					sb.Append(pathOf(text.transform)).Append(": ").AppendLine(text.text.Replace("\n", "\\n"));
		return sb.ToString().TrimEnd();
	}

	static string pathOf(Transform _t)
	{
		return _t.parent == null ? _t.name : pathOf(_t.parent) + "/" + _t.name;
	}
}
