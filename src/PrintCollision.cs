/*
 * Logs every collision this object's collider enters to the console.
 */
using UnityEngine;

public class PrintCollision : MonoBehaviour {
	void OnCollisionEnter (Collision collision) {
		print(collision);
	}
}
