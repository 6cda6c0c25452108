/*
 * Moves the body each physics step along the normalized direction at speed units per second. Once
 * its x exceeds leftSide, it is sent back to x = rightSide, so the piece loops.
 */
using UnityEngine;

public class Road : MonoBehaviour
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
			rigidbody.MovePosition(new Vector3(rightSide, transform.position.y, transform.position.z));
		}
	}
}
