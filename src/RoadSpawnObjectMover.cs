/*
 * Moves a spawned object along the normalized direction at speed each physics step, and destroys
 * it once its x passes leftSide.
 */
using UnityEngine;

public class RoadSpawnObjectMover : MonoBehaviour
{
	public float speed;
	public float leftSide;
	public float rightSide;
	public Vector3 direction;
	
	private void FixedUpdate()
	{
		float step = speed * Time.deltaTime;
		rigidbody.MovePosition(transform.position + direction.normalized * step);
		
		if(transform.position.x > leftSide){
			Destroy(gameObject);
		}
	}
}
