/*
 * Kills a player who stays in this trigger. While a collider whose root name contains "Player" is
 * inside, and the collider itself is not named targetFinder, a coroutine waits killDelay seconds
 * and then deals very large damage to the HealthAndStamina on that root.
 */
using UnityEngine;
using System.Collections;

public class KillZone : MonoBehaviour
{
    public AudioClip killSound;
    public float killDelay = 1.0f;

    void OnTriggerStay(Collider collider)
    {
        if (collider.transform.root.name.Contains("Player") && collider.transform.name != "targetFinder")
        {
            HealthAndStamina healthScript = collider.transform.root.GetComponent<HealthAndStamina>();
            // OnTriggerStay runs on every physics step, so one new delayed kill starts per step
            // while the player stays inside.
            StartCoroutine(KillPlayer(healthScript));   // Kill the player with a delay
        }
    }

    private IEnumerator KillPlayer(HealthAndStamina target)
    {
        yield return new WaitForSeconds(killDelay);

        // canDie is set before the damage calls are made.
        target.canDie = true;
        target.TakeDamage(null, 100000000f, true);
        target.TakeDamage(null, 100000000f, true);
        target.TakeDamage(null, 100000000f, true);
    }

    private void SoundAtPoint(AudioClip clip, Vector3 position, float volume, float pitch)
    {
        GameObject go = new GameObject();
        go.transform.position = position;

        go.name = clip.name;

        go.AddComponent<AudioSource>();
        go.audio.pitch = pitch;
        go.audio.PlayOneShot(clip, volume);

        // A pitch of 2 plays a 4-second clip in 2 seconds, so the object lives for length divided
        // by pitch.
        Destroy(go, clip.length / pitch);
    }
}
