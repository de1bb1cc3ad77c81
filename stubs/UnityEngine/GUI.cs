// Stand-in for the Unity 4 engine (UnityEngine): immediate-mode GUI, textures and Resources, renderers and the
// camera. Nothing is rendered: each OnGUI pass records what it drew so the host can read the screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;

		static void Record(Rect rect, string content) { Host.drawn.Add(new Host.Drawn { rect = rect, content = content, color = color }); }

		public static void DrawTexture(Rect position, Texture image)
		{
			if (!image) throw new ArgumentNullException("image");
			Record(position, image.name);
		}

		public static void Label(Rect position, string text) { Record(position, text); }
		public static void Box(Rect position, string text) { Record(position, text); }

		// true on the pass where the left button goes down over it
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record(position, text);
			return Input.GetMouseButtonDown(0) && position.Contains(Event.current.mousePosition);
		}

		public static bool Button(Rect position, string text) { return Button(position, text, GUIStyle.none); }
	}

	public class GUIStyle
	{
		public static readonly GUIStyle none = new GUIStyle();
		public string name = "";
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out GUIStyle s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public class Event
	{
		// GUI space: y runs down from the top of the screen
		public static Event current { get { return new Event { mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) }; } }
		public Vector2 mousePosition;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public static class Resources
	{
		// reads Resources/<path>.png beside the program; null when absent
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file)) return null;
			byte[] png = File.ReadAllBytes(file);
			return new Texture2D { name = Path.GetFileName(path), width = BigEndian(png, 16), height = BigEndian(png, 20) };
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		Material materialValue;
		public bool enabled { get; set; } = true;
		public Material material { get { return materialValue ?? (materialValue = new Material()); } set { materialValue = value; } }

		internal override void AfterCopy()
		{
			if (materialValue != null) materialValue = new Material { name = materialValue.name, color = materialValue.color };
		}
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float[] layerCullDistances = new float[32];
	}
}
