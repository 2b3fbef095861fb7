using UnityEngine;

/// <summary>
/// The five lanes side by side, LaneWidth apart, the middle one centred on x 0.
/// </summary>
public static class LaneManager
{
	public const float LaneWidth = 3f;

	public static bool SameLane(Lane lane, Vector3 position)
	{
		float laneCenter = ((int)lane - (int)Lane.Middle) * LaneWidth;
		return Mathf.Abs(position.x - laneCenter) < LaneWidth / 2f;
	}
}
