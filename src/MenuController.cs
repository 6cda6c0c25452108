/*
 * Runs a list of 3D menu buttons, where buttons and actions are parallel arrays indexed by
 * selection. In gameplay, escape or any Start button toggles the menu, and time stops while it is
 * shown. Up/down keys or any left stick move the selection with a short real-time delay between
 * steps, and hovering the mouse over a button also selects it. Enter, return, an A button, or a
 * click on the selected button runs that button's action, which hides the menu and may fade to
 * black before loading a level or quitting.
 */
using UnityEngine;
using System.Collections;

/* This script handles most of the system aspects of the game, including input, quitting the game and reloading levels, as well as
 * handling important system variables like time passing in the level*/

[RequireComponent(typeof(AudioSource))]
public class MenuController : MonoBehaviour
{
	public GameObject[] buttons;
	public Actions[] actions;
	public Color defaultColor = new Color(0.5f, 0.5f, 0.5f);
	public Color highlightColor = new Color(1.0f, 1.0f, 1.0f);
	public int selection;
	private int lastSelection;
	public bool mainMenu;
	private float inputDelay = 0.1f;
	private bool acceptInput = true;
	private double lastInputTime;
	private bool menuShown = false;
	public AudioClip audioAccept;
	public AudioClip audioSelect;
	public LayerMask layerMask;

	// Match the string names of the actions defined above. Guarantees order, etc. (useful when checking input actions, etc.)
	public enum Actions
	{
		ResumeGame,
		RestartLevel,
		ExitToMainMenu,
		ExitToDesktop,
		StoryMode,
		BattleMode,
		Options
	}

	void Start ()
	{
		// Gameplay starts with the menu hidden, the main menu starts with it visible, and
		// menuShown records the resulting renderer state.
		if (!mainMenu)
		{							// Hiding the cursor in gameplay mode
			Screen.showCursor = false;
			menuShown = HideMenuRenderer (true);
		}
		else
		{
			Screen.showCursor = true;
			menuShown = HideMenuRenderer (false);
		}
	
		CameraFade.StartAlphaFade (Color.black, true, 1, 0.5f);
	}

	void Update ()
	{
		if (!mainMenu)
		{
            if (Input.GetKeyDown("escape") || Input.GetButtonDown("Start_1") || Input.GetButtonDown("Start_2") || Input.GetButtonDown("Start_3") || Input.GetButtonDown("Start_4"))
            {
                // The toggle's return value, this object's renderer visibility, becomes the new
                // shown state.
                menuShown = HideMenuRenderer();
                audio.PlayOneShot(audioAccept, 0.5f);
            }
		}
		if (menuShown)
		{
			if (acceptInput)
			{
				if (!mainMenu)
					Time.timeScale = 0;

                // If down and up are both pressed, down wins; any stick tilt below or above zero
                // counts as a step.
                if (Input.GetKey("down") || Input.GetAxis("L_YAxis_1") < 0 || Input.GetAxis("L_YAxis_2") < 0 || Input.GetAxis("L_YAxis_3") < 0 || Input.GetAxis("L_YAxis_4") < 0)
				{
					selection++;
					
					// With four buttons, selection goes 3 to 4 and wraps to 0.
					if (selection >= buttons.Length)
					{
						selection = 0;         // Cycle around
					}
					
					acceptInput = false;
					lastInputTime = Time.realtimeSinceStartup;
				}
                else if (Input.GetKey("up") || Input.GetAxis("L_YAxis_1") > 0 || Input.GetAxis("L_YAxis_2") > 0 || Input.GetAxis("L_YAxis_3") > 0 || Input.GetAxis("L_YAxis_4") > 0)
				{
					selection--;
					
					if (selection < 0)
					{
						selection = buttons.Length - 1; //Cycle around
					}
					
					acceptInput = false;
					lastInputTime = Time.realtimeSinceStartup;
				}
			}
			else
			{
				// Real time is used because Time.timeScale is 0 while the gameplay menu is shown,
				// which freezes scaled time.
				float currentTime = Time.realtimeSinceStartup;
				
				if (currentTime > lastInputTime + inputDelay)
				{
					acceptInput = true;
				}
			}
			
			// Hovering can overwrite selection here, before the highlight and accept checks read
			// it.
			Transform hovered = MouseCheck();
			
			// This sound plays for keyboard, stick and mouse-hover changes alike.
			if (selection != lastSelection)
			{
				audio.PlayOneShot(audioSelect, 0.5f);
			}
			
			lastSelection = selection;
			
            // Display the selection
            for (int i = 0; i < buttons.Length; i++)
			{
				if (selection == i)
				{
					buttons[i].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
					buttons[i].renderer.material.SetColor("_Emission", highlightColor);
                    buttons[i].renderer.material.SetColor("_Color", highlightColor);
				}
				else
				{
                    buttons[i].transform.localScale = new Vector3(1, 1, 1);
					buttons[i].renderer.material.SetColor("_Emission", defaultColor);
                    buttons[i].renderer.material.SetColor("_Color", defaultColor);
				}
			}

            // Every action hides the menu, so menuShown turns false and a held key acts only once.
            if (Input.GetKey("enter") || Input.GetKey("return") || Input.GetButton("A_1") || Input.GetButton("A_2") || Input.GetButton("A_3") || Input.GetButton("A_4")|| (Input.GetMouseButtonDown(0) && hovered == buttons[selection].transform))
			{
				audio.PlayOneShot(audioAccept, 0.5f);
				
				// actions must be at least as long as buttons, since it is indexed by the same
				// selection.
				switch (actions[selection])
				{
				case Actions.ResumeGame:
					menuShown = HideMenuRenderer(true);
					break;
					
				case Actions.RestartLevel:
					menuShown = HideMenuRenderer(true);

                    // Fade black
                    CameraFade.StartAlphaFade(Color.black, false, 1, 0, () => { Application.LoadLevel(Application.loadedLevel); });

					break;

				case Actions.ExitToMainMenu:
					menuShown = HideMenuRenderer(true);

                    // Fade black
                    CameraFade.StartAlphaFade(Color.black, false, 1, 0, () => { Application.LoadLevel("Menu"); });

					break;

				case Actions.ExitToDesktop:
					menuShown = HideMenuRenderer(true);
					// Fade black and quit
                    CameraFade.StartAlphaFade(Color.black, false, 1, 0, () => { Application.Quit(); });

					break;

                // Load story mode
                case Actions.StoryMode:
                    menuShown = HideMenuRenderer(true);
                    // Fade black and load
                    CameraFade.StartAlphaFade(Color.black, false, 1, 0, () => { Application.LoadLevel(1); });

                    break;

                // Load Battle mode
                case Actions.BattleMode:
                    menuShown = HideMenuRenderer(true);
                    // Fade black and load
                    CameraFade.StartAlphaFade(Color.black, false, 1, 0, () => { Application.LoadLevel(2); });

                    break;

				case Actions.Options:
					menuShown = HideMenuRenderer(true);
					break;
				}
			}
		}
		else
		{
			// Each frame while the gameplay menu is hidden, normal time is restored.
			if (!mainMenu)
				Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Passing true hides every button and this object, false shows them; the result is this
	/// object's renderer state, true when the menu is visible.
	/// </summary>
	bool HideMenuRenderer(bool hide)
	{
		if (hide)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].renderer.enabled = false;
			}
			
			renderer.enabled = false;
		}
		else
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].renderer.enabled = true;
			}
			
			renderer.enabled = true;
		}
		
		return renderer.enabled;
	}

	// Toggle the display, return the result
	bool HideMenuRenderer()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			// Each renderer is flipped on its own rather than set to a shared value.
			buttons[i].renderer.enabled = !buttons[i].renderer.enabled;
		}
		
		renderer.enabled = !renderer.enabled;
		
		return renderer.enabled;
	}
	
	// This function handles waiting and resetting the scene
	IEnumerator ReloadLevel(float delay)
	{
		// WaitForSeconds runs on scaled time, so the time scale is restored first or the wait
		// would not end while paused.
		Time.timeScale = 1;
		yield return new WaitForSeconds(delay);

        // Reset by loading the current absolute level
        Application.LoadLevel(Application.loadedLevel);

	}

	Transform MouseCheck()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		// Casts at most 100 units against layerMask, and a hit on a button makes that button the
		// selection; with no hit, the returned transform is null.
		if (Physics.Raycast(ray, out hit, 100.0f, layerMask))
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				if (hit.transform == buttons[i].transform)
				{
					selection = i;
				}
			}
		}

		return hit.transform;
	}
}
