// Stand-in for the Unity engine's renderers, materials, animation, audio, GUI text fields, profiler and script attributes:
// not Unity's code. Nothing is drawn or heard; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;

		internal Material copy()
		{
			Material m = new Material();
			m.name = name;
			m.color = color;
			m.mainTexture = mainTexture;
			return m;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];

		/// The renderer's own material instances, so what is set through them stays.
		public Material[] materials
		{
			get { return mats; }
			set { mats = value; }
		}

		public Material material
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				if (mats.Length == 0)
				{
					mats = new Material[1];
				}
				mats[0] = value;
			}
		}

		internal void cloneMaterials()
		{
			mats = Array.ConvertAll(mats, m => null == m ? null : m.copy());
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum PlayMode
	{
		StopSameLayer
	}

	public class Animation : Behaviour
	{
		/// The clip playing, or null.
		internal string playing;

		public void Stop()
		{
			playing = null;
		}

		public bool Play(string animation, PlayMode mode)
		{
			playing = animation;
			return true;
		}
	}

	public enum AudioRolloffMode
	{
		Linear
	}

	public class AudioClip : Object
	{
		/// Seconds a play lasts.
		public float length = 1;
	}

	public class AudioListener : Behaviour
	{
	}

	/// Plays nothing aloud: a played clip counts as playing for its length, or until stopped when it loops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		bool playing;
		float startedAt;

		public bool isPlaying
		{
			get { return playing && (loop || null == clip || Time.time - startedAt < clip.length); }
		}

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}
	}

	public static class GUI
	{
		/// What was drawn this frame, for the host to show.
		internal static List<string> drawn = new List<string>();

		public static string TextField(Rect position, string text)
		{
			drawn.Add(text);
			return text;
		}
	}

	public static class Profiler
	{
		public static bool enabled;

		/// The managed heap in use.
		public static uint usedHeapSize
		{
			get { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); }
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
