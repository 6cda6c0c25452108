/*
 * A clickable label that steps SceneManager.totalPlayers through 1 to 4 and shows the count in
 * words.
 */
using UnityEngine;

public class Players : MonoBehaviour {

	private SceneManager sceneManager;
	
	void Start () {
		GameObject go = GameObject.FindGameObjectWithTag ("Scene Manager");
		sceneManager = go.GetComponent<SceneManager> ();
		
		SetPlayers ();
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
		sceneManager.totalPlayers++;

		// A count of 4 increments to 5 and resets to 1; the cap is the literal 4, not
		// SceneManager.maxPlayers.
		if (sceneManager.totalPlayers > 4) {
			sceneManager.totalPlayers = 1;
		}

		SetPlayers ();
	}
	
	void SetPlayers()
	{
		string players = string.Empty;

		// Counts outside 1 to 4 match no case and leave the text empty.
		switch (sceneManager.totalPlayers) {
		case 1:
			players = "Players: One";
			break;
		case 2:
			players = "Players: Two";
			break;
		case 3:
			players = "Players: Three";
			break;
		case 4:
			players = "Players: Four";
			break;
		}
		
		GetComponent<TextMesh>().text = players;
	}
}
