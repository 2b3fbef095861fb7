/*
 * Spins the object about y at 100 degrees per second in fixed steps, resetting rotation to
 * identity on enable and disable.
 */
using UnityEngine;

public sealed class ItemRotate : MonoBehaviour

{
	private Transform myTransform;

	private Vector3 speed = new Vector3(0f, 100f, 0f);

	private void OnEnable()
	{

		if (!myTransform)
		{

            myTransform = transform;
        }

		myTransform.rotation = Quaternion.identity;
	}

	private void OnDisable()
	{
		if (myTransform)
		{
			myTransform.rotation = Quaternion.identity;
		}
	}

	private void FixedUpdate()
	{

        myTransform.Rotate(speed * Time.fixedDeltaTime);
    }
}
