/*
 * Switches a track piece when something hits this object, then switches it back 20 seconds later.
 * While switched, position rises 0.1 per second toward endPosition and yaw falls 18 degrees per
 * second to 0. Returning runs ten times faster, toward the start position and 180 degrees. This
 * object's collider is off at the fully switched end and on again once back.
 */
using UnityEngine;

public class TrackChange : MonoBehaviour
{
	public GameObject target;
	
	public bool toggle;
	public float position;
	public float rotation;
	public Vector3 startPosition;
	public Vector3 endPosition;
	
	public Quaternion rotationA;
	public Quaternion rotationB;
	
	private void Start()
	{
		startPosition = target.transform.position;
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		// Hits during the 20 seconds do not restart the return timer.
		if(!toggle){ toggle = true; Invoke("Reset", 20); }
	}
		
	private void FixedUpdate()
	{
		if(toggle){
			position += Time.deltaTime / 10;
			rotation -= (Time.deltaTime / 10) * 180;
			if(position >= 1){ position = 1; collider.enabled = false; }
			if(rotation <= 0){ rotation = 0; }
		}else{
			position -= Time.deltaTime;
			rotation += Time.deltaTime * 180;
			if(position <= 0){ position = 0; collider.enabled = true; }
			if(rotation >= 180){ rotation = 180; }
		}
		
		Vector3 pos = Vector3.Lerp(startPosition, endPosition, position);		
		target.rigidbody.MovePosition(pos);	
		target.rigidbody.MoveRotation(Quaternion.Euler(0, rotation, 0));
	}
	
	private void Reset(){ toggle = false; }
}
