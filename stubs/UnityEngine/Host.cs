// Stand-in for the Unity 4 engine (UnityEngine): the frame loop, time, input and Application.
// Host is no Unity API: it is this stand-in's own class, the host's controls (run frames, reset the scene, feed
// keys, mouse, axes, contacts and the microphone's WAV file, make prefabs and clips, load a level,
// read what sounded and what was drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float step = 0.02f;
		public static float realTime;
		public static string microphone;
		public static readonly List<int> loadRequests = new List<int>();
		public static bool quit;
		public static readonly List<string> errors = new List<string>();
		public static Action<string> log = Console.WriteLine;

		public static readonly List<KeyValuePair<AudioSource, AudioClip>> sounded = new List<KeyValuePair<AudioSource, AudioClip>>();
		public static readonly List<Drawn> drawn = new List<Drawn>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool makingPrefab;
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void Reset()
		{
			SetLevel(0, "");
			errors.Clear();
			quit = false;
			microphone = null;
			realTime = 0;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Clear();
			Random.generator = new System.Random(1);
			sounded.Clear();
			drawn.Clear();
			Physics.Clear();
		}

		// a level loads: the scene's objects go; time and its scale, input and the scripts' statics stay, as in Unity
		public static void SetLevel(int index, string name)
		{
			foreach (GameObject g in objects.Where(o => o.transform.parent == null).ToList()) Kill(g);
			doomed.Clear();
			loadRequests.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
		}

		public static void SetKey(KeyCode key, bool down) { Input.Set(Input.keys, key, down); }
		public static void SetMouseButton(int button, bool down) { Input.Set(Input.buttons, button, down); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void SetMousePosition(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }

		// what an OnGUI pass drew: a texture's name or a text
		public class Drawn
		{
			public Rect rect;
			public string content;
			public Color color;

			public override string ToString() { return content + " " + rect + " " + color; }
		}

		// clips of the host's art: blank sound of a length; an animation of a length
		public static AudioClip AudioClip(string name, float seconds) { return new AudioClip(name, seconds); }

		public static AnimationClip AnimationClip(string name, float length, WrapMode wrapMode)
		{
			return new AnimationClip { name = name, length = length, wrapMode = wrapMode };
		}

		// a prefab: an object kept out of the scene, for Instantiate to copy
		public static GameObject Prefab(string name)
		{
			makingPrefab = true;
			try { return new GameObject(name); } finally { makingPrefab = false; }
		}

		public static IEnumerable<GameObject> Scene { get { return objects.Where(g => !g.destroyed); } }

		public static void Collide(GameObject target, GameObject other, Vector3 relativeVelocity)
		{
			Send(target, "OnCollisionEnter", new Collision(other, relativeVelocity));
		}

		public static void Trigger(GameObject target, Collider other) { Send(target, "OnTriggerEnter", other); }

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			do Frame(); while (Time.time < end - 1e-4f && Time.timeScale > 0); // paused, game time stands still
		}

		/// <summary>
		/// FixedUpdate runs exactly once per frame with that frame's deltaTime, whereas Unity runs
		/// it zero or more times per frame in steps of Time.fixedDeltaTime.
		/// </summary>
		public static void Frame()
		{
			realTime += step;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			for (int pass = 0; pass < 4; pass++)
			{
				List<MonoBehaviour> fresh = Behaviours().Where(b => !b.started).ToList();
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour b in fresh)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			Each("FixedUpdate");
			Physics.Step(Time.deltaTime);
			Each("Update");
			foreach (Animation a in Live<Animation>()) a.Advance(Time.deltaTime);
			Each("LateUpdate");
			drawn.Clear();
			GUI.color = Color.white;
			Each("OnGUI");
			EndFrame();
		}

		static void EndFrame()
		{
			List<KeyValuePair<Object, float>> due = doomed.Where(d => d.Value <= Time.time + 1e-5f).ToList();
			foreach (KeyValuePair<Object, float> d in due)
			{
				doomed.Remove(d);
				Kill(d.Key);
			}
		}

		static void Kill(Object o)
		{
			if (o is GameObject g)
			{
				foreach (GameObject part in g.Tree().ToList())
				{
					part.destroyed = true;
					foreach (Component c in part.components) c.destroyed = true;
					objects.Remove(part);
				}
				g.transform.SetParentLocal(null);
			}
			else if (o is Transform t) Kill(t.gameObject);
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (o != null) o.destroyed = true;
		}

		internal static void DestroyLater(Object o, float delay)
		{
			if (!ReferenceEquals(o, null)) doomed.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>().ToList()).Where(c => !c.destroyed);
		}

		static IEnumerable<MonoBehaviour> Behaviours() { return Live<MonoBehaviour>().Where(b => b.enabled).ToList(); }

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, message, null);
		}

		internal static void Awake(MonoBehaviour b) { Call(b, "Awake", null); }

		internal static void Send(GameObject target, string message, object argument)
		{
			if (!target.activeInHierarchy) return;
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
				if (b.enabled && !b.destroyed) Call(b, message, argument);
		}

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		static void Call(MonoBehaviour b, string message, object argument)
		{
			MethodInfo m = Method(b.GetType(), message);
			if (m == null) return;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument }); }
			catch (TargetInvocationException e)
			{
				string text = e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + message + ")";
				errors.Add(text);
				log(text);
			}
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
		}

		// Instantiate: copies an object with its children and components' fields, references inside it made to point at the copy
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (GameObject part in copy.Tree())
				foreach (MonoBehaviour b in part.components.OfType<MonoBehaviour>().ToList()) Awake(b);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
				map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, map).transform.SetParentLocal(copy.transform);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Namespace == "UnityEngine";
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), false);
					if (f.IsInitOnly || !(engine || serialized)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			to.AfterCopy();
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is System.Array a && a.GetType().GetElementType().IsSubclassOf(typeof(Object)))
			{
				System.Array copy = (System.Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public static class Time
	{
		public static float time, deltaTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Input
	{
		internal static readonly HashSet<object> keys = new HashSet<object>(), buttons = new HashSet<object>();
		static readonly HashSet<object> keysBefore = new HashSet<object>(), buttonsBefore = new HashSet<object>();
		static readonly HashSet<object> keysDown = new HashSet<object>(), buttonsDown = new HashSet<object>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; internal set; }

		internal static void Set(HashSet<object> set, object item, bool down)
		{
			if (down) set.Add(item); else set.Remove(item);
		}

		internal static void Clear()
		{
			foreach (HashSet<object> s in new[] { keys, buttons, keysBefore, buttonsBefore, keysDown, buttonsDown }) s.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}

		internal static void BeginFrame()
		{
			keysDown.Clear();
			keysDown.UnionWith(keys.Except(keysBefore));
			buttonsDown.Clear();
			buttonsDown.UnionWith(buttons.Except(buttonsBefore));
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
			buttonsBefore.Clear();
			buttonsBefore.UnionWith(buttons);
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		public static float GetAxis(string axis) { return axes.TryGetValue(axis, out float v) ? v : 0; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>
		/// Only records the request for the host; unlike in Unity, no level loads.
		/// </summary>
		public static void LoadLevel(int index) { Host.loadRequests.Add(index); }
		public static void Quit() { Host.quit = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 screen, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.log(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Draws nothing; Unity draws this line in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing, unlike Unity's gizmo ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}
}
