using UnityEngine;

public class Grass : MonoBehaviour
{
    void Start()
    {
        rigidbody.centerOfMass = Vector3.up;
    }

    void FixedUpdate()
	{
        // Pushes along the horizontal part of gravity, which Wind rewrites at random, scaled by
        // mass and a random 5 to 10 so each blade sways unevenly.
        rigidbody.AddForce(new Vector3(Physics.gravity.x, 0.0f, Physics.gravity.z) * (rigidbody.mass * Random.Range(5.0f, 10.0f)));
	}
    
    void OnTriggerStay(Collider collider)
    {
        if (Vector3.Distance(collider.transform.position, transform.position + transform.forward) < Vector3.Distance(collider.transform.position, transform.position - transform.forward))
        {
            rigidbody.AddRelativeTorque(Vector3.right * 20.0f, ForceMode.Impulse);
        }
        else if (Vector3.Distance(collider.transform.position, transform.position - transform.forward) < Vector3.Distance(collider.transform.position, transform.position + transform.forward))
        {
            rigidbody.AddRelativeTorque(-Vector3.right * 20.0f, ForceMode.Impulse);
        }
    }
}
