/*
 * Every triggerDelay seconds, sets global gravity to windDirection times a random min to max
 * factor, plus a downward 10, which Grass uses as wind.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{
    public Vector3 windDirection;
    public float min;
    public float max;
    public float triggerDelay;
    private float timer;

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0.0f)
        {
            {
                timer = triggerDelay;
            }
            Physics.gravity = windDirection * Random.Range(min, max) + new Vector3(0.0f, -10.0f, 0.0f);
        }
    }

    void OnTriggerStay(Collider collider)
    {
    }
}
