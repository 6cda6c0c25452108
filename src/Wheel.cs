/*
 * Pushes this body along its local -x once the accumulated delay beats a fresh random 0 to 59
 * draw, so every step after 60 s. A hit from outside the "Car" hierarchy zeroes the push.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
	public WheelCollider wheelA;
	public WheelCollider wheelB;
	public WheelCollider wheelC;
	public WheelCollider wheelD;
	
	public float current;
	public float speed;
	
	public float delay;
	
	private void FixedUpdate()
	{
		delay += Time.deltaTime;
		
		if(delay > Random.Range(0, 60)){
			rigidbody.AddRelativeForce(-Vector3.right * speed, ForceMode.Impulse);
		}
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.root.name != "Car"){
			speed = 0;			
		}
	}
}
