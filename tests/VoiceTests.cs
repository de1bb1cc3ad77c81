/*
 * Drives the voice scripts with WAV tones fed in as the microphone, or with MicHandle.dbValue set
 * by hand, and checks the sounds of props, cutscenes and school music. Time moves by Host.Frame or
 * Host.Run, input, collisions and triggers go through Host, and results come from Host.drawn,
 * Host.sounded, audio sources and static flags.
 */
using UnityEngine;
using Xunit;

// the voice, and the sounds of the cutscenes and props
public class VoiceTests : SceneTest
{
	static MicMagic Listen(string wav)
	{
		Host.microphone = wav;
		GameObject mic = Scene.Make("mic", Vector3.zero);
		mic.With<AudioSource>();
		MicMagic magic = mic.With<MicMagic>();
		mic.With<MicHandle>();
		return magic;
	}

	[Fact]
	public void MicHandlePublishesTheLevelAndPitchOfTheMicrophone()
	{
		// Reading -160 before listening relies on Scene.Reset restoring the statics to their
		// load-time values.
		Assert.Equal(-160, MicHandle.dbValue);
		Listen(Scene.Tone(440, 0.5f));
		Host.Run(0.2f);
		Assert.InRange(MicHandle.pitchValue, 440 - 23.4f, 440 + 23.4f);
		// 20·log10(0.354 / 0.1) ≈ 11.0 dB, inside the range.
		Assert.InRange(MicHandle.dbValue, 10.5f, 11.5f); // rms 0.354 against 0.1
		Assert.True(Scene.Drew("Pull!"));

		// Resetting mid-test clears the scene and statics, so the null-microphone run starts again
		// from -160 dB.
		Scene.Reset();
		Listen(null);
		Host.Run(0.2f);
		Assert.Equal(-160, MicHandle.dbValue);
		Assert.Equal(0, MicHandle.pitchValue);
	}

	[Theory]
	[InlineData(150, "Push!")]
	[InlineData(250, "Screech!")]
	[InlineData(80, "Pull!")]
	public void MicMagicNamesTheActionForThePitch(float hz, string action)
	{
		Listen(Scene.Tone(hz, 0.5f));
		Host.Run(0.2f);
		Assert.Equal(new Rect(0, 0, 200, 50), Scene.Drawing(action).rect);
	}

	[Fact]
	public void MicReadoutShowsTheToneAndRestartsTheMicrophone()
	{
		Host.microphone = Scene.Tone(440, 0.5f, 0.5f);
		GameObject mic = Scene.Make("mic", Vector3.zero);
		mic.With<AudioSource>();
		MicTestThing readout = mic.With<MicTestThing>();
		readout.samples = new float[1024];
		readout.spectrum = new float[1024];
		Host.Run(0.2f);
		string box = Host.drawn[0].content;
		Assert.StartsWith("Volume (dB): 10.", box);
		Assert.DoesNotContain("NaN", box);
		Assert.InRange(readout.pitchValue, 416, 464);
		// With a 0.5 s clip, 0.7 s of running plays the microphone twice, once at the start and
		// once on restart.
		Host.Run(0.5f);
		Assert.Equal(2, Host.sounded.Count);
	}

	[Fact]
	public void VoiceDrivesPullPushSphereAndScreech()
	{
		GameObject player = Scene.Make("player", Vector3.zero);
		player.With<AudioSource>();
		AudioSource audio2 = player.With<AudioSource>();
		RealMicAnalysis voice = player.With<RealMicAnalysis>();
		voice.pushSound = Scene.Clip("push");
		voice.screechSound = Scene.Clip("screech");
		voice.ballPopSound = Scene.Clip("pop");

		// At -30 dB the pull force is expected as 30/7 and the crosshair alpha as 30/44, and the
		// 64-pixel crosshair rectangle is centred on (640, 360).
		MicHandle.dbValue = -30;
		Host.SetMouseButton(0, true);
		Host.Frame();
		Assert.True(forcePull.toPull);
		Assert.Equal(30 / 7f, forcePull.pullForce, 4);
		Assert.Same(voice.screechSound, audio2.clip);
		Assert.Equal("crosshairPull", Host.drawn[0].content);
		Assert.Equal(new Rect(608, 328, 64, 64), Host.drawn[0].rect);
		Assert.Equal(30 / 44f, Host.drawn[0].color.a, 4);

		// Letting go of the left button turns the pull into a push with force 10, and raising the
		// level to -18 dB then adds the sphere.
		Host.SetMouseButton(0, false);
		Host.Frame();
		Assert.True(force.toPush);
		Assert.False(force.toSphere);
		Assert.Equal(10, force.pushForce, 4);
		Assert.Same(voice.pushSound, audio2.clip);
		Assert.Equal("crosshair1", Host.drawn[0].content);
		MicHandle.dbValue = -18;
		Host.Frame();
		Assert.True(force.toSphere);

		MicHandle.dbValue = -70;
		Host.Frame();
		Assert.False(audio2.isPlaying);

		// With the right button, the screech charges only once the level climbs from -40 to -30 dB
		// and plays on the next frame. Dropping back to -40 stops the charge and sounds the ball
		// pop.
		MicHandle.dbValue = -40;
		Host.SetMouseButton(1, true);
		Host.Frame();
		Assert.False(Screech.charge);
		Assert.Equal("crosshairScreech", Host.drawn[0].content);
		MicHandle.dbValue = -30;
		Host.Frame();
		Assert.True(Screech.charge);
		Host.Frame();
		Assert.True(audio2.isPlaying);
		MicHandle.dbValue = -40;
		Host.Frame();
		Assert.True(Screech.stopCharge);
		Assert.True(Scene.Sounded(voice.ballPopSound));
	}

	[Fact]
	public void ObjectsSoundByHitSpeedTagAndDistance()
	{
		// The player at the origin sets the distance: the bin sounds at 10 but its audio source is
		// off at 31. A (0, 0, 12) hit with a Laddy plays person and object clips, and a (0, 0, 7)
		// hit with a Wall plays the soft one.
		Scene.Make("player", Vector3.zero, "Player");
		GameObject bin = Scene.Make("bin", new Vector3(0, 0, 10));
		AudioSource audio = bin.With<AudioSource>();
		ObjectSounds sounds = bin.With<ObjectSounds>();
		sounds.hitObject = Scene.Clips("clang");
		sounds.hitSoft = Scene.Clips("thud");
		sounds.hitPerson = Scene.Clips("oof");
		GameObject lad = Scene.Make("lad", Vector3.zero, "Laddy");
		Host.Frame();
		Host.Collide(bin, lad, new Vector3(0, 0, 12));
		Assert.True(Scene.Sounded(sounds.hitPerson[0]));
		Assert.True(Scene.Sounded(sounds.hitObject[0]));
		Host.Collide(bin, Scene.Make("wall", Vector3.zero, "Wall"), new Vector3(0, 0, 7));
		Assert.True(Scene.Sounded(sounds.hitSoft[0]));
		bin.transform.position = new Vector3(0, 0, 31);
		Host.Collide(bin, lad, new Vector3(0, 0, 12));
		Assert.False(audio.enabled);
	}

	[Fact]
	public void CutsceneSoundsPlay()
	{
		GameObject scene = Scene.Make("cutscene", Vector3.zero);
		scene.With<AudioSource>();
		Cutscene1_Audio audio = scene.With<Cutscene1_Audio>();
		audio.cutscene1Audio = Scene.Clip("narration");
		GameObject nerd = Scene.Make("nerd", Vector3.zero);
		nerd.With<AudioSource>();
		nerd.With<NerdCutscene2>().hit = Scene.Clips("ow");
		Host.Frame();
		Assert.True(scene.audio.isPlaying);
		Host.Collide(nerd, Scene.Make("floor", Vector3.zero), Vector3.down);
		Assert.True(nerd.audio.isPlaying);
	}

	[Fact]
	public void SchoolMusicFollowsTheFights()
	{
		Host.SetLevel(2, "School");
		GameObject music = Scene.Make("music", Vector3.zero);
		music.With<AudioSource>();
		BGM bgm = music.With<BGM>();
		bgm.bgm = Scene.Clip("bgm");
		bgm.dummyPart = Scene.Clip("fight");
		bgm.bossFight = Scene.Clip("boss");
		GameObject barrier = Scene.Make("spawn barrier", Vector3.zero);
		barrier.With<SpawnBarrier>();
		Host.Frame();
		Assert.Same(bgm.bgm, music.audio.clip);
		// The player's body entering the spawn barrier starts the fight music on the next frame.
		// Boss.begin and Boss.defeated then switch to the boss clip and back to the main one.
		Host.Trigger(barrier, Scene.Body("player", Vector3.zero, "Player").collider);
		Host.Frame();
		Assert.Same(bgm.dummyPart, music.audio.clip);
		Boss.begin = true;
		Host.Frame();
		Assert.Same(bgm.bossFight, music.audio.clip);
		Boss.defeated = true;
		Host.Frame();
		Assert.Same(bgm.bgm, music.audio.clip);
		Assert.True(music.audio.isPlaying);
	}
}
