/*
 * Keeps a list of objects from other hierarchies whose tags contain "Body Part" or "Prop" while
 * they are inside this trigger. Each frame it picks the nearest one within fov degrees of the
 * chest's forward as grabTarget; only "Body Part (Weak Point)" objects can also become
 * punchTarget. Tag-based offsets let some kinds win against slightly nearer ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class Targeting : MonoBehaviour
{

	public List<GameObject> targetsInSphere;
	public GameObject punchTarget;
	public GameObject grabTarget;
	public float fov = 120;
	private Player player;

	void Start () 
	{
		player = transform.root.GetComponent<Player>();
	}

	void Update () 
	{
		FindTargets ();
	}

	void OnTriggerEnter (Collider collider)
	{
		if (collider.transform.root != transform.root) {
			if (collider.tag.Contains ("Body Part") || collider.tag.Contains ("Prop")) {
				targetsInSphere.Add (collider.gameObject);
			}		
		}
	}

	void OnTriggerExit (Collider collider)
	{
		// Removes any object that leaves, whether or not it was listed; List.Remove returns false
		// when the object is absent.
		targetsInSphere.Remove (collider.gameObject);
	}

	public void FindTargets ()
	{
		punchTarget = null;
		grabTarget = null;

		if (targetsInSphere.Count > 0) {
			float lowestDistance = Mathf.Infinity;

			for (int i = 0; i < targetsInSphere.Count; i++) {
				// Skips entries that have been destroyed, which Unity reports as null.
				if (targetsInSphere[i] != null && targetsInSphere [i].transform.root != transform.root) {
					float distance = Vector3.Distance (targetsInSphere [i].transform.position, player.part ["head"].position);
					Vector3 playerToTargetDirection = targetsInSphere [i].transform.position - player.part ["head"].renderer.bounds.center;

					float targetAngle = Vector3.Angle (playerToTargetDirection, player.part ["chest"].forward);

					switch (targetsInSphere[i].transform.tag) {
					case "Body Part (Weak Point)":
						// Each tag subtracts an offset before the comparison: 0.25 for weak
						// points, 0.15 for body parts, 0.05 for props. A weak point at 0.85 (0.6)
						// beats a body part at 0.8 (0.65), and punchTarget is not cleared when a
						// later object takes grabTarget.
						if (distance - 0.25f < lowestDistance && targetAngle < fov) {
							lowestDistance = distance - 0.25f;
							punchTarget = targetsInSphere [i];
							grabTarget = targetsInSphere [i];
						} 
						break;
					case "Body Part":
					case "Body Part (Harmful)":
						if (distance - 0.15f < lowestDistance && targetAngle < fov) {
							lowestDistance = distance - 0.15f;
							grabTarget = targetsInSphere [i];
						} 
						break;
					case "Prop (Button)":
					case "Prop (Lever)":
						if (distance - 0.05 < lowestDistance && targetAngle < fov) {
							lowestDistance = distance - 0.05f;
							grabTarget = targetsInSphere [i];
						} 
						break;
					default:
						if (distance < lowestDistance && targetAngle < fov) {
							lowestDistance = distance;
							grabTarget = targetsInSphere [i];
						} 
						break;
					}
				}
			}
		}
	}
}
