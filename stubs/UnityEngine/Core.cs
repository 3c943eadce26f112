// Stand-in for Unity's core value types and static services (Time, Application, Screen, Debug, Mathf, Random,
// vectors, Color, Rect, inspector attributes). Settings: TH_LANGUAGE (a SystemLanguage name). Not Unity's code.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string _header) { } }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai,
		Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get { return Engine.time; } }
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				// Unity reports the operating system's language; here a name that does not parse
				// as a SystemLanguage gives English.
				return Enum.TryParse(Environment.GetEnvironmentVariable("TH_LANGUAGE") ?? "English", out l) ? l : SystemLanguage.English;
			}
		}

		/// <summary>
		/// Nothing is opened; the address is only printed to the console, where Unity would open it
		/// in the browser.
		/// </summary>
		public static void OpenURL(string _url) { Console.WriteLine("[open url] " + _url); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("[vibrate]"); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values stand in for the real display size and density that Unity reports for the
		/// device.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
		public static float dpi { get { return 326f; } }
	}

	public static class Debug
	{
		public static void Log(object _message) { Console.WriteLine(_message); }
		public static void LogWarning(object _message) { Console.WriteLine("[warning] " + _message); }
		public static void LogError(object _message) { Console.Error.WriteLine("[error] " + _message); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Min(float _a, float _b) { return _a < _b ? _a : _b; }
		public static int Min(int _a, int _b) { return _a < _b ? _a : _b; }
		public static float Max(float _a, float _b) { return _a > _b ? _a : _b; }
		public static int Max(int _a, int _b) { return _a > _b ? _a : _b; }
		public static float Clamp(float _v, float _min, float _max) { return _v < _min ? _min : _v > _max ? _max : _v; }
		public static int Clamp(int _v, int _min, int _max) { return _v < _min ? _min : _v > _max ? _max : _v; }
		public static float Clamp01(float _v) { return Clamp(_v, 0f, 1f); }
		public static float Round(float _v) { return (float)Math.Round(_v, MidpointRounding.ToEven); }
		public static int RoundToInt(float _v) { return (int)Math.Round(_v, MidpointRounding.ToEven); }
		public static int FloorToInt(float _v) { return (int)Math.Floor(_v); }
		public static int CeilToInt(float _v) { return (int)Math.Ceiling(_v); }
		public static float Floor(float _v) { return (float)Math.Floor(_v); }
		public static float Ceil(float _v) { return (float)Math.Ceiling(_v); }
		public static float Abs(float _v) { return Math.Abs(_v); }
		public static int Abs(int _v) { return Math.Abs(_v); }
		public static float Pow(float _f, float _p) { return (float)Math.Pow(_f, _p); }
		public static float Sqrt(float _f) { return (float)Math.Sqrt(_f); }
		public static float Sin(float _f) { return (float)Math.Sin(_f); }
		public static float Cos(float _f) { return (float)Math.Cos(_f); }
		public static float Log(float _f) { return (float)Math.Log(_f); }
		public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		/// <summary>Seeds the generator (tests).</summary>
		public static void InitState(int _seed) { random = new System.Random(_seed); }
		public static int Range(int _min, int _max) { return _max <= _min ? _min : random.Next(_min, _max); }
		/// <summary>
		/// NextDouble is below 1, so _max itself is never returned, whereas Unity's float Range can
		/// return _max.
		/// </summary>
		public static float Range(float _min, float _max) { return _min + (float)random.NextDouble() * (_max - _min); }
		/// <summary>
		/// Also below 1 here; Unity's value can be exactly 1.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float _x, float _y) { x = _x; y = _y; }
		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
		public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
		public static Vector2 operator *(Vector2 _a, float _f) { return new Vector2(_a.x * _f, _a.y * _f); }
		public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }
		public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float _x, float _y, float _z = 0f) { x = _x; y = _y; z = _z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator *(Vector3 _a, float _f) { return new Vector3(_a.x * _f, _a.y * _f, _a.z * _f); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1f }; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float _r, float _g, float _b, float _a = 1f) { r = _r; g = _g; b = _b; a = _a; }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f); } }
		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
	}
}
