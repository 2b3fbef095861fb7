/*
 * Publishes the most recently awakened instance as a static singleton, in edit mode as well.
 */
using UnityEngine;
using Parse;

[ExecuteInEditMode]
public class InitializeParseInEditor : MonoBehaviour {

	private static InitializeParseInEditor instance = null;
	public static InitializeParseInEditor Instance { get { return instance; } }

	private void Awake() {
		instance = this;
	}
}
