/*
 * Raises the checkpoint-crossing event when a Player-layer collider enters; the used flag limits
 * it to once per enable.
 */
using UnityEngine;

public class CheckpointTrigger : MonoBehaviour

{
	private int playerLayer;

	private bool used;

	private void Awake()
	{

        playerLayer = LayerMask.NameToLayer("Player");
    }

	private void OnEnable()
	{

        used = false;
    }

	private void OnTriggerEnter(Collider col)
	{
		if (!used && col.gameObject.layer == playerLayer)
		{
            used = true;
            EventManager.OnCheckpointCrossing();
        }
	}
}
