/*
 * Draws a fixed-position main menu through OnGUI and switches between four screens: a plain menu,
 * microphone calibration, level selection and credits. Three flags choose the screen, and every
 * switch calls ResetBooleans before raising one flag, so a click clears the others. The
 * calibration screen shows the live level from MicHandle against two draggable thresholds.
 * Decibels and pixels convert both ways with (dB + 100) * 6, and setValues writes the thresholds
 * to RealMicAnalysis. Level buttons commit the thresholds before loading a scene by build index.
 */
using UnityEngine;

public class MainScreen : MonoBehaviour {

	//Textures that are used throughout the script
	public Texture2D whiteTexture;
	public Texture2D InstructText, saveButton, saveHighlight, cancelButton, cancelHighlight;
	public Texture2D bgMain, micBG, redbar, bluebar;
	public Texture2D levelSel, levelDesel, levelHigh, levelDown, micSel, micDesel, micHigh, micDown, startSel, startDesel, startHigh, exitSel, exitHigh;
	public Texture2D creditsDefault, creditsHigh, creditsDesel; 
	public Texture2D dream, coup, school, test;
	public Texture2D credits;
	public GUISkin guiSkin;

	/// <summary>
	/// Calibration-area origin; slider and level-bar values are pixel offsets from xOffset, so a
	/// bar value of 0 sits at screen x 345.
	/// </summary>
	int xOffset = 345, yOffset = 242, barHeight = 80;
	bool volMinMouseDown, volMaxMouseDown, lowMouseDown, medMouseDown;
	/// <summary>
	/// Bar position = (dB + volLW) * volumeMulti, so each decibel is 6 pixels and -100 dB sits at
	/// 0.
	/// </summary>
	int volumeMulti = 6;
	int volLW = 100;

	/// <summary>
	/// Under that mapping the defaults are -80 dB → 120 px and 20 dB → 720 px.
	/// </summary>
	int volMinBar = (-80 + 100) * 6;
	int volMaxBar = (20 + 100) *6;
	int lowPitchBar = 135;
	int medPitchBar = 190;
	/// <summary>
	/// Upper clamp applied to the blue slider while it is dragged.
	/// </summary>
	int barMax = 700;
	
	/// <summary>
	/// Static, so it keeps its value across scene loads and is reachable from other classes; Start
	/// clears it again.
	/// </summary>
	[System.NonSerialized]
	public static bool showCredits;
	/// <summary>
	/// OnGUI tests credits first, then the plain menu when both of these are false, then mic, then
	/// level; the menu opens on the mic screen.
	/// </summary>
	bool isMicScreen = true, isLevelScreen;

	/// <summary>
	/// OnGUI draws nothing while this is false; this class only reads it.
	/// </summary>
	[System.NonSerialized]
	public static bool showCalib = true;

	// Use this for initialization
	public virtual void Start () {
		//Textures that are used throughout the script
		if (!whiteTexture) 
			whiteTexture = (Texture2D) Resources.Load("whiteText", typeof(Texture2D));
		// Each texture is loaded from Resources only when no reference was assigned; a missing
		// Unity object tests false, so assigned textures are kept.
		if (!saveButton)
			saveButton = (Texture2D) Resources.Load ("GUI/save", typeof(Texture2D));
		if (!saveHighlight)
			saveHighlight = (Texture2D) Resources.Load ("GUI/saveHighlight", typeof(Texture2D));
		if (!cancelButton)
			cancelButton = (Texture2D) Resources.Load ("GUI/cancel", typeof(Texture2D));
		if (!cancelHighlight)
			cancelHighlight = (Texture2D) Resources.Load ("GUI/cancelHighlight", typeof(Texture2D));
		if (!bgMain)
			bgMain = (Texture2D) Resources.Load ("GUI/menuBackground", typeof(Texture2D));
		if (!micBG)
			micBG = (Texture2D) Resources.Load ("GUI/micBackground", typeof(Texture2D));
		if (!redbar)
			redbar = (Texture2D) Resources.Load ("GUI/redSlider", typeof(Texture2D));
		if (!bluebar)
			bluebar = (Texture2D) Resources.Load ("GUI/blueSlider", typeof(Texture2D));
		if (!levelSel)
			levelSel = (Texture2D) Resources.Load ("GUI/level", typeof(Texture2D));
		if (!levelDesel)
			levelDesel = (Texture2D) Resources.Load ("GUI/levelDeselected", typeof(Texture2D));
		if (!levelHigh)
			levelHigh = (Texture2D) Resources.Load ("GUI/LevelHighlight", typeof(Texture2D));
		if (!levelDown)
			levelDown = (Texture2D) Resources.Load ("GUI/levelSelected", typeof(Texture2D));
		if (!micSel)
			micSel = (Texture2D) Resources.Load ("GUI/micCal", typeof(Texture2D));
		if (!micDesel)
			micDesel = (Texture2D) Resources.Load ("GUI/micCalDeselected", typeof(Texture2D));
		if (!micHigh)
			micHigh = (Texture2D) Resources.Load ("GUI/MicCalHighlight", typeof(Texture2D));
		if (!micDown)
			micDown = (Texture2D) Resources.Load ("GUI/micCalSelected", typeof(Texture2D));
		if (!startSel)
			startSel = (Texture2D) Resources.Load ("GUI/start", typeof(Texture2D));
		if (!startDesel)
			startDesel = (Texture2D) Resources.Load ("GUI/startDeselected", typeof(Texture2D));
		if (!startHigh)
			startHigh = (Texture2D) Resources.Load ("GUI/startHighlighted", typeof(Texture2D));
		if (!exitSel)
			exitSel = (Texture2D) Resources.Load ("GUI/exit", typeof(Texture2D));
		if (!exitHigh)
			exitHigh = (Texture2D) Resources.Load ("GUI/exitHighlight", typeof(Texture2D));
		if (!test)
			test = (Texture2D) Resources.Load ("GUI/Test", typeof(Texture2D));
		if (!dream)
			dream = (Texture2D) Resources.Load ("GUI/dream", typeof(Texture2D));
		if (!coup)
			coup = (Texture2D) Resources.Load ("GUI/TheCoup", typeof(Texture2D));
		if (!school)
			school = (Texture2D) Resources.Load ("GUI/TheSchool", typeof(Texture2D));
		if (!credits) 
			credits = (Texture2D) Resources.Load ("GUI/Credits", typeof(Texture2D));
		if (!creditsDefault)
			creditsDefault = (Texture2D) Resources.Load("GUI/creditsDefault", typeof(Texture2D));
		if (!creditsHigh)
			creditsHigh = (Texture2D) Resources.Load ("GUI/creditsHighlighted", typeof(Texture2D));
		if (!creditsDesel)
			creditsDesel = (Texture2D) Resources.Load ("GUI/creditsDeselected", typeof(Texture2D));
		// Cleared because the static flag would otherwise carry over from an earlier visit to this
		// scene.
		showCredits = false;
	}
	
	// Update is called once per frame
	public virtual void Update () {

	}

	//sets up the GUI of the Main menu
	public virtual void OnGUI () {
		if (showCalib) {
			// Coordinates are absolute pixels for a 1280x720 layout; no scaling is applied here.
			GUI.DrawTexture(new Rect(0,0,1280,720), whiteTexture); //original texture as a backdrop for some GUI stuff
			GUI.DrawTexture (new Rect (0,0,1280,720), bgMain);
			Rect levelCheck = new Rect ();
			Rect micCheck = new Rect ();
			Rect creditCheck = new Rect ();
			// Declared outside the branches because the credits button at the end uses it on every
			// screen.
			Rect creditTextCheck = new Rect (41, 510, 210, 28);

			//if the credits game objet is visible or not
			if (showCredits){
				GUI.DrawTexture (new Rect (0,0,1280,720), bgMain);
				GUI.DrawTexture (new Rect (0,0,1280,720), credits);
				GUI.DrawTexture(creditTextCheck, creditsDefault);
				micCheck = new Rect (43, 310, 200, 20);
				GUI.DrawTexture(micCheck, micDesel);
				// The && short-circuits, so IsPressed draws the highlight only while the cursor is
				// over the button, which gives the hover effect; the click is read from the held
				// left button.
				if (micCheck.Contains (Event.current.mousePosition) && IsPressed (micCheck, micHigh)) {
					ResetBooleans();
					isMicScreen = true;
				}
				levelCheck = new Rect(43, 349, 200, 20);
				GUI.DrawTexture(levelCheck, levelDesel);
				if (levelCheck.Contains (Event.current.mousePosition) && IsPressed (levelCheck, levelHigh)) {
					ResetBooleans ();
					isLevelScreen = true;
				}
			} else if (!isMicScreen && !isLevelScreen) {
				GUI.DrawTexture(new Rect(0,0,1280,720), bgMain);
				micCheck = new Rect (43, 310, 200, 20);
				GUI.DrawTexture(micCheck, micDesel);
				if (micCheck.Contains (Event.current.mousePosition) && IsPressed (micCheck, micHigh)) {
					ResetBooleans();
					isMicScreen = true;
				}
				levelCheck = new Rect(43, 349, 200, 20);
				GUI.DrawTexture(levelCheck, levelDesel);
				if (levelCheck.Contains (Event.current.mousePosition) && IsPressed (levelCheck, levelHigh)) {
					ResetBooleans ();
					isLevelScreen = true;
				}
			} else if (isMicScreen) {
				// Maps the live level onto the slider scale; a dbValue of -50 gives (-50 + 100) *
				// 6 = 300 px.
				float mvMove = (MicHandle.dbValue + volLW) * volumeMulti; //gives appropriate volume levels 
				GUI.DrawTexture(new Rect(0,0,1280,720), micBG);
				levelCheck = new Rect(43, 349, 200, 20); //creates a check area for the level button
				GUI.DrawTexture(levelCheck, levelDesel);
				if (levelCheck.Contains (Event.current.mousePosition) && IsPressed (levelCheck, levelHigh)) {
					ResetBooleans();
					isLevelScreen = true;
				}

				GUI.color = new Color (1f, 0.3f, 0.3f); //tints the volume bar red
				GUI.DrawTexture (new Rect (xOffset, yOffset, mvMove, barHeight), whiteTexture); //draws white texture to emphasize visible speech area
				// Only the part above the minimum slider is repainted teal; with volMinBar 120 and
				// mvMove 300, a 180 px teal bar starts at x 465 and the first 120 px stay red.
				if (mvMove > volMinBar) {
					GUI.color = new Color (0.0f, 0.5f, 0.5f); //sets color to teal
					GUI.DrawTexture (new Rect (xOffset + volMinBar, yOffset, mvMove - volMinBar , barHeight), whiteTexture); //draws texture to confirm that volume level is normal
				}

				GUI.Label (new Rect (xOffset + 150, 150, 100, 40), "Volume");
				// Tint reset so the slider textures below are not drawn tinted.
				GUI.color = Color.white;

				// The minimum stays at least 30 px (5 dB) below the maximum. The min slider
				// updates first, so the max slider's lower bound already uses this frame's new
				// minimum.
				int[] minBar = createSlider (yOffset, volMinBar, volMinMouseDown, 0, volMaxBar - 30, redbar); //draws red slider
				volMinBar = minBar [0];
				// The drag state comes back as 1 or 0 and is stored between calls, so a drag
				// continues after the cursor leaves the handle.
				volMinMouseDown = minBar[1] != 0; 

				int[] maxBar = createSlider (yOffset, volMaxBar, volMaxMouseDown, volMinBar + 30, barMax, bluebar); //draws blue slider
				volMaxBar = maxBar[0];
				volMaxMouseDown = maxBar[1] != 0;


				//Save and Cancel buttons
				Rect saveCheck = new Rect (xOffset + 400, 600, 141, 37);
				// No hover test here, so the plain button is always drawn and the highlight is
				// layered on top below. Saving commits the thresholds and returns to the plain
				// menu.
				if (IsPressed(saveCheck, saveButton)) {
					setValues();
					ResetBooleans();
				}
				if (saveCheck.Contains(Event.current.mousePosition))
					GUI.DrawTexture (saveCheck, saveHighlight);
				Rect cancelCheck = new Rect (xOffset + 250, 600, 141, 37);
				// Cancel restores the sliders from the stored RealMicAnalysis values and stays on
				// this screen.
				if (IsPressed(cancelCheck, cancelButton))
					ResetValues();
				if (cancelCheck.Contains(Event.current.mousePosition))
					GUI.DrawTexture (cancelCheck, cancelHighlight);
			} else if (isLevelScreen) {
				micCheck = new Rect(43, 310, 200, 20);
				GUI.DrawTexture(micCheck, micDesel);
				if (micCheck.Contains (Event.current.mousePosition) && IsPressed (micCheck, micHigh)) {
					ResetBooleans();
					isMicScreen = true;
				}
				levelCheck = new Rect(43, 349, 200, 20);
				GUI.DrawTexture(levelCheck, levelDown);

				// Each level button commits the current slider positions, saved or not, before
				// loading the scene with that build index.
				if (GUI.Button(new Rect(130 + xOffset, 300, 128, 40), "Test Level", guiSkin.GetStyle("Button"))) {
					setValues();
					Application.LoadLevel(1);
				}

				if (GUI.Button(new Rect(600 + xOffset, 300, 128, 40), "Dream", guiSkin.GetStyle("Button"))) {
					setValues();
					Application.LoadLevel(3);
				}

				if (GUI.Button(new Rect(130 + xOffset, 640, 128, 40), "The Coup", guiSkin.GetStyle("Button"))) {
					setValues();
					Application.LoadLevel(4);
				}

				if (GUI.Button(new Rect(600 + xOffset, 640, 128, 40), "School Level", guiSkin.GetStyle("Button"))) {
					setValues();
					Application.LoadLevel(2);
				}

				GUI.DrawTexture(new Rect(30 + xOffset, 75, 356, 200), test);
				GUI.DrawTexture(new Rect(500 + xOffset, 75, 356, 200), dream);
				GUI.DrawTexture(new Rect(30 + xOffset, 420, 356, 200), coup);
				GUI.DrawTexture(new Rect(500 + xOffset, 420, 356, 200), school);

			}
			
			Rect startCheck = new Rect(41, 255, 210, 28);
			// The backing rectangle is dark grey on the level screen and black elsewhere.
			// GUI.color returns to white afterwards, so the button texture is untinted.
			if (!isMicScreen && isLevelScreen)
				GUI.color = new Color (0.09f, 0.09f, 0.09f);
			else
				GUI.color = Color.black;
			GUI.DrawTexture(startCheck, whiteTexture);
			GUI.color = Color.white;
			GUI.DrawTexture(startCheck, startSel);
			if (startCheck.Contains (Event.current.mousePosition) && IsPressed (startCheck, startHigh)) {
				// Loads build index 3 directly, without calling setValues.
				Application.LoadLevel(3);
			}

			Rect exitCheck = new Rect(35, 390, 210, 28);
			if (!isMicScreen && isLevelScreen)
				GUI.color = new Color (0.09f, 0.09f, 0.09f);
			else
				GUI.color = Color.black;
			GUI.DrawTexture(exitCheck, whiteTexture);
			GUI.color = Color.white;
			GUI.DrawTexture(exitCheck, exitSel);
			if (exitCheck.Contains (Event.current.mousePosition) && IsPressed (exitCheck, exitHigh)) {
				Application.Quit();
			}
			// The credits button is offered only outside the credits view, which draws
			// creditsDefault in its place.
			if (!showCredits) {
				GUI.DrawTexture (creditTextCheck, creditsDesel);
				if (creditTextCheck.Contains(Event.current.mousePosition) && IsPressed (creditTextCheck, creditsHigh)) {
					ResetBooleans();
					showCredits = true;
				}
			}
			

		}
		
	}
	
	
	//checks if something on screen has been pressed/hovered over
	public virtual bool IsPressed (Rect rect, Texture2D texture)
	{
		// Every caller gets the passed texture drawn, normal or highlight, as a side effect of the
		// check.
		GUI.DrawTexture (rect, texture);
		// GetMouseButton reports the button being held, not a click, so this stays true on every
		// OnGUI call while it is held.
		return Input.GetMouseButton (0) && rect.Contains (Event.current.mousePosition); //has been pressed and cursor is on button
	}
	
	public virtual void ResetValues ()
	{
		// Inverse of setValues, turning stored decibels back into pixels; for example, a minVol of
		// -80 gives (100 - 80) * 6 = 120.
		volMinBar = (volLW + RealMicAnalysis.minVol) * volumeMulti;
		volMaxBar = (volLW + RealMicAnalysis.maxVol) * volumeMulti;
	}
	
	public virtual void setValues ()
	{
		// Integer division truncates: a bar at 125 gives 125 / 6 = 20, so -80 dB, and the 5 px
		// remainder is lost.
		RealMicAnalysis.minVol = volMinBar/volumeMulti - volLW;
		RealMicAnalysis.maxVol = volMaxBar/volumeMulti - volLW;
	}
	
	//creates a slider that goes from left to right in the script
	public virtual int[] createSlider (int yOffset, int barXVal, bool mouseDown, int min, int max, Texture2D texture)
	{
		// The 22 px wide handle is placed at the bar value plus xOffset and reaches 20 px above
		// the level bar.
		Rect sliderButton = new Rect (barXVal + xOffset, yOffset - 20, 22, 123); //draws sliding button
		GUI.DrawTexture (sliderButton, texture);
		
		// Dragging starts when the held button is inside the handle and continues while the
		// passed-in mouseDown is true, even off the handle.
		if ((Input.GetMouseButton (0) && sliderButton.Contains (Event.current.mousePosition)) || mouseDown) { //has button been pressed
			
			// Only x is read, so Input.mousePosition's bottom-left origin does not matter.
			// Subtracting 10 roughly centres the handle under the cursor; a cursor at x 600 gives
			// 600 - 345 - 10 = 245.
			barXVal = (int)(Input.mousePosition.x - xOffset - 10); //move value of button
			
			// set value based on max and minimum bounds
			if(barXVal < min)
				barXVal = min;
			else if(barXVal > max)
				barXVal =  max;
			
			// The flag is set, then cleared at once if the button is already up, so releasing ends
			// the drag in that same call.
			mouseDown = true; //mouse button is down
			
			if (!Input.GetMouseButton(0))
				mouseDown = false; //mouse is up
		}
		// Both results travel in one int array; callers turn element 1 back into a bool.
		return new int[]{barXVal, mouseDown ? 1 : 0}; //return array since mouse button is now down & a new x area for bar has been selected
	}

	public virtual void ResetBooleans ()
	{
		// Clearing all three flags before one is set keeps a single screen selected.
		showCredits = false;
		isMicScreen = false;
		isLevelScreen = false;
	}
}
