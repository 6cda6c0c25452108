/*
 * A menu button that grows on hover. On click, it switches the scene manager to rezzed mode with
 * this object's lives, then fades to black and loads the first rezzed level.
 */
using UnityEngine;

public class Rezzed : MonoBehaviour
{
	private SceneManager sceneManager;
	public int lives;
	
	private void Start()
	{
		// Start expects an object tagged "Scene Manager" that carries a SceneManager, which the
		// click handler uses.
		GameObject sceneManagerController = GameObject.FindGameObjectWithTag("Scene Manager");
		sceneManager = sceneManagerController.GetComponent<SceneManager>();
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
		sceneManager.rezzedSelectedLevel = 0;
		sceneManager.rezzed = true;
		sceneManager.startingLives = lives;
		
		// The name is read right after the index is set to 0, so it is always the list's first
		// entry. It is captured before the fade, and the callback loads that name.
		string level = sceneManager.rezzedLevelList[sceneManager.rezzedSelectedLevel];
		CameraFade.StartAlphaFade(Color.black, false, 1f, 0, () => { Application.LoadLevel(level); } );
	}
}
