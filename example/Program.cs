// The start on the engine stand-in: from the Intro through the Menu to a two-player match in the Arena, round after
// round until the manager names the winner and goes back to the Menu.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	static void Say(string line) { Console.WriteLine("[" + Time.time.ToString("F2") + " s] " + line); }

	/// <summary>
	/// Runs frames until the condition holds; if it never holds, this never returns.
	/// </summary>
	static void RunUntil(Func<bool> done) { while (!done()) Host.Frame(); }

	/// <summary>
	/// Searches untagged objects only and takes the first one with the name, so an object given a
	/// tag is not found here.
	/// </summary>
	static GameObject Named(string name) { return GameObject.FindGameObjectsWithTag("Untagged").FirstOrDefault(o => o.name == name); }

	static void Main()
	{
		Game.Scenes();
		Application.LoadLevel("Intro");
		// Runs one frame so the requested scene is built before its name is printed.
		Host.Frame();
		Say("Scene: " + Application.loadedLevelName);
		RunUntil(() => Application.loadedLevelName == "Menu");
		Say("Scene: " + Application.loadedLevelName);
		// Runs one more frame so the Menu's scripts run Start before the buttons are clicked.
		Host.Frame();
		// Sending OnMouseUpAsButton stands in for a mouse click on the button.
		Named("Players").SendMessage("OnMouseUpAsButton", null);
		Say(Named("Players").GetComponent<TextMesh>().text + ", " + Named("Level").GetComponent<TextMesh>().text);
		Named("Start").SendMessage("OnMouseUpAsButton", null);
		RunUntil(() => Application.loadedLevelName != "Menu");
		SceneManager manager = GameObject.FindWithTag("Scene Manager").GetComponent<SceneManager>();
		while (Application.loadedLevelName == "Arena") Round(manager);
		Say("Scene: " + Application.loadedLevelName + ", lives " + string.Join(", ", manager.score));
	}

	// Player 0 runs and punches Player 1 on the head; then the kill zone takes Player 1.
	static void Round(SceneManager manager)
	{
		Say("Scene: " + Application.loadedLevelName + ", lives " + string.Join(", ", manager.score));
		Host.Frame();
		// The Where keeps only objects that have a live Player.
		Player[] fighters = GameObject.FindGameObjectsWithTag("Player").Select(o => o.GetComponent<Player>()).Where(p => p).ToArray();
		Say("Fighters: " + string.Join(", ", fighters.Select(f => f.name)));
		Collider floor = Named("Floor").collider;
		// Reports floor contacts to each fighter's legs and ball, as the engine would when they
		// touch the floor.
		foreach (Player fighter in fighters)
			foreach (string foot in new[] { "leftLeg", "rightLeg", "ball" })
				fighter.part[foot].gameObject.SendMessage("OnCollisionEnter", Host.Collision(floor, Vector3.up, Vector3.zero));
		Player attacker = fighters[0], target = fighters[1];
		// Pushes pad 1's first axis fully for 10 frames, which is 0.2 s of game time.
		Host.SetAxis("Joy1 Axis 1", 1);
		Host.Frame(10);
		Say(attacker.name + ": " + attacker.state + " toward " + attacker.direction);
		Host.SetAxis("Joy1 Axis 1", 0);
		// Holds the button for 5 frames, then waits 13 more frames (0.26 s) before the hit is
		// raised.
		Host.Hold("joystick 1 button 4");
		Host.Frame(5);
		Host.Release("joystick 1 button 4");
		Host.Frame(13);
		Transform fist = attacker.part["leftHand"];
		Say(attacker.name + " punches: its " + fist.name + " is tagged " + fist.tag);
		target.part["head"].gameObject.SendMessage("OnCollisionEnter", Host.Collision(fist.collider, new Vector3(0, 0, -1), new Vector3(0, 0, -20)));
		Say(target.name + " is hit on the head: health " + target.GetComponent<HealthAndStamina>().health);
		Named("Kill Zone").SendMessage("OnTriggerStay", target.part["chest"].collider);
		// 55 frames give 1.1 s of game time at a time scale of 1.
		Host.Frame(55);
		Say(target.name + " in the kill zone: " + target.state + ", lives " + string.Join(", ", manager.score));
		GameObject winner = Named("text");
		if (winner) Say(winner.GetComponent<GUIText>().text.Replace("\n", ""));
		// Waits until a scene load has removed the attacker.
		RunUntil(() => attacker == null);
	}
}
