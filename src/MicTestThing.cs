using UnityEngine;
 
public class MicTestThing : MonoBehaviour
{
	
	public static int SAMPLECOUNT = 1024;
	public static float REFVALUE = 0.1f;
	public static float THRESHOLD = 0.02f;
	
	public float[] samples;
	public int clamp = 160;
	public float[] spectrum;
	
	public float rmsValue;
	public float dbValue;
	public float pitchValue;
	
	public void Start(){
		StartMicListener();
	}
	
	public void Update(){
		if(!audio.isPlaying)
			StartMicListener();
		AnalyzeSound();
	}
 
	public void OnGUI(){
		GUI.Box(new Rect(0,0,200,50), "Volume (dB): " + dbValue + ", Pitch: " + pitchValue);
	}
 
	public void StartMicListener(){
		audio.clip = Microphone.Start(null, true, 1, 48000);
		while (Microphone.devices.Length > 0 && Microphone.GetPosition(null) <= 0){} 
		
		audio.Play();
	}
 
	public void AnalyzeSound(){
		audio.GetOutputData(samples, 0); 													// fill array with samples
		int i;
		float sum = 0.0f;
		for (i=0; i < SAMPLECOUNT; i++)
			sum += Mathf.Pow(samples[i],2); 												// sum squared samples
 
		rmsValue = Mathf.Sqrt(sum/SAMPLECOUNT); 											// rms = square root of average
		dbValue = 20*Mathf.Log10(rmsValue/REFVALUE); 										// calculate dB
		if (dbValue < -clamp) dbValue = -clamp; 											// clamp it to -160dB min

		// get sound spectrum
		audio.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris); 						// fill array with frequency spectrum data
		float maxV = 0; 																// maxValue needs to be of type float
		int maxN = 0; 																// maxN needs to be of type int
		for (i=0; i < SAMPLECOUNT; i++){ 													// loop through spectrum array to find most dominant frequency
			if (spectrum[i] <= maxV || spectrum[i] <= THRESHOLD)
				continue;
			
			maxV = spectrum[i];
			maxN = i; 																		// the maximum spectrum value and corresponding array index
		}
		float freqN = maxN; 															// pass the array index to a float variable
		if (maxN > 0 && maxN < SAMPLECOUNT-1) { 											// interpolate index using neighbours
			float dL = spectrum[maxN-1]/spectrum[maxN];
			float dR = spectrum[maxN+1]/spectrum[maxN];
			freqN += 0.5f*(dR*dR - dL*dL);
		}
		pitchValue = freqN*24000/SAMPLECOUNT; 											// convert index to frequency
	}
}
