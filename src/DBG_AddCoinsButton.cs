/*
 * A debug button that adds one coin to the saved total on each click and redraws the total in the
 * first UIMainMenu found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DBG_AddCoinsButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var button = GetComponent<Button>();
		button.onClick.AddListener( delegate (){
			MyPlayerPrefs.SetTotalCoins( MyPlayerPrefs.GetTotalCoins() + 1 );
			FindObjectOfType<UIMainMenu>().DrawTotalCoins();
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
