// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform):
// the hierarchy, activation and component look-ups the game's scripts rely on. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static T Instantiate<T>(T _original) where T : Object
		{
			return (T)Instantiate((Object)_original);
		}

		public static Object Instantiate(Object _original)
		{
			GameObject go = _original as GameObject ?? ((Component)_original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = go.cloneTree(null, map);
			foreach (var pair in map)
				if (pair.Value is Component)
					remap((Component)pair.Value, map);
			copy.name = go.name + "(Clone)";
			Engine.activated(copy);
			return map[_original];
		}

		static void remap(Component _c, Dictionary<Object, Object> _map)
		{
			for (Type t = _c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(_c);
					if (v is Object && _map.ContainsKey((Object)v))
						f.SetValue(_c, _map[(Object)v]);
					else if (v is Object[])
					{
						var arr = (Array)((Array)v).Clone();
						for (int i = 0; i < arr.Length; i++)
						{
							var o = arr.GetValue(i) as Object;
							if (o != null && _map.ContainsKey(o))
								arr.SetValue(_map[o], i);
						}
						f.SetValue(_c, arr);
					}
				}
		}

		public static Object FindObjectOfType(Type _type)
		{
			foreach (var go in Engine.allObjects())
				if (go.activeInHierarchy)
				{
					var c = go.GetComponent(_type);
					if (c != null)
						return c;
				}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static void Destroy(Object _object)
		{
			// Only a GameObject is handled: it is deactivated, unparented and dropped from the
			// roots at once. Unity removes a destroyed component and waits until the end of the
			// frame. Here nothing marks the object destroyed, so references to it don't compare
			// equal to null.
			var go = _object as GameObject;
			if (go != null)
			{
				go.SetActive(false);
				go.transform.SetParent(null);
				Engine.roots.Remove(go);
			}
		}

		internal Object shallowCopy()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool _activeSelf = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string _name)
		{
			name = _name;
			// Every object gets a RectTransform, where Unity gives a plain GameObject an ordinary
			// Transform.
			var t = new RectTransform();
			t.attach(this);
			components.Add(t);
			Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool _value)
		{
			if (_value == _activeSelf)
				return;
			bool was = activeInHierarchy;
			if (!_value)
				Engine.deactivating(this);
			_activeSelf = _value;
			if (_value && !was && activeInHierarchy)
				Engine.activated(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type _type)
		{
			var c = (Component)Activator.CreateInstance(_type);
			c.attach(this);
			components.Add(c);
			if (c is MonoBehaviour)
				Engine.register((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type _type)
		{
			foreach (var c in components)
				if (_type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponentInChildren<T>(bool _includeInactive = false)
		{
			var all = GetComponentsInChildren<T>(_includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
		{
			var list = new List<T>();
			collect(list, _includeInactive);
			return list.ToArray();
		}

		void collect<T>(List<T> _list, bool _includeInactive)
		{
			if (!_includeInactive && !activeInHierarchy)
				return;
			foreach (var c in components)
				if (c is T)
					_list.Add((T)(object)c);
			foreach (var child in transform.children)
				child.gameObject.collect(_list, _includeInactive);
		}

		public static GameObject Find(string _name)
		{
			foreach (var go in Engine.allObjects())
				if (go.activeInHierarchy && (go.name == _name || go.path().EndsWith("/" + _name)))
					return go;
			return null;
		}

		internal string path()
		{
			return transform.parent == null ? name : transform.parent.gameObject.path() + "/" + name;
		}

		internal GameObject cloneTree(Transform _parent, Dictionary<Object, Object> _map)
		{
			var copy = (GameObject)shallowCopy();
			copy.components = new List<Component>();
			_map[this] = copy;
			foreach (var c in components)
			{
				var cc = (Component)c.shallowCopy();
				cc.attach(copy);
				copy.components.Add(cc);
				_map[c] = cc;
			}
			var t = copy.transform;
			t.children = new List<Transform>();
			t.parentTransform = _parent;
			if (_parent == null)
				Engine.roots.Add(copy);
			else
				_parent.children.Add(t);
			foreach (var child in transform.children)
				child.gameObject.cloneTree(t, _map);
			foreach (var c in copy.components)
				if (c is MonoBehaviour)
				{
					((MonoBehaviour)c).awoken = ((MonoBehaviour)c).started = false;
					Engine.register((MonoBehaviour)c, false);
				}
			return copy;
		}
	}

	public class Component : Object
	{
		GameObject _gameObject;

		internal virtual void attach(GameObject _go)
		{
			_gameObject = _go;
		}

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type _type) { return _gameObject.GetComponent(_type); }
		public T GetComponentInChildren<T>(bool _includeInactive = false) { return _gameObject.GetComponentInChildren<T>(_includeInactive); }
		public T[] GetComponentsInChildren<T>(bool _includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(_includeInactive); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			// World position is only the sum of local positions up the chain; rotation and scale
			// are ignored, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int _index) { return children[_index]; }

		/// <summary>
		/// _worldPositionStays is ignored: localPosition is kept, so the world position moves to
		/// the new parent. Unity adjusts localPosition when it is true.
		/// </summary>
		public void SetParent(Transform _parent, bool _worldPositionStays = true)
		{
			bool was = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			else
				Engine.roots.Remove(gameObject);
			if (was && _parent != null && !_parent.gameObject.activeInHierarchy)
				Engine.deactivating(gameObject);
			parentTransform = _parent;
			if (_parent != null)
				_parent.children.Add(this);
			else
				Engine.roots.Add(gameObject);
			if (!was && gameObject.activeInHierarchy)
				Engine.activated(gameObject);
		}

		public void SetAsLastSibling()
		{
			var list = parentTransform != null ? parentTransform.children : null;
			if (list == null)
				return;
			list.Remove(this);
			list.Add(this);
		}

		public Transform Find(string _name)
		{
			Transform t = this;
			foreach (var part in _name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string _name) { return Find(_name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		/// <summary>
		/// The rect is always centred on the origin, as with a pivot of (0.5, 0.5); Unity moves it
		/// with the real pivot.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (value == _enabled)
					return;
				_enabled = value;
				var mb = this as MonoBehaviour;
				if (mb != null && gameObject.activeInHierarchy && mb.awoken)
					Engine.call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object _message) { Debug.Log(_message); }

		public Coroutine StartCoroutine(IEnumerator _routine) { return Engine.startCoroutine(this, _routine, null); }
		public Coroutine StartCoroutine(string _methodName) { return StartCoroutine(_methodName, null); }

		public Coroutine StartCoroutine(string _methodName, object _value)
		{
			var m = Engine.method(GetType(), _methodName);
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { _value });
			return Engine.startCoroutine(this, routine, _methodName);
		}

		public void StopCoroutine(string _methodName) { Engine.stopCoroutines(this, c => c.methodName == _methodName); }
		public void StopCoroutine(IEnumerator _routine) { Engine.stopCoroutines(this, c => c.root == _routine); }
		public void StopCoroutine(Coroutine _routine) { Engine.stopCoroutines(this, c => c == _routine); }
		public void StopAllCoroutines() { Engine.stopCoroutines(this, c => true); }
	}
}
