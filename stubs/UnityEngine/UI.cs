// Stand-in for Unity's UI, animation, audio and rendering components: they hold their values and remember what
// was last played; audio prints the clip it plays. Nothing is drawn. Not Unity's code.
using System;

namespace UnityEngine
{
	public class Font : Object { }

	public class Texture : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public void SetTextureOffset(string _name, Vector2 _offset) { mainTextureOffset = _offset; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		/// <summary>The state or trigger last asked for.</summary>
		public string lastPlayed { get; private set; }
		/// <summary>
		/// Layer and time are ignored and no state runs; only the name is kept.
		/// </summary>
		public void Play(string _stateName, int _layer = -1, float _normalizedTime = 0f) { lastPlayed = _stateName; }
		public void SetTrigger(string _name) { lastPlayed = _name; }
		public void StopPlayback() { }
	}

	public class Animation : Behaviour
	{
		public string lastPlayed { get; private set; }
		public bool Play(string _animation) { lastPlayed = _animation; return true; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying stays true until Stop, where Unity clears it when the clip ends.
			isPlaying = true;
			Console.WriteLine("[sound] " + (clip == null ? "(none)" : clip.name) + (loop ? " (loop)" : ""));
		}

		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public int resizeTextMinSize = 10;
		public int resizeTextMaxSize = 40;
		public float lineSpacing = 1f;
	}

	public class Image : Graphic
	{
		public float fillAmount = 1f;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Animator animator { get { return GetComponent<Animator>(); } }
	}

	public class Button : Selectable { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public int pixelDragThreshold = 5;
	}
}
