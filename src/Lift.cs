/*
 * Moves this rigidbody between startPosition and endPosition and pushes four door bodies sideways.
 * position is the 0 to 1 lerp fraction, change is the direction (true heads to endPosition) and
 * stop marks that an end has been reached. When a collider named "chest" enters and toggle is
 * clear, Change runs two seconds later, reversing direction and clearing stop so FixedUpdate moves
 * the lift again. toggle clears only once targetsInSphere is empty, so the next trip needs
 * everyone to leave and someone to re-enter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lift : MonoBehaviour
{
    public List<GameObject> targetsInSphere;
    public GameObject lowerDoorLeft;    // Section door 1
    public GameObject lowerDoorRight;   // Section door 2
    public GameObject upperDoorLeft;    // Section door 3
    public GameObject upperDoorRight;   // Section door 4
    public bool toggle;
    public bool change;
    public bool stop;
    public float position;
    public float rotation;
    public Vector3 startPosition;
    public Vector3 endPosition;

    void FixedUpdate()
    {
        if (change && !stop)
        {
            // Inside FixedUpdate, deltaTime is the fixed step, so a 0.02 step adds 0.002 and a
            // full trip takes 500 steps, ten seconds.
            position += Time.deltaTime / 10.0f;
            if (position >= 1.0f)
            {
                position = 1.0f;
                stop = true;
            }
            Vector3 finalPos = Vector3.Lerp(startPosition, endPosition, position);
            rigidbody.MovePosition(finalPos);
        }

        if (!change && !stop)
        {
            position -= Time.deltaTime / 10.0f;
            if (position <= 0.0f)
            {
                position = 0.0f;
                stop = true;
            }
            Vector3 finalPos = Vector3.Lerp(startPosition, endPosition, position);
            rigidbody.MovePosition(finalPos);
        }

        // At endPosition the upper doors are pushed toward each other and the lower doors apart;
        // at startPosition the next block does the reverse.
        if (change && stop)
        {
            upperDoorLeft.rigidbody.AddForce(-Vector3.left * 100.0f, ForceMode.Impulse);
            upperDoorRight.rigidbody.AddForce(Vector3.left * 100.0f, ForceMode.Impulse);
            lowerDoorLeft.rigidbody.AddForce(Vector3.left * 100.0f, ForceMode.Impulse);
            lowerDoorRight.rigidbody.AddForce(-Vector3.left * 100.0f, ForceMode.Impulse);
        }

        if (!change && stop)
        {
            upperDoorLeft.rigidbody.AddForce(Vector3.left * 100.0f, ForceMode.Impulse);
            upperDoorRight.rigidbody.AddForce(-Vector3.left * 100.0f, ForceMode.Impulse);
            lowerDoorLeft.rigidbody.AddForce(-Vector3.left * 100.0f, ForceMode.Impulse);
            lowerDoorRight.rigidbody.AddForce(Vector3.left * 100.0f, ForceMode.Impulse);
        }

        // While moving, both left doors are pushed toward -x and both right doors toward +x.
        if (!stop)
        {
            upperDoorLeft.rigidbody.AddForce(Vector3.left * 100.0f, ForceMode.Impulse);
            upperDoorRight.rigidbody.AddForce(-Vector3.left * 100.0f, ForceMode.Impulse);
            lowerDoorLeft.rigidbody.AddForce(Vector3.left * 100.0f, ForceMode.Impulse);
            lowerDoorRight.rigidbody.AddForce(-Vector3.left * 100.0f, ForceMode.Impulse);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.name == "chest")
        {
            targetsInSphere.Add(collider.gameObject);
        }

        // Invoke is scheduled only on the first chest entry, since toggle stays true while any
        // tracked object remains.
        if (!toggle && targetsInSphere.Count > 0)
        {
            toggle = true;
            Invoke("Change", 2.0f);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // Remove does nothing for colliders that were never added.
        targetsInSphere.Remove(collider.gameObject);
        if (targetsInSphere.Count == 0)
        {
            toggle = false;
        }
    }

    void Change()
    {
        stop = false;
        change = !change;
    }
}
