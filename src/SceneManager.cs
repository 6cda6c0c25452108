/*
 * A shared game-state object that persists across scenes: it keeps one instance alive with
 * DontDestroyOnLoad, holds the menu settings that other scripts read and change, and registers
 * cInput bindings for up to maxPlayers gamepads. In multiplayer levels it tracks lives in score
 * and draws a GUIText scoreboard. When one or no player objects remain, it restarts the level or
 * declares a winner. OnLevelWasLoaded clears the per-level toggle and either rebuilds the
 * scoreboard or resets the scores.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{

	public string[] levelList;
	public string[] rezzedLevelList;
	public int rezzedSelectedLevel;
	public int levelSelection;
	public int startingLives = 5;
	public int totalPlayers = 1;
	public int maxPlayers = 4;
	public int[] score;
	public GameObject[] scoreboard;
	public GUIText[] scoreboardText;
	public Color[] guiTextColor;
	public string currentScene;
	public bool muteMusic;
	/// <summary>
	/// ready guards the one-time scoreboard creation in Awake; toggle makes the end-of-round logic
	/// in Update run once per loaded level, until OnLevelWasLoaded clears it.
	/// </summary>
	private bool ready;
	private bool toggle;
	public Font guiFont;
	public Font guiEndFont;
	public bool menu;
	public bool toggleHealth;
	public AudioSource music;
	public GUISkin skin;
	public bool rezzed;

	void Awake ()
	{
		GameObject[] go = GameObject.FindGameObjectsWithTag ("Scene Manager");

		// A copy in a later-loaded scene also finds the persisted instance, so it destroys itself
		// and the first instance survives.
		if (go.Length > 1) {
			Destroy (gameObject);
			return;
		}

		string thisScene = Application.loadedLevelName;

		ResetScore ();

		if (thisScene != "Menu" && !ready) {
			CreateScoreboard ();
			ready = true;
		}

		DontDestroyOnLoad (transform.gameObject);

		// The setting is stored as the string "true" or "false"; any other stored value leaves
		// muteMusic at its inspector value.
		if (!PlayerPrefs.HasKey ("mute music")) {
			PlayerPrefs.SetString ("mute music", "false");
		}

		if (PlayerPrefs.GetString ("mute music") == "false") {
			muteMusic = false;
		}

		if (PlayerPrefs.GetString ("mute music") == "true") {
			muteMusic = true;
		}
	}

	void Start ()
	{
		float gravity = 5.0f;
		float sensitivity = 5.0f;

		cInput.deadzone = 0.1f;

		cInput.SetKey ("Restart Level", "R");
		cInput.SetKey ("Show / Hide Framerate", "F");
		cInput.SetKey ("Decrease Time Speed", "Minus");
		cInput.SetKey ("Increase Time Speed", "Equals");

		// For i from 1 to maxPlayers, this builds names such as "P1 Up" bound to joystick i's axes
		// and buttons, and composes the Vertical and Horizontal axes with gravity and sensitivity
		// 5.
		for (int i = 1; i <= maxPlayers; i++) {
			cInput.SetKey ("P" + i + " Up", "Joy" + i + " Axis 2-");
			cInput.SetKey ("P" + i + " Down", "Joy" + i + " Axis 2+");
			cInput.SetAxis ("P" + i + " Vertical", "P" + i + " Down", "P" + i + " Up", gravity, sensitivity);
			
			cInput.SetKey ("P" + i + " Left", "Joy" + i + " Axis 1-");
			cInput.SetKey ("P" + i + " Right", "Joy" + i + " Axis 1+");
			cInput.SetAxis ("P" + i + " Horizontal", "P" + i + " Left", "P" + i + " Right", gravity, sensitivity);
			
			cInput.SetKey ("P" + i + " Left Punch & Grab", "Joystick" + i + "Button4");
			cInput.SetKey ("P" + i + " Right Punch & Grab", "Joystick" + i + "Button5");
			cInput.SetKey ("P" + i + " Jump", "Joystick" + i + "Button0");
			cInput.SetKey ("P" + i + " Duck", "Joystick" + i + "Button1");
			cInput.SetKey ("P" + i + " Action", "Joystick" + i + "Button2");
			cInput.SetKey ("P" + i + " Gesture", "Joystick" + i + "Button3");
		}
	}

	void Update ()
	{
		string thisScene = Application.loadedLevelName;

		if (Input.GetKeyDown (KeyCode.Tab)) {
			menu = !menu;
			cGUI.ToggleGUI();
		}

		// In the Menu scene, scores reset every frame, so a change to totalPlayers there resizes
		// score before a level loads.
		if (thisScene == "Menu") {
			ResetScore ();
			ready = false;
		} else if (totalPlayers > 1) {
			UpdateScoreboard ();

			GameObject[] players = GameObject.FindGameObjectsWithTag ("Player");
			GameObject[] playersFake = GameObject.FindGameObjectsWithTag ("Player (Dont Track)");
			// Both player tags are counted, and one or none left ends the round.
			int remainingPlayers = players.Length + playersFake.Length;

			if (remainingPlayers <= 1 && !toggle) {			

				print ("Restarting Level");
				toggle = true;

				int dead = 0;
				int alive = 0;

				// A player is out when their lives are 0 or less. For example, 3 players with
				// scores 0, 2, 0 give dead = 2 = totalPlayers - 1, so Player 2 wins; any other
				// count reloads the same level after a fade.
				for (int i = 0; i < totalPlayers; i++) {
					if (score [i] <= 0) {
						dead++;
					}
				}

				if (dead == totalPlayers - 1) {
					ShowScore (true);

					GameObject go = new GameObject ("text");
					GUIText guiText = (GUIText)go.AddComponent (typeof(GUIText));

					guiText.alignment = TextAlignment.Center;
					guiText.anchor = TextAnchor.MiddleCenter;
					guiText.transform.position = new Vector3 (0.5f, 0.5f, 0);

					// alive ends as the last index that still has lives, and is shown counting
					// from 1.
					for (int i = 0; i < totalPlayers; i++) {
						if (score [i] > 0) {
							alive = i;
						}
					}

					guiText.text = "Player " + (alive + 1) + "\n Wins";
					guiText.font = guiEndFont;
					guiText.color = guiTextColor [alive];

					if (!rezzed) {
						CameraFade.StartAlphaFade (Color.black, false, 1f, 6f, delegate {
							Application.LoadLevel("Menu");
						});
					} else {
						// In rezzed mode, play moves through rezzedLevelList, wrapping to 0 past
						// the end, and the scores reset 5 s later instead of the game returning to
						// Menu.
						rezzedSelectedLevel++;

						if (rezzedSelectedLevel > rezzedLevelList.Length - 1) {
							rezzedSelectedLevel = 0;
						}

						// The name is held in a local, so the callback loads the level chosen at
						// this moment.
						string level = rezzedLevelList[rezzedSelectedLevel];

						Invoke("ResetScore", 5.0f);

						CameraFade.StartAlphaFade (Color.black, false, 1f, 6f, delegate {
							Application.LoadLevel(level);
						});

						print ("Loading New Level");
					}
				} else {
					CameraFade.StartAlphaFade (Color.black, false, 1f, 3f, delegate {
						Application.LoadLevel(Application.loadedLevel);
					});
				}
			}
		}
	}

	/// <summary>
	/// This parameterless overload is the one Invoke("ShowScore") in CreateScoreboard reaches, and
	/// it hides every label.
	/// </summary>
	void ShowScore ()
	{
		for (int i = 0; i < scoreboardText.Length; i++) {
			scoreboardText [i].enabled = false;
		}
	}

	void ShowScore (bool show)
	{
		for (int i = 0; i < scoreboardText.Length; i++) {
			scoreboardText [i].enabled = show;
		}
	}

	void OnLevelWasLoaded ()
	{
		string thisScene = Application.loadedLevelName;

		toggle = false;

		CameraFade.StartAlphaFade (Color.black, true, 1f, 0.5f);

		if (score.Length <= 0) {
			ResetScore ();
		}

		// Multiplayer levels keep their scores here, so lives carry over across restarts; Menu and
		// single-player scenes reset to startingLives.
		if (thisScene != "Menu" && totalPlayers > 1) {
			CreateScoreboard ();
		} else {
			ResetScore ();
		}
	}

	void ResetScore ()
	{
		// Creates one entry per current player, each set to startingLives (5 by default).
		score = new int[totalPlayers];

		for (int i = 0; i < score.Length; i++) {
			score [i] = startingLives;
		}
	}

	void CreateScoreboard ()
	{
		// The arrays are sized from score, so ResetScore must have run with the current
		// totalPlayers first.
		scoreboard = new GameObject[score.Length];
		scoreboardText = new GUIText[score.Length];
		guiTextColor = new Color[score.Length];

		for (int i = 0; i < score.Length; i++) {
			scoreboard [i] = new GameObject ("Scoreboard (Player " + i + ")");
			scoreboardText [i] = (GUIText)scoreboard [i].AddComponent (typeof(GUIText));

			scoreboardText [i].alignment = TextAlignment.Center;
			scoreboardText [i].anchor = TextAnchor.UpperCenter;

			Vector3 position = new Vector3 (0, 1, 0);

			// Spreads the labels evenly along the top of the viewport; with 3 players, x is 0.25,
			// 0.5 and 0.75.
			position.x = 1.0f / (totalPlayers + 1.0f) * (i + 1.0f);

			scoreboardText [i].transform.position = position;
			scoreboardText[i].font = guiFont;
		}

		ShowScore(true);
		// The labels show for 6 s, and then the parameterless ShowScore hides them.
		Invoke("ShowScore", 6f);
	}

	/// <summary>
	/// Copies each player's life count and colour into their label, every frame in multiplayer
	/// levels.
	/// </summary>
	void UpdateScoreboard ()
	{
		for (int i = 0; i < score.Length; i++) {
			scoreboardText [i].color = guiTextColor [i];
			scoreboardText [i].text = score [i].ToString ();
		}
	}
}
