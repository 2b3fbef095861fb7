using UnityEngine;

public class UIAdjustCollider : MonoBehaviour {

	UISprite myBelovedSprite;
	BoxCollider myBolevedCollider;

	public int addX = 100;
	public int addY = 100;

	void Start () {
		myBelovedSprite = GetComponent<UISprite>();
		myBolevedCollider = GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps the collider addX and addY larger than the sprite every frame, and leaves its
		// depth as it is.
		if(myBolevedCollider.size.x != myBelovedSprite.width + addX ||
		   myBolevedCollider.size.y != myBelovedSprite.height + addY){
			myBolevedCollider.size = new Vector3(myBelovedSprite.width + addX,
			                                     myBelovedSprite.height + addY,
			                                     myBolevedCollider.size.z);
		}
	}
}
