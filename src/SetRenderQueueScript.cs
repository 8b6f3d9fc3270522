/*
 * Sets render queues on the renderer's shared materials once at start.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Effects/SetRenderQueue")]
public class SetRenderQueueScript : MonoBehaviour
{
	public int queue = 1;
	public int[] queues;

	protected void Start()
	{
		// With queues unset, even the single queue is not applied.
		if (!renderer || !renderer.sharedMaterial || queues == null)
			return;

		renderer.sharedMaterial.renderQueue = queue;
		// An entry at index 0 overrides queue, and surplus entries or materials are skipped.
		for( int i = 0; i < queues.Length && i < renderer.sharedMaterials.Length; i++ )
			renderer.sharedMaterials[i].renderQueue = queues[i];
	}
}
