using UnityEngine;

// This script checks the mass and velocity of the incoming projectile to determine whether or not to break the window
public class Window : MonoBehaviour
{
    public AudioClip[] breakSound;

    void OnCollisionEnter(Collision collision)
    {
        float combinedMomentum;

        if (collision.rigidbody)
            combinedMomentum = Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity) * collision.rigidbody.mass;
        else
            combinedMomentum = Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity) * 10.0f;

        // && binds tighter than ||: Harmful objects break it above 20, anything else above 30.
        if (combinedMomentum > 20.0f && collision.transform.tag == "Harmful" || combinedMomentum > 30.0f)
        {
            // Turn off collider
            collider.enabled = false;

            // Turn off renderer
            transform.renderer.enabled = false;

            // Play smashing glass particles
            transform.particleSystem.Play();

            // Delete after a few seconds
            Destroy(gameObject, 5.0f);

            // Play a noise!
            audio.PlayOneShot(breakSound[Random.Range(0, breakSound.Length)]);
        }
    }
}
