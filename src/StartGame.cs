/*
 * A start button for the menu. It grows on hover, fades out and loads the scene manager's selected
 * level on click, and fades out then quits on Escape.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
	private SceneManager sceneManager;
	
	private void Start()
	{
		// Start expects an object tagged "Scene Manager" with a SceneManager.
		GameObject sceneManagerController = GameObject.FindGameObjectWithTag("Scene Manager");
		sceneManager = sceneManagerController.GetComponent<SceneManager>();
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)){
			CameraFade.StartAlphaFade(Color.black, false, 1f, 0, () => { Application.Quit(); } );
		}
	}
	
	private void OnMouseEnter()
	{
		transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
	
	private void OnMouseExit()
	{
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	private void OnMouseUpAsButton()
	{
		// The level is looked up inside the callback, not at click time, so the selection current
		// when the callback runs is the one loaded.
		CameraFade.StartAlphaFade(Color.black, false, 1f, 0, () => { Application.LoadLevel(sceneManager.levelList[sceneManager.levelSelection]); } );
	}
}
