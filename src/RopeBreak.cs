/*
 * Gives a rope link a health value that hits from harmful body parts or props wear down, and
 * removes its ConfigurableJoint once health falls below zero.
 */
using UnityEngine;

public class RopeBreak : MonoBehaviour
{
	public float health = 1;
	
	private void Start()
	{
		rigidbody.solverIterationCount = 120;
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag == "Body Part (Harmful)" || collision.transform.tag == "Prop (Harmful)")
		{
			// Damage is the relative velocity along the first contact normal times the hitter's
			// mass over 100. For example, 5 along the normal with 10 kg gives 5 * 10 / 100 = 0.5.
			health -= Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity) * collision.rigidbody.mass / 100.0f;
			if(health < 0)
			{										
				ConfigurableJoint joint = GetComponent<ConfigurableJoint>();
				Destroy(joint);
			}
		}		
	}
}
