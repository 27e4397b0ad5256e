// Stands in for the rest of the engine the game touches: assets, animation, particles, physics, audio, Android bridge, and imported-only namespaces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Cloner.New(type);
			var m = Messages.For(type);
			Messages.Call(m.Awake, so);
			Messages.Call(m.OnEnable, so);
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes { get { return m_Bytes; } }
		// UTF-8, without a byte-order mark.
		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public float floatParameter { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
		[SerializeField] internal AnimatorState[] states = new AnimatorState[0];
	}

	// A controller state, entered from any state when its integer parameter is set to its value,
	// and left for its exit state (next) once it has played, a frame later.
	[Serializable]
	internal sealed class AnimatorState
	{
		public string name;
		public string parameter;
		public int value;
		public string next;
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;
		public bool IsName(string name) { return m_Name != null && (m_Name == name || m_Name.EndsWith("." + name)); }
		public float normalizedTime { get { return m_NormalizedTime; } }
	}

	// Holds parameters and the last state played or entered by an integer parameter; states finish at once (normalizedTime 1), their clips' events fire in time.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		string m_State;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		int m_Plays;
		bool m_On;
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName;
			m_PlayedFrame = Time.frameCount;
			int play = ++m_Plays;
			// The state's clip (named like the state) calls its events' functions on this object's scripts as it plays.
			var owner = GetComponent<MonoBehaviour>();
			foreach (var clip in runtimeAnimatorController?.animationClips ?? new AnimationClip[0])
				if (clip != null && clip.name == stateName && clip.events.Length > 0 && owner != null && owner.isActiveAndEnabled)
					owner.StartCoroutine(PlayEvents(clip, Mathf.Max(0f, normalizedTime) * clip.length, play));
		}
		System.Collections.IEnumerator PlayEvents(AnimationClip clip, float t, int play)
		{
			foreach (var e in clip.events)
			{
				if (e.time < t) continue;
				yield return new WaitForSeconds(e.time - t);
				t = e.time;
				if (m_Plays != play || !isActiveAndEnabled) yield break;
				gameObject.SendMessage(e.functionName, e.floatParameter, SendMessageOptions.DontRequireReceiver);
			}
		}
		// Enabled with its object, the animator enters its default state: the controller's first clip.
		internal void Refresh()
		{
			bool on = enabled && gameObject.activeInHierarchy;
			var clips = runtimeAnimatorController?.animationClips;
			if (on && !m_On && clips != null && clips.Length > 0 && clips[0] != null) Play(clips[0].name);
			else if (!on) m_Plays++;
			m_On = on;
		}
		public void SetBool(string name, bool value) { m_Params[name] = value; }
		public void SetInteger(string name, int value)
		{
			m_Params[name] = value;
			foreach (var s in runtimeAnimatorController?.states ?? new AnimatorState[0])
				if (s != null && s.parameter == name && s.value == value && s.name != m_State) { Play(s.name); break; }
		}
		public void Rebind() { m_Params.Clear(); m_State = null; }
		int m_PlayedFrame;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var exit = (runtimeAnimatorController?.states ?? new AnimatorState[0]).FirstOrDefault(s => s != null && s.name == m_State && s.next != null);
			if (exit != null && Time.frameCount > m_PlayedFrame) m_State = exit.next;
			return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = 1f };
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// Evaluated piecewise-linearly between keys.
	[Serializable]
	public class AnimationCurve
	{
		readonly List<Keyframe> m_Keys = new List<Keyframe>();
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { m_Keys.AddRange(keys); Sort(); }
		public Keyframe[] keys { get { return m_Keys.ToArray(); } set { m_Keys.Clear(); m_Keys.AddRange(value); Sort(); } }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key) { m_Keys.Add(key); Sort(); return m_Keys.IndexOf(key); }
		void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
		public float Evaluate(float time)
		{
			if (m_Keys.Count == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Count; i++)
			{
				Keyframe a = m_Keys[i - 1], b = m_Keys[i];
				if (time <= b.time) return b.time == a.time ? b.value : Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
			}
			return m_Keys[m_Keys.Count - 1].value;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}
		public struct MainModule
		{
			readonly ParticleSystem m_System;
			internal MainModule(ParticleSystem system) { m_System = system; }
			public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
		}
		[SerializeField] internal MinMaxCurve m_StartSize = 1f;
		public MainModule main { get { return new MainModule(this); } }
		public void Play() { }
		public void Stop() { }
	}

	// Nothing is ever heard: a source is never playing.
	public sealed class AudioSource : Behaviour
	{
		public bool isPlaying { get { return false; } }
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { }
	}

	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
	}

	// No physics is simulated: rays hit nothing.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		int m_Mask;
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
	}

	// The Java side is absent: classes and fields answer their type's default value.
	public static class AndroidJNI
	{
		public static IntPtr FindClass(string name) { return IntPtr.Zero; }
		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID) { return 0; }
	}

	// Of the Java side only the locale plug-in answers: the device country is the region of the machine's locale setting (LANG), none for the C locale.
	public class AndroidJavaObject
	{
		readonly string m_Class;
		public AndroidJavaObject(string className, params object[] args) { m_Class = className ?? ""; }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (typeof(T) != typeof(string) || !m_Class.EndsWith(".UnityLocale") || (methodName != "getSimCountryIso" && methodName != "getCountry")) return default(T);
			var c = System.Globalization.CultureInfo.CurrentUICulture;
			return (T)(object)(c.IsNeutralCulture || c.Name.Length == 0 ? "" : new System.Globalization.RegionInfo(c.Name).TwoLetterISORegionName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
		readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();
		// Any name gives a blank sprite of that name (the atlas art is not here).
		public Sprite GetSprite(string name)
		{
			if (!m_Sprites.TryGetValue(name, out var s))
			{
				s = Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
				s.name = name;
				m_Sprites[name] = s;
			}
			return s;
		}
	}
}

// Namespaces the game imports without using a type from them.
namespace UnityEngine.Serialization { internal static class Imported { } }
namespace UnityEngine.Assertions { internal static class Imported { } }
