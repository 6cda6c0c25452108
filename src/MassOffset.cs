/*
 * Replaces this rigidbody's local center of mass once, at startup.
 */
using UnityEngine;

public class MassOffset : MonoBehaviour
{
	public Vector3 newCenterOfMass;
	
	void Start()
	{
		rigidbody.centerOfMass = newCenterOfMass;
	}
}
