using UnityEngine;
 
public class MicMagic : MonoBehaviour {
	public int qSamples = 1024; 			//array sample size
	public float refValue = 0.1f; 			//RMS reference value
	public float threshold = 0.02f; 		//minimum amplitude threshold
	public float rmsValue; 			//root mean square value
	public float dbValue; 			//decibel value
	public float pitchValue;		//pitch reference value
 
	private float[] samples; 		//audio samples array
	private float[] spectrum; 		//spectrum data array
 
	public void Start () {
		samples = new float[qSamples]; 															//init sample array with sample size
		spectrum = new float[qSamples]; 														//init spectrum array with sample size
		audio.clip = Microphone.Start(null, true, 1, 44100); 									//init microphone
		audio.Play(); 																			//play audio from the microphone as the audio source
	}
 
	public void Update () {
		AnalyseSound(); 																		//run AnalyseSound() function to get values
		Debug.Log("Volume (dB): " + dbValue + ", Pitch: " + pitchValue); 						//send values to debugger
	}
 
	public float AnalyseSound () {
		audio.GetOutputData(samples, 0); 														//fill array with samples
		int i = 0;
		float sum = 0; 																	//sum variable for RMS needs to be of type 'float'
 
		for (i=0; i < qSamples; i++) {
			sum += samples[i] * samples[i]; 													//get sum of sample array
		}
 
		rmsValue = Mathf.Sqrt(sum/qSamples); 													//rms = square root of average
		dbValue = 20*Mathf.Log10(rmsValue/refValue); 											//calculate dB
		if (dbValue < -160) dbValue = -160; 													//clamp it to -160dB min

		//get sound spectrum
		audio.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris); 							//fill array with frequency spectrum data
		float maxV = 0; 																	//maxValue needs to be of type float
		int maxN = 0; 																	//maxN needs to be of type int
		for (i=0; i < qSamples; i++) { 															//loop through spectrum array to find most dominant frequency
			if (spectrum[i] <= maxV || spectrum[i] <= threshold)
				continue;
			
			maxV = spectrum[i];
			maxN = i; 																			//the maximum spectrum value and corresponding array index
		}
		float freqN = maxN; //pass the array index to a float variable
		if (maxN > 0 && maxN < qSamples-1) { 													//interpolate index using neighbours
			float dL = spectrum[maxN-1]/spectrum[maxN];
			float dR = spectrum[maxN+1]/spectrum[maxN];
			freqN += 0.5f*(dR*dR - dL*dL);
		}
		pitchValue = freqN*24000/qSamples; 													//convert index to frequency
		
		return 0;
	}
	
	public void OnGUI(){
		string action = null;
		if((this.pitchValue < 100 && this.pitchValue > 50) || this.pitchValue > 400){
			action = "Pull!";
		}else if(this.pitchValue < 190 && this.pitchValue > 110){
			action = "Push!";
		}else if(this.pitchValue < 300 && this.pitchValue > 210){
			action = "Screech!";
		}
		GUI.Box(new Rect(0,0,200,50), action);
	}
}
