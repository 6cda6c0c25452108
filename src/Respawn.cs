using UnityEngine;

// This script places a trigger zone inworld. When anything enters it, it spawns a new gameobject in world. Then it deletes whatever entered the trigger.
public class Respawn : MonoBehaviour
{
    public GameObject p1;
    public GameObject p2;
    public Transform spawnPointA;
    public Transform spawnPointB;
    /// <summary>
    /// These flags let each player respawn at most once per second, so several of a player's
    /// colliders entering together give one new copy, not many.
    /// </summary>
    private bool p1Spawned = false;
    private bool p2Spawned = false;
    private float p1Timer = 0.0f;
    private float p2Timer = 0.0f;

    void Update()
    {
        // If a player has spawned then start a timer
        if (p1Spawned == true)
        {
            p1Timer -= Time.deltaTime;

            // When that timer has expired, reset the player's spawn bool
            if (p1Timer <= 0.0f)
            {
                p1Spawned = false;
            }
        }

        if (p2Spawned == true)
        {
            p2Timer -= Time.deltaTime;

            if (p2Timer <= 0.0f)
            {
                p2Spawned = false;
            }
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        // Instantiated copies get "(Clone)" added to their name, so both the scene player and a
        // respawned one must match.
        if ((collision.transform.root.name == "Player 1" && !p1Spawned) || (collision.transform.root.name == "Player 1(Clone)" && !p1Spawned))
        {
            // Set player spawned bool to true
            p1Spawned = true;

            // Start timer
            p1Timer = 1.0f;

            // Destroy it so it doesn't fall out of the world forever
            Destroy(collision.transform.root.gameObject);

            // Then spawn it!
            Instantiate(p1, spawnPointA.position, Quaternion.identity);
        }
        // Player 2 follows the same one-second guard, with its own flag and timer.
        if ((collision.transform.root.name == "Player 2" && !p2Spawned) || (collision.transform.root.name == "Player 2(Clone)" && !p2Spawned))
        {
            // Set player spawned bool to true
            p2Spawned = true;

            // Start timer
            p2Timer = 1.0f;

            // Destroy it so it doesn't fall out of the world forever
            Destroy(collision.transform.root.gameObject);

            // Then spawn it!
            Instantiate(p2, spawnPointB.position, Quaternion.identity);
        }
    }
}
