/*
 * A debug button that, on click, saves ads as disabled in player prefs and also disables them at
 * once through AdsController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DBG_DisableAds : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var button = GetComponent<Button>();
		button.onClick.AddListener( delegate (){
			MyPlayerPrefs.SetAdsDisabled();
			AdsController.Instance.DisableAds();
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
