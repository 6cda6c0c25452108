/*
 * Builds per-pad tables of key names for ten gamepad buttons once at startup, then each frame
 * prints which mapped pad buttons were just pressed. Start sizes every table to the number of
 * joysticks reported at that moment. On the Windows platforms it fills slot i only for a pad whose
 * reported name matches the single case in the switch; all other slots stay null. Update walks the
 * same slots, skips any pad whose A entry is null, and prints the button with a 1-based pad
 * number.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Each array is indexed in the order of Input.GetJoystickNames. Entry i holds a key name such
	/// as "joystick 2 button 0" for index 1, or null when that pad is unmapped.
	/// </summary>
	public string[] buttonA;
	public string[] buttonB;
	public string[] buttonX;
	public string[] buttonY;
	
	public string[] buttonLeftBumper;
	public string[] buttonRightBumper;
	
	public string[] buttonBack;
	public string[] buttonStart;
	
	public string[] buttonLeftAnalogue;
	public string[] buttonRightAnalogue;
	
	private void Start()
	{
		buttonA = new string[Input.GetJoystickNames().Length];
		buttonB = new string[Input.GetJoystickNames().Length];
		buttonX = new string[Input.GetJoystickNames().Length];
		buttonY = new string[Input.GetJoystickNames().Length];
		
		buttonLeftBumper = new string[Input.GetJoystickNames().Length];
		buttonRightBumper = new string[Input.GetJoystickNames().Length];
		
		buttonBack = new string[Input.GetJoystickNames().Length];
		buttonStart = new string[Input.GetJoystickNames().Length];
		
		buttonLeftAnalogue = new string[Input.GetJoystickNames().Length];
		buttonRightAnalogue = new string[Input.GetJoystickNames().Length];
		
		
		// Only this block assigns names, so on every other platform all entries stay null and
		// Update tests nothing.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WP8Player) {
			for(int i = 0; i < Input.GetJoystickNames().Length; i++){
				switch(Input.GetJoystickNames()[i]){
				case "Controller (XBOX 360 For Windows)":
					// Joystick key names count pads from 1, hence i+1. Buttons 0 to 9 map in a
					// fixed order: A, B, X, Y, the bumpers, Back, Start, then the two stick
					// clicks.
					buttonA[i] = "joystick " + (i+1) + " button 0";
					buttonB[i] = "joystick " + (i+1) + " button 1";
					buttonX[i] = "joystick " + (i+1) + " button 2";
					buttonY[i] = "joystick " + (i+1) + " button 3";
					
					buttonLeftBumper[i] = "joystick " + (i+1) + " button 4";
					buttonRightBumper[i] = "joystick " + (i+1) + " button 5";
					
					buttonBack[i] = "joystick " + (i+1) + " button 6";
					buttonStart[i] = "joystick " + (i+1) + " button 7";
					
					buttonLeftAnalogue[i] = "joystick " + (i+1) + " button 8";
					buttonRightAnalogue[i] = "joystick " + (i+1) + " button 9";
					break;
				}
			}
		}
		
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer
			|| Application.platform == RuntimePlatform.OSXWebPlayer) {
			for(int i = 0; i < Input.GetJoystickNames().Length; i++){
				switch(Input.GetJoystickNames()[i]){
				case "Controller (XBOX 360 For Windows)":
					break;
				}
			}
		}
	}
	
	private void Update()
	{
		// Only the pads counted in Start have entries; a pad plugged in later is not mapped, and a
		// pad left unmapped in Start (another name, or macOS) has no button names.
		for(int i = 0; i < buttonA.Length; i++){
			// Only buttonA is tested because all ten arrays are filled together in Start, so one
			// null check covers the whole pad.
			if(buttonA[i] == null){ continue; }
			if(Input.GetKeyDown(buttonA[i])){ print("A on Pad " + (i+1)); }
			if(Input.GetKeyDown(buttonB[i])){ print("B on Pad " + (i+1)); }
			if(Input.GetKeyDown(buttonX[i])){ print("X on Pad " + (i+1)); }
			if(Input.GetKeyDown(buttonY[i])){ print("Y on Pad " + (i+1)); }
			
			if(Input.GetKeyDown(buttonLeftBumper[i])){ print("Left Bumper on Pad " + (i+1)); }
			if(Input.GetKeyDown(buttonRightBumper[i])){ print("Right Bumper on Pad " + (i+1)); }
			
			if(Input.GetKeyDown(buttonBack[i])){ print("Back on Pad " + (i+1)); }
			if(Input.GetKeyDown(buttonStart[i])){ print("Start on Pad " + (i+1)); }
			
			if(Input.GetKeyDown(buttonLeftAnalogue[i])){ print("Left Analogue on Pad " + (i+1)); }
			if(Input.GetKeyDown(buttonRightAnalogue[i])){ print("Right Analogue on Pad " + (i+1)); }
		}
	}
}
