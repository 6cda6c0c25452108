/*
 * After delay seconds, gives one random child ConfigurableJoint a break force and break torque of
 * linkStrength plus or minus variation, once per weak link.
 */
using UnityEngine;

public class SetBreakable : MonoBehaviour
{
	private ConfigurableJoint[] configurableJoints;
	public float linkStrength = 200;
	public int variation = 50;
	public float delay = 1;
	public int weakLinks = 1;
	
	private void Start()
	{
		configurableJoints = gameObject.GetComponentsInChildren<ConfigurableJoint>();
		
		for(int w = 0; w < weakLinks; w++){
		Invoke("SetJointsToBreakable", delay);
		}
	}
	
	private void SetJointsToBreakable()
	{
		// Integer Range excludes its max and starts at 1, so index 0 never breaks; with two
		// joints, only index 1 can. Each invoke draws again, so the same joint may be picked
		// twice.
		int r = Random.Range(1, configurableJoints.Length);
		for(int i = 0; i < configurableJoints.Length; i++)
		{
			if(i == r){
				float strength = linkStrength + Random.Range(-variation, variation);
				configurableJoints[i].breakForce = strength;
				configurableJoints[i].breakTorque = strength;
			}
		}
	}
}
