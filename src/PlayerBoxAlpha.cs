/*
 * Turns PlayerHealth.alpha into a target: above 0.6 gives 1, above 0.2 passes through unchanged,
 * below 0.2 gives 0, and exactly 0.2 keeps the previous target. Each frame iTween fades the
 * material alpha and audio volume toward that target.
 */
using UnityEngine;

[System.Serializable]
public class PlayerBoxAlpha : MonoBehaviour
{
	
	public float materialAlpha;
	public float targetAlpha;
	public float loseSound;
	
	// Use this for initialization
	void Start () 
	{
		materialAlpha = PlayerHealth.alpha;
		targetAlpha = 0;
		loseSound = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float setAlpha = PlayerHealth.alpha;
		
		if(setAlpha > 0.6f)
		{
			targetAlpha = 1;
		}
		else if(setAlpha > 0.2f)
		{
			targetAlpha = setAlpha;
		}
		else if(setAlpha < 0.2f)
		{
			targetAlpha = 0;
		}
		
		iTween.FadeTo(gameObject, targetAlpha, 1);
		iTween.AudioTo (gameObject, targetAlpha, 1f, 3f);
	}
}
