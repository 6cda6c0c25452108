/*
 * Plays this object's audio and copies SceneManager.muteMusic onto audio.mute every frame, so a
 * toggle elsewhere takes effect at once.
 */
using UnityEngine;

public class Music : MonoBehaviour {

	private SceneManager sceneManager;
	
	void Start () {
		GameObject go = GameObject.FindGameObjectWithTag ("Scene Manager");
		sceneManager = go.GetComponent<SceneManager> ();

		audio.mute = sceneManager.muteMusic;
		audio.Play ();
	}

	void Update ()
	{
		audio.mute = sceneManager.muteMusic;
	}
}
