/*
 * Inspector data for a named spawn layout: a chance in percent and a list of elements, each with a
 * position and a lane.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpawnPattern {
	public string name;
	[Range(0f, 100f)] public float oddsPerCent;
	public List<PatternElement> elements;

	public SpawnPattern() {}
}

[System.Serializable]
public class PatternElement {

	public float pos;
	public LaneID laneId;

	public enum LaneID {
		Left,
		MiddleLeft,
		Middle,
		MiddleRight,
		Right
	}

	public Lane lane {
		get {
			// Maps the inspector lane enum onto the game's Lane values by name, and any value
			// outside the five falls back to Middle.
			switch(laneId) {
				case LaneID.Left:
					return Lane.Left;
				case LaneID.MiddleLeft:
					return Lane.MiddleLeft;
				case LaneID.Right:
					return Lane.Right;
				case LaneID.MiddleRight:
					return Lane.MiddleRight;
				case LaneID.Middle:
					return Lane.Middle;
				default:
					return Lane.Middle;
			}
		}
	}

	public PatternElement() {}
}
