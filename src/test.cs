/*
 * Logs the name of the topmost ancestor of any collider entering this trigger.
 */
using UnityEngine;

public class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider collider) {
		Transform t = collider.transform;
         
        while (t.parent != null)
        {
            t = t.parent;
        }
        
		Debug.Log(t.name);
	
	}
}
