/*
 * Shows this control at race end and hides it once double coins fire; a click asks for a rewarded
 * ad on Android or iOS and raises the double-coins event directly elsewhere.
 */
using UnityEngine;
using System;

public class UICoinsx2 : MonoBehaviour {

	
	private void Awake(){
		// Subscribed in Awake rather than OnEnable so the handler stays registered while the
		// object is inactive, letting race end reactivate it.
		EventManager.EndRace += new EventHandler<EventArgs> (endRaceHandler);
	}

	private void OnDestroy(){
		EventManager.EndRace -= new EventHandler<EventArgs> (endRaceHandler);
	}

	private void Start(){
		// Hidden once at start; race end shows it.
		gameObject.SetActive (false);
	}

	private void OnEnable(){
		// Listens only while visible, so a double-coins event while hidden changes nothing.
		EventManager.DoubleScoreCoins += new EventHandler<EventArgs> (doubleScoreCoinsHandler);
	}

	private void OnDisable(){
		EventManager.DoubleScoreCoins -= new EventHandler<EventArgs> (doubleScoreCoinsHandler);
	}
	
	private void OnClick(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			AdsManager.ShowIncentiviced ("double-coins");
		} else {
			EventManager.OnDoubleScoreCoins();
		}
	}
	
	private void doubleScoreCoinsHandler(object sender, EventArgs e){
		gameObject.SetActive (false);
	}

	private void endRaceHandler(object sender, EventArgs e){
		gameObject.SetActive (true);
	} 
}
