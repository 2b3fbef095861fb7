/*
 * Wraps one pooled track piece with its theme, track number and length, plus a free flag that the
 * pool flips when the piece is placed or released.
 */
using UnityEngine;

public class Block {
	private static int NumInstances = 0;
	private int id;
	private GameObject obj;
	private bool free;

	private ThemeId themeID;
	private int trackID;
	private float length;

	public Block(GameObject obj, ThemeId themeID, int trackID, float length) {
		// Ids come from a static counter shared by every instance, so each block gets a distinct
		// id in creation order.
		id = NumInstances++;
		this.obj = obj;
		this.themeID = themeID;
		this.trackID = trackID;
		this.length = length;
		free = true;
	}

	public int Id { get { return id; } }
	public GameObject Obj { get { return obj; } }
	public bool Free { get { return free; } }
	public ThemeId ThemeID { get { return themeID; } }
	public int TrackID { get { return trackID; } }
	public float Length { get { return length; } }

	public void UseBlock() { free = false; }
	public void ReleaseBlock() { free = true; }
}
