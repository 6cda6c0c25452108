/*
 * Thrusts an arrow along its local up axis with a fading impulse each physics step, and on
 * entering any trigger other than its own hierarchy or one named ball, pins itself there with a
 * fixed joint.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	private bool hit;
	public float force = 2;

	private void Start()
	{
	}

	private void FixedUpdate()
	{	
		if(!hit){
			// Thrust falls by one per second, so the default force of 2 reaches zero after two
			// seconds.
			force -= Time.deltaTime;
			if(force < 0){ force = 0; }
			rigidbody.AddRelativeForce(new Vector3(0,force,0), ForceMode.Impulse);
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		if(collider.transform.root.name != "Arrow" && collider.name  != "ball")
		{
			FixedJoint fix = gameObject.AddComponent<FixedJoint>();		
			// With no rigidbody on the other collider, a null connected body fixes the arrow in
			// place in world space.
			if(collider.rigidbody){ fix.connectedBody = collider.rigidbody; }
			else{ fix.connectedBody = null; }
		
			hit = true;
			Destroy(this);
		}
	}
}
