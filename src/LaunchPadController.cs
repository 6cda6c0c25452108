/*
 * When a collision with anything outside the "World" hierarchy or a mouse click triggers it,
 * applies an impulse to target each physics step for triggerTimer seconds, pushing its own body
 * along -up each step as well.
 */
using UnityEngine;

public class LaunchPadController : MonoBehaviour
{
	public Rigidbody target;
	public Vector3 direction = new Vector3(0,0,1);
	public float force = 1000f;
	public float triggerTimer = 0.5f;
	private float timer;
	
	private bool launch;
	public bool torqueMode;
	
	private void FixedUpdate()
	{
		if(launch){		
			if(timer < triggerTimer){
				if(torqueMode){
					target.AddTorque(direction * force, ForceMode.Impulse);
				}else{
					target.AddForce(direction * force, ForceMode.Impulse);
				}
				rigidbody.AddForce(-transform.up * 200, ForceMode.Impulse);				
				timer += Time.deltaTime;
				// With the default 0.5 s and a 0.02 s step, this runs about 25 steps.
				// OnCollisionStay re-arms the pad and zeroes the timer on every step that contact
				// lasts.
				if(timer >= triggerTimer){ launch = false; timer = 0; }
			}
		}
	}
	
	private void OnCollisionStay(Collision collision)
	{
		if (collision.transform.root.name != "World") {
			launch = true;
			timer = 0f;
		}
	}
	
	private void OnMouseDown()
	{
		launch = true; timer = 0;
	}
}
