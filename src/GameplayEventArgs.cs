using System;

/// <summary>
/// What sets up a gameplay event: the near distance in checkpoints, the distance from there to the
/// event and its duration.
/// </summary>
public class GameplayEventArgs : EventArgs
{
	public int DistToNearMin;
	public int DistToNearMax;
	public int DistToEventMin;
	public int DistToEventMax;
	public float EventDuration;
}
