/*
 * A clickable toggle for SceneManager.muteMusic that shows the muted or unmuted texture and saves
 * the choice in PlayerPrefs under "mute music" as the string "true" or "false".
 */
using UnityEngine;

public class MuteMusic : MonoBehaviour {

	private SceneManager sceneManager;
	
	public Texture2D notMutedTexture;
	public Texture2D mutedTexture;
	
	void Start () {
		GameObject go = GameObject.FindGameObjectWithTag ("Scene Manager");
		sceneManager = go.GetComponent<SceneManager> ();

		if (sceneManager.muteMusic) {
			renderer.material.mainTexture = mutedTexture;
		} else {
			renderer.material.mainTexture = notMutedTexture;
		}
	}
	
	void OnMouseEnter ()
	{
		transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
	
	void OnMouseExit()
	{
		transform.localScale = new Vector3(1, 1, 1);
	}
	
	void OnMouseUpAsButton()
	{
		// The shared flag is flipped first, so the texture and the saved string both follow the
		// new value; Music reads the flag every frame.
		sceneManager.muteMusic = !sceneManager.muteMusic;
		
		if (sceneManager.muteMusic) {
			renderer.material.mainTexture = mutedTexture;
			PlayerPrefs.SetString ("mute music", "true");
		} else {
			renderer.material.mainTexture = notMutedTexture;
			PlayerPrefs.SetString ("mute music", "false");
		}
		
		PlayerPrefs.Save ();
	}
}
