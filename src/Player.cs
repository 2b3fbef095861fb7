using UnityEngine;

/// <summary>
/// The racer the user drives. Registers itself as GameplayData.Player; its front and back are the
/// ends of its BoxCollider along z.
/// </summary>
public class Player : MonoBehaviour
{
	public Lane CurrentLane;
	public Lane NewLane;

	private BoxCollider myCollider;

	private void Awake()
	{
		myCollider = GetComponent<BoxCollider>();
		GameplayData.Player = this;
	}

	public Vector3 GetFrontPos()
	{
		return myCollider.bounds.center + new Vector3(0f, 0f, myCollider.bounds.extents.z);
	}

	public Vector3 GetBackPos()
	{
		return myCollider.bounds.center - new Vector3(0f, 0f, myCollider.bounds.extents.z);
	}
}
