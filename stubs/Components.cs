// Stand-in for the Unity engine: the built-in components the game uses (drawing, sound, animation, camera).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; name = source.name; }
	}

	/// <summary>Draws nothing; it holds its own material, as Renderer.material gives in Unity.</summary>
	public class Renderer : Component
	{
		public Material material = new Material();
		internal override void Cloned() { material = new Material(material); }
	}

	/// <summary>A fixed perspective: 60 degrees high on a Screen.width by Screen.height screen.</summary>
	public class Camera : Behaviour
	{
		static readonly float tan = (float)Math.Tan(Math.PI / 6);

		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		public Ray ScreenPointToRay(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * tan * aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * d);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			if (l.z <= 0) return new Vector3(-1, -1, l.z);
			return new Vector3((l.x / l.z / (tan * aspect) + 1) / 2 * Screen.width, (l.y / l.z / tan + 1) / 2 * Screen.height, l.z);
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays nothing aloud; it keeps whether it is playing: Play until Stop, a one-shot
	/// for its clip's length.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		bool playing;
		double until;
		public bool isPlaying => playing || Engine.time < until;
		public void Play() { playing = true; }
		public void Stop() { playing = false; until = 0; }
		public void PlayOneShot(AudioClip clip) { until = Math.Max(until, Engine.time + (clip == null ? 0 : clip.length)); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		internal override void Cloned() { base.Cloned(); bools = new Dictionary<string, bool>(bools); }
	}

	/// <summary>A clip of the given length; at its end the clip's event is sent to the object by
	/// name, as Unity sends animation events.</summary>
	public class Animation : Behaviour
	{
		public float length = 1;
		public string endEvent;
		public bool playAutomatically;

		void Start()
		{
			if (playAutomatically) Play();
		}

		public void Play()
		{
			if (!string.IsNullOrEmpty(endEvent)) Engine.Later(this, length, () => gameObject.SendMessage(endEvent));
		}
	}

	/// <summary>Draws no particles; it keeps whether it was played and whether it emits.</summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Light : Behaviour { }

	public class GUIStyle { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
