/*
 * On each placement, shows this renderer with a random material from the list on land, hides it in
 * air, and leaves it unchanged in any other environment.
 */
using UnityEngine;

public class TrackRandomMaterial : MonoBehaviour {

	public MeshRenderer rendererRandom;
	public Material[] materials;

	public void SetMaterial() {
		if(CoreConfig.Instance.gameEnvironment == GameEnvironment.Land) {
			rendererRandom.enabled = true;
			rendererRandom.material = materials[Random.Range(0, materials.Length)];
		} else if(CoreConfig.Instance.gameEnvironment == GameEnvironment.Air) {
			rendererRandom.enabled = false;
		}
	}
}
