/*
 * Shows elapsed time in a GUIText. Counting starts once a player's root leaves this trigger, and
 * it stops for good when one enters it, since neither flag is ever cleared.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
	private float timer;
	private bool stopClock;
	private bool startClock;
	public GUIText text;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!stopClock && startClock){
			timer += Time.deltaTime;
		}
		// The text refreshes every frame, so it reads 0 until counting starts.
		text.text = timer.ToString();
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.transform.root.tag == "Player"){
			stopClock = true;
			print("Stop");
		}
	}
	void OnTriggerExit(Collider collider) {
		if(collider.transform.root.tag == "Player"){
			startClock = true;
			print ("Start");
		}
	}
}
