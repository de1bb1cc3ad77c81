using UnityEngine;

public class MicHandle : MonoBehaviour {

	//the microphone's level and pitch, published for the other scripts; silence until the first analysis
	[System.NonSerialized]
	public static float dbValue = -160;
	[System.NonSerialized]
	public static float pitchValue = 0;

	MicMagic micMagic;

	// Use this for initialization
	void Start () {
		micMagic = (MicMagic) GetComponent(typeof(MicMagic));
	}

	// after MicMagic's analysis of this frame
	void LateUpdate () {
		dbValue = micMagic.dbValue;
		pitchValue = micMagic.pitchValue;
	}
}
