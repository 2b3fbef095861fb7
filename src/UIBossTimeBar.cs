/*
 * Fills the bar with the share of boss time left, so 5 left of 20 gives 0.25.
 */
using UnityEngine;

public class UIBossTimeBar : MonoBehaviour {

	private UISprite sprite;
	
	private void Awake() {
		sprite = GetComponent<UISprite>();
		sprite.fillAmount = 1f;
	}

	private void Update() {
		sprite.fillAmount = GameplayData.EventTimeLeft / CoreConfig.Instance.boss.BossDuration;
	}
}
