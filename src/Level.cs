/*
 * A clickable label that steps the shared SceneManager's levelSelection through levelList,
 * wrapping back to 0, and shows the chosen entry as "Level: " plus its name.
 */
using UnityEngine;

public class Level : MonoBehaviour {

	private SceneManager sceneManager;

	void Start () {
		// Requires an object tagged "Scene Manager" carrying a SceneManager to exist when Start
		// runs.
		GameObject go = GameObject.FindGameObjectWithTag ("Scene Manager");
		sceneManager = go.GetComponent<SceneManager> ();

		gameObject.GetComponent <TextMesh>().text = "Level: " + sceneManager.levelList [sceneManager.levelSelection];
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
		sceneManager.levelSelection++;

		// With three levels, selection 2 becomes 3, reaches the length and resets to 0.
		if (sceneManager.levelSelection >= sceneManager.levelList.Length) {
			sceneManager.levelSelection = 0;
		}

		GetComponent<TextMesh> ().text = "Level: " + sceneManager.levelList [sceneManager.levelSelection];
	}
}
