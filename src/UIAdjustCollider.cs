/*
 * Keeps the box collider's size at the sprite's size plus fixed padding, checked every frame.
 */
using UnityEngine;

public class UIAdjustCollider : MonoBehaviour {

	UISprite mySprite;
	BoxCollider myCollider;

	public int addX = 100;
	public int addY = 100;

	void Start () {
		mySprite = GetComponent<UISprite>();
		myCollider = GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		// For example, a 200x80 sprite with the default padding gives a 300x180 collider, and the
		// collider keeps its depth.
		if(myCollider.size.x != mySprite.width + addX ||
		   myCollider.size.y != mySprite.height + addY){
			myCollider.size = new Vector3(mySprite.width + addX,
			                              mySprite.height + addY,
			                              myCollider.size.z);
		}
	}
}
