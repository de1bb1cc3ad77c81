/*
 * Draws a pause menu in OnGUI, but only while the static showCalib is true. It switches between a
 * main screen, credits, mic calibration and level select through showCredits, isMicScreen and
 * isLevelScreen. Update clears those sub-screen flags each time the menu closes, so reopening
 * starts on the main screen. The two calibration sliders hold RealMicAnalysis.minVol and maxVol as
 * pixel positions: ResetValues converts decibels to pixels and setValues converts back.
 * createSlider handles the dragging. Start loads any texture not assigned in the Inspector from
 * Resources.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour {
	public Texture2D whiteTexture;
	public Texture2D InstructText;
	public Texture2D saveButton;
	public Texture2D saveHighlight;
	public Texture2D cancelButton;
	public Texture2D cancelHighlight;
	public Texture2D bgMain;
	public Texture2D micBG;
	public Texture2D redbar;
	public Texture2D bluebar;
	public Texture2D levelSel;
	public Texture2D levelDesel;
	public Texture2D levelHigh;
	public Texture2D levelDown;
	public Texture2D micSel;
	public Texture2D micDesel;
	public Texture2D micHigh;
	public Texture2D micDown;
	public Texture2D resumeSel;
	public Texture2D resumeDesel;
	public Texture2D resumeHigh;
	public Texture2D resumeDown;
	public Texture2D restartSel;
	public Texture2D restartDesel;
	public Texture2D restartHigh;
	public Texture2D restartDown;
	public Texture2D exitSel;
	public Texture2D exitHigh;
	public Texture2D creditsDefault;
	public Texture2D creditsHigh;
	public Texture2D creditsDesel;
	public Texture2D dream;
	public Texture2D coup;
	public Texture2D school;
	public Texture2D test;
	public Texture2D credits;
	public GUISkin guiSkin;
	
	/// <summary>
	/// Screen position of the volume bar's left and top edges; slider positions are stored relative
	/// to xOffset.
	/// </summary>
	private int xOffset = 345;
	private int yOffset = 242;
	private int barHeight = 80;
	/// <summary>
	/// These flags keep a slider dragging after the cursor slides off its handle, until the left
	/// button is released.
	/// </summary>
	private bool volMinMouseDown = false;
	private bool volMaxMouseDown = false;
	private bool lowMouseDown = false;
	private bool medMouseDown = false;
	
	/// <summary>
	/// Decibels map to slider pixels as (dB + volLW) * volumeMulti, e.g. -80 dB gives (-80 + 100) *
	/// 6 = 120 px and 20 dB gives 720 px.
	/// </summary>
	private int volumeMulti = 6;
	private int volLW = 100;
	private int volMinBar = (-80 + 100) * 6;
	private int volMaxBar = (20 + 100) * 6;	
	private int lowPitchBar = 135;
	private int medPitchBar = 190;
	
	/// <summary>
	/// Upper clamp for the max slider in pixels; setValues turns 700 into 700 / 6 - 100 = 16 dB.
	/// </summary>
	private int barMax = 700;
	
	/// <summary>
	/// Static, so its value survives scene loads; opening the menu means setting this from outside
	/// the class.
	/// </summary>
	[System.NonSerialized]
	public static bool showCalib = false;
	[System.NonSerialized]
	public static bool showCredits = false;
	/// <summary>
	/// Remembers whether the menu was hidden on the last Update, so the sub-screen flags are reset
	/// only once on each close.
	/// </summary>
	private bool screenOff = true;
	private bool isMicScreen = false;
	private bool isLevelScreen = false;
	
	// Use this for initialization
	void Start () {
		// Runs first so the sliders start at the current RealMicAnalysis values rather than the
		// field initializers.
		ResetValues();
		// Each `!` test uses UnityEngine.Object's bool conversion, so a texture is loaded only
		// when it is null or destroyed.
		if (!whiteTexture) {
			whiteTexture = (Texture2D)Resources.Load("whiteText", typeof(Texture2D));}
		if (!saveButton) {
			saveButton = (Texture2D)Resources.Load("GUI/save", typeof(Texture2D));
		}
		if (!saveHighlight) {
			saveHighlight = (Texture2D)Resources.Load("GUI/saveHighlight", typeof(Texture2D));
		}
		if (!cancelButton) {
			cancelButton = (Texture2D)Resources.Load("GUI/cancel", typeof(Texture2D));
		}
		if (!cancelHighlight) {
			cancelHighlight = (Texture2D)Resources.Load("GUI/cancelHighlight", typeof(Texture2D));
		}
		if (!bgMain) {
			bgMain = (Texture2D)Resources.Load("GUI/menuBackground", typeof(Texture2D));
		}
		if (!micBG) {
			micBG = (Texture2D)Resources.Load("GUI/micBackground", typeof(Texture2D));	
		}
		if (!redbar) {
			redbar = (Texture2D)Resources.Load("GUI/redSlider", typeof(Texture2D));
		}
		if (!bluebar) {
			bluebar = (Texture2D)Resources.Load("GUI/blueSlider", typeof(Texture2D));
		}
		if(!levelSel){
			levelSel = (Texture2D)Resources.Load("GUI/level", typeof(Texture2D));	
		}
		if(!levelDesel){
			levelDesel = (Texture2D)Resources.Load("GUI/levelDeselected", typeof(Texture2D));	
		}
		if(!levelHigh){
			levelHigh = (Texture2D)Resources.Load("GUI/LevelHighlight", typeof(Texture2D));	
		}
		if(!levelDown){
			levelDown = (Texture2D)Resources.Load("GUI/levelSelected", typeof(Texture2D));	
		}
		if(!micSel){
			micSel = (Texture2D)Resources.Load("GUI/micCal", typeof(Texture2D));	
		}
		if(!micDesel){
			micDesel = (Texture2D)Resources.Load("GUI/micCalDeselected", typeof(Texture2D));	
		}
		if(!micHigh){
			micHigh = (Texture2D)Resources.Load("GUI/MicCalHighlight", typeof(Texture2D));	
		}
		if(!micDown){
			micDown = (Texture2D)Resources.Load("GUI/micCalSelected", typeof(Texture2D));	
		}
		if(!resumeSel){
			resumeSel = (Texture2D)Resources.Load("GUI/resume", typeof(Texture2D));	
		}
		if(!resumeDesel){
			resumeDesel = (Texture2D)Resources.Load("GUI/resumeDeselected", typeof(Texture2D));	
		}
		if(!resumeHigh){
			resumeHigh = (Texture2D)Resources.Load("GUI/resumeHighlight", typeof(Texture2D));	
		}
		if(!resumeDown){
			resumeDown = (Texture2D)Resources.Load("GUI/resumeSelected", typeof(Texture2D));	
		}
		if(!restartSel){
			restartSel = (Texture2D)Resources.Load("GUI/restart", typeof(Texture2D));	
		}
		if(!restartDesel){
			restartDesel = (Texture2D)Resources.Load("GUI/restartDeselected", typeof(Texture2D));	
		}
		if(!restartHigh){
			restartHigh = (Texture2D)Resources.Load("GUI/restartHighlight", typeof(Texture2D));	
		}
		if(!restartDown){
			restartDown = (Texture2D)Resources.Load("GUI/restartSelected", typeof(Texture2D));	
		}
		if(!exitSel){
			exitSel = (Texture2D)Resources.Load("GUI/exit", typeof(Texture2D));	
		}
		if(!exitHigh){
			exitHigh = (Texture2D)Resources.Load("GUI/exitHighlight", typeof(Texture2D));	
		}
		if(!test){
			test = (Texture2D)Resources.Load("GUI/Test", typeof(Texture2D));
		}if(!dream){
			dream = (Texture2D)Resources.Load("GUI/dream", typeof(Texture2D));
		}
		if(!coup){
			coup = (Texture2D)Resources.Load("GUI/TheCoup", typeof(Texture2D));
		}
		if(!school){
			school = (Texture2D)Resources.Load("GUI/TheSchool", typeof(Texture2D));
		}
		if(!credits){
			credits = (Texture2D)Resources.Load("GUI/Credits", typeof(Texture2D));
		}
		if(!creditsDefault){
			creditsDefault = (Texture2D)Resources.Load("GUI/creditsDefault", typeof(Texture2D));
		}
		if(!creditsHigh){
			creditsHigh = (Texture2D)Resources.Load("GUI/creditsHighlighted", typeof(Texture2D));
		}
		if(!creditsDesel){
			creditsDesel = (Texture2D)Resources.Load("GUI/creditsDeselected", typeof(Texture2D));
		}
		// Forces the menu hidden at scene start, because the static otherwise keeps the value it
		// had before a LoadLevel.
		showCalib = false;
	}
	void Update(){
		// Closing resets the sub-screens; opening just records that the menu is visible.
		if(!screenOff && !showCalib){
			screenOff = true;
			ResetBooleans();
		}
		else if(screenOff && showCalib){
			screenOff = false;
		}
	}
	
	/// <summary>
	/// OnGUI can run several times per frame, once per GUI event. The press checks here read the
	/// held mouse button, so an action can repeat while the button stays down.
	/// </summary>
	void OnGUI () {
		if(showCalib){
			Rect micButton = new Rect();
			Rect levelButton = new Rect();
			Rect resume = new Rect();
			MouseLookScript mouseLook = null;
			Rect credit = new Rect(41, 510, 210, 28);
			
			
			// The credits view draws the credits image over the background, plus mic and level
			// buttons to leave it. The credit rect shows creditsDefault here because the
			// selectable credit button further down is skipped.
			if(showCredits){
				GUI.DrawTexture(new Rect(0,0,1280,720), bgMain);
				GUI.DrawTexture(new Rect(0,0,1280,720), credits);
				
				GUI.DrawTexture(credit, creditsDefault);
				micButton = new Rect(43, 310, 200, 20);
				GUI.DrawTexture(micButton, micDesel);
				if (micButton.Contains(Event.current.mousePosition)){
					if(IsPressed(micButton, micHigh)){
							ResetBooleans();
							isMicScreen = true;
					}
				}
				levelButton = new Rect(43, 349, 200, 20);
				GUI.DrawTexture(levelButton, levelDesel);
				if(levelButton.Contains(Event.current.mousePosition)){
					if(IsPressed(levelButton, levelHigh)){
						ResetBooleans();
						isLevelScreen = true;
					}
				}	
			}
			
			else if(!isMicScreen && !isLevelScreen){
				//Main Screen
				GUI.DrawTexture(new Rect(0,0,1280,720), bgMain);
				
				micButton = new Rect(43, 310, 200, 20);
				GUI.DrawTexture(micButton, micDesel);
				if (micButton.Contains(Event.current.mousePosition)){
					if(IsPressed(micButton, micHigh)){
							ResetBooleans();
							isMicScreen = true;
					}
				}
				levelButton = new Rect(43, 349, 200, 20);
				GUI.DrawTexture(levelButton, levelDesel);
				if(levelButton.Contains(Event.current.mousePosition)){
					if(IsPressed(levelButton, levelHigh)){
						ResetBooleans();
						isLevelScreen = true;
					}
				}
			}
			else if(isMicScreen){
				//Mic Calibration Screen
				float barWidth = (MicHandle.dbValue + volLW) * volumeMulti;
				
				// barWidth converts the live MicHandle.dbValue with the same mapping as the
				// sliders, e.g. -40 dB gives (-40 + 100) * 6 = 360 px.
				GUI.DrawTexture(new Rect(0,0,1280,720), micBG);
				
				levelButton = new Rect(43, 349, 200, 20);
				GUI.DrawTexture(levelButton, levelDesel);
				if(levelButton.Contains(Event.current.mousePosition)){
					if(IsPressed(levelButton, levelHigh)){
						ResetBooleans();
						isLevelScreen = true;
					}
				}	
								
				// The whole level is drawn in red. The part past the min slider is then redrawn
				// teal, so red marks the range below minVol. GUI.color tints the white texture.
				GUI.color = new Color(1f, 0.3f, 0.3f);
				GUI.DrawTexture(new Rect(xOffset ,yOffset, barWidth , barHeight), whiteTexture); 
				if (barWidth > volMinBar){
					GUI.color = new Color(0, 0.5f, 0.5f);
					GUI.DrawTexture(new Rect(xOffset + volMinBar ,yOffset, barWidth - volMinBar, barHeight), whiteTexture);
				}
				GUI.Label(new Rect(150,50,100,40), "Volume");
				// Restores the default tint so the slider and button textures draw untinted.
				GUI.color = Color.white;
				
				//to adjust the minVol slider, find the muliplier value and the min and max values that the slider should have
				
				int[] returnValue = createSlider(yOffset, volMinBar, volMinMouseDown, 0, volMaxBar - 20, redbar);
				// createSlider returns [position, 1 if dragging else 0]. The min slider is clamped
				// to [0, volMaxBar - 20] and the max to [volMinBar + 20, barMax], which keeps the
				// two handles at least 20 px apart.
				volMinBar = returnValue[0];
				volMinMouseDown = returnValue[1] != 0;
				
				// Uses the volMinBar just updated above, so the max slider's lower bound follows
				// the min slider within the same pass.
				returnValue =  createSlider(yOffset, volMaxBar, volMaxMouseDown, volMinBar + 20, barMax, bluebar);
				volMaxBar = returnValue[0];
				volMaxMouseDown = returnValue[1] != 0;
				
				// Save commits the slider positions to RealMicAnalysis and returns to the main
				// screen. The highlight is drawn over the button while hovered.
				Rect save = new Rect(400 + xOffset, 600, 141, 37);
				if(IsPressed(save, saveButton)){
					setValues();
					ResetBooleans();
				}
				if (save.Contains(Event.current.mousePosition)){
					GUI.DrawTexture(save, saveHighlight);
				}
				Rect cancel = new Rect(250 + xOffset, 600, 141, 37);
				if(IsPressed(cancel, cancelButton)){
					// Cancel discards dragged positions by reloading them from RealMicAnalysis,
					// and stays on this screen.
					ResetValues();
				}
				if(cancel.Contains(Event.current.mousePosition)){
					GUI.DrawTexture(cancel, cancelHighlight);
				}
			}
			else if(isLevelScreen){
				// levelDown marks this screen as active. Each button commits the slider values,
				// then loads a scene by build index: 1, 3, 4 or 2. guiSkin is not loaded in Start,
				// so it must be assigned in the Inspector.
				GUI.DrawTexture(new Rect(0,0,1280,720), bgMain);
				micButton = new Rect(43, 310, 200, 20);
				GUI.DrawTexture(micButton, micDesel);
				if (micButton.Contains(Event.current.mousePosition)){
					if(IsPressed(micButton, micHigh)){
							ResetBooleans();
							isMicScreen = true;
					}
				}
				
				levelButton = new Rect(43, 349, 200, 20);
				GUI.DrawTexture(levelButton, levelDown);
				if(GUI.Button(new Rect(130 + xOffset, 300, 128, 40), "Test Level", guiSkin.GetStyle("Button"))){
					setValues();
					Application.LoadLevel(1);	
				}	
				if(GUI.Button(new Rect(600 + xOffset, 300, 128, 40), "Dream", guiSkin.GetStyle("Button"))){
					setValues();
					Application.LoadLevel(3);	
				}
				if(GUI.Button(new Rect(130 + xOffset, 640, 128, 40), "The Coup", guiSkin.GetStyle("Button"))){
					setValues();
					Application.LoadLevel(4);	
				}
				if(GUI.Button(new Rect(600 + xOffset, 640, 128, 40), "School Level", guiSkin.GetStyle("Button"))){
					setValues();
					Application.LoadLevel(2);	
				}
				
				//Draw Level Textures Here
				GUI.DrawTexture(new Rect(30 + xOffset, 75, 356, 200), test);
				// Each preview image sits above its button: images at y 75 and 420, buttons at y
				// 300 and 640.
				GUI.DrawTexture(new Rect(500 + xOffset, 75, 356, 200), dream);
				GUI.DrawTexture(new Rect(30 + xOffset, 420, 356, 200), coup);
				GUI.DrawTexture(new Rect(500 + xOffset, 420, 356, 200), school);
			}
			
			//Moved here simply so that the buttons are always in the foreground
			//Resume
			resume = new Rect(41, 255, 210, 28);
			// Resume commits the current slider positions, re-enables MouseLookScript on the
			// object named "Main Camera" and clears PlayerMovementScript.isPaused.
			GUI.DrawTexture(resume, resumeSel);
			if(resume.Contains(Event.current.mousePosition)){
				if(IsPressed(resume, resumeHigh)){
					setValues();
					mouseLook = (MouseLookScript)GameObject.Find("Main Camera").GetComponent(typeof(MouseLookScript));
					mouseLook.enabled = true;
					PlayerMovementScript.isPaused = false;
					showCredits = false;
				}
			}
			//Restart
			Rect restart = new Rect(43, 430, 200, 20);
			// Restart reloads scene 0. showCredits is cleared because the static would otherwise
			// still be set after the load.
			GUI.DrawTexture(restart, restartDesel);
			if(restart.Contains(Event.current.mousePosition)){
				if(IsPressed(restart, restartHigh)){
					Application.LoadLevel(0);
					showCredits = false;
				}
			}
			//Exit
			Rect exit = new Rect(38, 470, 210, 28);
			// Resets any tint left by an earlier branch before the exit button is drawn.
			GUI.color = Color.white;
			GUI.DrawTexture(exit, exitSel);
			if(exit.Contains(Event.current.mousePosition)){
				if(IsPressed(exit, exitHigh)){
					// Application.Quit has no effect when running inside the Unity editor.
					Application.Quit();
				}
			}
			//Credit!
			if(!showCredits){
				// The credits button is drawn only when credits are not showing; pressing it
				// clears the other sub-screens first.
				GUI.DrawTexture(credit, creditsDesel);
				if (credit.Contains(Event.current.mousePosition)){
					if(IsPressed(credit, creditsHigh)){
							ResetBooleans();
							showCredits = true;
					}
				}
			}
			
		}
	}
	/// <summary>
	/// Always draws the given texture, so callers that check Contains first use it to show a hover
	/// highlight. It returns true on every call while the left button is held inside rect, not just
	/// on a single click.
	/// </summary>
	public bool IsPressed(Rect rect, Texture2D texture){
		GUI.DrawTexture(rect, texture);
		return Input.GetMouseButton(0) && rect.Contains(Event.current.mousePosition);
	}
	public void ResetValues(){
		// Converts decibels to pixels, e.g. minVol -60 gives (100 - 60) * 6 = 240.
		volMinBar = (volLW + RealMicAnalysis.minVol) * volumeMulti;
		volMaxBar = (volLW + RealMicAnalysis.maxVol) * volumeMulti;
	}
	public void setValues(){
		// Integer division truncates, e.g. 245 / 6 = 40 and 40 - 100 = -60, so pixel positions
		// between multiples of 6 snap down.
		RealMicAnalysis.minVol = volMinBar / volumeMulti - volLW;
		RealMicAnalysis.maxVol  = volMaxBar / volumeMulti - volLW;
	}
	
	/// <summary>
	/// The handle is 22 x 123 px, placed 20 px above the bar at barXVal + xOffset. The condition
	/// groups as (button held inside handle) || mouseDown, so a drag continues outside the handle.
	/// </summary>
	public int[] createSlider(int yOffset, int barXVal, bool mouseDown, int min, int max, Texture2D texture){
		Rect sliderPos = new Rect(barXVal + xOffset, yOffset - 20, 22, 123);
		GUI.DrawTexture(sliderPos, texture);
		if (Input.GetMouseButton(0) && sliderPos.Contains(Event.current.mousePosition) || mouseDown){		
			// Input.mousePosition.x shares the GUI x origin, and subtracting 10 roughly centres
			// the handle, e.g. mouse x 600 gives 600 - 345 - 10 = 245 before clamping.
			barXVal = (int)(Input.mousePosition.x - xOffset - 10);
			if (barXVal < min) barXVal = min;
			else if (barXVal > max) barXVal = max;
			mouseDown = true;
			// Releasing the button ends the drag. The position from this pass is still returned.
			if (!Input.GetMouseButton(0)) mouseDown = false;	
		}
		return new int[]{barXVal, ( mouseDown ? 1:0 )};
	}
	
	/// <summary>
	/// Clears every sub-screen flag, which leaves the main screen showing until a caller sets one
	/// flag again.
	/// </summary>
	public void ResetBooleans(){
		showCredits = false;
		isMicScreen = false;
		isLevelScreen = false;
	}
}
