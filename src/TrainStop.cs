/*
 * Applies large opposite local x forces and a negative local y force to two train carts each
 * physics step. For 10 seconds after a collider named "Train Stop" enters, it applies smaller,
 * reversed forces instead.
 */
using UnityEngine;

public class TrainStop : MonoBehaviour
{
	public GameObject trainCartA;
	public GameObject trainCartB;
	
	public GameObject[] leftHandDoors;
	public GameObject[] rightHandDoors;
	
	public bool toggle;
	
	private void OnTriggerEnter(Collider collider)
	{
		if(collider.name == "Train Stop"){
			// Re-entries during those 10 seconds do not extend the stop.
			if(!toggle){ toggle = true; Invoke("Reset", 10); }
		}
	}
	
	private void FixedUpdate()
	{		
		if(!toggle){
			trainCartA.rigidbody.AddRelativeForce(-2000000, -5000, 0);
			trainCartB.rigidbody.AddRelativeForce(2000000, -5000, 0);			
		}else{
			trainCartA.rigidbody.AddRelativeForce(40000, -1000, 0);
			trainCartB.rigidbody.AddRelativeForce(-40000, -1000, 0);	
		}
	}
	
	private void Reset(){ toggle = false; }
}
