using UnityEngine;

[System.Serializable]
public class PauseScreenOLD : MonoBehaviour
{
	public Texture2D whiteTexture;
	private int xOffset = 100;
	private bool volMinMouseDown = false;
	private bool volMaxMouseDown = false;
	private bool lowMouseDown = false;
	private bool medMouseDown = false;
	private int volMinBar = 80;
	private int volMaxBar = 180;
	private int lowPitchBar = 135;
	private int medPitchBar = 190;
	private int barMax = 350;	
	[System.NonSerialized]
	public static bool showCalib = false;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnGUI()
	{
		
		if(showCalib)
		{
			
			float vol = (MicHandle.dbValue+160);
			float pitch = MicHandle.pitchValue;
		
			if(pitch > barMax)
				pitch = barMax;
		
		
			GUI.color = new Color(0,0,0,0.7f);
			GUI.DrawTexture (new Rect(0,0, 1024, 768), whiteTexture);
		
			//draw volume bar
			GUI.color = new Color(0,0.5f,0.5f);
			GUI.DrawTexture(new Rect(xOffset, 100, vol, 40), whiteTexture);
		
			//low is 0 to 135
			GUI.color = Color.blue;
			GUI.DrawTexture(new Rect(xOffset, 300, lowPitchBar, 40), whiteTexture);
			GUI.Label (new Rect(150,250, 200, 50), "Low");
			
			//medium is 135 to 190
			GUI.color = Color.green;
			GUI.DrawTexture(new Rect(xOffset+lowPitchBar, 300, medPitchBar-lowPitchBar, 40), whiteTexture);
			GUI.Label (new Rect(220,250, 200, 50), "Medium");
			
			//High is 190 to 350
			GUI.color = Color.yellow;
			GUI.DrawTexture(new Rect(xOffset+medPitchBar, 300, barMax-medPitchBar, 40), whiteTexture);
			GUI.Label (new Rect(320,250, 200, 50), "High");
			
			//draw pitch bar
			GUI.color = Color.magenta;
			GUI.DrawTexture(new Rect(xOffset, 300, pitch, 20), whiteTexture);
		
		
		
			GUI.Label (new Rect(150,50, 100, 40), "Volume");
		
			GUI.Label (new Rect(150,200, 200, 50), "Pitch");
		
			GUI.color = Color.red;
			//Vol min slider which can move between 0 and volMax-20
			int[] sliderVals = createSlider (100,volMinBar, volMinMouseDown, 0, volMaxBar-20);		
			volMinBar = sliderVals[0];
			volMinMouseDown = sliderVals[1] != 0;
		
			//Vol max slider which can be between volMin+20 and 500
			sliderVals = createSlider(100,volMaxBar, volMaxMouseDown, volMinBar+20, 500);
			volMaxBar = sliderVals[0];
			volMaxMouseDown = sliderVals[1] != 0;
		
			GUI.color = Color.grey;
			//low pitch slider, from min30 to medPitchBar-20
			sliderVals = createSlider (300, lowPitchBar, lowMouseDown, 30, medPitchBar-20);
			lowPitchBar = sliderVals[0];
			lowMouseDown = sliderVals[1] != 0;
		
			//med pitch slider, from lowPitchBar+20 to barMax-20
			sliderVals = createSlider (300, medPitchBar, medMouseDown, lowPitchBar+20, barMax-20);
			medPitchBar = sliderVals[0];
			medMouseDown = sliderVals[1] != 0;
		
			if(GUI.Button(new Rect(200, 400, 80, 20), "Resume"))
			{
				//send values back to real vol pitch
				setValues ();
				
				//enable mouse
				MouseLookScript camMouse = (MouseLookScript)GameObject.Find("Main Camera").GetComponent(typeof(MouseLookScript));
				camMouse.enabled = true;
				
				//restart game
				PlayerMovementScript.isPaused = false;
			}
			
			
			
			if(GUI.Button(new Rect(200, 500, 80, 20), "Test Level"))
			{
				//send values back to real vol pitch
				setValues ();
				
				//load this level
				Application.LoadLevel(1);
			}
			
			if(GUI.Button(new Rect(400, 500, 80, 20), "School Level"))
			{
				//send values back to real vol pitch
				setValues ();
				
				//load level 2
				Application.LoadLevel(2);
			}
		}
		
		
	}
	
	public void setValues()
	{
		RealMicAnalysis.minVol = volMinBar-160;
		RealMicAnalysis.maxVol = volMaxBar-160;
		RealMicAnalysis.lowPitch = lowPitchBar;
		RealMicAnalysis.medPitch = medPitchBar;
	}
	
	public int[] createSlider(int yOffset, int barXVal, bool mouseDown, int min, int max)
	{
		//shows a slider on the screen which the user can drag
		//make slider limited from min to max
		Rect sliderRect = new Rect(barXVal+xOffset,yOffset,10,50);
		GUI.DrawTexture (sliderRect, whiteTexture);
		sliderRect = new Rect(barXVal+xOffset,Screen.height-(yOffset+50),10,50);
		
		if((Input.GetMouseButton(0) && sliderRect.Contains(Input.mousePosition)) || mouseDown)
		{
			
			barXVal = (int)Input.mousePosition.x - xOffset - 10;
			if(barXVal < min)
				barXVal = min;
			else if(barXVal > max)
				barXVal = max;
			mouseDown = true;
			if(Input.GetMouseButton(0) == false)
				mouseDown = false;
		}
		
		int[] holder = new int[2];
		holder[0] = barXVal;
		holder[1] = mouseDown ? 1 : 0;
		return holder;
	}
}
