/*
 * Pins this label above the boss once a boss-spawn event arrives, and maps the boss's world
 * position into the UI camera's space every late update.
 */
using UnityEngine;

public class BossFloatingText : MonoBehaviour {

	private UILabel label;
	private Vector3 position;
	public Camera worldCamera;
    public Camera uiCamera;

    private Transform mTrans;
    private GameObject target;
	private bool active;

	private void Start() {
		active = false;
		mTrans = transform;
		label = GetComponent<UILabel>();
		EventManager.SpawnBoss += spawnBossHandler;

        // Falls back to the camera that renders this object's layer when none is assigned.
        if (uiCamera == null)
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	private void OnDestroy() {
		EventManager.SpawnBoss -= spawnBossHandler;
	}

	private void spawnBossHandler (object sender, SpawnBossEventArgs e) {
		target = e.Boss.gameObject;
		active = true;
	}

	private void LateUpdate () {
		if(active) {
            // Aims 3 units above the boss. Viewport coordinates bridge the world and UI cameras,
            // and z is zeroed to stay on the UI plane.
            position = worldCamera.WorldToViewportPoint(target.transform.position + new Vector3(0, 3, 0));
            position = uiCamera.ViewportToWorldPoint(position);
            position.z = 0f;
            mTrans.position = position;
		}
	}
}
