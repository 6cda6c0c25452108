/*
 * Hovering enlarges this object to 1.2 scale; a click starts a black camera fade with a callback
 * that quits the application.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{

	void OnMouseEnter ()
	{
		transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}

	void OnMouseExit ()
	{
		transform.localScale = new Vector3(1, 1, 1);
	}

	void OnMouseDown ()
	{
		CameraFade.StartAlphaFade (Color.black, false, 1f, 0f, delegate {
			Application.Quit();
		});
	}
}
