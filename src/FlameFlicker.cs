using UnityEngine;

/* This script applies a new force to the torch RigidBody held in the particle emitter every frame, thus creating a flickering
 * flame effect on the emitter. Can be expanded to affect other particles or lights*/
public class FlameFlicker : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        Vector3 velocity = Vector3.zero;
        velocity.x = Random.Range(-1.0f, 1.0f);
        velocity.y = Random.Range(-1.0f, 1.0f);
        velocity.z = Random.Range(-1.0f, 1.0f);
        // A random impulse of up to 1 per axis every rendered frame, so the jitter speeds up with
        // the frame rate.
        rigidbody.AddForce(velocity, ForceMode.Impulse);
    }
}
