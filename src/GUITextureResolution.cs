/*
 * Picks an iPad or an iPhone texture for this UITexture from the device profile GUIResolution
 * chose, both on start and whenever RefreshPanel reaches it.
 */
using UnityEngine;

public class GUITextureResolution : MonoBehaviour {
	public Texture2D ipad;
	public Texture2D iphone;

	private UITexture texture;
	private GUIResolution.Device device;
	private bool init = false;        
	
	void Start() {
		Refresh();
	}
	
	public void Refresh() {
		// Caches the UITexture lazily, so Refresh works whichever caller runs first.
		InitTexture();

		device =  GUIResolution.instance.GetDevice();
		if ( device != null )
		{
			// Only the two iPhone profile names get the iphone texture; every other name gets
			// ipad.
			switch (device.name) {
				case "iPad2x":
					texture.mainTexture = ipad;
					break;
				case "iPad":
					texture.mainTexture = ipad;
					break;
				case "iPhone4":
					texture.mainTexture = iphone;
					break;
				case "iPhone5":
					texture.mainTexture = iphone;
					break;
				case "Nexus7":
					texture.mainTexture = ipad;
					break;
				default:
					texture.mainTexture = ipad;
					break;
			}
		}
		else
		{
			texture.mainTexture = ipad;
		}
		
	}
	
	private void InitTexture() {
		if ( !init )
		{
			init = true;
			texture = transform.GetComponent<UITexture>();
		}
	}
}
