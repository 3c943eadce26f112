using UnityEngine;

public class DebugManager : MonoBehaviour
{
	public static DebugManager instance;

	static readonly string[] levelMarks = { "", "[!] ", "[!!] " };

	void Awake()
	{
		instance = this;
	}

	// Callers may be in the middle of building a string with Str, so this does not touch Str's shared builder.
	public static void add(object _message, int _level = 0)
	{
		string _text = _message == null ? "null" : _message.ToString();
		Debug.Log(string.Concat(levelMarks[Mathf.Clamp(_level, 0, levelMarks.Length - 1)], _text));
	}
}
