using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts from a reset scene, and no script may throw in it
public abstract class SceneTest : IDisposable
{
	protected SceneTest() { Scene.Reset(); }

	public void Dispose() { Assert.Empty(Host.errors); }
}

// builds in code what a scene would hold, and reads what the scripts did
static class Scene
{
	static Dictionary<FieldInfo, object> statics;

	// a fresh play session: an empty scene, the scripts' statics as they were at load
	public static void Reset()
	{
		if (statics == null)
			statics = typeof(MicHandle).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		else
			foreach (KeyValuePair<FieldInfo, object> p in statics) p.Key.SetValue(null, p.Value);
		Host.Reset();
		Host.log = _ => { };
	}

	public static GameObject Make(string name, Vector3 position, string tag = "Untagged", GameObject parent = null)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.position = position;
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localRotation = Quaternion.identity;
		return g;
	}

	// an object with a sphere collider and a body
	public static Rigidbody Body(string name, Vector3 position, string tag = "Untagged", string layer = "Default", float radius = 0.5f)
	{
		GameObject g = Make(name, position, tag);
		g.layer = LayerMask.NameToLayer(layer);
		g.AddComponent<Collider>().radius = radius;
		return g.AddComponent<Rigidbody>();
	}

	// the player: a body tagged Player with its camera inside it, looking along +z; gives the camera
	public static GameObject Player(Vector3 at)
	{
		Rigidbody body = Body("player", at, "Player", radius: 1);
		body.isKinematic = true;
		GameObject cam = Make("Main Camera", at + new Vector3(0, 0.6f, 0), "MainCamera", body.gameObject);
		cam.With<Camera>();
		return cam;
	}

	// the camera's mouse look, its two joints beneath the player
	public static MouseLookScript Look(GameObject cam)
	{
		MouseLookScript look = cam.With<MouseLookScript>();
		look.joint1 = Make("joint1", cam.transform.position, parent: cam.transform.parent.gameObject).transform;
		look.joint2 = Make("joint2", cam.transform.position, parent: look.joint1.gameObject).transform;
		return look;
	}

	public static T With<T>(this GameObject g) where T : Component { return g.AddComponent<T>(); }

	public static AudioClip Clip(string name) { return Host.AudioClip(name, 0.5f); }
	public static AudioClip[] Clips(string name) { return new[] { Clip(name) }; }

	public static AnimationClip Anim(string name, float length, WrapMode wrap = WrapMode.Default, string eventName = null, float eventTime = 0)
	{
		AnimationClip clip = Host.AnimationClip(name, length, wrap);
		if (eventName != null) clip.AddEvent(new AnimationEvent { functionName = eventName, time = eventTime });
		return clip;
	}

	public static bool Drew(string content) { return Host.drawn.Any(d => d.content == content); }
	public static Host.Drawn Drawing(string content) { return Host.drawn.Last(d => d.content == content); }
	public static bool Sounded(AudioClip clip) { return Host.sounded.Any(s => s.Value == clip); }

	// the mouse at a point of the GUI (y down), pressed for a frame and let go
	public static void Click(float x, float y)
	{
		Host.SetMousePosition(x, Screen.height - y);
		Host.SetMouseButton(0, true);
		Host.Frame();
		Host.SetMouseButton(0, false);
		Host.Frame();
	}

	// a mono 16-bit WAV of a tone at 44.1 kHz
	public static string Tone(float hz, float amplitude, float seconds = 1)
	{
		string path = Path.Combine(Path.GetTempPath(), "tone" + hz + "_" + amplitude + ".wav");
		int n = (int)(44100 * seconds);
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			w.Write("RIFF".ToCharArray()); w.Write(36 + n * 2); w.Write("WAVEfmt ".ToCharArray());
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(n * 2);
			for (int i = 0; i < n; i++) w.Write((short)(amplitude * 32767 * Math.Sin(2 * Math.PI * hz * i / 44100)));
		}
		return path;
	}
}
