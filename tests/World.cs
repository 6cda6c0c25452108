/*
 * Builds scenes on a fresh host and drives them for the tests. Menu resets the host, builds the
 * scenes and loads the menu, and Level sets the player count on that menu's manager before loading
 * a level. Time passes only through Host.Frame, and Seconds converts seconds to frames at 0.02 s
 * each. Input helpers hold and release keys or send click, collision and trigger messages. Output
 * captures console text written during an action.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: the tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the example's scenes on a fresh engine and drives them as the engine would.
static class World
{
	/// <summary>
	/// Looked up by tag on every call, so after a load it returns whichever manager exists then.
	/// </summary>
	public static SceneManager Manager { get { return GameObject.FindWithTag("Scene Manager").GetComponent<SceneManager>(); } }

	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Host.Frame(2);
	}

	public static SceneManager Menu()
	{
		Host.Reset();
		Game.Scenes();
		Load("Menu");
		return Manager;
	}

	public static void Level(string scene, int players)
	{
		Menu().totalPlayers = players;
		Load(scene);
	}

	/// <summary>
	/// First throws when no fighter has that number, while Named returns null instead.
	/// </summary>
	public static Player Fighter(int number) { return GameObject.FindGameObjectsWithTag("Player").Select(o => o.GetComponent<Player>()).First(p => p.player == number); }

	/// <summary>
	/// Only untagged objects are searched.
	/// </summary>
	public static GameObject Named(string name) { return GameObject.FindGameObjectsWithTag("Untagged").FirstOrDefault(o => o.name == name); }

	/// <summary>
	/// At 0.02 s per frame, 1.1 s is 55 frames and 0.96 s is 48; anything under 0.01 s rounds to
	/// zero frames.
	/// </summary>
	public static void Seconds(float seconds) { Host.Frame((int)Math.Round(seconds / 0.02f)); }

	public static void Send(Component target, string message, object value = null) { target.gameObject.SendMessage(message, value); }

	/// <summary>
	/// A missing button makes Named return null, and then this call throws.
	/// </summary>
	public static void Click(string button) { Named(button).SendMessage("OnMouseUpAsButton", null); }

	/// <summary>
	/// The default hold lasts one frame, and the extra frame after release is when button-up can be
	/// read.
	/// </summary>
	public static void Press(string key, float seconds = 0.02f)
	{
		Host.Hold(key);
		Seconds(seconds);
		Host.Release(key);
		Host.Frame();
	}

	public static void Touch(Transform part, Collider other, Vector3 normal, Vector3 velocity, string message = "OnCollisionEnter")
	{
		Send(part, message, Host.Collision(other, normal, velocity));
	}

	public static void Ground(Player fighter)
	{
		foreach (string foot in new[] { "leftLeg", "rightLeg", "ball" }) Touch(fighter.part[foot], Named("Floor").collider, Vector3.up, Vector3.zero);
	}

	// A side-on blow from a plain 'rock' that deals the given damage: speed 20 along the normal, mass to suit.
	public static void Hit(Transform part, float damage)
	{
		GameObject rock = Body("Rock", new Vector3(0, 50, 0));
		// A damage of 10 gives a mass of 50.
		rock.rigidbody.mass = damage * 5;
		Touch(part, rock.collider, new Vector3(1, 0, 0), new Vector3(20, 0, 0));
	}

	public static void Kill(Player fighter)
	{
		// The trigger receives the chest's collider, and then 1.1 s passes.
		Send(Named("Kill Zone").transform, "OnTriggerStay", fighter.part["chest"].collider);
		Seconds(1.1f);
	}

	public static GameObject Body(string name, Vector3 position)
	{
		GameObject body = Game.Make(name, position);
		body.AddComponent<Rigidbody>();
		body.AddComponent<Collider>();
		return body;
	}

	public static string Output(Action act)
	{
		TextWriter before = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// The writer is restored in finally, so a failing assertion inside act does not leave
		// output captured.
		try { act(); }
		finally { Console.SetOut(before); }
		return output.ToString();
	}
}
