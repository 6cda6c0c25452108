using UnityEngine;
using System.Collections.Generic;

public class Water : MonoBehaviour
{
    public Vector3 forceDirection;
    public List<GameObject> targetsInArea;

    void FixedUpdate()
    {
        // A body destroyed inside gets no exit event, so it leaves the list here.
        targetsInArea.RemoveAll(obj => obj == null);
        foreach (GameObject obj in targetsInArea)
        {
            // An impulse every physics step, so the push grows with the fixed step rate.
            obj.rigidbody.AddForce(forceDirection, ForceMode.Impulse);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Only bodies with a rigidbody are tracked, because FixedUpdate pushes each one's
        // rigidbody.
        if (collider.rigidbody)
        {
            targetsInArea.Add(collider.gameObject);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        targetsInArea.Remove(collider.gameObject);
    }
}
