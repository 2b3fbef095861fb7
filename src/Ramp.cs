/*
 * Detects the player reaching this ramp in its lane, raises the jump event once, and re-arms after
 * the player's back passes the ramp's front. The box collider is disabled for the jump, and
 * myFrontZ is refreshed only while it is enabled, so the pass test uses the front captured before
 * the jump.
 */
using UnityEngine;

public class Ramp : MonoBehaviour

{
	private Player player;

	private bool jumping;

	private BoxCollider myCollider;

	private float myFrontZ;

    private void OnEnable()
	{

		player = GameplayData.Player;

		myCollider = GetComponent<BoxCollider>();

		resetJump();
	}

	private void Update()
	{
		if (player != null)
		{
			if (myCollider.enabled)
			{
				myFrontZ = getFrontPos().z;
			}

			if (playerBehind())
			{
				startJump();

				EventManager.OnJumpRamp();
			}
			else if (jumping && playerPassed())
			{
				resetJump();
			}
		}
	}

	private bool playerBehind()
	{
		// Example: ramp back at z 10 and player front at 9 gives 1, inside the -1 to 2 window.
		float distFromPlayerFront = getBackPos().z - player.GetFrontPos().z;

		// The player's current or target lane counts, so a ramp is taken mid lane change too.
		return ((LaneManager.SameLane(player.CurrentLane, transform.position) || LaneManager.SameLane(player.NewLane, transform.position)) && (distFromPlayerFront > -1f && distFromPlayerFront < 2f) && !jumping);
	}

	private bool playerPassed()
	{
		return myFrontZ - player.GetBackPos().z < 0f;
	}

	private void startJump()
	{

		jumping = true;

		myCollider.enabled = false;
	}

	private void resetJump()
	{

		jumping = false;

		myCollider.enabled = true;
	}

	private Vector3 getFrontPos()
	{
		return myCollider.bounds.center + new Vector3(0f, 0f, myCollider.bounds.extents.z);
	}

	private Vector3 getBackPos()
	{
		return myCollider.bounds.center - new Vector3(0f, 0f, myCollider.bounds.extents.z);
	}

	private Vector3 getLeftPos()
	{
		return myCollider.bounds.center - new Vector3(myCollider.bounds.extents.x, 0f, 0f);
	}

	private Vector3 getRightPos()
	{
		return myCollider.bounds.center + new Vector3(myCollider.bounds.extents.x, 0f, 0f);
	}
}
