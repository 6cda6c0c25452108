// Replaces the cInput input asset: actions bound to keys or pad axes, and axes made of two actions, read through
// UnityEngine.Input.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class cInput
{
	public static float deadzone;
	private static readonly Dictionary<string, string> inputs = new Dictionary<string, string>();
	private static readonly Dictionary<string, Axis> axes = new Dictionary<string, Axis>();

	private class Axis
	{
		public string negative, positive;
	}

	public static void SetKey(string action, string input) { inputs[action] = input; }

	public static void SetAxis(string axis, string negativeAction, string positiveAction, float gravity, float sensitivity)
	{
		axes[axis] = new Axis { negative = negativeAction, positive = positiveAction };
	}

	// "Joy1 Axis 2-" names a pad axis and its direction; anything else names a key as a KeyCode does.
	private static bool IsAxis(string input) { return Regex.IsMatch(input, @"^Joy\d+ Axis \d+[+-]$"); }

	private static string KeyName(string input)
	{
		if (input == "Minus") return "-";
		if (input == "Equals") return "=";
		return Regex.Replace(input, @"^Joystick(\d+)Button(\d+)$", "joystick $1 button $2").ToLower();
	}

	// How far the action's input is held: a key 0 or 1, an axis its value past the deadzone in its direction.
	private static float Strength(string action)
	{
		string input;
		if (!inputs.TryGetValue(action, out input)) return 0;
		if (!IsAxis(input)) return Input.GetKey(KeyName(input)) ? 1 : 0;
		float value = Input.GetAxis(input.Substring(0, input.Length - 1)) * (input.EndsWith("-") ? -1 : 1);
		return value > deadzone ? value : 0;
	}

	private static bool Key(string action, System.Func<string, bool> read)
	{
		string input;
		return inputs.TryGetValue(action, out input) && !IsAxis(input) && read(KeyName(input));
	}

	public static bool GetButton(string action) { return Strength(action) > 0; }
	public static bool GetButtonDown(string action) { return Key(action, Input.GetKeyDown); }
	public static bool GetButtonUp(string action) { return Key(action, Input.GetKeyUp); }
	public static bool GetKeyDown(string action) { return GetButtonDown(action); }

	// How far the positive action is held, less the negative one.
	public static float GetAxis(string axisName)
	{
		Axis axis;
		if (!axes.TryGetValue(axisName, out axis)) return 0;
		return Strength(axis.positive) - Strength(axis.negative);
	}
}

// Replaces the cInput asset's key-binding window: ToggleGUI shows or hides it.
public static class cGUI
{
	public static bool showing { get; private set; }

	public static void ToggleGUI() { showing = !showing; }
}
