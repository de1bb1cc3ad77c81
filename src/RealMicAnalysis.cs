/*
 * Maps microphone loudness, read each frame from MicHandle, onto player actions by setting static
 * flags on forcePull, force and Screech: the left mouse button pulls, the right one starts a
 * screech charge when loud enough, and no button pushes. A running charge pops once volume drops
 * below the midpoint of the minVol to maxVol range. Sounds play on the object's second
 * AudioSource, and OnGUI draws a centred crosshair faded by volume.
 */
using UnityEngine;

[System.Serializable]
public class RealMicAnalysis : MonoBehaviour {

    private float pitchValue;
    private float dbValue;
    private int minPitch = 10;
    private int maxPitch = 350;
    /// <summary>
    /// With -60 and -16 the span is 44, so the midpoint used for screeching is -60 + 44/2 = -38 dB.
    /// </summary>
    [System.NonSerialized]
    public static int minVol = -60;
    [System.NonSerialized]
    public static int maxVol = -16;
    [System.NonSerialized]
    public static int lowPitch = 135;
    [System.NonSerialized]
    public static int medPitch = 190;

    private bool charging = false;

    public Texture2D crosshairTexture;
    public Texture2D crosshairPullTexture;
    public Texture2D crosshairScreechTexture;
    public Texture2D whiteTexture;
    public AudioClip pushSound;
    public AudioClip screechSound;
    public AudioClip ballPopSound;

    private AudioSource audio2;

    public Rect position;

    // load the crosshair textures upon starting
    public void Awake()
    {
        if (!crosshairTexture)
            crosshairTexture = (Texture2D)Resources.Load("crosshair1", typeof(Texture2D));
        if (!crosshairPullTexture)
            crosshairPullTexture = (Texture2D)Resources.Load("crosshairPull", typeof(Texture2D));
        if (!crosshairScreechTexture)
            crosshairScreechTexture = (Texture2D)Resources.Load("crosshairScreech", typeof(Texture2D));
    }

    public void Start()
    {
        charging = false;
        Component[] sources = GetComponents(typeof(AudioSource));
        // Needs at least two AudioSource components on this object, because index 1 is the second
        // one.
        audio2 = (AudioSource)sources[1];
    }

    public void Update()
    {
        // make crosshair positioned in center of window
        position = new Rect((Screen.width - crosshairTexture.width) / 2, (Screen.height - crosshairTexture.height) / 2, crosshairTexture.width, crosshairTexture.height);

        pitchValue = MicHandle.pitchValue;
        dbValue = MicHandle.dbValue;

		// if charging, and volume...
        if (charging)
        {
            // Falling below the midpoint, -38 dB with the defaults, ends the charge, and Screech
            // reads stopCharge on its next Update to pop the sphere.
            if (dbValue < (minVol + (maxVol - minVol)/2))
            {
				// POP
				Screech.stopCharge = true;
				charging = false;
				AudioSource.PlayClipAtPoint(ballPopSound, transform.position, 1);
			} else { // play screech sound
				if (audio2.clip != screechSound)
					audio2.clip = screechSound;
				audio2.volume = 0.5f;
				if (!audio2.isPlaying)
					audio2.Play(11025);
			}
        }
        else
        {
			if (dbValue > minVol) {	// IF THERE IS SOME VOLUME
				// give the db an upper limit
				if (dbValue > maxVol)
					dbValue = maxVol;
				if (Input.GetMouseButton(0)) { // left mouse button: PULL
					forcePull.pullForce = (dbValue - minVol) / 7;
					forcePull.toPull = true;

					if (forcePull.hasObj) {
						playPushSound();
					} else {
						if (audio2.clip != screechSound)
							audio2.clip = screechSound;
						if (!audio2.isPlaying)
							audio2.Play();
						// This is a quieter screech for a pull with nothing held: at -38 dB it is
						// (22/44) * 0.3 = 0.15.
						audio2.volume = (dbValue - minVol) / (maxVol - minVol)*0.3f;
					}

				} else if (Input.GetMouseButton(1)) { // right mouse button: screech
					if (dbValue >= (minVol + (maxVol - minVol)/2)) { // SS
						Screech.startTime = Time.time;
						Screech.charge = true;
						charging = true;
					}
				} else { // PUSH IT
					// pushForce is a float reaching 44/3, about 14.67, while maxForce uses integer
					// division and is 44/3 = 14.
					force.pushForce = (dbValue - minVol) / 3;
					force.maxForce = (maxVol - minVol) / 3;
					force.toPush = true;
					// Integer division gives 44/7 = 6, so from -22 dB upward the push launches a
					// sphere instead of playing the push sound.
					if (dbValue >= maxVol - (maxVol - minVol)/7) {
						force.toSphere = true;
					} else {
						playPushSound();
					}
				} 
			} else {
			// IF THERE IS NOT ENOUGH VOLUME
				audio2.Stop();
			}
        }
    }

    public void playPushSound() {
        if (audio2.clip != pushSound)
            audio2.clip = pushSound;
        if (!audio2.isPlaying)
            audio2.Play();
		audio2.volume = (dbValue - minVol) / (maxVol - minVol);
    }

    // cross hair changes colour and shape depending on sound volume
    public void OnGUI()
    {
        // For example, -50 dB gives 10/44, about 0.23, and anything under 0.2, such as -55 dB at
        // 0.11, is raised to 0.2.
        float rawOpacity = (dbValue - minVol) / (maxVol - minVol);

        float opacity = rawOpacity;
        if (opacity < 0.2f)
        {
            opacity = 0.2f;
        }

        bool specialPull = false;
        GUI.color = new Color(1, 1, 1, opacity);

        // At or past either end of the range no special texture is drawn, so only the plain
        // crosshair below shows.
        if (dbValue >= maxVol || dbValue <= minVol)
        {
            // do nothing
        }
        else if (Input.GetMouseButton(0))
        {
            // pull
            GUI.DrawTexture(position, crosshairPullTexture);
            specialPull = true;
            GUI.color = Color.cyan;
        }
        else if (Input.GetMouseButton(1))
        {
            // screech
            GUI.DrawTexture(position, crosshairScreechTexture);
            specialPull = true;
            GUI.color = Color.yellow;
        }

        if (!specialPull)
        {
            GUI.DrawTexture(position, crosshairTexture);
            GUI.color = new Color(0.36f, 0.67f, 0.83f);
        }
    }
}
