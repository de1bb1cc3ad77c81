// The host's part: opens the main menu as its scene would hold it, clicks Start, builds the level that the menu
// asks for, and plays a voice file as the microphone while holding the button of the power asked for.
// usage: dotnet run --project example -- voice.wav [pull|screech]
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		// WavSeconds gives -1 for a missing, unreadable or non-16-bit-PCM file, and having no
		// first argument gives -1 too, so both cases end with exit code 1.
		float seconds = args.Length > 0 ? WavSeconds(args[0]) : -1;
		if (seconds < 0)
		{
			Console.WriteLine("needs a readable 16-bit PCM WAV file as the voice: " + (args.Length > 0 ? args[0] : "none given"));
			return 1;
		}
		// Any second argument other than pull or screech holds no mouse button below, though it is
		// still printed as the power.
		string power = args.Length > 1 ? args[1] : "push";

		// Reset clears the microphone and sets the level to 0, so the WAV path and the level must
		// be set after it; the empty log keeps Debug.Log output and script errors off the console.
		Host.Reset();
		Host.log = _ => { };
		Host.microphone = args[0];
		Host.SetLevel(0, "Menu");
		new GameObject("Main Menu").AddComponent<MainScreen>().guiSkin = new GUISkin();
		Microphone();
		// The first frame only runs Start for the new behaviours; the button goes down before the
		// second frame, which is the frame whose input sees it as newly pressed.
		Host.Frame();
		// Input's y runs up from the bottom while GUI's y runs down: on the 720-pixel screen this
		// puts the mouse at (100, 455), which GUI reads as (100, 265).
		Host.SetMousePosition(100, Screen.height - 265); // the Start button
		Host.SetMouseButton(0, true);
		Host.Frame();
		Host.SetMouseButton(0, false);
		// First throws when the menu asked for no level, so a click that missed Start ends the run
		// with an exception.
		int level = Host.loadRequests.First();
		Console.WriteLine("menu: Start asks for level " + level);

		// A second reset removes the menu's objects and its load request before the asked-for
		// level is built.
		Host.Reset();
		Host.log = _ => { };
		Host.microphone = args[0];
		Host.SetLevel(level, "Dream");
		Level();
		// The button is set before the first frame, so that frame reads it as pressed down, and it
		// stays held through every second that follows.
		if (power == "pull") Host.SetMouseButton(0, true);
		if (power == "screech") Host.SetMouseButton(1, true);
		Rigidbody barrel = GameObject.Find("barrel").rigidbody;
		// Prints one line per second of voice, rounded up: a 2.3 s file gives three runs of 1 s,
		// each of 50 frames at the 0.02 s step.
		for (int second = 1; second <= Math.Ceiling(seconds); second++)
		{
			Host.Run(1);
			bool heard = MicHandle.dbValue > RealMicAnalysis.minVol;
			Console.WriteLine(string.Format("{0}s: level {1:F1} dB, pitch {2:F0} Hz, power {3}; barrel {4}; {5}",
				second, MicHandle.dbValue, MicHandle.pitchValue, heard ? power : "none (too quiet)",
				forcePull.grabbedObj == barrel ? "held" : barrel.velocity.magnitude.ToString("F1") + " m/s",
				string.Join(", ", new[] { "laddy 1", "laddy 2", "meathead" }.Select(Enemy))));
		}
		return 0;
	}

	/// <summary>
	/// MicHandle looks up MicMagic on its own object in Start, so both must go on the same object
	/// as the AudioSource.
	/// </summary>
	static void Microphone()
	{
		GameObject mic = new GameObject("Microphone");
		mic.AddComponent<AudioSource>();
		mic.AddComponent<MicMagic>();
		mic.AddComponent<MicHandle>();
	}

	/// <summary>
	/// Parents after placing, then zeroes the local rotation so the object turns with its parent; a
	/// radius of 0 adds no collider.
	/// </summary>
	static GameObject Make(string name, Vector3 at, string tag, GameObject parent, float radius = 0)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.position = at;
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localRotation = Quaternion.identity;
		if (radius > 0) g.AddComponent<Collider>().radius = radius;
		return g;
	}

	/// <summary>
	/// Built through Host.Prefab, so it is kept out of the scene for Instantiate to copy, with its
	/// tag, collider, body and renderer already on it.
	/// </summary>
	static GameObject Prefab(string name, string tag)
	{
		GameObject p = Host.Prefab(name);
		p.tag = tag;
		p.AddComponent<Collider>();
		p.AddComponent<Rigidbody>();
		p.AddComponent<Renderer>();
		return p;
	}

	/// <summary>
	/// Each sound list holds one blank clip of 0.5 s.
	/// </summary>
	static AudioClip[] Sounds(string name) { return new[] { Host.AudioClip(name, 0.5f) }; }

	// what the level's scene holds: the player rig, the microphone, ground, a barrel and the enemies ahead
	static void Level()
	{
		Microphone();
		GameObject player = Make("player", new Vector3(0, 1, 0), "Player", null, 1);
		player.AddComponent<Rigidbody>().isKinematic = true;
		player.AddComponent<Animation>();
		player.AddComponent<PlayerMovementScript>();
		player.AddComponent<PlayerHealth>();
		player.AddComponent<PlayerAnimScript>();
		GameObject cam = Make("Main Camera", new Vector3(0, 1.6f, 0), "MainCamera", player);
		cam.AddComponent<Camera>();
		MouseLookScript look = cam.AddComponent<MouseLookScript>();
		look.joint1 = Make("joint1", cam.transform.position, "Untagged", player).transform;
		look.joint2 = Make("joint2", cam.transform.position, "Untagged", look.joint1.gameObject).transform;
		cam.AddComponent<AudioSource>();
		cam.AddComponent<AudioSource>();
		cam.AddComponent<force>().spherePrefab = Prefab("sphere", "Sphere");
		RealMicAnalysis voice = cam.AddComponent<RealMicAnalysis>();
		voice.pushSound = Host.AudioClip("push", 1);
		voice.screechSound = Host.AudioClip("screech", 1);
		voice.ballPopSound = Host.AudioClip("pop", 1);
		cam.AddComponent<forcePull>().lightPrefab = Host.Prefab("blue light");
		GameObject screechSphere = Host.Prefab("screech sphere");
		screechSphere.AddComponent<Collider>();
		screechSphere.AddComponent<ScreechSphere>().lightPrefab = Host.Prefab("marker");
		Screech screech = cam.AddComponent<Screech>();
		screech.spherePrefab = screechSphere;
		screech.scaleSpeed = 4;
		screech.maxSize = 6;

		// A radius of 1000 centred 1000 below puts the ground's top at y 0, where the player's
		// radius-1 collider at y 1 meets it.
		GameObject ground = Make("ground", new Vector3(0, -1000, 0), "Ground", null, 1000);
		ground.layer = LayerMask.NameToLayer("Ground");
		// Six units ahead of the camera at its eye height of 1.6, on the medium layer, with a mass
		// of 2.
		GameObject barrel = Make("barrel", new Vector3(0, 1.6f, 6), "medium", null, 0.5f);
		barrel.layer = LayerMask.NameToLayer("medium");
		barrel.AddComponent<Rigidbody>().mass = 2;

		// Two lads stand 12 ahead, at x -2 and x 2.
		foreach (float x in new[] { -2f, 2f })
		{
			GameObject g = Enemy(x < 0 ? "laddy 1" : "laddy 2", new Vector3(x, 1, 12), "Laddy");
			LadAIS lad = g.AddComponent<LadAIS>();
			lad.throwSpeed = 500; // 10 m/s for a 1 kg throw
			lad.taunts = lad.scared = lad.hitSoundLight = lad.hitSoundHeavy = Sounds("lad");
			// The offset is in world space, and the enemies face -z, so the hand sits 1 unit
			// toward the player and 1.5 up.
			lad.bulletSpawn = Make("hand", g.transform.position + new Vector3(0, 1.5f, -1), "Untagged", g);
			lad.bullet = new[] { Prefab("ball", "Rugby"), Prefab("book", "light") };
			foreach (GameObject thrown in lad.bullet) thrown.layer = LayerMask.NameToLayer("medium");
			lad.shieldObj = Make("shield", g.transform.position, "Untagged", g);
			// Under the name Lad1_throw1, the 0.6 s clip sends ThrowBullet to the lad at 0.3 s;
			// with the Default wrap mode the state ends after one play.
			AnimationClip throwClip = Host.AnimationClip("throw", 0.6f, WrapMode.Default);
			throwClip.AddEvent(new AnimationEvent { functionName = "ThrowBullet", time = 0.3f });
			g.animation.AddClip(throwClip, "Lad1_throw1");
		}
		Meathead meathead = Enemy("meathead", new Vector3(0, 1, 20), "Rugby").AddComponent<Meathead>();
		meathead.roar = meathead.die = meathead.taunts = meathead.hit = Sounds("meathead");
	}

	static GameObject Enemy(string name, Vector3 at, string tag)
	{
		GameObject g = Make(name, at, tag, null, 1);
		g.layer = LayerMask.NameToLayer(tag == "Laddy" ? "Laddy" : "Default");
		// Turned 180° so that each enemy faces back toward the player at z 0.
		g.transform.rotation = Quaternion.Euler(0, 180, 0);
		g.AddComponent<Rigidbody>().isKinematic = true;
		g.AddComponent<Animation>();
		g.AddComponent<AudioSource>();
		return g;
	}

	/// <summary>
	/// Describes one enemy as its name, health and state, for example "laddy 1 &lt;health&gt;
	/// (idle)". It gives "still" when none of the listed states plays, and "&lt;name&gt; gone" once
	/// Find no longer finds the object.
	/// </summary>
	static string Enemy(string name)
	{
		GameObject g = GameObject.Find(name);
		if (g == null) return name + " gone";
		LadAIS lad = g.GetComponent<LadAIS>();
		// Any enemy without LadAIS is taken to carry Meathead.
		int health = lad != null ? lad.health : g.GetComponent<Meathead>().health;
		// The first playing name in this order wins, so a lad both pushed and idle is reported as
		// pushed.
		string state = new[] { "pushed", "toStun", "Lad1_throw1", "taunt1", "scared", "charge", "tired", "run", "idle" }.FirstOrDefault(g.animation.IsPlaying);
		return string.Format("{0} {1} ({2})", name, health, state ?? "still");
	}

	// the length of the voice file in seconds, read as the microphone reads it; -1 when it is missing or unreadable
	static float WavSeconds(string path)
	{
		// With a file named, Start reads the whole file, resampled to 44100 Hz, and ignores the 1
		// s length; a missing file or a bad header throws and gives -1.
		Host.microphone = path;
		try { return UnityEngine.Microphone.Start(null, false, 1, 44100).length; }
		catch (Exception) { return -1; }
	}
}
