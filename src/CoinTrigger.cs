/*
 * Passes this coin object to the take-coin event each time a Player-layer collider enters its
 * trigger.
 */
using UnityEngine;

public class CoinTrigger : MonoBehaviour

{
	private int playerLayer;

	private void Awake()
	{

        playerLayer = LayerMask.NameToLayer("Player");
    }

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.layer == playerLayer)
		{

            EventManager.OnTakeCoin(gameObject);
        }
	}
}
