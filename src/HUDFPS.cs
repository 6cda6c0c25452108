using UnityEngine;

/// <summary>
/// Heads-Up Display FPS - provides an accurate FPS counter to show
/// current responsiveness.
/// </summary>
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	public bool showOnStart = false;
	public Vector3 screenPosition = new Vector3 (1, 1, 0);
	public AudioClip beep;

	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	void Start ()
	{
		// GUIText reads this as viewport coordinates, so (1, 1) is the top right corner.
		transform.position = screenPosition;
		if (!guiText)
		{
			Debug.Log ("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		// Setting the visibility of the FPS at startup based on the editor variable
		if (!showOnStart)
		{
			guiText.enabled = false;
		}
		else
		{
			guiText.enabled = true;
		}
		timeleft = updateInterval;
	}

	void Update ()
	{
		if (cInput.GetKeyDown ("Show / Hide Framerate"))
		{
			guiText.enabled = !guiText.enabled;
		}

		if (guiText.enabled)
		{
			timeleft -= Time.deltaTime;
			// Adds this frame's rate scaled by timeScale, so a paused game reads 0.
			accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
			++frames;
			// Interval ended - update GUI text and start new interval
			if (timeleft <= 0.0)
			{
				// Average of the per-frame rates, e.g. 30 frames each at 60 fps give 60.
				float fps = Mathf.Round (accum / frames);
				guiText.text = "" + fps;

				// Set the colour appropriately for the data received
				if (fps >= 10 && fps < 30)
				{
					guiText.material.color = new Color (1, 1, 0, 0.25f);
					// The beep is skipped while a sound is still playing, so beeps don't stack.
					if (!audio.isPlaying)
					{
						audio.volume = 0.2f;
						audio.PlayOneShot (beep);
					}
				}
				else if (fps < 10)
				{
					guiText.material.color = new Color (1, 0, 0, 0.25f);

					if (!audio.isPlaying)
					{
						audio.volume = 1.0f;
						audio.PlayOneShot (beep);
					}
				}
				else
				{
					guiText.material.color = new Color (0, 1, 0, 0.25f);
				}

				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
		}
	}
}
