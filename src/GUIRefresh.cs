/*
 * On start, has the shared resolution helper refresh this object's UI.
 */
using UnityEngine;

public class GUIRefresh : MonoBehaviour {

	private void Start() {
		GUIResolution.instance.RefreshPanel(gameObject);
	}
}
