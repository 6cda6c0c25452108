/*
 * Shows a movie texture on this object's renderer, and when playback stops or any key is pressed,
 * fades to black and loads the Menu scene.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{

	public MovieTexture movTexture;

	private bool done;

	void Start ()
	{
		renderer.enabled = false;

		renderer.material.mainTexture = movTexture;
		movTexture.Play();

		renderer.enabled = true;

		CameraFade.StartAlphaFade (Color.black, true, 1, 0);
	}

	void Update ()
	{
		if (!done) {
			// The done flag lets this branch run only once, so a held key cannot start a new fade
			// every frame.
			if (!movTexture.isPlaying || Input.anyKey) {
				print ("Done");
				done = true;
				CameraFade.StartAlphaFade (Color.black, false, 1, 0, delegate {
					Application.LoadLevel("Menu");
				});
			}
		}
	}
}
