/*
 * Holds a crosshair texture, its screen rectangle and a shared static flag.
 */
using UnityEngine;

public class GUICrosshair : MonoBehaviour{

	public Texture2D crosshairTexture;
	public Rect position;

	[System.NonSerialized]
	public static bool OriginalOn = true;
	
	
}
