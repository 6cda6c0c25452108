/*
 * Sets the shared material's render queue to queue at start, then gives each shared material
 * queues[i] in order, stopping at the shorter list.
 */
using UnityEngine;
 
[AddComponentMenu("Effects/SetRenderQueue")]
[RequireComponent(typeof(Renderer))]
public class SetRenderQueue : MonoBehaviour
{
	public int[] queues;
	public int queue = 1;
 
	protected void Start()
	{
		// Without a renderer, a shared material or a queues array, nothing is changed, not even
		// the single queue.
		if (!GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || queues == null)
			return;
		GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
		for (int i = 0; i < queues.Length && i < GetComponent<Renderer>().sharedMaterials.Length; ++i)
			GetComponent<Renderer>().sharedMaterials[i].renderQueue = queues[i];
	}
}
