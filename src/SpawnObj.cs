/*
 * Holds spawn settings for one pooled object type, with separate distance ranges for forward and
 * backward-static play. The getters pick the set that matches the configured game direction. Reset
 * starts the gap range at the start bounds and draws the first spawn position from it. UpdateDist
 * then steps both gap bounds by the delta toward the end bounds and clamps them there. The
 * UpdateNextSpawn overloads place the next spawn a random gap from the current range away.
 */
using UnityEngine;

[System.Serializable]
public class SpawnObj {
	public PoolObjType type;
	public int priority;
	public bool ignore;
	public bool bossBehaviour;

	[Header("Forward")]
	public float startDistMin_F;
	public float startDistMax_F;
	public float endDistMin_F;
	public float endDistMax_F;
	public float distDelta_F;

	[Header("Backward - Static")]
	public float startDistMin_BS;
	public float startDistMax_BS;
	public float endDistMin_BS;
	public float endDistMax_BS;
	public float distDelta_BS;

	/// <summary>
	/// Current gap range, set by Reset and moved by UpdateDist.
	/// </summary>
	private float distMin;
	private float distMax;
	private float nextSpawnPos;

	public SpawnObj(PoolObjType type, int priority, int ignore, bool bossBehaviour,
	                float startDistMin_F, float startDistMax_F, float endDistMin_F, float endDistMax_F, float distDelta_F,
	                float startDistMin_BS, float startDistMax_BS, float endDistMin_BS, float endDistMax_BS, float distDelta_BS) {
		this.type = type;
		this.priority = priority;
		// Any non-zero int counts as ignored.
		this.ignore = ignore == 0 ? false : true;
		this.bossBehaviour = bossBehaviour;
		this.startDistMin_F = startDistMin_F;
		this.startDistMax_F = startDistMax_F;
		this.endDistMin_F = endDistMin_F;
		this.endDistMax_F = endDistMax_F;
		this.distDelta_F = distDelta_F;
		this.startDistMin_BS = startDistMin_BS;
		this.startDistMax_BS = startDistMax_BS;
		this.endDistMin_BS = endDistMin_BS;
		this.endDistMax_BS = endDistMax_BS;
		this.distDelta_BS = distDelta_BS;
	}

	public float StartDistMin {
		get { return (CoreConfig.Instance.gameDirection == GameDirection.Forward) ? startDistMin_F : startDistMin_BS; }
	}
	
	public float StartDistMax {
		get { return (CoreConfig.Instance.gameDirection == GameDirection.Forward) ? startDistMax_F : startDistMax_BS; }
	}
	
	public float EndDistMin {
		get { return (CoreConfig.Instance.gameDirection == GameDirection.Forward) ? endDistMin_F : endDistMin_BS; }
	}
	
	public float EndDistMax {
		get { return (CoreConfig.Instance.gameDirection == GameDirection.Forward) ? endDistMax_F : endDistMax_BS; }
	}
	
	public float DistDelta {
		get { return (CoreConfig.Instance.gameDirection == GameDirection.Forward) ? distDelta_F : distDelta_BS; }
	}

	public int Priority {
		get { return priority; }
	}

	public float NextSpawnPos {
		get { return nextSpawnPos; }
	}

	public void Reset() {
		distMin = StartDistMin;
		distMax = StartDistMax;
		nextSpawnPos = Random.Range(distMin, distMax);
	}

	public void InitAfterIgnore(float initPos) {
		// Uses the current gap range without resetting it, placing the next spawn one gap past the
		// given position.
		nextSpawnPos = initPos + Random.Range(distMin, distMax);
	}

	public void UpdateDist() {
		// The sign of the delta picks the direction, and zero leaves the range fixed.
		if (DistDelta < 0f) {
			updateDistDecrease();
		} else if (DistDelta > 0) {
			updateDistIncrease();
		}
	}

	/// <summary>
	/// For example, distMin 10 with delta 3 and end 14 becomes 13, then 14 (clamped, since 16 &gt;
	/// 14), and stays at 14 afterward.
	/// </summary>
	private void updateDistIncrease() {
		if (distMin + DistDelta <= EndDistMin) {
			distMin += DistDelta;
		} else {
			distMin = EndDistMin;
		}
		
		if (distMax + DistDelta <= EndDistMax) {
			distMax += DistDelta;
		} else {
			distMax = EndDistMax;
		}
	}
	
	/// <summary>
	/// Mirror of the increase: with delta -5, distMax 30 and end 22, it goes to 25, then 22, and
	/// stays there.
	/// </summary>
	private void updateDistDecrease() {
		if (distMin + DistDelta >= EndDistMin) {
			distMin += DistDelta;
		} else {
			distMin = EndDistMin;
		}
		
		if (distMax + DistDelta >= EndDistMax) {
			distMax += DistDelta;
		} else {
			distMax = EndDistMax;
		}
	}
	
	public void UpdateNextSpawn() {
        // Advances from the previous planned spawn position rather than from any object's actual
        // position.
        nextSpawnPos += Random.Range(distMin, distMax);
	}

	public void UpdateNextSpawn(float lastPos) {
		// Restarts the sequence one gap past an explicit position.
		nextSpawnPos = lastPos + Random.Range(distMin, distMax);
	}
}
