// The start of the game: plays the Unity player's part. Builds the scene, runs frames on a 1/30 s game clock
// and reads one command a line from standard input (see README). At the end of input it quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public const float frameTime = 1f / 30f;

	public static int Main(string[] _args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Scene.build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
				break;
			Console.WriteLine(execute(line));
		}
		Engine.sendMessage("OnApplicationQuit");
		return 0;
	}

	/// <summary>Carries out one command and returns what it has to say.</summary>
	public static string execute(string _line)
	{
		var words = _line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return "";
		try
		{
			switch (words[0])
			{
				case "key":
					Input.press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					Engine.step(frameTime);
					Engine.step(frameTime);
					return "";
				case "wait":
					Engine.run(float.Parse(words[1], CultureInfo.InvariantCulture), frameTime);
					return "";
				case "show":
					return Scene.show();
				case "focus":
					Engine.sendMessage("OnApplicationFocus", words[1] == "on");
					return "";
				case "call":
					return call(words[1], words[2], words.Skip(3).ToArray());
				default:
					return "unknown command: " + words[0] + " (key, call, wait, show, focus on|off, quit)";
			}
		}
		catch (Exception e)
		{
			return "error: " + (e is TargetInvocationException ? e.InnerException : e).Message;
		}
	}

	/// <summary>What a UI button does: calls the public method on the scene's instance of the class.</summary>
	static string call(string _class, string _method, string[] _args)
	{
		var type = typeof(GameManager).Assembly.GetType(_class);
		if (type == null)
			return "no class " + _class;
		var target = Scene.find(type);
		if (target == null)
			return "no " + _class + " in the scene";
		var m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).OrderBy(x => x.GetParameters().Length).FirstOrDefault(x => x.Name == _method && x.GetParameters().Length >= _args.Length && x.GetParameters().Skip(_args.Length).All(p => p.IsOptional));
		if (m == null)
			return "no public method " + _class + "." + _method + " with " + _args.Length + " argument(s)";
		var values = m.GetParameters().Select((p, i) => i < _args.Length ? convert(_args[i], p.ParameterType) : p.DefaultValue).ToArray();
		object r = m.Invoke(target, values);
		if (r is System.Collections.IEnumerator)
			((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)r);
		Engine.step(frameTime);
		return r == null || r is System.Collections.IEnumerator ? "" : r.ToString();
	}

	static object convert(string _value, Type _type)
	{
		if (_type.IsEnum)
			return Enum.Parse(_type, _value, true);
		return Convert.ChangeType(_value, _type, CultureInfo.InvariantCulture);
	}
}
