/*
 * On each game start, shows the boss coin reward from the event data as a plus-prefixed label,
 * such as +50.
 */
using UnityEngine;

public class UIBossReward : MonoBehaviour {

	private UILabel label;
	
	private void Awake() {
		label = GetComponent<UILabel>();
	}
	
	private void OnEnable() {
		EventManager.StartGame += startGameHandler;
	}
	
	private void OnDisable() {
		EventManager.StartGame -= startGameHandler;
	}
	
	private void startGameHandler (object sender, StartGameEventArgs e) {
		label.text = "+" + e.GameplayEventsData.boss.BossCoinsReward;
	}
}
