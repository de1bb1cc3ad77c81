// Stand-in for the iTween tweening library: the two calls the game makes, set at once instead of tweened.
using UnityEngine;

public class iTween : MonoBehaviour
{
	// sets the alpha of the object's material colour
	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Renderer r = target.renderer;
		if (!r) return;
		Color c = r.material.color;
		r.material.color = new Color(c.r, c.g, c.b, alpha);
	}

	// sets the volume and pitch of the object's AudioSource
	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		AudioSource source = target.audio;
		if (!source) return;
		source.volume = volume;
		source.pitch = pitch;
	}
}
